/*
 * Hosts a ZXing scanner view inside a frame that the subclass supplies, turning it on when the
 * page appears and discarding it when the page disappears. The view is built with QR-only formats,
 * which subclasses can override, and a resolution selector whose choice is also kept for mapping
 * coordinates. A scan result of at least 10 characters stops scanning and is mapped through
 * GetScreenConverter and GetListPoints onto the grid as a lime polygon. The page then beeps,
 * vibrates and animates the polygon before passing the text to the view model's
 * MensagemLidaCommand. A 3-second timer re-triggers autofocus while scanning runs.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyroTro.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;

namespace CyroTro.Views
{
    /// <summary>
    /// Base for QR scanning pages. Subclasses must set gridExterna and frameCamera before the page
    /// appears, and their BindingContext must be an SOLRITRABaseQRCodeViewModel.
    /// </summary>
    public abstract class SOLRITRABaseQRCodePage : SOLRITRAContentPage
    {
        public ZXing.Net.Mobile.Forms.ZXingScannerView zxing { get; set; }
        public CameraResolution cameraResolution { get; set; }
        public Point screenConverter { get; set; }
        public Grid gridExterna { get; set; }
        public Frame frameCamera { get; set; }
        /// <summary>
        /// TimeSpan.MinValue means no autofocus timer is running; OnAppearing checks it and
        /// OnDisappearing resets it.
        /// </summary>
        private TimeSpan timerAutoFocus { get; set; } = TimeSpan.MinValue;
        public SOLRITRABaseQRCodePage()
        {
            CreateScannerView();
        }
        /// <summary>
        /// Gives grid units per camera pixel, swapping camera width and height when the grid is
        /// portrait; e.g. grid 360x640 with camera 1280x720 gives X=360/720=0.5, Y=640/1280=0.5.
        /// Returns (0,0) until a resolution is chosen.
        /// </summary>
        protected Point GetScreenConverter()
        {
            Point screenConverter = new Point();
            if (cameraResolution != null)
            {
                if (gridExterna.Width > gridExterna.Height)
                {
                    screenConverter.X = gridExterna.Width / cameraResolution.Width;
                    screenConverter.Y = gridExterna.Height / cameraResolution.Height;
                }
                else
                {
                    screenConverter.X = gridExterna.Width / cameraResolution.Height;
                    screenConverter.Y = gridExterna.Height / cameraResolution.Width;
                }
            }
            return screenConverter;
        }
        /// <summary>
        /// ZXing calls this to pick a resolution: the largest area among widths under 1200, e.g.
        /// 1280x720, 1024x768 and 640x480 give 1024x768. The choice is stored for GetListPoints; an
        /// empty list returns the previous value, null at first.
        /// </summary>
        public CameraResolution GetCameraResolution(List<CameraResolution> availableResolutions)
        {
            if (availableResolutions.Count > 0)
            {
                var maxResolution = availableResolutions
                                    .Where(p => p.Width < 1200)
                                    .Max(p => (p.Width * p.Height));

                cameraResolution = availableResolutions
                                        .First(p => (p.Width * p.Height) == maxResolution);
            }
            return cameraResolution;
        }
        /// <summary>
        /// The null check lets both the constructor and OnAppearing call this while building at
        /// most one view until OnDisappearing clears it.
        /// </summary>
        private void CreateScannerView()
        {
            if (zxing == null)
            {
                MobileBarcodeScanningOptions options = new MobileBarcodeScanningOptions
                {
                    AutoRotate = false,
                    UseFrontCameraIfAvailable = false,
                    TryHarder = true,
                    InitialDelayBeforeAnalyzingFrames = 5,
                    DelayBetweenAnalyzingFrames = 5,
                    DelayBetweenContinuousScans = 5,
                    CameraResolutionSelector = new MobileBarcodeScanningOptions.CameraResolutionSelectorDelegate(GetCameraResolution),
                    PossibleFormats = GetPossibleFormats(),
                };
                zxing = new ZXing.Net.Mobile.Forms.ZXingScannerView()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Options = options,
                };
                zxing.IsEnabled = false;//desabilita ate aparecer a pagina
                Grid.SetRow(zxing, 0);
                Grid.SetColumn(zxing, 0);
                zxing.OnScanResult += (result) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Shorter results are ignored and scanning keeps running.
                        if (result.Text.Length < 10) { return; }
                        // Checking and clearing IsScanning lets only the first of several queued
                        // results draw and get passed on; none once the page has gone.
                        if (zxing?.IsScanning == true)
                        {
                            // Computed at scan time so it uses the grid's current size.
                            screenConverter = GetScreenConverter();
                            zxing.IsAnalyzing = false;
                            zxing.IsScanning = false;

                            var screenCollection = GetListPoints(result, screenConverter);
                            var polygon = new Polygon
                            {
                                Points = screenCollection,
                                Fill = Brush.Lime,
                                Stroke = Brush.Lime,
                                StrokeThickness = screenCollection.Count <= 2 ? 20 : 1,
                            };
                            gridExterna.Children.Add(polygon);

                            //plays the beep sound
                            _ = Task.Run(() => SOLRITRAApplication.PlayBeep());
                            _ = Task.Run(() => Vibration.Vibrate(50));

                            // The text is passed on only after the 2-second grow-and-fade ends and
                            // the polygon is removed.
                            await Task.WhenAll(
                                polygon.ScaleTo(1.5, 2000),
                                polygon.FadeTo(0, 2000)
                            );

                            gridExterna.Children.Remove(polygon);

                            ((SOLRITRABaseQRCodeViewModel)BindingContext).MensagemLidaCommand.Execute(result.Text);
                        }

                    });
                };
            }
        }
        /// <summary>
        /// Read once, when the scanning options are built.
        /// </summary>
        protected virtual List<BarcodeFormat> GetPossibleFormats()
        {
            return new List<BarcodeFormat>()
                    {
                        BarcodeFormat.QR_CODE,
                    };
        }
        /// <summary>
        /// Uses the cameraResolution chosen by GetCameraResolution, so it runs only after the
        /// camera has started.
        /// </summary>
        protected PointCollection GetListPoints(ZXing.Result result, Point screenConverter)
        {
            PointCollection points = new PointCollection();
            var isHorizontal = gridExterna.Width > gridExterna.Height;
            foreach (var resultPoint in result.ResultPoints)
            {
                Point point = new Point();
                // The point is mirrored against the frame size before scaling, e.g. resultPoint.X 100 on a
                // 720-wide portrait frame gives (720-100)*X.
                point.X = ((isHorizontal ? cameraResolution.Width : cameraResolution.Height) - resultPoint.X) * screenConverter.X;
                point.Y = ((isHorizontal ? cameraResolution.Height : cameraResolution.Width) - resultPoint.Y) * screenConverter.Y;
                points.Add(point);
            }
            return points;
        }
        /// <summary>
        /// The return value drives the timer: after a scan clears IsScanning, or once the page
        /// disables the view, it returns false and the timer ends.
        /// </summary>
        protected bool ScannerView_AutoFocus()
        {
            if ((zxing != null) && zxing.IsScanning && zxing.IsEnabled)
            {
                zxing.IsAnalyzing = true;
                zxing.AutoFocus();
                return true;
            }
            return false;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CreateScannerView();
            // The view is put into the frame before scanning is turned on.
            frameCamera.Content = zxing;
            zxing.IsScanning = true;
            zxing.IsAnalyzing = true;
            zxing.IsEnabled = true;//habilita ao aparecer a pagina
            zxing.AutoFocus();
            // Starts only one timer. After the page disappears, the old timer stops on its next
            // tick because zxing is no longer its view, and the next appearance starts a new one.
            if (timerAutoFocus == TimeSpan.MinValue)
            {
                timerAutoFocus = new TimeSpan(0, 0, 0, 3, 0);
                // Captured so the timer can tell whether its view is still the current one.
                var scanner = zxing;
                Device.StartTimer(timerAutoFocus, () => scanner == zxing && ScannerView_AutoFocus());
            }

        }
        protected override void OnDisappearing()
        {
            // Lets the next OnAppearing start a new timer.
            timerAutoFocus = TimeSpan.MinValue;
            frameCamera.Content = null;
            zxing.IsScanning = false;
            zxing.IsAnalyzing = false;
            zxing.IsEnabled = false;
            // Forces a new view on the next appearance, and makes queued scan results skip through
            // the null check.
            zxing = null;
            base.OnDisappearing();
        }

    }
}
