/*
 * Offers a list of registration years for a car search, sorted from highest to lowest. The
 * constructor starts one background fetch from IFindCarService, and a successful reply replaces
 * ProductYearItemList. Choosing a year through SelectedCommand sends it via MessagingCenter under
 * the product-year key and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using XLabs.Ioc;

using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Pelbelix.ViewModels
{
    ///年份选车
    public class FindCarByProductYearViewModel:BaseViewModel
    {
        /// <summary>
        /// 服务类
        /// </summary>
        private readonly IFindCarService _service;
        public FindCarByProductYearViewModel()
        {
            _service = Resolver.Resolve<IFindCarService>();
            Title = MessageConstant.TEXT_CONDITION_PRODUCT_YEAR;
            ProductYearItemList = new ObservableCollection<FactorItem>();
            // The list is loaded once per instance at construction, not on each appearance, and
            // the constructor returns before the fetch finishes.
            Task.Factory.StartNew(async () =>
            {
                await GetProductYearItemList();
            });
        }
        private ObservableCollection<FactorItem> _productYearItemList;
        public ObservableCollection<FactorItem> ProductYearItemList
        {
            get { return _productYearItemList; }
            set
            {
                if (_productYearItemList == value)
                    return;

                _productYearItemList = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// 获取上牌年份列表
        /// </summary>
        public async Task GetProductYearItemList()
        {
            var serviceResponse = new ServiceResponse<List<FactorItem>>();
            serviceResponse = await _service.GetCarProductYearList();
            // A null ErrorCode is success; otherwise the empty list from the constructor stays.
            if (serviceResponse.ErrorCode == null)
            {
                // Items are ordered by Name from highest to lowest, so names 2018, 2021 and 2019
                // appear as 2021, 2019, 2018.
                ProductYearItemList = new ObservableCollection<FactorItem>(serviceResponse.Value.OrderByDescending(e=>e.Name));
            }
        }
        private ICommand selectedCommand;
        public ICommand SelectedCommand
        {
            get
            {
                return selectedCommand ??
                    (selectedCommand = new Command(async obj =>
                    {
                        // While busy, further taps return at once, so each selection sends one
                        // year and pops one page.
                        if (IsBusy)
                            return;
                        IsBusy = true;
                        // A parameter that is not a FactorItem becomes null and is still sent.
                        var item = obj as FactorItem;
                        MessagingCenter.Send<FindCarByProductYearViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_PRODUCTYEAR, item);
                        await Navigation.PopAsync(true);
                        IsBusy = false;
                    }));
            }
        }

    }
}
