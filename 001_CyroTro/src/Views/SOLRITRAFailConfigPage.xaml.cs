using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    /// <summary>
    /// Shown when a configuration was not accepted; the view model's ConfigurarNovamenteCommand
    /// leads back.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRAFailConfigPage : ContentPage
    {
        public SOLRITRAFailConfigPage()
        {
            InitializeComponent();
        }
    }
}
