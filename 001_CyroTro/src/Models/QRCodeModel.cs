namespace CyroTro.Models
{
    /// <summary>
    /// The configuration a QR code carries, as JSON.
    /// </summary>
    public class QRCodeModel
    {
        public string UrlServidor { get; set; }
    }
}
