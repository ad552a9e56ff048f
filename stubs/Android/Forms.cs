// Stand-in for Xamarin.Forms.Platform.Android (no Android workload here): Forms.Init, the
// ExportRenderer attribute, the activity that loads the app and the base of view renderers, with
// the members that the app's Android head calls. Emulator plays the device behind them.
using System;
using System.Linq;
using System.Reflection;
using Android;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        /// <summary>
        /// Joins Forms to the device: its main thread and services, the renderers that the
        /// activity's assembly exports, and its alerts.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            var device = Emulator.Current;
            Device.PlatformServices = device;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(device);
            Registrar.RegisterRenderers(activity.GetType().Assembly.GetCustomAttributes<ExportRendererAttribute>().ToArray());
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, alert) => device.Alert = alert);
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        internal Application Application { get; private set; }

        /// <summary>
        /// In this stub the application is only stored; in Xamarin.Forms, LoadApplication also sets
        /// up the application and shows its main page on the activity.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Application = application;
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    internal interface IVisualElementRenderer
    {
        object View { get; }
        void SetElement(VisualElement element);
    }

    public abstract class ViewRenderer<TView, TNativeView> : IRegisterable, IVisualElementRenderer where TView : View where TNativeView : class
    {
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        object IVisualElementRenderer.View => Control;

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            SetElement((TView)element);
        }

        public void SetElement(TView element)
        {
            var oldElement = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        /// <summary>
        /// In this stub the control is only stored in Control; in Xamarin.Forms, SetNativeControl
        /// also adds the control to the renderer's Android view.
        /// </summary>
        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }
    }
}
