/*
 * Links a Xamarin.Forms view to the platform's web page in two directions. From page to app, the
 * renderer calls InvokeAction, InvokeStart, InvokeError or InvokeFinish, each of which runs the
 * one callback registered for that slot. From app to page, Eval and Reload raise events that the
 * renderer subscribes to. Uri is a bindable property giving the address to load.
 */
using System;
using Xamarin.Forms;

namespace ZalsaRia.CustomControls
{
    /// <summary>
    /// Carries the script text that Eval passes to EvaluateJS subscribers.
    /// </summary>
    public class StringEventArgs : EventArgs
    {
        public string Data { get; set; }
    }

    /// <summary>
    /// A web view whose page talks back through the platform's JavaScript bridge: the renderer
    /// calls the Invoke methods, and the page's registered actions handle them.
    /// </summary>
    public class HybridWebView : View
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(HybridWebView), default(string));

        private Action<string> action;
        private Action<string> start;
        private Action<string> error;
        private Action<string> finish;

        public event EventHandler<StringEventArgs> EvaluateJS;
        public event EventHandler ReloadView;
        public event EventHandler ClearView;

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        /// <summary>
        /// Each Register method replaces any earlier callback in its slot, so only the last one
        /// registered is called.
        /// </summary>
        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void RegisterStart(Action<string> callback)
        {
            start = callback;
        }

        public void RegisterError(Action<string> callback)
        {
            error = callback;
        }

        public void RegisterFinish(Action<string> callback)
        {
            finish = callback;
        }

        /// <summary>
        /// After this, every Invoke method does nothing until a callback is registered again.
        /// </summary>
        public void Cleanup()
        {
            action = null;
            start = null;
            error = null;
            finish = null;
        }

        public void InvokeAction(string data)
        {
            Invoke(action, data);
        }

        public void InvokeStart(string data)
        {
            Invoke(start, data);
        }

        public void InvokeError(string data)
        {
            Invoke(error, data);
        }

        public void InvokeFinish(string data)
        {
            Invoke(finish, data);
        }

        private static void Invoke(Action<string> callback, string data)
        {
            // A null payload is dropped as well, so a callback never receives null. For example,
            // InvokeAction(null) does nothing even when an action is registered.
            if (callback == null || data == null)
            {
                return;
            }

            callback(data);
        }

        public void Eval(string script)
        {
            // With no subscriber, the script is silently dropped.
            EvaluateJS?.Invoke(this, new StringEventArgs { Data = script });
        }

        public void Reload()
        {
            ReloadView?.Invoke(this, EventArgs.Empty);
        }
    }
}
