/*
 * Success page that binds a new SuccessViewModel and keeps the default back-button behaviour.
 */
using MinhaQualidade.ViewModels;
using CyroTro.Views;
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    public class SuccessRecoverPassPage : SOLRITRASuccessRecoverPassPage
    {
        public SuccessRecoverPassPage() :base()
        {
            this.BindingContext = new SuccessViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false lets Xamarin.Forms run its default back navigation.
            return false;
        }
    }
}
