/*
 * Shows a signature pad in a popup, switching the screen to landscape while it is open and back to
 * portrait when it closes. On continue, the pad's PNG stream goes into the shared stream field, is
 * written to a timestamped file in the app data directory, and OnSigned reports that file's path,
 * or an empty string when no image came back, before the popup removes itself.
 */
using SignaturePad.Forms;
using System;
using System.IO;
using Rg.Plugins.Popup.Extensions;
using CyroTro.Models;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Xamarin.Essentials;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRASign : PopupPage
    {
        public event EventHandler<string> OnSigned;
        /// <summary>
        /// Assigned by BtnContinuar_Clicked and read by SaveSignature, so it must be set before
        /// SaveSignature runs.
        /// </summary>
        public Stream stream;

        public SOLRITRASign()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IScreenOrientation>().SetOrientation(SOLRITRAScreenOrientation.Landscape);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            DependencyService.Get<IScreenOrientation>().SetOrientation(SOLRITRAScreenOrientation.Portrait);
            MessagingCenter.Unsubscribe<Message>(this, "AtualizaResposta");
        }

        private void BtnLimpar_Clicked(object sender, EventArgs e)
        {
            Pad.Clear();
        }

        private async void BtnContinuar_Clicked(object sender, EventArgs e)
        {
            stream = await Pad.GetImageStreamAsync(SignatureImageFormat.Png);
            SaveSignature();
            // Disposed only after SaveSignature has finished copying from it.
            stream?.Dispose();

            await Shell.Current.Navigation.RemovePopupPageAsync(this);
        }

        private void SaveSignature()
        {
            if (stream != null)
            {
                string fileName = Path.Combine(FileSystem.AppDataDirectory, GetFileName());

                using (FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    stream.CopyTo(file);
                }

                // Subscribers receive the full path of the written file.
                OnSigned?.Invoke(this, fileName);
            }
            else
            {
                // An empty string tells subscribers that no image was produced.
                OnSigned?.Invoke(this, string.Empty);
            }            
        }

        private string GetFileName()
        {
            string extension = string.Empty;
            string pattern = "{0}_{1}{2}";
            // Names only go down to the second, so two saves within one second share a name and
            // FileMode.Create overwrites the first file.
            string now = DateTime.Now.ToString("yyMMddHHmmss");
            string prefix = "IMG";
            
            extension = ".png";

            return string.Format(pattern, prefix,now, extension);
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            // Closes without saving, so OnSigned is not raised.
            await Shell.Current.Navigation.RemovePopupPageAsync(this);
        }
    }
}
