/*
 * Resolves a four-part forecast selection (year, month, day, time of day) against
 * App.PickerData.Forecasts and shows it in a four-column dialog picker. PopulateCollection snaps
 * each part to the nearest value that exists in the data, fills the instance column lists, copies
 * them into static collections that serve as the picker's columns, and writes the resolved
 * selection back into App.ChosenForecast. AddChosenForecast instead replaces the columns with the
 * instance lists, each holding only the chosen value. Both methods work on the same ForecastItems
 * object that the constructor binds as ItemsSource, so the picker follows their changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZalsaRia.ViewModels;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;

namespace ZalsaRia.HelperClasses
{
    public class ForecastPicker : SfPicker
    {
        /// <summary>
        /// These static collections are shared by every ForecastPicker instance. PopulateCollection
        /// puts them into ForecastItems when it is empty and refills them in place, so a refill
        /// changes them for every picker that holds them.
        /// </summary>
        public static ObservableCollection<object> StaticYear = new ObservableCollection<object>();
        public static ObservableCollection<object> StaticMonth = new ObservableCollection<object>();
        public static ObservableCollection<object> StaticDay = new ObservableCollection<object>();
        public static ObservableCollection<object> StaticTOD = new ObservableCollection<object>(); 
        public bool InitComplete = false;
        /// <summary>
        /// Each element is one column's collection, in the same order as Headers: Year, Month, Day,
        /// Time Of Day.
        /// </summary>
        public ObservableCollection<object> ForecastItems = new ObservableCollection<object>();

        public ForecastPicker()
        {
            if (!InitComplete)
            {
                Console.WriteLine("Start ForecastPicker init");
                HeaderText = "Choose Forecast";
                Headers.Add("Year");
                Headers.Add("Month");
                Headers.Add("Day");
                Headers.Add("Time Of Day");
                HeaderBackgroundColor = Color.FromHex("#64C5E9");
                HeaderTextColor = Color.FromHex("#FFFFFF");
                SelectedItemTextColor = Color.FromHex("#64C5E9");
                UnSelectedItemTextColor = Color.FromHex("#64C5E9");
                
                // ItemsSource gets this ForecastItems instance, so later methods change its
                // contents rather than assign a new source.
                ItemsSource = ForecastItems;
                ColumnHeaderText = Headers;

                ShowColumnHeader = true;
                ShowHeader = true;
                ShowFooter = true;
                PickerWidth = App.ScreenWidth;
                HorizontalOptions = LayoutOptions.Center;
                VerticalOptions = LayoutOptions.Center;
                PickerMode = PickerMode.Dialog;
                // The selection starts as the collection App.ChosenForecast holds here.
                // PopulateCollection later clears and refills App.ChosenForecast in place.
                SelectedItem = App.ChosenForecast;

                InitComplete = true;
                Console.WriteLine("Done ForecastPicker init");
            }
        }

        public ObservableCollection<string> Headers = new ObservableCollection<string>();

        /// <summary>
        /// PopulateCollection fills these with the full lists before copying them into the statics.
        /// AddChosenForecast puts one value in each and uses them directly as the columns.
        /// </summary>
        public ObservableCollection<object> Year = new ObservableCollection<object>();
        public ObservableCollection<object> Month = new ObservableCollection<object>();
        public ObservableCollection<object> Day = new ObservableCollection<object>();
        public ObservableCollection<object> TOD = new ObservableCollection<object>();

        public void PopulateCollection(ObservableCollection<object> chosenForecast = null)
        {
            Console.WriteLine("Started PopulateCollection");
            // With no argument, the selection comes from App.RequestDateTime split at hyphens and
            // spaces. A value shaped "Y-M-D T" gives four entries, one per column.
            if (chosenForecast == null)
            {
                chosenForecast = new ObservableCollection<object>();
                foreach (var value in App.RequestDateTime.Split(new char[] { '-', ' ' }))
                {
                    chosenForecast.Add(value);
                }
            }
            // A selection of four or more entries is saved as App.PreviousChosenForecast. A
            // shorter one is swapped for the saved one when that has four entries, so only when
            // both are short does the fallback below run.
            if (chosenForecast.Count > 3 || App.PreviousChosenForecast.Count < 4)
            {
                App.PreviousChosenForecast = chosenForecast;
            }
            else
            {
                chosenForecast = App.PreviousChosenForecast;
            }
            if (chosenForecast == null || chosenForecast.Count < 4)
            {

                chosenForecast = new ObservableCollection<object>();
                // If there is no forecast data, it asks ForecastDataManager for API data once. If
                // the data is still empty, the method returns with the columns and
                // App.ChosenForecast untouched.
                if (App.PickerData == null || App.PickerData.Forecasts == null || App.PickerData.Forecasts.Count < 1)
                {
                    ForecastDataManager.GetInstance().GetForecastDataFromAPI();
                }
                if (App.PickerData == null || App.PickerData.Forecasts == null || App.PickerData.Forecasts.Count < 1)
                {
                    return;
                }
                // Each part is the largest value of its own field, taken separately over all
                // forecasts.
                chosenForecast.Add(App.PickerData.Forecasts.Max(x => x.Year));
                chosenForecast.Add(App.PickerData.Forecasts.Max(x => x.Month));
                chosenForecast.Add(App.PickerData.Forecasts.Max(x => x.Day));
                chosenForecast.Add(App.PickerData.Forecasts.Max(x => x.Forecast));
            }
            // Only the first four entries are read, as strings, and any further entries are
            // ignored. Each part must parse as an integer wherever a distance is computed below.
            string year = chosenForecast[0].ToString();
            string month = chosenForecast[1].ToString();
            string day = chosenForecast[2].ToString();
            string chosenTOD = chosenForecast[3].ToString();
            // These LINQ queries are deferred. Every Contains, Min, Count or foreach below runs
            // them again over App.PickerData.Forecasts, using the current values of the captured
            // variables.
            var years = App.PickerData.Forecasts.OrderBy(x => int.Parse(x.Year)).Select(x => x.Year).Distinct().OrderByDescending(x => x);
            // Year not in the data: switch to the nearest year, the later one on a tie, because
            // years is sorted newest first.
            if (!years.Contains(year))
            {
                // With year 10 and data years 12, 8 and 7, the distances are 2, 2 and 3, so First
                // returns 12. After this, year always exists in the data, so months below is never
                // empty.
                int minDistance = years.Min(n => Math.Abs(int.Parse(year) - int.Parse(n)));
                year = years.First(n => Math.Abs(int.Parse(year) - int.Parse(n)) == minDistance);
            }
            var months = App.PickerData.Forecasts.Where(x => x.Year == year).OrderBy(x => int.Parse(x.Month)).Select(x => x.Month).Distinct();
            var days = App.PickerData.Forecasts.Where(x => x.Year == year && x.Month == month).OrderBy(x => int.Parse(x.Day)).Select(x => x.Day).Distinct();

            // monthModified stays equal to month when the requested month contains the day, so the
            // query that uses month stays valid in that case.
            string monthModified = month;
            // Day not found in that month: switch to the nearest month in the year. On a tie,
            // First picks the earlier month, because months is sorted ascending; with month 5 and
            // months 3 and 7 present, it chooses 3.
            if (!days.Contains(day))
            {
                int minDistance = months.Min(n => Math.Abs(int.Parse(month) - int.Parse(n)));
                monthModified = months.First(n => Math.Abs(int.Parse(month) - int.Parse(n)) == minDistance);
                days = App.PickerData.Forecasts.Where(x => x.Year == year && x.Month == monthModified)
                    .OrderBy(x => int.Parse(x.Day)).Select(x => x.Day).Distinct();
            }

            var timesOfDay = App.PickerData.Forecasts.Where(x => x.Year == year && x.Month == month && x.Day == day).Select(x => x.Forecast).Distinct();

            // days now lists the days of the substituted month, so the times of day are read
            // again for that month.
            if (!days.Contains(day))
            {
                timesOfDay = App.PickerData.Forecasts.Where(x => x.Year == year && x.Month == monthModified && x.Day == day)
                    .Select(x => x.Forecast).Distinct();
            }

            string dayModified = day;
            // Time not offered on that day: move to the nearest day in the list, the earlier one
            // on a tie, and read its times. Throws if days is empty.
            if (!timesOfDay.Contains(chosenTOD))
            {

                // With day 15 and days 14 and 16, both distances are 1, and First returns 14
                // because days is in ascending order.
                int minDistance = days.Min(n => Math.Abs(int.Parse(day) - int.Parse(n)));
                dayModified = days.First(n => Math.Abs(int.Parse(day) - int.Parse(n)) == minDistance);
                timesOfDay = App.PickerData.Forecasts.Where(x => x.Year == year && x.Month == monthModified && x.Day == dayModified)
                    .Select(x => x.Forecast).Distinct();

            }
            // App.ChosenForecast stays empty from here until the final adds at the end of the
            // method.
            App.ChosenForecast.Clear();
            Console.WriteLine("Pre clear year month day TOD");
            Year.Clear();
            Month.Clear();
            Day.Clear();
            TOD.Clear();
            // Each column is filled only when the column before it has entries, so an empty list
            // also leaves every later column empty.
            if (years.Count() > 0)
            {
                foreach (var value in years)
                {
                    Year.Add(value);
                }
                if (months.Count() > 0)
                {
                    foreach (var value in months)
                    {
                        Month.Add(value);
                    }
                    if (days.Count() > 0)
                    {
                        foreach (var value in days)
                        {
                            Day.Add(value);
                        }
                        if (timesOfDay.Count() > 0)
                        {
                            // OrderBy on Contains("PM") is stable and puts false before true.
                            // Times without "PM" keep their order and come first, and times
                            // containing it follow.
                            foreach (var value in timesOfDay.OrderBy(x => x.Contains("PM")))
                            {
                                TOD.Add(value);
                            }
                        }

                    }
                }
            }
            Console.WriteLine("Pre clear ForecastItems");

            Console.WriteLine("Pre itemssrouce clear this.SelectedIndex: " + this.SelectedIndex);
            Console.WriteLine("Pre itemssrouce clear this.SelectedItem: " + this.SelectedItem);
            if (ForecastItems == null)
            {
                ForecastItems = new ObservableCollection<object>();
            }
            // The statics are added only when ForecastItems is empty. If AddChosenForecast ran
            // earlier, ForecastItems holds the instance lists instead, and those were just
            // refilled above, so the columns still show the new lists.
            if (ForecastItems.Count == 0)
            {
                ForecastItems.Add(StaticYear);
                ForecastItems.Add(StaticMonth);
                ForecastItems.Add(StaticDay);
                ForecastItems.Add(StaticTOD);
            }
            // Clearing and refilling the same static objects, rather than replacing them, keeps
            // the column references inside ForecastItems valid.
            StaticYear.Clear();
            StaticMonth.Clear();
            StaticDay.Clear();
            StaticTOD.Clear();
            Console.WriteLine("Post itemssrouce clear this.SelectedIndex: " + this.SelectedIndex);
            Console.WriteLine("Post itemssrouce clear this.SelectedItem: " + this.SelectedItem);
            try
            {
                foreach (var z in Year)
                {
                    StaticYear.Add(z);
                }
                foreach (var z in Month)
                {
                    StaticMonth.Add(z);
                }
                foreach (var z in Day)
                {
                    StaticDay.Add(z);
                }
                foreach (var z in TOD)
                {
                    StaticTOD.Add(z);
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("PopulateCollection Error while adding forecastItems:" + e);

            }

            App.ChosenForecast.Add(year);
            App.ChosenForecast.Add(monthModified);
            App.ChosenForecast.Add(dayModified);
            // When the chosen time is not offered, the first entry of timesOfDay is taken, in
            // query order rather than the PM-sorted TOD order. First throws if the resolved day
            // has no times.
            if (timesOfDay.Contains(chosenTOD))
            {
                App.ChosenForecast.Add(chosenTOD);
            }
            else
            {
                App.ChosenForecast.Add(timesOfDay.First());
            }
            Console.WriteLine("Done PopulateCollection");

        }
        /// <summary>
        /// Shows only the given selection: every column becomes an instance list with at most one
        /// entry. A null or empty argument leaves four empty columns. A non-empty argument needs at
        /// least four entries, because indexes 0 to 3 are read.
        /// </summary>
        public void AddChosenForecast(ObservableCollection<object> chosenForecast)
        {
            Console.WriteLine("Started AddChosenForecast");
            Console.WriteLine("Pre itemssrouce clear this.SelectedIndex: " + this.SelectedIndex);
            Console.WriteLine("Pre itemssrouce clear this.SelectedItem: " + this.SelectedItem);
            // Clearing ForecastItems removes every column, including the statics that
            // PopulateCollection may have added, before the four instance lists are added back.
            ForecastItems.Clear();
            Console.WriteLine("Post itemssrouce clear this.SelectedIndex: " + this.SelectedIndex);
            Console.WriteLine("Post itemssrouce clear this.SelectedItem: " + this.SelectedItem);
            Year.Clear();
            Month.Clear();
            Day.Clear();
            TOD.Clear();
            Console.WriteLine("chosenForecast is null:" + (chosenForecast == null));
            Console.WriteLine("(chosenForecast as ObservableCollection<object>) is null:" + (chosenForecast == null));
            if (chosenForecast != null)
            {
                if (chosenForecast.Count > 0)
                {
                    Year.Add(chosenForecast[0]);
                    Month.Add(chosenForecast[1]);
                    Day.Add(chosenForecast[2]);
                    TOD.Add(chosenForecast[3]);
                }
            }
            Console.WriteLine("Year is:" + Year);
            Console.WriteLine("Month is:" + Month);
            Console.WriteLine("Day is:" + Day);
            Console.WriteLine("TOD is:" + TOD);
            try
            {

                ForecastItems.Add(Year);
                ForecastItems.Add(Month);
                ForecastItems.Add(Day);
                ForecastItems.Add(TOD);
            }
            catch (Exception e)
            {
                Console.WriteLine("AddChosenForecast Error while adding forecastItems:" + e);

            }
            Console.WriteLine("Done AddChosenForecast");
        }
    }
}
