/*
 * Maps a project record, with company, branch, project and cost data, to the SQLite table named
 * Projects and to JSON. The id key is built from companyId and projectId. Three helpers compose
 * text from projectCode and description for display and logging, and none of them is stored or
 * serialized.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using SQLite;
using System;

namespace CyroTro.Qualidade.Models
{
    [Table("Projects")]
    public class Project : SOLRITRABaseModel, IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int IdSqlite { get; set; }

        /// <summary>
        /// For company 1 and project 25 the key is "1|25", and branchId is not part of it. The
        /// empty setter discards assigned values, so the key always follows the two ids.
        /// </summary>
        public string id { get => companyId + "|" + projectId; set { } }

        public int companyId { get; set; }

        public int branchId { get; set; }

        public int projectId { get; set; }

        public int projectType { get; set; }

        public int parentId { get; set; }

        public string projectCode { get; set; }

        public string description { get; set; }

        public string responsible { get; set; }

        public decimal projectValue { get; set; }

        public decimal projectValueWithoutBDI { get; set; }

        public decimal indirectTotal { get; set; }

        public decimal bdiValue { get; set; }

        public DateTime lastCalculation { get; set; }

        public int review { get; set; }

        public int position { get; set; }

        public string descriptionPosition { get; set; }

        public string ranking { get; set; }

        public string departmentCode { get; set; }

        public string costCenterCode { get; set; }

        public int model { get; set; }

        public int permission { get; set; }

        public string userPermission { get; set; }

        public int globalProject { get; set; }

        /// <summary>
        /// Example: code P01 and description Main give "P01 - Main".
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public string descriptionFull => this.projectCode + " - " + this.description;

        /// <summary>
        /// Puts code and description on separate lines with Environment.NewLine, whose characters
        /// differ by platform.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public string descriptionSearchProject => this.projectCode + Environment.NewLine + this.description;

        /// <summary>
        /// Appends company, project, branch, code and name after the base class's ToString text,
        /// using labels that differ from the property names.
        /// </summary>
        public override string ToString() =>
         $"{base.ToString()} CodColigada:{this.companyId} IdProjeto:{this.projectId} CodFilial:{this.branchId} CodigoProjeto:{this.projectCode} NomeProjeto:{this.description}";
    }

}
