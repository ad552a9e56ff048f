using System;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace Tooltip
{

	/// <summary>
	/// Tooltip behavior used to create a custom tooltip in the Chart control.
	/// </summary>
	public class ChartTooltipExt : ChartTooltipBehavior
	{

		/// <summary>
		/// Shows the tooltip for the specified X and Y points.
		/// </summary>
		/// <param name="x">X.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="chart">Chart.</param>
		public void ShowTooltip(DateTime x, double y, SfChart chart)
		{
			// The tooltip is drawn by whichever ChartDependencyServiceExt implementation the
			// platform registers with DependencyService.
			DependencyService.Get<ChartDependencyServiceExt>().ShowTooltip(x, y, chart);
		}

		/// <summary>
		/// Hide the tooltip in the chart.
		/// </summary>
		/// <param name="chart">Chart.</param>
		public void Hide(SfChart chart)
		{
			// Hiding goes through the same registered service as showing, so both act on the same
			// platform tooltip.
			DependencyService.Get<ChartDependencyServiceExt>().Hide(chart);
		}
	}

}
