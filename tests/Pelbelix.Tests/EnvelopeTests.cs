/*
 * Checks how PostAsyncJson and GetAsyncJson read the server's envelope of returnCode,
 * returnMessage and returnData, using a local handler so no network is used. Code "000000" gives
 * Value with no Message or ErrorCode, and any other code gives ErrorCode and Message. The two
 * session codes also clear the stored token and publish a redirect-to-login message.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Plugin.Settings;
using Xamarin.Forms;
using Xunit;

namespace Pelbelix.Tests
{
    // The envelope rules of NetWork/HttpClientExtensions, through an HttpClient whose handler answers with JSON.
    public class EnvelopeTests
    {
        /// <summary>
        /// Answers every request with the same 200 JSON body. It keeps the last request so tests
        /// can check the headers sent.
        /// </summary>
        class JsonHandler : HttpMessageHandler
        {
            readonly string json;
            public HttpRequestMessage Request;
            public JsonHandler(string json) { this.json = json; }
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Request = request;
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, Encoding.UTF8, "application/json") });
            }
        }

        /// <summary>
        /// The handler is returned through out so a test can read the request it received.
        /// </summary>
        static HttpClient Client(string json, out JsonHandler handler)
        {
            handler = new JsonHandler(json);
            return new HttpClient(handler);
        }

        [Fact]
        public async Task SuccessCodeGivesValueAndNoMessage()
        {
            // returnData is mapped onto SiteItem by its field names.
            var client = Client("{\"returnCode\":\"000000\",\"returnMessage\":\"ok\",\"returnData\":{\"areaId\":\"110000\",\"areaName\":\"北京市\"}}", out _);
            var response = await client.PostAsyncJson<SiteItem>(new { }, "http://test/Api/x");
            Assert.Equal("北京市", response.Value.areaName);
            Assert.Null(response.Message);
            Assert.Null(response.ErrorCode);
        }

        [Fact]
        public async Task OtherCodeGivesErrorCodeAndMessage()
        {
            var client = Client("{\"returnCode\":\"000009\",\"returnMessage\":\"密码错误\",\"returnData\":null}", out _);
            var response = await client.GetAsyncJson<SiteItem>("http://test/Api/x");
            Assert.Equal("000009", response.ErrorCode);
            Assert.Equal("密码错误", response.Message);
        }

        [Theory]
        [InlineData(MessageConstant.TOKEN_EXPIRE_ERROR_CODE)]
        [InlineData(MessageConstant.Not_LOGGEDIN_ERROR_CODE)]
        public async Task SessionCodesClearTokenAndRedirectToLogin(string code)
        {
            // Points the settings at a new temporary file, so the token written here does not
            // touch settings stored by other tests.
            CrossSettings.FilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Settings.TokenSettings = "abc";
            var redirected = false;
            var subscriber = new object();
            // A private subscriber object lets the finally block remove only this test's
            // subscription.
            MessagingCenter.Subscribe<RedirectClass>(subscriber, MessageConstant.MSG_ID_REDIRECT_TO_LOGIN, sender => redirected = true);
            try
            {
                var client = Client("{\"returnCode\":\"" + code + "\",\"returnMessage\":\"请登录\",\"returnData\":null}", out var handler);
                var response = await client.PostAsyncJson<bool>(new { }, "http://test/Api/x");
                // The request still carried the old token, so clearing happens after the response
                // arrives.
                Assert.Equal("abc", string.Join("", handler.Request.Headers.GetValues("token")));
                Assert.Equal(string.Empty, Settings.TokenSettings);
                Assert.True(redirected);
            }
            finally
            {
                MessagingCenter.Unsubscribe<RedirectClass>(subscriber, MessageConstant.MSG_ID_REDIRECT_TO_LOGIN);
            }
        }
    }
}
