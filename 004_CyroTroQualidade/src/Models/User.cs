/*
 * Maps a user record to SQLite and JSON, with the name split into formatted, given and family
 * parts.
 */
using Newtonsoft.Json;
using SQLite;

namespace CyroTro.Qualidade.Models
{
    public class User : CyroTro.Models.IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int IdSqlite { get; set; }
        public string id { get; set; }
        public string userName { get; set; }
        /// <summary>
        /// Nested NameUser object holding those name parts.
        /// </summary>
        public NameUser name { get; set; }
    }

    public class NameUser
    {
        public string formatted { get; set; }
        public string givenName { get; set; }
        public string familyName { get; set; }
    }
}
