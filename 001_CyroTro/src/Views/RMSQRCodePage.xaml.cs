/*
 * Loads the page from XAML, hands the inherited grid and camera-frame fields the page's own
 * elements, and fills the label with a start message naming the app.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyroTro;
using CyroTro.Resx;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQRCodePage : SOLRITRABaseQRCodePage
    {

        public RMSQRCodePage()
        {
            InitializeComponent();

            // This has to come after InitializeComponent, because the named XAML elements are
            // still null before it runs.
            gridExterna = gridExternaCamadas;
            frameCamera = frameCameraInterna;

            lblTexto.Text = string.Format(Resx.Resources.Paracomecarusarapp, SOLRITRAApplication.GetApplication().GetApplicationName());
        }
    }
}
