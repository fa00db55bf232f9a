// Stands in for Plugin.DeviceInfo's CrossDeviceInfo: the device is this machine, so each value is read
// from it (machine id, DMI or device-tree model, host name, OS version, the running program's version).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static DeviceInfoImplementation Current { get; } = new DeviceInfoImplementation();
    }

    public class DeviceInfoImplementation
    {
        public string Id => Read("/etc/machine-id") ?? Environment.MachineName;

        public string Model => Read("/sys/class/dmi/id/product_name") ?? Read("/proc/device-tree/model") ?? RuntimeInformation.OSArchitecture.ToString();

        public string Manufacturer => Read("/sys/class/dmi/id/sys_vendor") ?? RuntimeInformation.OSDescription;

        public string DeviceName => Environment.MachineName;

        public string Version => Environment.OSVersion.Version.ToString();

        public Version VersionNumber => Environment.OSVersion.Version;

        public string AppVersion => AppName().Version.ToString();

        public string AppBuild => AppName().Version.Build.ToString();

        static AssemblyName AppName() => (Assembly.GetEntryAssembly() ?? typeof(CrossDeviceInfo).Assembly).GetName();

        static string Read(string path)
        {
            try
            {
                var text = File.ReadAllText(path).Trim('\0', ' ', '\n');
                return text.Length > 0 ? text : null;
            }
            catch (IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
        }
    }
}
