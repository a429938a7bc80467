/*
 * Part of the application class: it sends the user to the login page when a redirect callback
 * fires, and stores the device position in settings as longitude and latitude strings.
 */
using System;

using Xamarin.Forms;
using System.Threading.Tasks;
using Pelbelix.Views;
using Pelbelix.ViewModels;
using Pelbelix.Helpers;
using XLabs.Platform.Services.Geolocation;
using XLabs.Ioc;
using Pelbelix.NetWork;
using XLabs.Forms.Mvvm;
using Pelbelix.Services;

namespace Pelbelix
{
	public partial class App : Application
	{
        private static void RedirectCallBack(NetWork.RedirectClass sender)
        {
            // The page push is queued on the main thread, whatever thread raised the callback.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PushAsync((Page)ViewFactory.CreatePage<ViewModels.LoginViewModel, Views.LoginPage>());
            });
        }
        public async Task FetchGpsLoaction()
        {
            Position position = null;
            try
            {
                // Waits up to 20000 ms for a fix; a null result leaves earlier stored coordinates
                // unchanged.
                position = await _geolocator.GetPositionAsync(20000);
                if (position != null)
                {
                    Pelbelix.Helpers.Settings.UserLocationLonSettings = position.Longitude.ToString();
                    Pelbelix.Helpers.Settings.UserLocationLanSettings = position.Latitude.ToString();
                }
            }
            catch (Exception ex)
            {
                // Any exception overwrites both stored coordinates with "0".
                Pelbelix.Helpers.Settings.UserLocationLonSettings = "0";
                Pelbelix.Helpers.Settings.UserLocationLanSettings = "0";
            }
        }
    }
}
