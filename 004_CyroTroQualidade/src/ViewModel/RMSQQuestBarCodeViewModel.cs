/*
 * Abstract base for bar-code questions. It binds LerQRCodeCommand to a reading method that derived
 * classes supply.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace CyroTro.Qualidade.ViewModel
{
    public abstract class RMSQQuestBarCodeViewModel : RMSQBaseQuestViewModel
    {
        public Command LerQRCodeCommand { get; }

        public RMSQQuestBarCodeViewModel() : base()
        {
            this.LerQRCodeCommand = new Command(LeituraQRCodeCommand);
        }

        protected abstract void LeituraQRCodeCommand(object obj);

        protected override void OnRespostaItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           
        }

        /// <summary>
        /// Optional questions pass outright and skip even the shared evidence and observation
        /// checks. Mandatory ones need those checks plus non-empty answerText.
        /// </summary>
        protected override bool CanExecuteProximoCommand()
        {
            bool validacaoCampos = true;
            if (this.QuestaoAtual.mandatory)
            {
                validacaoCampos = base.CanExecuteProximoCommand();
                validacaoCampos = validacaoCampos && !string.IsNullOrEmpty(this.RespostaItem.answerText);
            }
            return validacaoCampos;
        }
    }
}
