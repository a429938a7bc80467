/*
 * Wraps two message endpoints: GetMessages fetches one page of the current user's messages, and
 * DeleteMessage removes messages by id. Both build a URL from NetworkConstant.BASEURL plus a
 * relative path and a query string. They then pass it to the GetAsyncJson extension and return the
 * ServiceResponse it produces.
 */
namespace Pelbelix.Services.Concrete
{
    using Pelbelix.Helpers;
    using Pelbelix.Models;
    using Pelbelix.NetWork;
    using Pelbelix.Services.Abstract;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;

    /// <summary>
    /// Each call creates and disposes its own HttpClient. Any exception is logged and returned as
    /// an empty ServiceResponse rather than thrown.
    /// </summary>
    public class MessageService : IMessageService
    {
        const string GET_MESSAGES = "messages/queryMessageList";
        const string DELETE_MESSAGE = "messages/delMessage";

        public async Task<ServiceResponse<List<MessageItem>>> GetMessages(int pageNumber,int pageSize)
        {
            try
            {
                // The awaited call completes before the using block ends, so the client is
                // disposed only after the response has been read.
                using (var httpClient = new HttpClient())
                {
                    // Example: page 2, size 20 gives host +
                    // "messages/queryMessageList?pageNumber=2&pageSize=20&uid=<UserIdSettings>".
                    var url = NetworkConstant.BASEURL + string.Format(GET_MESSAGES+"?pageNumber={0}&pageSize={1}&uid={2}", pageNumber, pageSize,Settings.UserIdSettings);

                    var result = await httpClient.GetAsyncJson<List<MessageItem>>(url);

                    return result;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
                return new ServiceResponse<List<MessageItem>>();
            }
        }

        public async Task<ServiceResponse<bool>> DeleteMessage(string ids)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    // Deletion is sent as a GET request, and ids goes into the query string as
                    // given: ids "12" gives host + "messages/delMessage?ids=12".
                    var url = NetworkConstant.BASEURL + string.Format(DELETE_MESSAGE + "?ids={0}", ids);

                    var result = await httpClient.GetAsyncJson<bool>(url);

                    return result;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
                return new ServiceResponse<bool>();
            }
        }
    }
}
