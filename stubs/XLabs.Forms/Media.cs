// Stand-in for the XLabs Platform media services (XLabs.Platform.Services.Media), which NuGet here doesn't serve.
using System.IO;
using System.Threading.Tasks;
using ExifLib;

namespace XLabs.Platform.Services.Media
{
    /// <summary>
    /// Picks a photo; a cancelled or failed pick ends the task cancelled or faulted.
    /// </summary>
    public interface IMediaPicker
    {
        Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options);
    }

    public enum CameraDevice
    {
        Front
    }

    public class CameraMediaStorageOptions
    {
        public CameraDevice DefaultCamera { get; set; }

        /// <summary>
        /// The longest side, in pixels, the picked photo is scaled to.
        /// </summary>
        public int MaxPixelDimension { get; set; }
    }

    /// <summary>
    /// A picked photo: the file it was saved to, its content and its EXIF data.
    /// </summary>
    public class MediaFile
    {
        public MediaFile(string path, Stream source, ExifInfo exif)
        {
            Path = path;
            Source = source;
            Exif = exif;
        }

        public string Path { get; }

        public Stream Source { get; }

        public ExifInfo Exif { get; }
    }
}
