namespace ZalsaRia.HelperClasses
{
    public static class Settings
    {
        /// <summary>
        /// The sign-in's token; empty, as nothing in this app signs in.
        /// </summary>
        public static string AccessToken { get; set; } = string.Empty;

        /// <summary>
        /// The server of the web forms and the forecast API; on this machine, stubs/ForecastApi.
        /// </summary>
        public static string BaseUrl { get; set; } = "http://localhost:5080/";
    }
}
