// Stand-ins for the phone pieces the Android head registers (XLabs' AndroidDevice and Geolocator, the
// Dependency/*_Droid classes, the toast plug-in): plain versions that let the shared code run on the host.
using System;
using System.IO;
using System.Threading.Tasks;
using ExifLib;
using Pelbelix.Dependency;
using Plugin.Toasts;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Geolocation;
using XLabs.Platform.Services.Media;

namespace Pelbelix.Host
{
    /// <summary>
    /// A 1080×1920 phone at scale 3 that prints the numbers it would dial and picks photos by file path.
    /// </summary>
    public class HostDevice : IDevice, IDisplay, IPhoneService, IMediaPicker
    {
        public static readonly HostDevice CurrentDevice = new HostDevice();

        public IDisplay Display => this;

        public IPhoneService PhoneService => this;

        public IMediaPicker MediaPicker => this;

        public int Width => 1080;

        public int Height => 1920;

        public double Scale => 3;

        public void DialNumber(string number)
        {
            Console.WriteLine("dial: " + number);
        }

        /// <summary>
        /// The gallery: the next input line names the image file; an empty line or "no" cancels.
        /// </summary>
        public Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options)
        {
            var picked = new TaskCompletionSource<MediaFile>();
            HostSetup.Ask("photo: path of an image file (no: cancel)", path =>
            {
                if (path == "" || path == "no")
                    picked.SetCanceled();
                else if (!File.Exists(path))
                    picked.SetException(new FileNotFoundException("no such image", path));
                else
                    picked.SetResult(Open(path));
            });
            return picked.Task;
        }

        /// <summary>
        /// The file with its size in pixels read from a PNG or JPEG header, upright.
        /// </summary>
        private static MediaFile Open(string path)
        {
            var data = File.ReadAllBytes(path);
            var exif = new ExifInfo { Orientation = ExifOrientation.TopLeft };
            if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                exif.Width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                exif.Height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            for (var i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length && data[i] == 0xFF; i += 2 + (data[i + 2] << 8 | data[i + 3]))
            {
                // A start-of-frame segment (C0-CF, but not C4, C8 or CC) holds the height, then the width.
                if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xCF && data[i + 1] != 0xC4 && data[i + 1] != 0xC8 && data[i + 1] != 0xCC)
                {
                    exif.Height = data[i + 5] << 8 | data[i + 6];
                    exif.Width = data[i + 7] << 8 | data[i + 8];
                    break;
                }
            }
            return new MediaFile(path, new MemoryStream(data), exif);
        }
    }

    /// <summary>
    /// The host has no GPS: every fix is the same fixed position.
    /// </summary>
    public class HostGeolocator : IGeolocator
    {
        public Task<Position> GetPositionAsync(int timeout)
        {
            return Task.FromResult(new Position { Latitude = 31.2304, Longitude = 121.4737, Timestamp = DateTimeOffset.Now });
        }
    }

    /// <summary>
    /// Pictures kept as files in a folder under the temp folder. ResizeImage hands the image back
    /// unchanged: the host has no image decoder.
    /// </summary>
    public class HostPicture : IPicture
    {
        private static string FilePath(string filename)
        {
            var folder = Path.Combine(Path.GetTempPath(), "pelbelix-pictures");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, filename);
        }

        public Task<bool> SavePictureToDiskAsync(string filename, byte[] imageData)
        {
            return Task.Run(() =>
            {
                try { File.WriteAllBytes(FilePath(filename), imageData); }
                catch (Exception) { return false; }
                return true;
            });
        }

        public Task<byte[]> FetchPictureFromDiskAsync(string filename)
        {
            return Task.Run(() => FetchPictureFromDisk(filename));
        }

        public byte[] FetchPictureFromDisk(string filename)
        {
            var path = FilePath(filename);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public Task DeletePictureFromDiskAsync(string filename)
        {
            return Task.Run(() => File.Delete(FilePath(filename)));
        }

        public Task<byte[]> ResizeImage(byte[] data, float width, float height, bool rotate)
        {
            return Task.FromResult(data);
        }
    }

    /// <summary>
    /// The app's version: the version of the shared app assembly.
    /// </summary>
    public class HostAppVersion : IAppVersion
    {
        public string GetVersion()
        {
            return typeof(App).Assembly.GetName().Version.ToString(3);
        }
    }

    /// <summary>
    /// The saved sign-in, kept in memory for the run.
    /// </summary>
    public class HostAccount : IAccount
    {
        private static string username, password;

        public string Username => username;

        public string Password => password;

        public void SaveCredential(string name, string secret)
        {
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(secret))
                return;
            username = name;
            password = secret;
        }

        public void DeleteCredential()
        {
            username = password = null;
        }
    }

    /// <summary>
    /// Toasts as lines: "toast &lt;type&gt;: &lt;title&gt; &lt;message&gt;".
    /// </summary>
    public class HostToastNotificator : IToastNotificator
    {
        public Task Notify(ToastNotificationType type, string title, string description, TimeSpan duration)
        {
            Console.WriteLine("toast " + type.ToString().ToLowerInvariant() + ": " + title + " " + description);
            return Task.CompletedTask;
        }
    }
}
