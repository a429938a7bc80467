/*
 * Loads one car store's shop details and its paged car list through an account service resolved
 * from the XLabs container, and exposes them as bindable properties and commands. OnAppearing and
 * RefreshCommand both reset to page 1 and replace CarList. ItemAppearingCommand moves to the next
 * page and appends that page when the last item appears. All three go through GetCarStoreItemById,
 * which also reassigns CarStore, so CarStoreId must be set before the page appears.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ExifLib;
using Xamarin.Forms;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class MyCarStoreViewModel : BaseViewModel
    {
        #region 字段

        private readonly IAccountService _service;
        /// <summary>
        /// 1-based page index sent with every request. It is reset to 1 by appear and refresh, and
        /// incremented by scrolling.
        /// </summary>
        private int pageNumber;
        private string carStoreId;
        private ShopInfo carStore;
        private bool isRefresh;
        private ObservableCollection<MyFavoriteItem> carList;

        private Command telephoneCommand;
        private Command selectedCommand;
        private Command itemAppearingCommand;
        private Command refreshCommand;

        /// <summary>
        /// Number of items requested per page, so page 2 asks for items 21 to 40.
        /// </summary>
        private int _page_size = 20;


        #endregion



        #region 构造函数

        public MyCarStoreViewModel()
        {
            // Resolved at construction, so IAccountService must already be registered with the
            // XLabs resolver when this view model is created.
            _service = Resolver.Resolve<IAccountService>();
            PageNumber = 1;
        }
        #endregion



        #region 属性
        public int PageNumber
        {
            set
            {
                if (pageNumber == value)
                    return;

                pageNumber = value;

                NotifyPropertyChanged("PageNumber");
            }
            get { return this.pageNumber; }
        }
        public string CarStoreId
        {
            set
            {
                if (string.Equals(this.carStoreId, value))
                    return;

                carStoreId = value;

                NotifyPropertyChanged("CarStoreId");
            }
            get { return this.carStoreId; }
        }
        public ShopInfo CarStore
        {
            set
            {
                if (this.carStore == value)
                    return;

                this.carStore = value;
                // Raising TelephoneCommand here lets bindings re-read the command once a shop, and
                // with it a phone list, is present.
                NotifyPropertyChanged("TelephoneCommand");
                NotifyPropertyChanged("CarStore");
            }
            get { return this.carStore; }
        }
        public bool IsRefresh
        {
            set
            {
                if (this.isRefresh == value)
                    return;

                this.isRefresh = value;

                NotifyPropertyChanged("IsRefresh");
            }
            get { return this.isRefresh; }
        }
        public ObservableCollection<MyFavoriteItem> CarList
        {
            set
            {
                if (this.carList == value)
                    return;

                this.carList = value;
                NotifyPropertyChanged("CarList");
            }
            get { return this.carList; }
        }

        /// <summary>
        /// 打电话
        /// </summary>
        public Command TelephoneCommand
        {
            get
            {
                return telephoneCommand ??
                    (telephoneCommand = new Command(() =>
                    {
                        // The phone numbers are handed off through MessagingCenter under this
                        // message key; a subscriber does the calling. Before the shop has loaded
                        // there are none.
                        if (this.CarStore != null)
                            MessagingCenter.Send<MyCarStoreViewModel, string[]>(this, MessageConstant.MSG_ID_MYCARSTORE_ID,
                            this.CarStore.PhoneList);
                    }));
            }
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        public Command SelectedCommand
        {
            get
            {
                return selectedCommand ??
                  (selectedCommand = new Command(async (obj) =>
                  {
                      var item = obj as MyFavoriteItem;
                      // The callback sets CarId on the new detail view model before its page is
                      // pushed.
                      await Navigation.PushAsync<CarDetailInfoViewModel>((viewModel, page) =>
                      {
                          viewModel.CarId = item.Id;
                      }, true);

                  }));
            }
        }

        /// <summary>
        /// 滚动事件
        /// </summary>
        public Command ItemAppearingCommand
        {
            get
            {
                return itemAppearingCommand ??
                  (itemAppearingCommand = new Command(async (obj) =>
                  {
                      var item = obj as MyFavoriteItem;
                      // Only the appearance of the current last item triggers loading. With 20
                      // items shown, item 20 appearing moves PageNumber to 2 and fetches page 2.
                      if (item == this.CarList.LastOrDefault())
                      {
                          this.PageNumber++;
                          // An empty result, from the last page or a failed call, leaves CarList
                          // unchanged, but PageNumber stays advanced.
                          var data = new List<MyFavoriteItem>(await GetCarStoreItemById());
                          if (data.Count() >0)
                          {
                              foreach (var temp in data)
                              {
                                  // Items are added one by one to the existing collection, so the
                                  // list view receives incremental add notifications instead of a
                                  // full replacement.
                                  this.CarList.Add(temp);
                              }
                          }
                      }
                  }));
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public Command RefreshCommand
        {
            get
            {
                return refreshCommand ??
                  (refreshCommand = new Command(async () =>
                  {
                      this.PageNumber = 1;
                      var itemList = await GetCarStoreItemById();
                      // A new collection replaces the old one instead of clearing it, so bindings
                      // see one CarList change.
                      var tempList = new ObservableCollection<MyFavoriteItem>(itemList);
                      this.CarList = tempList;

                  }));
            }
        }
        #endregion

        #region 自定义方法


        public async Task<IEnumerable<MyFavoriteItem>> GetCarStoreItemById()
        {
            List<MyFavoriteItem> items = new List<MyFavoriteItem>();

            //获得车店铺收藏列表
            var listresult = await _service.GetCarStoreAndCarList(this.CarStoreId, this.PageNumber, _page_size);
            // A null Message counts as success. Otherwise an empty list is returned, and CarStore
            // keeps its previous value.
            if (listresult.Message == null)
            {
                items = listresult.Value.goodsList;

                // Every fetch, including scroll pages, reassigns CarStore. Notifications fire only
                // when the returned reference differs.
                CarStore = listresult.Value.shopInfo;
            }
            return items;
        }
        #endregion

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The load is queued on the main thread so property changes are raised there.
            // OnAppearing returns before the data arrives.
            Device.BeginInvokeOnMainThread(async () =>
            {
                PageNumber = 1;
                // This repeats the refresh sequence, so returning to the page discards scrolled
                // pages and shows page 1 again.
                var itemList = await GetCarStoreItemById();
                var tempList = new ObservableCollection<MyFavoriteItem>(itemList);
                CarList = tempList;
            });
        }
    }
}
