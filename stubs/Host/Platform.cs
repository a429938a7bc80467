// Stand-in for the Android platform under Xamarin.Forms (what Forms.Init and the activity's main looper give
// the shared code): one main thread that runs posted work in order, and the platform services Forms asks for.
// Nothing is drawn; Screen.cs prints the pages as text.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Pelbelix.Host
{
    /// <summary>
    /// The main thread. It is also the SynchronizationContext there, so awaits started on it come back
    /// to it, and it counts the async void handlers still running and the HTTP requests in flight.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private readonly Thread thread;
        private int pending;
        private int operations;
        private int requests;
        private long lastChange = Environment.TickCount64;
        private readonly ActivityListener http;

        public MainLoop()
        {
            // HttpClient starts one activity per request and stops it when the response is in.
            http = new ActivityListener
            {
                ShouldListenTo = source => source.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> options) => ActivitySamplingResult.PropagationData,
                ActivityStarted = activity => Count(ref requests, 1),
                ActivityStopped = activity => Count(ref requests, -1)
            };
            ActivitySource.AddActivityListener(http);
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        private void Count(ref int counter, int change)
        {
            Interlocked.Add(ref counter, change);
            Interlocked.Exchange(ref lastChange, Environment.TickCount64);
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                }
                catch (Exception e)
                {
                    // On the phone this ends the app; here it is reported and the loop goes on.
                    Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                    Console.Error.WriteLine(e);
                }
                Count(ref pending, -1);
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Count(ref pending, 1);
            queue.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public override void OperationStarted() => Count(ref operations, 1);

        public override void OperationCompleted() => Count(ref operations, -1);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs the action on the main thread and waits for it; its exception is thrown here.
        /// </summary>
        public void Invoke(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Waits until nothing is queued, no HTTP request is in flight and no async handler runs (or
        /// waitingForUser says the ones left wait for an answer), for quietMs on end. False on timeout.
        /// </summary>
        public bool WaitQuiet(Func<bool> waitingForUser, int quietMs = 250, int timeoutMs = 15000)
        {
            var start = Environment.TickCount64;
            while (Environment.TickCount64 - start < timeoutMs)
            {
                var idle = Volatile.Read(ref pending) == 0 && Volatile.Read(ref requests) == 0
                    && (Volatile.Read(ref operations) == 0 || waitingForUser());
                if (idle && Environment.TickCount64 - Interlocked.Read(ref lastChange) >= quietMs)
                    return true;
                Thread.Sleep(10);
            }
            return false;
        }
    }

    /// <summary>
    /// The platform services Forms calls through Device: the main thread, timers, named sizes.
    /// </summary>
    public sealed class HeadlessPlatformServices : IPlatformServices
    {
        private readonly MainLoop loop;

        public HeadlessPlatformServices(MainLoop loop) => this.loop = loop;

        public bool IsInvokeRequired => !loop.IsCurrent;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);

        public Ticker CreateTicker() => new LoopTicker(loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Title: case NamedSize.Header: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();

        public void OpenUriAction(Uri uri) => Console.WriteLine("open: " + uri);

        /// <summary>
        /// Like the Android looper: the callback runs on the main thread after each interval until it
        /// returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            void Schedule() => Task.Delay(interval).ContinueWith(_ => loop.Post(__ => { if (callback()) Schedule(); }, null));
            Schedule();
        }

        public void QuitApplication() => Environment.Exit(0);

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        /// <summary>
        /// Drives Forms animations from the main thread at about 60 frames a second.
        /// </summary>
        private sealed class LoopTicker : Ticker
        {
            private readonly MainLoop loop;
            private Timer timer;

            public LoopTicker(MainLoop loop) => this.loop = loop;

            protected override void EnableTimer() => timer = new Timer(_ => loop.Post(__ => SendSignals(), null), null, 0, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }

    /// <summary>
    /// The app's own storage (Forms keeps its image cache there): a folder under the temp folder.
    /// </summary>
    public sealed class FolderStore : IIsolatedStorageFile
    {
        private static string Full(string path) => Path.Combine(Path.GetTempPath(), "pelbelix-store", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>
    /// A 1080×1920 phone screen at scale 3.
    /// </summary>
    public sealed class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// The platform's resource dictionary that Application reads at construction; the host has no system styles.
    /// </summary>
    public sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
