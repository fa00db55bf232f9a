/*
 * Supplies the Firebase messaging token to shared Xamarin.Forms code, which resolves this class
 * through DependencyService as IFirebaseService.
 */
using Android.App;
using Firebase.Messaging;
using Xamarin.Forms;

[assembly: Dependency(typeof(MinhaQualidade.Droid.FirebaseIIDService))]

namespace MinhaQualidade.Droid
{
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    [Service(Exported = false)]
    public class FirebaseIIDService : IFirebaseService
    {
        public string GetToken()
        {
            var task = FirebaseMessaging.Instance.GetToken();
            // Reading Result blocks until the token task completes.
            return task.Result.ToString();
        }
    }
}
