// Stands in for Rg.Plugins.Popup's PopupPage: a page shown above the app by PopupNavigation.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        // A back press the popup does not handle closes it (see Popup.SendBackPressed).
        protected override bool OnBackButtonPressed() => false;

        // Returning true lets a tap outside the popup close it.
        protected virtual bool OnBackgroundClicked() => true;

        // Runs once the popup has left the screen.
        protected virtual void OnDisappearingAnimationEnd() { }

        internal void SendDisappearingAnimationEnd() => OnDisappearingAnimationEnd();
    }
}
