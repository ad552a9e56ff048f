// Stand-in for an Android device (no Android workload here): it launches the app's MainLauncher
// activity, runs the work queued for its main thread, makes the renderers of the shown page's
// elements and prints its screen. Its device loop reads lines: tap TEXT, bridge NAME [DATA],
// http STATUS, answer TEXT.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Webkit;
using Java.Interop;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using WebView = Android.Webkit.WebView;

namespace Android
{
    public class Emulator : IPlatformServices, ISystemResourcesProvider
    {
        public static Emulator Current { get; private set; }

        const string Usage = "Type one of: tap TEXT, bridge NAME [DATA], http STATUS, answer TEXT";

        readonly Queue<Action> mainThread = new Queue<Action>();
        readonly Dictionary<Element, IVisualElementRenderer> renderers = new Dictionary<Element, IVisualElementRenderer>();
        readonly Dictionary<WebView, int> scriptsPrinted = new Dictionary<WebView, int>();

        public ContentResolver ContentResolver { get; } = new ContentResolver();
        /// <summary>
        /// A fixed screen, where a real device reports its own metrics.
        /// </summary>
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { WidthPixels = 1080, Density = 2.625f };
        public FormsAppCompatActivity Activity { get; private set; }
        public AlertArguments Alert { get; internal set; }

        public Emulator()
        {
            Current = this;
            // This is a new random id on each launch, where a device keeps its android_id across
            // launches.
            ContentResolver.SecureSettings[Provider.Settings.Secure.AndroidId] = Guid.NewGuid().ToString("N").Substring(0, 16);
        }

        public Page ShownPage
        {
            get
            {
                var page = Activity.Application.MainPage;
                return page is NavigationPage navigationPage ? navigationPage.CurrentPage : page;
            }
        }

        public WebView WebView
        {
            get
            {
                return Tree(ShownPage, true).Select(e => renderers[e.Element]?.View).OfType<WebView>().FirstOrDefault()
                    ?? throw new ArgumentException("No web view is on the shown page");
            }
        }

        public void Launch(Assembly app)
        {
            var activityType = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity = (FormsAppCompatActivity)Activator.CreateInstance(activityType);
            Activity.ContentResolver = ContentResolver;
            Activity.Resources = new Resources { DisplayMetrics = DisplayMetrics };
            Activity.Create(null);
            Step();
        }

        /// <summary>
        /// Runs the main thread's queued work and renders the shown page, until no work is left.
        /// Work that throws ends the app, as on a device.
        /// </summary>
        public void Step()
        {
            // Queued main-thread work runs only while Step is being called; on a device, the main
            // looper runs posted work on its own.
            while (true)
            {
                Action work;
                lock (mainThread)
                {
                    work = mainThread.Count > 0 ? mainThread.Dequeue() : null;
                }
                if (work != null)
                {
                    work();
                    continue;
                }
                var page = ShownPage;
                page.IsPlatformEnabled = true;
                foreach (var (element, _) in Tree(page, true).Where(e => !renderers.ContainsKey(e.Element)).ToList())
                {
                    var renderer = Registrar.Registered.GetHandlerForObject<IRegisterable>(element) as IVisualElementRenderer;
                    renderers[element] = renderer;
                    renderer?.SetElement((VisualElement)element);
                }
                lock (mainThread)
                {
                    if (mainThread.Count == 0)
                    {
                        return;
                    }
                }
            }
        }

        public void Tap(string text)
        {
            var item = ShownPage.ToolbarItems.FirstOrDefault(i => i.Text == text);
            var button = Tree(ShownPage, true).Where(e => e.Shown).Select(e => e.Element).OfType<Button>().FirstOrDefault(b => b.Text == text);
            if (item != null)
            {
                ((IMenuItemController)item).Activate();
            }
            else if (button != null)
            {
                ((IButtonController)button).SendClicked();
            }
            else
            {
                throw new ArgumentException("No button or toolbar item shows " + text);
            }
            Step();
        }

        /// <summary>
        /// The loaded page's script calls jsBridge.NAME, with DATA when the method takes it.
        /// </summary>
        public void Bridge(string name, string data)
        {
            var bridge = WebView.JavascriptInterfaces["jsBridge"];
            var method = bridge.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttribute<ExportAttribute>()?.Name == name)
                ?? throw new ArgumentException("jsBridge has no " + name);
            method.Invoke(bridge, method.GetParameters().Length == 0 ? null : new object[] { data });
            Step();
        }

        /// <summary>
        /// The form's server answers the web view with an HTTP error status.
        /// </summary>
        public void Http(int status)
        {
            WebView.Client.OnReceivedHttpError(WebView, null, new WebResourceResponse(status));
            Step();
        }

        public void Answer(string text)
        {
            var alert = Alert;
            if (alert == null || (text != alert.Accept && text != alert.Cancel))
            {
                throw new ArgumentException("No alert button shows " + text);
            }
            Alert = null;
            alert.SetResult(text == alert.Accept);
            Step();
        }

        public string Screen()
        {
            var page = ShownPage;
            var screen = new StringBuilder();
            screen.AppendLine("== " + (page.Title ?? page.GetType().Name) + string.Concat(page.ToolbarItems.Select(i => "  <" + i.Text + ">")));
            foreach (var (element, shown) in Tree(page, true))
            {
                if (renderers.TryGetValue(element, out var renderer) && renderer?.View is WebView webView)
                {
                    screen.AppendLine("  web view" + (shown ? "" : " (hidden)") + ": " + webView.Url + " " + string.Join(", ", webView.Headers.Select(h => h.Key + ": " + h.Value)));
                    scriptsPrinted.TryGetValue(webView, out var printed);
                    foreach (var script in webView.Scripts.Skip(printed))
                    {
                        screen.AppendLine("    ran " + script);
                    }
                    scriptsPrinted[webView] = webView.Scripts.Count;
                }
                if (!shown)
                {
                    continue;
                }
                if (element is Button button)
                {
                    screen.AppendLine("  [" + button.Text + "]");
                }
                else if (element is ActivityIndicator indicator && indicator.IsRunning)
                {
                    screen.AppendLine("  (loading)");
                }
                else if (element is SfNavigationDrawer drawer && drawer.IsOpen)
                {
                    screen.AppendLine("  (drawer open)");
                }
                else if (element is SfPicker picker && picker.IsOpen)
                {
                    screen.AppendLine("  picker " + picker.HeaderText);
                    var headers = ((IEnumerable)picker.ColumnHeaderText).Cast<object>().ToList();
                    var columns = ((IEnumerable)picker.ItemsSource).Cast<IEnumerable>().ToList();
                    for (int i = 0; i < columns.Count; i++)
                    {
                        screen.AppendLine("    " + headers[i] + ": " + string.Join(" ", columns[i].Cast<object>()));
                    }
                    screen.AppendLine("    selected: " + string.Join(" ", ((IEnumerable)picker.SelectedItem).Cast<object>()));
                }
            }
            if (Alert != null)
            {
                screen.AppendLine("!! " + Alert.Title + " " + Alert.Message + (Alert.Accept == null ? "" : "  [" + Alert.Accept + "]") + "  [" + Alert.Cancel + "]");
            }
            return screen.ToString();
        }

        /// <summary>
        /// The device loop: reads a line a step and prints the screen after it.
        /// </summary>
        public void Run(TextReader input, TextWriter output)
        {
            output.Write(Screen());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                var words = line.Trim().Split(new[] { ' ' }, 2);
                var argument = words.Length > 1 ? words[1] : null;
                try
                {
                    if (argument == null)
                    {
                        throw new ArgumentException(Usage);
                    }
                    switch (words[0])
                    {
                        case "tap": Tap(argument); break;
                        case "bridge": var call = argument.Split(new[] { ' ' }, 2); Bridge(call[0], call.Length > 1 ? call[1] : null); break;
                        case "http": Http(int.Parse(argument)); break;
                        case "answer": Answer(argument); break;
                        default: throw new ArgumentException(Usage);
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException)
                {
                    output.WriteLine(e.Message);
                }
                output.Write(Screen());
            }
        }

        /// <summary>
        /// Each element under the given one, with whether it shows; a drawer holds its content view.
        /// </summary>
        static IEnumerable<(Element Element, bool Shown)> Tree(Element element, bool shown)
        {
            shown = shown && (!(element is VisualElement visual) || visual.IsVisible);
            yield return (element, shown);
            var children = element is SfNavigationDrawer drawer ? new Element[] { drawer.ContentView } : element.LogicalChildren.ToArray();
            foreach (var child in children.Where(c => c != null))
            {
                foreach (var item in Tree(child, shown))
                {
                    yield return item;
                }
            }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            lock (mainThread)
            {
                mainThread.Enqueue(action);
            }
        }

        /// <summary>
        /// This is false on every thread, where Xamarin.Forms on Android compares the calling
        /// thread's looper with the main looper.
        /// </summary>
        public bool IsInvokeRequired => false;
        /// <summary>
        /// Always Light, where Android follows the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        /// <summary>
        /// This gives 14 for every NamedSize, where Android gives sizes such as Micro and Large
        /// their own values.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// Every view measures as zero size, where Android measures the native view through its
        /// renderer.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        /// <summary>
        /// Timers, animation tickers, hashing, streams, storage, opening links and quitting all
        /// throw here, where the Android platform services provide each of them.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
    }
}
