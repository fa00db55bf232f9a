/*
 * One answer option of a form question, kept in SQLite under a local auto-increment key and
 * identified by its form, question and item numbers. FormQuestaoItemListagem applies the generic
 * listing type to it.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using SQLite;
using System;

namespace CyroTro.Qualidade.Models
{
    public class FormQuestaoItem : SOLRITRABaseModel, IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement, JsonIgnore]
        public int IdSqlite { get; set; }
        public string id
        {
            // Form 3, question 12 and item 2 give "3|12|2"; the setter ignores any value.
            get => $"{formId}|{questionId}|{itemId}";
            set { }
        }

        public int formId { get; set; }

        public int questionId { get; set; }

        public int itemId { get; set; }

        public string textitem { get; set; }

        public int? imageId { get; set; }

        public int order { get; set; }

        public int reason { get; set; }

        public string reccreatedby { get; set; }

        public DateTime? reccreatedon { get; set; }

        public string recmodifiedby { get; set; }

        public DateTime? recmodifiedon { get; set; }
    }

    public class FormQuestaoItemListagem : SOLRITRAApiListagem<FormQuestaoItem>
    {
    }
}
