namespace CyroTro.Utils
{
    /// <summary>
    /// Enumerador para las acciones para adjuntar archivos
    /// </summary>
    public enum AttachActionEnum
    {
        /// <summary>
        /// Each value names a source that files can be attached from.
        /// </summary>
        GalleryImage,
        GalleryVideo,
        TakePhoto,
        TakeVideo,
        Document,
        Audio
    }
}
