/*
 * Holds compile-time constants for contact details, API keys, server base paths, upload format and
 * business limits. Because these are const, their values are copied into any assembly that uses
 * them, so changing one requires rebuilding those callers.
 */
namespace Pelbelix.Helpers
{
    public static class AppConstant
    {
        public const string COMPANY_TELEPHONE = "400-000-0000";
        public const string COMPANY_QQ = "800000000";
        public const string APP_NAME = "pelbelix";
        public const string API_SECRET = "YOUR_API_SECRET";
        public const string API_APPKEY = "YOUR_API_APPKEY";
        public const string URL_BASE = "http://carmarket.example/Api/";
        /// <summary>
        /// Stored without a leading dot.
        /// </summary>
        public const string UPLOAD_IMAGE_EXTENSION = "png";
        public const string IMAGE_BASE_PATH = "http://carmarket.example/";
        //服务器返回成功的returnCode
        public const string ServerSuccessCode = "000000";
        //卖家一天接单的上限
        public const int MaxSellerReceived = 10;
    }
}
