/*
 * Stores a server date-time and a time offset as one SQLite record.
 */
using CyroTro.Models;
using System;
using SQLite;

namespace CyroTro.Qualidade.Models
{
    public class ServerDate : IRMSBaseModel
    {
        /// <summary>
        /// Local SQLite key, kept out of JSON.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        [Newtonsoft.Json.JsonIgnore]
        public int IdSqlite { get; set; }
        public string id { get; set; }
        public DateTime serverDateTime { get; set; }
        public TimeSpan offset { get; set; }
    }
}
