/*
 * A content page with a white background and its own activity indicator, whose navigation drawer
 * is built lazily from NavigationContent and SiblingContent on first access to NavigationDrawer.
 */
using ZalsaRia.HelperClasses;
using Syncfusion.SfNavigationDrawer.XForms;
using Xamarin.Forms;

namespace Xamarin.Forms
{
    public class PageWithNav : ContentPage
    {
        public View NavigationContent { get; set; }
        public View SiblingContent { get; set; }

        private SfNavigationDrawer NavigationDrawerInstance { get; set; }

        /// <summary>
        /// Each page has its own indicator, made with the page.
        /// </summary>
        public ActivityIndicator activityIndicator { get; set; }

        public PageWithNav()
        {
            activityIndicator = new ActivityIndicator();
            BackgroundColor = Color.White;
        }

        /// <summary>
        /// The drawer is built on the first get, so NavigationContent and SiblingContent must be
        /// set before then; later changes to them are not picked up. Setting null makes the next
        /// get build a new drawer.
        /// </summary>
        public SfNavigationDrawer NavigationDrawer
        {
            get {
                if (NavigationDrawerInstance == null)
                {
                    NavigationDrawerInstance = NavigationDrawerHelper.SetupNavigationDrawer(this, NavigationContent, SiblingContent);
                }
                return NavigationDrawerInstance;
            }
            set { NavigationDrawerInstance = value; }       
        }

        public SfNavigationDrawer InitNavigationDrawer()
        {
            return NavigationDrawer;
        }
       
        public void ShowLoading()
        {
            activityIndicator.IsRunning = true;
            activityIndicator.IsVisible = true;
        }

        /// <summary>
        /// Only hides the indicator; IsRunning stays true once ShowLoading has run.
        /// </summary>
        public void HideLoading()
        {
            activityIndicator.IsVisible = false;
        }

    }
}
