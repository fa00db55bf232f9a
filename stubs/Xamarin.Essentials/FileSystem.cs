// Stands in for Xamarin.Essentials FileSystem: the app's files live in the device's data folder.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory
        {
            get
            {
                var dir = DeviceStandIn.DataDirectory ?? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }
}
