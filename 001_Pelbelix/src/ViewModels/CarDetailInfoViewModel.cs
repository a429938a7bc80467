/*
 * Backs the car detail page: assigning CarId posts a job to the main thread that fetches the car
 * through ICarService and then derives the page's layout heights, favourite icon, order
 * availability, store name and contact number from it. SelectedIndex drives which of the three tab
 * captions is highlighted, and the commands navigate to related pages, dial the contact, toggle
 * the favourite and scroll back to the top. The ScrollView used by RefreshCommand and
 * BackTopCommand is not injected; it is captured from the first Scrolled callback, so those
 * commands rely on a scroll event having arrived first.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using Xamarin.Forms;
using XLabs.Ioc;
using Pelbelix.NetWork;
using System.Threading.Tasks;
using XLabs.Platform.Device;

namespace Pelbelix.ViewModels
{
    /// <summary>
    /// Every property setter returns early when the value is unchanged, so bindings see no event
    /// for a repeated assignment; string properties compare ignoring case, so a change only in
    /// letter case is dropped and does not notify.
    /// </summary>
    public class CarDetailInfoViewModel : BaseViewModel, ICarDetailEvent
    {
        private ICarService _service;
        private IAccountService _account_service;
        /// <summary>
        /// Layout estimates: 15 is the assumed width of one description character and 18 the height
        /// of one text line, used for PanelHeight; 110 is the height of one row of two thumbnails,
        /// used for _images_height.
        /// </summary>
        private double _char_width = 15, _listview_full_height, _line_height = 18, _image_height = 110, _images_height;

        public CarDetailInfoViewModel()
        {
            // Both services come from the XLabs resolver when the view model is constructed, so
            // they must be registered before the page is created.
            _service = Resolver.Resolve<ICarService>();
            _account_service = Resolver.Resolve<IAccountService>();

            // These starting colours are the same ones SelectedIndex 0 or 1 sets, so the
            // configuration caption starts highlighted.
            ConfigTextColor = ColorConstant.THEME_BLUE;
            CarImageTextColor = ColorConstant.THEME_LIGHT_GRAY_TEXT_COLOR;
            CarPurchaseTextColor = ColorConstant.THEME_LIGHT_GRAY_TEXT_COLOR;
            FavoriteImageSource = "Images/Car/favoriteheart";
            SpecificationListViewScroll = false;
            CanOrder = true;
        }

        ScrollView sView;
        public ScrollView SView
        {
            get { return sView; }
            set
            {
                if (sView == value)
                    return;
                sView = value;
                NotifyPropertyChanged("SView");
            }
        }

        double panelHeight;
        public double PanelHeight
        {
            get { return panelHeight; }
            set
            {
                if (panelHeight == value)
                    return;
                panelHeight = value;
                NotifyPropertyChanged("PanelHeight");
            }
        }

        double slidingViewHeight;
        public double SlidingViewHeight
        {
            get { return slidingViewHeight; }
            set
            {
                if (slidingViewHeight == value)
                    return;
                slidingViewHeight = value;
                NotifyPropertyChanged("SlidingViewHeight");
            }
        }

        string configDetailText;
        public string ConfigDetailText
        {
            get { return configDetailText; }
            set
            {
                if (string.Equals(configDetailText, value, StringComparison.OrdinalIgnoreCase))
                    return;
                configDetailText = value;
                NotifyPropertyChanged("ConfigDetailText");
            }
        }

        /// <summary>
        /// Keeps the first sender that is a ScrollView and ignores later senders; if the sender is
        /// not a ScrollView, SView stays null and the next call tries again. The back-to-top button
        /// shows whenever the vertical offset is above zero.
        /// </summary>
        public void Scrolled(object o, Rectangle r)
        {
            if (SView == null)
                SView = o as ScrollView;
            IsShowBackTop = r.Y > 0;
        }

        bool isShowBackTop;
        public bool IsShowBackTop
        {
            get { return isShowBackTop; }
            set
            {
                if (isShowBackTop == value)
                    return;
                isShowBackTop = value;
                NotifyPropertyChanged("IsShowBackTop");
            }
        }

        /// <summary>
        /// Read from Settings on every access and never raised through NotifyPropertyChanged, so
        /// bindings only see the role current when they first read it.
        /// </summary>
        public bool IsBuyer { get { return Settings.UserRoleSettings == (int)EnumUserRole.Buyer; } }

        string favoriteImageSource;
        public string FavoriteImageSource
        {
            get { return favoriteImageSource; }
            set
            {
                if (string.Equals(favoriteImageSource, value, StringComparison.OrdinalIgnoreCase))
                    return;
                favoriteImageSource = value;
                NotifyPropertyChanged("FavoriteImageSource");
            }
        }

        bool canOrder;
        public bool CanOrder
        {
            get { return canOrder; }
            set
            {
                if (canOrder == value)
                    return;
                canOrder = value;
                NotifyPropertyChanged("CanOrder");
            }
        }

        string carId;
        public string CarId
        {
            get { return carId; }
            set
            {
                if (string.Equals(carId, value, StringComparison.OrdinalIgnoreCase))
                    return;
                carId = value;
                NotifyPropertyChanged("CarId");
                // The setter returns before loading ends; the lambda awaits LoadData and then
                // reads CarSource, so every derived property below is set on the UI thread once
                // the response is stored.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoadData();

                    TopImage = CarSource.GoodsInfo.ImageUrl;
                    ConfigDetailText = CarSource.Description;
                    // The description length is divided by an estimated number of characters per
                    // line, and fractional lines are kept. Example: SCREEN_WIDTH 400 gives (400 -
                    // 100) / 15 = 20 characters a line; a 100-character text is 5 lines, so 5 * 18
                    // = 90 and PanelHeight = 335 + 90 + 15 = 440.
                    PanelHeight = 335 + (ConfigDetailText.Length / ((Utility.SCREEN_WIDTH - 100) / _char_width)) * _line_height + 15;

                    // Images sit two to a row, so the count is halved and rounded up. Five images
                    // give 3 rows, 3 * 110 + 30 = 360, and the sliding view takes the larger
                    // height, here 440.
                    _images_height = Math.Ceiling(CarSource.ImageSources.Count / 2d) * _image_height + 30;
                    SlidingViewHeight = PanelHeight > _images_height ? PanelHeight : _images_height;

                    // Only the string "1" counts as favourited; any other value, null included,
                    // shows the empty heart.
                    FavoriteImageSource = CarSource.GoodsInfo.IsFavorite == "1" ? "Images/Car/favorite_filled" : "Images/Car/favoriteheart";
                    CanOrder = !CarSource.GoodsInfo.Sold;

                    // A viewer who is not the seller sees the platform's shop name and phone,
                    // while the seller sees their own shop's; if neither branch applies, StoreName
                    // and ContactNumber keep their earlier values.
                    if (CarSource.sysInfo != null && !CarSource.IsSeller)
                    {
                        StoreName = CarSource.sysInfo.shopName;
                        ContactNumber = CarSource.sysInfo.phoneNo;
                    }
                    if (CarSource.ShopInfo != null && CarSource.IsSeller)
                    {
                        StoreName = CarSource.ShopInfo.ShopName;
                        ContactNumber = CarSource.ShopInfo.ShopTel;
                    }
                });
            }
        }

        private async Task LoadData()
        {
            // Stores the response Value as CarSource; the CarId callback reads CarSource right
            // after this await, so its members are used as soon as the response arrives.
            ServiceResponse<Car> _response = await _service.GetCarDetailSpecification(CarId);
            CarSource = _response.Value;
        }

        Car _car;
        public Car CarSource
        {
            get { return _car; }
            set
            {
                if (_car == value)
                    return;
                _car = value;
                NotifyPropertyChanged("CarSource");
            }
        }

        string topImage;
        public string TopImage
        {
            get { return topImage; }
            set
            {
                if (string.Equals(topImage, value, StringComparison.OrdinalIgnoreCase))
                    return;
                topImage = value;
                NotifyPropertyChanged("TopImage");
            }
        }

        string contactNumber;
        public string ContactNumber
        {
            get { return contactNumber; }
            set
            {
                if (string.Equals(contactNumber, value, StringComparison.OrdinalIgnoreCase))
                    return;
                contactNumber = value;
                // DialCommand is announced as changed too, so bindings fetch a fresh command; that
                // command reads ContactNumber only when it runs.
                NotifyPropertyChanged("DialCommand");
                NotifyPropertyChanged("ContactNumber");
            }
        }

        bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing == value)
                    return;
                isRefreshing = value;
                NotifyPropertyChanged("IsRefreshing");
            }
        }

        int selectedIndex;
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value)
                    return;
                selectedIndex = value;
                NotifyPropertyChanged("SelectedIndex");
                // Index 0 and 1 both highlight the configuration caption, 2 the picture caption
                // and 3 the purchase caption; any other index changes no colours. ConfigCommand,
                // PictureCommand and PaymentCommand set 1, 2 and 3.
                switch (selectedIndex)
                {
                    case 0:
                    case 1:
                        ConfigTextColor = ColorConstant.THEME_BLUE;
                        CarImageTextColor = ColorConstant.THEME_LIGHT_GRAY_TEXT_COLOR;
                        CarPurchaseTextColor = ColorConstant.THEME_LIGHT_GRAY_TEXT_COLOR;
                        break;
                    case 2:
                        ConfigTextColor = ColorConstant.THEME_LIGHT_GRAY_TEXT_COLOR;
                        CarImageTextColor = ColorConstant.THEME_BLUE;
                        CarPurchaseTextColor = ColorConstant.THEME_LIGHT_GRAY_TEXT_COLOR;
                        break;
                    case 3:
                        ConfigTextColor = ColorConstant.THEME_LIGHT_GRAY_TEXT_COLOR;
                        CarImageTextColor = ColorConstant.THEME_LIGHT_GRAY_TEXT_COLOR;
                        CarPurchaseTextColor = ColorConstant.THEME_BLUE;
                        break;
                }
            }
        }

        public double ScrollViewWidth
        {
            // Three times the screen width, recomputed on every read and never announced.
            get { return 3 * Utility.SCREEN_WIDTH; }
        }

        double specificationListViewHeight;
        public double SpecificationListViewHeight
        {
            get { return specificationListViewHeight; }
            set
            {
                if (specificationListViewHeight == value)
                    return;
                specificationListViewHeight = value;
                NotifyPropertyChanged("SpecificationListViewHeight");
            }
        }

        bool specificationListViewScroll;
        public bool SpecificationListViewScroll
        {
            get { return specificationListViewScroll; }
            set
            {
                if (specificationListViewScroll == value)
                    return;
                specificationListViewScroll = value;
                NotifyPropertyChanged("SpecificationListViewScroll");
            }
        }

        public ICommand TopCommand
        {
            // A tap on the top image opens the car's pictures full screen.
            get
            {
                // Each read of the property builds a new Command; the init callback turns every
                // image source of the loaded car into a HomeImageViewModel for the modal page.
                return new Command(async () =>
                {
                    await Navigation.PushModalAsync<CarDetailImageViewModel>((v, p) =>
                    {
                        v.Images = CarSource.ImageSources.Select(s => new HomeImageViewModel { ImageSource = s }).ToList();
                    });
                });
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // IsRefreshing is raised for the duration, the view jumps to the top without
                    // animation, and the specification list is set back to not scrolling at the
                    // height held in _listview_full_height.
                    IsRefreshing = true;
                    await SView.ScrollToAsync(0, 0, false);
                    SpecificationListViewScroll = false;
                    SpecificationListViewHeight = _listview_full_height;
                    IsRefreshing = false;
                });
            }
        }

        public ICommand DialCommand
        {
            get
            {
                return new Command(() =>
                {
                    // The device is resolved each time the command runs; without a phone service
                    // the tap does nothing.
                    var phone = Resolver.Resolve<IDevice>();
                    if (phone.PhoneService != null)
                        phone.PhoneService.DialNumber(ContactNumber);
                });
            }
        }

        public ICommand ConfigCommand
        {
            get { return new Command(() => { SelectedIndex = 1; }); }
        }

        public ICommand PictureCommand
        {
            get { return new Command(() => { SelectedIndex = 2; }); }
        }

        public ICommand PaymentCommand
        {
            get { return new Command(() => { SelectedIndex = 3; }); }
        }

        public ICommand FavoriteCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The icon is flipped before the request, and the new icon decides whether to
                    // add or delete, so the icon and the request always agree; the icon stays
                    // flipped whatever the response says.
                    FavoriteImageSource = FavoriteImageSource == "Images/Car/favoriteheart" ? "Images/Car/favorite_filled" : "Images/Car/favoriteheart";

                    var favorite = FavoriteImageSource == "Images/Car/favorite_filled";

                    // IsBusy is raised around the service call; a null Message in the response is
                    // taken as success and any other Message is shown as the error.
                    IsBusy = true;

                    if (favorite)
                    {
                        ServiceResponse<bool> _response = await _account_service.AddFavorite(CarId);
                        if (_response.Message == null)
                            DisplaySuccessToast("收藏成功");
                        else
                            DisplayErrorToast(_response.Message);
                    }
                    else
                    {
                        ServiceResponse<bool> _response = await _account_service.DeleteFavorite(CarId);
                        if (_response.Message != null)
                            DisplayErrorToast(_response.Message);
                        else
                            DisplaySuccessToast("取消收藏成功");
                    }

                    IsBusy = false;
                });
            }
        }

        public ICommand ReportCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The report page receives this car's id through its init callback.
                    await Navigation.PushAsync<MyReportViewModel>((v, d) => { v.CarId = CarId; }, true);
                });
            }
        }

        public ICommand PushToStorePageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Only buyers may open the store page, and it is keyed by the ShopInfo of the
                    // loaded car, so nothing opens before the car has loaded or without a shop.
                    if (!IsBuyer || CarSource?.ShopInfo == null)
                        return;
                    await Navigation.PushAsync<MyCarStoreViewModel>((v, d) =>
                    {
                        v.CarStoreId = CarSource.ShopInfo.ShopId;
                    }, true);
                });
            }
        }

        public ICommand PushToConfirmOrderPageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Returns with no navigation when IsCustomerService() is true. Otherwise an
                    // empty stored token sends the user to login, and a stored token opens order
                    // confirmation for the loaded car's goods id.
                    if (IsCustomerService())
                        return;
                    if (string.IsNullOrEmpty(Settings.TokenSettings))
                        await Navigation.PushAsync<LoginViewModel>(true);
                    else
                        await Navigation.PushAsync<ConfirmOrderViewModel>((v, d) =>
                        {
                            v.GoodsId = CarSource.GoodsInfo.Id;
                        }, true);
                });
            }
        }

        public ICommand ShareCommand
        {
            get
            {
                return new Command(() =>
                {
                });
            }
        }

        public ICommand BackTopCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Jumps to the top without animation using the ScrollView captured in
                    // Scrolled.
                    await SView.ScrollToAsync(0, 0, false);
                });
            }
        }

        string storeName;
        public string StoreName
        {
            get { return storeName; }
            set
            {
                if (string.Equals(storeName, value, StringComparison.OrdinalIgnoreCase))
                    return;
                storeName = value;
                NotifyPropertyChanged("StoreName");
            }
        }

        /// <summary>
        /// After SelectedIndex is set to a value from 0 to 3, exactly one of these three caption
        /// colours is THEME_BLUE and the other two are the light grey text colour.
        /// </summary>
        Color configTextColor;
        public Color ConfigTextColor
        {
            get { return configTextColor; }
            set
            {
                if (configTextColor == value)
                    return;
                configTextColor = value;
                NotifyPropertyChanged("ConfigTextColor");
            }
        }

        Color carImageTextColor;
        public Color CarImageTextColor
        {
            get { return carImageTextColor; }
            set
            {
                if (carImageTextColor == value)
                    return;
                carImageTextColor = value;
                NotifyPropertyChanged("CarImageTextColor");
            }
        }

        Color carPurchaseTextColor;
        public Color CarPurchaseTextColor
        {
            get
            {
                return carPurchaseTextColor;
            }
            set
            {
                if (carPurchaseTextColor == value)
                    return;
                carPurchaseTextColor = value;
                NotifyPropertyChanged("CarPurchaseTextColor");
            }
        }
    }
}
