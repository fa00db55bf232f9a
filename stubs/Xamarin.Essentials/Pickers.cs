// Stands in for Xamarin.Essentials MediaPicker and FilePicker: the picker shows on the device and the
// device program answers it with a file (DeviceStandIn.AnswerPicker).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    public class FilePickerFileType
    {
        FilePickerFileType(string name) => Name = name;

        internal string Name { get; }

        /// <summary>
        /// Only Pdf here; Xamarin.Essentials also offers Images, Png, Jpeg and Videos.
        /// </summary>
        public static FilePickerFileType Pdf { get; } = new FilePickerFileType("pdf");
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }

        public FilePickerFileType FileTypes { get; set; }
    }

    public static class MediaPicker
    {
        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Pickers.Open("pick photo", options?.Title);

        public static Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => Pickers.Open("pick video", options?.Title);

        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Pickers.Open("take photo", options?.Title);

        public static Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null) => Pickers.Open("take video", options?.Title);
    }

    public static class FilePicker
    {
        public static Task<FileResult> PickAsync(PickOptions options = null) =>
            Pickers.Open("pick " + (options?.FileTypes?.Name ?? "file"), options?.PickerTitle);
    }

    static class Pickers
    {
        static readonly object gate = new object();
        static TaskCompletionSource<FileResult> pending;

        internal static Task<FileResult> Open(string kind, string title)
        {
            var tcs = new TaskCompletionSource<FileResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (gate)
            {
                // An unanswered earlier picker ends with null, as a cancelled pick does in
                // Xamarin.Essentials.
                pending?.TrySetResult(null);
                pending = tcs;
            }
            DeviceStandIn.Show(string.IsNullOrEmpty(title) ? kind : $"{kind}: {title}");
            return tcs.Task;
        }

        internal static bool Answer(string path)
        {
            TaskCompletionSource<FileResult> tcs;
            lock (gate)
            {
                tcs = pending;
                pending = null;
            }
            // Any path is accepted unchecked, unlike a real pick.
            return tcs != null && tcs.TrySetResult(new FileResult(path));
        }
    }
}
