// Stands in for Mono.Android's Android.Content (Context, Intent and its extras, ActivityFlags) and
// Android.Content.PM (the ScreenOrientation and ConfigChanges manifest values).
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;

namespace Android.Content
{
    public abstract class Context
    {
        public const string NotificationService = "notification";

        /// <summary>
        /// Only the notification name gives a service here; Android also returns its other system
        /// services by name, where this stub gives null.
        /// </summary>
        public virtual object GetSystemService(string name)
            => name == NotificationService ? NotificationManager.Instance : null;
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000
    }

    public class Intent
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent(Context packageContext, Type type) => ComponentType = type;

        public Intent(Intent other)
        {
            ComponentType = other.ComponentType;
            Flags = other.Flags;
            foreach (var pair in other.extras)
                extras[pair.Key] = pair.Value;
        }

        // The activity class the intent starts.
        public Type ComponentType { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        /// <summary>
        /// This stub keeps only string extras; Android's Intent also takes other value types.
        /// </summary>
        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        // A copy of the extras, or null when there are none.
        public Bundle Extras
        {
            get
            {
                if (extras.Count == 0)
                    return null;
                var bundle = new Bundle();
                foreach (var pair in extras)
                    bundle.PutString(pair.Key, pair.Value);
                return bundle;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Landscape = 0,
        Portrait = 1,
        Sensor = 4
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800
    }
}
