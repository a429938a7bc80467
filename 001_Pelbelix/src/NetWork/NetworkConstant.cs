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
    }
}
