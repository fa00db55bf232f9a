/*
 * Success page that binds a new SuccessViewModel and turns the back button into a logout.
 */
using MinhaQualidade.ViewModels;
using CyroTro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.Views
{
    public class SuccessConfigPage : SOLRITRASuccessConfigPage
    {
        public SuccessConfigPage() :base()
        {
            this.BindingContext = new SuccessViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            App.GetApp().Logout();
            // Returning true marks the press as handled, so the default back navigation does not
            // run.
            return true;
        }
    }
}
