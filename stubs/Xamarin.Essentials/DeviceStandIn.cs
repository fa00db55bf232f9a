// Stand-in hook (no counterpart in Xamarin.Essentials): lets the device program (stubs/Device) set the
// data folder and the network, answer the pickers and read what the device shows the user.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class DeviceStandIn
    {
        public static string DataDirectory { get; set; }

        public static bool NetworkAvailable { get; set; } = true;

        /// <summary>What the device shows the user, one line each; lock it while reading and clearing.</summary>
        public static List<string> Events { get; } = new List<string>();

        /// <summary>Completes the pending MediaPicker/FilePicker call with that file; false when none is pending.</summary>
        public static bool AnswerPicker(string path) => Pickers.Answer(path);

        internal static void Show(string line)
        {
            lock (Events)
                Events.Add(line);
        }
    }
}
