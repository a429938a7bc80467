/*
 * Backs a password-change screen: three bindable properties hold the old password and the new one
 * typed twice, and a command packs them into a Models.ChangePwdItem, sends it through the account
 * service and pops the page when the call reports success. A second command opens the
 * reset-password screen. Each setter raises a change notification only when the value differs.
 */
using Pelbelix.Helpers;
using Pelbelix.Services.Abstract;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class ChangePasswordViewModel : BaseViewModel
    {

        private readonly IAccountService _service;

        public ChangePasswordViewModel()
        {
            Title = "修改密码";
            // Resolved once here; every run of ChangePasswordCommand uses this same instance.
            _service = Resolver.Resolve <IAccountService>();
        }

        private string _OldPassword;
        public string OldPassword
        {
            get { return _OldPassword; }
            set
            {
                // The static string.Equals compares by value and treats two nulls as equal, so
                // setting the same text again, or null over null, raises nothing.
                if (string.Equals(_OldPassword, value))
                {
                    return;
                }
                _OldPassword = value;
                NotifyPropertyChanged();
            }
        }

        private string _NewPassword;
        public string NewPassword
        {
            get { return _NewPassword; }
            set
            {
                if (string.Equals(_NewPassword, value))
                {
                    return;
                }
                _NewPassword = value;
                NotifyPropertyChanged();
            }
        }

        private string _ConfirmNewPassword;
        public string ConfirmNewPassword
        {
            get { return _ConfirmNewPassword; }
            set
            {
                if (string.Equals(_ConfirmNewPassword, value))
                {
                    return;
                }
                _ConfirmNewPassword = value;
                NotifyPropertyChanged();
            }
        }

        public Command ChangePasswordCommand
        {
            get
            {
                // Each read of the property builds a new Command with no can-execute check, so it
                // stays enabled while a request is pending.
                return new Command(async () =>
                {
                    // Values go out as they stand, including null, and nothing here checks that
                    // NewPassword matches ConfirmNewPassword.
                    var dic = new Models.ChangePwdItem { old_pass_input = OldPassword, new_pass_input = NewPassword, new_pass_input1 = ConfirmNewPassword };
                    var response = await _service.ChangePassword(dic);
                    // Only a non-null response whose Value is true closes the screen. On any other
                    // result the page stays open, and nothing here tells the user.
                    if (response != null && response.Value)
                    {
                        await Navigation.PopAsync();
                    }
                });
            }
        }

        public Command PushToForgetPasswordCommmand
        {
            get
            {
                return new Command(async () =>
                {
                    // Pushes the reset-password view model's page.
                    await Navigation.PushAsync<ResetPwdViewModel>(true);
                });
            }
        }
    }
}
