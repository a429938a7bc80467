/*
 * Drives a car search result list. Setting FindFactor fetches page one from IFindCarService on a
 * background task, fills FindCarItemList and sets NoItems when nothing came back. The price and
 * distance headers flip their direction, write a sort code into FindFactor.OrderType and reload
 * from page one. When the last row appears, PageNumber advances and the next page is appended,
 * while pull-to-refresh resets to page one and replaces the list. The order commands write into
 * FindFactor, so it has to be set before they run.
 */
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelbelix.ViewModels
{
    public class FindCarResultViewModel : BaseViewModel
    {

        private readonly IFindCarService _service;

        public string TitleKeyword
        {
            get
            {
                return "查找结果";
            }
        }

        bool noitems;
        public bool NoItems
        {
            get
            {
                return noitems;
            }
            set
            {
                if (noitems == value)
                    return;
                noitems = value;
                NotifyPropertyChanged();
            }
        }

		/// <summary>
		/// Direction of the price sort. Changing it also notifies OrderByPriceImgSource, because
		/// the arrow image is derived from this flag.
		/// </summary>
		bool orderbypriceasc;
		public bool OrderByPriceAsc
		{
			get
			{
				return orderbypriceasc;
			}
			set
			{
				if (orderbypriceasc == value)
					return;
				orderbypriceasc = value;
				NotifyPropertyChanged("OrderByPriceImgSource");
				NotifyPropertyChanged();
			}
		}

		bool orderbydistanceasc;
		public bool OrderByDistanceAsc
		{
			get
			{
				return orderbydistanceasc;
			}
			set
			{
				if (orderbydistanceasc == value)
					return;
				orderbydistanceasc = value;
				NotifyPropertyChanged("OrderByDistanceImgSource");
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Page index sent to the service, starting at 1. Load-more increments it, and every other
		/// load resets it to 1 first.
		/// </summary>
		int pageNum = 1;
		public int PageNumber
		{
			get
			{
				return pageNum;
			}
			set
			{
				if (pageNum == value)
					return;
				pageNum = value;
				NotifyPropertyChanged();
			}
		}

        /// <summary>
        /// Rows requested per page, passed with PageNumber on each service call.
        /// </summary>
        private int _page_size = 20;

        bool isRefresh;
        /// <summary>
        /// RefreshCommand clears this once its reload has finished.
        /// </summary>
        public bool IsRefresh
        {
            get
            {
                return isRefresh;
            }
            set
            {
                if (isRefresh == value)
                    return;
                isRefresh = value;
                NotifyPropertyChanged();
            }
        }

        private ObservableCollection<FindCarResultItem> _findCarItemList;
        /// <summary>
        /// A fresh load replaces this collection wholesale, while load-more appends to the existing
        /// instance in place.
        /// </summary>
        public ObservableCollection<FindCarResultItem> FindCarItemList
        {
            get
            {
                return _findCarItemList;
            }
            set
            {
                if (_findCarItemList == value)
                    return;
                _findCarItemList = value;
                NotifyPropertyChanged();
            }
        }




        #region 排序


        public string OrderByPriceImgSource
        {
            get
            {
                // An up arrow marks ascending and a down arrow marks descending.
                return OrderByPriceAsc ? "Images/Car/arrow_up" : "Images/Car/arrow_down";
            }
        }
        public string OrderByDistanceImgSource
        {
            get
            {
                return OrderByDistanceAsc ? "Images/Car/arrow_up" : "Images/Car/arrow_down";
            }
        }

        /// <summary>
        /// 价格排序
        /// </summary>
        public ICommand OrderByPriceCommand
        {
            get
            {
                // Each tap flips the direction, sends it as the sort and reloads from page 1.
                return new Command(async () => {
                    OrderByPriceAsc = !OrderByPriceAsc;
                    // Price ascending sends "1" and descending sends "2". Both headers write the
                    // same field, so the header tapped last decides the order.
                    FindFactor.OrderType = OrderByPriceAsc ? "1" : "2";
                    PageNumber = 1;
                    var data = await LoadQueryResults();
                    // LoadQueryResults returns an empty list rather than null, so an empty page
                    // clears the rows shown.
                    if (data != null)
                        FindCarItemList = new ObservableCollection<FindCarResultItem>(data);
                });
            }
        }

        public ICommand OrderByDistanceCommand
        {
            get
            {
                // Each tap flips the direction, sends it as the sort and reloads from page 1.
                return new Command(async () => {
                    OrderByDistanceAsc = !OrderByDistanceAsc;
                    // Distance ascending sends "3" and descending sends "4".
                    FindFactor.OrderType = OrderByDistanceAsc ? "3" : "4";
                    PageNumber = 1;
                    var data = await LoadQueryResults();
                    if (data != null)
                        FindCarItemList = new ObservableCollection<FindCarResultItem>(data);
                });
            }
        }



        #endregion









		private FindCarFactor findfactor;
		public FindCarFactor FindFactor
		{
			get
			{
				return findfactor;
			}
			set
			{
				// Assigning the same instance again returns here and triggers no reload.
				if (findfactor == value)
					return;
				findfactor = value;
				NotifyPropertyChanged();
                // Replaces the title set in the constructor.
                Title = TitleKeyword;
                // The load runs on a task, so the setter returns before any data arrives.
                Task.Factory.StartNew(async () => {
                     PageNumber = 1;
                    var data = await LoadQueryResults();
                    if(data != null)
                        FindCarItemList = new ObservableCollection<FindCarResultItem>(data);
                    // Only this path updates NoItems. Sorting, refresh and load-more leave it
                    // unchanged.
                    NoItems = FindCarItemList == null || FindCarItemList.Count == 0;
                });
			}
		}

		public FindCarResultViewModel()
			: base()
		{
            // The service comes from the XLabs IoC resolver.
            _service = XLabs.Ioc.Resolver.Resolve<IFindCarService>();

			Title = MessageConstant.TEXT_TITLE_FINDCAR_RESULT;
			NoItems = false;
			IsRefresh = false;

            PageNumber = 1;

			// Both sorts start ascending, so the first tap on a header switches it to descending
			// and sends "2" or "4".
			OrderByPriceAsc = true;
			OrderByDistanceAsc = true;
		}

        public async Task<IEnumerable<FindCarResultItem>> LoadQueryResults()
        {

            // The sort chosen by the headers travels in FindFactor.OrderType.
            var response = await _service.GetCarListByKeyword(FindFactor, PageNumber, _page_size);

            List<FindCarResultItem> items = new List<FindCarResultItem>();
            // Any error, null data or empty page yields an empty list, never null.
            if (response.ErrorCode == null && response.Value != null && response.Value.Count > 0) 
            {
                // The service's list becomes the result without being copied.
                items = response.Value;
            }
            return items;
        }

        public ICommand SelectedCommand
        {
            get
            {
                return _selectedCommand ?? (_selectedCommand = new Command(async obj =>
                {
                    var item = obj as FindCarResultItem;
                    await Navigation.PushAsync<CarDetailInfoViewModel>((viewModel, page) =>
                    {
                        // The tapped row's Id is handed to the detail view model as its page is
                        // pushed.
                        viewModel.CarId = item.Id;
                    }, true);
                }));
            }
        }

        #region  加载更多数据

        public Command ItemAppearingCommand
        {
            get
            {
                return _itemAppearingCommand ?? (_itemAppearingCommand = new Command(async (obj) =>
                {
                    var itemAppearing = obj as FindCarResultItem;
                    // Only the last row triggers a fetch. For example, with 20 rows loaded, row 20
                    // appearing requests page 2.
                    if (itemAppearing == FindCarItemList.LastOrDefault()) 
                    {
                        // The page number advances even when the fetch returns nothing, so each
                        // later appearance of the last row asks for the following page.
                        PageNumber++;

                        var items_list = new List<FindCarResultItem>(await LoadQueryResults());
                        if (items_list.Count() > 0)
                        {
                            foreach (FindCarResultItem item in items_list)
                            {
                                FindCarItemList.Add(item);
                            }
                        }
                    }                    
                }));
            }
        }
        #endregion

        //refresh
        #region  刷新数据

        public Command RefreshCommand
        {
            get
            {
                return _refreshCommand ?? (_refreshCommand = new Command(async () =>
                {
                    // Resetting the page number here means a later load-more continues from page
                    // 2.
                    PageNumber = 1;

                    var items = new ObservableCollection<FindCarResultItem>(await LoadQueryResults());
                    FindCarItemList = items;
                    IsRefresh = false;
                }));
            }
        }
        #endregion

        /// <summary>
        /// These commands are created once and cached, so each get returns the same instance. The
        /// order commands instead build a new Command on every get.
        /// </summary>
        private Command _itemAppearingCommand;
        private ICommand _selectedCommand;
        private Command _refreshCommand;
    }
}
