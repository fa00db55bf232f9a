// Stands in for Xamarin.Essentials FileBase, FileResult and ReadOnlyFile: a file on this machine's disk.
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Xamarin.Essentials gives FileBase a ContentType; here only ReadOnlyFile has one.
    /// </summary>
    public class FileBase
    {
        public FileBase(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string FileName { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath) { }
    }

    public class ReadOnlyFile : FileBase
    {
        public ReadOnlyFile(string fullPath, string contentType) : base(fullPath) => ContentType = contentType;

        public string ContentType { get; }
    }
}
