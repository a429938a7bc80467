/*
 * Sets the account-and-safety page title and exposes a command that pushes the change-password
 * view model onto the navigation stack.
 */
using Pelbelix.Helpers;
using System;
using Xamarin.Forms;

namespace Pelbelix.ViewModels
{
    public class AccountAndSafeViewModel : BaseViewModel
    {
        public AccountAndSafeViewModel()
        {
            Title = MessageConstant.TITLE_ACCOUNT_SAFE;
        }

        public Command PushToChangePasswordCommmand
        {
            get
            {
                // Each read of this property builds a new Command instance.
                return new Command(async () =>
                {
                    await this.Navigation.PushAsync<ChangePasswordViewModel>();
                });
            }
        }
    }
}
