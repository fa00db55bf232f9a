// Stands in for ZXing.Net.Mobile.Forms' ZXingBarcodeImageView: an Image whose Source is the
// barcode of BarcodeValue, drawn by ZXing.Net and encoded as PNG.
using System.IO;
using Xamarin.Forms;
using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingBarcodeImageView : Image
    {
        public static readonly BindableProperty BarcodeFormatProperty = BindableProperty.Create(nameof(BarcodeFormat), typeof(BarcodeFormat), typeof(ZXingBarcodeImageView), BarcodeFormat.QR_CODE,
            propertyChanged: (b, o, n) => ((ZXingBarcodeImageView)b).Draw());
        public static readonly BindableProperty BarcodeValueProperty = BindableProperty.Create(nameof(BarcodeValue), typeof(string), typeof(ZXingBarcodeImageView),
            propertyChanged: (b, o, n) => ((ZXingBarcodeImageView)b).Draw());
        public static readonly BindableProperty BarcodeOptionsProperty = BindableProperty.Create(nameof(BarcodeOptions), typeof(EncodingOptions), typeof(ZXingBarcodeImageView),
            propertyChanged: (b, o, n) => ((ZXingBarcodeImageView)b).Draw());

        public BarcodeFormat BarcodeFormat { get => (BarcodeFormat)GetValue(BarcodeFormatProperty); set => SetValue(BarcodeFormatProperty, value); }
        public string BarcodeValue { get => (string)GetValue(BarcodeValueProperty); set => SetValue(BarcodeValueProperty, value); }
        public EncodingOptions BarcodeOptions { get => (EncodingOptions)GetValue(BarcodeOptionsProperty); set => SetValue(BarcodeOptionsProperty, value); }

        void Draw()
        {
            if (string.IsNullOrEmpty(BarcodeValue))
            {
                Source = null;
                return;
            }
            var pixels = new BarcodeWriterPixelData { Format = BarcodeFormat, Options = BarcodeOptions ?? new EncodingOptions() }.Write(BarcodeValue);
            // PixelData is BGRA; PNG wants RGBA.
            var rgba = pixels.Pixels;
            for (int i = 0; i < rgba.Length; i += 4)
            {
                byte blue = rgba[i];
                rgba[i] = rgba[i + 2];
                rgba[i + 2] = blue;
            }
            byte[] png = SignaturePad.Forms.Png.Encode(pixels.Width, pixels.Height, rgba);
            Source = ImageSource.FromStream(() => new MemoryStream(png));
        }
    }
}
