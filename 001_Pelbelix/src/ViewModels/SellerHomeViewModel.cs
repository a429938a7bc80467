/*
 * Backs the seller home screen. On construction it resolves a news service and a car service, then
 * loads the sliding banner images and the hot-car list into bindable properties on a background
 * task. Most commands push another view model through navigation, and some seed it with a
 * FindCarFactor built from the search keyword or a hot car. Scroll events flow through Scrolled
 * into SView and IsShowBackTop, which BackTopCommand uses to jump back to the top. A message
 * subscription held between OnAppearing and OnDisappearing lets a hot-car list control start the
 * same search as SelectedCommand.
 */
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class SellerHomeViewModel : BaseViewModel, ICarDetailEvent
    {
        private IEnumerable<HomeImageViewModel> _images;
        /// <summary>
        /// Number of news rows the list is sized for; ListViewHeight multiplies it by the per-row
        /// height constant.
        /// </summary>
        private int _news_per_page = 5;
        private INewsService _service_news = null;
        private ICarService _service_car = null;

        public SellerHomeViewModel() : base()
        {
            // Both services are resolved before the loading task starts, because both loaders read
            // these fields.
            this._service_news = Resolver.Resolve<INewsService>();
            this._service_car = Resolver.Resolve<ICarService>();
            
            // Loading runs off the constructor so construction returns at once; hot cars are
            // requested only after the image request has completed.
            Task.Factory.StartNew(async () =>
            {
                await LoadSlidingImages();
                await LoadHotCars();
            });
        }
        
        #region properties
        
        private ScrollView sv;

        public ScrollView SView
        {
            get { return sv; }
            set
            {
                if (sv == value)
                    return;

                sv = value;
                NotifyPropertyChanged("SView");
            }
        }

        private bool showBackTop;
        public bool IsShowBackTop
        {
            get
            {
                return showBackTop;
            }
            set
            {
                if (showBackTop == value)
                    return;
                showBackTop = value;
                NotifyPropertyChanged("IsShowBackTop");
            }
        }

        private string keyword;
        public string QueryKeyword
        {
            get
            {
                return keyword;
            }
            set
            {
                // The comparison ignores case under the current culture, so a change only in
                // letter case, such as "audi" to "Audi", keeps the old stored value and raises no
                // notification.
                if (String.Equals(keyword, value, StringComparison.CurrentCultureIgnoreCase))
                    return;

                keyword = value;
                NotifyPropertyChanged("QueryKeyword");
            }
        }

        /// <summary>
        /// Fixed value that marks the home tab as the active one in the bottom navigation bar.
        /// </summary>
        public EnumNavBottomTap NavBottomTapIndex { get { return EnumNavBottomTap.Home; } }

        public IEnumerable<HomeImageViewModel> Images
        {
            get
            {
                return _images;
            }
            set
            {
                if (_images == value)
                    return;
                _images = value;
                NotifyPropertyChanged("Images");
                // Each new image set resets the current banner to its first entry, or to null when
                // the set is empty.
                this.CurrentImageIndex = _images.FirstOrDefault();
            }
        }

        private IEnumerable<HotCar> hotCars;
        public IEnumerable<HotCar> HotCars
        {
            get { return hotCars; }
            set
            {
                if (hotCars == value)
                    return;
                hotCars = value;
                NotifyPropertyChanged("HotCars");
            }
        }

        /// <summary>
        /// Holds a HomeImageViewModel item, not a number.
        /// </summary>
        private HomeImageViewModel currentImageindex;

        public HomeImageViewModel CurrentImageIndex
        {
            get
            {
                return currentImageindex;
            }
            set
            {
                if (currentImageindex == value)
                    return;
                currentImageindex = value;
                NotifyPropertyChanged("CurrentImageIndex");
            }
        }

        private IList<Car> carList;
        public IList<Car> RecommendCarList
        {
            get { return carList; }
            set
            {
                if (carList == value)
                    return;
                carList = value;
                NotifyPropertyChanged("RecommendCarList");
            }
        }

        public double ListViewHeight
        {
            get
            {
                // The list height is five rows, the value of _news_per_page, times the per-row
                // height constant.
                return SizeConstant.NEWS_LIST_HEIGHT * _news_per_page;
            }
        }

        public IList<NavBottomViewModel> NavBottomSource
        {
            get
            {
                // Builds a fresh list on every read, with the home entry marked selected and the
                // other two entries not selected.
                return new List<NavBottomViewModel>() {
                    new NavBottomViewModel() { Title = "首页", ImageSource = "Images/Home/home_on", NavPage = EnumPage.SellerHomePage, IsSelected= true },
                    new NavBottomViewModel() { Title = MessageConstant.HOME_OTHER, ImageSource = "Images/Home/qita_bottom", NavPage = EnumPage.ServicePage ,IsSelected=false},
                    new NavBottomViewModel() { Title="我的", ImageSource = "Images/Home/me", NavPage=EnumPage.MyAccountPage,IsSelected=false},
                };
            }
        }
        #endregion

        #region commands
        private Command pushToFindCarCommand;
        public Command PushToFindCarCommand
        {
            get
            {
                // The command is created on first read and cached, so bindings reuse one Command
                // instance.
                return pushToFindCarCommand ?? (pushToFindCarCommand = new Command(async () =>
                {
                    await this.Navigation.PushAsync<FindCarViewModel>((viewmodel, page) =>
                    {
                        // The two flags are kept opposite: here find-car conditions are shown and
                        // customize-car conditions hidden, and the next command does the reverse.
                        viewmodel.ShowFindCarConditions = true;
                        viewmodel.ShowCustomizeCarConditons = !viewmodel.ShowFindCarConditions;
                    }, true);
                }));
            }
        }

        private Command pushToCustomizeCarCommand;
        public Command PushToCustomizeCarCommand
        {
            get
            {
                return pushToCustomizeCarCommand ?? (pushToCustomizeCarCommand = new Command(async () =>
                {
                    await this.Navigation.PushAsync<FindCarViewModel>((viewmodel, page) =>
                    {
                        viewmodel.ShowFindCarConditions = false;
                        viewmodel.ShowCustomizeCarConditons = !viewmodel.ShowFindCarConditions;
                    }, true);
                }));
            }
        }

        private Command pushToPublishCarSourcePageCommand;
        public Command PushToPublishCarSourcePageCommand
        {
            get
            {
                return pushToPublishCarSourcePageCommand ?? (pushToPublishCarSourcePageCommand = new Command(async () =>
                {
                    // Returns without navigating when IsCustomerService, from the base class,
                    // reports true.
                    if (IsCustomerService())
                        return;
                    await this.Navigation.PushAsync<PublishCarSourceViewModel>(true);

                }));
            }
        }

        private Command tranportServiceCommand;
        public Command TranportServiceCommand
        {
            get
            {
                return tranportServiceCommand ?? (tranportServiceCommand = new Command(async () =>
                {
                    // The service page is opened with its selected service preset before it is
                    // displayed.
                    await this.Navigation.PushAsync<ServiceViewModel>((viewModel, page) => viewModel.SelectedService = EnumSellerService.运输, true);
                }));
            }
        }

        public Command PushToSeekCarCommand
        {
            get
            {
                // Unlike the cached commands, this property returns a new Command on every read.
                return new Command(async () =>
                {
                    await this.Navigation.PushAsync<SeekCarViewModel>(true);
                });
            }
        }

        public Command pushToFindCarResultPageCommand;
        public Command PushToFindCarResultPageCommand
        {
            get
            {
                return pushToFindCarResultPageCommand ?? (pushToFindCarResultPageCommand = new Command(async () =>
                 {
                     await this.ExecutePushToFindCarResultPageCommand();
                 }));
            }
        }

        private ICommand selectedCommand;
        public ICommand SelectedCommand
        {
            get
            {
                return selectedCommand ?? (selectedCommand = new Command(async (obj) =>
                {
                    // The bound item is cast to HotCar, and its brand and model ids become the
                    // search filters of the result page.
                    var hot = obj as HotCar;
                    await this.Navigation.PushAsync<FindCarResultViewModel>((viewMode, page) =>
                    {
                        viewMode.FindFactor = new FindCarFactor()
                        {
                            FindCarByBrandId = hot.BrandId,
                            FindCarByModelId = hot.ModelId,
                        };
                    },true);
                }));
            }
        }

        private ICommand pushToOverseasStorageCommand;
        public ICommand PushToOverseasStorageCommand
        {
            get { return pushToOverseasStorageCommand ?? (pushToOverseasStorageCommand = new Command(async (obj) =>
                    {
                        await this.Navigation.PushAsync<OverseasStorageViewModel>(true);
                    })); }
        }

        public ICommand BackTopCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // SView is set only after the first Scrolled call, so before any scroll there
                    // is nothing to move.
                    if (this.SView == null)
                        return;
                    // Scrolls to the origin without animation, then hides the back-to-top button
                    // directly instead of waiting for a scroll event to do it.
                    await this.SView.ScrollToAsync(0, 0, false);
                    this.IsShowBackTop = false;
                });
            }
        }

        #endregion

        #region methods
        public async Task ExecutePushToFindCarResultPageCommand()
        {
            // Keyword search: the result page receives a factor holding only the current
            // QueryKeyword, which is null if nothing has been entered.
            await this.Navigation.PushAsync<FindCarResultViewModel>((viewmodel, page) =>
            {
                viewmodel.FindFactor = new FindCarFactor()
                {
                    FindCarByKeyword = this.QueryKeyword
                };
            }, true);
        }

        private async Task LoadSlidingImages()
        {
            var result = await this._service_news.GetHomeSlidingImages();
            // Images are set only when the request reported no error code, returned at least one
            // image, and no images are set yet, so an existing banner set is never replaced.
            if (result.ErrorCode == null && result.Value.Any() && this.Images == null)
            {
                this.Images = result.Value;
            }
        }

        private async Task LoadHotCars()
        {
            // Hot cars are replaced whenever the request reports no error, even when the returned
            // list is empty.
            var result = await this._service_car.GetHotCarList();
            if (result.ErrorCode == null)
                this.HotCars = result.Value;
        }
        #endregion

        public void Scrolled(object o, Rectangle r)
        {
            // The first ScrollView that raises a scroll event is kept and later senders are
            // ignored; a sender that is not a ScrollView gives null, leaving SView unset.
            this.SView = this.SView ?? o as ScrollView;
            // The back-to-top button shows whenever the scroll rectangle's Y is above zero; for
            // example, Y=120 shows it and Y=0 hides it.
            this.IsShowBackTop = r.Y > 0;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribing on each appearance and unsubscribing on disappearance keeps one handler
            // while the page is visible, so one selection pushes one result page. Only messages
            // sent by a HotCarList with a HotCar payload reach this handler.
            MessagingCenter.Subscribe<HotCarList, HotCar>(this, MessageConstant.MSG_ID_HOTCAR_SELECTED, async (sender, org) =>
            {
                await this.Navigation.PushAsync<FindCarResultViewModel>((viewMode, page) =>
                {
                    viewMode.FindFactor = new FindCarFactor()
                    {
                        FindCarByBrandId = org.BrandId,
                        FindCarByModelId = org.ModelId,
                    };
                },true);
            });
        }
        public override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removes the subscription so that a hidden page does not navigate on hot-car
            // selections.
            MessagingCenter.Unsubscribe<HotCarList, HotCar>(this, MessageConstant.MSG_ID_HOTCAR_SELECTED);
        }
    }
}
