// Stand-in for Xamarin.Essentials 1.8.1 on a phone: the same assembly name, version, namespace
// and signatures for the members the app calls. Connectivity reads this machine's network
// state (none in airplane mode); Launcher, Share and MediaPicker print what a phone would
// open, share or pick.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        /// <summary>The phone's airplane mode: while it is on, the phone has no network.</summary>
        public static bool AirplaneMode { get; set; }

        /// <summary>Internet when a network that is up has a gateway, Local when it has none.</summary>
        public static NetworkAccess NetworkAccess
        {
            get
            {
                if (AirplaneMode)
                    return NetworkAccess.None;
                NetworkInterface[] up = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .ToArray();
                if (up.Any(n => n.GetIPProperties().GatewayAddresses.Count > 0))
                    return NetworkAccess.Internet;
                return up.Length > 0 ? NetworkAccess.Local : NetworkAccess.None;
            }
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine("[open] " + new Uri(uri));
            return Task.CompletedTask;
        }
    }

    public abstract class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public class ShareTextRequest : ShareRequestBase
    {
        public string Text { get; set; }

        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            if (string.IsNullOrEmpty(request.Text) && string.IsNullOrEmpty(request.Uri))
                throw new ArgumentException("Both the text and the uri are empty.", nameof(request));
            Console.WriteLine("[share] " + string.Join(" | ", new[] { request.Title, request.Text, request.Uri }.Where(s => !string.IsNullOrEmpty(s))));
            return Task.CompletedTask;
        }
    }

    public static class FileSystem
    {
        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Xamarin.Essentials", "cache")).FullName;
    }

    public abstract class FileBase
    {
        private readonly string fullPath;

        internal FileBase(string fullPath)
        {
            this.fullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FileName { get; set; }

        public Task<Stream> OpenReadAsync()
        {
            return Task.FromResult<Stream>(File.OpenRead(fullPath));
        }
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath)
            : base(fullPath)
        {
        }
    }

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    /// <summary>The gallery and the camera both give a one-pixel PNG photo.</summary>
    public static class MediaPicker
    {
        private const string Photo = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";

        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null)
        {
            return Give("pick photo");
        }

        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null)
        {
            return Give("capture photo");
        }

        private static Task<FileResult> Give(string action)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Xamarin.Essentials", "DCIM")).FullName;
            string path = Path.Combine(folder, "photo.png");
            File.WriteAllBytes(path, Convert.FromBase64String(Photo));
            Console.WriteLine($"[{action}] {path}");
            return Task.FromResult(new FileResult(path));
        }
    }
}
