/*
 * Defines the shapes that Json.NET fills when reading an order's detail. The root object holds the
 * order's log entries, its header data, receiver and payment data, and the list of goods. Each
 * property maps to a JSON key through JsonProperty, so the C# names can differ from the keys.
 * Every scalar, including times, amounts and the paid flag, is kept as a string, so callers parse
 * values themselves.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pelbelix.Models
{
	public class OrderDetail
	{
		public OrderDetail() { }

		#region [ JSON Properties ]

		/// <summary>
		/// Keys absent from the JSON leave these properties null, so readers must check before use.
		/// </summary>
		[JsonProperty(PropertyName = "logs")]
		public List<OrderLog> Logs { get; set; }

		[JsonProperty(PropertyName = "orderInfo")]
		public OrderInfo OrderInfo { get; set; }

        /// <summary>
        /// The "receiverInfo" key fills a property named RecipientInfo.
        /// </summary>
        [JsonProperty(PropertyName = "receiverInfo")]
        public RecipientInfo RecipientInfo { get; set; }

		[JsonProperty(PropertyName = "payInfo")]
		public PaymentInfo PaymentInfo { get; set; }

		[JsonProperty(PropertyName = "goodsList")]
		public List<GoodInfo> GoodInfos { get; set; }

        #endregion

    }

    #region [ Json Object ]

    /// <summary>
    /// One timestamped text entry of the order's history.
    /// </summary>
    public class OrderLog
    {
        public OrderLog() { }

        [JsonProperty(PropertyName = "logTime")]
        public string Time { get; set; }

        [JsonProperty(PropertyName = "logContent")]
        public string Content { get; set; }
    }
	public class OrderInfo
	{
		public OrderInfo() { }

		[JsonProperty(PropertyName = "orderNo")]
		public string OrderNo { get; set; }

		[JsonProperty(PropertyName = "orderType")]
		public string OrderType { get; set; }

		/// <summary>
		/// The same "goodsPort" key is also mapped by GoodInfo for each item.
		/// </summary>
		[JsonProperty(PropertyName = "goodsPort")]
		public string PortOfDelivery { get; set; }

		[JsonProperty(PropertyName = "arrivalTime")]
		public string EstimatedArrivingDate { get; set; }

		[JsonProperty(PropertyName = "orderTime")]
		public string OrderDate { get; set; }

		[JsonProperty(PropertyName = "orderStatus")]
		public string OrderStatus { get; set; }
	}

    public class RecipientInfo {
        public RecipientInfo() { }

        [JsonProperty(PropertyName = "userName")]
        public string Recipient { get; set; }

        [JsonProperty(PropertyName = "userAddress")]
        public string Address { get; set; }

        [JsonProperty(PropertyName = "userContact")]
        public string Telephone { get; set; }
    }

	public class PaymentInfo {
        public PaymentInfo() { }

        [JsonProperty(PropertyName = "bankName")]
        public string BankName { get; set; }

        [JsonProperty(PropertyName = "cardNo")]
        public string AccountNumber { get; set; }

        [JsonProperty(PropertyName = "contact")]
        public string PelbelixTelephone { get; set; }

        [JsonProperty(PropertyName = "qqNo")]
        public string PelbelixQQ { get; set; }

        /// <summary>
        /// Read as a string rather than a bool, so the caller decides which text counts as paid.
        /// </summary>
        [JsonProperty(PropertyName = "hasPay")]
        public string HasPay { get; set; }
    }

	/// <summary>
	/// Inherits CarInfo's members and adds the item's port, total and deposit amounts, and shop
	/// name.
	/// </summary>
	public class GoodInfo : CarInfo {
		public GoodInfo() { }

        [JsonProperty(PropertyName = "goodsPort")]
        public string PortOfDelivery { get; set; }

        [JsonProperty(PropertyName = "orderMoney")]
        public string TotalAmount { get; set; }

        [JsonProperty(PropertyName = "goodsEarnest")]
        public string DepositeAmount { get; set; }

        [JsonProperty(PropertyName = "shopName")]
        public string ShopName { get; set; }
	}

    #endregion
}
