/*
 * Backs the about page. It resolves the account service, starts loading the about content in the
 * background from its constructor, and publishes that content through WebContent for the bound web
 * view.
 */
using System;
using System.Net.Http;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using Newtonsoft.Json;
using XLabs.Ioc;
using Xamarin.Forms;
using Pelbelix.NetWork;
using System.Threading.Tasks;

namespace Pelbelix.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        private readonly IAccountService _service;

        public AboutViewModel ()
        {
            Title = "关于我们";
            this._service = Resolver.Resolve<IAccountService> ();
            // The load is started but not awaited, so the constructor returns before the content
            // arrives and WebContent is filled in later.
            Task.Factory.StartNew (async () => {
                await GetAboutUsContent ();
            });
        }

        public double WebViewHeight {
            get {
                // Screen height minus the navigation bar, minus one more unit, and minus 20 on iOS
                // only. A 667 screen with a 44 bar gives 602 on iOS and 622 elsewhere.
                return Utility.SCREEN_HEIGHT - SizeConstant.NAVBAR_HEIGHT - 1 - Device.OnPlatform<double> (20, 0, 0);
            }
        }

        private string webContent;

        public string WebContent {
            get {
                return webContent;
            }
            set {
                // Equal values return early, so no redundant change event reaches the view.
                if (string.Equals (this.webContent, value))
                    return;
                this.webContent = value;
                NotifyPropertyChanged ("WebContent");
            }
        }

        public async Task GetAboutUsContent ()
        {
            var response = await this._service.GetAboutUsContent ();
            WebContent = response.Value.Content;
        }
    }
}
