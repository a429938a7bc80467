/*
 * Json.NET models for an order list. Each JsonProperty maps a lowercase JSON key to a property,
 * and MyOrderItem nests its goods as a list of Item. Every value, amounts and flags included, is
 * kept as a string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Pelbelix.Models
{
	public class Item {
		[JsonProperty(PropertyName="goodsId")]
		public string ItemId {
			get;
			set;
		}

		[JsonProperty(PropertyName="goodsName")]
		public string ItemName {
			get;
			set;
		}

		[JsonProperty(PropertyName="goodsImg")]
		public string ItemImage {
			get;
			set;
		}
	}

	public class MyOrderItem
	{
		[JsonProperty(PropertyName="orderId")]
		public string OrderId {
			get;
			set;
		}

		[JsonProperty(PropertyName="orderNo")]
		public string OrderNo {
			get;
			set;
		}

		/// <summary>
		/// Items is a public field, not a property; the attribute still maps goodsList onto it.
		/// </summary>
		[JsonProperty(PropertyName="goodsList")]
		public List<Item> Items;

		[JsonProperty(PropertyName="userName")]
		public string Recipient {
			get;
			set;
		}

		[JsonProperty(PropertyName="userAddress")]
		public string RecipientAddress {
			get;
			set;
		}

		[JsonProperty(PropertyName="orderTime")]
		public string OrderDate {
			get;
			set;
		}

		[JsonProperty(PropertyName="earnestMoney")]
		public string DepositAmount {
			get;
			set;
		}

		[JsonProperty(PropertyName="totalMoney")]
		public string totalAmount {
			get;
			set;
		}

		[JsonProperty(PropertyName="orderStatus")]
		public string OrderStatus {
			get;
			set;
		}

		[JsonProperty(PropertyName="hasPay")]
		public string HasPay {
			get;
			set;
		}

		[JsonProperty(PropertyName="isAppraises")]
		public string HasComment {
			get;
			set;
		}

		[JsonProperty(PropertyName="shopName")]
		public string ShopName {
			get;
			set;
		}

		public string DealerIcon {
			get;
			set;
		}
		public MyOrderItem ()
		{
			// Default icon path. DealerIcon has no JsonProperty, so only a JSON key matching its
			// own name could replace it.
			DealerIcon = "Images/Account/seller_default";
		}
	}
}
