namespace CyroTro.Models
{
    /// <summary>
    /// Interface to create base models
    /// </summary>
    public interface IRMSBaseModel
    {
        /// <summary>
        /// Local SQLite key, kept separate from the string id.
        /// </summary>
        int IdSqlite { get; set; }
        string id { get; set; }
    }
}
