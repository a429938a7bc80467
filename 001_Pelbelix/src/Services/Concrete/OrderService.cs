/*
 * Wraps the order endpoints: it lists a buyer's orders and a shop's orders, fetches and submits a
 * purchase confirmation, moves an order through accept, produce, deliver and receipt steps, and
 * loads one order's details. Read calls put their arguments in an escaped query string and use
 * GetAsyncJson. Write calls send an object as the body through PostAsyncJson. No fields are kept
 * between calls, so nothing here enforces the order of the order steps.
 */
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

namespace Pelbelix.Services.Concrete
{
    /// <summary>
    /// Stateless wrapper: every method sends one request on its own client and folds the reply into
    /// a ServiceResponse. The server's own verdict is in ErrorCode and Message.
    /// </summary>
    public class OrderService : IOrderService
    {
        /// <summary>
        /// All paths are relative and appended directly to NetworkConstant.BASEURL.
        /// </summary>
        private const string ORDER_LIST = "orders/getUserOrdersList";
        /// <summary>
        /// Called with the same three query parameters as ORDER_LIST; only the path differs.
        /// </summary>
        private const string SELLING_ORDER_LIST = "orders/queryShopOrders";
        private const string PROCESS_ORDER = "orders/shopOrderAccept";
        private const string PREPARE_ORDER = "orders/shopOrderProduce";
        private const string DELIVER_ORDER = "orders/shopOrderDelivery";
        private const string RECEIVE_ORDER = "orders/orderConfirm";
        private const string ORDER_DETAIL = "orders/getOrderDetails";
        private const string GET_CONFIRM_ORDER = "cart/purchaseConfirm";
        private const string SUBMIT_ORDER = "orders/subOrders";

        /// <summary>
        /// There are no dependencies or fields to set up, so any instance behaves like any other.
        /// </summary>
        public OrderService()
        {

        }

        #region Order
        public async Task<ServiceResponse<List<MyOrderItem>>> GetMyOrderItemList(int status, int pageNumber, int pageSize)
        {
            // Each call creates and disposes its own client. The body is read before the block
            // ends. Network failures and timeouts are not caught here and reach the caller as
            // exceptions.
            using (var http = new HttpClient())
            {
                var collection = new Dictionary<string, string>
                {
                    { "orderType", status.ToString() },
                    { "pageNum", pageNumber.ToString() },
                    { "pageSize", pageSize.ToString() }
                };
                // FormUrlEncodedContent is used only to produce an escaped query string. For
                // status 1, page 2 and size 10 this gives "orderType=1&pageNum=2&pageSize=10". The
                // relative path has no leading slash, so BASEURL must end with one.
                var str = $"{NetworkConstant.BASEURL}{ORDER_LIST}?{(await new FormUrlEncodedContent(collection).ReadAsStringAsync())}";
                return await http.GetAsyncJson<List<MyOrderItem>>(str);
            }
        }

        /// <summary>
        /// Query building is identical to GetMyOrderItemList, and the same item type comes back.
        /// The two lists differ only in which path the server answers on.
        /// </summary>
        public async Task<ServiceResponse<List<MyOrderItem>>> GetMySellingOrderItemList(int status, int pageNumber, int pageSize)
        {
            using (var http = new HttpClient())
            {
                var collection = new Dictionary<string, string>
                {
                    { "orderType", status.ToString() },
                    { "pageNum", pageNumber.ToString() },
                    { "pageSize", pageSize.ToString() }
                };
                var str = $"{NetworkConstant.BASEURL}{SELLING_ORDER_LIST}?{(await new FormUrlEncodedContent(collection).ReadAsStringAsync())}";
                return await http.GetAsyncJson<List<MyOrderItem>>(str);
            }
        }

        public async Task<ServiceResponse<ConfirmOrder>> GetConfirmOrder(string goodsId)
        {
            using (var http = new HttpClient())
            {
                var collection = new Dictionary<string, string>
                {
                    { "goodsId", goodsId },
                };
                // FormUrlEncodedContent escapes the value, so a goodsId of "a b&c" is sent as
                // "goodsId=a+b%26c" and cannot split into extra parameters.
                var str = $"{NetworkConstant.BASEURL}{GET_CONFIRM_ORDER}?{(await new FormUrlEncodedContent(collection).ReadAsStringAsync())}";

                return await http.GetAsyncJson<ConfirmOrder>(str);
            }
        }

        public async Task<ServiceResponse<SubmitOrderResult>> SubmitConfirmOrder(SubmitOrderItem item)
        {
            using (var http = new HttpClient())
            {
                // The item is passed as the request body and the URL comes second. This is plain
                // concatenation, so the same trailing-slash rule on BASEURL applies.
                return await http.PostAsyncJson<SubmitOrderResult>(item, NetworkConstant.BASEURL + SUBMIT_ORDER);
            }
        }

        //接受订单
        public async Task<ServiceResponse<bool>> ProcessOrder(string orderId)
        {
            using (var http = new HttpClient())
            {
                // The anonymous object's property name, not the parameter name, is the field the
                // server receives. Renaming the method parameter leaves the body unchanged, but
                // renaming the left-hand orderId changes it.
                return await http.PostAsyncJson<bool>(new { orderId = orderId }, NetworkConstant.BASEURL + PROCESS_ORDER);
            }
        }
        //开始制作订单
        public async Task<ServiceResponse<bool>> PrepareOrder(string orderId)
        {
            using (var http = new HttpClient())
            {
                // Same single-field body as ProcessOrder; only the path selects the step.
                return await http.PostAsyncJson<bool>(new { orderId = orderId }, NetworkConstant.BASEURL + PREPARE_ORDER);
            }
        }
        //送出订单
        public async Task<ServiceResponse<bool>> DeliverOrder(string orderId)
        {
            using (var http = new HttpClient())
            {
                // Same body shape again; the bool result carries the server's answer for the
                // delivery step.
                return await http.PostAsyncJson<bool>(new { orderId = orderId }, NetworkConstant.BASEURL + DELIVER_ORDER);
            }
        }
        //签收订单
        public async Task<ServiceResponse<bool>> ReceiveOrder(string orderId)
        {
            using (var http = new HttpClient())
            {
                // Unlike the three shop steps above, this path sits outside the shop endpoints but
                // takes the same body.
                return await http.PostAsyncJson<bool>(new { orderId = orderId }, NetworkConstant.BASEURL + RECEIVE_ORDER);
            }
        }

        //订单详情
        public async Task<ServiceResponse<OrderDetail>> GetOrderDetail(string orderId)
        {
            using (var http = new HttpClient())
            {
                var collection = new Dictionary<string, string>
                {
                    { "orderId", orderId },
                };
                // orderId is escaped the same way as goodsId above, so reserved characters in an
                // id stay inside its value.
                var str = $"{NetworkConstant.BASEURL}{ORDER_DETAIL}?{(await new FormUrlEncodedContent(collection).ReadAsStringAsync())}";

                return await http.GetAsyncJson<OrderDetail>(str);
            }
        }

        #endregion

    }
}
