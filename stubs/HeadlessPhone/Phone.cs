// Stand-in for the phone (Android plus the Xamarin.Forms renderer): it runs TorreBex's App on one
// UI thread, prints the screen as text and plays a user's commands on it, one a line.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using MvvmHelpers;
using TorreBex;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessPhone
{
    public class Phone : SynchronizationContext, IPlatformServices, ISystemResourcesProvider, IDisposable
    {
        /// <summary>
        /// How many items of a list fit on the screen.
        /// </summary>
        const int Window = 6;

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread uiThread;
        readonly List<Element> taps = new List<Element>();
        readonly List<(View View, SwipeGestureRecognizer Swipe)> swipes = new List<(View, SwipeGestureRecognizer)>();
        readonly Dictionary<CollectionView, int> firstVisible = new Dictionary<CollectionView, int>();
        int pending;
        object dialog;
        Shell shell;
        CollectionView list;
        RefreshView refresher;
        Entry entry;

        public Phone()
        {
            uiThread = new Thread(Loop) { IsBackground = true };
            uiThread.Start();
        }

        public static void Main()
        {
            using var phone = new Phone();
            Console.Write(phone.Start());
            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
                Console.Write(phone.Run(line));
        }

        /// <summary>
        /// Starts the app as Android would, and returns its first screen.
        /// </summary>
        public string Start() => Screen(() =>
        {
            Device.PlatformServices = this;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, prompt) =>
                Ask(prompt, $"prompt: {prompt.Title}: {prompt.Message} [{prompt.InitialValue}]"));
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
                Ask(alert, $"alert: {alert.Title}: {alert.Message} [{alert.Accept}/{alert.Cancel}]"));
            var app = new App();
            shell = (Shell)app.MainPage;
            shell.IsPlatformEnabled = true;
            app.SendStart();
            ((IPageController)shell).SendAppearing();
        });

        /// <summary>
        /// Plays one command, or answers the open prompt or alert, and returns the screen once the app is idle.
        /// </summary>
        public string Run(string line) => Screen(() =>
        {
            if (dialog != null)
                Answer(line);
            else
            {
                var words = line.Split(' ', 2);
                Play(words[0], words.Length > 1 ? words[1] : "");
            }
        });

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            queue.CompleteAdding();
        }

        void Play(string verb, string argument)
        {
            switch (verb)
            {
                case "tap":
                    var element = taps[int.Parse(argument) - 1];
                    if (element is Button button)
                        ((IButtonController)button).SendClicked();
                    else
                        foreach (var tap in ((View)element).GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                            tap.SendTapped((View)element);
                    break;
                case "type":
                    entry.Text = argument;
                    entry.SendCompleted();
                    break;
                case "pull":
                    refresher.IsRefreshing = true;
                    break;
                case "more":
                    Scroll(list, Math.Max(0, ((IList)list.ItemsSource).Count - Window));
                    list.SendRemainingItemsThresholdReached();
                    break;
                case "scroll":
                    Scroll(list, int.Parse(argument));
                    break;
                case "swipe":
                    foreach (var (view, swipe) in swipes.Where(s => s.Swipe.Direction.ToString().Equals(argument, StringComparison.OrdinalIgnoreCase)))
                        swipe.SendSwiped(view, swipe.Direction);
                    break;
                case "tab":
                    shell.CurrentItem.CurrentItem = shell.CurrentItem.Items.First(section => section.Title == argument);
                    break;
                case "back":
                    shell.SendBackButtonPressed();
                    break;
                default:
                    Console.WriteLine("unknown command: " + verb);
                    break;
            }
        }

        void Ask(object arguments, string question)
        {
            dialog = arguments;
            Console.WriteLine(question);
        }

        /// <summary>
        /// An empty line cancels.
        /// </summary>
        void Answer(string line)
        {
            if (dialog is PromptArguments prompt)
                prompt.SetResult(line == "" ? null : line);
            else
                ((AlertArguments)dialog).SetResult(line != "");
            dialog = null;
        }

        void Scroll(CollectionView view, int index)
        {
            firstVisible[view] = index;
            view.SendScrolled(new ItemsViewScrolledEventArgs { FirstVisibleItemIndex = index, VerticalOffset = index * 100 });
        }

        string Screen(Action action)
        {
            Invoke(action);
            for (int quiet = 0, waited = 0; quiet < 3 && waited < 5000; waited += 30)
            {
                Thread.Sleep(30);
                var busy = true;
                Invoke(() => busy = pending > 1 || dialog == null && shell?.CurrentPage.BindingContext is BaseViewModel { IsBusy: true });
                quiet = busy ? 0 : quiet + 1;
            }
            var screen = new StringBuilder();
            Invoke(() => Draw(screen));
            return screen.ToString();
        }

        void Draw(StringBuilder screen)
        {
            taps.Clear();
            swipes.Clear();
            list = null;
            refresher = null;
            entry = null;
            var page = shell.CurrentPage;
            screen.AppendLine("----");
            if (Shell.GetTabBarIsVisible(page))
                screen.AppendLine("Tabs: " + string.Join(" | ", shell.CurrentItem.Items.Select(s => s == shell.CurrentItem.CurrentItem ? $"[{s.Title}]" : s.Title)));
            if (Shell.GetTitleView(page) is View title)
                Draw(title, screen);
            Draw(page, screen);
        }

        /// <summary>
        /// One line for each visible element that shows text or takes a tap, in tree order.
        /// </summary>
        void Draw(Element element, StringBuilder screen)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var (kind, text) = element switch
            {
                Button button => ("Button", button.Text),
                Entry field => ("Entry", field.Text ?? ""),
                Label label => ("Label", label.TextType == TextType.Html ? HttpUtility.HtmlDecode(Regex.Replace(label.Text ?? "", "<[^>]+>", " ")) : label.Text),
                _ => (element.GetType().Name, null)
            };
            var tappable = element is Button || element is View tapped && tapped.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            if (tappable)
                taps.Add(element);
            if (tappable || element is Entry || !string.IsNullOrWhiteSpace(text))
                screen.AppendLine((tappable ? $"[{taps.Count}] " : "") + kind + (text == null ? "" : ": " + Show(text)));
            if (element is View view)
                swipes.AddRange(view.GestureRecognizers.OfType<SwipeGestureRecognizer>().Select(swipe => (view, swipe)));
            if (element is Entry input)
                entry = input;
            refresher ??= element as RefreshView;
            if (element is CollectionView items)
                DrawItems(items, screen);
            else
                foreach (var child in ((IElementController)element).LogicalChildren)
                    Draw(child, screen);
        }

        /// <summary>
        /// A list's items through its ItemTemplate (its EmptyView when it has none); a vertical list
        /// shows the items from its first visible one on, as many as fit.
        /// </summary>
        void DrawItems(CollectionView view, StringBuilder screen)
        {
            if (!firstVisible.ContainsKey(view))
            {
                firstVisible[view] = 0;
                view.ScrollToRequested += (sender, e) => Scroll(view, e.Index);
            }
            var items = ((IEnumerable)view.ItemsSource)?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0 && view.EmptyView is View empty)
            {
                empty.Parent ??= view;
                Draw(empty, screen);
            }
            var vertical = view.ItemsLayout is LinearItemsLayout { Orientation: ItemsLayoutOrientation.Vertical };
            if (vertical)
                list ??= view;
            var first = vertical ? Math.Min(firstVisible[view], Math.Max(0, items.Count - 1)) : 0;
            foreach (var (item, index) in items.Select((item, index) => (item, index)).Skip(first).Take(vertical ? Window : items.Count))
            {
                var content = (View)view.ItemTemplate.CreateContent();
                content.BindingContext = item;
                content.Parent = view;
                if (vertical)
                    screen.AppendLine($"-- item {index}");
                Draw(content, screen);
            }
        }

        /// <summary>
        /// On one line; icon-font glyphs as their code.
        /// </summary>
        static string Show(string text) => string.Concat(Regex.Replace(text, @"\s+", " ").Trim()
            .Select(c => c >= '\uE000' && c <= '\uF8FF' ? $"\\u{(int)c:X4}" : c.ToString()));

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.GetBaseException().Message);
                }
                Interlocked.Decrement(ref pending);
            }
        }

        void Invoke(Action action)
        {
            using var done = new ManualResetEventSlim();
            BeginInvokeOnMainThread(() =>
            {
                try
                {
                    action();
                }
                finally
                {
                    done.Set();
                }
            });
            done.Wait();
        }

        public override void Post(SendOrPostCallback callback, object state) => BeginInvokeOnMainThread(() => callback(state));

        public override SynchronizationContext CreateCopy() => this;

        public void BeginInvokeOnMainThread(Action action)
        {
            if (queue.IsAddingCompleted)
                return;
            Interlocked.Increment(ref pending);
            queue.Add(action);
        }

        public bool IsInvokeRequired => Thread.CurrentThread != uiThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is fixed at Dark here, whereas on a phone Forms reports the theme the user's
        /// system is set to.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Dark;

        public Ticker CreateTicker() => new NoAnimations();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>
        /// Every named font size is 14 here, whereas Android's Forms platform gives each NamedSize
        /// its own size.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Every view measures 100 by 20 whatever the constraints, whereas an Android renderer
        /// measures its native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// This member, GetMD5Hash, GetStreamAsync and OpenUriAction throw NotSupportedException on
        /// any call, whereas Android's Forms platform hashes the text, downloads the stream or
        /// hands the link to another app.
        /// </summary>
        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => new NoImageCache();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        /// <summary>
        /// The system resources are an empty dictionary here, whereas Android's Forms platform
        /// fills them with the Device.Styles text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        /// <summary>
        /// No image is downloaded, so the image cache stays empty.
        /// </summary>
        class NoImageCache : IIsolatedStorageFile
        {
            public Task CreateDirectoryAsync(string path) => Task.CompletedTask;

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(true);

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(false);

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => throw new NotSupportedException();

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => throw new NotSupportedException();

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => throw new NotSupportedException();
        }

        /// <summary>
        /// With the system's animations off, Forms ends each animation at once.
        /// </summary>
        class NoAnimations : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }
}
