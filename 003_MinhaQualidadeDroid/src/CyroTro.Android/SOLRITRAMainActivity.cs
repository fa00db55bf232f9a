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
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            OnLoadApplication();
        }

        protected abstract void OnLoadApplication();
    }
}
