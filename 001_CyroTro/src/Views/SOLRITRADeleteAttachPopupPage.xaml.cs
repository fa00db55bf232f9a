/*
 * Popup page bound to the attachment view model passed in by its caller; back presses are sent to
 * that view model's close command.
 */
using CyroTro.Resx;
using CyroTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRADeleteAttachPopupPage : SOLRITRAPopupPage
    {
        public SOLRITRADeleteAttachPopupPage(SOLRITRAAttachViewModel modelAtt)
        {
            InitializeComponent();

            BindingContext = modelAtt;
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as SOLRITRAAttachViewModel).ClosePopupCommand.Execute("SOLRITRADeleteAttachPopupPage");
            // Returning true marks the back press as handled, so the default back navigation does
            // not run.
            return true;
        }
    }
}
