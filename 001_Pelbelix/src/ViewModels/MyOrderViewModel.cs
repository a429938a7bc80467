/*
 * Backs a paged, tab-filtered list of the user's orders and the actions taken on each order from
 * its cells. Selecting a status tab through OrderStatusSelectedCommand turns all six tab colors
 * gray, highlights one, resets paging and replaces ItemSource with the first page that
 * GetOrderItemList fetches for CurrentTab. ItemAppearingCommand appends further pages as the last
 * row scrolls into view, and SelectedCommand opens the order's detail view. Cells send process,
 * prepare and deliver messages through MessagingCenter, and the handlers call the order service
 * and then re-run the tab command on success. Subscriptions are made in the constructor and
 * removed on either back path.
 */
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.Models;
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
    public class MyOrderViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once in the constructor from the XLabs container; every fetch and every order
        /// action goes through this instance.
        /// </summary>
        private readonly IOrderService _order_service;
        private EnumOrderStatus currentTab;
        /// <summary>
        /// 1-based page index sent with each fetch; it is reset to 1 on a tab change and raised by
        /// one for each page appended while scrolling.
        /// </summary>
        private int pageNumber;
        /// <summary>
        /// Rows requested per fetch, passed to the service together with PageNumber.
        /// </summary>
        private int _page_size = 20;
        private bool noItems;
        /// <summary>
        /// Tab highlight colors: after each tab selection one of these six holds THEME_BLUE and the
        /// rest hold THEME_GRAY_TEXT_COLOR.
        /// </summary>
        private Color allOrder;
        private Color pendingOrder;
        private Color processingOrder;
        private Color preparingOrder;
        private Color deliveryingOrder;
        private Color completeOrder;
        public MyOrderViewModel()
        {
            _order_service = Resolver.Resolve<IOrderService>();

            Title = MessageConstant.TITLE_MY_ORDER;
            AllOrder = ColorConstant.THEME_BLUE;
            PageNumber = 1;
            NoItems = false;
            // CurrentTab has to be set before the first fetch, because GetOrderItemList reads it
            // as the status filter. The constructor sets AllOrder blue directly rather than
            // through the command, so the other five colors keep their default until the first tab
            // selection.
            CurrentTab = EnumOrderStatus.全部;
            RegisterMessaging();
            // The first page loads on a background task, so the constructor returns at once and
            // ItemSource stays null until that fetch completes.
            Task.Factory.StartNew(async () =>
            {
                ItemSource = new ObservableCollection<MyOrderItem>(await GetOrderItemList());
            });
        }

        public EnumOrderStatus CurrentTab
        {
            get
            {
                return currentTab;
            }

            set
            {
                // Setters in this class compare first and raise PropertyChanged only on a real
                // change, so reassigning the current value (for example PageNumber = 1 when it is
                // already 1) notifies nothing.
                if (currentTab == value)
                {
                    return;
                }
                currentTab = value;
                NotifyPropertyChanged();
            }
        }
        public int PageNumber
        {
            get
            {
                return pageNumber;
            }

            set
            {
                if (pageNumber == value)

                {
                    return;
                }
                pageNumber = value;
                NotifyPropertyChanged();
            }
        }
        public bool NoItems
        {
            get
            {
                return noItems;
            }

            set
            {
                if (noItems == value)
                {
                    return;
                }
                noItems = value;
                NotifyPropertyChanged();
            }
        }
        public Color AllOrder
        {
            get
            {
                return allOrder;
            }

            set
            {
                if (allOrder == value)
                {
                    return;
                }
                allOrder = value;
                NotifyPropertyChanged();
            }
        }
        public Color PendingOrder
        {
            get
            {
                return pendingOrder;
            }

            set
            {
                if (pendingOrder == value)
                {
                    return;
                }
                pendingOrder = value;
                NotifyPropertyChanged();
            }
        }
        public Color ProcessingOrder
        {
            get
            {
                return processingOrder;
            }

            set
            {
                if (processingOrder == value)
                {
                    return;
                }
                processingOrder = value;
                NotifyPropertyChanged();
            }
        }
        public Color PreparingOrder
        {
            get
            {
                return preparingOrder;
            }

            set
            {
                if (preparingOrder == value)
                {
                    return;
                }
                preparingOrder = value;
                NotifyPropertyChanged();
            }
        }
        public Color DeliveryingOrder
        {
            get
            {
                return deliveryingOrder;
            }

            set
            {
                if (deliveryingOrder == value)
                {
                    return;
                }
                deliveryingOrder = value;
                NotifyPropertyChanged();
            }
        }
        public Color CompleteOrder
        {
            get
            {
                return completeOrder;
            }

            set
            {
                if (completeOrder == value)
                {
                    return;
                }
                completeOrder = value;
                NotifyPropertyChanged();
            }
        }
        ObservableCollection<MyOrderItem> itemSource;

        public ObservableCollection<MyOrderItem> ItemSource
        {
            get
            {
                return itemSource;
            }

            set
            {
                if (itemSource == value)
                {
                    return;
                }
                itemSource = value;
                NotifyPropertyChanged();
            }
        }


        public async Task<IEnumerable<MyOrderItem>> GetOrderItemList()
        {
            // CurrentTab is sent as its underlying integer, so the enum's numeric values are what
            // the service receives as the status filter.
            var res = await _order_service.GetMySellingOrderItemList((int)CurrentTab, PageNumber, _page_size);
            // A null Value is treated as an empty list. This lets callers build an
            // ObservableCollection from the result without a null check.
            return res.Value ?? new List<MyOrderItem>();
        }

        public async Task ProcessOrder(MyOrderItem item)
        {
            // Each action moves the order one state: 已受理 here, 备货中 and 配送中 through their own
            // buttons. On success the current tab is reloaded to show the new state.
            var res = await _order_service.ProcessOrder(item.OrderId);
            // A null ErrorCode counts as success; on failure nothing is reloaded and the list
            // keeps its old rows. Execute starts the async command body and returns without
            // waiting, so the reload may still be running when this method's task completes.
            if (res.ErrorCode == null)
                OrderStatusSelectedCommand.Execute(CurrentTab);
        }
        /// <summary>
        /// Same success check and reload as ProcessOrder, using the service's PrepareOrder call;
        /// DeliverOrder below follows the same pattern with DeliverOrder.
        /// </summary>
        public async Task PrepareOrder(MyOrderItem item)
        {
            var res = await _order_service.PrepareOrder(item.OrderId);
            if (res.ErrorCode == null)
                OrderStatusSelectedCommand.Execute(CurrentTab);
        }
        public async Task DeliverOrder(MyOrderItem item)
        {
            var res = await _order_service.DeliverOrder(item.OrderId);
            if (res.ErrorCode == null)
                OrderStatusSelectedCommand.Execute(CurrentTab);
        }
        Command orderStatusSelectedCommand;
        public Command OrderStatusSelectedCommand
        {
            get
            {
                // The command is created on first read and then cached, so bindings and the three
                // action methods share one instance.
                return this.orderStatusSelectedCommand ?? (this.orderStatusSelectedCommand = new Command(async (status) =>
                {
                    IsBusy = true;
                    // All six colors are grayed first so that the switch below leaves only one of
                    // them blue. For example, status 已完成 ends with CompleteOrder blue and the
                    // other five gray.
                    AllOrder = CompleteOrder = DeliveryingOrder = PreparingOrder = ProcessingOrder = PendingOrder = ColorConstant.THEME_GRAY_TEXT_COLOR;
                    // PageNumber and CurrentTab are set before the fetch at the end because
                    // GetOrderItemList reads both, so a tab switch always starts again at page 1.
                    PageNumber = 1;
                    // The parameter is unboxed as EnumOrderStatus, so callers must pass the enum
                    // value itself, as the action methods do with CurrentTab.
                    CurrentTab = (EnumOrderStatus)status;
                    switch ((EnumOrderStatus)status)
                    {
                        case EnumOrderStatus.全部:
                            AllOrder = ColorConstant.THEME_BLUE;
                            break;
                        case EnumOrderStatus.待受理:
                            PendingOrder = ColorConstant.THEME_BLUE;
                            break;
                        case EnumOrderStatus.已受理:
                            ProcessingOrder = ColorConstant.THEME_BLUE;
                            break;
                        case EnumOrderStatus.备货中:
                            PreparingOrder = ColorConstant.THEME_BLUE;
                            break;
                        case EnumOrderStatus.配送中:
                            DeliveryingOrder = ColorConstant.THEME_BLUE;
                            break;
                        case EnumOrderStatus.已完成:
                            CompleteOrder = ColorConstant.THEME_BLUE;
                            break;
                        // An unmatched status highlights the all-orders tab, but CurrentTab keeps
                        // the unmatched value for the fetch.
                        default:
                            AllOrder = ColorConstant.THEME_BLUE;
                            break;
                    }
                    // A new collection replaces the old one rather than being cleared and
                    // refilled, and later scroll loads append to this page-1 collection.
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
                return this.selectedCommand ?? (this.selectedCommand = new Command(async (obj) =>
                {
                    // The tapped row arrives as the command parameter, and the navigation
                    // initializer copies its OrderId onto the detail view model.
                    var item = obj as MyOrderItem;
                    await Navigation.PushAsync<MyOrderDetailViewModel>((vm, p) =>
                    {
                        vm.OrderId = item.OrderId;
                    }, true);
                }));
            }
        }

        private Command itemAppearingCommand;
        /// <summary>
        /// List 滑动到最后 执行加载下一批数据的操作
        /// </summary>
        public Command ItemAppearingCommand
        {
            get
            {
                return itemAppearingCommand ?? (itemAppearingCommand = new Command(async (obj) =>
                {
                    var item = obj as MyOrderItem;
                    // Only the last row triggers a fetch. For example, with 20 rows loaded, row 20
                    // appearing raises PageNumber from 1 to 2 and appends that page's rows, which
                    // makes row 40 the next trigger.
                    if (item == ItemSource.LastOrDefault())
                    {
                        PageNumber++;
                        var source = await GetOrderItemList();
                        // An empty page leaves ItemSource unchanged.
                        if (source.Count() > 0)
                        {
                            foreach (var it in source)
                            {
                                ItemSource.Add(it);
                            }
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// 注册订单操作通知
        /// </summary>
        private void RegisterMessaging()
        {
            // Handlers are keyed on this instance, on the sender and argument types, and on the
            // message id, so UnRegisterMessaging must use the same three ids and type arguments to
            // remove them. The null source argument accepts messages from any MyOrderItemViewCell.
            MessagingCenter.Subscribe<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_PROCESS, async (sender, arg) =>
               {
                   await ProcessOrder(arg);
               }, null);
            MessagingCenter.Subscribe<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_PREPARE, async (sender, arg) =>
               {
                   await PrepareOrder(arg);
               }, null);
            MessagingCenter.Subscribe<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_DELIVER, async (sender, arg) =>
               {
                   await DeliverOrder(arg);
               }, null);
        }

        /// <summary>
        /// 解除订单通知
        /// </summary>
        private void UnRegisterMessaging()
        {
            MessagingCenter.Unsubscribe<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_PROCESS);
            MessagingCenter.Unsubscribe<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_PREPARE);
            MessagingCenter.Unsubscribe<MyOrderItemViewCell, MyOrderItem>(this, MessageConstant.MSG_ID_ORDER_DELIVER);
        }

        public override bool OnBackButtonPressed()
        {
            // Both back paths unsubscribe before delegating to the base, so the order-action
            // handlers stop running once the user leaves by either the hardware back button or the
            // back command.
            UnRegisterMessaging();
            return base.OnBackButtonPressed();
        }
        public override async Task ExecuteBackCommand()
        {
            UnRegisterMessaging();
            await base.ExecuteBackCommand();
        }



    }


}
