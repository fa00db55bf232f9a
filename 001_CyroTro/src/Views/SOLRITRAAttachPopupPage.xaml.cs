/*
 * Shows a popup bound to the given attachment view model, sized from the main page, and sends the
 * back button to the model's close command instead of the default navigation.
 */
namespace CyroTro.Views
{
    using CyroTro.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRAAttachPopupPage : SOLRITRAPopupPage
    {
        public SOLRITRAAttachPopupPage(SOLRITRAAttachViewModel modelAtt)
        {
            InitializeComponent();

            // Sizes are read once here: a 1000×600 main page gives a 700×480 frame.
            this.frmMain.WidthRequest = Application.Current.MainPage.Width * 0.7;
            this.frmMain.HeightRequest = Application.Current.MainPage.Height * 0.8; 
            this.BindingContext = modelAtt;
        }

        protected override bool OnBackButtonPressed()
        {
            ((SOLRITRAAttachViewModel)this.BindingContext).ClosePopupCommand.Execute("SOLRITRAAttachPopupPage");

            // Returning true marks the press as handled, so only the command closes the popup.
            return true;
        }
    }
}
