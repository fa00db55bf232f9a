namespace CyroTro.Models
{
    /// <summary>
    /// The file server's answer to begin-upload: the id later chunks are sent under.
    /// </summary>
    public class BeginUploadResult
    {
        public string guid { get; set; }
    }
}
