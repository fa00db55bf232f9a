// Stands in for Xamarin.Firebase.Messaging: the device's registration token (made once on the
// device and kept in its data folder), topic subscriptions, and the messaging service that
// receives data messages (the device program delivers them with `push`).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;

namespace Firebase.Messaging
{
    public class FirebaseMessaging
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public List<string> Topics { get; } = new List<string>();

        public Task<string> GetToken()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            var file = Path.Combine(folder, "firebase-token");
            if (!File.Exists(file))
                File.WriteAllText(file, Guid.NewGuid().ToString("N"));
            return Task.FromResult(File.ReadAllText(file));
        }

        public Task SubscribeToTopic(string topic)
        {
            if (!Topics.Contains(topic))
                Topics.Add(topic);
            return Task.CompletedTask;
        }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnNewToken(string p0)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public class RemoteMessage
    {
        public RemoteMessage(IDictionary<string, string> data) => Data = data;

        public IDictionary<string, string> Data { get; }
    }
}
