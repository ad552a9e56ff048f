// Stand-in for Syncfusion's SfChart for Xamarin.Forms (not served here): only the members that the
// app calls. It draws nothing, so a value on an axis is used as its point.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class SfChart : View
    {
        public ObservableCollection<ChartBehavior> ChartBehaviors { get; } = new ObservableCollection<ChartBehavior>();
        public ChartAxis PrimaryAxis { get; set; }
        public ChartAxis SecondaryAxis { get; set; }

        public double ValueToPoint(ChartAxis axis, double value)
        {
            return value;
        }
    }

    public class ChartAxis
    {
    }

    public class ChartBehavior
    {
    }

    public class ChartTooltipBehavior : ChartBehavior
    {
        public bool IsShown { get; private set; }
        public float PointX { get; private set; }
        public float PointY { get; private set; }

        public void Show(float pointX, float pointY, bool animated)
        {
            PointX = pointX;
            PointY = pointY;
            IsShown = true;
        }

        public void Hide(bool animated)
        {
            IsShown = false;
        }
    }
}
