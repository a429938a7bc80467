/*
 * Shows a paged list of favorite items that the user can browse, mark and delete. The constructor
 * resolves the account service, sets the defaults and queues the first page load on the main
 * thread. GetMyFavoriteItemList fetches page PageNumber and records in isUpToSize whether a full
 * page came back, and that flag decides whether ItemAppearingCommand loads another page when the
 * last item appears. RightTapCommand toggles edit mode, in which SelectedCommand toggles an item's
 * IsDelete mark instead of opening its detail page. DeleteCommand sends the marked ids and, on
 * success, leaves edit mode and reloads from page one.
 */
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class MyFavoriteViewModel : BaseViewModel
    {
        /// <summary>
        /// Items requested per page. A response with 20 items counts as full and allows another
        /// page, while 19 or fewer marks the end.
        /// </summary>
        private const int _page_size = 20;
        private readonly IAccountService _service;
        /// <summary>
        /// Written only by GetMyFavoriteItemList. It is true when the last fetched page held at
        /// least _page_size items, meaning more pages may exist.
        /// </summary>
        private bool isUpToSize;
        private ObservableCollection<MyFavoriteItem> _myFavoriteItemList;

        #region Properties
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ObservableCollection<MyFavoriteItem> MyFavoriteItemList
        {
            get
            {
                return _myFavoriteItemList;
            }
            set
            {
                if (_myFavoriteItemList != value)
                {
                    _myFavoriteItemList = value;
                    // The command notices are raised with the list so that bindings re-read them.
                    // The getters return the same cached Command instances.
                    NotifyPropertyChanged("SelectAllCommand");
                    NotifyPropertyChanged("RightTapCommand");
                    NotifyPropertyChanged("MyFavoriteItemList");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _rightLabelText;
        public string RightLabelText
        {
            get
            {
                return _rightLabelText;
            }
            set
            {
                if (!string.Equals(_rightLabelText, value))
                {
                    _rightLabelText = value;
                    NotifyPropertyChanged("RightLabelText");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isEditMode;
        public bool IsEditMode
        {
            get
            {
                return _isEditMode;
            }
            set
            {
                if (_isEditMode != value)
                {
                    _isEditMode = value;
                    NotifyPropertyChanged("SelectAllCommand");
                    NotifyPropertyChanged("RightTapCommand");
                    NotifyPropertyChanged("IsEditMode");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _selectAll;
        public bool SelectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                if (_selectAll != value)
                {
                    _selectAll = value;
                    // SelectAllImageSource is computed from SelectAll, so its notice must be
                    // raised alongside SelectAll's.
                    NotifyPropertyChanged("SelectAllImageSource");
                    NotifyPropertyChanged("SelectAllCommand");
                    NotifyPropertyChanged("SelectAll");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isRefresh;
        public bool IsRefresh
        {
            get
            {
                return _isRefresh;
            }
            set
            {
                if (_isRefresh != value)
                {
                    _isRefresh = value;
                    NotifyPropertyChanged("IsRefresh");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pageNumber;
        public int PageNumber
        {
            get
            {
                return _pageNumber;
            }
            set
            {
                if (_pageNumber != value)
                {
                    _pageNumber = value;
                    NotifyPropertyChanged("PageNumber");
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _noItems;
        public bool NoItems
        {
            get
            {
                return _noItems;
            }
            set
            {
                if (_noItems != value)
                {
                    _noItems = value;
                    NotifyPropertyChanged("NoItems");
                }
            }
        }

        public string SelectAllImageSource
        {
            get
            {
                // SelectAll true gives the "oval_on" image and false gives "oval".
                return SelectAll ? "Images/Account/oval_on" : "Images/Account/oval";
            }
        }
        #endregion

        #region Constructors
        public MyFavoriteViewModel()
        {
            // Every fetch and delete in this class goes through this service instance.
            _service = Resolver.Resolve<IAccountService>();

            // Settings
            Title = MessageConstant.TITLE_MY_FAVORITE;
            RightLabelText = MessageConstant.TEXT_RIGHT_EDIT;
            IsEditMode = false;
            SelectAll = false;
            IsRefresh = false;
            NoItems = false;
            PageNumber = 1;
            // Empty until the first page arrives, so edit and select-all have a list to walk.
            MyFavoriteItemList = new ObservableCollection<MyFavoriteItem>();

            // Fetch data on the main thread; a failed fetch is shown.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Assigning through the setter raises the list and command notices for the
                    // loaded first page.
                    MyFavoriteItemList = new ObservableCollection<MyFavoriteItem>(await GetMyFavoriteItemList());
                }
                catch (Exception ex)
                {
                    DisplayErrorToast(ex.Message);
                }
            });
        }
        #endregion

        #region Async Function
        [DebuggerStepThrough]
        public async Task<IEnumerable<MyFavoriteItem>> GetMyFavoriteItemList()
        {
            // PageNumber is read at call time, so callers set it first. Refresh sets it to 1 and
            // item appearing increments it.
            var response = await _service.GetMyFavoriteItemList(PageNumber, _page_size);
            // A page of 20 items sets the flag to true. A page of 7 items or a null Value sets it
            // to false.
            isUpToSize = response.Value != null && response.Value.Count >= _page_size;
            // A refused request shows the service message and gives no items.
            if (response.Message != null)
                DisplayErrorToast(response.Message);
            // A null Value becomes an empty list, so callers can always build a collection from
            // the result.
            return response.Value ?? new List<MyFavoriteItem>();
        }
        #endregion

        #region Commands
        private Command selectedCommand;
        public Command SelectedCommand
        {
            // Each command is created on first access and cached, and the command getters below
            // follow the same pattern.
            get { return selectedCommand ?? (selectedCommand = new Command(async (obj) => await ExecuteSelectedCommand(obj))); }
        }

        private Command itemAppearingCommand;
        public Command ItemAppearingCommand
        {
            get { return itemAppearingCommand ?? (itemAppearingCommand = new Command(async (obj) => await ExecuteItemAppearingCommand(obj))); }
        }

        private Command refreshCommand;
        public Command RefreshCommand
        {
            get { return refreshCommand ?? (refreshCommand = new Command(async () => await ExecuteRefreshCommand())); }
        }

        private Command selectAllCommand;
        public Command SelectAllCommand
        {
            get { return selectAllCommand ?? (selectAllCommand = new Command(() => ExecuteSelectAllCommand())); }
        }

        private Command rightTapCommand;
        public Command RightTapCommand
        {
            get { return rightTapCommand ?? (rightTapCommand = new Command(() => ExecuteRightTapCommand())); }
        }

        private Command deleteCommand;
        public Command DeleteCommand
        {
            get { return deleteCommand ?? (deleteCommand = new Command(async () => await ExecuteDeleteCommand())); }
        }
        #endregion

        #region Command Handling
        private async Task ExecuteSelectedCommand(object obj)
        {
            var item = obj as MyFavoriteItem;

            // Toggle IsDelete
            if (IsEditMode)
            {
                // IsEditMode is true here, so the checkbox is shown before the mark is flipped.
                item.IsShowCheckbox = IsEditMode;
                item.IsDelete = !item.IsDelete;

                return;
            }

            // Outside edit mode, the detail view model receives the item's Id in the init callback
            // before the page is pushed.
            await Navigation.PushAsync<CarDetailInfoViewModel>((vModel, page) =>
            {
                vModel.CarId = item.Id;
            });
        }

        private async Task ExecuteItemAppearingCommand(object obj)
        {
            var item = obj as MyFavoriteItem;

            // All three conditions must hold: the item is the current last one, edit mode is off,
            // and the previous page was full. For example, if page 1 returns 20 items, the last
            // one appearing loads page 2. If page 2 returns 5, isUpToSize becomes false and later
            // appearances load nothing.
            if (item == MyFavoriteItemList.LastOrDefault()
                && !IsEditMode
                && isUpToSize)
            {
                // Incremented before the fetch because GetMyFavoriteItemList reads PageNumber.
                PageNumber++;
                var result = new List<MyFavoriteItem>(await GetMyFavoriteItemList());

                if (result.Count() > 0)
                {
                    foreach (var i in result)
                    {
                        // New items are appended to the existing collection rather than replacing
                        // it, so earlier pages stay in the list.
                        MyFavoriteItemList.Add(i);
                    }
                }
            }
        }

        private async Task ExecuteRefreshCommand()
        {
            IsRefresh = true;
            // The fetch restarts from page 1, and it recomputes isUpToSize from that page.
            PageNumber = 1;
            // The collection is replaced rather than cleared, so the setter raises its notices and
            // the old items and their marks are dropped. A failed fetch still stops the indicator.
            try
            {
                MyFavoriteItemList = new ObservableCollection<MyFavoriteItem>(await GetMyFavoriteItemList());
            }
            finally
            {
                IsRefresh = false;
            }
        }

        private void ExecuteSelectAllCommand()
        {
            // The flag flips first and its new value is then applied to every item. The first tap
            // marks all items and the second tap unmarks them.
            SelectAll = !SelectAll;

            foreach (var item in MyFavoriteItemList)
            {
                // Checkbox visibility follows the current edit mode, so outside edit mode the
                // marks change while the boxes stay hidden.
                item.IsShowCheckbox = IsEditMode;
                item.IsDelete = SelectAll;
            }
        }

        private void ExecuteRightTapCommand()
        {
            // The label switches to the cancel text when entering edit mode and back to the edit
            // text when leaving it.
            IsEditMode = !IsEditMode;
            if (IsEditMode)
            {
                RightLabelText = MessageConstant.TEXT_RIGHT_CANCEL;
            }
            else
            {
                RightLabelText = MessageConstant.TEXT_RIGHT_EDIT;
            }

            // Leaving edit mode hides the checkboxes but does not clear the IsDelete marks. Those
            // marks are discarded when the list is replaced on refresh.
            foreach (var item in MyFavoriteItemList)
            {
                item.IsShowCheckbox = IsEditMode;
            }
        }

        private async Task ExecuteDeleteCommand()
        {
            // Ids are collected from the marked items in list order.
            var listDeleteId = new List<string>();

            foreach (var item in MyFavoriteItemList)
            {
                if (item.IsDelete)
                {
                    listDeleteId.Add(item.Id);
                }
            }

            // The ids go to the service as one comma-separated string. For example, items with Id
            // "12" and "15" are sent as "12,15".
            var response = await _service.DeleteFavorite(string.Join(",", listDeleteId));

            // On an error message, edit mode and the marks are left as they are.
            if (response.Message == null)
            {
                // After a successful delete, selection and edit state are reset and the label is
                // restored. The list is then reloaded from page 1 so the deleted items disappear.
                SelectAll = false;
                IsEditMode = false;
                RightLabelText = MessageConstant.TEXT_RIGHT_EDIT;

                await ExecuteRefreshCommand();
            }
        }
        #endregion
    }
}
