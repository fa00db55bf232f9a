/*
 * A form question stored locally in SQLite and exchanged as JSON, keyed by form and question. Its
 * answer options sit in listItens, which is neither stored nor serialized, so that list holds only
 * what is assigned in memory.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using SQLite;
using System;
using System.Collections.Generic;

namespace CyroTro.Qualidade.Models
{
    public class FormQuestao : SOLRITRABaseModel, IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement, JsonIgnore]
        public int IdSqlite { get; set; }
        public string id
        {
            // A derived key: formId 3 and questionId 12 give "3|12". Values assigned to id are
            // discarded.
            get => $"{formId}|{questionId}";
            set { }
        }

        public int formId { get; set; }

        public int questionId { get; set; }

        public string question { get; set; }

        public int typeId { get; set; }

        public bool evidenceImage { get; set; }

        public bool observation { get; set; }

        public int order { get; set; }

        public bool mandatory { get; set; }

        public bool evidenceImageMandatory { get; set; }

        public bool observationMandatory { get; set; }

        public string reccreatedby { get; set; }

        public DateTime? reccreatedon { get; set; }

        public string recmodifiedby { get; set; }

        public DateTime? recmodifiedon { get; set; }

        [Ignore, JsonIgnore]
        public List<FormQuestaoItem> listItens { get; set; }
    }

    public class FormQuestaoListagem : SOLRITRAApiListagem<FormQuestao>
    {
    }
}
