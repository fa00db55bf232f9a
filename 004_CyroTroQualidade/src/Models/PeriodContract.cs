/*
 * Describes a contract and one of its measurement periods, stored in SQLite and exchanged as JSON,
 * and builds display strings for search lists. The three description properties are computed on
 * each read and marked Ignore and JsonIgnore, so they are neither stored nor serialized. The class
 * does not derive from SOLRITRABaseModel and none of its setters raise change notices.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using CyroTro.Qualidade.Resx;
using CyroTro.Utils;
using SQLite;
using System;

namespace CyroTro.Qualidade.Models
{
    public class PeriodContract : IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int IdSqlite { get; set; }

        public string id { get; set; }

        public int companyId { get; set; }
        public int projectId { get; set; }
        public int contractId { get; set; }
        public string contractNumber { get; set; }

        public string clientCode { get; set; }
        public string clientName { get; set; }
        public DateTime contractDate { get; set; }
        public DateTime contractStartDate { get; set; }
        public DateTime contractFinalDate { get; set; }
        public decimal measuredQuantity { get; set; }
        public decimal consumedQuantity { get; set; }
        public decimal measuredTotal { get; set; }

        public string period { get; set; }
        public int classification { get; set; }
        public DateTime periodStartDate { get; set; }
        public DateTime periodFinalDate { get; set; }
        public DateTime? releaseDate { get; set; }
        public string releaseUser { get; set; }

        [JsonIgnore]
        [Ignore]
        public string descriptionSearchContract
        {
            // Two lines: "number - start LabelA end", then "clientCode - clientName". Dates use
            // dd/MM/yyyy, where the slash becomes the current culture's date separator.
            get => $"{this.contractNumber} - {this.contractStartDate.Date.ToString("dd/MM/yyyy")} {Resources.LabelA} {this.contractFinalDate.Date.ToString("dd/MM/yyyy")}" + Environment.NewLine +
                    $"{this.clientCode} - {this.clientName}";
        }

        [JsonIgnore]
        [Ignore]
        public string descriptionSearchPeriod
        { 
            // One line in the same date format: "period - start LabelA end".
            get => $"{this.period} - {this.periodStartDate.Date.ToString("dd/MM/yyyy")} {Resources.LabelA} {this.periodFinalDate.Date.ToString("dd/MM/yyyy")}";
        }

        [JsonIgnore]
        [Ignore]
        public string descriptionSearchPeriodMeasuredTotal
        { 
            // Math.Round on a decimal rounds midpoints to even, so 10.445 becomes 10.44 and 10.455
            // becomes 10.46, before GetStringByFormatC formats the value with two places.
            get => SOLRITRADecimal.GetStringByFormatC(Math.Round(this.measuredTotal, 2), 2);
        }

    }
}
