/*
 * Code-behind for a page that drives a recorder and an audio player through its view model, shows
 * a pulsing ellipse while either is active, and passes the view model's file result to a
 * subscriber when OK is tapped. The constructor creates the view model as BindingContext and
 * subscribes to the player's finish event and the recorder's input event, and every handler reads
 * the view model back from BindingContext. Appearing calls IniciarGravacao, and disappearing
 * awaits StopRecordInternal before StopPlay.
 */
using CyroTro.Utils;
using CyroTro.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRAAudioRecorderPage : ContentPage
    {
        /// <summary>
        /// Public field; when it is null, the OK tap skips raising and only pops the page.
        /// </summary>
        public AsyncEvent<FileResultEventArgs> OnFileSelected;

        public FileResult GetFileResult()
        {
            SOLRITRAAudioRecorderViewModel viewModel = (SOLRITRAAudioRecorderViewModel)this.BindingContext;
            // Returns whatever fileResult holds; the OK handler treats null as nothing to report.
            return viewModel.fileResult;
        }

        public SOLRITRAAudioRecorderPage()
        {
            InitializeComponent();
            SOLRITRAAudioRecorderViewModel viewModel = new SOLRITRAAudioRecorderViewModel();
            this.BindingContext = viewModel;
            viewModel.audioPlayer.FinishedPlaying += AudioPlayer_FinishedPlaying;
            viewModel.recorder.AudioInputReceived += Recorder_AudioInputReceived;
        }

        protected override void OnAppearing()
        {
            SOLRITRAAudioRecorderViewModel viewModel = (SOLRITRAAudioRecorderViewModel)this.BindingContext;
            base.OnAppearing();
            viewModel.IniciarGravacao();
        }

        protected override async void OnDisappearing()
        {
            SOLRITRAAudioRecorderViewModel viewModel = (SOLRITRAAudioRecorderViewModel)this.BindingContext;
            // Because the method is async void, its caller does not wait, so base.OnDisappearing
            // runs only after the recording stop completes and StopPlay has run.
            await viewModel.StopRecordInternal();
            viewModel.StopPlay();
            base.OnDisappearing();
        }

        private void Recorder_AudioInputReceived(object sender, string e)
        {
            SOLRITRAAudioRecorderViewModel viewModel = (SOLRITRAAudioRecorderViewModel)this.BindingContext;

            // The recorder event is handled on the main thread because it touches the animation
            // and view-model state; its string argument is not used.
            Device.BeginInvokeOnMainThread(async () =>
            {
                PararAnimacao();
                await viewModel.StopRecord();
            });
        }

        private void AudioPlayer_FinishedPlaying(object sender, EventArgs e)
        {
            SOLRITRAAudioRecorderViewModel viewModel = (SOLRITRAAudioRecorderViewModel)this.BindingContext;

            Device.BeginInvokeOnMainThread(() =>
            {
                PararAnimacao();
                viewModel.StopPlay();
            });
        }

        private void TapGestureRecognizerGravar_Tapped(object sender, EventArgs e)
        {
            SOLRITRAAudioRecorderViewModel viewModel = (SOLRITRAAudioRecorderViewModel)this.BindingContext;

            // The same command runs in both branches, and only the animation step depends on
            // whether recording is active.
            if (!viewModel.recorder.IsRecording)
            {
                viewModel.CorAnimacao = new SolidColorBrush(Color.FromHex("#c64840"));
                IniciarAnimacao();
                viewModel.GravarAudioCommand.Execute(null);
            }
            else
            {
                PararAnimacao();
                viewModel.GravarAudioCommand.Execute(null);
            }
        }

        private void PararAnimacao()
        {
            SOLRITRAAudioRecorderViewModel viewModel = (SOLRITRAAudioRecorderViewModel)this.BindingContext;
            viewModel.IsAnimacaoVisivel = false;
            // The name "Animation" must match the one passed to Commit, or the running pulse would
            // not be found and stopped.
            this.AbortAnimation("Animation");
        }

        private void IniciarAnimacao()
        {
            SOLRITRAAudioRecorderViewModel viewModel = (SOLRITRAAudioRecorderViewModel)this.BindingContext;
            viewModel.IsAnimacaoVisivel = true;
            Animation animation = new Animation();
            // Over each 1000 ms cycle, scale goes 1→2 while opacity goes 1→0 linearly, so at 500
            // ms the ellipse is at 1.5 scale and 0.5 opacity.
            animation.Add(0, 1, new Animation((x) => ellipseAnimation.Scale = x, 1, 2));
            animation.Add(0, 1, new Animation((x) => ellipseAnimation.Opacity = x, 1, 0));

            // The finished callback resets scale and opacity to 1, and the repeat callback always
            // returns true, so the pulse loops until PararAnimacao aborts it.
            animation.Commit(this, "Animation", 16, 1000, Easing.Linear, (v, c) =>
            {
                ellipseAnimation.Scale = 1;
                ellipseAnimation.Opacity = 1;
            }, () => true);
        }

        private void TapGestureRecognizerReproduzir_Tapped(object sender, EventArgs e)
        {
            SOLRITRAAudioRecorderViewModel viewModel = (SOLRITRAAudioRecorderViewModel)this.BindingContext;

            // IsAudioPlaying picks the branch, and the command toggles playback either way.
            if (!viewModel.IsAudioPlaying)
            {
                viewModel.CorAnimacao = new SolidColorBrush(Color.FromHex("#0c9abe"));
                IniciarAnimacao();
                viewModel.ReproduzirAudioCommand.Execute(null);
            }
            else
            {
                PararAnimacao();
                viewModel.ReproduzirAudioCommand.Execute(null);
            }
        }

        private async void TapGestureRecognizerOK_Tapped(object sender, EventArgs e)
        {
            if (OnFileSelected != null)
            {
                FileResultEventArgs arg = new FileResultEventArgs();
                arg.FileResult = GetFileResult();
                if (arg.FileResult != null)
                {
                    // The subscriber is awaited, so it completes before the page is popped.
                    await this.OnFileSelected.InvokeAsync(this, arg);
                }
            }

            // The pop happens whether or not a subscriber or file exists.
            await Shell.Current.Navigation.PopAsync();
        }
    }
}
