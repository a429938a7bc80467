/*
 * Backs a settings screen. It exposes the cache size and the app version as bound text, which
 * raises change notifications only when a value really changes. It also offers commands to clear
 * the image cache, open the about page and sign out. The constructor resolves the account service
 * and the version provider from the container and fills in the displayed values. Signing out
 * awaits the logoff service, then resets the stored settings and rebuilds navigation around the
 * landing page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Pelbelix.Services.Abstract;
using Pelbelix.Helpers;
using Pelbelix.NetWork;
using Pelbelix.Dependency;
using FFImageLoading.Forms;
using FFImageLoading.Cache;
using Xamarin;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class SettingViewModel : BaseViewModel
    {
        private readonly IAccountService _service;
        string cacheSize;
        public string CacheSize
        {
            get
            {
                return cacheSize;
            }
            set
            {
                // String.Equals compares content and treats two nulls as equal, so setting the
                // same text again raises no PropertyChanged event.
                if (String.Equals(cacheSize, value))
                {
                    return;
                }
                else
                {
                    cacheSize = value;
                    this.NotifyPropertyChanged("CacheSize");

                }
            }
        }

        string version;

        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                if (String.Equals(version, value))
                {
                    return;
                }
                else
                {
                    version = value;
                    this.NotifyPropertyChanged("Version");
                }
            }
        }

        Command clearCacheCommand;
        public Command ClearCacheCommand
        {
            get
            {
                // The command is built on first access and then reused. It clears every
                // FFImageLoading cache type, then shows a success toast.
                return clearCacheCommand ?? (clearCacheCommand = new Command(async () =>
                {
                    await CachedImage.ClearCacheAsync(CacheType.All);
                    DisplaySuccessToast(MessageConstant.TOAST_SUCCESS_CLEAR_CACHE);
                }));
            }
        }

        public Command PushToAboutUs
        {
            get
            {
                // A new Command is built on each get, unlike the cached commands in this class.
                return new Command(async () => await Navigation.PushAsync<AboutViewModel>(true));
            }
        }

        Command exitCommand;
        public Command ExitCommand
        {
            get
            {
                return exitCommand ?? (exitCommand = new Command(async () => await ExecuteExitCommand()));
            }
        }

        public SettingViewModel()
        {
            _service = Resolver.Resolve<IAccountService>();
            Title = MessageConstant.TEXT_TITLE_SETTING;
            // The displayed size is a fixed string, not measured from the cache.
            CacheSize = "200M";

            // For example, if GetVersion returns "1.2", Version becomes "V 1.2".
            Version = string.Format("V {0}", Resolver.Resolve<IAppVersion>().GetVersion());
        }

        public async Task ExecuteExitCommand()
        {
            ServiceResponse<bool> response = await _service.LogOff();
            // The stored user is removed whatever the logout response holds, once LogOff
            // completes, so the device ends signed out before returning to the landing page,
            // which goes in beneath the root as App's redirect handler puts it.
            Settings.ResetSettings();
            // Reading NavigationStack[0] needs a non-empty stack. The landing page takes index 0,
            // so popping to the root afterwards ends on it.
            App.Navigation.InsertPageBefore(XLabs.Forms.Mvvm.ViewFactory.CreatePage<LandingViewModel, Views.LandingPage>(), App.Navigation.NavigationStack[0]);
            await Navigation.PopToRootAsync();
            return;
        }

    }
}
