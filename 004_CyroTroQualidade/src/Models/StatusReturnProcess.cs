/*
 * Holds a process result as a numeric status, a message, any data object and a log text.
 */
using CyroTro.Models;
using SQLite;

namespace CyroTro.Qualidade.Models
{
    public class StatusReturnProcess : IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        [Newtonsoft.Json.JsonIgnore]
        public int IdSqlite { get; set; }
        /// <summary>
        /// Derived from status, so status 3 gives "3"; any value assigned to it is discarded.
        /// </summary>
        public string id
        {
            get
            {
                return status.ToString();
            }
            set
            {
                return;
            }
        }
        public int status { get; set; }
        public string statusMessage { get; set; }
        public object data { get; set; }
        public string log { get; set; }
    }
}
