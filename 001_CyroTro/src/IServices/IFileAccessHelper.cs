/*
 * Contract for getting a local path for a file name and a picture directory path.
 */
namespace CyroTro.IServices
{
    public interface IFileAccessHelper
    {
        string GetLocalFilePath(string filename);
        string GetDirectoryPictureAppPath();
    }
}
