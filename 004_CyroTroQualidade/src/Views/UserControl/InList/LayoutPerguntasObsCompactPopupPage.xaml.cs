/*
 * Shows a popup page bound to the question view model passed in, whose OK button asks that model's
 * close-popup command to act, passing this page's class name as the parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyroTro.Qualidade.ViewModel;
using CyroTro.Qualidade.Resx;

namespace CyroTro.Qualidade.Views.UserControl.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutPerguntasObsCompactPopupPage : SOLRITRAPopupPage
    {
        #region Constructors
        public LayoutPerguntasObsCompactPopupPage(RMSQBaseQuestViewModel model)
        {
            this.InitializeComponent();
            // The OK handler below reads this binding context back, so it must stay this view
            // model.
            this.BindingContext = model;
        }
        /// <summary>
        /// The cast throws if the binding context has been replaced by another type.
        /// </summary>
        private void btnOK_Clicked(object sender, System.EventArgs e)
        {
            ((RMSQBaseQuestViewModel)this.BindingContext).ClosePopupPageCommand.Execute("LayoutPerguntasObsCompactPopupPage");
        }
        #endregion End Constructor

    }
}
