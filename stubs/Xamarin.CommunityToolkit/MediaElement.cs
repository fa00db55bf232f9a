// Stands in for Xamarin.CommunityToolkit's MediaElement. Headless there is no picture or sound:
// Play runs for the length of the source (read from a WAV file's header) and then raises
// MediaEnded; for other files the length is unknown and MediaEnded is not raised.
using System;
using System.IO;
using System.Text;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class MediaElement : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(MediaElement),
            propertyChanged: (b, o, n) => ((MediaElement)b).Opened());
        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(MediaElement), true);
        public static readonly BindableProperty ShowsPlaybackControlsProperty = BindableProperty.Create(nameof(ShowsPlaybackControls), typeof(bool), typeof(MediaElement), false);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(MediaElement), Aspect.AspectFit);

        // "ms-appdata:///local/NAME" names a file in the app's data folder.
        public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public bool AutoPlay { get => (bool)GetValue(AutoPlayProperty); set => SetValue(AutoPlayProperty, value); }
        public bool ShowsPlaybackControls { get => (bool)GetValue(ShowsPlaybackControlsProperty); set => SetValue(ShowsPlaybackControlsProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }

        public event EventHandler MediaEnded;

        int plays; // a new Source or Play makes the timer of an earlier play do nothing

        void Opened()
        {
            plays++;
            if (Source != null && AutoPlay)
                Play();
        }

        public void Play()
        {
            int id = ++plays;
            var length = Source == null ? null : WavLength(FilePath(Source));
            if (length != null)
                Device.StartTimer(length.Value, () =>
                {
                    if (id == plays)
                        MediaEnded?.Invoke(this, EventArgs.Empty);
                    return false;
                });
        }

        static string FilePath(string source)
        {
            const string local = "ms-appdata:///local/";
            if (source.StartsWith(local, StringComparison.Ordinal))
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), source.Substring(local.Length));
            return source.StartsWith("file://", StringComparison.Ordinal) ? new Uri(source).LocalPath : source;
        }

        // Data size over byte rate from a canonical 44-byte WAV header; null when the file is not one.
        static TimeSpan? WavLength(string path)
        {
            var h = new byte[44];
            if (!File.Exists(path))
                return null;
            using (var f = File.OpenRead(path))
                if (f.Read(h, 0, 44) < 44)
                    return null;
            string Tag(int at) => Encoding.ASCII.GetString(h, at, 4);
            int byteRate = BitConverter.ToInt32(h, 28);
            if (Tag(0) != "RIFF" || Tag(8) != "WAVE" || Tag(36) != "data" || byteRate <= 0)
                return null;
            return TimeSpan.FromSeconds((double)BitConverter.ToInt32(h, 40) / byteRate);
        }
    }
}

namespace Xamarin.CommunityToolkit.ObjectModel
{
    // The code imports these namespaces but uses nothing from them.
    internal static class NamespaceMarker { }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    internal static class NamespaceMarker { }
}

namespace Xamarin.CommunityToolkit.Helpers
{
    internal static class NamespaceMarker { }
}

namespace Xamarin.CommunityToolkit.Effects
{
    internal static class NamespaceMarker { }
}

namespace Xamarin.CommunityToolkit.Behaviors
{
    internal static class NamespaceMarker { }
}
