/*
 * Backs the login screen. The bound fields hold the phone number and password, and LoginCommand
 * validates them and sends them to the account service with the buyer role constant. On success it
 * stores the returned user and the credentials in Settings, and OnAppearing reads those
 * credentials back so the fields come prefilled. After a login the page either hands over to the
 * role's home page or pops back to the page that opened it. Two side commands dial a support
 * number through the device service and open the password reset page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Pelbelix.Helpers;
using Pelbelix.Services.Abstract;
using Pelbelix.NetWork;
using Pelbelix.Models;
using Xamarin.Forms;
using XLabs.Ioc;
using System.Runtime.CompilerServices;

namespace Pelbelix.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once from the IoC container in the constructor; every login request goes
        /// through it.
        /// </summary>
        private readonly IAccountService _service;
        private string type;
        private string phoneNumber;
        private string password;
        private string telephone;

        #region Contructors

        public LoginViewModel()
        {
            _service = Resolver.Resolve<IAccountService>();
            Title = MessageConstant.TEXT_TITLE_LOGIN;
            // Default number that TelephoneCommand dials; a binding can overwrite it.
            Telephone = "400-555-0100";
        }

        #endregion

        #region Implemented Properties

        public string AccountType
        {
            get
            {
                return type;
            }
            set
            {
                // The ordinal comparison skips the change notification when the value is
                // unchanged, so bound views are not refreshed for an echoed value; the other
                // setters follow the same pattern.
                if (String.Equals(type, value, StringComparison.Ordinal))
                {
                    return;
                }

                type = value;
                NotifyPropertyChanged();
            }
        }

        public string PhoneNumber
        {
            get
            {
                return phoneNumber;
            }
            set
            {
                if (String.Equals(this.phoneNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.phoneNumber = value;
                NotifyPropertyChanged();
            }
        }

        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                if (String.Equals(this.password, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.password = value;
                NotifyPropertyChanged();
            }
        }

        public string Telephone
        {
            get
            {
                return telephone;
            }
            set
            {
                if (String.Equals(this.telephone, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.telephone = value;
                // Also raises a change for TelephoneCommand, so anything bound to the command
                // reads it again after the number changes.
                NotifyPropertyChanged("TelephoneCommand");
                NotifyPropertyChanged();
            }
        }

        private Command telephoneCommand;
        public Command TelephoneCommand
        {
            get
            {
                // Created on first access and cached, so bindings always receive the same Command
                // instance; the other command properties work the same way.
                return telephoneCommand ?? (telephoneCommand = new Command(() =>
                {
                    // The device is resolved when the command runs, not when the page is built,
                    // and dialing is skipped when it exposes no phone service.
                    var phone = Resolver.Resolve<XLabs.Platform.Device.IDevice>();
                    if (phone.PhoneService != null)
                        phone.PhoneService.DialNumber(Telephone);
                }));
            }
        }

        private Command forgetPasswordCommand;
        public Command ForgetPasswordCommand
        {
            get
            {
                return forgetPasswordCommand ?? (forgetPasswordCommand = new Command(async () => await ExecuteForgetLoginCommand()));
            }
        }

        public async Task ExecuteForgetLoginCommand()
        {
            await Navigation.PushAsync<ResetPwdViewModel>(true);
        }

        private Command loginCommand;
        public ICommand LoginCommand
        {
            get
            {
                return loginCommand ?? (loginCommand = new Command(async () => await ExecuteLoginCommand()));
            }
        }

        public async Task ExecuteLoginCommand()
        {
            {
                // IsValid shows its own warning toast, so this only returns.
                if (!IsValid()) return;
                IsBusy = true;

                var response = await _service.Login(new WxLoginModel { userPhone = PhoneNumber, password = Password, userRole = MessageConstant.NETWORK_ROLE_BUYER });
                IsBusy = false;
                // A non-null Message marks a failed login, and Value is read only after this
                // check.
                if (response.Message != null)
                {
                    DisplayErrorToast(response.Message);
                    return;
                }

                var user = response.Value;

                Settings.SaveUser(user);
                // These two values are what OnAppearing reads back to prefill the fields.
                Settings.AccountSettings = PhoneNumber;
                Settings.PasswordSettings = Password;

                // From the landing page (the seller's way in) the home page for the role replaces the
                // landing and login pages, as App() opens it for a stored user; else back to the sender.
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is Views.LandingPage landing)
                {
                    // The home page is chosen from the role held in Settings, not from the role
                    // sent in the request.
                    if (Settings.UserRoleSettings == (int)EnumUserRole.Buyer)
                        await Navigation.PushAsync<BuyerHomeViewModel>(false);
                    else
                        await Navigation.PushAsync<SellerHomeViewModel>(false);
                    // The home page is already pushed when the landing page and this page are
                    // removed, so it is on screen before the pages under it go away.
                    Navigation.RemovePage(landing);
                    await Navigation.RemoveAsync(this, false);
                    return;
                }

                await Navigation.PopAsync();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Checks the phone number first, then the password, and shows a toast only for the first
        /// missing field.
        /// </summary>
        private bool IsValid()
        {
            // 手机号不能为空
            if (String.IsNullOrEmpty(PhoneNumber))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_NULL);
                return false;
            }

            // 密码不能为空
            if (String.IsNullOrEmpty(Password))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PASSWORD_NULL);
                return false;
            }

            return true;
        }

        #endregion

        #region Overrided Methods

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so the stored credentials replace whatever was typed
            // before the page was left.
            PhoneNumber = Settings.AccountSettings;
            Password = Settings.PasswordSettings;
        }

        #endregion
	}
}
