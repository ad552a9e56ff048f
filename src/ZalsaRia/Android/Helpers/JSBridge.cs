/*
 * Exposes methods to page JavaScript in the Android web view under their exported names and
 * forwards each call to the renderer's HybridWebView element. The renderer is reached through a
 * weak reference, and each call does nothing once the renderer is collected or has no element.
 * Only setBearerToken switches to the main thread before acting.
 */
using System;

using Android.Webkit;
using ZalsaRia.Android.CustomRenderers;
using Java.Interop;
using Java.Lang;
using Xamarin.Forms;

namespace ZalsaRia.Android.Helpers
{
    public class JSBridge : Java.Lang.Object
    {
        /// <summary>
        /// Held weakly so the bridge does not keep the renderer alive; TryGetTarget fails once the
        /// renderer is collected.
        /// </summary>
        readonly WeakReference<HybridWebViewRenderer> hybridWebViewRenderer;

        public JSBridge(HybridWebViewRenderer hybridRenderer)
        {
            hybridWebViewRenderer = new WeakReference<HybridWebViewRenderer>(hybridRenderer);
        }

        /// <summary>
        /// This export name is the one that the renderer's injected invokeCSharpAction function
        /// calls as jsBridge.invokeAction.
        /// </summary>
        [JavascriptInterface]
        [Export("invokeAction")]
        public void InvokeAction(string data)
        {
            HybridWebViewRenderer hybridRenderer;
            if (hybridWebViewRenderer != null && hybridWebViewRenderer.TryGetTarget(out hybridRenderer) && hybridRenderer != null && hybridRenderer.Element != null)
            {
                hybridRenderer.Element.InvokeAction(data);
            }
        }

        [Export("invokeStart")]
        [JavascriptInterface]
        public void InvokeStart(string data)
        {
            HybridWebViewRenderer hybridRenderer;
            if (hybridWebViewRenderer != null && hybridWebViewRenderer.TryGetTarget(out hybridRenderer) && hybridRenderer.Element != null)
            {
                hybridRenderer.Element.InvokeStart(data);
            }
        }

        [JavascriptInterface]
        [Export("invokeError")]
        public void InvokeError(string data)
        {
            HybridWebViewRenderer hybridRenderer;
            if (hybridWebViewRenderer != null && hybridWebViewRenderer.TryGetTarget(out hybridRenderer) && hybridRenderer.Element != null)
            {
                hybridRenderer.Element.InvokeError(data);
            }
        }
        [Export("setBearerToken")]
        [JavascriptInterface]
        public void setBearerToken()
        {
            HybridWebViewRenderer hybridRenderer;
            if (hybridWebViewRenderer != null && hybridWebViewRenderer.TryGetTarget(out hybridRenderer))
            {
                // Bridge calls arrive off the UI thread, and SetBearerToken reads and loads on the
                // native web view.
                Device.BeginInvokeOnMainThread(() => {
                    hybridRenderer.SetBearerToken();
                });
            }
        }
        [Export("invokeFinish")]
        [JavascriptInterface]
        public void InvokeFinish(string data)
        {
            HybridWebViewRenderer hybridRenderer;
            if (hybridWebViewRenderer != null && hybridWebViewRenderer.TryGetTarget(out hybridRenderer) && hybridRenderer.Element != null)
            {
                hybridRenderer.Element.InvokeFinish(data);
            }
        }
    }
}
