using System;
using System.Net.Http;
using Newtonsoft.Json;
using ZalsaRia.HelperClasses;

namespace ZalsaRia.ViewModels
{
    public class ForecastDataManager
    {
        private static ForecastDataManager instance;

        public static ForecastDataManager GetInstance()
        {
            if (instance == null)
            {
                instance = new ForecastDataManager();
            }
            return instance;
        }

        /// <summary>
        /// Blocks until App.PickerData holds the forecast API's data, because the picker reads it
        /// right after. On failure App.PickerData is left as it was.
        /// </summary>
        public void GetForecastDataFromAPI()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "Bearer " + Settings.AccessToken);
                    var json = client.GetStringAsync(Settings.BaseUrl + "api/forecasts").GetAwaiter().GetResult();
                    App.PickerData = JsonConvert.DeserializeObject<PickerData>(json);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in GetForecastDataFromAPI" + e);
            }
        }
    }
}
