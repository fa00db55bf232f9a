/*
 * Backs the manual server configuration screen. On construction it loads the saved server URL from
 * the app configuration and sets the title. ConcluirCommand calls an empty virtual hook that
 * subclasses fill in. MensagemErroURL drives its own visibility flag: any non-empty message shows
 * it, and null or empty hides it. GetHabilitaBotaoPronto reports whether a URL is present.
 */
using CyroTro.Models.Api;
using CyroTro.Resx;
using CyroTro.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyroTro.ViewModels
{
    /// <summary>
    /// Classe base virtual para telas de configuração automática no login
    /// </summary>
    public class SOLRITRAConfigViewModel : SOLRITRABaseViewModel
    {
        private string _UrlServidor;
        public string UrlServidor
        {
            get => _UrlServidor;
            set
            {
                _UrlServidor = value;
                OnPropertyChanged(nameof(UrlServidor));
            }
        }
        private string _MensagemErroURL;
        public string MensagemErroURL
        {
            get => _MensagemErroURL;
            set
            {
                _MensagemErroURL = value;
                // The visibility notification is raised before the message's own notification.
                MensagemErroURLVisivel = !string.IsNullOrEmpty(value);
                OnPropertyChanged(nameof(MensagemErroURL));
            }
        }

        private bool _MensagemErroURLVisivel;
        public bool MensagemErroURLVisivel
        {
            get => _MensagemErroURLVisivel;
            set
            {
                _MensagemErroURLVisivel = value;
  
                OnPropertyChanged(nameof(MensagemErroURLVisivel));
            }
        }

        /// <summary>
        /// Habilita o botão Concluir
        /// </summary>
        private bool _HabilitaBotaoConcluir = true;
        /// <summary>
        /// Starts as true and raises a notification only when the value actually changes.
        /// </summary>
        public bool HabilitaBotaoConcluir
        {
            get => _HabilitaBotaoConcluir;
            set
            {
                if (_HabilitaBotaoConcluir != value)
                {
                    _HabilitaBotaoConcluir = value;
                    OnPropertyChanged(nameof(HabilitaBotaoConcluir));
                }
            }
        }

        
        public Command ConcluirCommand { get; }

        public SOLRITRAConfigViewModel()
        {
            ConcluirCommand = new Command(OnConcluirCommandAsync);
            GetURLSalva();

            Title = Resources.ConfiguracaoManual;
        }

        /// <summary>
        /// Retorna a URL salva
        /// </summary>
        private void GetURLSalva()
        {
            var config = SOLRITRAApplication.GetConfigLib();

            // An empty saved URL leaves UrlServidor at null rather than an empty string.
            if (!string.IsNullOrEmpty(config.UrlServidor))
                UrlServidor = config.UrlServidor;

        }


        protected virtual async void OnConcluirCommandAsync()
        {
        }
        public bool GetHabilitaBotaoPronto()
        {
            // Any non-empty text counts, with no check of the URL's format.
            return !string.IsNullOrEmpty(UrlServidor);
        }
    }
}
