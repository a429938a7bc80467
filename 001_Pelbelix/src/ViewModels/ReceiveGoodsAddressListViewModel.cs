/*
 * Backs a page that lists the user's delivery addresses. On each appearance it asks the account
 * service for the list and replaces the bound collection when the response carries no message.
 * Tapping an address in select mode publishes it through MessagingCenter and pops back to the
 * caller. The add command pushes the edit page, set up to add a new address.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using XLabs.Forms.Mvvm;
using XLabs.Ioc;
using Xamarin.Forms;
using Pelbelix.Services.Abstract;
using System.Collections.ObjectModel;
using Pelbelix.Models;
using Pelbelix.Helpers;
using System.Windows.Input;
using XLabs.Forms.Controls;
using Pelbelix.NetWork;

namespace Pelbelix.ViewModels
{
	public class ReceiveGoodsAddressListViewModel : BaseViewModel
	{
		private readonly IAccountService _service;

		public ReceiveGoodsAddressListViewModel()
		{
			Title = "收货地址";
			_service = Resolver.Resolve<IAccountService>();
		}

		ObservableCollection<AddressItem> addressList;

		public ObservableCollection<AddressItem> AddressList
		{
			get
			{
				return addressList;
			}
			set
			{
				if (addressList != value)
				{
					addressList = value;
					NotifyPropertyChanged("AddressList");
				}
			}
		}

		/// <summary>
		/// Starts as an empty AddressItem rather than null, so bindings see an object before
		/// anything is selected.
		/// </summary>
		AddressItem selectedAddress = new AddressItem();

		public AddressItem SelectedAddress
		{
			get
			{
				return selectedAddress;
			}
			set
			{
				if (selectedAddress != value)
				{
					selectedAddress = value;
					NotifyPropertyChanged("SelectedAddress");
				}
			}
		}

		/// <summary>
		/// Set by the order page that asks for an address; only then does a tap send it back.
		/// </summary>
		public bool IsSelectMode { get; set; }

		ICommand selectedCommand;
		public ICommand SelectedCommand
		{
			get
			{
				// Built once and cached in the field, whereas AddNewAddressCommand builds a new
				// Command on every get.
				return selectedCommand ??
					(selectedCommand = new Command(async (obj) =>
					{
						if (!IsSelectMode)
							return;
						// If the tapped parameter is not an AddressItem, address is null and
						// subscribers receive null.
						var address = obj as AddressItem;

						// The message is sent before popping, so the subscriber has the address
						// when its page shows again.
						MessagingCenter.Send<ReceiveGoodsAddressListViewModel, AddressItem>(this,
							MessageConstant.MSG_ID_SELECTED_ADDRESS, address);
						await this.Navigation.PopAsync();
					}));
			}
		}

		public async Task GetAddressList()
		{
			var response = new ServiceResponse<List<AddressItem>>();

			response = await _service.GetAddressList();
			// A null Message marks success; on any other response the current list stays as it
			// was.
			if (response.Message == null)
			{
				AddressList = new ObservableCollection<AddressItem>(response.Value);
			}

		}

		public ICommand AddNewAddressCommand
		{
			get
			{
				return new Command(async (obj) =>
				{
					await Navigation.PushAsync<ReceiveGoodsAddressEditViewModel>((v, p) =>
					{
						// The callback sets up the new view model before its page shows, marking
						// it for adding rather than editing.
						v.EditAddressType = EnumEditAddressType.Add;
					});
				});
			}
		}

		public override void OnAppearing()
		{
			base.OnAppearing();
			// The load is queued on the main thread without being awaited, so the page shows before
			// the list arrives and reloads on every appearance. A failed load is shown.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					await this.GetAddressList();
				}
				catch (Exception ex)
				{
					DisplayErrorToast(ex.Message);
				}
			});
		}

	}
}
