/*
 * Offers two bindable commands that leave the entrance screen for registration or login by pushing
 * the matching view model onto the navigation stack. Each command is built on its first read and
 * kept in its backing field.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using Pelbelix.Helpers;

using Plugin.Connectivity;
using Pelbelix.Models;

namespace Pelbelix.ViewModels
{
    public class EntranceViewModel : BaseViewModel
    {
        #region // Commands //
        private Command gotoRegisterCommand;
        public Command GotoRegisterCommand
        {
            get
            {
                // The ?? assignment creates the command only while the field is null, so every
                // later read returns that same instance to the bindings.
                return gotoRegisterCommand ?? (gotoRegisterCommand = new Command(async () =>
                {
                    await ExecuteGotoRegisterCommand();
                }));
            }
        }
        /// <summary>
        /// Go to Register page
        /// </summary>
        public async Task ExecuteGotoRegisterCommand()
        {
            // Navigation comes from BaseViewModel, and its push is awaited so callers can await
            // the whole step.
            await Navigation.PushAsync<RegisterViewModel>();
        }

        private Command gotoLoginCommand;
        public Command GotoLoginCommand
        {
            get
            {
                return gotoLoginCommand ?? (gotoLoginCommand = new Command(async () =>
                {
                    await ExecuteGotoLoginCommand();
                }));
            }
        }
        /// <summary>
        /// Goto to Login page
        /// </summary>
        public async Task ExecuteGotoLoginCommand()
        {
            await Navigation.PushAsync<LoginViewModel>();
        }
        #endregion
    }
}
