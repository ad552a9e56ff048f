/*
 * Checks three smaller parts: the drawer page with its indicator, the chart tooltip behavior and
 * the device hash helper. Each test first calls FormPageTests.Start so that the app is running
 * before the part under test is built.
 */
using System;
using Syncfusion.SfChart.XForms;
using Tooltip;
using Xamarin.Forms;
using Xunit;
using ZalsaRia.Android.Helpers;

namespace ZalsaRia.Tests
{
    public class PartsTests
    {
        [Fact]
        public void PageWithNavBuildsItsDrawerAloneAndShowsAndHidesItsIndicator()
        {
            FormPageTests.Start();
            var content = new Label();
            var page = new PageWithNav { NavigationContent = content };

            // Setting NavigationContent alone puts the drawer straight in as the page content,
            // with the given view inside it.
            Assert.Same(page.NavigationDrawer, page.Content);
            Assert.Same(content, page.NavigationDrawer.ContentView);
            page.ShowLoading();
            Assert.True(page.activityIndicator.IsRunning && page.activityIndicator.IsVisible);
            page.HideLoading();
            // HideLoading only hides the indicator; it keeps running.
            Assert.True(page.activityIndicator.IsRunning);
            Assert.False(page.activityIndicator.IsVisible);
        }

        [Fact]
        public void TooltipShowsAtTheChartPointAndHides()
        {
            FormPageTests.Start();
            var tooltip = new ChartTooltipExt();
            var chart = new SfChart { PrimaryAxis = new ChartAxis(), SecondaryAxis = new ChartAxis() };
            chart.ChartBehaviors.Add(tooltip);
            var x = new DateTime(2020, 6, 1, 12, 0, 0);

            tooltip.ShowTooltip(x, 42.5, chart);
            Assert.True(tooltip.IsShown);
            // The tooltip stores x as its OLE Automation date and y, both as floats.
            Assert.Equal(((float)x.ToOADate(), 42.5f), (tooltip.PointX, tooltip.PointY));
            tooltip.Hide(chart);
            Assert.False(tooltip.IsShown);
        }

        [Fact]
        public void HashIsTheMd5OfTheAndroidId()
        {
            var device = FormPageTests.Start();
            // The Android ID in secure settings is set to "abc", and getHash must return its MD5
            // digest as 32 lowercase hex digits.
            device.ContentResolver.SecureSettings[global::Android.Provider.Settings.Secure.AndroidId] = "abc";

            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Hash.getHash());
        }
    }
}
