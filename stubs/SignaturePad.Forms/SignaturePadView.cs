// Stands in for SignaturePad.Forms' SignaturePadView: it keeps the strokes drawn on it (given by
// the device program through AddStroke) and renders them to a real PNG.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    /// <summary>
    /// Only Png exists here; SignaturePad.Forms also has Jpeg.
    /// </summary>
    public enum SignatureImageFormat { Png }

    public class SignaturePadView : ContentView
    {
        public static readonly BindableProperty CaptionTextProperty = BindableProperty.Create(nameof(CaptionText), typeof(string), typeof(SignaturePadView));
        public static readonly BindableProperty CaptionTextColorProperty = BindableProperty.Create(nameof(CaptionTextColor), typeof(Color), typeof(SignaturePadView), Color.Default);
        public static readonly BindableProperty ClearTextProperty = BindableProperty.Create(nameof(ClearText), typeof(string), typeof(SignaturePadView));

        public string CaptionText { get => (string)GetValue(CaptionTextProperty); set => SetValue(CaptionTextProperty, value); }
        public Color CaptionTextColor { get => (Color)GetValue(CaptionTextColorProperty); set => SetValue(CaptionTextColorProperty, value); }
        public string ClearText { get => (string)GetValue(ClearTextProperty); set => SetValue(ClearTextProperty, value); }

        readonly List<Point[]> strokes = new List<Point[]>();

        public bool IsBlank => strokes.Count == 0;

        public void AddStroke(IEnumerable<Point> points)
        {
            var stroke = points.ToArray();
            if (stroke.Length > 0)
                strokes.Add(stroke);
        }

        public void Clear() => strokes.Clear();

        // The strokes, 3 px wide in black on the pad's background, as a PNG the size of the pad;
        // null when nothing was drawn.
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format)
        {
            if (IsBlank)
                return Task.FromResult<Stream>(null);
            var all = strokes.SelectMany(s => s).ToList();
            int w = Size(Width, WidthRequest, all.Max(p => p.X));
            int h = Size(Height, HeightRequest, all.Max(p => p.Y));
            var c = BackgroundColor.IsDefault ? Color.Transparent : BackgroundColor;
            var rgba = new byte[w * h * 4];
            for (int i = 0; i < rgba.Length; i += 4)
                Put(rgba, i, c);
            foreach (var s in strokes)
                for (int i = 0; i < s.Length; i++)
                    Line(rgba, w, h, s[i], s[i == 0 ? 0 : i - 1]);
            // The format argument is not read, so the result is always a PNG.
            return Task.FromResult<Stream>(new MemoryStream(Png.Encode(w, h, rgba)));
        }

        static int Size(double laidOut, double requested, double extent)
            => (int)System.Math.Ceiling(laidOut > 0 ? laidOut : requested > 0 ? requested : extent + 2);

        static void Put(byte[] rgba, int i, Color c)
        {
            rgba[i] = (byte)(c.R * 255); rgba[i + 1] = (byte)(c.G * 255); rgba[i + 2] = (byte)(c.B * 255); rgba[i + 3] = (byte)(c.A * 255);
        }

        // Stamps a 3x3 dot at every step along the segment from a to b.
        static void Line(byte[] rgba, int w, int h, Point a, Point b)
        {
            int steps = (int)System.Math.Max(1, System.Math.Ceiling(System.Math.Max(System.Math.Abs(b.X - a.X), System.Math.Abs(b.Y - a.Y))));
            for (int k = 0; k <= steps; k++)
            {
                int x = (int)System.Math.Round(a.X + (b.X - a.X) * k / steps), y = (int)System.Math.Round(a.Y + (b.Y - a.Y) * k / steps);
                for (int dy = -1; dy <= 1; dy++)
                    for (int dx = -1; dx <= 1; dx++)
                        if (x + dx >= 0 && x + dx < w && y + dy >= 0 && y + dy < h)
                            Put(rgba, ((y + dy) * w + x + dx) * 4, Color.Black);
            }
        }
    }
}
