// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init
// installs the platform services on the main thread's Looper for a run with no screen, and
// FormsAppCompatActivity.LoadApplication shows the application through HostConsole.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Activity activity, Bundle bundle)
        {
            Looper.PrepareMainLooper();
            HostConsole.Start();
            Device.PlatformServices = new PlatformServices(Looper.MainLooper);
            Device.Info = new PhoneInfo();
            // This stub always reports Phone; Xamarin.Forms on Android picks Phone or Tablet from
            // the device's screen size.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        private sealed class PlatformServices : IPlatformServices
        {
            private readonly Looper looper;

            public PlatformServices(Looper looper)
            {
                this.looper = looper;
            }

            public bool IsInvokeRequired => !looper.IsCurrentThread;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// This stub always reports Light; Xamarin.Forms on Android reports Dark when the
            /// device's night mode is on.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action)
            {
                looper.Post(action);
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                void Tick()
                {
                    if (callback())
                        looper.PostDelayed(Tick, interval);
                }
                looper.PostDelayed(Tick, interval);
            }

            public Ticker CreateTicker()
            {
                return new MainThreadTicker();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Caption: return 12;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return new HttpClient().GetStreamAsync(uri, cancellationToken);
            }

            // Only image renderers cache into the app's store, and there are none here.
            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                return new NoStore();
            }

            /// <summary>The image cache's store, which keeps nothing.</summary>
            private sealed class NoStore : IIsolatedStorageFile
            {
                public Task CreateDirectoryAsync(string path) => Task.CompletedTask;
                public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(true);
                public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(false);
                public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(DateTimeOffset.MinValue);
                public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new MemoryStream());
                public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new MemoryStream());
            }

            public void OpenUriAction(Uri uri)
            {
                // This stub only prints the URI; Xamarin.Forms on Android starts an activity to
                // open it.
                Console.WriteLine("[open] " + uri);
            }

            public void QuitApplication()
            {
                looper.Quit();
            }

            // Views have no native control to measure; a page lays nothing out without a screen size.
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                return new SizeRequest(new Size(0, 0));
            }
        }

        /// <summary>Drives animations from the main thread's queue, one frame every 16 ms.</summary>
        private sealed class MainThreadTicker : Ticker
        {
            private int run;

            protected override void EnableTimer()
            {
                int current = ++run;
                Device.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (current == run)
                        SendSignals();
                    return current == run;
                });
            }

            protected override void DisableTimer()
            {
                run++;
            }
        }

        private sealed class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// This stub uses a fixed 1080×1920 screen at scale 3; on Android these values come
            /// from the display's real metrics.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        private sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        protected void LoadApplication(Application application)
        {
            // This stub only hands the application to HostConsole; the Xamarin.Forms method
            // creates the renderers that draw its pages.
            HostConsole.Show(application);
        }
    }
}
