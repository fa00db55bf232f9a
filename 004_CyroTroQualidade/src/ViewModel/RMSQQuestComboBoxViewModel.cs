/*
 * Drives a drop-down question. ComboListTapped shows or hides the list through ViewComboList, and
 * choosing itemSelecionado stores that item's itemId as the integer answer.
 */
using System.ComponentModel;
using Xamarin.Forms;
using CyroTro.Qualidade.Models;

namespace CyroTro.Qualidade.ViewModel
{
    public class RMSQQuestComboBoxViewModel : RMSQBaseQuestViewModel
    {
        private string _comboText = string.Empty;
        public string ComboText
        {
            get { return this._comboText; }
            set
            {
                this._comboText = value;
                OnPropertyChanged("ComboText");
            }
        }

        private bool _viewComboList;
        public bool ViewComboList
        {
            get { return this._viewComboList; }
            set
            {
                this._viewComboList = value;
                OnPropertyChanged("ViewComboList");
            }
        }

        private FormQuestaoItem _itemSelecionado;
        public FormQuestaoItem itemSelecionado
        {
            get { return _itemSelecionado; }
            set
            {
                // RespostaItem must be loaded before this is assigned. A selection writes itemId
                // into answerInteger and starts the compact save without awaiting it. Clearing the
                // selection wipes the answer only for non-compact questions, so a compact question
                // keeps its stored choice.
                this._itemSelecionado = value;

                if (this._itemSelecionado != null)
                {
                    this.RespostaItem.answerInteger = this._itemSelecionado.itemId;
                    this.SaveRespostaItemCompact();
                } else
                {
                    if (!this.IsCompactQuestion)
                    {
                        this.RespostaItem.answerInteger = null;
                    }                    
                }

                OnPropertyChanged("itemSelecionado");
            }
        }

        public Command ComboListTapped { get; }

        public RMSQQuestComboBoxViewModel() : base()
        {
            this.ComboListTapped = new Command(OpenComboList);
        }

        private async void OpenComboList(object obj)
        {
            this.ViewComboList = !this.ViewComboList;
        }

        protected override void OnRespostaItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Mandatory questions need the shared checks and a non-null answerInteger, with a missing
        /// item counting as unanswered. Optional questions pass without any check.
        /// </summary>
        protected override bool CanExecuteProximoCommand()
        {
            var validacaoCampos = true;

            if (this.QuestaoAtual.mandatory)
            {
                validacaoCampos = base.CanExecuteProximoCommand();
                validacaoCampos = validacaoCampos && (this.RespostaItem?.answerInteger != null);
            }

            return validacaoCampos;
        }
    }
}
