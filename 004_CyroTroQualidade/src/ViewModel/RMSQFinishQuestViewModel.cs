/*
 * Backs the screen shown after the questions, with save-draft, review and finish commands whose
 * handlers are empty virtual methods here. Setting Resposta chooses the finish button's caption.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using CyroTro.Models;
using CyroTro.Repository;
using CyroTro.ViewModels;
using CyroTro.Qualidade.Models;
using CyroTro.Views;
using CyroTro.Qualidade.Views.UserControl.InList;
using CyroTro.Qualidade.Resx;

namespace CyroTro.Qualidade.ViewModel
{
    public class RMSQFinishQuestViewModel : SOLRITRABaseViewModel
    {
        public Command SalvarRascunhoCommand { get; }
        public Command RevisarCommand { get; }
        public Command FinalizarCommand { get; }

        private FormResposta _Resposta;
        public FormResposta Resposta
        {
            get
            {
                return this._Resposta;
            }
            set
            {
                this._Resposta = value;
                // Read-only answers get the close caption, others the finish one. The value is
                // dereferenced directly, so it must not be null. Until Resposta is set, the
                // caption stays at its finish default.
                this.TextButtonFinish = this._Resposta.isReadOnly ? Resx.Resources.Fechar : CyroTro.Qualidade.Resx.Resources.Finalizar;
                OnPropertyChanged("Resposta");
            }
        }

        public string TextButtonFinish { get; set; } = Resx.Resources.Finalizar;

        public RMSQFinishQuestViewModel() : base()
        {
            this.SalvarRascunhoCommand = new Command(OnSalvarRascunho_ClickedAsync);
            this.RevisarCommand = new Command(OnRevisar_ClickedAsync);
            this.FinalizarCommand = new Command(OnFinalizar_ClickedAsync);
        }

      
        public virtual async void OnSalvarRascunho_ClickedAsync()
        {

        }

        public virtual async void OnRevisar_ClickedAsync()
        {

        }

        public virtual async void OnFinalizar_ClickedAsync()
        {

        }
    }
}
