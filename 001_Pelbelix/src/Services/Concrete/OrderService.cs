using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelbelix.Models;
using Plugin.Settings;
using Pelbelix.Services.Abstract;
using Pelbelix.NetWork;
using Pelbelix.Utils;

namespace Pelbelix.Services.Concrete
{
    /// <summary>
    /// Stateless wrapper: every method sends one request on its own client and folds the reply into
    /// a ServiceResponse. HTTP success means the call reached the server; the server's own verdict
    /// is in Ret and Msg.
    /// </summary>
    public class OrderService : IOrderService
    {
        /// <summary>
        /// All paths are relative and appended directly to RestUtils.BASE_URL.
        /// </summary>
        private const string ORDER_LIST = "orders/getUserOrdersList";
        private const string SELLING_ORDER_LIST = "orders/queryShopOrders";
        private const string PROCESS_ORDER = "orders/shopOrderAccept";
        private const string PREPARE_ORDER = "orders/shopOrderProduce";
        private const string DELIVER_ORDER = "orders/shopOrderDelivery";
        private const string RECEIVE_ORDER = "orders/orderConfirm";
        private const string ORDER_DETAIL = "orders/getOrderDetails";
        private const string GET_CONFIRM_ORDER = "cart/purchaseConfirm";
        private const string SUBMIT_ORDER = "orders/subOrders";

        public OrderService()
        {

        }

        #region Order
        /// <summary>
        /// The status argument is sent as orderType and pageNumber as pageNum. The server decides
        /// what each value means.
        /// </summary>
        public async Task<ServiceResponse<List<MyOrderItem>>> GetMyOrderItemList(int status, int pageNumber, int pageSize)
        {
            // Each call creates and disposes its own client. The body is read before the block
            // ends. Network failures and timeouts are not caught here and reach the caller as
            // exceptions, not as a BadRequest response.
            using (var http = RestUtils.GetHttpClient())
            {
                var collection = new Dictionary<string, string>
                {
                    { "orderType", status.ToString() },
                    { "pageNum", pageNumber.ToString() },
                    { "pageSize", pageSize.ToString() }
                };
                // FormUrlEncodedContent is used only to produce an escaped query string. For
                // status 1, page 2 and size 10 this gives "orderType=1&pageNum=2&pageSize=10". The
                // relative path has no leading slash, so BASE_URL must end with one.
                var str = $"{RestUtils.BASE_URL}{ORDER_LIST}?{(await new FormUrlEncodedContent(collection).ReadAsStringAsync())}";
                var response = await http.GetAsync(str);

                // The body is read before the status check because the success branch needs it. On
                // failure it is discarded.
                string jsonDoc = await response.Content.ReadAsStringAsync();

                ServiceResponse<List<MyOrderItem>> serviceResponse;

                // Both checks are needed. On an empty body, DeserializeObject returns null and
                // reading customData.Data would throw.
                if (RestUtils.ResponseSucceeded(response) && !string.IsNullOrEmpty(jsonDoc))
                {
                    var customData = JsonConvert.DeserializeObject<RootObject<List<MyOrderItem>>>(jsonDoc);
                    // Ret is the server's status from the JSON envelope, not the HTTP status.
                    serviceResponse = new ServiceResponse<List<MyOrderItem>>(customData.Data, customData.Msg, customData.Ret);
                }
                else
                {
                    // Any non-success status, or an empty body on a success status, is reported as
                    // BadRequest. The real status code is lost, and only the reason phrase
                    // survives as the message.
                    serviceResponse = new ServiceResponse<List<MyOrderItem>>(null, response.ReasonPhrase, System.Net.HttpStatusCode.BadRequest);
                }
                return serviceResponse;
            }
        }

        /// <summary>
        /// Same query shape and result type as the purchase list, sent to the shop's sales
        /// endpoint.
        /// </summary>
        public async Task<ServiceResponse<List<MyOrderItem>>> GetMySellingOrderItemList(int status, int pageNumber, int pageSize)
        {
            using (var http = RestUtils.GetHttpClient())
            {
                var collection = new Dictionary<string, string>
                {
                    { "orderType", status.ToString() },
                    { "pageNum", pageNumber.ToString() },
                    { "pageSize", pageSize.ToString() }
                };
                var str = $"{RestUtils.BASE_URL}{SELLING_ORDER_LIST}?{(await new FormUrlEncodedContent(collection).ReadAsStringAsync())}";
                var response = await http.GetAsync(str);

                string jsonDoc = await response.Content.ReadAsStringAsync();

                ServiceResponse<List<MyOrderItem>> serviceResponse;

                if (RestUtils.ResponseSucceeded(response) && !string.IsNullOrEmpty(jsonDoc))
                {
                    var customData = JsonConvert.DeserializeObject<RootObject<List<MyOrderItem>>>(jsonDoc);
                    serviceResponse = new ServiceResponse<List<MyOrderItem>>(customData.Data, customData.Msg, customData.Ret);
                }
                else
                {
                    serviceResponse = new ServiceResponse<List<MyOrderItem>>(null, response.ReasonPhrase, System.Net.HttpStatusCode.BadRequest);
                }
                return serviceResponse;
            }
        }

        /// <summary>
        /// Fetches the purchase confirmation for a single goods item.
        /// </summary>
        public async Task<ServiceResponse<ConfirmOrder>> GetConfirmOrder(string goodsId)
        {
            using (var http = RestUtils.GetHttpClient())
            {
                var collection = new Dictionary<string, string>
                {
                    { "goodsId", goodsId },
                };
                // goodsId is form-encoded, so reserved characters in it are escaped rather than
                // breaking the query.
                var str = $"{RestUtils.BASE_URL}{GET_CONFIRM_ORDER}?{(await new FormUrlEncodedContent(collection).ReadAsStringAsync())}";

                var response = await http.GetAsync(str);

                string jsonDoc = await response.Content.ReadAsStringAsync();

                ServiceResponse<ConfirmOrder> serviceResponse;

                if (RestUtils.ResponseSucceeded(response) && !string.IsNullOrEmpty(jsonDoc))
                {
                    var customData = JsonConvert.DeserializeObject<RootObject<ConfirmOrder>>(jsonDoc);
                    serviceResponse = new ServiceResponse<ConfirmOrder>(customData.Data, customData.Msg, customData.Ret);
                }
                else
                {
                    serviceResponse = new ServiceResponse<ConfirmOrder>(null, response.ReasonPhrase, System.Net.HttpStatusCode.BadRequest);
                }
                return serviceResponse;
            }
        }

        public async Task<ServiceResponse<SubmitOrderResult>> SubmitConfirmOrder(SubmitOrderItem item)
        {
            using (var http = RestUtils.GetHttpClient())
            {
                // The item is serialized with default Newtonsoft settings, so the JSON names
                // follow its property names or attributes.
                var stringContent = new StringContent(JsonConvert.SerializeObject(item), Encoding.UTF8, "application/json");

                var response = await http.PostAsync(RestUtils.BASE_URL + SUBMIT_ORDER, stringContent);

                string jsonDoc = await response.Content.ReadAsStringAsync();

                ServiceResponse<SubmitOrderResult> serviceResponse;

                if (RestUtils.ResponseSucceeded(response) && !string.IsNullOrEmpty(jsonDoc))
                {
                    var customData = JsonConvert.DeserializeObject<RootObject<SubmitOrderResult>>(jsonDoc);
                    serviceResponse = new ServiceResponse<SubmitOrderResult>(customData.Data, customData.Msg, customData.Ret);
                }
                else
                {
                    serviceResponse = new ServiceResponse<SubmitOrderResult>(null, response.ReasonPhrase, System.Net.HttpStatusCode.BadRequest);
                }
                return serviceResponse;
            }
        }

        //接受订单
        public async Task<ServiceResponse<bool>> ProcessOrder(string orderId)
        {
            using (var http = RestUtils.GetHttpClient())
            {
                // The body is the JSON object {"orderId": ...}. A null orderId is sent as null
                // rather than omitted.
                var stringContent = new StringContent(JsonConvert.SerializeObject(new { orderId = orderId }), Encoding.UTF8, "application/json");

                var response = await http.PostAsync(RestUtils.BASE_URL + PROCESS_ORDER, stringContent);

                string jsonDoc = await response.Content.ReadAsStringAsync();

                ServiceResponse<bool> serviceResponse;

                if (RestUtils.ResponseSucceeded(response) && !string.IsNullOrEmpty(jsonDoc))
                {
                    // Data is ignored, so it is read as object. True only means the HTTP call
                    // returned a body. Callers must check Ret to learn whether the shop or buyer
                    // action was accepted.
                    var customData = JsonConvert.DeserializeObject<RootObject<object>>(jsonDoc);
                    serviceResponse = new ServiceResponse<bool>(true, customData.Msg, customData.Ret);
                }
                else
                {
                    // False here covers both transport-level failure and an empty success body.
                    serviceResponse = new ServiceResponse<bool>(false, response.ReasonPhrase, System.Net.HttpStatusCode.BadRequest);
                }
                return serviceResponse;
            }
        }
        //开始制作订单
        public async Task<ServiceResponse<bool>> PrepareOrder(string orderId)
        {
            using (var http = RestUtils.GetHttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(new { orderId = orderId }), Encoding.UTF8, "application/json");

                var response = await http.PostAsync(RestUtils.BASE_URL + PREPARE_ORDER, stringContent);

                string jsonDoc = await response.Content.ReadAsStringAsync();

                ServiceResponse<bool> serviceResponse;

                if (RestUtils.ResponseSucceeded(response) && !string.IsNullOrEmpty(jsonDoc))
                {
                    var customData = JsonConvert.DeserializeObject<RootObject<object>>(jsonDoc);
                    serviceResponse = new ServiceResponse<bool>(true, customData.Msg, customData.Ret);
                }
                else
                {
                    serviceResponse = new ServiceResponse<bool>(false, response.ReasonPhrase, System.Net.HttpStatusCode.BadRequest);
                }
                return serviceResponse;
            }
        }
        //送出订单
        public async Task<ServiceResponse<bool>> DeliverOrder(string orderId)
        {
            using (var http = RestUtils.GetHttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(new { orderId = orderId }), Encoding.UTF8, "application/json");

                var response = await http.PostAsync(RestUtils.BASE_URL + DELIVER_ORDER, stringContent);

                string jsonDoc = await response.Content.ReadAsStringAsync();

                ServiceResponse<bool> serviceResponse;

                if (RestUtils.ResponseSucceeded(response) && !string.IsNullOrEmpty(jsonDoc))
                {
                    var customData = JsonConvert.DeserializeObject<RootObject<object>>(jsonDoc);
                    serviceResponse = new ServiceResponse<bool>(true, customData.Msg, customData.Ret);
                }
                else
                {
                    serviceResponse = new ServiceResponse<bool>(false, response.ReasonPhrase, System.Net.HttpStatusCode.BadRequest);
                }
                return serviceResponse;
            }
        }
        //签收订单
        public async Task<ServiceResponse<bool>> ReceiveOrder(string orderId)
        {
            using (var http = RestUtils.GetHttpClient())
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(new { orderId = orderId }), Encoding.UTF8, "application/json");

                var response = await http.PostAsync(RestUtils.BASE_URL + RECEIVE_ORDER, stringContent);

                string jsonDoc = await response.Content.ReadAsStringAsync();

                ServiceResponse<bool> serviceResponse;

                if (RestUtils.ResponseSucceeded(response) && !string.IsNullOrEmpty(jsonDoc))
                {
                    var customData = JsonConvert.DeserializeObject<RootObject<object>>(jsonDoc);
                    serviceResponse = new ServiceResponse<bool>(true, customData.Msg, customData.Ret);
                }
                else
                {
                    serviceResponse = new ServiceResponse<bool>(false, response.ReasonPhrase, System.Net.HttpStatusCode.BadRequest);
                }
                return serviceResponse;
            }
        }

        //订单详情
        public async Task<ServiceResponse<OrderDetail>> GetOrderDetail(string orderId)
        {
            using (var http = RestUtils.GetHttpClient())
            {
                var collection = new Dictionary<string, string>
                {
                    { "orderId", orderId },
                };
                // orderId is escaped the same way as the list parameters.
                var str = $"{RestUtils.BASE_URL}{ORDER_DETAIL}?{(await new FormUrlEncodedContent(collection).ReadAsStringAsync())}";

                var response = await http.GetAsync(str);

                string jsonDoc = await response.Content.ReadAsStringAsync();

                ServiceResponse<OrderDetail> serviceResponse;

                if (RestUtils.ResponseSucceeded(response) && !string.IsNullOrEmpty(jsonDoc))
                {
                    var customData = JsonConvert.DeserializeObject<RootObject<OrderDetail>>(jsonDoc);
                    serviceResponse = new ServiceResponse<OrderDetail>(customData.Data, customData.Msg, customData.Ret);
                }
                else
                {
                    serviceResponse = new ServiceResponse<OrderDetail>(null, response.ReasonPhrase, System.Net.HttpStatusCode.BadRequest);
                }
                return serviceResponse;
            }
        }

        #endregion

    }
}
