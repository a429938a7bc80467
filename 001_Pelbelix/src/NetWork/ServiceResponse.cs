/*
 * Carries the outcome of a service call, and turns a failed HTTP response into an ApiException.
 * CreateApiException reads the response body and fills the exception's Data dictionary with error
 * strings. ApiException.Errors later returns those strings as a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;

namespace Pelbelix.NetWork
{
    public class ServiceResponse<T>
    {
        public ServiceResponse()
        {
        }

        public string ErrorCode { get; set; }

        public HttpStatusCode Status { get; set; }

        public T Value { get; set; }

        public string Content { get; set; }

        public string Message { get; set; }
   
    }

    public class ApiException : Exception
    {
        public ApiException(HttpResponseMessage response)
        {
            Response = response;
        }

        public HttpResponseMessage Response { get; set; }

        public HttpStatusCode StatusCode
        {
            get
            {
                // Read live from the wrapped response, so Response must be set when this is read.
                return Response.StatusCode;
            }
        }

        public IEnumerable<string> Errors
        {
            get
            {
                // The string cast holds because CreateApiException only stores string values in
                // Data.
                return Data.Values.Cast<string>().ToList();
            }
        }

    }

    public static class NetworkUtility
    {
        public static ApiException CreateApiException(HttpResponseMessage response)
        {
            // Blocks on Result until the whole body is read as text.
            var body = response.Content.ReadAsStringAsync().Result;
            // Only gives DeserializeAnonymousType the shape to fill: a Message and a ModelState
            // map from field name to messages.
            var definition = new { Message = string.Empty, ModelState = new Dictionary<string, string[]>() };

            var exception = new ApiException(response);

            try
            {
                var content = JsonConvert.DeserializeAnonymousType(body, definition);

                if (content != null && content.ModelState != null)
                {
                    // Each ModelState entry becomes one string, for example ["Required", "Too
                    // short"] gives "Required. Too short".
                    var errors = content.ModelState.Select(kvp => string.Join(". ", kvp.Value));
                    for (int i = 0; i < errors.Count(); i++)
                    {
                        // Keys are the positions 0, 1, 2 and so on, not field names.
                        exception.Data.Add(i, errors.ElementAt(i));
                    }
                }
                else
                {
                    // Without ModelState, the body is read as a flat string map and copied into
                    // Data key by key.
                    var deserializedObject = JsonConvert.DeserializeObject<Dictionary<string, string>>(body);

                    if (deserializedObject != null)
                    {
                        foreach (var item in deserializedObject)
                        {
                            exception.Data.Add(item.Key, item.Value);
                        }
                    }
                }
            }
            catch (JsonException)
            {
                // A body that is not such JSON (plain text, an HTML page) is kept whole as the message.
                exception.Data.Add("Message", body);
            }

            return exception;
        }
    }
}
