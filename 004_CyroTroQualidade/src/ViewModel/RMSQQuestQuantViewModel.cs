/*
 * Numeric question that keeps the typed text in TextoResposta and the parsed value in the item's
 * answerDecimal, syncing each from the other.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView.Extensions;

namespace CyroTro.Qualidade.ViewModel
{
    public class RMSQQuestQuantViewModel : RMSQBaseQuestViewModel
    {
        private string _textoResposta;
        public string TextoResposta
        {
            get
            {
                return _textoResposta;
            }
            set
            {
                this._textoResposta = value;
                
                if (this.RespostaItem != null)
                {
                    // Commas become dots before an invariant parse. "12,5" stores 12.5 and
                    // triggers the compact save. "abc" fails and clears answerDecimal, and so does
                    // "1.234,5", which becomes "1.234.5". With no item loaded, only the text is
                    // kept.
                    decimal textoRespostaDecimal = 0;
                    if(decimal.TryParse(value.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out textoRespostaDecimal))
                    {
                        this.RespostaItem.answerDecimal = textoRespostaDecimal;
                        this.SaveRespostaItemCompact();
                    }
                    else
                    {
                        this.RespostaItem.answerDecimal = null;
                    }
                }

                OnPropertyChanged("TextoResposta");                
            }
        }

        public RMSQQuestQuantViewModel() : base()
        {   
            // The subscription is made after the base constructor has run, so only RespostaItem
            // assignments made later reach this handler.
            this.PropertyChanged += RMSQQuestQuantViewModel_PropertyChanged;
        }

        private void RMSQQuestQuantViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RespostaItem")
            {
                if (this.RespostaItem != null)
                {
                    // Formats the stored value back with a dot, so 12.5 becomes "12.5". That goes
                    // through the TextoResposta setter, which parses it again and calls the
                    // compact save. A null answer leaves the text unchanged.
                    if (this.RespostaItem.answerDecimal != null)
                    {
                        this.TextoResposta = this.RespostaItem.answerDecimal.Value.ToString(CultureInfo.InvariantCulture);
                    }                   
                }               
            }
        }

        protected override void OnRespostaItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        protected override bool CanExecuteProximoCommand()
        {
            bool validacaoCampos = true;
            if (this.QuestaoAtual.mandatory)
            {
                validacaoCampos = base.CanExecuteProximoCommand();
                validacaoCampos = validacaoCampos && this.RespostaItem?.answerDecimal != null;
            }
            return validacaoCampos;
        }
    }
}
