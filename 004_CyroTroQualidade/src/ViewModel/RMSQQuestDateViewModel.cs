/*
 * Date question whose only addition is the answer check in CanExecuteProximoCommand.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace CyroTro.Qualidade.ViewModel
{
    public class RMSQQuestDateViewModel : RMSQBaseQuestViewModel
    {

        public RMSQQuestDateViewModel() : base()
        {

        }

        protected override void OnRespostaItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Mandatory questions need the shared checks plus an answerDate; optional ones always
        /// pass.
        /// </summary>
        protected override bool CanExecuteProximoCommand()
        {
            bool validacaoCampos = true;
            if (this.QuestaoAtual.mandatory)
            {
                validacaoCampos = base.CanExecuteProximoCommand();
                validacaoCampos = validacaoCampos && this.RespostaItem?.answerDate != null;
            }
            return validacaoCampos;
        }
    }
}
