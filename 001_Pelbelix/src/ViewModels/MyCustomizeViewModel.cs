/*
 * Drives a customization list screen with three status tabs (全部, 待审核, 已通过). Each tab switch
 * repaints the tab colors and underline flags, stores the chosen status, resets to page 1 and
 * replaces MyCustomizeList with a fresh fetch. GetMyCustomizeItems is the single fetch path and
 * reads SelectedCustomizeType and PageNumber, so callers set those before calling it. Scrolling to
 * the last row raises PageNumber and appends the next page, and tapping a row pushes a detail view
 * model seeded with that item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Pelbelix.Models;
using Xamarin.Forms;
using Pelbelix.Helpers;
using Pelbelix.Services.Abstract;
using System.Threading.Tasks;
using Pelbelix.NetWork;
using System.Net.Http;

namespace Pelbelix.ViewModels
{
	public class MyCustomizeViewModel : BaseViewModel
	{

		/// <summary>
		/// Resolved once from the XLabs IoC container in the constructor and used for every page
		/// fetch.
		/// </summary>
		readonly IAccountService _service;

		public MyCustomizeViewModel ()
		{
			_service = XLabs.Ioc.Resolver.Resolve<IAccountService> ();
			Title = MessageConstant.TEXT_MY_CAR_CUSTOM_MADE;
			PageNumber = 1;
			// The first page loads later on the main thread, so the constructor returns before
			// MyCustomizeList is set; until then the list is null. A failed load is shown.
			Device.BeginInvokeOnMainThread(async () =>
				{
					// Every tab is reset to gray and unselected first, then the 全部 tab is
					// highlighted, matching the default case of CustomizeTypeSelectedCommand;
					// SelectedCustomizeType is not assigned here and keeps its default value.
					AllColor = ColorConstant.THEME_GRAY_TEXT_COLOR;
					PassedColor = ColorConstant.THEME_GRAY_TEXT_COLOR;
					PendingColor = ColorConstant.THEME_GRAY_TEXT_COLOR;
					AllBoxShow = false;
					PendingBoxShow = false;
					PassedBoxShow = false;
					AllColor = ColorConstant.THEME_BLUE;
					AllBoxShow = true;
					NoItems = false;
					try
					{
						var list = await GetMyCustomizeItems ();
						MyCustomizeList = new ObservableCollection<MyCustomizeItem>(list);
					}
					catch (Exception ex)
					{
						DisplayErrorToast(ex.Message);
					}
				});
		}

		int _pageNumber;
		//页数
		public int PageNumber {
			get { return _pageNumber; }
			set {
				// Each setter returns early when the value is unchanged, so bindings get no
				// redundant PropertyChanged events.
				if (_pageNumber == value)
					return;
				_pageNumber = value;
				NotifyPropertyChanged("PageNumber");
			}
		}

		Color _allColor;
		//全部颜色
		public Color AllColor {
			get { return _allColor; }
			set {
				if (_allColor == value)
					return;
				_allColor = value;
				NotifyPropertyChanged("AllColor");
			}
		}

		Color _pendingColor;
		//待审核颜色
		public Color PendingColor {
			get { return _pendingColor; }
			set {
				if (_pendingColor == value)
					return;
				_pendingColor = value;
				NotifyPropertyChanged("PendingColor");
			}
		}

		Color _passedColor;
		//已通过颜色
		public Color PassedColor {
			get { return _passedColor; }
			set {
				if (_passedColor == value)
					return;
				_passedColor = value;
				NotifyPropertyChanged("PassedColor");
			}
		}

		bool _allBoxShow;
		//是否显示全部
		public bool AllBoxShow {
			get { return _allBoxShow; }
			set {
				if (_allBoxShow == value)
					return;
				_allBoxShow = value;
				NotifyPropertyChanged("AllBoxShow");
			}
		}

		bool _pendingBoxShow;
		//是否显示待审核
		public bool PendingBoxShow {
			get { return _pendingBoxShow; }
			set {
				if (_pendingBoxShow == value)
					return;
				_pendingBoxShow = value;
				NotifyPropertyChanged("PendingBoxShow");
			}
		}

		bool _passedBoxShow;
		//是否显示已通过
		public bool PassedBoxShow {
			get { return _passedBoxShow; }
			set {
				if (_passedBoxShow == value)
					return;
				_passedBoxShow = value;
				NotifyPropertyChanged("PassedBoxShow");
			}
		}

		EnumCustomizeType _selectedCustomizeType;
		//当前 选中类型
		public EnumCustomizeType SelectedCustomizeType {
			get { return _selectedCustomizeType; }
			set {
				if (_selectedCustomizeType == value)
					return;
				_selectedCustomizeType = value;
				NotifyPropertyChanged("SelectedCustomizeType");
			}
		}

		ObservableCollection<MyCustomizeItem> _myCustomizeList;
		//[我的定制列表] 集合
		public ObservableCollection<MyCustomizeItem> MyCustomizeList {
			get { return _myCustomizeList; }
			set {
				if (_myCustomizeList == value)
					return;
				_myCustomizeList = value;
				NotifyPropertyChanged("MyCustomizeList");
			}
		}

		bool _noItems;
		//没有数据时显示的内容
		public bool NoItems {
			get { return _noItems; }
			set {
				if (_noItems == value)
					return;
				_noItems = value;
				NotifyPropertyChanged("NoItems");
			}
		}

		Command customizeTypeSelectedCommand;
		//切换我的定制 全部, 待审核, 已通过的命令
		public Command CustomizeTypeSelectedCommand { 
			get {
				// The command is created on first access and reused. The parameter is unboxed to
				// EnumCustomizeType, so it must be a boxed EnumCustomizeType or a value of its
				// underlying type, or the cast throws.
				return customizeTypeSelectedCommand ?? (customizeTypeSelectedCommand = new Command (async (status) => {
					IsBusy = true;
					//改变 tab 选项卡的颜色
					AllColor = ColorConstant.THEME_GRAY_TEXT_COLOR;
					PassedColor = ColorConstant.THEME_GRAY_TEXT_COLOR;
					PendingColor = ColorConstant.THEME_GRAY_TEXT_COLOR;
					AllBoxShow = false;
					PendingBoxShow = false;
					PassedBoxShow = false;
					// Stored before the fetch because GetMyCustomizeItems reads
					// SelectedCustomizeType to filter by status.
					SelectedCustomizeType = (EnumCustomizeType)status;
					switch ((EnumCustomizeType)status) {
					case EnumCustomizeType.全部:
						AllColor = ColorConstant.THEME_BLUE;
						AllBoxShow = true;
						break;
					case EnumCustomizeType.待审核:
						PendingColor = ColorConstant.THEME_BLUE;
						PendingBoxShow = true;
						break;
					case EnumCustomizeType.已通过:
						PassedColor = ColorConstant.THEME_BLUE;
						PassedBoxShow = true;
						break;
					// An unrecognized status value highlights the 全部 tab, although
					// SelectedCustomizeType keeps that raw value for the fetch.
					default:
						AllColor = ColorConstant.THEME_BLUE;
						AllBoxShow = true;
						break;
					}
					// A new filter starts again from the first page, and the result replaces the
					// list instead of being appended to it.
					PageNumber = 1;
					var list = await GetMyCustomizeItems();
					MyCustomizeList = new ObservableCollection<MyCustomizeItem>(list);
					IsBusy = false;
				}));
			} 
		}

		Command selectedCommand;
		//点击 我的定制列表 item 事件
		public Command SelectedCommand { 
			get { 
				return selectedCommand ?? (selectedCommand = new Command (async (obj) => {
					// A parameter that is not a MyCustomizeItem becomes null and is still passed
					// on as CustomizeFactor.
					var item = obj as MyCustomizeItem;
					// The initializer sets CustomizeFactor on the new view model before its page
					// is shown.
					await Navigation.PushAsync<CustomizeDetailViewModel>((viewModel, page) => {
						viewModel.CustomizeFactor = item;
					}, true);
				}));
			} 
		}


		Command itemAppearingCommand;
		//滚动加载数据 命令
		public Command ItemAppearingCommand { 
			get { 
				return itemAppearingCommand ?? (itemAppearingCommand = new Command (async (obj) => {
					var item = obj as MyCustomizeItem;
					//item 是最后一条
					if (item == MyCustomizeList.LastOrDefault ()) {
						//pageNumber + 1, 根据页数获取 客户定制 列表，
						PageNumber += 1;
						// PageNumber is raised before the fetch, so the request asks for the next
						// page; an empty result leaves the list unchanged.
						var list = await GetMyCustomizeItems ();
						//结果集拼接
						if (list.Count () > 0) {
							foreach (var item2 in list) {
								MyCustomizeList.Add (item2);
							}
						}
					}
				}));
			} }
	
		/// <summary>
		/// Rows requested per page; together with PageNumber this picks which slice the service
		/// returns.
		/// </summary>
		private int _page_size = 20;
		//获取我的定制列表
		public async Task<List<MyCustomizeItem>> GetMyCustomizeItems ()
		{
			// Only the Value payload of the response is passed back to callers.
			ServiceResponse<List<MyCustomizeItem>> response = await _service.GetMyCustomizeitems (SelectedCustomizeType, PageNumber, _page_size);
			return response.Value;
		}
	}
}
