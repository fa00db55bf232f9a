// Stands in for Xamarin.Forms.Platform.Android (FormsAppCompatActivity, Forms.Init, Forms.SetFlags).
// There are no native views: Forms.Init gives Xamarin.Forms a headless platform (HeadlessPlatform)
// with a main-thread queue, timers on a virtual clock, pages made platform-enabled when shown,
// and alerts and action sheets kept for the user (the device program) to answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

        // The thread that starts the activity is its main thread.
        public static void Init(Context activity, Bundle bundle)
        {
            Platform.Android.HeadlessPlatform.Init();
            if (IsInitialized)
                return;
            IsInitialized = true;
            Device.PlatformServices = new Platform.Android.HeadlessPlatformServices();
            Device.Info = new Platform.Android.HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new Platform.Android.HeadlessSystemResources());
            // Dialogs open on the main thread, whichever thread asked for them.
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, args) => Device.BeginInvokeOnMainThread(() => Platform.Android.HeadlessPlatform.Dialogs.Add(new Platform.Android.Dialog(args))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Forms), Page.ActionSheetSignalName, (page, args) => Device.BeginInvokeOnMainThread(() => Platform.Android.HeadlessPlatform.Dialogs.Add(new Platform.Android.Dialog(args))));
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application application;
        bool started;

        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application);
            this.application = application;
            HeadlessPlatform.Load(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (started)
                application?.SendResume();
            else
                application?.SendStart();
            started = true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            application?.SendSleep();
        }

        // Xamarin.Forms first offers the back button to the shown page (which pops navigation or a
        // modal page); the activity handles it only when the page does not.
        public override void OnBackPressed()
        {
            if (!HeadlessPlatform.SendBackButtonPressed())
                base.OnBackPressed();
        }
    }

    // An alert (DisplayAlert) or action sheet (DisplayActionSheet) on the screen.
    public class Dialog
    {
        readonly AlertArguments alert;
        readonly ActionSheetArguments sheet;

        internal Dialog(AlertArguments alert) => this.alert = alert;
        internal Dialog(ActionSheetArguments sheet) => this.sheet = sheet;

        public string Title => alert?.Title ?? sheet.Title;
        public string Message => alert?.Message;

        public IReadOnlyList<string> Buttons => (alert != null
            ? new[] { alert.Cancel, alert.Accept }
            : sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel })).Where(b => b != null).ToList();

        // A null button dismisses it, as the back button does.
        public void Answer(string button)
        {
            HeadlessPlatform.Dialogs.Remove(this);
            if (alert != null)
                alert.SetResult(button != null && button == alert.Accept);
            else
                sheet.SetResult(button ?? sheet.Cancel);
        }
    }

    public static class HeadlessPlatform
    {
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly AutoResetEvent posted = new AutoResetEvent(false);
        static readonly List<Timer> timers = new List<Timer>();
        static int mainThreadId;
        static int running;
        static Page shownRoot;

        class Timer
        {
            public TimeSpan Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
        }

        class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => BeginInvokeOnMainThread(() => d(state));
            public override void OperationStarted() => Interlocked.Increment(ref running);
            public override void OperationCompleted() => Interlocked.Decrement(ref running);
        }

        // The screen size in Xamarin.Forms units.
        public static readonly Rectangle Screen = new Rectangle(0, 0, 360, 640);

        // How long the queue must stay empty before RunPending returns, and how long when an async
        // event handler is still running (it may be waiting on the server) and no dialog is open.
        static readonly TimeSpan QuietTime = TimeSpan.FromMilliseconds(100);
        static readonly TimeSpan BusyTime = TimeSpan.FromSeconds(1);

        // The virtual clock that Device.StartTimer runs on.
        public static TimeSpan Now { get; private set; }

        // The running activity; null once it has finished (the app is closed).
        public static Activity Activity { get; private set; }
        public static bool IsClosed => Activity == null;

        public static List<Dialog> Dialogs { get; } = new List<Dialog>();
        public static List<Notification> Notifications { get; } = new List<Notification>();
        // What the platform did outside the app: "open URI ...".
        public static List<string> Events { get; } = new List<string>();

        // The shown page: the top application modal page or MainPage, down to the page on screen.
        public static Page CurrentPage { get; private set; }

        internal static void Init()
        {
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
        }

        internal static bool IsMainThread => Thread.CurrentThread.ManagedThreadId == mainThreadId;

        internal static void BeginInvokeOnMainThread(Action action)
        {
            lock (queue)
                queue.Enqueue(action);
            posted.Set();
        }

        // Starts the intent's activity as Android does; an activity already running is finished
        // first (the app's intents clear the top).
        public static Activity Start(Intent intent)
        {
            Activity?.Finish();
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            Activity = activity;
            activity.PerformLaunch();
            RunPending();
            return activity;
        }

        // The user opens a posted notification.
        public static void Open(Notification notification)
        {
            if (notification.AutoCancel)
                Notifications.Remove(notification);
            notification.ContentIntent?.Send();
            RunPending();
        }

        // The Android back button: it dismisses an open dialog, otherwise the activity handles it.
        public static void Back()
        {
            if (Dialogs.Count > 0)
                Dialogs.Last().Answer(null);
            else
                Activity?.OnBackPressed();
            RunPending();
        }

        internal static void Finished(Activity activity)
        {
            if (Activity != activity)
                return;
            shownRoot?.SendDisappearing();
            Activity = null;
            CurrentPage = null;
            shownRoot = null;
            Dialogs.Clear();
            // The closed app's process ends, and its timers with it.
            lock (timers)
                timers.Clear();
        }

        // As the activity's content, MainPage and the pages it shows are made at once; they appear
        // later, once the activity has started.
        internal static void Load(Application app)
        {
            foreach (var page in app.MainPage == null ? Enumerable.Empty<Page>() : Shown(app.MainPage))
                page.IsPlatformEnabled = true;
        }

        internal static bool SendBackButtonPressed()
        {
            var app = Application.Current;
            var modals = app?.NavigationProxy.ModalStack;
            var root = modals?.Count > 0 ? modals.Last() : app?.MainPage;
            return root != null && root.SendBackButtonPressed();
        }

        // Runs what the app queued for the main thread until the queue stays empty.
        public static void RunPending() => RunPending(true);

        static void RunPending(bool waitForBusy)
        {
            while (true)
            {
                Action action = null;
                lock (queue)
                    if (queue.Count > 0)
                        action = queue.Dequeue();
                if (action != null)
                {
                    action();
                    continue;
                }
                if (ShowPages())
                    continue;
                var quiet = waitForBusy && running > 0 && Dialogs.Count == 0 ? BusyTime : QuietTime;
                if (!posted.WaitOne(quiet))
                    return;
            }
        }

        // Lets time pass: the timers that fall due run in order, each after what the last one queued
        // (without waiting on the async handlers still running: the next command's RunPending does).
        public static void Advance(TimeSpan time)
        {
            var end = Now + time;
            while (true)
            {
                RunPending(false);
                Timer timer;
                lock (timers)
                {
                    timer = timers.Where(t => t.Due <= end).OrderBy(t => t.Due).FirstOrDefault();
                    if (timer == null)
                        break;
                    timers.Remove(timer);
                }
                Now = timer.Due;
                if (timer.Callback())
                    StartTimer(timer.Interval, timer.Callback);
            }
            Now = end;
        }

        internal static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (timers)
                timers.Add(new Timer { Due = Now + interval, Interval = interval, Callback = callback });
        }

        // Puts the app's pages on the screen: the shown ones become platform-enabled (which
        // releases the alerts queued on them), get laid out, and the top one appears. True when
        // something changed.
        static bool ShowPages()
        {
            var app = Activity == null ? null : Application.Current;
            if (app?.MainPage == null)
                return false;
            var changed = false;
            var modals = app.NavigationProxy.ModalStack;
            var root = modals.Count > 0 ? modals.Last() : app.MainPage;
            foreach (var page in Shown(app.MainPage).Concat(modals.SelectMany(Shown)))
            {
                if (!page.IsPlatformEnabled)
                {
                    page.IsPlatformEnabled = true;
                    changed = true;
                    foreach (IScrollViewController scroll in page.Descendants().OfType<ScrollView>())
                        scroll.ScrollToRequested += ScrollTo;
                }
                if (page.Bounds.Width <= 0)
                    page.Layout(Screen);
            }
            if (root != shownRoot)
            {
                shownRoot?.SendDisappearing();
                shownRoot = root;
                root.SendAppearing();
                changed = true;
            }
            CurrentPage = Shown(root).Last();
            return changed;
        }

        // As a scroll view's renderer does: the requested scroll lands at once and ScrollToAsync ends.
        static void ScrollTo(object sender, ScrollToRequestedEventArgs e)
        {
            var scroll = (IScrollViewController)sender;
            var to = e.Mode == ScrollToMode.Element ? scroll.GetScrollPositionForElement((VisualElement)e.Element, e.Position) : new Point(e.ScrollX, e.ScrollY);
            scroll.SetScrolledPosition(to.X, to.Y);
            scroll.SendScrollFinished();
        }

        // A page and the pages it shows, down to the one on screen.
        static IEnumerable<Page> Shown(Page page)
        {
            yield return page;
            IEnumerable<Page> children;
            switch (page)
            {
                case Shell shell:
                    var section = shell.CurrentItem?.CurrentItem;
                    if (section?.CurrentItem == null)
                        yield break;
                    var content = ((IShellContentController)section.CurrentItem).GetOrCreateContent();
                    children = new[] { content }.Concat(section.Stack.Skip(1)).Concat(section.Navigation.ModalStack);
                    break;
                case NavigationPage navigation:
                    children = navigation.Navigation.NavigationStack;
                    break;
                case FlyoutPage flyout:
                    children = new[] { flyout.Detail };
                    break;
                case IPageContainer<Page> container:
                    children = new[] { container.CurrentPage };
                    break;
                default:
                    yield break;
            }
            foreach (var child in children.Where(c => c != null))
                foreach (var shown in Shown(child))
                    yield return shown;
        }
    }

    class HeadlessPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !HeadlessPlatform.IsMainThread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => HeadlessPlatform.BeginInvokeOnMainThread(action);
        public Ticker CreateTicker() => new HeadlessTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        // Android's sizes in scaled pixels.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => new HeadlessStorage();

        public void OpenUriAction(Uri uri) => HeadlessPlatform.Events.Add("open URI " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => HeadlessPlatform.StartTimer(interval, callback);

        // As Xamarin.Forms' Android platform: Application.Quit does not close the app.
        public void QuitApplication() { }

        // Views have no native controls to measure; text takes 8 by 20 units a character.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? "";
            return new SizeRequest(new Size(Math.Min(8 * text.Length, widthConstraint), 20));
        }
    }

    // Animations are off on the stand-in device (as in Android's developer options), so they jump
    // to their end.
    class HeadlessTicker : Ticker
    {
        public override bool SystemEnabled => false;
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => HeadlessPlatform.Screen.Size;
        public override double ScalingFactor => 3;
    }

    class HeadlessSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    // Xamarin.Forms' image cache, in the app's data folder.
    class HeadlessStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
    }
}
