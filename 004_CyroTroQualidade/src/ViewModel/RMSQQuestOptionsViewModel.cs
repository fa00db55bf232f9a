/*
 * Option-list question that keeps its choice in answerInteger and adds only the Proximo check.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace CyroTro.Qualidade.ViewModel
{
    public class RMSQQuestOptionsViewModel : RMSQBaseQuestViewModel
    {
        public RMSQQuestOptionsViewModel() : base()
        {
           
        }

       

        protected override void OnRespostaItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Mandatory questions need the shared checks and a non-null answerInteger; optional ones
        /// pass with no checks at all.
        /// </summary>
        protected override bool CanExecuteProximoCommand()
        {
            bool validacaoCampos = true;

            if (this.QuestaoAtual.mandatory)
            {
                validacaoCampos = base.CanExecuteProximoCommand();
                validacaoCampos = validacaoCampos && (this.RespostaItem?.answerInteger != null);
            }

            return validacaoCampos;
        }

    }
}
