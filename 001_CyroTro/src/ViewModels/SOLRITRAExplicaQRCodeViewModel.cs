/*
 * Gives an explanatory screen a close command that forwards to an abstract handler each subclass
 * must supply.
 */
using Xamarin.Forms;

namespace CyroTro.ViewModels
{
    public abstract class SOLRITRAExplicaQRCodeViewModel : SOLRITRABaseViewModel
    {
        public Command FecharCommand { get; }

        public SOLRITRAExplicaQRCodeViewModel()
        {
            FecharCommand = new Command(OnFecharCommandClicked);
        }
        protected abstract void OnFecharCommandClicked();
    }
}
