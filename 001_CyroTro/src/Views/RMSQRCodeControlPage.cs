using CyroTro.ViewModels;
using Xamarin.Forms;

namespace CyroTro.Views
{
    /// <summary>
    /// Reads a QR code for a question: the camera fills the page.
    /// </summary>
    public class RMSQRCodeControlPage : SOLRITRABaseQRCodePage
    {
        public RMSQRCodeControlPage()
        {
            frameCamera = new Frame() { Padding = 0, IsClippedToBounds = true, HasShadow = true };
            gridExterna = new Grid() { Children = { frameCamera } };
            Content = gridExterna;
            BindingContext = new RMSQRCodeControlViewModel();
        }
    }
}
