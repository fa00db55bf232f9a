/*
 * Android versions of three services, registered with DependencyService by the assembly
 * attributes: screen orientation on the running activity, the device id from the DeviceInfo
 * plugin, and sound playback through MediaPlayer.
 */
using Android.Content.PM;
using Android.Media;
using CyroTro.IServices;
using Plugin.DeviceInfo;
using Xamarin.Forms;

[assembly: Dependency(typeof(CyroTro.Android.ScreenOrientationService))]
[assembly: Dependency(typeof(CyroTro.Android.DeviceManager))]
[assembly: Dependency(typeof(CyroTro.Android.SoundPlayer))]

namespace CyroTro.Android
{
    public class ScreenOrientationService : IScreenOrientation
    {
        public void SetOrientation(SOLRITRAScreenOrientation orientation)
        {
            // Landscape and Portrait map directly; any other value leaves the choice to the
            // sensor.
            SOLRITRAMainActivity.Current.RequestedOrientation = orientation == SOLRITRAScreenOrientation.Landscape ? ScreenOrientation.Landscape
                : orientation == SOLRITRAScreenOrientation.Portrait ? ScreenOrientation.Portrait : ScreenOrientation.Sensor;
        }
    }

    public class DeviceManager : IDeviceManager
    {
        public string GetUniqueId() => CrossDeviceInfo.Current.Id;
    }

    public class SoundPlayer : ISoundPlayer
    {
        public void PlayAudioFile(string fileName)
        {
            // A new player is made on each call and prepared synchronously before it starts, with
            // fileName passed as the data source exactly as given.
            var player = new MediaPlayer();
            player.SetDataSource(fileName);
            player.Prepare();
            player.Start();
        }
    }
}
