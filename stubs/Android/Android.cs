// Stand-in for Mono.Android's activity, context, settings and display types (no Android workload
// here): the members that the app's Android head calls. Emulator plays the device behind them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.OS;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; }
        public float Density { get; set; }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Util.DisplayMetrics DisplayMetrics { get; set; }
    }
}

namespace Android.Content
{
    /// <summary>
    /// The device's content provider, here only its secure settings.
    /// </summary>
    public class ContentResolver
    {
        public Dictionary<string, string> SecureSettings { get; } = new Dictionary<string, string>();
    }

    public class Context : Java.Lang.Object
    {
        public ContentResolver ContentResolver { get; internal set; }
        public Resources Resources { get; internal set; }
    }
}

namespace Android.Provider
{
    public class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name)
            {
                return resolver.SecureSettings.TryGetValue(name, out var value) ? value : null;
            }
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Console.WriteLine(GetType().Name + " created");
        }

        internal void Create(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }
}
