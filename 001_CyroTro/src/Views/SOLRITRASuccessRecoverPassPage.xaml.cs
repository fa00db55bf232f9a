/*
 * Xamarin.Forms page whose XAML is bound to a new SOLRITRASuccessViewModel at construction, and
 * which hides the Shell tab bar and navigation bar when shown.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRASuccessRecoverPassPage : ContentPage
    {
        public SOLRITRASuccessRecoverPassPage()
        {
            InitializeComponent();
            this.BindingContext = new ViewModels.SOLRITRASuccessViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on each appearance, so both bars are hidden again whenever the page becomes
            // visible.
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);
        }
    }
}
