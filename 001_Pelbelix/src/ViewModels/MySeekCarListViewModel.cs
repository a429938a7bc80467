/*
 * Shows one user's MyCustomizeItem entries as a paged list filtered by an EnumCustomizeType tab,
 * loaded through IAccountService. SelectedCustomizeType and PageNumber are the shared state that
 * GetMySeekCarItems reads on every request, so both must be set before it is called. Choosing a
 * tab highlights one of three tab headers, resets to page 1 and replaces the list. Reaching the
 * last shown item fetches the next page and appends it. Tapping an item opens
 * SeekCarDetailViewModel with that item.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Xamarin.Forms;

using Pelbelix.NetWork;
using Pelbelix.Models;
using Pelbelix.Helpers;
using Pelbelix.Services;
using Pelbelix.Services.Abstract;

using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class MySeekCarListViewModel :BaseViewModel
    {
        /// <summary>
        /// Resolved once in the constructor and used by every page request.
        /// </summary>
        readonly IAccountService _service;
        /// <summary>
        /// Sent as the page size on every request, so each fetched page holds at most this many
        /// items as the service counts them.
        /// </summary>
        private int _page_size = 20;
        int pageNumber;
        /// <summary>
        /// Pages start at 1. A tab change or the constructor sets it to 1, and each end-of-list
        /// appearance adds 1. For example, after a tab change page 1 is loaded, and when its last
        /// item appears, page 2 is requested.
        /// </summary>
        public int PageNumber {
            get { return pageNumber; }
            set {
                if (pageNumber != value) {
                    pageNumber = value;
                    NotifyPropertyChanged("PageNumber");
                }
            }
        }

        /// <summary>
        /// Tab header colour. The tab command paints all three gray and then turns exactly one of
        /// them THEME_BLUE.
        /// </summary>
        Color allColor;
        public Color AllColor {
            get { return allColor; }
            set
            {
                if (allColor != value)
                {
                    allColor = value;
                    NotifyPropertyChanged("AllColor");
                }
            }
        }
        Color pendingColor;
        public Color PendingColor {
            get { return pendingColor; }
            set
            {
                if (pendingColor != value)
                {
                    pendingColor = value;
                    NotifyPropertyChanged("PendingColor");
                }
            }
        }
        Color passedColor;
        public Color PassedColor {
            get { return passedColor; }
            set
            {
                if (passedColor != value)
                {
                    passedColor = value;
                    NotifyPropertyChanged("PassedColor");
                }
            }
        }
        /// <summary>
        /// Marker flag under a tab header. Like the colours, all three are cleared and exactly one
        /// is set true.
        /// </summary>
        bool allBoxShow;
        public bool AllBoxShow {
            get { return allBoxShow; }
            set
            {
                if (allBoxShow != value)
                {
                    allBoxShow = value;
                    NotifyPropertyChanged("AllBoxShow");
                }
            }
        }
        bool pendingBoxShow;
        public bool PendingBoxShow {
            get { return pendingBoxShow; }
            set
            {
                if (pendingBoxShow != value)
                {
                    pendingBoxShow = value;
                    NotifyPropertyChanged("PendingBoxShow");
                }
            }
        }
        bool passedBoxShow;
        public bool PassedBoxShow {
            get { return passedBoxShow; }
            set
            {
                if (passedBoxShow != value)
                {
                    passedBoxShow = value;
                    NotifyPropertyChanged("PassedBoxShow");
                }
            }
        }
        EnumCustomizeType selectedCustomizeType;
        public EnumCustomizeType SelectedCustomizeType {
            get { return selectedCustomizeType; }
            set
            {
                if (selectedCustomizeType != value)
                {
                    selectedCustomizeType = value;
                    NotifyPropertyChanged("SelectedCustomizeType");
                }
            }
        }

        /// <summary>
        /// Stays null until the constructor's queued load finishes. A tab change swaps in a new
        /// collection, which raises a property change for the bound view, while paging adds items
        /// in place.
        /// </summary>
        ObservableCollection<MyCustomizeItem> mySeekCarList;
        public ObservableCollection<MyCustomizeItem> MySeekCarList {
            get { return mySeekCarList; }
            set { 
                if (mySeekCarList != value) {
                    mySeekCarList = value;
                    NotifyPropertyChanged("MySeekCarList");
                }
            }
        }
        /// <summary>
        /// In the shown code only the constructor writes this, clearing it before the first load.
        /// </summary>
        bool noItems;
        public bool NoItems {
            get { return noItems; }
            set
            {
                if (noItems != value)
                {
                    noItems = value;
                    NotifyPropertyChanged("NoItems");
                }
            }
        }
        Command customizeTypeSelectedCommand;  
        public Command CustomizeTypeSelectedCommand {
            get
            {
                // Created on first access and reused afterwards. The parameter must be an
                // EnumCustomizeType value, or the cast throws.
                return customizeTypeSelectedCommand ?? (customizeTypeSelectedCommand = new Command(
                    async (status) => {
                        IsBusy = true;
                        // Chained assignments give all three the same value, so every tab starts
                        // unmarked before one is chosen.
                        PassedColor = PendingColor = AllColor = ColorConstant.THEME_GRAY_TEXT_COLOR;
                        PassedBoxShow = PendingBoxShow = AllBoxShow = false;
                        // Set before the fetch below, because GetMySeekCarItems reads it to filter
                        // the request.
                        this.SelectedCustomizeType = (EnumCustomizeType)status;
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
                            // Any other enum value falls back to marking the 全部 tab.
                            default:
                                AllColor = ColorConstant.THEME_BLUE;
                                AllBoxShow = true;
                                break;
                        }
                        // Without this reset, the new filter would be fetched at whatever page
                        // earlier scrolling had reached.
                        PageNumber = 1;
                        MySeekCarList = new ObservableCollection<MyCustomizeItem>(await GetMySeekCarItems());
                        IsBusy = false;
                    }
                ));
            }
        }
        Command selectedCommand;  
        public Command SelectedCommand {
            get
            {
                return selectedCommand ?? (selectedCommand = new Command(
                    async (obj) => {
                        // If the parameter is not a MyCustomizeItem, item is null and null is
                        // passed on as SeekCarFactor.
                        var item = obj as MyCustomizeItem;
                        // The callback runs with the new view model and page, so SeekCarFactor is
                        // set on the detail view model before it is shown.
                        await Navigation.PushAsync<SeekCarDetailViewModel>((viewModel, page) => { viewModel.SeekCarFactor = item; });
                    }
                ));
            }
        }
        Command itemAppearingCommand;  
        public Command ItemAppearingCommand {
            get
            {
                return itemAppearingCommand ?? (itemAppearingCommand = new Command(
                    async (obj) => {
                        var item = obj as MyCustomizeItem;
                        // Only the appearance of the current last item triggers a fetch. With 20
                        // items shown, the 20th appearing requests page 2, and the 40th then
                        // requests page 3.
                        if (item == MySeekCarList.LastOrDefault())
                        {
                            // The page is advanced even when the fetch returns nothing. A later
                            // appearance of the same last item therefore asks for the following
                            // page.
                            this.PageNumber++;
                            var items = await GetMySeekCarItems();
                            // An empty page leaves the list unchanged.
                            if (items.Count() > 0)
                            {
                                foreach (var i in items)
                                {
                                    this.MySeekCarList.Add(i);
                                }
                            }
                        }
                    }
                ));
            }
        }
            
        /// <summary>
        /// Fetches one page for the current SelectedCustomizeType and PageNumber with page size 20,
        /// and returns Value as the service gives it.
        /// </summary>
        public async Task<List<MyCustomizeItem>> GetMySeekCarItems()
        {
            // The filter, page and size all come from current view-model state, not from
            // parameters.
            ServiceResponse<List<MyCustomizeItem>> response = await _service.GetMySeekCaritems(SelectedCustomizeType, PageNumber, _page_size);
            return response.Value;
        }
    
        public MySeekCarListViewModel()
        {
            // Resolved before the queued load is posted, so the service is ready when that load
            // runs.
            _service = Resolver.Resolve<IAccountService>();
            this.Title = MessageConstant.TEXT_MY_SEEK_CAR_LIST;
            // Set before the load is queued, so the first request asks for page 1.
            this.PageNumber = 1;

            // The first load is queued on the main thread, so construction does not wait for the
            // network. It marks the 全部 tab as CustomizeTypeSelectedCommand would, but
            // SelectedCustomizeType keeps its default value. A failed load is shown.
            Device.BeginInvokeOnMainThread(async () => 
            {
                // Same reset-then-mark sequence as CustomizeTypeSelectedCommand, done here without
                // running that command.
                PassedColor = PendingColor = AllColor = ColorConstant.THEME_GRAY_TEXT_COLOR;
                PassedBoxShow = PendingBoxShow = AllBoxShow = false;
                AllColor = ColorConstant.THEME_BLUE;
                AllBoxShow = true;
                NoItems = false;
                try
                {
                    var items = await GetMySeekCarItems();
                    this.MySeekCarList = new ObservableCollection<MyCustomizeItem>(items);
                }
                catch (Exception ex)
                {
                    // Only the exception message reaches the user, and MySeekCarList stays as it
                    // was.
                    DisplayErrorToast(ex.Message);
                }
            });
        }
    }
}
