// Stand-in for Mono.Android's Android.Webkit (no Android workload here). The WebView runs no
// script: it keeps its URL, the headers it was given, the scripts it was asked to run and its
// JavaScript interfaces, and answers EvaluateJavascript with a null result.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Webkit
{
    public enum CacheModes
    {
        Default = -1,
        NoCache = 2
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class JavascriptInterfaceAttribute : Attribute
    {
    }

    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public interface IWebResourceRequest
    {
    }

    public class WebResourceResponse : Java.Lang.Object
    {
        public WebResourceResponse(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        /// <summary>
        /// Android's WebViewClient leaves this method empty; this one prints the status and URL.
        /// </summary>
        public virtual void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
        {
            Console.WriteLine("WebView: HTTP " + errorResponse.StatusCode + " for " + view.Url);
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
    }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool AppCacheEnabled { get; private set; }
        public CacheModes CacheMode { get; set; }

        public void SetAppCacheEnabled(bool enabled)
        {
            AppCacheEnabled = enabled;
        }
    }

    public class WebView : Java.Lang.Object
    {
        public static bool ContentsDebuggingEnabled { get; private set; }

        public WebView(Context context)
        {
        }

        public string Url { get; private set; }
        public IDictionary<string, string> Headers { get; private set; }
        public List<string> Scripts { get; } = new List<string>();
        public Dictionary<string, Java.Lang.Object> JavascriptInterfaces { get; } = new Dictionary<string, Java.Lang.Object>();
        public WebViewClient Client { get; private set; }
        public WebChromeClient ChromeClient { get; private set; }
        public WebSettings Settings { get; } = new WebSettings();

        public static void SetWebContentsDebuggingEnabled(bool enabled)
        {
            ContentsDebuggingEnabled = enabled;
        }

        public void SetWebViewClient(WebViewClient client)
        {
            Client = client;
        }

        public void SetWebChromeClient(WebChromeClient client)
        {
            ChromeClient = client;
        }

        public void AddJavascriptInterface(Java.Lang.Object obj, string name)
        {
            JavascriptInterfaces[name] = obj;
        }

        public void RemoveJavascriptInterface(string name)
        {
            JavascriptInterfaces.Remove(name);
        }

        public void LoadUrl(string url)
        {
            LoadUrl(url, new Dictionary<string, string>());
        }

        /// <summary>
        /// A javascript: URL runs its script in the page that is loaded; any other URL loads.
        /// </summary>
        public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders)
        {
            if (url.StartsWith("javascript:"))
            {
                Scripts.Add(url);
                return;
            }
            Console.WriteLine("WebView: loading " + url);
            Url = url;
            Headers = additionalHttpHeaders;
        }

        /// <summary>
        /// Android runs the script in the page and calls back later on the main thread with a JSON
        /// result; here the callback runs at once.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            Scripts.Add(script);
            resultCallback?.OnReceiveValue(null);
        }
    }
}
