// Stand-in for Syncfusion's SfNavigationDrawer for Xamarin.Forms (not served here): only the members
// that the app calls. It holds its content view and whether its drawer is open.
using Xamarin.Forms;

namespace Syncfusion.SfNavigationDrawer.XForms
{
    public class SfNavigationDrawer : View
    {
        public View ContentView { get; set; }
        public double DrawerHeaderHeight { get; set; }
        public double DrawerFooterHeight { get; set; }
        public bool IsOpen { get; set; }

        public void ToggleDrawer()
        {
            IsOpen = !IsOpen;
        }
    }
}
