/*
 * Android's launcher activity: it starts Xamarin.Forms, stores the screen width in
 * density-independent units for the shared App, then loads the App.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ZalsaRia.Android
{
    [Activity(MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Forms.Init(this, bundle);
            // This runs before LoadApplication so App can read the width. For example, 1080 px at
            // density 2.625 gives about 411.4.
            App.ScreenWidth = Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density;
            LoadApplication(new App());
        }
    }
}
