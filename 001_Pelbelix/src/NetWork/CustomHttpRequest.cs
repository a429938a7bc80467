using System.Net.Http;
using Pelbelix.Helpers;

namespace Pelbelix.NetWork
{
    /// <summary>
    /// The request every HttpClientExtensions helper sends. It carries the signed-in user's token
    /// in the "token" header and the user id in the "uid" header, so the server knows who calls.
    /// An empty setting sends no header.
    /// </summary>
    public class CustomHttpRequest : HttpRequestMessage
    {
        public CustomHttpRequest(HttpMethod method, string url) : base(method, url)
        {
            if (!string.IsNullOrEmpty(Settings.TokenSettings))
            {
                Headers.Add("token", Settings.TokenSettings);
            }
            if (!string.IsNullOrEmpty(Settings.UserIdSettings))
            {
                Headers.Add("uid", Settings.UserIdSettings);
            }
        }
    }
}
