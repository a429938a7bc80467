/*
 * Backs the buyer home page: it exposes the sliding images, the hot cars, a search keyword,
 * bottom-tab items and navigation commands for binding. The constructor resolves the news and car
 * services and starts a background task that loads the images and then the hot cars into notifying
 * properties. Most commands push another view model through Navigation and set its options in a
 * callback before it is used. Scrolled captures the ScrollView and drives the back-to-top flag.
 * OnAppearing and OnDisappearing pair a MessagingCenter subscription for hot-car selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services;
using Pelbelix.Services.Abstract;
using Pelbelix.Views;
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using XLabs.Ioc;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace Pelbelix.ViewModels
{
	public class BuyerHomeViewModel : BaseViewModel, ICarDetailEvent
	{
		#region 私有变量
		
		IEnumerable<HomeImageViewModel> _images;
		INewsService _service_news;
		ICarService _service_car;
		/// <summary>
		/// Set from the first Scrolled event that passes a ScrollView, so BackTopCommand does
		/// nothing until the user has scrolled once.
		/// </summary>
		ScrollView sview;
		bool isshowbacktop;
		string querykeyword;
		/// <summary>
		/// Holds the current HomeImageViewModel itself, not a numeric position.
		/// </summary>
		HomeImageViewModel imageindex;
		IEnumerable<HotCar> hotcars;
		
		#endregion
		
		#region 构造函数
		
		/// <summary>
		/// 构造函数
		/// </summary>
		public BuyerHomeViewModel ()
		{
			_service_news = Resolver.Resolve<INewsService> ();
			_service_car = Resolver.Resolve<ICarService> ();
			// The two loads are awaited in sequence, so hot cars are requested only after the
			// image request completes. A response carrying an ErrorCode leaves its property unset.
			Task.Factory.StartNew(async()=>{
				await LoadSlidingImages();
				await LoadHotCars();
			});
		}
		#endregion
		
		#region 属性
		
		/// <summary>
		/// 视图控件
		/// </summary>
		public ScrollView SView{
			get{ return sview; }
			set{
				// Every setter here returns early on an equal value, so bindings are notified only
				// on real changes.
				if (sview == value)
					return;
				sview = value;
				NotifyPropertyChanged ("SView");
			}
		}
		/// <summary>
		/// 回到顶部
		/// </summary>
		public bool IsShowBackTop{
			get{ return isshowbacktop; }
			set{
				if (isshowbacktop == value)
					return;
				isshowbacktop = value;
				NotifyPropertyChanged ("IsShowBackTop");
			}
		}
		/// <summary>
		/// 查询关键字
		/// </summary>
		public string QueryKeyword {
			get{ return querykeyword; }
			set{
				// Ordinal comparison is case-sensitive, so changing "bmw" to "BMW" counts as a
				// change and raises a notification.
				if (String.Equals(querykeyword,value,StringComparison.Ordinal))
					return;
				querykeyword = value;
				NotifyPropertyChanged ("QueryKeyword");
			}
		}
		
		/// <summary>
		/// 图片滑动模板
		/// </summary>
		/// <value>The template.</value>
		public DataTemplate Template{
			// A new DataTemplate is built on every read.
			get{ return new DataTemplate (typeof(CarImageSlidingView)); }
		}
		
		/// <summary>
		/// 底部导航栏选项卡索引
		/// </summary>
		/// <value>The nav bottom tap index.</value>
		public EnumNavBottomTap NavBottomTapIndex{
			get{ return EnumNavBottomTap.Home; }
		}
		
		/// <summary>
		/// 滑动图片
		/// </summary>
		/// <value>The images.</value>
		public IEnumerable<HomeImageViewModel> Images {
			get{ return _images; }
			set {
				if (this._images == value)
					return;
				this._images = value;
				NotifyPropertyChanged ("Images");
				// Each new image set resets the current image to its first item, or to null when
				// the set is empty.
				this.CurrentImageIndex = _images.FirstOrDefault ();
			}
		}
		
		/// <summary>
		/// 当前图片位置
		/// </summary>
		/// <value>The index of the image.</value>
		public HomeImageViewModel CurrentImageIndex {
			get{ return imageindex; }
			set{
				if (this.imageindex == value)
					return;
				this.imageindex = value;
				NotifyPropertyChanged ("CurrentImageIndex");
			}
		}
		/// <summary>
		/// 热销车型
		/// </summary>
		/// <value>The hot cars.</value>
		public IEnumerable<HotCar> HotCars{
			get{ return hotcars; }
			set {
				if (hotcars == value)
					return;
				hotcars = value;
				NotifyPropertyChanged ("HotCars");
			}
		}

		/// <summary>
		/// 底部导航
		/// </summary>
		/// <value>The nav bottom source.</value>
		public IList<NavBottomViewModel> NavBottomSource {
			// A fresh list is built on each read, with only the home tab marked selected.
			get{ 
				return new List<NavBottomViewModel> () {
					new NavBottomViewModel () {
						Title = "首页",
						ImageSource = "Images/Home/home_on",
						NavPage=EnumPage.BuyerHomePage,
						IsSelected = true
					},
					new NavBottomViewModel () {
						Title = "资讯",
						ImageSource = "Images/Home/zixun",
						NavPage=EnumPage.CarNewsPage,
						IsSelected = false
					},
					new NavBottomViewModel () {
						Title = "我的",
						ImageSource = "Images/Home/me",
						NavPage=EnumPage.MyAccountPage,
						IsSelected = false 
					},
				};
			}
		}
		
		#endregion
		#region 命令
		
		public Command pushToFindCarResultPageCommand;
		/// <summary>
		/// 跳转命令
		/// </summary>
		public Command PushToFindCarResultPageCommand{
			// Created on first read and cached, so bindings share one instance.
			get{ return pushToFindCarResultPageCommand??(pushToFindCarResultPageCommand= new Command (async () => {
					await ExecutePushToFindCarResultPageCommand();
				})); }
		}
		
		public async Task ExecutePushToFindCarResultPageCommand ()
		{
			// Null or empty keywords stop here with a warning toast. A keyword of spaces is not
			// empty and is still searched.
			if (String.IsNullOrEmpty(QueryKeyword)) {
				DisplayWarningToast (MessageConstant.TOAST_WARN_QUERYKEYWORD_NULL);
				return;
			}
			// The callback receives the FindCarResultViewModel and gives it a factor that searches
			// by the current keyword.
			await Navigation.PushAsync<FindCarResultViewModel>((viewmodel,page)=>{
				viewmodel.FindFactor=new FindCarFactor(){FindCarByKeyword=QueryKeyword};
			});
		}
		
		/// <summary>
		/// 用户点击搜索按钮
		/// </summary>
		public Command PushToSeekCarCommand{ 
			// Unlike the cached commands, a new Command is returned on every read.
			get{ return new Command(async()=>{
					await Navigation.PushAsync<SeekCarViewModel> ();
				}); }
		}
		
		Command pushToFindCarCommand;
		/// <summary>
		/// 用户点击我要找车
		/// </summary>
		public Command PushToFindCarCommand{ 
			get{ return pushToFindCarCommand??(pushToFindCarCommand=new Command(async()=>{
					await Navigation.PushAsync<FindCarViewModel>((viewmodel,page)=>{
						viewmodel.ShowFindCarConditions=true;
						// The two flags are always opposite; here find-car conditions show and
						// customize conditions hide.
						viewmodel.ShowCustomizeCarConditons=!viewmodel.ShowFindCarConditions;
					});
				})); }
		}
		
		Command pushToCustomizeCarCommand;
		/// <summary>
		/// 用户点击我要定车
		/// </summary>
		public Command PushToCustomizeCarCommand{ 
			get{ return pushToCustomizeCarCommand??(pushToCustomizeCarCommand=new Command(async()=>{
					await Navigation.PushAsync<FindCarViewModel>((viewmodel,page)=>{
						// False here flips the pair, so the customize-car conditions are shown
						// instead.
						viewmodel.ShowFindCarConditions=false;
						viewmodel.ShowCustomizeCarConditons=!viewmodel.ShowFindCarConditions;
					});
				})); }
		}
		
		ICommand otherServiceCommand;
		/// <summary>
		/// 用户点击定制服务
		/// </summary>
		public ICommand OtherServiceCommand {
			// It selects 分期服务, the same service that LoanServiceCommand selects.
			get{ return otherServiceCommand ?? (otherServiceCommand = new Command (async() => {
					await Navigation.PushAsync<BuyerServiceViewModel>((viewModel,page)=>{
						viewModel.SelectedService=EnumBuyerService.分期服务;
					});
				})); }
		}
		
		ICommand carServiceCommand;
		/// <summary>
		/// 用户点击买车流程服务
		/// </summary>
		public ICommand CarServiceCommand {
			get {
				return carServiceCommand ?? (carServiceCommand = new Command (async () => {
						await Navigation.PushAsync<BuyerServiceViewModel> ((viewModel,page)=>{
							viewModel.SelectedService=EnumBuyerService.保养维修;
						});
					})); 
			}
		}
		
		ICommand insuranceServiceCommand;
		/// <summary>
		/// 用户点击保险服务
		/// </summary>
		public ICommand InsuranceServiceCommand {
			get {
				return insuranceServiceCommand ?? (insuranceServiceCommand = new Command (async () => {
						await Navigation.PushAsync<BuyerServiceViewModel> ((viewModel,page)=>{
							viewModel.SelectedService=EnumBuyerService.车辆保险;
						});
					})); 
			}
		}
		
		ICommand transportServiceCommand;
		/// <summary>
		/// 用户点击物流运输服务
		/// </summary>
		public ICommand TransportServiceCommand {
			get{ 
				return transportServiceCommand ?? (transportServiceCommand = new Command (async () => {
						await Navigation.PushAsync<BuyerServiceViewModel> ((viewModel,page)=>{
							viewModel.SelectedService=EnumBuyerService.物流运输;
						});
					})); 
			}
		}
		
		ICommand loanServiceCommand;
		/// <summary>
		/// 用户点击分期服务
		/// </summary>
		public ICommand LoanServiceCommand {
			get{ 
				return loanServiceCommand ?? (loanServiceCommand = new Command (async () => {
						await Navigation.PushAsync<BuyerServiceViewModel> ((viewModel,page)=>{
							viewModel.SelectedService=EnumBuyerService.分期服务;
						});
					}));
			}
		}
		
		ICommand selectedCommand;
		/// <summary>
		/// 用户点击热卖车型
		/// </summary>
		public ICommand SelectedCommand {
			get {
				return selectedCommand ?? (selectedCommand = new Command (async (object obj) => {
						// The command parameter is expected to be the tapped HotCar. Its brand and
						// model ids become the search factor.
						var hot=obj as HotCar;
						await Navigation.PushAsync<FindCarResultViewModel>((viewMode,page)=>{
							viewMode.FindFactor=new FindCarFactor(){FindCarByBrandId=hot.BrandId,FindCarByModelId=hot.ModelId};
						});
					})); 
			}
		}
		/// <summary>
		/// 回到顶部
		/// </summary>
		public ICommand BackTopCommand {
			get {
				return new Command (async() => {
					if (SView == null)
						return;
					// Jumps to the top without animation before hiding the button, so the flag is
					// cleared only after the scroll call finishes.
					await SView.ScrollToAsync (0, 0, false);
					this.IsShowBackTop = false;
				});
			}
		}
		#endregion
		
		#region 加载资源
		
		async Task LoadHotCars(){
			var response= await _service_car.GetHotCarList ();
			// A non-null ErrorCode means the request failed, and the current HotCars value is
			// kept.
			if (response.ErrorCode != null) {
				return;
			}
			this.HotCars = response.Value;
		}
		
		async Task LoadSlidingImages(){
			//加载滑动图片
			var response= await _service_news.GetHomeSlidingImages();
			// Same failure rule as for hot cars: the existing Images value stays, and
			// CurrentImageIndex is not reset.
			if (response.ErrorCode != null) {
				return;
			}
			this.Images = response.Value;
		}
		
		#endregion
		
		#region 处理视图控件事件
		
		public void Scrolled(object o,Rectangle r){
			// Once a ScrollView is stored, later senders are ignored because of the ?? fallback.
			this.SView = this.SView ?? o as ScrollView;
			// For example, a scroll position with Y = 120 shows the back-to-top button, and Y = 0
			// hides it.
			this.IsShowBackTop = r.Y > 0;
		}

		public override void OnAppearing ()
		{
			base.OnAppearing ();
			// Hot-car selections from HotCarList navigate to the same search page as
			// SelectedCommand. The handler is active only while the page is visible.
			MessagingCenter.Subscribe<HotCarList, HotCar> (this, MessageConstant.MSG_ID_HOTCAR_SELECTED, async (s, org) => {
				await Navigation.PushAsync<FindCarResultViewModel>((viewMode,page)=>{
						viewMode.FindFactor=new FindCarFactor(){FindCarByBrandId=org.BrandId,FindCarByModelId=org.ModelId};
					});
			});
		}
		
		public override void OnDisappearing ()
		{
			base.OnDisappearing ();
			// Removing the handler here matters because MessagingCenter adds a callback for each
			// Subscribe call. Without it, each appearance would add another handler and push the
			// results page again.
			MessagingCenter.Unsubscribe<HotCarList, HotCar>(this,MessageConstant.MSG_ID_HOTCAR_SELECTED);
		}
		#endregion
	}
}
