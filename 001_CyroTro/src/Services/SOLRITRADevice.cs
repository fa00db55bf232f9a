using Plugin.DeviceInfo;
using CyroTro.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyroTro.Services
{
    /// <summary>
    /// Static helpers over CrossDeviceInfo and the Xamarin.Forms application; each call reads the
    /// current values and holds no state.
    /// </summary>
    public class SOLRITRADevice
    {
        public static SOLRITRADeviceModel GetDeviceInfo()
        {
            var deviceInfo = CrossDeviceInfo.Current;

            return new SOLRITRADeviceModel()
            {
                Id = deviceInfo.Id,
                Model = deviceInfo.Model,
                Manufacturer = deviceInfo.Manufacturer,
                DeviceName = deviceInfo.DeviceName,
                Version = deviceInfo.Version,
                VersionNumber = deviceInfo.VersionNumber,
                AppVersion = deviceInfo.AppVersion,
                AppBuild = deviceInfo.AppBuild
            };
        }

        public static string GetPlatformVersion()
        {
            var deviceInfo = CrossDeviceInfo.Current;
            return deviceInfo.Version;
        }

        /// <summary>
        /// Width and height come from the main page, so they are in Xamarin.Forms units and stay -1
        /// until that page has been laid out.
        /// </summary>
        public static double GetScreenWidth()
        {
            return Application.Current.MainPage.Width;
        }
        public static double GetScreenHeight()
        {
            return Application.Current.MainPage.Height;
        }

        /// <summary>
        /// The returned task completes with true after the action finishes. The main thread only
        /// starts it, and the action itself runs on a thread-pool thread. If the action throws,
        /// SetResult is never reached and the task never completes.
        /// </summary>
        public static Task<bool> BeginInvokeOnMainThreadAsync(Action atualizaControleVisual)
        {
            var tcs = new TaskCompletionSource<bool>();

            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Run(atualizaControleVisual);
                tcs.SetResult(true);
            });

            return tcs.Task;
        }
    }
}
