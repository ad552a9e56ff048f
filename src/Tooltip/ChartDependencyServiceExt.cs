/*
 * Contract for showing a chart tooltip at a time and value, and hiding it.
 */
using System;
using Syncfusion.SfChart.XForms;

namespace Tooltip
{
    public interface ChartDependencyServiceExt
    {
        void ShowTooltip(DateTime x, double y, SfChart chart);
        void Hide(SfChart chart);
    }
}
