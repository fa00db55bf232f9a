// Stands in for Xamarin.Essentials Clipboard, Share, Launcher and Vibration: each shows on the device
// as a line of DeviceStandIn.Events.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        /// <summary>
        /// The text stays in this field, not on the system clipboard as in Xamarin.Essentials.
        /// </summary>
        static string text;

        public static bool HasText => !string.IsNullOrEmpty(text);

        public static Task SetTextAsync(string value)
        {
            text = value;
            DeviceStandIn.Show("clipboard set " + value);
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync() => Task.FromResult(text);
    }

    public class ShareFile : FileBase
    {
        public ShareFile(string fullPath) : base(fullPath) { }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }

        public ShareFile File { get; set; }
    }

    public static class Share
    {
        /// <summary>
        /// No share sheet opens; the request just adds a line to Events.
        /// </summary>
        public static Task RequestAsync(ShareFileRequest request)
        {
            DeviceStandIn.Show("share " + request.File.FullPath);
            return Task.CompletedTask;
        }
    }

    public class OpenFileRequest
    {
        public OpenFileRequest(string title, ReadOnlyFile file)
        {
            Title = title;
            File = file;
        }

        public string Title { get; }

        public ReadOnlyFile File { get; }
    }

    public static class Launcher
    {
        public static Task OpenAsync(OpenFileRequest request)
        {
            DeviceStandIn.Show($"open {request.File.FullPath} ({request.File.ContentType})");
            return Task.CompletedTask;
        }
    }

    public static class Vibration
    {
        public static void Vibrate(double duration) => DeviceStandIn.Show($"vibrate {duration} ms");
    }
}
