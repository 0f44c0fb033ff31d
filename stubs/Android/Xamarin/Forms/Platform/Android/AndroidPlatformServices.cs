// Stands in for Xamarin.Forms.Platform.Android's platform services, without renderers: the main
// thread is Android.OS.Looper's (work posted while no loop runs is done at once), timers and the
// animation ticker post to it, named sizes are Android's, a view with no native control is sized
// from its text, streams come over HTTP, storage is the app's files folder, opening a URI starts
// a VIEW intent, and quitting finishes the top activity.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly global::Android.OS.Handler _handler = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);

        public bool IsInvokeRequired => !global::Android.OS.Looper.MainLooper.IsCurrentThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme
        {
            get
            {
                var night = global::Android.App.Application.Context.Resources.Configuration.UiMode & global::Android.Content.Res.UiMode.NightMask;
                return night == global::Android.Content.Res.UiMode.NightYes ? OSAppTheme.Dark
                    : night == global::Android.Content.Res.UiMode.NightNo ? OSAppTheme.Light : OSAppTheme.Unspecified;
            }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            _handler.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new LooperTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        public string GetMD5Hash(string input)
        {
            return GetHash(input);
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Header:
                    return 96;
                default:
                    return 14;
            }
        }

        /// <summary>About 8 dip a character on 20-dip lines, wrapped to the width; a view without
        /// text is a 44-dip square.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as InputView)?.Text;
            if (text == null)
            {
                return new SizeRequest(new Size(Math.Min(44, widthConstraint), Math.Min(44, heightConstraint)));
            }

            var width = Math.Max(8, text.Length * 8.0);
            // For example, 30 characters give a width of 240; under a width constraint of 100 that
            // is ceil(2.4) = 3 lines, so the request is 100 by 60. Xamarin.Forms instead measures
            // the renderer's native view.
            var lines = double.IsInfinity(widthConstraint) || width <= widthConstraint ? 1 : Math.Ceiling(width / widthConstraint);
            return new SizeRequest(new Size(Math.Min(width, widthConstraint), Math.Min(lines * 20, heightConstraint)));
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new FilesFolder(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        }

        public void OpenUriAction(Uri uri)
        {
            global::Android.App.Application.Context.StartActivity(
                new global::Android.Content.Intent(global::Android.Content.Intent.ActionView)
                    .SetDataAndType(global::Android.Net.Uri.Parse(uri.AbsoluteUri), null));
        }

        public void QuitApplication()
        {
            global::Android.App.ActivityManager.System.Top?.Finish();
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var milliseconds = (long)interval.TotalMilliseconds;

            void Tick()
            {
                if (callback())
                {
                    _handler.PostDelayed(Tick, milliseconds);
                }
            }

            _handler.PostDelayed(Tick, milliseconds);
        }

        /// <summary>Signals animations about 60 times a second, on the main thread.</summary>
        private sealed class LooperTicker : Ticker
        {
            private Timer _timer;
            private int _pending;

            protected override void EnableTimer()
            {
                _timer = new Timer(_ =>
                {
                    // Ticks that come while a signal is still queued on the main thread are
                    // dropped, so a busy main thread gets one queued signal, not a backlog; the
                    // library's ticker is driven by Android's animator instead.
                    if (Interlocked.Exchange(ref _pending, 1) == 0)
                    {
                        global::Android.OS.Looper.MainLooper.Post(() =>
                        {
                            _pending = 0;
                            SendSignals(-1);
                        });
                    }
                }, null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        /// <summary>Storage under the app's files folder; paths are relative to it.</summary>
        private sealed class FilesFolder : IIsolatedStorageFile
        {
            private readonly string _root;

            public FilesFolder(string root)
            {
                _root = root;
            }

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.FromResult(true);
            }

            public Task<bool> GetDirectoryExistsAsync(string path)
            {
                return Task.FromResult(Directory.Exists(Full(path)));
            }

            public Task<bool> GetFileExistsAsync(string path)
            {
                return Task.FromResult(File.Exists(Full(path)));
            }

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
            {
                return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            {
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }

            private string Full(string path)
            {
                return Path.Combine(_root, path);
            }
        }
    }

    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Density is fixed at 3 and the height is taken as 16/9 of the smallest width, so 400 dips
        /// give 400 by about 711.1 dips and 1200 by about 2133.3 pixels; the real DeviceInfo reads
        /// the display's metrics.
        /// </summary>
        private const double Density = 3;
        private readonly global::Android.Content.Res.Configuration _configuration;

        public AndroidDeviceInfo(global::Android.Content.Res.Configuration configuration)
        {
            _configuration = configuration;
        }

        public override Size ScaledScreenSize => new Size(_configuration.SmallestScreenWidthDp, _configuration.SmallestScreenWidthDp * 16.0 / 9);

        public override Size PixelScreenSize => new Size(ScaledScreenSize.Width * Density, ScaledScreenSize.Height * Density);

        public override double ScalingFactor => Density;
    }

    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // This returns an empty dictionary, so Device.Styles keys such as the body and title
            // styles find nothing; the Android provider fills them with text styles.
            return new ResourceDictionary();
        }
    }
}
