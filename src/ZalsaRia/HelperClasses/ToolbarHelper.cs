using Syncfusion.SfNavigationDrawer.XForms;
using Xamarin.Forms;

namespace ZalsaRia.HelperClasses
{
    public class ToolbarHelper
    {
        /// <summary>
        /// Gives the page that holds the drawer one toolbar item, "Menu", that toggles the drawer.
        /// </summary>
        public static void ShowToolbarItems(SfNavigationDrawer navigationDrawer)
        {
            Element parent = navigationDrawer.Parent;
            while (!(parent is Page))
            {
                parent = parent.Parent;
            }
            var page = (Page)parent;
            page.ToolbarItems.Clear();
            page.ToolbarItems.Add(new ToolbarItem("Menu", null, () => navigationDrawer.ToggleDrawer()));
        }
    }
}
