/*
 * Code-behind for a page that binds a new SOLRITRARecoverPassViewModel, sets a localized title,
 * hides the Shell tab bar and gives the token entry a placeholder.
 */
using CyroTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRARecoverPassNewPassPage : ContentPage
    {
        /// <summary>
        /// The cast throws if BindingContext holds another type.
        /// </summary>
        public SOLRITRARecoverPassViewModel GetViewModel() { return (SOLRITRARecoverPassViewModel)BindingContext; }
        public SOLRITRARecoverPassNewPassPage()
        {
            // Runs first so that XAML-defined elements such as entryToken exist before they are
            // used.
            InitializeComponent();
            BindingContext = new SOLRITRARecoverPassViewModel();
            Title = Resx.Resources.EsqueciMinhaSenha;
            Shell.SetTabBarIsVisible(this, false);

            entryToken.Placeholder = "QEZQVEs6XEYzMUxcQ0F...";
        }

        private void ImageShowNovaSenha_Clicked(object sender, System.EventArgs e)
        {
        }

        private void ImgShowSenhaRepeticao_Clicked(object sender, System.EventArgs e)
        {
        }
    }
}
