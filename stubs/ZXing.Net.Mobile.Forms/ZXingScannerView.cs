// Stands in for ZXing.Net.Mobile.Forms' ZXingScannerView. Headless there is no camera: the device
// program hands it what the camera reads through RaiseScanResult.
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public MobileBarcodeScanningOptions Options { get; set; }

        // The sizes this device's camera offers; Options.CameraResolutionSelector picks one when
        // scanning starts.
        static readonly List<CameraResolution> resolutions = new List<CameraResolution>
        {
            new CameraResolution { Width = 640, Height = 480 },
            new CameraResolution { Width = 1280, Height = 720 },
            new CameraResolution { Width = 1920, Height = 1080 },
        };

        bool isScanning;
        public bool IsScanning
        {
            get => isScanning;
            set
            {
                if (value && !isScanning)
                    Options?.CameraResolutionSelector?.Invoke(new List<CameraResolution>(resolutions));
                isScanning = value;
            }
        }

        public bool IsAnalyzing { get; set; }

        // Focusing is the camera's business; there is none here.
        public void AutoFocus() { }

        // A read from the camera: it reaches OnScanResult only while scanning and analysing.
        public void RaiseScanResult(Result result)
        {
            if (IsScanning && IsAnalyzing)
                OnScanResult?.Invoke(result);
        }
    }
}

namespace ZXing.Mobile
{
    public class CameraResolution
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class MobileBarcodeScanningOptions
    {
        public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);

        public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; }
        public List<BarcodeFormat> PossibleFormats { get; set; }
        public bool? AutoRotate { get; set; }
        public bool? UseFrontCameraIfAvailable { get; set; }
        public bool? TryHarder { get; set; }
        public int InitialDelayBeforeAnalyzingFrames { get; set; }
        public int DelayBetweenAnalyzingFrames { get; set; }
        public int DelayBetweenContinuousScans { get; set; }
    }
}
