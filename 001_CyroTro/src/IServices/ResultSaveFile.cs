namespace CyroTro.IServices
{
    /// <summary>
    /// Where IFileManager.SaveFile stored the file.
    /// </summary>
    public class ResultSaveFile
    {
        public string FilePath { get; set; }
    }
}
