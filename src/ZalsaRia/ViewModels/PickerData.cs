/*
 * Gives the forecast API's JSON a shape for Newtonsoft to deserialize into. Date parts and time of
 * day stay strings.
 */
using System.Collections.Generic;

namespace ZalsaRia.ViewModels
{
    /// <summary>
    /// The forecast API's answer: {"Forecasts":[{"Year":"2019","Month":"7","Day":"14","Forecast":"AM"}]}
    /// </summary>
    public class PickerData
    {
        /// <summary>
        /// This is null when the JSON has no Forecasts property.
        /// </summary>
        public List<ForecastItem> Forecasts { get; set; }
    }

    public class ForecastItem
    {
        public string Year { get; set; }
        public string Month { get; set; }
        public string Day { get; set; }
        public string Forecast { get; set; }
    }
}
