// Stand-in for the ExifLib library, which NuGet here doesn't serve: only what the photo pickers hand over.
namespace ExifLib
{
    /// <summary>
    /// The EXIF orientation tag; TopLeft (tag value 1) is upright.
    /// </summary>
    public enum ExifOrientation
    {
        /// <summary>No orientation tag was read.</summary>
        Undefined = 0,

        TopLeft = 1,

        /// <summary>A tag was read that holds none of the eight orientations.</summary>
        Unknown = -1
    }

    /// <summary>
    /// The EXIF data of a photo: its orientation and its size in pixels.
    /// </summary>
    public class ExifInfo
    {
        public ExifOrientation Orientation { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
