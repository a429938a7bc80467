/*
 * Drives a purchase-order list screen with status tabs, paged loading and receipt confirmation.
 * The constructor resolves the order service, selects the 全部 tab on page 1, subscribes to the
 * order-received message and loads the first page on a background task. GetOrderItemList is the
 * only fetch path and reads CurrentTab and PageNumber, so callers must set both before awaiting
 * it. The tab command resets paging and replaces the whole list, while the item-appearing command
 * appends the next page when the last row is shown. The message subscription lives from
 * construction until the view model goes back or a receipt is confirmed.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using Pelbelix.Services.Abstract;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Pelbelix.Models;
using Pelbelix.NetWork;
using XLabs.Ioc;
using System.Linq;
using System.Diagnostics;
using Pelbelix.Helpers;
using Pelbelix.CustomControls;

namespace Pelbelix.ViewModels
{
    public class MyPurchaseOrderViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once from the XLabs container; both fetching and receipt confirmation go
        /// through it.
        /// </summary>
        private readonly IOrderService _service;
        /// <summary>
        /// Every request asks for at most this many items for the page in PageNumber.
        /// </summary>
        private readonly int _page_size = 20;

        public MyPurchaseOrderViewModel()
        {
            _service = Resolver.Resolve<IOrderService>();
            Title = MessageConstant.TITLE_BUYED_CAR;
            // Starting state: only the 全部 tab is blue and paging begins at page 1.
            AllOrder = ColorConstant.THEME_BLUE;
            NoItems = false;
            PageNumber = 1;
            CurrentTab = EnumPurchaseOrderStatus.全部;
            RegisterMessaging();
            // The constructor does not wait for this task. ItemSource stays null until the first
            // page arrives, and the setters below raise their notifications from this task.
            Task.Factory.StartNew(async () =>
            {
                // Gray for the four status tabs and blue for 全部 matches the CurrentTab set above.
                PendingOrder = ProcessedOrder = DeliveredOrder = CompleteOrder = ColorConstant.THEME_GRAY_TEXT_COLOR;
                AllOrder = ColorConstant.THEME_BLUE;
                ItemSource = new ObservableCollection<MyOrderItem>(await GetOrderItemList());
            });
        }

        bool noItems;
        public bool NoItems
        {
            get { return noItems; }
            set
            {
                if (noItems == value) return;
                noItems = value;
                NotifyPropertyChanged();
            }
        }

        private Color _allOrder;
        public Color AllOrder
        {
            get { return _allOrder; }
            set
            {
                if (_allOrder == value)
                    return;
                _allOrder = value;
                NotifyPropertyChanged();
            }
        }

        private Color _pendingOrder;
        public Color PendingOrder
        {
            get { return _pendingOrder; }
            set
            {
                if (_pendingOrder == value)
                    return;
                _pendingOrder = value;
                NotifyPropertyChanged();
            }
        }

        private Color _processedOrder;
        public Color ProcessedOrder
        {
            get { return _processedOrder; }
            set
            {
                if (_processedOrder == value)
                    return;
                _processedOrder = value;
                NotifyPropertyChanged();
            }
        }

        private Color _deliveredOrder;
        public Color DeliveredOrder
        {
            get { return _deliveredOrder; }
            set
            {
                if (_deliveredOrder == value)
                    return;
                _deliveredOrder = value;
                NotifyPropertyChanged();
            }
        }

        private Color _completeOrder;
        public Color CompleteOrder
        {
            get { return _completeOrder; }
            set
            {
                if (_completeOrder == value)
                    return;
                _completeOrder = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// 1-based. The tab command resets it to 1, and ItemAppearingCommand increases it before
        /// each further fetch.
        /// </summary>
        private int pageNumber;
        public int PageNumber
        {
            get { return pageNumber; }
            set
            {
                if (pageNumber == value)
                    return;
                pageNumber = value;
                NotifyPropertyChanged();
            }
        }

        private EnumPurchaseOrderStatus currentTab;
        public EnumPurchaseOrderStatus CurrentTab
        {
            get { return currentTab; }
            set
            {
                if (currentTab == value)
                    return;
                currentTab = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The tab command replaces this collection as a whole, and paging adds to the existing
        /// instance.
        /// </summary>
        ObservableCollection<MyOrderItem> _myOrderItemList;
        public ObservableCollection<MyOrderItem> ItemSource
        {
            get
            {
                return _myOrderItemList;
            }
            set
            {
                if (_myOrderItemList == value)
                    return;
                _myOrderItemList = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Fetches the page given by PageNumber for CurrentTab, sending the status as its enum
        /// number. If Value is null, the message is logged and an empty list is returned.
        /// </summary>
        public async Task<IEnumerable<MyOrderItem>> GetOrderItemList()
        {
            var list = new List<MyOrderItem>();
            // The status goes to the service as the enum's integer value.
            ServiceResponse<List<MyOrderItem>> response = await _service.GetMyOrderItemList((int)CurrentTab, PageNumber, _page_size);
            if (response.Value != null)
                list = response.Value;
            else
                Debug.WriteLine(response.Message);
            // NoItems tells whether the list is empty, so only the first page sets it.
            if (PageNumber == 1)
                NoItems = list.Count == 0;
            return list;
        }

        /// <summary>
        /// Created on first access and reused. The command parameter is unboxed to
        /// EnumPurchaseOrderStatus.
        /// </summary>
        Command _OrderStatusSelectedCommand;
        public Command OrderStatusSelectedCommand
        {
            get
            {
                return _OrderStatusSelectedCommand ?? (_OrderStatusSelectedCommand = new Command(async (status) =>
                {
                    IsBusy = true;
                    // Every tab goes gray first, so after the switch exactly one tab is blue.
                    PendingOrder = ProcessedOrder = DeliveredOrder = CompleteOrder = AllOrder = ColorConstant.THEME_GRAY_TEXT_COLOR;
                    // Both values must be set before GetOrderItemList runs, because it reads them
                    // to build the request and to decide whether to update NoItems.
                    PageNumber = 1;
                    CurrentTab = (EnumPurchaseOrderStatus)status;
                    // 待发货 lights ProcessedOrder and 待评价 lights DeliveredOrder. No case sets
                    // CompleteOrder, so any other status falls to default and lights 全部, while
                    // CurrentTab keeps the chosen status for the fetch.
                    switch ((EnumPurchaseOrderStatus)status)
                    {
                        case EnumPurchaseOrderStatus.全部:
                            AllOrder = ColorConstant.THEME_BLUE;
                            break;
                        case EnumPurchaseOrderStatus.待确认:
                            PendingOrder = ColorConstant.THEME_BLUE;
                            break;
                        case EnumPurchaseOrderStatus.待发货:
                            ProcessedOrder = ColorConstant.THEME_BLUE;
                            break;
                        case EnumPurchaseOrderStatus.待评价:
                            DeliveredOrder = ColorConstant.THEME_BLUE;
                            break;
                        default:
                            AllOrder = ColorConstant.THEME_BLUE;
                            break;
                    }
                    // IsBusy stays true until this fetch completes.
                    ItemSource = new ObservableCollection<MyOrderItem>(await GetOrderItemList());
                    IsBusy = false;
                }));
            }
        }

        Command selectedCommand;
        public Command SelectedCommand
        {
            get
            {
                return selectedCommand ?? (selectedCommand = new Command(async (obj) =>
                {
                    // The detail view model receives the tapped order's id through the initializer
                    // callback before the page is shown.
                    var item = obj as MyOrderItem;
                    await Navigation.PushAsync<MyOrderDetailViewModel>((viewModel, page) => viewModel.OrderId = item.OrderId) ;
                }));
            }
        }

        Command itemAppearingCommand;
        public Command ItemAppearingCommand
        {
            get
            {
                return itemAppearingCommand ?? (itemAppearingCommand = new Command(async (obj) =>
                {
                    var item = obj as MyOrderItem;
                    // Paging starts only when the appearing row is the current last item. For
                    // example, with 20 rows loaded, row 20 appearing moves PageNumber to 2 and
                    // appends that page. PageNumber rises even when the fetch comes back empty, so
                    // the next appearance of the last row asks for page 3.
                    if (item == ItemSource.LastOrDefault())
                    {
                        PageNumber++;
                        var listItem = await GetOrderItemList();
                        // Items are added one at a time to the existing collection, so the bound
                        // list grows in place. Because PageNumber is above 1 here, NoItems is left
                        // unchanged.
                        if (listItem.Count() > 0)
                            foreach (var _item in listItem)
                            {
                                ItemSource.Add(_item);
                            }
                    }
                }));
            }
        }

        /// <summary>
        /// Only messages sent by a MyOrderItemViewCell under this message id reach the handler, and
        /// the argument is the order to confirm.
        /// </summary>
        void RegisterMessaging()
        {
            // This instance stays subscribed until UnRegisterMessaging runs, which both back paths
            // and a confirmed receipt call.
            MessagingCenter.Subscribe<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_RECEIVED, async (sender, arg) => await ReceiveOrder(arg));
        }

        /// <summary>
        /// Removes the subscription made in RegisterMessaging for the same sender type and message
        /// id.
        /// </summary>
        void UnRegisterMessaging()
        {
            MessagingCenter.Unsubscribe<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_RECEIVED);
        }

        /// <summary>
        /// Every way of leaving unsubscribes, so a later received message is not handled by this
        /// view model.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            UnRegisterMessaging();
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Unsubscribes before the base back navigation runs, like OnBackButtonPressed.
        /// </summary>
        public override async Task ExecuteBackCommand()
        {
            UnRegisterMessaging();
            await base.ExecuteBackCommand();
        }

        /// <summary>
        /// Confirms receipt on the server and leaves the page only when the service returns true. Otherwise
        /// the page stays open.
        /// </summary>
        public async Task ReceiveOrder(MyOrderItem item)
        {
            // The server is given only the order id, and a false Value keeps the subscription
            // active.
            ServiceResponse<bool> result = await _service.ReceiveOrder(item.OrderId);
            if (result.Value)
            {
                UnRegisterMessaging();
                await Navigation.PopAsync();
            }
        }
    }
}
