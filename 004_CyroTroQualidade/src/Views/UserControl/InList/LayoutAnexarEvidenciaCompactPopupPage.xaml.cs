/*
 * Shows a popup bound to the question view model it receives; its OK button asks that model's
 * ClosePopupPageCommand to close it, passing this page's class name as the parameter.
 */
using CyroTro.Qualidade.ViewModel;

using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.UserControl.InList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutAnexarEvidenciaCompactPopupPage : SOLRITRAPopupPage
    {
        public LayoutAnexarEvidenciaCompactPopupPage(RMSQBaseQuestViewModel model)
        {
            InitializeComponent();

            BindingContext = model;
        }

        /// <summary>
        /// The cast relies on BindingContext still holding the constructor's model; any other type
        /// there would throw InvalidCastException.
        /// </summary>
        private void btnOK_Clicked(object sender, System.EventArgs e)
        {
            ((RMSQBaseQuestViewModel)BindingContext).ClosePopupPageCommand.Execute("LayoutAnexarEvidenciaCompactPopupPage");
        }
    }
}
