using System;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.ViewModel;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;
using CyroTro.Qualidade.Views.UserControl;
using CyroTro.Qualidade.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.InList
{
    /// <summary>
    /// Tela para responder perguntas de atividade SIM ou NAO
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RMSQQuestYorNPageCompact
    {
        public Command ItemSelected { get; }

        /// <summary>
        /// -1 means no choice has been tapped yet on this BindingContext. This is not set from the
        /// loaded answer, so the first tap on a preloaded choice saves it again instead of clearing it.
        /// </summary>
        private int vlCurrent = -1;

        public RMSQQuestYorNPageCompact()
        {
            InitializeComponent();

            ItemSelected = new Command(OnItemSelected);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "BindingContext")
            {

                if (BindingContext != null)
                {
                    var vm = (RMSQBaseQuestViewModel)BindingContext;
                    vlCurrent = -1;

                    vm.LoadAttachFiles();
                    vm.UpdateControles();

                    // The commands are attached here, once the card has a view model.
                    rdbSim.ClickCommand = ItemSelected;
                    rdbNao.ClickCommand = ItemSelected;

                    // Both buttons follow the answer, so a null answer leaves both unchecked.
                    rdbSim.IsChecked = vm.RespostaItem.answerInteger == 1;
                    rdbNao.IsChecked = vm.RespostaItem.answerInteger == 0;
                }

            }
        }

        public async virtual void OnItemSelected(object sender)
        {
            var vm = (RMSQQuestYorNViewModel)BindingContext;

            // The sender is the RadioButton Value, "1" or "0". Anything that does not parse is
            // ignored and nothing is saved.
            if (Int32.TryParse(sender.ToString(), out int vl))
            {
                // A second tap on the same choice clears the answer only while the stored answer
                // still equals it. After a clear, a third tap sets it again.
                if (vlCurrent == vl)
                {
                    if ((vl == 1) && (vm.RespostaItem.answerInteger == vl))
                    {
                        rdbSim.IsChecked = false;
                        vm.RespostaItem.answerInteger = null;
                    }
                    else if ((vl == 0) && (vm.RespostaItem.answerInteger == vl))
                    {
                        rdbNao.IsChecked = false;
                        vm.RespostaItem.answerInteger = null;
                    }
                    else
                    {
                        vm.RespostaItem.answerInteger = vl;
                    }
                }
                else
                {
                    vm.RespostaItem.answerInteger = vl;
                }

                await vm.SaveRespostaItemCompact();

                // This is updated only after the save completes.
                vlCurrent = vl;
            }
        }
    }
}
