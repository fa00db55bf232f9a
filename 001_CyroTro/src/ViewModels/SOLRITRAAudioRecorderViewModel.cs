/*
 * Runs a record, review, retry or accept screen for one audio clip, where visibility flags switch
 * the buttons between idle, recording, recorded and playing states. TempoGravacao shows elapsed
 * whole seconds, updated by a 100 ms timer. Record asks for microphone permission, starts
 * AudioRecorderService and waits until the recording ends by the stop button or the 120 s limit,
 * after which StopRecord checks the file on disk to choose either the recorded state or a no-sound
 * alert. Playback toggles through Play and StopPlay, with IsAudioPlaying as the guard. OKCommand
 * turns the recorded file into fileResult, which IniciarGravacao clears again.
 */
using Plugin.AudioRecorder;
using CyroTro.Resx;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyroTro.ViewModels
{
    public class SOLRITRAAudioRecorderViewModel : SOLRITRABaseViewModel
    {
        public Command GravarAudioCommand { get; }
        public Command ReproduzirAudioCommand { get; }
        public Command RepetirGravacaoCommand { get; }
        public Command OKCommand { get; }

        /// <summary>
        /// Shared by recording, the file-existence checks, playback and both timers, which read its
        /// TotalAudioTimeout as their limit.
        /// </summary>
        public AudioRecorderService recorder { get; set; }
        public AudioPlayer audioPlayer { get; set; }
        /// <summary>
        /// Stays null until OKCommand finds the recorded file on disk, and IniciarGravacao resets
        /// it to null.
        /// </summary>
        public FileResult fileResult { get; set; }
        public TimeSpan TempoGravacao
        {
            get => _TempoGravacao;
            set
            {
                _TempoGravacao = value;
                OnPropertyChanged(nameof(TempoGravacao));
            }
        }
        public string TextoInferior
        {
            get => _textoInferior;
            set { _textoInferior = value; OnPropertyChanged(nameof(TextoInferior)); }
        }
        public bool IsBotaoGravarVisivel
        {
            get => _IsBotaoGravarVisivel;
            set
            {
                _IsBotaoGravarVisivel = value;
                OnPropertyChanged(nameof(IsBotaoGravarVisivel));
            }
        }

        public bool IsBotaoPararVisivel
        {
            get => _IsBotaoPararVisivel;
            set
            {
                _IsBotaoPararVisivel = value;
                OnPropertyChanged(nameof(IsBotaoPararVisivel));
            }
        }
        public bool IsBotaoReproduzirVisivel
        {
            get => _IsBotaoReproduzirVisivel;
            set
            {
                _IsBotaoReproduzirVisivel = value;
                OnPropertyChanged(nameof(IsBotaoReproduzirVisivel));
            }
        }
        public bool IsBotaoPausarVisivel
        {
            get => _IsBotaoPausarVisivel;
            set
            {
                _IsBotaoPausarVisivel = value;
                OnPropertyChanged(nameof(IsBotaoPausarVisivel));
            }
        }
        public bool IsAnimacaoVisivel
        {
            get =>
                _IsAnimacaoVisivel;
            set
            {
                _IsAnimacaoVisivel = value;
                OnPropertyChanged(nameof(IsAnimacaoVisivel));
            }
        }
        public bool IsAudioPlaying
        {
            get => _IsAudioPlaying;
            set
            {
                _IsAudioPlaying = value;
                OnPropertyChanged(nameof(IsAudioPlaying));
            }
        }

        public bool IsBotaoRepetirOKVisivel
        {
            get => _IsBotaoRepetirOKVisivel;
            set
            {
                _IsBotaoRepetirOKVisivel = value;
                OnPropertyChanged(nameof(IsBotaoRepetirOKVisivel));
            }
        }

        public Brush CorAnimacao
        {
            get => _corAnimacao;
            set { _corAnimacao = value; OnPropertyChanged(nameof(CorAnimacao)); }
        }

        /// <summary>
        /// Guards the no-sound alert, because StopRecord can run twice for one recording, once
        /// after Record's await and once from AudioInputReceived, and the alert must appear only
        /// once.
        /// </summary>
        public bool IsMensagemNenhumSomDetectado { get; set; }

        private TimeSpan _TempoGravacao;
        private string _textoInferior;
        private bool _IsBotaoGravarVisivel;
        private bool _IsBotaoPararVisivel;
        private bool _IsBotaoReproduzirVisivel;
        private bool _IsBotaoPausarVisivel;
        private bool _IsAnimacaoVisivel;
        private bool _IsAudioPlaying;
        private bool _IsBotaoRepetirOKVisivel;
        private Brush _corAnimacao;
        /// <summary>
        /// All button flags start false, so no button shows until the public IniciarGravacao puts
        /// the screen in its idle state.
        /// </summary>
        public SOLRITRAAudioRecorderViewModel()
        {
            Title = Resources.GravarAudio;
            TextoInferior = Resources.AperteBotaoGravar;
            GravarAudioCommand = new Command(GravarAudioCommand_Clicked);
            ReproduzirAudioCommand = new Command(ReproduzirAudioCommand_Clicked);
            RepetirGravacaoCommand = new Command(RepetirGravacaoCommand_Clicked);
            OKCommand = new Command(OKCommand_Clicked);
            IsMensagemNenhumSomDetectado = false;

            audioPlayer = new AudioPlayer();

            // With silence detection off, only the stop button or the 120 s total timeout ends a
            // recording, so the silence timeout set here has no effect.
            recorder = new AudioRecorderService
            {
                StopRecordingOnSilence = false,
                StopRecordingAfterTimeout = true,  //stop recording after a max timeout (defined below)
                TotalAudioTimeout = TimeSpan.FromSeconds(120),
                AudioSilenceTimeout = TimeSpan.FromSeconds(30)
            };
            // The path passed with the event is ignored, because StopRecord reads the path from
            // the recorder again.
            recorder.AudioInputReceived += Recorder_AudioInputReceived;
        }

        /// <summary>
        /// When Record's own await already called StopRecord, this second call finds IsRecording
        /// false, skips stopping and only reapplies the result state.
        /// </summary>
        private async void Recorder_AudioInputReceived(object sender, string e)
        {
            await StopRecord();
        }

        private void OKCommand_Clicked(object obj)
        {
            
            // Playback is paused before the file is taken, so nothing is still playing when the
            // clip is accepted.
            StopPlay();
            string path = recorder.GetAudioFilePath();
            // If the file is missing, fileResult keeps its previous value, which is null after
            // IniciarGravacao.
            if (path != null && System.IO.File.Exists(path))
            {
                fileResult = new FileResult(path);
            }
        }
        private void ReproduzirAudioCommand_Clicked(object obj)
        {
            ReproduzirAudio();
        }
        private void RepetirGravacaoCommand_Clicked(object obj)
        {
            StopPlay();
            IniciarGravacao();
        }
        /// <summary>
        /// Idle state: only the record button shows, the timer text is zero and any accepted file
        /// is dropped.
        /// </summary>
        public void IniciarGravacao()
        {
            fileResult = null;
            TextoInferior = Resources.AperteBotaoGravar;
            TempoGravacao = TimeSpan.Zero;
            IsBotaoGravarVisivel = true;
            IsBotaoPararVisivel = false;
            IsBotaoReproduzirVisivel = false;
            IsBotaoPausarVisivel = false;
            IsBotaoRepetirOKVisivel = false;
            IsAnimacaoVisivel = false;
        }
        private async void GravarAudioCommand_Clicked(object obj)
        {
            await GravarAudio();
        }
        public async Task StopRecordInternal()
        {
            if (recorder.IsRecording)
            {
                await recorder.StopRecording(false);
            }
        }
        public async Task StopRecord()
        {
            await StopRecordInternal();
            // Success means only that the recorder reports a path and a file exists there, and the
            // audio content is not checked.
            if (IsGravacaoComSucesso())
            {
                TextoInferior = Resources.AperteBotaoReproduzir;
                IsBotaoGravarVisivel = false;
                IsBotaoPararVisivel = false;
                IsBotaoReproduzirVisivel = true;
                IsBotaoPausarVisivel = false;
                IsBotaoRepetirOKVisivel = true;
            }
            else
            {
                if (!IsMensagemNenhumSomDetectado)
                {
                    IsMensagemNenhumSomDetectado = true;
                    // Queued on the main thread because StopRecord can run from the recorder's
                    // event. The screen is reset before the alert is awaited, and the guard is
                    // cleared only after the user dismisses it, so alerts cannot stack.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        IniciarGravacao();
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Resources.Atencao, Resources.NenhumSomDetectado, Resources.OK);
                        // Zeroed again because a timer tick already queued on the main thread can
                        // still write a time after IniciarGravacao reset it.
                        TempoGravacao = TimeSpan.Zero;
                        IsMensagemNenhumSomDetectado = false;
                    });
                }
            }
        }

        public bool IsGravacaoComSucesso()
        {
            string path = recorder.GetAudioFilePath();
            return path != null && System.IO.File.Exists(path);
        }
        public async Task Record()
        {
            // A call while already recording does nothing, so stopping goes through StopRecord
            // instead.
            if (!recorder.IsRecording)
            {
                var statusMicrofone = await Permissions.RequestAsync<Permissions.Microphone>();
                if (statusMicrofone == PermissionStatus.Granted)
                {
                    IsBotaoGravarVisivel = false;
                    IsBotaoPararVisivel = true;
                    IsBotaoReproduzirVisivel = false;
                    IsBotaoPausarVisivel = false;
                    TempoGravacao = TimeSpan.Zero;
                    TextoInferior = Resources.AperteBotaoPararGravar;
                    IniciarTemporizadorGravacao();
                    // StartRecording returns a task of a task: the outer one finishes when
                    // recording starts and the inner one when it ends, so this method stays
                    // suspended for the whole recording and StopRecord runs once it is over,
                    // whatever ended it.
                    await await recorder.StartRecording();
                    await StopRecord();
                }
                else
                {
                    // When permission is denied only the alert shows, and the button flags stay as
                    // they were.
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Resources.Atencao, Resources.SemPermissaoMicrofone, Resources.OK);
                }
            }
        }
        private void IniciarTemporizadorGravacao()
        {
            var inicioGravacao = DateTime.Now;
            // The timer keeps ticking while the stop button is visible and under the 120 s limit.
            // Its check reads TempoGravacao before the queued update is applied, so it lags by up
            // to one tick.
            Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    // Elapsed time is truncated to whole seconds, so after 2.9 s the display shows
                    // 00:00:02.
                    TempoGravacao = TimeSpan.FromSeconds((int)(DateTime.Now - inicioGravacao).TotalSeconds);
                });
                return (IsBotaoPararVisivel && TempoGravacao < recorder.TotalAudioTimeout);
            });
        }
        private void IniciarTemporizadorReproducao()
        {
            var inicioReproducao = DateTime.Now;

            Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    TempoGravacao = TimeSpan.FromSeconds((int)(DateTime.Now - inicioReproducao).TotalSeconds);
                });
                // This timer stops when StopPlay hides the pause button or when the 120 s limit is
                // reached.
                return (IsBotaoPausarVisivel && TempoGravacao < recorder.TotalAudioTimeout);
            });
        }
        /// <summary>
        /// Starts only when nothing is playing and the recorded file exists; otherwise it goes
        /// through StopPlay, which acts only while IsAudioPlaying is true.
        /// </summary>
        public void Play()
        {
            if (!IsAudioPlaying)
            {
                if (IsGravacaoComSucesso())
                {
                    IsBotaoGravarVisivel = false;
                    IsBotaoPararVisivel = false;
                    IsBotaoReproduzirVisivel = false;
                    IsBotaoPausarVisivel = true;
                    IsAudioPlaying = true;
                    TextoInferior = Resources.AperteBotaoPararReproduzir;
                    // The timer starts just before playback, so the displayed time counts from
                    // zero for each play.
                    IniciarTemporizadorReproducao();
                    audioPlayer.Play(recorder.GetAudioFilePath());
                }
                else
                {
                    StopPlay();
                }
            }
        }
        /// <summary>
        /// Returns to the recorded state, where the retry and OK buttons keep the visibility they
        /// had because Play never hides them. Pause is used, and the next Play passes the file path
        /// again.
        /// </summary>
        public void StopPlay()
        {
            if (IsAudioPlaying)
            {
                IsBotaoGravarVisivel = false;
                IsBotaoPararVisivel = false;
                IsBotaoReproduzirVisivel = true;
                IsBotaoPausarVisivel = false;
                IsAudioPlaying = false;
                audioPlayer.Pause();
            }
        }
        /// <summary>
        /// Single play/pause toggle, and any exception leaves the flags as the failed step left
        /// them.
        /// </summary>
        protected void ReproduzirAudio()
        {
            try
            {
                if (!IsAudioPlaying)
                {
                    Play();
                }
                else
                {
                    StopPlay();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Record toggle. Exceptions, including permission failures, are swallowed and the screen
        /// returns to its initial state.
        /// </summary>
        protected async Task GravarAudio()
        {
            try
            {
                if (!recorder.IsRecording)
                {
                     await Record();
                }
                else
                {
                    await StopRecord();
                }
            }
            catch (Exception)
            {
                IniciarGravacao();
            }
        }
    }
}
