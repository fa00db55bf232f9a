/*
 * Scanner page that gives a new QR code view model the parent questionnaire's answer item and,
 * when a code is set, copies the scanned text back to the parent's item and saves it.
 */
using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    public class BarCodeControlPage : CyroTro.Views.SOLRITRABarCodeControlPage
    {
        RMSQBaseQuestViewModel ParentModel { get; set; }

        public BarCodeControlPage(RMSQBaseQuestViewModel parentModel)
        {
            ParentModel = parentModel;

            var Vm = new ViewModels.QRCodeControlViewModel();
            // The question that opened the scanner, also in the list where it is not the context's current one.
            Vm.RespostaItem = parentModel.RespostaItem;

            // The handler is attached before BindingContext is assigned, so it is in place before
            // the page is shown.
            Vm.OnAfterSetCode += Vm_OnAfterSetCode;

            BindingContext = Vm;

        }

        /// <summary>
        /// Declared async void because it is an event handler, so the raiser cannot await the save.
        /// </summary>
        private async void Vm_OnAfterSetCode(object sender, System.EventArgs e)
        {

            // The cast assumes BindingContext is still the QRCodeControlViewModel set in the
            // constructor.
            ParentModel.RespostaItem.answerText = ((ViewModels.QRCodeControlViewModel)BindingContext)
                                                           .RespostaItem.answerText;

            await ParentModel.SaveRespostaItemCompact();

        }
    }
}
