// Stand-in for the Android head (002_PelbelixDroid/src/MainActivity.cs) and the Xamarin.Forms renderer: it
// starts the shared app the way MainActivity.OnCreate does, on a headless platform (Platform.cs), with plain
// stand-ins for the phone's pieces (Devices.cs), and shows it as text (Screen.cs). Program.cs drives it from
// standard input; tests call HostSetup directly.
using System;
using Autofac;
using Pelbelix.Dependency;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using Pelbelix.Services.Concrete;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Ioc.Autofac;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Geolocation;

namespace Pelbelix.Host
{
    public static partial class HostSetup
    {
        public static App App { get; private set; }

        /// <summary>
        /// Starts the app against the API at apiBaseUrl and waits until its first page has settled.
        /// A second call returns the app already started.
        /// </summary>
        public static App Start(string apiBaseUrl)
        {
            if (App != null)
                return App;
            NetworkConstant.BASEURL = apiBaseUrl;
            NetworkConstant.IMAGEURL = new Uri(new Uri(apiBaseUrl), "/").ToString();
            StartForms(() =>
            {
                DependencyService.Register<HostToastNotificator>();
                if (!Resolver.IsSet)
                    SetIoc();
                return App = new App();
            });
            return App;
        }

        private static void SetIoc()
        {
            var cb = new ContainerBuilder();
            cb.Register<IDevice>(t => HostDevice.CurrentDevice);
            cb.RegisterType<HostGeolocator>().As<IGeolocator>();
            cb.RegisterType<CarService>().As<ICarService>();
            cb.RegisterType<NewsService>().As<INewsService>();
            cb.RegisterType<AccountService>().As<IAccountService>();
            cb.RegisterType<FindCarService>().As<IFindCarService>();

            cb.RegisterType<HostPicture>().As<IPicture>();
            cb.RegisterType<HostAppVersion>().As<IAppVersion>();
            cb.RegisterType<CompanyService>().As<ICompanyService>();
            cb.RegisterType<OrderService>().As<IOrderService>();
            cb.RegisterType<MessageService>().As<IMessageService>();

            cb.RegisterType<HostAccount>().As<IAccount>();
            Resolver.SetResolver(new AutofacResolver(cb.Build()));
        }
    }
}
