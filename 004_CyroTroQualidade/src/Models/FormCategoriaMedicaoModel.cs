/*
 * Links a form answer to a company, project and contract, with a measure period and a
 * classification, stored in SQLite under a local key.
 */
using CyroTro.Models;
using SQLite;
using System;
using Newtonsoft.Json;

namespace CyroTro.Qualidade.Models
{
    public class FormCategoriaMedicaoModel : SOLRITRABaseModel, IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement, JsonIgnore]
        public int IdSqlite { get; set; }
        /// <summary>
        /// Unlike the ids built from other fields in the other form models, this id is a plain
        /// value kept exactly as assigned.
        /// </summary>
        public string id { get; set; }
   

        public int formId { get; set; }

        public int answerId { get; set; }

        public int companyId { get; set; }

        public int projectId { get; set; }

        public int contractId { get; set; }

        public string measurePeriod { get; set; }

        public int classification { get; set; }
        public string recCreatedBy { get; set; }

        public DateTime? recCreatedOn { get; set; }

        public string recModifiedBy { get; set; }

        public DateTime? recModifiedOn { get; set; }
    }
}
