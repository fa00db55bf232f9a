/*
 * Closes the explanation screen by popping the current page off the Shell stack.
 */
using CyroTro.ViewModels;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels
{
    public class ExplicaQRCodeViewModel: SOLRITRAExplicaQRCodeViewModel
    {
        protected override void OnFecharCommandClicked()
        {
            Shell.Current.Navigation.PopAsync();
        }
    }
}
