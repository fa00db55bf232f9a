/*
 * Hosts the Xamarin.Forms app as the main screen. On creation it sets up popups, the bottom bar,
 * the notification channel and a topic subscription. It then builds the App from any intent
 * extras, such as those a tapped push notification carries.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using CyroTro;
using Xamarin.Forms;
using Android.Runtime;
using Firebase.Messaging;
using CyroTro.Android;
using Rg.Plugins.Popup;
using CyroTro.Android.Controls;

namespace MinhaQualidade.Droid
{
    [Activity(Label = "Minhas Inspeções", Exported = false, Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = false, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize)]
    public class MainActivity : SOLRITRAMainActivity
    {
        protected override void OnLoadApplication()
        {
            BlackStatusBar();
            LoadApplication(CreateApplication());
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The experimental Brush flag is set before base.OnCreate so it is already in place
            // for whatever the base initializes.
            Forms.SetFlags("Brush_Experimental");

            base.OnCreate(savedInstanceState);
            Popup.Init(this);

            SOLRITRABottomBar.Init();

            FirebaseNotify.IsPlayServicesAvailable(this, this, MinhaQualidadeConsts.ACTIVITY_TAG);
            FirebaseNotify.CreateNotificationChannel(this, MinhaQualidadeConsts.CHANNEL_ID, MinhaQualidadeConsts.CHANNEL_NAME());
            // Each install joins the "all" topic, so messages sent to that topic reach this
            // device.
            FirebaseMessaging.Instance.SubscribeToTopic("all");
        }

        private void BlackStatusBar()
        {
            Window.SetStatusBarColor(Android.Graphics.Color.Black);
        }

        public override void OnBackPressed()
        {
            // Rg.Plugins.Popup gets the back press first; the default back behavior runs through
            // the callback only when no popup consumes it.
            Popup.SendBackPressed(() => {
                base.OnBackPressed();
            });
        }

        protected SOLRITRAApplication CreateApplication()
        {
            IDictionary<string, string> inspection = new Dictionary<string, string>();

            // Extras is null when the activity starts without them, and App then receives an empty
            // dictionary.
            if (this.Intent.Extras != null)
            {
                foreach (var key in this.Intent.Extras.KeySet())
                {
                    // GetString returns null for extras that are not strings.
                    inspection.Add(key, this.Intent.Extras.GetString(key));
                }
            }

            return new App(inspection);
        }
    }
}
