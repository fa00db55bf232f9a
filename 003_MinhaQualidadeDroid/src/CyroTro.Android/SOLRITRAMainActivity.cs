using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace CyroTro.Android
{
    /// <summary>
    /// The apps' activity: initialises Xamarin.Forms and lets the app load its application.
    /// </summary>
    public abstract class SOLRITRAMainActivity : FormsAppCompatActivity
    {
        // The running activity, for the device services that act on it.
        public static SOLRITRAMainActivity Current { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Current = this;
            MessagingCenter.Subscribe<SOLRITRAApplication>(this, "Close", app => FinishAffinity());
            Forms.Init(this, savedInstanceState);
            OnLoadApplication();
        }

        protected override void OnDestroy()
        {
            MessagingCenter.Unsubscribe<SOLRITRAApplication>(this, "Close");
            base.OnDestroy();
        }

        protected abstract void OnLoadApplication();
    }
}
