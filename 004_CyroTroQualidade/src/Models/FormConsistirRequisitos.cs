/*
 * Describes a collecting device and its user: device identifiers, app and notification ids, the
 * platform and the last sync date, stored locally in SQLite.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using SQLite;
using System;

namespace CyroTro.Qualidade.Models
{
    public class FormConsistirRequisitos : IRMSBaseModel
    {
        [PrimaryKey,
            AutoIncrement,

            JsonIgnore]
        public int IdSqlite
        {
            get;
            set;
        }


        public string id
        {
            // Keyed by device and user: imei "A1" and userCode "u9" give "A1|u9". A null part
            // becomes empty, so a null imei gives "|u9". Assigned values are ignored.
            get =>
                imei + "|" + userCode;

            set
            {
            }
        }


        public int collectorId { get; set; }


        public string imei { get; set; }

        public string userCode { get; set; }

        public string collectorName { get; set; }

        public string collectorModel { get; set; }

        public string token { get; set; }

        public string appIdNotificacao { get; set; }

        public string appId { get; set; }

        public int plataforma { get; set; }

        public DateTime? syncDate { get; set; }
    }
}
