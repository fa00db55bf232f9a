/*
 * Signature question. AssinarCommand opens a signature popup, the string it reports is stored in
 * answerText, and changes to answerText refresh HasSignature through UpdateControles. The answer
 * item comes from the context's RespostaItem, replacing the one the base class looked up by
 * question. Every signing or clearing ends with a compact save.
 */
using CyroTro.Views;
using System;
using System.ComponentModel;
using System.IO;
using Xamarin.Forms;

namespace CyroTro.Qualidade.ViewModel
{
    public class RMSQQuestSignViewModel : RMSQBaseQuestViewModel
    {
        private bool _HasSignature;
        public bool HasSignature
        {
            get
            {
                return this._HasSignature;
            }
            set
            {
                this._HasSignature = value;
                OnPropertyChanged("HasSignature");
                OnPropertyChanged("ShowMandatoryQuestionIcon");
            }
        }

        public Command AssinarCommand { get; set; }

        public RMSQQuestSignViewModel() : base()
        {
            this.AssinarCommand = new Command(AssinarTapped);
            this.RespostaItem = RMSQApplication.GetContexto().RespostaItem;
        }

        public void AssinarTapped()
        {
            // Read-only answers cannot be signed again, so the popup is not opened.
            if (this.QuestionIsReadOnly)
            {
                return;
            }

            SOLRITRASign PopUpAssinatura = new SOLRITRASign();
            PopUpAssinatura.OnSigned += Assinatura_OnSigned;
            Device.BeginInvokeOnMainThread(async () => { await SOLRITRAApplication.CreatePopupPage(PopUpAssinatura); });
        }

        /// <summary>
        /// An empty result clears any existing signature. Any other value marks the item as signed
        /// and becomes its answerText.
        /// </summary>
        private async void Assinatura_OnSigned(object sender, string e)
        {
            if (string.IsNullOrEmpty(e))
            {
                this.ClearSignature();
            }
            else
            {
                this.RespostaItem.HasImageSign = true;
                this.RespostaItem.answerText = e;
            }
            await this.SaveRespostaItemCompact();
        }
        /// <summary>
        /// answerText is treated as a file path: the file is deleted if it exists, then the item's
        /// signature fields are reset.
        /// </summary>
        protected void ClearSignature()
        {
            if (File.Exists(RespostaItem.answerText))
            {
                File.Delete(RespostaItem.answerText);
            }
            this.RespostaItem.HasImageSign = null;
            this.RespostaItem.answerText = string.Empty;
        }

        protected override void OnRespostaItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "answerText")
            {
                this.UpdateControles();
            }
        }

        public override void UpdateControles()
        {
            base.UpdateControles();
            this.HasSignature = !string.IsNullOrEmpty(this.RespostaItem.answerText);
        }

        /// <summary>
        /// The base check exempts this class from the evidence and observation rules, so a
        /// mandatory signature needs only non-empty answerText. Optional signatures always pass.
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
