/*
 * Page that binds a new ExplicaQRCodeViewModel and hides the Shell tab and navigation bars each
 * time it appears.
 */
using MinhaQualidade.ViewModels;
using Xamarin.Forms;


namespace MinhaQualidade.Views
{
    public class ExplicaQRCodePage : CyroTro.Views.SOLRITRAExplicaQRCodePage
    {
        public ExplicaQRCodePage()
        {
            BindingContext = new ExplicaQRCodeViewModel();
        }

        protected override void OnAppearing()
		{
			base.OnAppearing();

			Shell.SetTabBarIsVisible(this, false);
			Shell.SetNavBarIsVisible(this, false);
		}

        protected override bool OnBackButtonPressed()
        {
            Shell.Current.Navigation.PopAsync();
            // Returning true marks the back press as handled, so only the Shell pop above
            // navigates.
            return true;
        }
    }
}
