/*
 * Scanner page bound to a new QRCodeViewModel, whose hardware back button either returns to a
 * ConfigPage underneath or closes the whole application.
 */
using MinhaQualidade.ViewModels;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    public class QRCodePage : CyroTro.Views.RMSQRCodePage
    {
        public QRCodePage() : base()
        {
            BindingContext = new QRCodeViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            // Count - 2 is the page directly beneath this one; a stack of three pages gives index
            // 1.
            var index = Navigation.NavigationStack.Count - 2;
            var pag = Navigation.NavigationStack[index];

            if (pag is ConfigPage)
                _ = Shell.Current.Navigation.PopAsync(true);
            else
                CyroTro.SOLRITRAApplication.GetApplication().Close();

            // Returning true cancels the default back navigation, because both branches above
            // handle leaving the page themselves.
            return true;
        }
    }
}
