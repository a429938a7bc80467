/*
 * Lists the shop's cars from the car service, filtered by a status tab and loaded page by page, 20
 * cars per page. CurrentTab and PageNumber are shared state that GetMyCarSourceItemList reads for
 * each request. The tab command resets to page 1 and replaces the list. The item-appearing command
 * advances the page when the last item shows and appends the results. Four color properties mark
 * the chosen tab in blue and the others in gray.
 */
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class MyCarSourceViewModel : BaseViewModel
    {
        private readonly ICarService _service;

        /// <summary>
        /// The chosen tab; its enum value is cast to int and sent to the service as the status
        /// filter.
        /// </summary>
        private EnumProductStatus _current_selected;
        /// <summary>
        /// Page index starting at 1. The request uses whatever value this holds when the call
        /// starts, so it must be set beforehand.
        /// </summary>
        private int _page_number;
        /// <summary>
        /// Page size sent with every request; there is no property for it.
        /// </summary>
        private int _page_size = 20;
        private bool _no_items;

        // Begin product color
        private Color _color_all_product;
        private Color _color_active_product;
        private Color _color_pending_product;
        private Color _color_inactive_product;

        /// <summary>
        /// Bound list: replaced when the tab changes, appended to while scrolling.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CarInfo> _source;

        public MyCarSourceViewModel()
        {
            Title = MessageConstant.TITLE_CAR_SOURCE;

            _service = Resolver.Resolve<ICarService>();

            // All is marked blue at once, so the default tab shows as chosen before the queued
            // load runs.
            AllProduct = ColorConstant.THEME_BLUE;

            NoItems = false;

            PageNumber = 1;

            CurrentTab = EnumProductStatus.全部;
            // The first load is queued on the main thread, where the bound values may change. It
            // sets the same colors as choosing the All tab: all gray, then All blue.
            Device.BeginInvokeOnMainThread(async () =>
            {
                AllProduct = ActiveProduct = PendingProduct = InactiveProduct = ColorConstant.THEME_GRAY_TEXT_COLOR;
                AllProduct = ColorConstant.THEME_BLUE;
                // The list is replaced with page 1, since PageNumber was set to 1 above.
                this.MyCarSourceItemList = new System.Collections.ObjectModel.ObservableCollection<CarInfo>(await GetMyCarSourceItemList());
            });
        }

        public EnumProductStatus CurrentTab
        {
            get { return _current_selected; }
            set
            {
                if (_current_selected == value) { return; }
                _current_selected = value;
                NotifyPropertyChanged();
            }
        }

        public int PageNumber
        {
            get { return _page_number; }
            set
            {
                if (_page_number == value) { return; }
                _page_number = value;
                NotifyPropertyChanged();
            }
        }

        public bool NoItems
        {
            get { return _no_items; }
            set
            {
                if (_no_items == value) { return; }
                _no_items = value;
                NotifyPropertyChanged();
            }
        }
        public Color AllProduct
        {
            set
            {
                if (_color_all_product == value) { return; }
                _color_all_product = value;
                NotifyPropertyChanged();
            }

            get { return _color_all_product; }
        }
        public Color ActiveProduct
        {
            set
            {
                if (_color_active_product == value) { return; }
                _color_active_product = value;
                NotifyPropertyChanged();
            }

            get { return _color_active_product; }
        }
        public Color PendingProduct
        {
            set
            {
                if (_color_pending_product == value) { return; }
                _color_pending_product = value;
                NotifyPropertyChanged();
            }
            get { return _color_pending_product; }
        }
        public Color InactiveProduct
        {
            set
            {
                if (_color_inactive_product == value) { return; }
                _color_inactive_product = value;
                NotifyPropertyChanged();
            }
            get { return _color_inactive_product; }
        }
        public System.Collections.ObjectModel.ObservableCollection<CarInfo> MyCarSourceItemList
        {
            get { return _source; }
            set
            {
                if (_source == value) { return; }
                _source = value;
                NotifyPropertyChanged();
            }
        }

        public async Task<List<CarInfo>> GetMyCarSourceItemList()
        {
            // The tab is sent as the enum's integer value, together with the current page and the
            // fixed size of 20.
            var response = await _service.GetShopCars((int)this.CurrentTab, PageNumber, _page_size);
            var datalist = new List<CarInfo>();
            // A null ErrorCode means success. On error, a warning toast shows the message, an
            // empty list is returned, and NoItems is left as it was.
            if (response.ErrorCode == null)
            {
                // A null or empty first page sets NoItems; a later empty page only returns an empty list.
                if (response.Value.Cars != null && response.Value.Cars.Count > 0)
                {
                    datalist.AddRange(response.Value.Cars);
                    // Any page that returns cars clears NoItems.
                    NoItems = false;
                }
                else if (PageNumber == 1)
                {
                    NoItems = true;
                }
            }
            else
            {
                DisplayWarningToast(response.Message);
            }
            return datalist;
        }

        public Command ProductStatusSelectedCommand
        {
            get
            {
                // The command parameter is unboxed to EnumProductStatus, so it must be a boxed
                // enum value or its underlying integer.
                return productStatusSelectedCommand ?? (productStatusSelectedCommand = new Command(async (status) =>
                {
                    IsBusy = true;
                    // All four colors go gray first, so only the chosen tab ends up blue. Choosing
                    // 待审核, for example, leaves PendingProduct blue and the other three gray.
                    AllProduct = ActiveProduct = PendingProduct = InactiveProduct = ColorConstant.THEME_GRAY_TEXT_COLOR;
                    // The page resets before the request, so the new tab starts at its first page
                    // and an empty result can set NoItems.
                    this.PageNumber = 1;
                    this.CurrentTab = (EnumProductStatus)status;
                    switch ((EnumProductStatus)status)
                    {
                        case EnumProductStatus.全部:
                            AllProduct = ColorConstant.THEME_BLUE;
                            break;
                        case EnumProductStatus.出售中:
                            ActiveProduct = ColorConstant.THEME_BLUE;
                            break;
                        case EnumProductStatus.待审核:
                            PendingProduct = ColorConstant.THEME_BLUE;
                            break;
                        case EnumProductStatus.下架:
                            InactiveProduct = ColorConstant.THEME_BLUE;
                            break;
                        // Any unmatched status highlights All, while CurrentTab keeps the
                        // unmatched value.
                        default:
                            AllProduct = ColorConstant.THEME_BLUE;
                            break;
                    }
                    // The whole list is swapped for the new tab's first page, and only then is
                    // IsBusy cleared.
                    this.MyCarSourceItemList = new System.Collections.ObjectModel.ObservableCollection<CarInfo>(await GetMyCarSourceItemList());
                    IsBusy = false;
                }));
            }
        }

        public Command SelectedCommand
        {
            get
            {
                return selectedCommand ?? (selectedCommand = new Command((obj) =>
                {
                    return;
                }));
            }
        }

        public Command ItemAppearingCommand
        {
            get
            {
                return itemAppearingCommand ?? (itemAppearingCommand = new Command(async (obj) =>
                {
                    var item = obj as CarInfo;
                    // Only the current last item triggers a load. With 20 items shown, item 20
                    // appearing moves PageNumber from 1 to 2 and requests cars 21 to 40.
                    if (item == this.MyCarSourceItemList.LastOrDefault())
                    {
                        // The page advances even when the next page comes back empty, so the last
                        // item appearing again asks for the page after that.
                        this.PageNumber++;
                        var list = new List<CarInfo>(await GetMyCarSourceItemList());
                        if (list.Count() > 0)
                        {
                            foreach (var el in list)
                            {
                                // Items are added one by one, so the ObservableCollection raises
                                // an add per car and the bound list grows in place without being
                                // replaced.
                                this.MyCarSourceItemList.Add(el);
                            }
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// These backing fields are filled by the command getters above on first read and reused
        /// afterwards.
        /// </summary>
        private Command productStatusSelectedCommand;
        private Command selectedCommand;
        private Command itemAppearingCommand;
    }
}
