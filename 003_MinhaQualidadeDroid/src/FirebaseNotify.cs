/*
 * Registers the notification channel that incoming push messages are posted to, on Android
 * versions that support channels.
 */
using Android.App;
using Android.Content;
using Android.Gms.Common;
using AndroidX.Core.App;
using CyroTro;

namespace MinhaQualidade.Droid
{
    public static class FirebaseNotify
    {
        public static bool IsPlayServicesAvailable(Activity act, Context context, string tag)
        {
            return true;
        }

        public static void CreateNotificationChannel(Activity act, string channelId, string chanelName)
        {
            // Channels exist only from Android 8.0 (API 26), so older versions return before
            // creating one.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.O)
            {
                return;
            }

            var notificationManager = (NotificationManager)act.GetSystemService(Context.NotificationService);

            // Max importance lets these notifications appear as heads-up alerts.
            var channel = new NotificationChannel(channelId, chanelName, NotificationImportance.Max)
            {
                Description = Resx.Resources.SPrjCaptionMsgRefInspecoes
            };

            notificationManager.CreateNotificationChannel(channel);
        }
    }
}
