/*
 * Shows a single attachment in a popup. Video and audio play in the Media element from a local
 * app-data URI, images load into Fotos from their stored path, and documents display nothing. The
 * page is its own binding source, so FileName and IsNotPlaying raise change notifications for the
 * XAML. Playback starts through PlayCommand and returns to the idle state on MediaEnded. Delete
 * opens a confirmation popup whose callback runs the caller's refresh command and then closes this
 * page.
 */
using CyroTro.Models;
using CyroTro.Utils;
using CyroTro.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRAShowAttachPopUp : PopupPage
    {
        string _FileName;

        public CyroTro.Models.AttachFileModel ItemAttach { get; }
        public Command CommandAttachRefresh { get; }
        Command DeleteAttach { get; }
        public Command PlayCommand { get; }

        bool _IsNotPlaying;
        public string FileName { get => _FileName; set { _FileName = value; OnPropertyChanged(); } }
        public bool IsNotPlaying { get => _IsNotPlaying; set { _IsNotPlaying = value; OnPropertyChanged(); } }


        public SOLRITRAShowAttachPopUp(Command commandAttachRefresh, Command commandDeleteAttach, AttachFileModel itemAttach)
        {
            CommandAttachRefresh = commandAttachRefresh;
            DeleteAttach = commandDeleteAttach;
            PlayCommand = new Command(PlayCommandClicked);
            ItemAttach = itemAttach;
            // Set before InitializeComponent so the XAML bindings to this page's commands and
            // properties resolve as the controls are created.
            this.BindingContext = this;
            InitializeComponent();
            // Must come after InitializeComponent, because named controls such as
            // DeleteEvidenceButton exist only from that point.
            DeleteEvidenceButton.IsVisible = ItemAttach.canDelete;
            FileName = Path.GetFileName(itemAttach.filePath);
            ShowFile(itemAttach);
            // Controls stay hidden until PlayCommandClicked shows them, and MediaEnded hides them
            // again.
            Media.ShowsPlaybackControls = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Sensor rotation applies only while the popup is open; OnDisappearingAnimationEnd
            // sets portrait back.
            DependencyService.Get<IScreenOrientation>().SetOrientation(SOLRITRAScreenOrientation.Sensor);
        }

        protected override void OnDisappearingAnimationEnd()
        {
            base.OnDisappearingAnimationEnd();

            DependencyService.Get<IScreenOrientation>().SetOrientation(SOLRITRAScreenOrientation.Portrait);
        }


        private void PlayCommandClicked(object obj)
        {
            IsNotPlaying = false;
            Media.Play();
            Media.ShowsPlaybackControls = true;
        }

        void ShowFile(AttachFileModel model)
        {
            // Only the media branch uses this converted URI; the image branch uses the original
            // path.
            var fileName = GetSourceName(model.filePath);
            
            switch (model.typeId)
            {
                case (int)AttachActionEnum.GalleryVideo:
                case (int)AttachActionEnum.TakeVideo:
                case (int)AttachActionEnum.Audio:
                    Media.Source = fileName;
                    Media.IsVisible = true;
                    // Media starts in the not-playing state, while images set the flag to false.
                    IsNotPlaying = true;
                    break;
                case (int)AttachActionEnum.GalleryImage:
                case (int)AttachActionEnum.TakePhoto:
                    Fotos.Source = model.filePath;
                    Fotos.IsVisible = true;
                    IsNotPlaying = false;
                    break;
                case (int)AttachActionEnum.Document:

                    break;
                default:
                    break;
            }
        }

        string GetSourceName(string filePath)
        {
            var name = filePath.Substring(filePath.LastIndexOf('/'));
            filePath = $"ms-appdata:///local{name}";
            return filePath;
        }

        protected override void OnDisappearing()
        {
            // Both sources are also cleared here, so closing by any route detaches them.
            Media.Source = null;
            Fotos.Source = null;
            base.OnDisappearing();
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            Media.Source = null;
            Fotos.Source = null;
            await Shell.Current.Navigation.RemovePopupPageAsync(this);
        }

        private async void DeleteEvidenceButton_Clicked(object sender, EventArgs e)
        {
            var modelAtt = new SOLRITRAAttachViewModel(ItemAttach.idReferenceKey);
            SOLRITRADeleteAttachPopupPage page = new SOLRITRADeleteAttachPopupPage(modelAtt);
            modelAtt.CurrentAttachFileModel = ItemAttach;
            // Subscribed before the delete popup is shown, so its completion reaches this page.
            modelAtt.OnAferAttachCustom += ModelAtt_OnAferAttachCustom;
            await SOLRITRAApplication.CreatePopupPage(page);
        }

        private async void ModelAtt_OnAferAttachCustom()
        {
            // The refresh runs before this popup is removed.
            CommandAttachRefresh.Execute(null);
            await Shell.Current.Navigation.RemovePopupPageAsync(this);
        }

        private void Media_MediaEnded(object sender, System.EventArgs e)
        {
            IsNotPlaying = true;
            Media.ShowsPlaybackControls = false;
        }

        private void Media_MediaOpened(object sender, System.EventArgs e)
        {

        }
    }
}
