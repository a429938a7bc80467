/*
 * Extension methods on HttpClient that send CustomHttpRequest messages and turn the responses into
 * ServiceResponse objects. The JSON helpers pass every body to ProcessData, which reads the
 * server's envelope of returnCode, returnData and returnMessage. On success it fills Value, and
 * otherwise it fills ErrorCode and Message. On a token-expired or not-logged-in code it also
 * clears the stored token and sends a redirect message. GetAsyncFile checks only the HTTP status
 * and returns raw bytes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Pelbelix.Models;
using Pelbelix.Helpers;

namespace Pelbelix.NetWork
{
    public static class HttpClientExtensions
    {
        public static string DATA_FORMAT = "application/json";
        public static string DATA_FORMAT_MULTIPART = "multipart/form-data";
        /// <summary>
        /// Success is decided by the envelope's returnCode, not the HTTP status, which is only
        /// copied into Status. The body must be a JSON object with a returnCode key, or the
        /// dictionary indexer throws.
        /// </summary>
        private static ServiceResponse<T> ProcessData<T>(HttpResponseMessage response, string responseJson) where T : new()
        {
            ServiceResponse<T> result = new ServiceResponse<T>();
            result.Status = response.StatusCode;
            var values = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseJson);
            if (AppConstant.ServerSuccessCode.Equals(values["returnCode"].ToString()))
            {
                // For a Boolean result, the success code alone yields true and returnData is never
                // read.
                if (typeof(T) == typeof(Boolean))
                {
                    result.Value = (T)(object)true;
                }
                else
                {
                    // A null returnData or an empty array gives a fresh new T() instead of a
                    // deserialized value. For example, with T = List<News>, a returnData of []
                    // yields an empty list rather than null.
                    result.Value = (values["returnData"] != null && values["returnData"].ToString() != "[]") ? JsonConvert.DeserializeObject<T>(values["returnData"].ToString()) : new T();
                }
            }
            else
            {
                result.ErrorCode = values["returnCode"].ToString();
                result.Message = values["returnMessage"].ToString();
                if (values["returnCode"].ToString() == MessageConstant.TOKEN_EXPIRE_ERROR_CODE||
                    values["returnCode"].ToString() == MessageConstant.Not_LOGGEDIN_ERROR_CODE)
                {
                    // The token is cleared before the message is sent, so any screen that reacts
                    // to the redirect already sees the user as signed out.
                    Settings.TokenSettings = string.Empty;
                    new RedirectClass().SendMessage();
                }
            }
            return result;
        }

        public static async Task<ServiceResponse<T>> GetAsyncJson<T>(this HttpClient client, string url) where T : new()
        {
            ServiceResponse<T> result = new ServiceResponse<T>();
            var httpRequestMessage = new CustomHttpRequest(HttpMethod.Get, url);
            // The five-second timeout is set on the client itself, so later requests through the
            // same client keep it.
            client.Timeout = TimeSpan.FromSeconds(5);
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(DATA_FORMAT));
            HttpResponseMessage response = await client.SendAsync(httpRequestMessage);
            var responseJson = await response.Content.ReadAsStringAsync();
            result = ProcessData<T>(response, responseJson);
            return result;
        }
        public static async Task<ServiceResponse<T>> PostAsyncJson<T>(this HttpClient client,object dto , string url) where T : new()
        {
            ServiceResponse<T> result = new ServiceResponse<T>();
            var httpRequestMessage = new CustomHttpRequest(HttpMethod.Post, url);
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(DATA_FORMAT));
            httpRequestMessage.Content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, DATA_FORMAT);
            HttpResponseMessage response = await client.SendAsync(httpRequestMessage);
            var responseJson = await response.Content.ReadAsStringAsync();
            result = ProcessData<T>(response, responseJson);
            return result;
        }
        public static async Task<ServiceResponse<PathItem>> PostAsyncFile(this HttpClient client,byte[] data,string extension,EnumImageType type, string url) 
        {
            ServiceResponse<PathItem> result = new ServiceResponse<PathItem>();
            var httpRequestMessage = new CustomHttpRequest(HttpMethod.Post, url);
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(DATA_FORMAT));
            // The file is sent as raw bytes, with its metadata in headers: a random name built
            // from GenerateRandomNumber(10) plus the extension, the byte count, the image type as
            // its integer value, and the extension again.
            httpRequestMessage.Headers.Add("fileName", Utility.GenerateRandomNumber(10) + extension);
            httpRequestMessage.Headers.Add("fileSize", data.Length.ToString());
            httpRequestMessage.Headers.Add("type", ((int)type).ToString());
            httpRequestMessage.Headers.Add("fileExts", extension);
            httpRequestMessage.Content = new ByteArrayContent(data);
            HttpResponseMessage response = await client.SendAsync(httpRequestMessage);
            var responseJson = await response.Content.ReadAsStringAsync();
            // The upload reply is parsed like any JSON call, so on success Value holds the
            // returned PathItem.
            result = ProcessData<PathItem>(response, responseJson);
            return result;
        }
        public static async Task<ServiceResponse<byte[]>> GetAsyncFile(this HttpClient client, string url) 
        {
            var result = new ServiceResponse<byte[]>();
            var httpRequestMessage = new CustomHttpRequest(HttpMethod.Get, url);
            HttpResponseMessage response = await client.SendAsync(httpRequestMessage);
            // File downloads skip the envelope. A 2xx status returns the whole body as bytes in
            // Value, and any other status leaves Value null.
            if (response.IsSuccessStatusCode)
            {
                var stream = response.Content.ReadAsStreamAsync().Result;
                using (var memStream = new System.IO.MemoryStream())
                {
                    stream.CopyTo(memStream);
                    result.Value=memStream.ToArray();
                }   
            }
            else {
                var err = NetworkUtility.CreateApiException(response);
                string tempStr = string.Empty;
                // The errors are joined with no separator, so "a" and "b" become "ab".
                foreach (var str in err.Errors)
                {
                    tempStr += str;
                }
                result.Message = tempStr;
            }
            return result;
        }
        /// <summary>
        /// Returns the body text whatever the status code, with no envelope check. Its name differs
        /// from HttpClient.GetStringAsync, which would be called in its place and throws on a failed
        /// status.
        /// </summary>
        public static async Task<string> GetAsyncString(this HttpClient client, string url) 
        {
            var httpRequestMessage = new CustomHttpRequest(HttpMethod.Get, url);
            HttpResponseMessage response = client.SendAsync(httpRequestMessage).Result;
            return await response.Content.ReadAsStringAsync();
        }

    }
}
