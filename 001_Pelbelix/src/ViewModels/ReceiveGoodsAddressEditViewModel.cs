/*
 * Drives the page that adds or edits a delivery address. It holds one AddressItem bound to the
 * form and fills its three area levels from province, city and district picker messages. The
 * yes/no commands set the item's default flag and swap the two indicator images. SaveCommand
 * validates the form, calls the account service's add or edit method according to EditAddressType,
 * broadcasts the result through MessagingCenter and pops the page; DeleteCommand does the same for
 * removal. Subscriptions are made in the constructor and removed by both back-navigation
 * overrides.
 */
using System;

using Xamarin.Forms;
using Pelbelix.Helpers;
using Pelbelix.Services.Abstract;
using Pelbelix.Models;
using Pelbelix.NetWork;
using System.Threading.Tasks;

namespace Pelbelix.ViewModels
{
	public class ReceiveGoodsAddressEditViewModel : BaseViewModel
	{
		IAccountService _service;

		public ReceiveGoodsAddressEditViewModel()
		{
			RegisterMessager();
			_service = XLabs.Ioc.Resolver.Resolve<IAccountService>();

		}

		private EnumEditAddressType _editAddressType;
		public EnumEditAddressType EditAddressType
		{
			get
			{
				return _editAddressType;
			}
			set
			{
				if (_editAddressType == value)
				{
					return;
				}
				_editAddressType = value;
				// IsShowDeleteText is computed from this type, so it is re-raised here. Add hides
				// the delete text, and any other type shows it.
				NotifyPropertyChanged("IsShowDeleteText");
				NotifyPropertyChanged("EditAddressType");
			}
		}

		AddressItem address = new AddressItem();
		public string FullAddress
		{
			get
			{
				return Address.AreaName1 + Address.AreaName2 + Address.AreaName3;
			}
		}

		public bool IsShowDeleteText
		{
			get
			{
				return EditAddressType != EnumEditAddressType.Add;
			}
		}

		public AddressItem Address
		{
			get
			{
				return address;
			}
			set
			{
				if (address == value)
				{
					return;
				}
				address = value;
				// Replacing the whole item re-raises everything that depends on it, including the
				// command properties, so bindings pick up commands that act on the new item.
				NotifyPropertyChanged("FullAddress");
				NotifyPropertyChanged("SetYesCommand");
				NotifyPropertyChanged("SetNoCommand");
				NotifyPropertyChanged("Address");
				// Null, empty or "0" counts as not default. For example, "1" puts select_3 on the
				// yes side, the same images that SetYesCommand sets.
				if (string.IsNullOrEmpty(address.IsDefault) || address.IsDefault == "0")
				{
					YesImageSource = "Images/Car/select_4";
					NoImageSource = "Images/Car/select_3";
				}
				else
				{
					YesImageSource = "Images/Car/select_3";
					NoImageSource = "Images/Car/select_4";
				}
			}
		}

		private string _yesImageSource = "Images/Car/select_4";
		public string YesImageSource
		{
			get
			{
				return _yesImageSource;
			}
			set
			{
				if (string.Equals(_yesImageSource, value, StringComparison.Ordinal))
				{
					return;
				}
				_yesImageSource = value;
				NotifyPropertyChanged("YesImageSource");
			}
		}

		private string _noImageSource = "Images/Car/select_3";
		public string NoImageSource
		{
			get
			{
				return _noImageSource;
			}
			set
			{
				if (string.Equals(_noImageSource, value, StringComparison.Ordinal))
				{
					return;
				}
				_noImageSource = value;
				NotifyPropertyChanged("NoImageSource");
			}
		}

		/// <summary>
		/// Fields are checked in a fixed order, and the check stops at the first missing one, so
		/// each save attempt shows at most one warning toast. All three area ids are required, and
		/// the picker messages supply them.
		/// </summary>
		private bool IsValidateInput()
		{
			if (string.IsNullOrEmpty(Address.UserName))
			{
				DisplayWarningToast("姓名不能为空！");
				return false;
			}

			if (string.IsNullOrEmpty(Address.UserPhone))
			{
				DisplayWarningToast("电话号码不能为空！");
				return false;
			}

			if (string.IsNullOrEmpty(Address.AreaId1) ||
				string.IsNullOrEmpty(Address.AreaId2) ||
				string.IsNullOrEmpty(Address.AreaId3))
			{
				DisplayWarningToast("所在地区不能为空！");
				return false;
			}

			if (string.IsNullOrEmpty(Address.AddressDetail))
			{
				DisplayWarningToast("详细地址不能为空！");
				return false;
			}

			return true;
		}

		public Command DeleteCommand
		{
			get
			{
				return new Command(async () =>
					{
						ServiceResponse<bool> reponse = await _service.AddressDelete(Address.Id);
						// Both the call and the returned flag must succeed. Otherwise the service
						// error message is shown.
						if (reponse.Message == null && reponse.Value)
						{
							MessagingCenter.Send<object, string>(
								this,
								MessageConstant.MSG_ID_MEMBER_EDIT_ADDRESS,
								MessageConstant.MSG_VALUE_DELETE);
							await Navigation.PopAsync();
						}
						else
						{
							DisplayErrorToast(reponse.Message);
						}
					});

			}
		}

		public Command SaveCommand
		{
			get
			{
				return new Command(async () =>
					{
						// Validation runs before any service call. A failed check leaves the page
						// open with the toast showing.
						if (!IsValidateInput())
							return;
						if (EditAddressType == EnumEditAddressType.Add)
						{
							ServiceResponse<AddressItem> reponse = await _service.AddressAdd(Address);
							// Success needs a null Message and a non-null returned item. Listeners
							// receive the item returned by the service, not the local form copy.
							if (reponse.Message == null && reponse.Value != null)
							{
								MessagingCenter.Send<ReceiveGoodsAddressEditViewModel, AddressItem>(
									this,
									MessageConstant.MSG_ID_ADD_ADDRESS,
									reponse.Value);
								await Navigation.PopAsync();
							}
							else
							{
								DisplayErrorToast(reponse.Message);
							}
						}
						else
						{
							ServiceResponse<bool> editReponse = await _service.AddressEdit(Address);
							if (editReponse.Message == null && editReponse.Value)
							{
								// Edit and delete share one message id and differ only in the
								// string value, so listeners tell them apart by that value.
								MessagingCenter.Send<object, string>(
									this,
									MessageConstant.MSG_ID_MEMBER_EDIT_ADDRESS,
									MessageConstant.MSG_VALUE_EDIT);
								await Navigation.PopAsync();
							}
							else
							{
								DisplayErrorToast(editReponse.Message);
							}
						}
					});
			}
		}

		/// <summary>
		/// 设置为默认
		/// </summary>
		/// <value>The set yes command.</value>
		public Command SetYesCommand
		{
			get
			{
				return new Command(() =>
					{
						// The flag is written as the string "1" because IsDefault is a string
						// property.
						Address.IsDefault = "1";
						YesImageSource = "Images/Car/select_3";
						NoImageSource = "Images/Car/select_4";
					});
			}
		}

		/// <summary>
		/// 设置为不默认
		/// </summary>
		/// <value>The set no command.</value>
		public Command SetNoCommand
		{
			get
			{
				return new Command(() =>
					{
						Address.IsDefault = "0";
						YesImageSource = "Images/Car/select_4";
						NoImageSource = "Images/Car/select_3";
					});
			}
		}

		private void RegisterMessager()
		{

			MessagingCenter.Subscribe<RegisterSelectProvinceViewModel, string[]>(
				this,
				MessageConstant.MSG_ID_SELLER_REGISTER_PROVINCE, (sender, arg) =>
				{
					// The id is taken from index 0 and the display name from index 1. Setting the
					// name also raises FullLocation and WholeAddress on the item.
					Address.AreaId1 = arg[0];
					Address.AreaName1 = arg[1];
				});

			MessagingCenter.Subscribe<RegisterSelectCityViewModel, string[]>(
				this,
				MessageConstant.MSG_ID_SELLER_REGISTER_CITY, (sender, arg) =>
				{
					Address.AreaId2 = arg[0];
					Address.AreaName2 = arg[1];
				});

			MessagingCenter.Subscribe<RegisterSelectDistrictViewModel, string[]>(
				this,
				MessageConstant.MSG_ID_SELLER_REGISTER_DISTRICT, (sender, arg) =>
				{
					Address.AreaId3 = arg[0];
					Address.AreaName3 = arg[1];
				});
		}

		private void UnRegisterMessager()
		{
			MessagingCenter.Unsubscribe<RegisterSelectProvinceViewModel, string[]>(
				this,
				MessageConstant.MSG_ID_SELLER_REGISTER_PROVINCE);

			MessagingCenter.Unsubscribe<RegisterSelectCityViewModel, string[]>(
				this,
				MessageConstant.MSG_ID_SELLER_REGISTER_CITY);

			MessagingCenter.Unsubscribe<RegisterSelectDistrictViewModel, string[]>(
				this,
				MessageConstant.MSG_ID_SELLER_REGISTER_DISTRICT);

		}

		/// <summary>
		/// The title depends on EditAddressType, so that property must be set before the page
		/// appears. Any value other than Edit gets the add title.
		/// </summary>
		public override void OnAppearing()
		{
			base.OnAppearing();
			if (EditAddressType == EnumEditAddressType.Edit)
			{
				Title = "编辑收货地址";
			}
			else
			{
				Title = "增加收货地址";
			}


		}

		public override bool OnBackButtonPressed()
		{
			// The subscriptions are removed here and in ExecuteBackCommand, so picker messages
			// stop reaching this instance whichever back route the user takes.
			UnRegisterMessager();
			return base.OnBackButtonPressed();
		}

		public async override Task ExecuteBackCommand()
		{
			UnRegisterMessager();
			await base.ExecuteBackCommand();
		}
	}
}
