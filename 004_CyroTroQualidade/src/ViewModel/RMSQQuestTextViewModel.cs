/*
 * A free-text question screen keeps the typed text. Whenever the text parses as a number, it
 * copies the value into the answer item's answerDecimal and saves the item. Mandatory questions
 * need the base check and a non-null answerText before the user can move on.
 */
using System;
using System.Globalization;

using CyroTro.Qualidade.Resx;


namespace CyroTro.Qualidade.ViewModel
{
    public class RMSQQuestTextViewModel : RMSQBaseQuestViewModel
    {
        #region Propriedades

        private string _textoResposta;
        public string TextoResposta
        {
            get => _textoResposta;
            set
            {
                _textoResposta = value;
                if (RespostaItem != null) {

                    // Commas become dots before parsing with the invariant culture, so "3,5" and
                    // "3.5" both give 3.5. "1.234,5" becomes "1.234.5", which fails and clears
                    // answerDecimal.
                    if (Decimal.TryParse(value.Replace(",", ".")
                        , NumberStyles.Float
                        , CultureInfo.InvariantCulture
                        , out decimal number))
                    {
                        RespostaItem.answerDecimal = number;
                        // Only a successful parse saves the item; a failed parse clears
                        // answerDecimal without saving.
                        SaveRespostaItemCompact();
                    }


                    else RespostaItem.answerDecimal = null;
                }

                // The notification is raised whether or not a number was parsed.
                OnPropertyChanged("TextoResposta");
            }
        }
        #endregion

        #region Métodos

        protected override bool CanExecuteProximoCommand()
        {
            bool result = true;
            if (QuestaoAtual.mandatory)
            {

                result = base.CanExecuteProximoCommand();
                result = result &&


                    RespostaItem?.answerText != null;

            }
            return result;
        }
        #endregion

        #region Construtores
        public RMSQQuestTextViewModel()
        {
        }
        #endregion

        #region Eventos da classe
        /// <summary>
        /// This screen ignores changes to the answer item.
        /// </summary>
        protected override void OnRespostaItemPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

        }
        #endregion
    }
}
