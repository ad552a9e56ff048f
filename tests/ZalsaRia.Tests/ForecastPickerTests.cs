/*
 * Tests the forecast picker on the emulated device. They cover tapping "Choose Forecast" against a
 * one-request local HTTP listener and against a port with no server, PopulateCollection's
 * nearest-match choices, and AddChosenForecast cutting each column to one value. Forecast state
 * lives in static App and Settings fields, so each test resets it first and restores the default
 * BaseUrl afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;
using ZalsaRia.HelperClasses;
using ZalsaRia.ViewModels;

namespace ZalsaRia.Tests
{
    public class ForecastPickerTests : IDisposable
    {
        public ForecastPickerTests()
        {
            // xUnit makes a new instance per test, so this resets the static state before every
            // test; otherwise one test's PickerData would leak into the next.
            App.PickerData = null;
            App.PreviousChosenForecast = new ObservableCollection<object>();
            App.RequestDateTime = string.Empty;
        }

        public void Dispose()
        {
            Settings.BaseUrl = "http://localhost:5080/";
        }

        static ForecastPicker HomePicker(global::Android.Emulator device)
        {
            // This expects the home page to be shown, with the picker in the drawer's StackLayout
            // beside the buttons.
            var home = (PageWithNav)device.ShownPage;
            return ((StackLayout)home.NavigationDrawer.ContentView).Children.OfType<ForecastPicker>().Single();
        }

        static List<ForecastItem> Forecasts(params string[] forecasts)
        {
            // Splits "2020-9-9 PM" on '-' and ' ' into Year, Month, Day and Forecast, in that
            // order.
            return forecasts.Select(f => f.Split('-', ' ')).Select(f => new ForecastItem { Year = f[0], Month = f[1], Day = f[2], Forecast = f[3] }).ToList();
        }

        [Fact]
        public async Task ChooseForecastFillsTheColumnsFromTheApi()
        {
            using var api = new HttpListener();
            api.Prefixes.Add("http://localhost:5091/");
            api.Start();
            Settings.BaseUrl = "http://localhost:5091/";
            string authorization = null;
            // Answers exactly one request and records its Authorization header. The tap blocks in
            // GetForecastDataFromAPI until this reply closes.
            var answer = api.GetContextAsync().ContinueWith(t =>
            {
                authorization = t.Result.Request.Headers["Authorization"];
                var json = JsonConvert.SerializeObject(new PickerData { Forecasts = Forecasts("2019-5-3 AM", "2020-10-1 AM", "2020-9-12 AM", "2020-9-9 PM", "2020-9-9 AM") });
                var body = Encoding.UTF8.GetBytes(json);
                t.Result.Response.OutputStream.Write(body, 0, body.Length);
                t.Result.Response.Close();
            });
            var device = FormPageTests.Start();
            var picker = HomePicker(device);

            device.Tap("Choose Forecast");

            // Awaited so the header is captured and any failure in the answer surfaces here.
            await answer;
            // AccessToken is empty, so the header is "Bearer " with a trailing space; the trim
            // covers whether that space survives.
            Assert.Equal("Bearer", authorization.Trim());
            Assert.True(picker.IsOpen);
            // From the five forecasts, 2020 has months 10 and 9, September 2020 has days 12 and 9,
            // and 2020-9-9 has PM and AM. The columns must hold these distinct values in the order
            // shown, with 2020-9-9 PM chosen.
            Assert.Equal(new object[] { "2020", "2019" }, ForecastPicker.StaticYear);
            Assert.Equal(new object[] { "9", "10" }, ForecastPicker.StaticMonth);
            Assert.Equal(new object[] { "9", "12" }, ForecastPicker.StaticDay);
            Assert.Equal(new object[] { "AM", "PM" }, ForecastPicker.StaticTOD);
            Assert.Equal(new object[] { "2020", "9", "9", "PM" }, App.ChosenForecast);
            Assert.Same(App.ChosenForecast, picker.SelectedItem);
        }

        [Fact]
        public void ChooseForecastWithTheApiDownChangesNothing()
        {
            // Nothing listens on port 1, so the request fails and GetForecastDataFromAPI catches
            // it.
            Settings.BaseUrl = "http://localhost:1/";
            var device = FormPageTests.Start();
            var chosen = App.ChosenForecast.ToList();
            var years = ForecastPicker.StaticYear.ToList();

            device.Tap("Choose Forecast");

            Assert.Null(App.PickerData);
            Assert.Equal(chosen, App.ChosenForecast);
            Assert.Equal(years, ForecastPicker.StaticYear);
        }

        /// <summary>
        /// With these forecasts, 2020-7-9 (no July) lands on 2020-6-1 AM. 2020-6-17 has no PM, so
        /// it gives AM. Year 2018 is absent, so it lands on 2020 while keeping June 17.
        /// </summary>
        [Theory]
        [InlineData("2020-7-9 PM", "2020-6-1 AM")]
        [InlineData("2020-6-17 PM", "2020-6-17 AM")]
        [InlineData("2018-6-17 PM", "2020-6-17 AM")]
        public void PopulateCollectionMovesToTheNearestYearMonthAndDay(string chosen, string expected)
        {
            var picker = HomePicker(FormPageTests.Start());
            App.PickerData = new PickerData { Forecasts = Forecasts("2020-6-1 AM", "2020-6-17 AM", "2020-8-9 PM") };

            picker.PopulateCollection(new ObservableCollection<object>(chosen.Split('-', ' ')));

            Assert.Equal(expected.Split('-', ' '), App.ChosenForecast);
        }

        [Fact]
        public void AddChosenForecastLeavesOneItemAColumn()
        {
            var picker = HomePicker(FormPageTests.Start());

            picker.AddChosenForecast(new ObservableCollection<object> { "2020", "6", "1", "AM" });

            // Assert.Single fails unless each column holds exactly one item.
            Assert.Equal(new[] { "2020", "6", "1", "AM" }, picker.ForecastItems.Select(column => Assert.Single((IEnumerable<object>)column)));
        }
    }
}
