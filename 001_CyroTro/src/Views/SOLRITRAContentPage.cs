/*
 * Base page that turns changes of its parent into open and close hooks for subclasses, and
 * refreshes controls of a SOLRITRABaseViewModel binding context each time the page appears.
 */
using CyroTro.Models;
using CyroTro.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract class SOLRITRAContentPage : ContentPage
    {
        protected override void OnParentSet()
        {
            base.OnParentSet();

            // A null parent means the page was detached, so only OnClosePage runs; any non-null
            // parent counts as opening.
            if (Parent == null)
            {
                OnClosePage();
                return;
            }

            OnOpenPage();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only a SOLRITRABaseViewModel context gets its controls refreshed, on every appearance;
            // any other context is ignored.
            if (BindingContext is SOLRITRABaseViewModel)
                (BindingContext as SOLRITRABaseViewModel).UpdateControles();
        }

        protected virtual void OnOpenPage()
        {
        }

        protected virtual void OnClosePage()
        {
        }
    }
}
