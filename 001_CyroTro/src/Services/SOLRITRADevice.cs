/*
 * Reads device and app details from the Plugin.DeviceInfo singleton and the size of the current
 * main page, and lets code on any thread queue an action on the UI thread and await its
 * completion.
 */
using Plugin.DeviceInfo;
using CyroTro.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyroTro.Services
{
    public class SOLRITRADevice
    {
        public static SOLRITRADeviceModel GetDeviceInfo()
        {
            var deviceInfo = CrossDeviceInfo.Current;

            // Every value is read once, at call time, into a new model, so later changes on the
            // device are not reflected in it.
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
            return CrossDeviceInfo.Current.Version;
        }

        public static double GetScreenWidth()
        {
            // Width and height are those of the main page, not of the physical screen; they need
            // Application.Current.MainPage to be set, and Xamarin.Forms reports -1 until the page
            // has been laid out.
            return Application.Current.MainPage.Width;
        }
        public static double GetScreenHeight()
        {
            return Application.Current.MainPage.Height;
        }

        /// <summary>
        /// The returned task completes with true after the action finishes on the main thread. If
        /// the action throws, the task fails with its exception.
        /// </summary>
        public static Task<bool> BeginInvokeOnMainThreadAsync(Action atualizaControleVisual)
        {
            var tcs = new TaskCompletionSource<bool>();

            // Queues the action and returns at once, so the caller usually gets a pending task;
            // awaiting it waits for the UI update to run.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    atualizaControleVisual();
                    tcs.SetResult(true);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });

            return tcs.Task;
        }
    }
}
