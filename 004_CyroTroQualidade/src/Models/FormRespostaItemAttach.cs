/*
 * Carries one file attached to a form answer item, tied to it by the same formId, answerId,
 * questionId and answerItemId that make up FormRespostaItem's key. Unlike the other answer models,
 * id is a plain settable string. Both content and content64 are stored in SQLite and serialized.
 * Only IdSqlite is left out of JSON.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using SQLite;
using System;
using Xamarin.Forms;

namespace CyroTro.Qualidade.Models
{
    public class FormRespostaItemAttach : SOLRITRABaseModel, IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int IdSqlite { get; set; }

        public string id { get; set; }

        public int formId { get; set; }
        public int answerId { get; set; }
        public int questionId { get; set; }
        public int answerItemId { get; set; }
        public int fileId { get; set; }
        public string fileName { get; set; }
        public int fileType { get; set; }
        public string guidFile { get; set; }
        public string content64 { get; set; }
        public byte[] content { get; set; }
        public string recCreatedBy { get; set; }
        public DateTime? recCreatedOn { get; set; }
        public string recModifiedBy { get; set; }
        public DateTime? recModifiedOn { get; set; }

    }

}
