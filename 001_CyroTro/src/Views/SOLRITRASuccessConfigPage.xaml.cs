using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    /// <summary>
    /// Shown when the app was configured; the view model's IrParaLoginCommand leads on.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRASuccessConfigPage : ContentPage
    {
        public SOLRITRASuccessConfigPage()
        {
            InitializeComponent();
        }
    }
}
