/*
 * Drives the app end to end through an Emulator object. Each test launches the assembly that holds
 * MainActivity, taps buttons by their text and sends strings into the JavaScript bridge with
 * Bridge. It then checks the shown page, the web view's URL, headers and injected scripts, any
 * alert, and which controls are visible. Start and OpenForm are the shared entry points, and
 * OpenForm taps "Open Form" on the home page to reach the form page. Asserts read static state on
 * HybridWebViewPage and Settings, so a test that changes Settings restores it, and the assembly
 * attribute runs the tests one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.Webkit;
using Xamarin.Forms;
using Xunit;
using ZalsaRia.Android;
using ZalsaRia.Android.CustomRenderers;
using ZalsaRia.Android.Helpers;
using ZalsaRia.CustomControls;
using ZalsaRia.HelperClasses;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalsaRia.Tests
{
    public class FormPageTests
    {
        /// <summary>
        /// Message the form sends over invokeAction once it has loaded; the form tests send it
        /// first so the form's buttons and partial web view become visible.
        /// </summary>
        const string LoadComplete = "{\"type\":\"LoadComplete\"}";

        /// <summary>
        /// Public so PartsTests can reuse it; each call creates and launches a fresh device.
        /// </summary>
        public static Emulator Start()
        {
            var device = new Emulator();
            device.Launch(typeof(MainActivity).Assembly);
            return device;
        }

        static Emulator OpenForm()
        {
            var device = Start();
            device.Tap("Open Form");
            return device;
        }

        [Fact]
        public void StartShowsHomePageWithDrawerPickerAndIndicator()
        {
            var device = Start();

            var home = Assert.IsType<PageWithNav>(device.ShownPage);
            Assert.Same(App.NavigationPage, Application.Current.MainPage);
            var grid = Assert.IsType<Grid>(home.Content);
            Assert.Equal(new View[] { home.NavigationDrawer, home.activityIndicator }, grid.Children);
            var content = Assert.IsType<StackLayout>(home.NavigationDrawer.ContentView);
            Assert.Equal(new[] { "Choose Forecast", "Open Form" }, content.Children.OfType<Button>().Select(b => b.Text));
            Assert.IsType<ForecastPicker>(content.Children[2]);
            // The expected width is 1080 / 2.625 ≈ 411.429, compared to three decimal places.
            Assert.Equal(1080 / 2.625, App.ScreenWidth, 3);
        }

        [Fact]
        public void OpenFormLoadsTheFormWithTheBearerHeaderAndTheBridge()
        {
            // The token is set before the form opens so that the Authorization header carries it
            // as "Bearer t0k3n".
            Settings.AccessToken = "t0k3n";
            try
            {
                var device = OpenForm();

                var page = Assert.IsType<HybridWebViewPage>(device.ShownPage);
                var webView = device.WebView;
                Assert.Equal(Settings.BaseUrl, webView.Url);
                Assert.Equal("Bearer t0k3n", webView.Headers["Authorization"]);
                Assert.IsType<JSBridge>(webView.JavascriptInterfaces["jsBridge"]);
                // The injected script must forward page calls of invokeCSharpAction to
                // jsBridge.invokeAction.
                Assert.Contains(webView.Scripts, s => s.Contains("function invokeCSharpAction(data){jsBridge.invokeAction(data);}"));
                Assert.True(HybridWebViewPage.ActivityIndicator.IsRunning && HybridWebViewPage.ActivityIndicator.IsVisible);
                // Until LoadComplete arrives, the form's buttons and partial web view stay hidden
                // while the indicator runs.
                Assert.DoesNotContain(new VisualElement[] { page.saveButton, page.deleteButton, page.editButton, page.buttonCreate, HybridWebViewPage.PartialWebView }, v => v.IsVisible);

                device.Tap("Menu");
                Assert.True(page.NavigationDrawer.IsOpen);
            }
            finally
            {
                // Settings is static, so the token is cleared even when an assert fails; otherwise
                // later tests would send it.
                Settings.AccessToken = string.Empty;
            }
        }

        [Fact]
        public void LoadCompleteShowsTheFormAndSetsTheTokenOnlyForItsOrigin()
        {
            var device = OpenForm();
            var page = (HybridWebViewPage)device.ShownPage;

            device.Bridge("invokeAction", LoadComplete);

            // LoadComplete makes the page ask the bridge for the token by injecting a
            // setBearerToken call.
            Assert.Contains("jsBridge.setBearerToken();", device.WebView.Scripts);
            Assert.All(new VisualElement[] { page.saveButton, page.deleteButton, page.editButton, page.buttonCreate, HybridWebViewPage.PartialWebView }, v => Assert.True(v.IsVisible));
            Assert.False(HybridWebViewPage.ActivityIndicator.IsVisible);
            // No access token is set here, so the injected token assignment carries an empty
            // string.
            device.Bridge("setBearerToken", null);
            Assert.Equal("javascript: var bearerToken = '';", device.WebView.Scripts.Last());

            // After navigation to another origin, setBearerToken must inject nothing, so the
            // script count stays the same.
            device.WebView.LoadUrl("http://elsewhere.example/");
            var scripts = device.WebView.Scripts.Count;
            device.Bridge("setBearerToken", null);
            Assert.Equal(scripts, device.WebView.Scripts.Count);
        }

        [Fact]
        public void SaveTriggersTheFormAndHandlesEachPostStatus()
        {
            var device = OpenForm();
            var page = device.ShownPage;
            device.Bridge("invokeAction", LoadComplete);

            device.Tap("Save");
            // Save clicks the form's own save button through jQuery and shows the indicator until
            // a Post reply comes.
            Assert.Equal("$('.btnSave').trigger('click');", device.WebView.Scripts.Last());
            Assert.True(HybridWebViewPage.ActivityIndicator.IsVisible);
            // Each Post status takes its own path: "invalid" hides the indicator and stays on the
            // page, and "failed" shows an alert whose message is the value field.
            device.Bridge("invokeAction", "{\"type\":\"Post\",\"status\":\"invalid\"}");
            Assert.False(HybridWebViewPage.ActivityIndicator.IsVisible);
            Assert.Same(page, device.ShownPage);

            device.Tap("Save");
            device.Bridge("invokeAction", "{\"type\":\"Post\",\"status\":\"failed\",\"value\":\"Name is required\"}");
            Assert.Equal(("Oops. Something went wrong!", "Name is required", "Close"), (device.Alert.Title, device.Alert.Message, device.Alert.Cancel));
            // The alert must be dismissed before the next Save can run.
            device.Answer("Close");

            device.Tap("Save");
            // "success" leaves the form and returns to the home page.
            device.Bridge("invokeAction", "{\"type\":\"Post\",\"status\":\"success\"}");
            Assert.IsType<PageWithNav>(device.ShownPage);
        }

        [Fact]
        public void MalformedMessagesAreLoggedAndQuotedOnesUnwrapped()
        {
            var device = OpenForm();
            var page = device.ShownPage;

            // Neither the non-JSON text nor the Post without a status moves away from the form.
            // Afterwards the indicator, which was visible since the form opened, is hidden.
            device.Bridge("invokeAction", "not json");
            device.Bridge("invokeAction", "{\"type\":\"Post\"}");
            Assert.Same(page, device.ShownPage);
            Assert.False(HybridWebViewPage.ActivityIndicator.IsVisible);

            // A JSON string literal that wraps the message is unwrapped once and then handled as
            // LoadComplete.
            device.Bridge("invokeAction", "\"{\\\"type\\\":\\\"LoadComplete\\\"}\"");
            Assert.True(HybridWebViewPage.PartialWebView.IsVisible);
        }

        [Fact]
        public void HttpErrorAsksRetryOrGoBack()
        {
            var device = OpenForm();
            device.Bridge("invokeAction", LoadComplete);

            // An HTTP 500 hides the partial web view and raises an alert offering Retry or Go
            // Back.
            device.Http(500);
            Assert.False(HybridWebViewPage.PartialWebView.IsVisible);
            Assert.Equal(("Retry", "Go Back"), (device.Alert.Accept, device.Alert.Cancel));
            // The old headers object is kept so the test can show that Retry builds a new one.
            var headers = device.WebView.Headers;
            // Retry reloads the base URL with a new headers object and shows the indicator again.
            device.Answer("Retry");
            Assert.NotSame(headers, device.WebView.Headers);
            Assert.Equal(Settings.BaseUrl, device.WebView.Url);
            Assert.True(HybridWebViewPage.ActivityIndicator.IsVisible);

            // An error sent through invokeError also raises the alert, and answering Go Back
            // returns to the home page.
            device.Bridge("invokeError", "offline");
            device.Answer("Go Back");
            Assert.IsType<PageWithNav>(device.ShownPage);
        }

        [Fact]
        public void RendererKeepsItsControlForANewElementAndSendsHttpErrorsToItsOwn()
        {
            Start();
            var errors = new List<string>();
            var first = new HybridWebView { Uri = Settings.BaseUrl };
            var second = new HybridWebView { Uri = Settings.BaseUrl };
            first.RegisterError(data => errors.Add("first " + data));
            second.RegisterError(data => errors.Add("second " + data));
            var reused = new HybridWebViewRenderer();
            // The reused renderer first gets a throwaway element and then `first`. Its control
            // must stay undisposed and keep its bridge.
            reused.SetElement(new HybridWebView { Uri = Settings.BaseUrl });
            reused.SetElement(first);
            new HybridWebViewRenderer().SetElement(second);

            Assert.False(reused.Control.IsDisposed);
            Assert.IsType<JSBridge>(reused.Control.JavascriptInterfaces["jsBridge"]);
            // A 404 on the reused control must reach only first's error callback, leaving exactly
            // "first 404" and nothing from second.
            reused.Control.Client.OnReceivedHttpError(reused.Control, null, new WebResourceResponse(404));
            Assert.Equal(new[] { "first 404" }, errors);
        }
    }
}
