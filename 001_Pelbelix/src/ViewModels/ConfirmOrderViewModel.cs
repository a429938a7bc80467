/*
 * Backs an order-confirmation screen. Setting GoodsId starts a fetch of the goods, payment types
 * and saved addresses from the order service, and messages from the pages this view model pushes
 * fill in the address, payment and delivery choices. The subscriptions are made in the constructor
 * and removed in both back handlers. SubmitOrderCommand checks that all three choices are set,
 * sends them with the remark, and on success pushes the result page with the service's reply.
 */
using System;
using System.Collections.Generic;
using Pelbelix.Models;
using Xamarin.Forms;
using System.Linq;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
	public class ConfirmOrderViewModel : BaseViewModel
	{
		private readonly IOrderService _service;

		AddressItem sAddress;

		/// <summary>
		/// The "-1" value marks an unchosen payment type, and IsValid tests for exactly this value.
		/// </summary>
		NameValueItem sPayType = new NameValueItem { name = "请选择", value = "-1" };

		public ConfirmOrderViewModel()
		{
			Title = "确认订单";

			_service = Resolver.Resolve<IOrderService>();

			RegisterMessaging();
		}

		/// <summary>
		/// MessagingCenter matches on both the sender type and the key, so each publisher must send
		/// with exactly the view model type named here. Adding a new address and picking an
		/// existing one both end up in SelectedAddress.
		/// </summary>
		private void RegisterMessaging()
		{
			//选择地址
			MessagingCenter.Subscribe<ReceiveGoodsAddressListViewModel, AddressItem>(this, MessageConstant.MSG_ID_SELECTED_ADDRESS, (sender, arg) =>
			{
				SelectedAddress = arg;
			});
			//选择配送方式
			MessagingCenter.Subscribe<TransportTypeViewModel, FactorItem>(this, MessageConstant.MSG_ID_TRANSPORT_TYPE, (sender, args) =>
			{
				SelectedTransportType = args;
			});
			//选择支付方式
			MessagingCenter.Subscribe<PayTypeViewModel, NameValueItem>(this, MessageConstant.MSG_ID_PAY_TYPE, (sender, args) =>
			{
				SelectedPayType = args;
			});
			//新增地址
			MessagingCenter.Subscribe<ReceiveGoodsAddressEditViewModel, AddressItem>(this, MessageConstant.MSG_ID_ADD_ADDRESS, (sender, args) =>
			{
				SelectedAddress = args;
			});
		}



		/// <summary>
		/// Each call must repeat the generic arguments and key of its Subscribe call; a mismatched
		/// pair would leave that subscription alive after this page closes.
		/// </summary>
		private void UnRegisterMessaging()
		{
			MessagingCenter.Unsubscribe<ReceiveGoodsAddressListViewModel, AddressItem>(this, MessageConstant.MSG_ID_SELECTED_ADDRESS);
			MessagingCenter.Unsubscribe<TransportTypeViewModel, FactorItem>(this, MessageConstant.MSG_ID_TRANSPORT_TYPE);
			MessagingCenter.Unsubscribe<PayTypeViewModel, NameValueItem>(this, MessageConstant.MSG_ID_PAY_TYPE);
			MessagingCenter.Unsubscribe<ReceiveGoodsAddressEditViewModel, AddressItem>(this, MessageConstant.MSG_ID_ADD_ADDRESS);
		}

		public AddressItem SelectedAddress
		{
			get { return sAddress; }
			set
			{
				if (sAddress != value)
				{
					sAddress = value;
					// IsShowAddButton has no setter and is derived from this property, so its
					// change is raised here.
					NotifyPropertyChanged("IsShowAddButton");
					NotifyPropertyChanged("SelectedAddress");
				}
			}
		}

		public NameValueItem SelectedPayType
		{
			get { return sPayType; }
			set
			{
				if (sPayType != value)
				{
					sPayType = value;
					NotifyPropertyChanged("SelectedPayType");
				}
			}
		}

		List<NameValueItem> pType;

		public List<NameValueItem> PayTypeList
		{
			get { return pType; }
			set
			{
				if (pType != value)
				{
					pType = value;
					NotifyPropertyChanged("PayTypeList");
				}
			}
		}

		CarInfo order;

		public CarInfo OrderInfo
		{
			get { return order; }
			set
			{
				if (order != value)
				{
					order = value;
					NotifyPropertyChanged("OrderInfo");
				}
			}
		}

		/// <summary>
		/// Same "-1" sentinel as the payment type, checked in IsValid.
		/// </summary>
		FactorItem sTransport = new FactorItem { Name = "请选择", Id = "-1" };

		public FactorItem SelectedTransportType
		{
			get { return sTransport; }
			set
			{
				if (sTransport != value)
				{
					sTransport = value;
					NotifyPropertyChanged("SelectedTransportType");
				}
			}
		}

		string remark;

		public string Remark
		{
			get { return remark; }
			set
			{
				if (!string.Equals(remark, value, StringComparison.Ordinal))
				{
					remark = value;
					NotifyPropertyChanged("Remark");
				}
			}
		}

		public bool IsShowAddButton
		{
			get { return SelectedAddress == null; }
		}

		string goodsId;

		public string GoodsId
		{
			get { return goodsId; }
			set
			{
				if (!string.Equals(goodsId, value, StringComparison.Ordinal))
				{
					goodsId = value;
					NotifyPropertyChanged("GoodsId");
					// The ordinal check above means setting the same id again does not start
					// another fetch.
					Task.Factory.StartNew(async () => { await GetConfirmOrderInfo(); });
				}
			}
		}

		/// <summary>
		/// A null ErrorCode means success; on an error nothing is changed. The default address is
		/// the first one whose IsDefault is "1". If none matches, FirstOrDefault yields null, which
		/// clears any earlier choice and shows the add button again.
		/// </summary>
		public async Task GetConfirmOrderInfo()
		{
			var response = await _service.GetConfirmOrder(GoodsId);

			if (response.ErrorCode == null)
			{
				OrderInfo = response.Value.goods;
				PayTypeList = response.Value.paytypes;
				if (response.Value != null && response.Value.addressList != null)
				{
					SelectedAddress = response.Value.addressList.FirstOrDefault(a => a.IsDefault == "1");
				}
			}
		}

		/// <summary>
		/// Each payment type is copied into a FactorItem, with value becoming Id and name becoming
		/// Name. PayTypeList must already be loaded by GetConfirmOrderInfo, because a null list
		/// throws in the loop.
		/// </summary>
		public Command PushToPayTypePage
		{
			get
			{
				return new Command(async () =>
				{
					var payFactorList = new List<FactorItem>();
					foreach (var item in PayTypeList)
					{
						var f = new FactorItem { Id = item.value, Name = item.name };
						payFactorList.Add(f);
					}

					await Navigation.PushAsync<PayTypeViewModel>((v, p) =>
					{
						v.PayTypeList = new System.Collections.ObjectModel.ObservableCollection<FactorItem>(payFactorList);
					});
				});
			}
		}

		public Command PushToTransportTypePage
		{
			get
			{
				return new Command(async () =>
				{
					await Navigation.PushAsync<TransportTypeViewModel>();
				});
			}
		}

		public Command PushToAddAddressCommand
		{
			get
			{
				return new Command(async () =>
				{
					await Navigation.PushAsync<ReceiveGoodsAddressEditViewModel>((v, p) =>
					{
						v.EditAddressType = EnumEditAddressType.Add;
					});
				});
			}
		}

		/// <summary>
		/// Passes the current address and turns on select mode. The chosen address arrives back
		/// through the MSG_ID_SELECTED_ADDRESS subscription.
		/// </summary>
		public Command PushToAddressListCommand
		{
			get
			{
				return new Command(async () =>
				{
					await Navigation.PushAsync<ReceiveGoodsAddressListViewModel>((v, p) =>
					{
						{
							v.SelectedAddress = SelectedAddress;
							v.IsSelectMode = true;
						}
					});
				});
			}
		}

		/// <summary>
		/// Checks address, then payment, then delivery. Only the first missing choice gets a
		/// warning toast, and the method then returns false.
		/// </summary>
		bool IsValid()
		{
			if (SelectedAddress == null)
			{
				DisplayWarningToast("请选择收货地址！");
				return false;
			}

			if (SelectedPayType == null || SelectedPayType.value == "-1")
			{
				DisplayWarningToast("请选择支付方式！");
				return false;
			}

			if (SelectedTransportType == null || SelectedTransportType.Id == "-1")
			{
				DisplayWarningToast("请选择配送方式！");
				return false;
			}

			return true;
		}

		public Command SubmitOrderCommand
		{
			get
			{
				return new Command(async () =>
				{
					if (IsValid())
					{
						// The delivery option's Id is sent as isself and the payment value as
						// payway. Remark stays null if the user never typed one.
						var subOrder = new SubmitOrderItem
						{
							code = OrderInfo.Id,
							consigneeId = SelectedAddress.Id,
							isself = SelectedTransportType.Id,
							payway = SelectedPayType.value,
							remarks = Remark
						};

						var response = await _service.SubmitConfirmOrder(subOrder);

						// On failure, the service's message is shown and the user stays on this
						// page.
						if (response.ErrorCode == null)
						{
							var sResult = response.Value;
							await Navigation.PushAsync<SubmitOrderSuccessViewModel>((v, p) => { v.SubmitResult = sResult; });
						}
						else
						{
							DisplayErrorToast(response.Message);
						}
					}
				});
			}
		}

		/// <summary>
		/// Unsubscribing before leaving stops this view model from receiving selections made on
		/// later pages.
		/// </summary>
		public override bool OnBackButtonPressed()
		{
			UnRegisterMessaging();

			return base.OnBackButtonPressed();
		}

		/// <summary>
		/// Executes the back command.
		/// </summary>
		/// <returns>Task.</returns>
		public override async Task ExecuteBackCommand()
		{
			UnRegisterMessaging();
			await base.ExecuteBackCommand();
		}
	}
}
