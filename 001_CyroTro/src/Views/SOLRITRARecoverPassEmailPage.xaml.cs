/*
 * Builds a Xamarin.Forms page bound to a new SOLRITRARecoverPassViewModel, titled from a resource
 * string, with the Shell tab bar hidden.
 */
using CyroTro.Resx;
using CyroTro.ViewModels;
using CyroTro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRARecoverPassEmailPage : ContentPage
    {
        public SOLRITRARecoverPassEmailPage()
        {
            InitializeComponent();

            // Each page instance gets its own view model, so no state carries over between
            // openings.
            BindingContext = new SOLRITRARecoverPassViewModel();
            Title = Resx.Resources.EsqueciMinhaSenha;
            Shell.SetTabBarIsVisible(this, false);
        }

        private void entryEmail_TextChanged(object sender, TextChangedEventArgs e) { }
    }
}
