using Pelbelix.Helpers;

namespace Pelbelix.NetWork
{
    public static class NetworkConstant
    {
        /// <summary>
        /// Every service path is appended to this base, so it must end with a slash. It starts as
        /// AppConstant.URL_BASE and may be pointed at another host.
        /// </summary>
        public static string BASEURL { get; set; } = AppConstant.URL_BASE;

        /// <summary>
        /// Car image paths are appended to this host, so it must end with a slash. It may be pointed
        /// at another host.
        /// </summary>
        public static string IMAGEURL { get; set; } = "http://carimages.example/";
    }
}
