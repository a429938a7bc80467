// Stand-in for the XLabs Platform device services (XLabs.Platform.Device), which NuGet here doesn't serve.
using XLabs.Platform.Services.Media;

namespace XLabs.Platform.Device
{
    /// <summary>
    /// The phone the app runs on; the platform head registers it.
    /// </summary>
    public interface IDevice
    {
        IDisplay Display { get; }

        /// <summary>
        /// Null on devices that cannot place calls.
        /// </summary>
        IPhoneService PhoneService { get; }

        IMediaPicker MediaPicker { get; }
    }

    /// <summary>
    /// The screen size in pixels, and the pixels per layout unit.
    /// </summary>
    public interface IDisplay
    {
        int Width { get; }

        int Height { get; }

        double Scale { get; }
    }

    public interface IPhoneService
    {
        void DialNumber(string number);
    }
}
