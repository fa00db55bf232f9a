/*
 * Receives Firebase data messages and shows a notification only when the message targets the user
 * signed in on this device. It asks the App to refresh its notifications either way. Tapping the
 * notification reopens MainActivity with the message data as extras, which CreateApplication
 * copies into the App.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using CyroTro;
using CyroTro.Android;
using CyroTro.Android.Controls;

namespace MinhaQualidade.Droid
{
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    [Service(Exported = false)]
    public class MyFirebaseMessagingService : Firebase.Messaging.FirebaseMessagingService
    {
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);
        }

        public override void OnMessageReceived(Firebase.Messaging.RemoteMessage message)
        {
            SendNotification(message.Data);
        }

        void SendNotification(IDictionary<string, string> data)
        {
            if (CheckCurrentUser(data))
            {
                var intent = new Intent(this, typeof(MainActivity));
                // ClearTop closes any activities above an existing MainActivity in the task.
                intent.AddFlags(ActivityFlags.ClearTop);

                foreach (var key in data.Keys)
                {
                    intent.PutExtra(key, data[key]);
                }

                var rand = new System.Random();
                // Next(999) adds 0 to 998, so a new notification usually gets a different id and
                // request code from earlier ones.
                var idNotification = MinhaQualidadeConsts.NOTIFICATION_ID + rand.Next(999);

                var pendingIntent = PendingIntent.GetActivity(this, idNotification, intent, PendingIntentFlags.Immutable);

                var notificationBuilder = new NotificationCompat.Builder(this, MinhaQualidadeConsts.CHANNEL_ID)
                    .SetSmallIcon(Resource.Drawable.icon)
                    .SetBadgeIconType(Resource.Drawable.icon)
                    .SetContentTitle(data.First(d => d.Key == "Room").Value)
                    .SetContentText(data.First(d => d.Key == "body").Value)
                    .SetAutoCancel(true)
                    .SetContentIntent(pendingIntent);

                var notificationManager = NotificationManagerCompat.From(this);
                notificationManager.Notify(idNotification, notificationBuilder.Build());
            }

            // Runs whether or not a notification was shown; the async void call is not awaited.
            AtualizarNotificacoes(data);
        }

        async void AtualizarNotificacoes(IDictionary<string, string> data)
        {
            await App.GetApp().RefreshNotificationByInspection(data, false, true);
        }

        bool CheckCurrentUser(IDictionary<string, string> data)
        {
            // Null data, or data lacking "obj" or "Nick", yields false. The nick is compared with
            // the signed-in user, or with the config's last login when no user is in context. Both
            // sides are lowercased, so "ABC" matches "abc".
            if (data != null && data.ContainsKey("obj") && data.ContainsKey("Nick"))
            {
                var nick = data["Nick"];
                var contextuser = App.GetContexto();
                if (contextuser != null && !string.IsNullOrEmpty(contextuser.User))
                {
                    return contextuser.User.ToLower() == nick.ToLower();
                }
                else
                {
                    var cfg = SOLRITRAApplication.GetConfigLib();
                    return cfg.UltimoLogin.ToLower() == nick.ToLower();
                }
            }
            return false;
        }

    }
}
