/*
 * Places a content view inside a navigation drawer and sets that drawer as a page's content,
 * either alone or in a Grid with one extra view. The two HybridWebViewPage overloads reuse the
 * page's own NavigationDrawer and then call ToolbarHelper.ShowToolbarItems on it. The PageWithNav
 * overload builds a new drawer with a zero-height header and footer and returns it to the caller.
 * The first overload queues its work on the main thread and returns before that work runs.
 */
using System;
using System.Threading.Tasks;
using Syncfusion.SfNavigationDrawer.XForms;
using Xamarin.Forms;

namespace ZalsaRia.HelperClasses
{

    internal class NavigationDrawerHelper
    {
        public static void SetupNavigationDrawer(HybridWebViewPage page, View contentView,
            View additionalElement = null)
        {
            // The work runs later on the UI thread, so the page has not changed yet when this
            // method returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                Console.WriteLine("Page: " + page.GetType().Name);
                Console.WriteLine("Started nav drawer helper");

                Console.WriteLine("Started nav drawer helper set contentview");
                page.NavigationDrawer.ContentView = contentView;
                Console.WriteLine("Done nav drawer helper set contentview");
                Console.WriteLine("Started nav drawer helper set page content");
                if (additionalElement == null)
                {
                    page.Content = page.NavigationDrawer;
                }
                else
                {
                    // Children added without a row or column share the single cell, and later
                    // children are drawn above earlier ones, so additionalElement sits over the
                    // drawer.
                    Grid grid = new Grid();
                    grid.Children.Add(page.NavigationDrawer);
                    grid.Children.Add(additionalElement);
                    page.Content = grid;
                }
                Console.WriteLine("Done nav drawer helper set page content");
                ToolbarHelper.ShowToolbarItems(page.NavigationDrawer);

            });

        }
        /// <summary>
        /// There is no await, so the body runs synchronously on the calling thread and the returned
        /// task is already complete with test unchanged as its result. This overload has no
        /// extra-element option.
        /// </summary>
        public static async Task<bool> SetupNavigationDrawer(HybridWebViewPage page, View contentView, bool test)
        {
            Console.WriteLine("Page: " + page.GetType().Name);
            Console.WriteLine("Started nav drawer helper");

            Console.WriteLine("Started nav drawer helper set contentview");
            page.NavigationDrawer.ContentView = contentView;
            Console.WriteLine("Done nav drawer helper set contentview");
            Console.WriteLine("Started nav drawer helper set page content");

            page.Content = page.NavigationDrawer;

            Console.WriteLine("Done nav drawer helper set page content");
            ToolbarHelper.ShowToolbarItems(page.NavigationDrawer);
            return test;
        }

        /// <summary>
        /// Each call creates a new drawer and returns it so the caller can keep a reference.
        /// Setting the header and footer heights to zero hides those areas. Unlike the other
        /// overloads, this one does not call ShowToolbarItems.
        /// </summary>
        public static SfNavigationDrawer SetupNavigationDrawer(PageWithNav page, View contentView, View additionalElement = null)
        {

            Console.WriteLine("Page: " + page.GetType().Name);
            Console.WriteLine("Started nav drawer helper");
            SfNavigationDrawer navigationDrawer = new SfNavigationDrawer();
            navigationDrawer.VerticalOptions = LayoutOptions.FillAndExpand;
            navigationDrawer.DrawerHeaderHeight = 0;

            navigationDrawer.DrawerFooterHeight = 0;

            Console.WriteLine("Started nav drawer helper set contentview");
            navigationDrawer.ContentView = contentView;
            Console.WriteLine("Done nav drawer helper set contentview");
            Console.WriteLine("Started nav drawer helper set page content");
            if(additionalElement == null)
            {
                page.Content = navigationDrawer;
            } else
            {
                Grid grid = new Grid();
                grid.Children.Add(navigationDrawer);
                grid.Children.Add(additionalElement);
                page.Content = grid;
            }
            Console.WriteLine("Done nav drawer helper set page content");

            return navigationDrawer;
        }
    }
}
