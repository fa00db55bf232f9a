using MinhaQualidade.ViewModels;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.ViewModel;
using System;

namespace MinhaQualidade.Views
{
    public class QRCodeControlPage : CyroTro.Views.RMSQRCodeControlPage
    {
        private RMSQBaseQuestViewModel ParentModel { get; set; }

        public QRCodeControlPage(RMSQBaseQuestViewModel parentModel) : base()
        {
            // Kept so each scan writes back to the question that opened this page.
            ParentModel = parentModel;

            var vm = new QRCodeControlViewModel();
            // The question that opened the scanner, also in the list where it is not the context's current one.
            vm.RespostaItem = parentModel.RespostaItem;
            vm.OnAfterSetCode += Vm_OnAfterSetCode;

            BindingContext = vm;
        }

        /// <summary>
        /// Update control value
        /// </summary>
        private async void Vm_OnAfterSetCode(object sender, EventArgs e)
        {
            // Copies the scanned answer into the owning question so its saved answer reflects the
            // scan.
            ParentModel.RespostaItem.answerText = ((QRCodeControlViewModel)BindingContext).RespostaItem.answerText;
            await ParentModel.SaveRespostaItemCompact();
        }
    }
}
