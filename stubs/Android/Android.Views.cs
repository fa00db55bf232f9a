// Stands in for Mono.Android's Android.Views.Window (the activity's window, for its status bar colour).
using Android.Graphics;

namespace Android.Views
{
    public class Window
    {
        public Color StatusBarColor { get; private set; }

        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }
}
