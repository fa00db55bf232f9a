/*
 * Offers a retry-configuration command whose handler is an empty virtual method, so tapping does
 * nothing unless a subclass overrides it.
 */
using CyroTro.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyroTro.ViewModels
{
    public class SOLRITRAFailConfigViewModel : SOLRITRABaseViewModel
    {
        public Command ConfigurarNovamenteCommand { get; }

        public SOLRITRAFailConfigViewModel()
        {
            ConfigurarNovamenteCommand = new Command(ConfigurarNovamenteClickedAsync);
        }

        protected virtual async void ConfigurarNovamenteClickedAsync()
        {
        }
    }
}
