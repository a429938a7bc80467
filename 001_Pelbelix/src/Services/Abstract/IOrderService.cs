/*
 * Declares order detail and list queries, order confirmation and submission, and single-step
 * status actions on an order. Both list queries filter by a plain int status. Each status action
 * takes only an order id and reports success as a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbelix.NetWork;
using Pelbelix.Models;

namespace Pelbelix.Services.Abstract
{
    public interface IOrderService
    {
        Task<ServiceResponse<OrderDetail>> GetOrderDetail(string orderId);

        Task<ServiceResponse<List<MyOrderItem>>> GetMyOrderItemList(int status, int pageNumber, int pageSize);
        Task<ServiceResponse<List<MyOrderItem>>> GetMySellingOrderItemList(int status, int pageNumber, int pageSize);

        /// <summary>
        /// Confirmation data is built from a goods id, before any order id exists.
        /// </summary>
        Task<ServiceResponse<ConfirmOrder>> GetConfirmOrder(string goodsId);
        Task<ServiceResponse<SubmitOrderResult>> SubmitConfirmOrder(SubmitOrderItem item);

        Task<ServiceResponse<bool>> ProcessOrder(string orderId);

        Task<ServiceResponse<bool>> PrepareOrder(string orderId);

        Task<ServiceResponse<bool>> DeliverOrder(string orderId);

        Task<ServiceResponse<bool>> ReceiveOrder(string orderId);
    }
}
