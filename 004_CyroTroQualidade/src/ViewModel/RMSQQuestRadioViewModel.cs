/*
 * Radio-button question that holds the InputKit RadioButton controls in ListRadioButton and keeps
 * the chosen answer in answerInteger.
 */
using CyroTro.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using Plugin.InputKit.Shared.Controls;
using Xamarin.Forms;
using RadioButton = Plugin.InputKit.Shared.Controls.RadioButton;

namespace CyroTro.Qualidade.ViewModel
{
    public class RMSQQuestRadioViewModel : RMSQBaseQuestViewModel
    {

        private List<RadioButton> _ListRadioButton = new List<RadioButton>();
        /// <summary>
        /// Starts as an empty list. Replacing the list raises no change notification, so bindings
        /// see only the list present when they last read it.
        /// </summary>
        public List<RadioButton> ListRadioButton
        {
            get
            {
                return _ListRadioButton;
            }
            set
            {
                this._ListRadioButton = value;
            }
        }

        public RMSQQuestRadioViewModel() : base()
        {

        }

        protected override void OnRespostaItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Mandatory questions need the shared checks and a non-null answerInteger, with a missing
        /// item counting as unanswered; optional ones pass.
        /// </summary>
        protected override bool CanExecuteProximoCommand()
        {
            bool validacaoCampos = true;

            if (this.QuestaoAtual.mandatory)
            {
                validacaoCampos = base.CanExecuteProximoCommand();
                validacaoCampos = validacaoCampos && this.RespostaItem?.answerInteger != null;
            }

            return validacaoCampos;
        }

    }
}
