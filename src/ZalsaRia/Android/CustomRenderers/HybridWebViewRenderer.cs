using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Webkit;
using System.Threading.Tasks;
using ZalsaRia.CustomControls;
using ZalsaRia.Android.Helpers;
using System.Threading;
using WebView = Android.Webkit.WebView;

[assembly: ExportRenderer(typeof(HybridWebView), typeof(ZalsaRia.Android.CustomRenderers.HybridWebViewRenderer))]
namespace ZalsaRia.Android.CustomRenderers
{
    class CustomWebViewClient : WebViewClient
    {
        private Action<string> action;
        private Action<string> error;

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public  void RegisterError(Action<string> callback)
        {
            error = callback;
        }

        public void InvokeAction(string data)
        {
            if (action == null || data == null)
            {
                return;
            }

            action(data);
        }

        public void InvokeError(string data)
        {
            if (error == null || data == null)
            {
                return;
            }

            error(data);
        }

        public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
        {
            base.OnReceivedHttpError(view, request, errorResponse);
            InvokeError(errorResponse.StatusCode.ToString());
        }
    }

    public class HybridWebViewRenderer : ViewRenderer<HybridWebView, WebView>
    {
        CustomWebViewClient webViewClient;

        protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
        {

            base.OnElementChanged(e);

            if (Control == null)
            {
                SetControl();
            }

            if (e.OldElement != null)
            {
                CurrentWebView = null;
                Control.RemoveJavascriptInterface("jsBridge");
                e.OldElement.Cleanup();
                if (e.NewElement == null)
                {
                    Control.Dispose();
                }
            }
            if (e.NewElement != null)
            {
                CurrentWebView = Element;
                Control.AddJavascriptInterface(new JSBridge(this), "jsBridge");
                var baseUrl = new System.Uri(new System.Uri(Element.Uri).GetComponents(System.UriComponents.HttpRequestUrl, System.UriFormat.UriEscaped));

                var headers = new System.Collections.Generic.Dictionary<string, string>();
                headers.Add("Authorization", "Bearer " + HelperClasses.Settings.AccessToken);

                Control.LoadUrl(baseUrl.AbsoluteUri, headers);

                var hybridWebView = e.NewElement;
                hybridWebView.EvaluateJS += EvaluateJS;
                hybridWebView.ReloadView += ReloadView;
                hybridWebView.ClearView += ClearView;

                Device.BeginInvokeOnMainThread(() =>
                {
                    InjectJS(JavaScriptFunction);
                });
            }
        }

        private void HandleLoadFinished(string data)
        {
            InjectJS(JavaScriptFunction);
        }

        private void HandleError(string data)
        {
            CurrentWebView?.InvokeError(data);
        }

        private void InjectJS(string script)
        {
            if (Control != null)
            {
                Control.LoadUrl(string.Format("javascript: {0}", script));
                Control.EvaluateJavascript(script, new JavascriptResult(r => { }));
            }
        }

        async void EvaluateJS(object sender, StringEventArgs data)
        {

            ManualResetEvent reset = new ManualResetEvent(false);
            string response = string.Empty;

            Device.BeginInvokeOnMainThread(() =>
            {
                if (Control != null)
                {
                    Control.EvaluateJavascript(data.Data, new JavascriptResult((string r) => {
                        response = r;
                        reset.Set();
                    }));
                }
                else
                {
                    reset.Set();
                }
            });
            await Task.Run(() => reset.WaitOne());
            System.Console.WriteLine(response);
        }


        void SetControl()
        {
            var webView = new WebView(Forms.Context);
            webViewClient = new CustomWebViewClient();
            webViewClient.RegisterError((_data) => HandleError(_data));

            webView.SetWebViewClient(webViewClient);
            webView.SetWebChromeClient(new WebChromeClient());
            webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
#if DEBUG
            WebView.SetWebContentsDebuggingEnabled(true);
#endif
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            webView.Settings.SetAppCacheEnabled(false);
            webView.Settings.CacheMode = global::Android.Webkit.CacheModes.NoCache;
            SetNativeControl(webView);
        }
        private void ReloadView(object sender, EventArgs data)
        {
            if (Control == null)
            {
                SetControl();
            }
            var baseUrl = new System.Uri(new System.Uri(Element.Uri).GetComponents(System.UriComponents.HttpRequestUrl, System.UriFormat.UriEscaped));

            var headers = new System.Collections.Generic.Dictionary<string, string>();
            headers.Add("Authorization", "Bearer " + HelperClasses.Settings.AccessToken);

            Control.LoadUrl(baseUrl.AbsoluteUri, headers);
        }

        private void ClearView(object sender, EventArgs data)
        {
            Control.LoadUrl("about:blank");
        }

        public void SetBearerToken()
        {
            if (Control != null && IsElementOrigin(Control.Url))
            {
                string bearerTokenScript = string.Format("var bearerToken = '{0}';", HelperClasses.Settings.AccessToken);
                Control.LoadUrl(string.Format("javascript: {0}", bearerTokenScript));
            }
        }

        private bool IsElementOrigin(string url)
        {
            if (string.IsNullOrEmpty(url) || Element == null || string.IsNullOrEmpty(Element.Uri))
            {
                return false;
            }
            if (!System.Uri.TryCreate(url, System.UriKind.Absolute, out System.Uri current) ||
                !System.Uri.TryCreate(Element.Uri, System.UriKind.Absolute, out System.Uri expected))
            {
                return false;
            }
            return string.Equals(current.GetLeftPart(System.UriPartial.Authority), expected.GetLeftPart(System.UriPartial.Authority), StringComparison.OrdinalIgnoreCase);
        }

        public class JavascriptResult : Java.Lang.Object, IValueCallback
        {
            private Action<string> _callback;

            public JavascriptResult(Action<string> callback)
            {
                _callback = callback;
            }

            public void OnReceiveValue(Java.Lang.Object result)
            {
                _callback?.Invoke(Convert.ToString(result));
            }
        }

        private void InjectJavaScriptFunction()
        {
            InjectJS(JavaScriptFunction);
        }

        private HybridWebView CurrentWebView;

        private static string JavaScriptFunction = $"function invokeCSharpAction(data){{jsBridge.invokeAction(data);}}; var bearerToken = '{HelperClasses.Settings.AccessToken}';";

    }
}
