/*
 * Holds map service API keys as compile-time constants, one each for Android, iOS and UWP.
 */
namespace ZalsaRia.HelperClasses
{
    public static class Variables
    {
        public const string GOOGLE_MAPS_ANDROID_API_KEY = "YOUR_GOOGLE_MAPS_ANDROID_API_KEY";
        public const string GOOGLE_MAPS_IOS_API_KEY = "YOUR_GOOGLE_MAPS_IOS_API_KEY";
        public const string BING_MAPS_UWP_API_KEY = "YOUR_BING_MAPS_UWP_API_KEY";
    }
}
