// Stand-in for the XLabs Platform geolocation service (XLabs.Platform.Services.Geolocation), which NuGet here doesn't serve.
using System;
using System.Threading.Tasks;

namespace XLabs.Platform.Services.Geolocation
{
    public interface IGeolocator
    {
        /// <summary>
        /// One position fix; timeout is in milliseconds.
        /// </summary>
        Task<Position> GetPositionAsync(int timeout);
    }

    public class Position
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }
}
