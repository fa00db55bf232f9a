using SQLite;

namespace CyroTro.Models
{
    /// <summary>
    /// A file attached to a record (idReferenceKey is the record's IdSqlite); typeId is an
    /// AttachActionEnum value.
    /// </summary>
    public class AttachFileModel : IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int IdSqlite { get; set; }
        public string id { get; set; }
        public int idReferenceKey { get; set; }
        public string filePath { get; set; }
        public int typeId { get; set; }
        public string recCreatedBy { get; set; }
        public bool canDelete { get; set; } = true;

        /// <summary>
        /// The image its tile shows.
        /// </summary>
        [Ignore]
        public string sourceFile { get; set; }
    }
}
