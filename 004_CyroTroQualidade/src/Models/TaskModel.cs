/*
 * Describes a task row stored in SQLite and exchanged as JSON, with two display strings built from
 * the task code and name.
 */
using System;
using SQLite;
using Newtonsoft.Json;

namespace CyroTro.Qualidade.Models
{
    public class TaskModel : CyroTro.Models.IRMSBaseModel
    {
        /// <summary>
        /// Auto-incremented local key set by SQLite and left out of JSON, separate from the id and
        /// taskId fields.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int IdSqlite { get; set; }
        public string id { get; set; }
        public int companyId { get; set; }
        public int projectId { get; set; }
        public int taskId { get; set; }
        public string taskCode { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int parentId { get; set; }
        public decimal quantity { get; set; }
        public decimal quotedValue { get; set; }
        public int service { get; set; }
        public int active { get; set; }
        public int useValue { get; set; }
        /// <summary>
        /// Nullable, so a task may have no start or end date set.
        /// </summary>
        public DateTime? startDate { get; set; }
        public DateTime? endDate { get; set; }
        public decimal duration { get; set; }
        public DateTime? baseStartDate { get; set; }
        public DateTime? baseEndDate { get; set; }
        public DateTime? earlyStartDate { get; set; }
        public DateTime? earlyEndtDate { get; set; }
        public DateTime? lateStartDate { get; set; }
        public DateTime? lateEndDate { get; set; }
        public decimal unitPrice { get; set; }
        public decimal amount { get; set; }
        public decimal unitCost { get; set; }
        public decimal amountCost { get; set; }
        public int milestone { get; set; }
        public int income { get; set; }
        public int taskType { get; set; }
        public int scenarioId { get; set; }
        public int branchCode { get; set; }

        /// <summary>
        /// Marked Ignore and JsonIgnore, so it is neither stored nor serialized and is rebuilt on
        /// each read; code "A1" and name "Base" give "A1 - Base".
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public string descriptionFull
        {
            get
            {
                return $"{taskCode} - {name}";
            }
        }
        /// <summary>
        /// Same parts as descriptionFull but on two lines, code first, split by
        /// Environment.NewLine; also neither stored nor serialized.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public string descriptionSearchTask
        {
            get
            {
                return $"{taskCode}{Environment.NewLine}{name}";
            }
        }
    }
}
