/*
 * Backs a registration screen that collects buyer or seller details, validates them and sends them
 * through the account service, then replaces itself with the matching home page on success. The
 * chosen role is read from and written to Settings.UserRoleSettings through UserRole. That role
 * decides which form section is shown and which validation and registration path
 * ExecuteRegisterCommand takes. Seller registration also needs a shop picture: SelectPicture fills
 * ImageData, ExecuteUploadShopImageCommand uploads it and stores the returned path in
 * ShopImageUrl, and RegisterSeller submits that path. Province, city and district arrive as
 * MessagingCenter messages, subscribed in the constructor and removed on the back paths, and
 * requesting an SMS code starts a one-minute countdown that locks the fetch button.
 */
using Pelbelix.Dependency;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using System;
using System.IO;
using System.Threading.Tasks;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Geolocation;
using XLabs.Platform.Services.Media;
using Command = Xamarin.Forms.Command;
using Device = Xamarin.Forms.Device;

namespace Pelbelix.ViewModels
{
    public class RegisterViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once in the constructor and used for the register, SMS, image upload and
        /// register-info update calls.
        /// </summary>
        private readonly IAccountService _service;
        /// <summary>
        /// Supplies the media picker that SelectPicture uses.
        /// </summary>
        private readonly IDevice _device;

        /// <summary>
        /// 序列化结果
        /// </summary>
        private byte[] _imageData;
        /// <summary>
        /// Starts as a fixed relative path set by the constructor and is replaced by the server
        /// path after a successful upload; both the seller registration and the follow-up update
        /// send it.
        /// </summary>
        private string _shopImageUrl;
        private string _telephone;
        private string _phoneNumber;
        private string _account;
        private string _password;
        private string _confirmPassword;
        private string _qq;
        private string _email;
        private string _validateCode;
        private string _time;
        private bool _enableFetchCode;
        private string _fetchValidateCodeButtonText;
        private string _shopName;
        private string _shopPhone;
        private string _companyName;
        private string _unifiedCode;
        private string _legalPersonName;
        /// <summary>
        /// The ids and names come in pairs from the selection messages; the ids are sent to the
        /// server, while the names only build CompanyLocation.
        /// </summary>
        private string _provinceId;
        private string _cityId;
        private string _districtId;
        private string _companyAddress;

        private string _province;
        private string _city;
        private string _district;

        /// <summary>
        /// The constructor and the two show commands always set these two flags to opposite values.
        /// </summary>
        private bool _isShowBuyerRegisterPage;
        private bool _isShowSellerRegisterPage;
        #region Init

        public RegisterViewModel()
            : base()
        {
            _service = Resolver.Resolve<IAccountService>();
            _device = Resolver.Resolve<IDevice>();

            EnableFetchCode = true;
            Title = MessageConstant.TEXT_TITLE_REGISTER;
            Telephone = AppConstant.COMPANY_TELEPHONE;

            // UserRole maps every stored value other than Buyer to Seller, so the seller section
            // is shown for any other setting.
            IsShowBuyerRegisterPage = UserRole == (int)EnumUserRole.Buyer ? true : false;
            IsShowSellerRegisterPage = !IsShowBuyerRegisterPage;

            ShopImageUrl = "Images/Account/shopimagesupload";
            FetchValidateCodeButtonText = MessageConstant.TEXT_BUTTON_FETCHVALIDATECODE;

            // Subscriptions are tied to this instance and are removed only in OnBackButtonPressed
            // and ExecuteBackCommand.
            RegisterMessager();
        }

        /// <summary>
        /// 用于接受Messager
        /// </summary>
        private void RegisterMessager()
        {
            // Each handler expects an array with the id at index 0 and the display name at index
            // 1; setting the name also raises a change for CompanyLocation.
            Xamarin.Forms.MessagingCenter.Subscribe<RegisterSelectProvinceViewModel, string[]>(this, MessageConstant.MSG_ID_SELLER_REGISTER_PROVINCE, (sender, arg) =>
            {
                ProvinceId = arg[0];//省Id
                Province = arg[1];//省name
            });

            Xamarin.Forms.MessagingCenter.Subscribe<RegisterSelectCityViewModel, string[]>(this, MessageConstant.MSG_ID_SELLER_REGISTER_CITY, (sender, arg) =>
            {
                CityId = arg[0];//市Id
                City = arg[1];//市name
            });

            Xamarin.Forms.MessagingCenter.Subscribe<RegisterSelectDistrictViewModel, string[]>(this, MessageConstant.MSG_ID_SELLER_REGISTER_DISTRICT, (sender, arg) =>
            {
                DistrictId = arg[0];//区Id
                District = arg[1];//区name
            });
        }
        /// <summary>
        /// 取消MessagerCenter注册
        /// </summary>
        private void UnRegisterMessager()
        {
            // Removes the same three sender-type and message-id pairs that RegisterMessager
            // subscribed, so the selection pages stop updating this instance.
            Xamarin.Forms.MessagingCenter.Unsubscribe<RegisterSelectProvinceViewModel, string[]>(this, MessageConstant.MSG_ID_SELLER_REGISTER_PROVINCE);

            Xamarin.Forms.MessagingCenter.Unsubscribe<RegisterSelectCityViewModel, string[]>(this, MessageConstant.MSG_ID_SELLER_REGISTER_CITY);

            Xamarin.Forms.MessagingCenter.Unsubscribe<RegisterSelectDistrictViewModel, string[]>(this, MessageConstant.MSG_ID_SELLER_REGISTER_DISTRICT);
        }
        #endregion
        #region Property
        public int UserRole
        {
            get
            {
                // Any stored value other than the Buyer value is reported as Seller.
                return Settings.UserRoleSettings == (int)EnumUserRole.Buyer ? (int)EnumUserRole.Buyer : (int)EnumUserRole.Seller;
            }
            set
            {
                // Compares against the mapped getter value, not the raw setting. Writing Seller
                // while an unrecognised value is stored therefore does nothing and leaves that
                // stored value in place.
                if (UserRole == value)
                {
                    return;
                }

                Settings.UserRoleSettings = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Has no equality check, so every assignment notifies, including assigning the same array
        /// again.
        /// </summary>
        public byte[] ImageData
        {
            get { return _imageData; }
            set
            {
                _imageData = value;
                NotifyPropertyChanged();
            }
        }

        public string ShopImageUrl
        {
            get { return _shopImageUrl; }
            set
            {
                // Ordinal equality skips the notification when the value is unchanged; the other
                // string properties follow the same pattern.
                if (string.Equals(_shopImageUrl, value, StringComparison.Ordinal)) return;
                _shopImageUrl = value;
                NotifyPropertyChanged();
            }
        }
        public string Telephone
        {
            get { return _telephone; }
            set
            {
                if (string.Equals(_telephone, value, StringComparison.Ordinal)) return;
                _telephone = value;
                // Also raises a change for TelephoneCommand, so bindings to the dial command are
                // re-read when the number changes.
                NotifyPropertyChanged("TelephoneCommand");
                NotifyPropertyChanged();
            }
        }
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                if (string.Equals(_phoneNumber, value, StringComparison.Ordinal)) return;
                _phoneNumber = value;
                NotifyPropertyChanged();
            }
        }
        public string Account
        {
            get { return _account; }
            set
            {
                if (string.Equals(_account, value, StringComparison.Ordinal)) return;
                _account = value;
                NotifyPropertyChanged();
            }
        }
        public string Password
        {
            get { return _password; }
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal)) return;
                _password = value;
                NotifyPropertyChanged();
            }
        }
        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set
            {
                if (string.Equals(_confirmPassword, value, StringComparison.Ordinal)) return;
                _confirmPassword = value;
                NotifyPropertyChanged();
            }
        }
        public string QQ
        {
            get { return _qq; }
            set
            {
                if (string.Equals(_qq, value, StringComparison.Ordinal)) return;
                _qq = value;
                NotifyPropertyChanged();
            }
        }
        public string Email
        {
            get { return _email; }
            set
            {
                if (string.Equals(_email, value, StringComparison.Ordinal)) return;
                _email = value;
                NotifyPropertyChanged();
            }
        }
        public string ValidateCode
        {
            get { return _validateCode; }
            set
            {
                if (string.Equals(_validateCode, value, StringComparison.Ordinal)) return;
                _validateCode = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Holds the countdown text written by StartTimer, which counts from 59 down to 1 and then
        /// clears it.
        /// </summary>
        public string Time
        {
            get { return _time; }
            set
            {
                if (string.Equals(_time, value, StringComparison.Ordinal)) return;
                _time = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// True while a code may be requested; StartTimer sets it to false on its first tick and
        /// back to true after its last tick.
        /// </summary>
        public bool EnableFetchCode
        {
            get { return _enableFetchCode; }
            set
            {
                if (_enableFetchCode == value) return;
                _enableFetchCode = value;
                NotifyPropertyChanged();
            }
        }
        public string FetchValidateCodeButtonText
        {
            get { return _fetchValidateCodeButtonText; }
            set
            {
                if (string.Equals(_fetchValidateCodeButtonText, value, StringComparison.Ordinal)) return;
                _fetchValidateCodeButtonText = value;
                NotifyPropertyChanged();
            }
        }
        public string ShopName
        {
            get { return _shopName; }
            set
            {
                if (string.Equals(_shopName, value, StringComparison.Ordinal)) return;
                _shopName = value;
                NotifyPropertyChanged();
            }
        }
        public string ShopPhone
        {
            get { return _shopPhone; }
            set
            {
                if (string.Equals(_shopPhone, value, StringComparison.Ordinal)) return;
                _shopPhone = value;
                NotifyPropertyChanged();
            }
        }
        public string CompanyName
        {
            get { return _companyName; }
            set
            {
                if (string.Equals(_companyName, value, StringComparison.Ordinal)) return;
                _companyName = value;
                NotifyPropertyChanged();
            }
        }
        public string UnifiedCode
        {
            get { return _unifiedCode; }
            set
            {
                if (string.Equals(_unifiedCode, value, StringComparison.Ordinal)) return;
                _unifiedCode = value;
                NotifyPropertyChanged();
            }
        }
        public string LegalPersonName
        {
            get
            {
                return _legalPersonName;
            }
            set
            {
                if (string.Equals(_legalPersonName, value, StringComparison.Ordinal)) return;
                _legalPersonName = value;
                NotifyPropertyChanged();
            }
        }
        public string ProvinceId
        {
            get
            {
                return _provinceId;
            }
            set
            {
                if (string.Equals(_provinceId, value, StringComparison.Ordinal))
                {
                    return;
                }
                _provinceId = value;
                NotifyPropertyChanged();
            }
        }
        public string CityId
        {
            get
            {
                return _cityId;
            }
            set
            {
                if (string.Equals(_cityId, value, StringComparison.Ordinal)) return;
                _cityId = value;
                NotifyPropertyChanged();
            }
        }
        public string DistrictId
        {
            get
            {
                return _districtId;
            }
            set
            {
                if (string.Equals(_districtId, value, StringComparison.Ordinal)) return;
                _districtId = value;
                NotifyPropertyChanged();
            }
        }
        public string CompanyAddress
        {
            get
            {
                return _companyAddress;
            }
            set
            {
                if (string.Equals(_companyAddress, value, StringComparison.Ordinal)) return;
                _companyAddress = value;
                NotifyPropertyChanged();
            }
        }

        public string Province
        {
            get
            {
                return _province;
            }
            set
            {
                if (string.Equals(_province, value, StringComparison.Ordinal))
                {
                    return;
                }
                _province = value;
                // CompanyLocation is derived from Province, City and District, so each of their
                // setters announces it as changed too.
                NotifyPropertyChanged(nameof(CompanyLocation));
                NotifyPropertyChanged();
            }
        }

        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                if (string.Equals(_city, value, StringComparison.Ordinal))
                {
                    return;
                }
                _city = value;
                NotifyPropertyChanged(nameof(CompanyLocation));
                NotifyPropertyChanged();
            }
        }

        public string District
        {
            get
            {
                return _district;
            }
            set
            {
                if (string.Equals(_district, value, StringComparison.Ordinal))
                {
                    return;
                }
                _district = value;
                NotifyPropertyChanged(nameof(CompanyLocation));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Read-only; joins the three names with single spaces. With Province "P" and nothing else
        /// it gives "P  ", which is not empty, so seller validation accepts a partial location; it
        /// is string.Empty only when all three are empty.
        /// </summary>
        public string CompanyLocation
        {
            get
            {
                if (string.IsNullOrEmpty(Province) && string.IsNullOrEmpty(City) && string.IsNullOrEmpty(District))
                {
                    return string.Empty;
                }
                return string.Format("{0} {1} {2}", Province, City, District);
            }
        }


        /// <summary>
        /// The view binds to these two flags to show one of the two forms.
        /// </summary>
        public bool IsShowBuyerRegisterPage
        {
            get
            {
                return _isShowBuyerRegisterPage;
            }
            set
            {
                if (_isShowBuyerRegisterPage == value) return;
                _isShowBuyerRegisterPage = value;
                NotifyPropertyChanged();
            }
        }
        public bool IsShowSellerRegisterPage
        {
            get
            {
                return _isShowSellerRegisterPage;
            }
            set
            {
                if (_isShowSellerRegisterPage == value) return;
                _isShowSellerRegisterPage = value;
                NotifyPropertyChanged();
            }
        }

        #endregion
        #region Command

        private Command telephoneCommand;
        public Command TelephoneCommand
        {
            // Dials the current Telephone, which the constructor sets to the company number;
            // nothing happens when the device has no phone service.
            get { return telephoneCommand ?? (telephoneCommand = new Command(() =>
            {
                var device = Resolver.Resolve<IDevice>();

                if (device.PhoneService != null)
                {
                    device.PhoneService.DialNumber(Telephone);
                }
            })); }
        }

        private Command showBuyerRegisterPageCommand;
        public Command ShowBuyerRegisterPageCommand
        {
            get { return showBuyerRegisterPageCommand ?? (showBuyerRegisterPageCommand = new Command(() =>
            {
                ExecuteShowBuyerRegisterPageCommand();
            })); }
        }

        private Command showSellerRegisterCommand;
        public Command ShowSellerRegisterCommand
        {
            get { return showSellerRegisterCommand ?? (showSellerRegisterCommand = new Command(() =>
            {
                ExecuteShowSellerRegisterPageCommand();
            })); }
        }

        /// <summary>
        /// Switching sections also stores the role through UserRole, and that role decides the path
        /// ExecuteRegisterCommand takes.
        /// </summary>
        public void ExecuteShowBuyerRegisterPageCommand()
        {
            IsShowBuyerRegisterPage = true;
            IsShowSellerRegisterPage = false;

            UserRole = (int)EnumUserRole.Buyer;
        }
        public void ExecuteShowSellerRegisterPageCommand()
        {
            IsShowBuyerRegisterPage = false;
            IsShowSellerRegisterPage = true;

            UserRole = (int)EnumUserRole.Seller;
        }

        /// <summary>
        /// 验证卖家个人认证信息是否输入正确
        /// </summary>
        /// <returns></returns>
        public bool IsSellerInputValid()
        {
            // Runs the shared checks first, then the seller fields in a fixed order. Only the
            // first failing field shows a warning toast, and the remaining fields are not checked.
            if (!IsInputValid()) return false;//基础信息验证

            // The constructor gives ShopImageUrl a non-empty default, so this check fails only if
            // it has since been set to null or empty.
            if (string.IsNullOrEmpty(ShopImageUrl))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_SHOPIMAGEURL_NULL);
                return false;
            }
            if (string.IsNullOrEmpty(ShopName))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_SHOPNAME_NULL);
                return false;
            }
            if (string.IsNullOrEmpty(ShopPhone))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_SHOPPHONE_NULL);
                return false;
            }
            if (string.IsNullOrEmpty(CompanyName))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_COMPANY_NULL);
                return false;
            }
            if (string.IsNullOrEmpty(UnifiedCode))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_UNIFIEDCODE_NULL);
                return false;
            }
            // UnifiedCode must be exactly 15 or 18 characters; a 16-character code, for example,
            // gets the length warning. Its characters are not checked.
            if (UnifiedCode.Length != 15 && UnifiedCode.Length != 18)
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_UNIFIEDCODE_LEN_ERROR);
                return false;
            }
            if (string.IsNullOrEmpty(LegalPersonName))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_LEGALPERSONNAME_NULL);
                return false;
            }
            // CompanyLocation is empty only when province, city and district are all empty.
            if (string.IsNullOrEmpty(CompanyLocation))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_COMPANYLOCATION_NULL);
                return false;
            }
            if (string.IsNullOrEmpty(CompanyAddress))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_COMPANYADDRESS_NULL);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证输入是否正确
        /// </summary>
        /// <returns></returns>
        private bool IsInputValid()
        {
            // Checks stop at the first failure, so each attempt shows one toast. The order is
            // phone, code, account, password, confirmation, then match.
            if (!IsPhoneNumber()) return false;//手机号验证

            if (string.IsNullOrEmpty(ValidateCode))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_VALIDATECODE_NULL);
                return false;
            }
            if (string.IsNullOrEmpty(Account))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_ACCOUNT_NULL);
                return false;
            }
            if (string.IsNullOrEmpty(Password))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PASSWORD_NULL);
                return false;
            }
            if (string.IsNullOrEmpty(ConfirmPassword))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_COMFIRMPASSWORD_NULL);
                return false;
            }
            // On a mismatch both password fields are cleared, so the user must type both again.
            if (Password != ConfirmPassword)
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_COMFIRMPASSWORD_INCORRECT);

                Password = string.Empty;
                ConfirmPassword = string.Empty;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 验证手机号规则是否正确
        /// </summary>
        /// <returns></returns>
        public bool IsPhoneNumber()
        {
            // Null or empty phone text fails before any parsing.
            if (string.IsNullOrEmpty(PhoneNumber))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_NULL);
                return false;
            }
            try
            {
                // The parsed value is discarded; this step only requires the text to be readable
                // as a double. Otherwise the field is cleared and false is returned.
                double.Parse(PhoneNumber);
            }
            catch
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_WRONG);
                PhoneNumber = string.Empty;
                return false;
            }
            // The text must then be exactly 11 characters: "13800000000" passes, while a
            // 10-character number is cleared and rejected.
            if (PhoneNumber.Length != 11)
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_WRONG_LEN);
                PhoneNumber = string.Empty;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 买家注册
        /// </summary>
        /// <returns></returns>
        private async Task RegisterBuyer()
        {
            // Sends only the buyer fields; the role value combines the network role constant with
            // the Buyer enum value.
            var result = await _service.Register(new User
            {
                PhoneNumber = PhoneNumber,
                ValidateCode = ValidateCode,
                UserName = Account,
                Password = Password,
                QQNumber = QQ,
                Email = Email,
                UserRole = MessageConstant.NETWORK_ROLE_BUYER + (int)EnumUserRole.Buyer
            });

            // A non-null Value means success. Any Message is then shown as a success toast, and on
            // failure as an error toast.
            if (result.Value != null)
            {
                if (result.Message != null)
                    DisplaySuccessToast(result.Message);
                //添加new Token、用户Id及资料
                Settings.SaveUser(result.Value);
                //添加Back Navigation
                await Navigation.PushAsync<BuyerHomeViewModel>(false);
                //清除RegisterView Navigation Stack
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                // Before this, the buyer home page is pushed and the page just below it is
                // removed; in a three-page stack that is index 1, the registration page if it was
                // on top. The base back handling is then called directly, so this class's override
                // and its unsubscribe do not run on this path.
                base.OnBackButtonPressed();
            }
            else
            {
                if (result.Message != null)
                {
                    DisplayErrorToast(result.Message);
                }
            }
        }
        /// <summary>
        /// 卖家注册
        /// </summary>
        /// <returns></returns>
        private async Task RegisterSeller()
        {
            // Opens the picker and uploads only when no picture has been read yet. If the pick is
            // cancelled or fails, ImageData stays null and the registration below is skipped.
            if (ImageData == null) await ExecuteUploadShopImageCommand();//上传商铺图片，已选择的不再选择
            // Only ImageData is tested here, not the upload result, so ShopImageUrl holds whatever
            // path the last successful upload or the constructor left.
            if (ImageData != null)
            {
                // Sends the buyer fields plus the shop, company and location fields; the role
                // combines the same network role constant with the Seller enum value.
                var registerSellerResult = await _service.Register(new User
                {
                    PhoneNumber = PhoneNumber,
                    ValidateCode = ValidateCode,
                    UserName = Account,
                    Password = Password,
                    QQNumber = QQ,
                    Email = Email,
                    UserRole = MessageConstant.NETWORK_ROLE_BUYER + (int)EnumUserRole.Seller,
                    ShopName = ShopName,
                    CompanyIntroduction = CompanyAddress,
                    CompanyTel = ShopPhone,
                    CompanyName = CompanyName,
                    UnifiedCode = UnifiedCode,
                    LegalPersonName = LegalPersonName,
                    ProvinceId = ProvinceId,
                    CityId = CityId,
                    DistrictId = DistrictId,
                    CompanyAddress = CompanyAddress,
                    ShopImage = ShopImageUrl
                });
                // On success the user is saved and the stored shop name and image keys are
                // overwritten with the server's values. A follow-up update then sends
                // ShopImageUrl, and the screen is replaced by the seller home page.
                if (registerSellerResult.Value != null)
                {
                    //添加new Token、用户Id及资料
                    Settings.SaveUser(registerSellerResult.Value);
                    //回退累计
                    int count = 0;

                    if (registerSellerResult.Message != null)
                    {
                        DisplaySuccessToast(registerSellerResult.Message);
                        // count records whether a success toast has already been shown in this
                        // flow.
                        count++;
                    }

                    //清除原有ShopName
                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("SellerShopName", string.Empty);
                    //清除原有ShopUrl
                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("SellerShopUrl", string.Empty);

                    //添加new ShopName
                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("SellerShopName", registerSellerResult.Value.ShopName);
                    //添加new ShopUrl
                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("SellerShopUrl", registerSellerResult.Value.ShopImage);

                    #region Upload Seller Personal Auth Info

                    // The update carries only ShopImage; its Value is never inspected, and only
                    // its Message is shown.
                    var postCarShopResult = await _service.UpdateRegisterInfo(new User { ShopImage = ShopImageUrl });

                    if (postCarShopResult.Message != null)
                    {
                        // If no success toast has been shown yet, this message appears as a
                        // success toast; otherwise it appears as an info toast, so two success
                        // toasts are never shown.
                        if (count == 0)
                        {
                            DisplaySuccessToast(postCarShopResult.Message);
                        }
                        else
                        {
                            DisplayInfoToast(postCarShopResult.Message);
                        }
                    }

                    #endregion

                    //添加Back Navigation
                    await Navigation.PushAsync<SellerHomeViewModel>(false);
                    //清除RegisterView Navigation Stack
                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                    // Same stack handling as the buyer path: the page under the pushed seller home
                    // is removed and the base back handling is called directly.
                    base.OnBackButtonPressed();

                }
                else
                {
                    if (registerSellerResult.Message != null)
                    {
                        DisplayErrorToast(registerSellerResult.Message);
                    }
                }
            }
        }

        protected async Task ExecuteRegisterCommand()
        {
            // Returns at once while the base class's CanTap is false.
            if (!CanTap) return;
            // The stored role picks the path: buyers get the shared checks only, sellers the
            // extended ones.
            if (UserRole == (int)EnumUserRole.Buyer)
            {
                if (IsInputValid()) await RegisterBuyer();
            }
            else
            {
                if (IsSellerInputValid()) await RegisterSeller();
            }
        }

        private Command registerCommand;
        public Command RegisterCommand
        {
            get
            {
                return registerCommand ?? (registerCommand = new Command(async () => await ExecuteRegisterCommand()));
            }
        }

        protected async Task ExecuteSendValidateCodeCommand()
        {
            // Invalid phone input shows its toast, may clear the field, and no code is requested.
            if (IsPhoneNumber())
            {
                try
                {
                    //Start Push Count Down
                    if (EnableFetchCode)
                    {
                        // The countdown starts before the request, so the button stays locked even
                        // if the request fails or throws. Any exception is caught below and shown
                        // as an error toast.
                        StartTimer();
                        var result = await _service.PostSendSMS(new SendSmsItem
                        {
                            phoneNumber = PhoneNumber,
                            sysCode = "1"
                        });

                        // Any Message from the SMS call is shown as an error toast, whatever the
                        // outcome of the send.
                        if (result.Message != null)
                        {
                            DisplayErrorToast(result.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    DisplayErrorToast(e.Message);
                }
            }
        }

        private Command sendValidateCodeCommand;
        public Command SendValidateCodeCommand
        {
            get
            {
                return sendValidateCodeCommand ?? (sendValidateCodeCommand = new Command(async () => await ExecuteSendValidateCodeCommand()));
            }
        }
        /// <summary>
        /// 跳转到服务协议页面
        /// </summary>
        public Command PushToRegisterProtocolPage
        {
            get
            {
                // A new Command is created on every read of this property; UploadShopImageCommand
                // does the same.
                return new Command(async () =>
                {
                    await Navigation.PushAsync<RegisterProtocolViewModel>(true);
                });
            }
        }
        /// <summary>
        /// 起始Timer事件
        /// </summary>
        public void StartTimer()
        {
            // Does nothing while a countdown is already running.
            if (!EnableFetchCode)
            {
                return;
            }
            // The callback first runs one second after this call. Starting from 60 it shows 59, 58
            // and so on down to 1. On the sixtieth tick count reaches 0, the text is cleared,
            // fetching is enabled again, and returning false stops the timer.
            int count = 60;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                FetchValidateCodeButtonText = MessageConstant.TEXT_BUTTON_FETCHVALIDATEAGAIN;
                // EnableFetchCode turns false only on the first tick, one second after StartTimer
                // is called.
                EnableFetchCode = false;
                count--;
                Time = count.ToString();
                if (count == 0)
                {
                    Time = string.Empty;
                    EnableFetchCode = true;
                    return false;
                }
                return true;
            });
        }
        /// <summary>
        /// 选择固定商铺照片
        /// </summary>
        public async Task<MediaFile> SelectPicture()
        {
            // The picker comes from the device resolved in the constructor.
            var picker = _device.MediaPicker;

            // Requests the front camera as default and limits the picked image to a maximum pixel
            // dimension of 1024.
            return await picker.SelectPhotoAsync(new CameraMediaStorageOptions
            {
                DefaultCamera = CameraDevice.Front,
                MaxPixelDimension = 1024
            }).ContinueWith(t =>
            {
                // A faulted or cancelled pick returns null and leaves ImageData unchanged.
                if (t.IsFaulted)
                {
                }
                else
                {
                    if (!t.IsCanceled)
                    {
                        MediaFile source = t.Result;
                        using (MemoryStream ms = new MemoryStream())
                        {
                            bool isNeedRotate = false;
                            // A TopLeft or Undefined EXIF orientation means the image is used as
                            // stored; any other orientation asks the resizer to rotate it.
                            var orientation = source.Exif.Orientation;
                            if (orientation == ExifLib.ExifOrientation.TopLeft || orientation == ExifLib.ExifOrientation.Undefined)
                            {
                                isNeedRotate = false;
                            }
                            else
                            {
                                isNeedRotate = true;
                            }
                            // Copies the whole picked stream into memory so its bytes can be
                            // passed to the resizer.
                            source.Source.CopyTo(ms);

                            // Resizes to the shop image size constant on both sides and waits for
                            // the result inside the continuation. ImageData is set here as a side
                            // effect, while the MediaFile itself is returned.
                            ImageData = Resolver.Resolve<IPicture>().ResizeImage(ms.ToArray(),
                                SizeConstant.CAR_UPLOAD_SHOP_IMAGE_SIZE,
                                SizeConstant.CAR_UPLOAD_SHOP_IMAGE_SIZE, isNeedRotate).Result;
                        }

                        return source;
                    }
                }
                return null;
            });
        }

        /// <summary>
        /// 选择并上传商铺图片
        /// </summary>
        protected async Task ExecuteUploadShopImageCommand()
        {
            //选择图片Service
            var result = await SelectPicture();

            // A null result means the pick was cancelled or failed, which ends in the cancel toast
            // at the bottom.
            if (result != null)
            {
                // ImageData may still be null if the resize produced nothing, and then the
                // read-error toast is shown instead of uploading.
                if (ImageData != null)
                {
                    //添加图片到服务器
                    var resultPath = await _service.UpLoadImage(ImageData, EnumImageType.商铺头像);

                    if (resultPath.Message != null)
                        DisplayInfoToast(resultPath.Message);

                    // Only a non-null Value replaces ShopImageUrl with the returned uri. Any
                    // Message is shown as info first and, on failure, again as an error.
                    if (resultPath.Value != null)
                    {
                        //记录返回路径
                        ShopImageUrl = resultPath.Value.uri;
                        return;
                    }
                    else
                    {
                        if (resultPath.Message != null)
                            DisplayErrorToast(resultPath.Message);
                        return;
                    }
                }
                else
                {
                    DisplayInfoToast("读取数据出错,请重新上传!");
                    return;
                }
            }
            DisplayInfoToast("已取消上传");
        }

        public Command UploadShopImageCommand
        {
            get
            {
                return new Command(async () => await ExecuteUploadShopImageCommand());
            }
        }

        /// <summary>
        /// Removes the location subscriptions before the base back handling runs.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            UnRegisterMessager();

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Does the same unsubscribe as the hardware back path, for the view's back command.
        /// </summary>
        public override async Task ExecuteBackCommand()
        {
            UnRegisterMessager();
            await base.ExecuteBackCommand();
        }

        #endregion
    }
}
