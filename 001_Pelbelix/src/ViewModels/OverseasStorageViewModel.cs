/*
 * Shows a paged list of overseas storage items fetched from ICarService, 20 items per page. It
 * keeps two page cursors: LoadPageNumber for unfiltered browsing and QueryPageNumber for keyword
 * search. The constructor loads page 1 in the background. RefreshCommand and SearchCommand reset
 * their cursor to 1 and replace the whole collection. ItemAppearingCommand appends the next page
 * when the last row appears, choosing the cursor by whether QueryKeyword is blank. A service error
 * produces an empty page instead of an exception.
 */
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class OverseasStorageViewModel : BaseViewModel
    {
        private readonly ICarService _service;
        /// <summary>
        /// Page size sent with every service request.
        /// </summary>
        private int _page_size = 20;

        #region 属性

        private ObservableCollection<OverseasStorageItem> overseasStorageItemList;
        /// <summary>
        /// Assigning a new collection replaces the list the view is bound to, while infinite
        /// scrolling adds to the existing instance. Change is raised only when a different instance
        /// is assigned.
        /// </summary>
        public ObservableCollection<OverseasStorageItem> OverseasStorageItemList
        {
            get { return overseasStorageItemList; }
            set
            {
                if (overseasStorageItemList == value)
                {
                    return;
                }

                overseasStorageItemList = value;
                NotifyPropertyChanged();
            }
        }

        private bool _isRefresh;
        public bool IsRefresh
        {
            get { return _isRefresh; }
            set
            {
                if (_isRefresh == value)
                {
                    return;
                }
                _isRefresh = value;
                NotifyPropertyChanged();
            }
        }

        // 搜索内容
        private String queryKeyword;
        public String QueryKeyword
        {
            get { return queryKeyword; }
            set
            {
                // Ordinal comparison, so a change in letter case alone counts as a new keyword.
                if (String.Equals(queryKeyword, value, StringComparison.Ordinal))
                {
                    return;
                }
                queryKeyword = value;
                NotifyPropertyChanged();
            }
        }

        // 查询的页码
        private int queryPageNumber;
        /// <summary>
        /// Search cursor, read by GetQueryOverseasStorageItemList and reset to 1 by SearchCommand.
        /// </summary>
        public int QueryPageNumber
        {
            get { return queryPageNumber; }
            set
            {
                if (queryPageNumber == value)
                {
                    return;
                }
                queryPageNumber = value;
                NotifyPropertyChanged();
            }
        }

        // 当前的页码
        private int loadPageNumber;
        /// <summary>
        /// Browse cursor, read by GetLoadOverseasStorageItemList and reset to 1 by RefreshCommand.
        /// </summary>
        public int LoadPageNumber
        {
            get { return loadPageNumber; }
            set
            {
                if (loadPageNumber == value)
                {
                    return;
                }
                loadPageNumber = value;
                NotifyPropertyChanged();
            }
        }

        #endregion

        public OverseasStorageViewModel()
            : base()
        {
            Title = "海外仓";
            _service = Resolver.Resolve<ICarService>();
            LoadPageNumber = 1;
            QueryPageNumber = 1;
            // Starts empty rather than null, so the Trim call in ItemAppearingCommand works and
            // the first scroll uses unfiltered paging.
            QueryKeyword = string.Empty;
            IsRefresh = false;
            // The first page loads on a separate task, so the constructor returns at once and
            // OverseasStorageItemList stays null until the fetch completes.
            Task.Factory.StartNew(async () =>
            {
                this.OverseasStorageItemList = new ObservableCollection<OverseasStorageItem>(await GetLoadOverseasStorageItemList());
            });
        }

        #region 命令

        Command selectedCommand;
        public Command SelectedCommand
        {
            get
            {
                // Created once and cached. The tapped item's Id is handed to
                // CarDetailInfoViewModel before its page is pushed.
                return selectedCommand ?? (selectedCommand = new Command(async obj =>
                {
                    var item = obj as OverseasStorageItem;
                    await Navigation.PushAsync<CarDetailInfoViewModel>((vModel, page) =>
                    {
                        vModel.CarId = item.Id;
                    });
                }));
            }
        }

        Command itemAppearingCommand;
        public Command ItemAppearingCommand
        {
            get
            {
                return itemAppearingCommand ?? (itemAppearingCommand = new Command(async obj =>
                {
                    var item = obj as OverseasStorageItem;
                    // Only the final row triggers a fetch. For example, with 20 rows shown, the
                    // 20th appearing requests page 2 and appends its items.
                    if (item == OverseasStorageItemList.LastOrDefault())
                    {
                        List<OverseasStorageItem> loadList;

                        // A keyword of only spaces, such as "  ", counts as blank, so scrolling
                        // continues the unfiltered list.
                        if (String.IsNullOrEmpty(QueryKeyword.Trim()))
                        {
                            // The cursor must be advanced before the call, because the fetch
                            // method reads the property to decide which page to request.
                            LoadPageNumber++;
                            loadList = new List<OverseasStorageItem>(await GetLoadOverseasStorageItemList());
                        }
                        else
                        {
                            QueryPageNumber++;
                            loadList = new List<OverseasStorageItem>(await GetQueryOverseasStorageItemList());
                        }
                        // An empty page adds nothing, but the cursor that was already incremented
                        // is not rolled back.
                        if (loadList.Count() > 0)
                        {
                            foreach (var load in loadList)
                            {
                                this.OverseasStorageItemList.Add(load);
                            }
                        }
                    }

                }));
            }

        }
        #endregion

        /// <summary>
        /// Requests page LoadPageNumber with a null keyword and returns response.Value. If
        /// ErrorCode is set, it returns an empty list instead.
        /// </summary>
        public async Task<IEnumerable<OverseasStorageItem>> GetLoadOverseasStorageItemList()
        {
            ServiceResponse<List<OverseasStorageItem>> response;
            List<OverseasStorageItem> itemList;
            

                response = await _service.GetOverseasStorageItemList(null, LoadPageNumber, _page_size);
                if (response.ErrorCode == null)
                {
                    itemList = response.Value;
                }
                else
                {
                    itemList = new List<OverseasStorageItem>();
                }

            return itemList;

        }

        /// <summary>
        /// Same as the unfiltered fetch, but sends QueryKeyword and QueryPageNumber.
        /// </summary>
        public async Task<IEnumerable<OverseasStorageItem>> GetQueryOverseasStorageItemList()
        {
            ServiceResponse<List<OverseasStorageItem>> response;
            List<OverseasStorageItem> itemList;

                response = await _service.GetOverseasStorageItemList(QueryKeyword, QueryPageNumber, _page_size);
                if (response.ErrorCode == null)
                {
                    itemList = response.Value;
                }
                else
                {
                    itemList = new List<OverseasStorageItem>();
                }

            return itemList;
        }

        #region 命令

        Command refreshCommand;
        public Command RefreshCommand
        {
            get
            {
                return refreshCommand ?? (refreshCommand = new Command(async () =>
                {
                    // Drops any pages appended by scrolling and reloads page 1 without a keyword.
                    // QueryPageNumber is left unchanged.
                    LoadPageNumber = 1;
                    this.OverseasStorageItemList = new ObservableCollection<OverseasStorageItem>(await GetLoadOverseasStorageItemList());
                }));
            }
        }

        Command searchCommand;
        public Command SearchCommand
        {
            get
            {
                return searchCommand ?? (searchCommand = new Command(async () =>
                {
                    // Restarts the search at page 1 with the current keyword and replaces the
                    // displayed list.
                    QueryPageNumber = 1;
                    this.OverseasStorageItemList = new ObservableCollection<OverseasStorageItem>(await GetQueryOverseasStorageItemList());
                }));
            } 
        }
        #endregion
    }
}
