/*
 * Stores a row with a string id and nine independent boolean flags, is1 through is9. It is
 * persisted in SQLite under an auto-incremented local key and serialized to JSON without that key.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using SQLite;

namespace CyroTro.Qualidade.Models
{
    public class QuestionsListModel : SOLRITRABaseModel, IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int IdSqlite { get; set; }

        public string id { get; set; }

        public bool is1 { get; set; }
        public bool is2 { get; set; }
        public bool is3 { get; set; }
        public bool is4 { get; set; }
        public bool is5 { get; set; }
        public bool is6 { get; set; }
        public bool is7 { get; set; }
        public bool is8 { get; set; }
        public bool is9 { get; set; }
    }
}
