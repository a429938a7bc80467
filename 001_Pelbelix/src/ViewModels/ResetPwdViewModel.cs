/*
 * Backs the password reset screen, where a user requests an SMS code for a phone number and then
 * sets a new password with it. SendValidateCodeCommand checks the number, starts a 60-second
 * countdown that disables the fetch button, and asks the account service to send the code.
 * ResetPasswordCommand checks every field in a fixed order and posts the number, both passwords
 * and the code to the service. On success it returns to the root of the navigation stack. A failed
 * check shows a warning toast and may clear the offending fields, and a service error shows an
 * error toast. EnableFetchCode, Time and the button text are the state shared by the countdown and
 * the view.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Pelbelix.NetWork;
using Pelbelix.Helpers;
using System.Runtime.CompilerServices;
using Pelbelix.Services.Abstract;
using XLabs.Ioc;
using Pelbelix.Models;

namespace Pelbelix.ViewModels
{
    public class ResetPwdViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once in the constructor; both the SMS request and the reset go through it.
        /// </summary>
        private readonly IAccountService _service;
        private string fetchValidateCodeButtonText;
        private string phoneNumber;
        private string password;
        private string confirmPassword;
        private string validateCode;
        /// <summary>
        /// Seconds left in the countdown as text, or empty once the countdown has ended.
        /// </summary>
        private string time;
        /// <summary>
        /// True while a code may be requested; the countdown turns it off on its first tick and
        /// back on when it ends.
        /// </summary>
        private bool enableFetchCode;

        #region Constructors
        public ResetPwdViewModel()
        {
            _service = Resolver.Resolve<IAccountService>();
            // Starts enabled so the first code request can go through; StartTimer and
            // ExecuteSendValidateCodeCommand both test it.
            EnableFetchCode = true;
            Title = MessageConstant.TEXT_TITLE_RESETPASSWORD;
            FetchValidateCodeButtonText = MessageConstant.TEXT_BUTTON_FETCHVALIDATECODE;
        }
        #endregion

        #region Implemented Properties
        public string FetchValidateCodeButtonText
        {
            get
            {
                return fetchValidateCodeButtonText;
            }
            set
            {
                // The ordinal comparison skips the notification for an unchanged value; every
                // string setter in this class follows the same pattern.
                if (String.Equals(this.fetchValidateCodeButtonText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.fetchValidateCodeButtonText = value;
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

        public string ConfirmPassword
        {
            get
            {
                return confirmPassword;
            }
            set
            {
                if (String.Equals(this.confirmPassword, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.confirmPassword = value;
                NotifyPropertyChanged();
            }
        }

        public string ValidateCode
        {
            get
            {
                return validateCode;
            }
            set
            {
                if (String.Equals(this.validateCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.validateCode = value;
                NotifyPropertyChanged();
            }
        }

        public string Time
        {
            get
            {
                return time;
            }
            set
            {
                if (String.Equals(this.time, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.time = value;
                NotifyPropertyChanged();
            }
        }

        public bool EnableFetchCode
        {
            get
            {
                return enableFetchCode;
            }
            set
            {
                if (enableFetchCode == value)
                {
                    return;
                }

                enableFetchCode = value;
                NotifyPropertyChanged();
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Runs the checks in the order phone, code, password, confirmation, match, and stops at
        /// the first failure, so the user sees one warning at a time.
        /// </summary>
        private bool IsInputValid()
        {
            // 校验手机号
            if (!IsPhoneNumber())
            {
                return false;
            }

            // 验证码不能为空
            if (String.IsNullOrEmpty(ValidateCode))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_VALIDATECODE_NULL);
                return false;
            }

            // 密码不能为空
            if (String.IsNullOrEmpty(Password))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PASSWORD_NULL);
                return false;
            }

            // 确认密码不能为空
            if (String.IsNullOrEmpty(ConfirmPassword))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_COMFIRMPASSWORD_NULL);
                return false;
            }

            // 密码比对
            if (Password != ConfirmPassword)
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_COMFIRMPASSWORD_INCORRECT);
                // A mismatch clears both password fields, so the user has to type the pair again
                // rather than correct one of them.
                Password = String.Empty;
                ConfirmPassword = String.Empty;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Public, and called both before sending a code and before a reset, so both paths apply
        /// the same phone rules; a number that fails the format or length check is cleared from the
        /// field.
        /// </summary>
        public bool IsPhoneNumber()
        {
            // 手机号不能为空
            if (String.IsNullOrEmpty(PhoneNumber))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_NULL);
                return false;
            }

            try
            {
                // Only checks that the text parses as a number; anything double.Parse accepts
                // passes this step, and the length check below does the rest. For example, "abc"
                // fails here, while "1380013800" parses but has 10 characters and fails the length
                // check.
                double.Parse(PhoneNumber);
            }
            catch
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_WRONG);
                PhoneNumber = string.Empty;
                return false;
            }

            // The number must be exactly 11 characters long.
            if (PhoneNumber.Length != 11)
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_WRONG_LEN);
                PhoneNumber = string.Empty;
                return false;
            }

            return true;
        }
        #endregion

        #region Commands
        protected async Task ExecuteResetPasswordCommand()
        {
            if (IsInputValid())
            {
                // IsBusy is reset both on the normal path and in the catch, so a thrown request
                // does not leave the page busy.
                IsBusy = true;

                try
                {
                    var response = await _service.ResetPassword(new ResetPwdItem { phoneNumber = PhoneNumber, newPassword = Password, newRePassword = ConfirmPassword, validateCode = ValidateCode });
                    IsBusy = false;

                    // A non-null Message means the service refused the reset; the page stays open
                    // so the user can correct the input.
                    if (response.Message != null)
                    {
                        DisplayErrorToast(response.Message);
                        return;
                    }

                    await Navigation.PopToRootAsync();
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    DisplayErrorToast(ex.Message);
                }
            }
        }

        private Command resetPasswordCommand;
        public Command ResetPasswordCommand
        {
            get
            {
                return resetPasswordCommand ?? (resetPasswordCommand = new Command(async () => await ExecuteResetPasswordCommand()));
            }
        }

        /// <summary>
        /// Sends the validate code command.
        /// </summary>
        /// <returns>The validate code command.</returns>
        protected async Task ExecuteSendValidateCodeCommand()
        {
            if (IsPhoneNumber())
            {
                try
                {
                    // While the countdown runs this is false, so taps during those 60 seconds send
                    // nothing.
                    if (EnableFetchCode)
                    {
                        // The countdown starts before the request is sent, so it runs whether or
                        // not the SMS call succeeds.
                        this.StartTimer();
                        var response = await _service.PostSendSMS(new SendSmsItem { phoneNumber = PhoneNumber, sysCode = "2" });
                        if (response.Message != null)
                        {
                            DisplayErrorToast(response.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DisplayErrorToast(ex.Message);
                }
            }
        }

        private Command sendValidateCodeCommand;
        public ICommand SendValidateCodeCommand
        {
            get
            {
                return sendValidateCodeCommand ?? (sendValidateCodeCommand = new Command(async () => await ExecuteSendValidateCodeCommand()));
            }
        }
        #endregion

        /// <summary>
        /// Ticks once a second through Device.StartTimer, which keeps calling the callback while it
        /// returns true. The first tick switches the button text and disables fetching. The count
        /// then falls from 60, so Time shows 59 first. After 60 ticks the count reaches 0, Time is
        /// cleared, fetching is enabled again and the timer stops.
        /// </summary>
        public void StartTimer()
        {
            if (EnableFetchCode)
		    {
                // Captured by the timer callback, so each countdown keeps its own counter.
                var count = 60;

                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    FetchValidateCodeButtonText = MessageConstant.TEXT_BUTTON_FETCHVALIDATEAGAIN;
                    EnableFetchCode = false;
                    count--;
                    Time = count.ToString();
                    if (count == 0)
                    {
                        Time = string.Empty;
                        EnableFetchCode = true;
                        // Returning false stops the timer.
                        return false;
                    }
                    return true; // returns true so timer continues ticking
                });
		    }
        }
    }
}
