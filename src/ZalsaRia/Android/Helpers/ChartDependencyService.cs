/*
 * Converts a date and a value to chart coordinates through the chart's primary and secondary axes,
 * then shows every tooltip behavior attached to the chart at that point. Hide closes them all. The
 * assembly attribute registers the class with the Xamarin.Forms dependency service.
 */
using System;
using System.Linq;
using Syncfusion.SfChart.XForms;
using Tooltip;
using Xamarin.Forms;

[assembly: Dependency(typeof(ZalsaRia.Android.Helpers.ChartDependencyService))]
namespace ZalsaRia.Android.Helpers
{
    /// <summary>
    /// Shows and hides the chart's tooltip behaviors at the chart point of a date and a value.
    /// </summary>
    public class ChartDependencyService : ChartDependencyServiceExt
    {
        public void ShowTooltip(DateTime x, double y, SfChart chart)
        {
            // ToOADate turns the date into a day count, the numeric form a date-time axis takes,
            // so ValueToPoint can map it.
            var pointX = (float)chart.ValueToPoint(chart.PrimaryAxis, x.ToOADate());
            var pointY = (float)chart.ValueToPoint(chart.SecondaryAxis, y);
            foreach (var tooltip in chart.ChartBehaviors.OfType<ChartTooltipBehavior>())
            {
                tooltip.Show(pointX, pointY, true);
            }
        }

        public void Hide(SfChart chart)
        {
            foreach (var tooltip in chart.ChartBehaviors.OfType<ChartTooltipBehavior>())
            {
                tooltip.Hide(true);
            }
        }
    }
}
