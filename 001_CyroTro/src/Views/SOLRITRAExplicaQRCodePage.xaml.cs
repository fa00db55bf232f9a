/*
 * Shows a page explaining QR codes, with the navigation bar hidden.
 */
using CyroTro.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRAExplicaQRCodePage : ContentPage
    {
        public SOLRITRAExplicaQRCodePage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates lblSobreQR, and fills the resource
            // text's placeholder with "Minhas Inspeções".
            lblSobreQR.Text = string.Format(Resx.Resources.SobreQRCode, "Minhas Inspeções");
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
