/*
 * Shows a settings page with the app's device ID and lets the user copy the server URL to the
 * clipboard or share it as a QR code image. Sharing puts the URL in a JSON model, renders that to
 * PNG bytes with QRCoder, decodes them into an Android bitmap, writes the bitmap to a file in app
 * data and hands the file to the system share sheet. The constructor sets the view model, and
 * GetViewModel reads it back, so the handlers depend on BindingContext staying a
 * SOLRITRAReconfigViewModel.
 */
using Android.Graphics;
using Newtonsoft.Json;
using QRCoder;
using CyroTro.IServices;
using CyroTro.Models;
using CyroTro.Resx;
using CyroTro.Services;
using CyroTro.ViewModels;
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOLRITRAReconfigPage : ContentPage
    {
        public SOLRITRAReconfigViewModel GetViewModel() => (SOLRITRAReconfigViewModel)BindingContext;

        public SOLRITRAReconfigPage()
        {
            InitializeComponent();

            Title = CyroTro.Resx.Resources.Configuracoes;
            BindingContext = new SOLRITRAReconfigViewModel();

            var deviceManager = SOLRITRADependencyService.Get<IDeviceManager>();
            lblId.Text = CyroTro.Resx.Resources.LabelIDApp + " " + deviceManager.GetUniqueId();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void CopyUrl_Clicked(object sender, EventArgs e)
        {
            string URL = GetViewModel().URLServidor;

            await Xamarin.Essentials.Clipboard.SetTextAsync(URL);

            // The clipboard is read back and compared so the confirmation only appears when the
            // copied text really matches the URL.
            if (Clipboard.HasText)
            {
                var selection = await Xamarin.Essentials.Clipboard.GetTextAsync();

                if (selection == URL)
                {
                    // The banner fades in over 2000 ms and out over 1000 ms before it is hidden,
                    // so it is shown for about three seconds.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        StackUrlCopiada.IsVisible = true;
                        await FrameCopiadoSucesso.FadeTo(1, 2000, Easing.Linear);
                        FrameCopiadoSucesso.Opacity = 1;
                        await FrameCopiadoSucesso.FadeTo(0, 1000, Easing.Linear);
                        StackUrlCopiada.IsVisible = false;
                    });
                }
            }
        }

        private async void ShareQRCode_Clicked(object sender, EventArgs e)
        {
            var qrcodemodel = new QRCodeModel(){UrlServidor = GetViewModel().URLServidor};
            var json = JsonConvert.SerializeObject(qrcodemodel);

            byte[] qrCodeImageAsBytes = GetQrImageAsBytes(json);

            Bitmap bitmap = BitmapFactory.DecodeByteArray(qrCodeImageAsBytes, 0, qrCodeImageAsBytes.Length);

            var path = ExportBitmapAsPNG(bitmap);
            
            ShareFileRequest requestFileObj = new ShareFileRequest()
            {
                Title = Title,
                File = new ShareFile(path)
            };

            await Xamarin.Essentials.Share.RequestAsync(requestFileObj);
        }

        private byte[] GetQrImageAsBytes(string URLQrCode)
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            // ECC level L is the lowest error correction, which gives the smallest symbol for a
            // given payload.
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(URLQrCode, QRCodeGenerator.ECCLevel.L);
            PngByteQRCode qrCode = new PngByteQRCode(qrCodeData);
            // Each QR module is drawn 20 pixels square.
            return qrCode.GetGraphic(20);
        }

        private string ExportBitmapAsPNG(Bitmap bitmap)
        {
            // The file name is fixed, so each share overwrites the previous image.
            var filePath = System.IO.Path.Combine(FileSystem.AppDataDirectory, "QRCodeMinhaInspecao.png");
            var stream = new FileStream(filePath, FileMode.Create);
            // PNG is lossless, so Android ignores the quality value of 100.
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            stream.Close();
            return filePath;
        }
    }
}
