/*
 * A form header stored in SQLite under its own auto-increment key, which is left out of JSON,
 * while its id text is built from formId. FormListagem applies the generic listing type to it.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using SQLite;
using System;

namespace CyroTro.Qualidade.Models
{
    public class Form : IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement, JsonIgnore]
        public int IdSqlite { get; set; }

        public string id
        {
            // formId 42 gives "42"; the empty setter drops any assigned value, so id always
            // follows formId.
            get => $"{formId}";
            set { }
        }

        public int formId { get; set; }

        public string title { get; set; }

        public int categoryId { get; set; }

        public int? statusFormId { get; set; }

        public bool? sequentialScript { get; set; }

        public string reccreatedby { get; set; }

        public DateTime? reccreatedon { get; set; }

        public string recmodifiedby { get; set; }

        public DateTime? recmodifiedon { get; set; }

        [JsonIgnore, Ignore]
        public string descriptionSearchForm
        {
            // Neither stored nor serialized: formId 42 with title "Audit" gives "42", a new line,
            // then "Audit".
            get => $"{formId}{Environment.NewLine}{title}";
        }
    }

    public class FormListagem : SOLRITRAApiListagem<Form> { }
}
