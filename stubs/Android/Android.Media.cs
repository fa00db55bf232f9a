// Stands in for Android.Media.MediaPlayer: there is no speaker here, so playing a sound is an event
// the device program shows.
using Xamarin.Forms.Platform.Android;

namespace Android.Media
{
    public class MediaPlayer
    {
        private string path;

        public void SetDataSource(string path) => this.path = path;

        public void Prepare() { }

        public void Start() => HeadlessPlatform.Events.Add("sound " + path);
    }
}
