/*
 * Starts the Xamarin.Forms app: it records the screen size in device-independent units, pairs each
 * page type with its view model, and picks the first page from stored settings. The root
 * navigation is kept in a static field, and the login-redirect message handler works on that
 * stack. The handler puts the landing page under the current stack. For a buyer it then pops back
 * to that page; for any other role it signs in again with the saved phone and password. On start
 * and on resume, a background task refreshes the network reachability flag.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

using Pelbelix.Views;
using Pelbelix.Helpers;
using Pelbelix.ViewModels;
using Pelbelix.NetWork;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using XLabs.Forms.Mvvm;
using XLabs.Platform.Device;
using XLabs.Ioc;
using XLabs.Platform.Services.Geolocation;

namespace Pelbelix
{
    public partial class App : Application
    {
        /// <summary>
        /// Set once in the constructor from the root NavigationPage and read by the redirect
        /// handler. Being static, it is shared by the whole app rather than held per instance.
        /// </summary>
        public static INavigation Navigation;
        private readonly IGeolocator _geolocator;

        /// <summary>
        /// The steps run in a set order. RegisterViews comes before the first
        /// ViewFactory.CreatePage call. Navigation is captured only after MainPage exists, and the
        /// message subscription comes last, so that field is already set when the handler runs.
        /// </summary>
        public App()
        {
            GetDeviceSize();

            InitializeComponent();

            NetworkStatus.Init();

            _geolocator = Resolver.Resolve<IGeolocator>();

            RegisterViews();

            // An empty or null saved user id means no one is signed in, so the app opens on the
            // landing page.
            if (string.IsNullOrEmpty(Settings.UserIdSettings))
            {
                MainPage = new NavigationPage(ViewFactory.CreatePage<LandingViewModel, LandingPage>());
            }
            else
            {
                // Only the Buyer role gets the buyer home page; every other stored role value
                // falls through to the seller home page.
                if (Settings.UserRoleSettings == (int)EnumUserRole.Buyer)
                    MainPage = new NavigationPage(ViewFactory.CreatePage<BuyerHomeViewModel, BuyerHomePage>());
                else
                    MainPage = new NavigationPage(ViewFactory.CreatePage<SellerHomeViewModel, SellerHomePage>());
            }

            Navigation = MainPage.Navigation;

            MessagingCenter.Subscribe<RedirectClass>(this, MessageConstant.MSG_ID_REDIRECT_TO_LOGIN, sender =>
            {
                // The message may be sent from any thread. Page navigation must run on the UI
                // thread, so the work is marshalled there.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // NavigationStack[0] is the current root, so inserting before it makes the
                    // landing page the new root. For example, a stack of [BuyerHome, Detail]
                    // becomes [Landing, BuyerHome, Detail].
                    Navigation.InsertPageBefore(ViewFactory.CreatePage<LandingViewModel, LandingPage>(),Navigation.NavigationStack[0]);
                    // For a buyer, popping to the root removes everything above the landing page.
                    // In the example, the stack becomes just [Landing], so the landing page is
                    // shown.
                    if (Settings.UserRoleSettings == (int)EnumUserRole.Buyer)
                       await Navigation.PopToRootAsync();
                    else
                    {
                        // For a non-buyer, the stack is left in place with the landing page
                        // underneath. A fresh login is made from the phone number and password
                        // kept in settings.
                        var result = await Resolver.Resolve<IAccountService>().Login(new WxLoginModel { userPhone = Settings.AccountSettings, password = Settings.PasswordSettings, userRole = Settings.UserRoleSettings + MessageConstant.NETWORK_ROLE_BUYER });

                        // A null result or a non-null Message ends the handler without saving
                        // anything, so the stored session stays as it was.
                        if (result == null)
                            return;

                        if (result.Message != null)
                            return;

                        // The refreshed session and role are stored from the returned user, so the
                        // calls after it are signed in again.
                        Settings.SaveUser(result.Value);
                    }
                });
            });
        }

        protected override void OnStart()
        {
            // The lambda runs off the UI thread and is not awaited, so OnStart returns at once.
            // RequestNetHasUpdate runs only after the network check finishes.
            Task.Factory.StartNew(async () =>
            {
                // Takes a one-time snapshot of connectivity and stores it in the shared
                // NetworkStatus flag. It runs again on resume, because the connection may have
                // changed while the app was in the background.
                NetworkStatus.IsNetworkReachable = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
                RequestNetHasUpdate();
            });
        }

        /// <summary>
        /// The server has no update endpoint; on a phone the Android head's update manager checks
        /// for a new version, so there is nothing to ask here.
        /// </summary>
        private void RequestNetHasUpdate()
        {
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        /// <summary>
        /// Repeats the OnStart check, so the reachability flag is current when the app comes back
        /// to the foreground.
        /// </summary>
        protected override void OnResume()
        {
            // Handle when your app resumes

            Task.Factory.StartNew(async () =>
            {
                NetworkStatus.IsNetworkReachable = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
                RequestNetHasUpdate();
            });
        }

        /// <summary>
        /// Pairs each page type with its view model type so ViewFactory can build and bind them. A
        /// page that is not listed here cannot be paired through this registry.
        /// </summary>
        private void RegisterViews()
        {
            ViewFactory.Register<LandingPage, LandingViewModel>();

            ViewFactory.Register<FindCarPage, FindCarViewModel>();
            ViewFactory.Register<CarNewsPage, CarNewsViewModel>();
            ViewFactory.Register<CarNewsDetailPage, CarNewsDetailViewModel>();

            ViewFactory.Register<MyAccountPage, MyAccountViewModel>();
            ViewFactory.Register<BuyerHomePage, BuyerHomeViewModel>();
            ViewFactory.Register<SellerHomePage, SellerHomeViewModel>();

            ViewFactory.Register<OverseasStoragePage, OverseasStorageViewModel>();
            ViewFactory.Register<ServicePage, ServiceViewModel>();
            ViewFactory.Register<BuyerServicePage, BuyerServiceViewModel>();

            ViewFactory.Register<LoginPage, LoginViewModel>();
            ViewFactory.Register<RegisterPage, RegisterViewModel>();
            ViewFactory.Register<ResetPwdPage, ResetPwdViewModel>();

            ViewFactory.Register<EntrancePage, EntranceViewModel>();

            ViewFactory.Register<RegisterSelectProvincePage, RegisterSelectProvinceViewModel>();
            ViewFactory.Register<RegisterSelectCityPage, RegisterSelectCityViewModel>();
            ViewFactory.Register<RegisterSelectDistrictPage, RegisterSelectDistrictViewModel>();

            // The view model type name is used exactly as declared.
            ViewFactory.Register<AccountDetailPage, AccountDetaiViewModel>();


            ViewFactory.Register<AlterSexPage, AlterSexViewModel>();
            ViewFactory.Register<AlterTextInputPage, AlterTextInputViewModel>();
            ViewFactory.Register<SettingPage, SettingViewModel>();

            ViewFactory.Register<AlterUserNamePage, AlterUserNameViewModel>();

            ViewFactory.Register<MessageListPage, MessageListViewModel>();

            ViewFactory.Register<FindCarResultPage, FindCarResultViewModel>();
            ViewFactory.Register<FindCarBySourceTypePage, FindCarBySourceTypeViewModel>();
            ViewFactory.Register<FindCarByPricePage, FindCarByPriceViewModel>();
            ViewFactory.Register<FindCarByBrandPage, FindCarByBrandViewModel>();
            ViewFactory.Register<FindCarByExteriorColorPage, FindCarByExteriorColorViewModel>();
            ViewFactory.Register<FindCarByInteriorColorPage, FindCarByInteriorColorViewModel>();
            ViewFactory.Register<FindCarByColorPage, FindCarByColorViewModel>();
            ViewFactory.Register<CustomizeDetailPage, CustomizeDetailViewModel>();
            ViewFactory.Register<FindCarByProductYearPage, FindCarByProductYearViewModel>();
            ViewFactory.Register<FindCarByModelPage, FindCarByModelViewModel>();
            ViewFactory.Register<FindCarByConfigurationPage, FindCarByConfigureViewModel>();

            ViewFactory.Register<PublishCarSourcePage, PublishCarSourceViewModel>();
            ViewFactory.Register<PublishCarSourceTypePage, PublishCarSourceTypeViewModel>();
            ViewFactory.Register<PublishCarSourceBrandPage, PublishCarSourceBrandViewModel>();
            ViewFactory.Register<PublishCarSourceModelTemplatePage, PublishCarSourceModelTemplateViewModel>();
            ViewFactory.Register<PublishCarSourceOilPage, PublishCarSourceOilViewModel>();
            ViewFactory.Register<PublishCarSourceProductYearPage, PublishCarSourceProductYearViewModel>();
            ViewFactory.Register<PublishCarSourceConfigurePage, PublishCarSourceConfigureViewModel>();
            ViewFactory.Register<PublishCarSourceSaleTypePage, PublishCarSourceSaleTypeViewModel>();
            ViewFactory.Register<PublishCarSourceStatePage, PublishCarSourceStateViewModel>();
            ViewFactory.Register<PublishCarSourceInputPage, PublishCarSourceInputViewModel>();

            ViewFactory.Register<CarDetailInfoPage, CarDetailInfoViewModel>();
            ViewFactory.Register<CarDetailImagePage, CarDetailImageViewModel>();

            ViewFactory.Register<ServiceCompanyDetail, ServiceCompanyDetailViewModel>();

            ViewFactory.Register<AccountAndSafePage, AccountAndSafeViewModel>();
            ViewFactory.Register<HelpAndFeedBackPage, HelpAndFeedBackViewModel>();

            ViewFactory.Register<MyPurchaseOrderPage, MyPurchaseOrderViewModel>();
            ViewFactory.Register<MyCarSourcePage, MyCarSourceViewModel>();
            ViewFactory.Register<MyFavoritePage, MyFavoriteViewModel>();
            ViewFactory.Register<MyOrderPage, MyOrderViewModel>();
            ViewFactory.Register<MyOrderPayPage, MyOrderPayViewModel>();
            ViewFactory.Register<MyOrderDetailPage, MyOrderDetailViewModel>();

            ViewFactory.Register<MyCarStorePage, MyCarStoreViewModel>();
            ViewFactory.Register<MyReportPage, MyReportViewModel>();
            ViewFactory.Register<ConfirmOrderPage, ConfirmOrderViewModel>();
            ViewFactory.Register<ReceiveGoodsAddressEditPage, ReceiveGoodsAddressEditViewModel>();
            ViewFactory.Register<ReceiveGoodsAddressListPage, ReceiveGoodsAddressListViewModel>();

            ViewFactory.Register<ChangePasswordPage, ChangePasswordViewModel>();
            ViewFactory.Register<ShopInfoPage, ShopInfoViewModel>();
            ViewFactory.Register<MyCustomizePage, MyCustomizeViewModel>();
            ViewFactory.Register<PayTypePage, PayTypeViewModel>();
            ViewFactory.Register<TransportTypePage, TransportTypeViewModel>();
            ViewFactory.Register<AboutPage, AboutViewModel>();
            ViewFactory.Register<RegisterProtocolPage, RegisterProtocolViewModel>();
            ViewFactory.Register<SubmitOrderSuccessPage, SubmitOrderSuccessViewModel>();
            ViewFactory.Register<DisplayPicturePage, DisplayPictureViewModel>();

            ViewFactory.Register<SeekCarPage, SeekCarViewModel>();
            ViewFactory.Register<SeekCarByBookTimePage, SeekCarByBookTimeViewModel>();
            ViewFactory.Register<MySeekCarListPage, MySeekCarListViewModel>();
            ViewFactory.Register<SeekCarDetailPage, SeekCarDetailViewModel>();

        }

        /// <summary>
        /// Converts the display's pixel size into device-independent units by dividing by the
        /// display scale. For example, a 1080 × 1920 display at scale 3 gives 360 × 640. If no
        /// IDevice resolves, Utility keeps its existing values.
        /// </summary>
        private void GetDeviceSize()
        {
            IDevice device = Resolver.Resolve<IDevice>();
            if (device != null)
            {
                Utility.SCREEN_WIDTH = device.Display.Width / device.Display.Scale;
                Utility.SCREEN_HEIGHT = device.Display.Height / device.Display.Scale;
            }
        }
    }
}
