/*
 * Pairs a form and an answer with a user code; id joins the two numbers, so formId 7 and answerId
 * 15 give "7|15", and any assigned value is ignored.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using SQLite;

namespace CyroTro.Qualidade.Models
{
    public class FormConsistirInspecao : IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement, JsonIgnore]
        public int IdSqlite { get; set; }

        public string id
        {
            get => $"{formId}|{answerId}";
            set { }
        }

        public string userCode { get; set; }


        public int formId { get; set; }

        public int answerId { get; set; }
    }
}
