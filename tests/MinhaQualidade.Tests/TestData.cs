using System;
using System.IO;

namespace MinhaQualidade.Tests
{
    /// <summary>
    /// Gives a test a data folder of its own (the device's storage).
    /// </summary>
    public static class TestData
    {
        public static string NewDataFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "mq-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            return dir;
        }
    }
}
