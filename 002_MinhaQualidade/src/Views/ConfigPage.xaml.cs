/*
 * Configuration page that binds a new ConfigViewModel and handles the hardware back button itself.
 */
using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;

using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

using MinhaQualidade.Resx;

namespace MinhaQualidade.Views
{
    public class ConfigPage : CyroTro.Views.SOLRITRAConfigPage
    {
        public ConfigPage()
        {
            BindingContext = new ViewModels.ConfigViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // The pop runs without being awaited, and returning true stops the default back
            // handling from also running.
            Shell.Current.Navigation.PopAsync(true);
            return true;
        }

    }
}
