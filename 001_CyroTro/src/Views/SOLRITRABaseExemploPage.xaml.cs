/*
 * A compiled-XAML Xamarin.Forms page whose constructor fills the label lblExp with localized
 * explanatory text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRABaseExemploPage : ContentPage
    {
        public SOLRITRABaseExemploPage()
        {
            InitializeComponent();

            // The resource is a format template; any {0} placeholder receives the fixed text
            // "Minhas Inspeções".
            lblExp.Text = string.Format(Resx.Resources.ExplicacaoBaseExemplo, "Minhas Inspeções");
        }
    }
}
