/*
 * Builds the home screen and holds the app's shared static state. The home screen is a drawer page
 * whose content stacks two buttons and the forecast picker, wrapped in a navigation page kept in
 * NavigationPage so other code can push pages. The Android activity sets ScreenWidth before this
 * constructor runs. The forecast selections, the API's PickerData and the request time are static
 * fields that the picker and other pages share.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZalsaRia.HelperClasses;
using ZalsaRia.ViewModels;

namespace ZalsaRia
{
    public class App : Application
    {
        public static NavigationPage NavigationPage;
        public static double ScreenWidth;
        public static ObservableCollection<object> ChosenForecast = new ObservableCollection<object>();
        public static ObservableCollection<object> PreviousChosenForecast = new ObservableCollection<object>();
        public static PickerData PickerData;
        public static string RequestDateTime = string.Empty;

        public App()
        {
            var forecastPicker = new ForecastPicker();
            var chooseForecastButton = new Button { Text = "Choose Forecast" };
            chooseForecastButton.Clicked += (sender, e) =>
            {
                // The columns are filled before IsOpen is set, so the picker opens on current
                // data.
                forecastPicker.PopulateCollection();
                forecastPicker.IsOpen = true;
            };
            var openFormButton = new Button { Text = "Open Form" };
            // NavigationPage is assigned at the end of the constructor, before any click can reach
            // this handler.
            openFormButton.Clicked += (sender, e) => NavigationPage.PushAsync(new HybridWebViewPage(Settings.BaseUrl));

            var home = new PageWithNav
            {
                NavigationContent = new StackLayout { Children = { chooseForecastButton, openFormButton, forecastPicker } }
            };
            home.SiblingContent = home.activityIndicator;
            home.InitNavigationDrawer();
            // MainPage and the static NavigationPage are the same instance, so pushes through
            // NavigationPage change what the app shows.
            MainPage = NavigationPage = new NavigationPage(home);
        }
    }
}
