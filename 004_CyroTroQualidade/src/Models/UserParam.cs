/*
 * Stores per-user sync settings: user code and name, last sync date and an optional time offset.
 */
using System;
using Newtonsoft.Json;
using CyroTro.Models;
using SQLite;

namespace CyroTro.Qualidade.Models
{
    public class UserParam : IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int IdSqlite { get; set; }
        public string id { get; set; }
        public string userCode { get; set; }
        public string userName { get; set; }
        public DateTime? lastSyncDate { get; set; }
        public TimeSpan? offset { get; set; }
        /// <summary>
        /// True while lastSyncDate has no value, that is, before any sync date has been recorded.
        /// </summary>
        public bool IsPrimeiroSincronismo()
        {
            return !lastSyncDate.HasValue;
        }
    }
}
