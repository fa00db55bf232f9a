/*
 * Abstract base for QR-code questions. Derived classes supply the reading behind LerQRCodeCommand.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace CyroTro.Qualidade.ViewModel
{
    public abstract class RMSQQuestQRCodeViewModel : RMSQBaseQuestViewModel
    {
        public Command LerQRCodeCommand { get; }

        public RMSQQuestQRCodeViewModel() : base()
        {
            this.LerQRCodeCommand = new Command(LeituraQRCodeCommand);
        }

        protected abstract void LeituraQRCodeCommand(object obj);

        protected override void OnRespostaItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Optional questions pass outright. Mandatory ones need the shared checks and non-empty
        /// answerText, where a missing item counts as empty.
        /// </summary>
        protected override bool CanExecuteProximoCommand()
        {
            bool validacaoCampos = true;
            if (this.QuestaoAtual.mandatory)
            {
                validacaoCampos = base.CanExecuteProximoCommand();
                validacaoCampos = validacaoCampos && !string.IsNullOrEmpty(this.RespostaItem?.answerText);
            }
            return validacaoCampos;
        }
    }
}
