// Stands in for AndroidX.Core's AndroidX.Core.App: NotificationCompat.Builder and
// NotificationManagerCompat. Posted notifications go to HeadlessPlatform.Notifications, the
// stand-in device's status bar.
using Android.App;
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId) => notification.ChannelId = channelId;

            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetBadgeIconType(int icon) { notification.BadgeIconType = icon; return this; }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }

            public Notification Build() => notification;
        }
    }

    public class NotificationManagerCompat
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        // A notification posted again with the same id replaces the earlier one. The status bar
        // takes it on the main thread, whichever thread posted it.
        public void Notify(int id, Notification notification)
        {
            notification.Id = id;
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                HeadlessPlatform.Notifications.RemoveAll(n => n.Id == id);
                HeadlessPlatform.Notifications.Add(notification);
            });
        }
    }
}
