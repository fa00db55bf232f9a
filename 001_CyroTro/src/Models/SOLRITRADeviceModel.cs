/*
 * Holds a device's identity and the app's version and build as plain properties; VersionNumber
 * keeps a System.Version beside the Version string.
 */
using System;

namespace CyroTro.Models
{
    public class SOLRITRADeviceModel
    {
        public string Id { get; set; }
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public string DeviceName { get; set; }
        public string Version { get; set; }
        public Version VersionNumber { get; set; }
        public string AppVersion { get; set; }
        public string AppBuild { get; set; }
    }
}
