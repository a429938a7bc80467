/*
 * Lets the user pick a car colour for a search. ColorType decides both the page title and whether
 * the interior or exterior colour list is fetched from the resolved IFindCarService, and a
 * successful reply replaces ColorItemList. Tapping an item through SelectedCommand publishes it
 * over MessagingCenter under the interior or exterior message key, then pops this page so
 * subscribers receive the choice. ColorType must therefore be set before the page appears, because
 * the title and the fetched list both follow from it.
 */
using System;
using System.Collections.Generic;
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
    ///颜色选车
    public class FindCarByColorViewModel : BaseViewModel
    {
        /// <summary>
        /// 服务类
        /// </summary>
        private readonly IFindCarService _service;
        public FindCarByColorViewModel()
        {
            // The service comes from the XLabs resolver, so an IFindCarService must be registered
            // before this view model is built.
            _service = Resolver.Resolve<IFindCarService>();
            // Starts with an empty collection so bindings have a list before the first fetch
            // completes.
            ColorItemList = new ObservableCollection<FactorItem>();
        }
        private ObservableCollection<FactorItem> _colorItemList;
        public ObservableCollection<FactorItem> ColorItemList
        {
            get { return _colorItemList; }
            set
            {
                // An identical reference raises no PropertyChanged, so the view is not told to
                // rebind for nothing.
                if (_colorItemList == value)
                    return;

                _colorItemList = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// 颜色类型
        /// </summary>
        private EnumCustomizeColorType _colorType;
        public EnumCustomizeColorType ColorType
        {
            get => _colorType;
            set
            {
                if (ColorType == value)
                    return;
                _colorType = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// 获取颜色列表
        /// </summary>
        public async Task GetColorItemList()
        {
            var serviceResponse = new ServiceResponse<List<FactorItem>>();
            // In fetches the interior list; any other ColorType value fetches the exterior list.
            serviceResponse = ColorType == EnumCustomizeColorType.In ? await _service.GetCustomizeCarInteriorColorList() : await _service.GetCustomizeCarExteriorColorList();
            // A null ErrorCode marks success; on failure the list shown keeps its previous
            // contents.
            if (serviceResponse.ErrorCode == null)
            {
                ColorItemList = new ObservableCollection<FactorItem>(serviceResponse.Value);
            }
        }
        public override void OnAppearing()
        {
            base.OnAppearing();
            Title = ColorType == EnumCustomizeColorType.In ? MessageConstant.TEXT_CONDITION_INTERIOR_COLOR : MessageConstant.TEXT_CONDITION_EXTERIOR_COLOR;
            // The fetch runs on a separate task and OnAppearing returns without waiting, so items
            // may arrive after the page is visible; the list is fetched again each time the page
            // appears.
            Task.Factory.StartNew(async () =>
            {
                await GetColorItemList();
            });
        }

        private ICommand selectedCommand;
        public ICommand SelectedCommand
        {
            get
            {
                // The command is created on first read and reused afterwards.
                return selectedCommand ??
                    (selectedCommand = new Command(async obj =>
                    {
                        // IsBusy is cleared only after PopAsync completes, so further taps during
                        // the pop return at once and send nothing.
                        if (IsBusy)
                            return;
                        IsBusy = true;
                        // A parameter that is not a FactorItem becomes null and is still sent.
                        var item = obj as FactorItem;
                        // The message key follows ColorType in the same way as the fetched list,
                        // so subscribers can tell interior picks from exterior ones.
                        if (ColorType == EnumCustomizeColorType.In)
                        {
                            MessagingCenter.Send<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_IN, item);
                        }
                        else
                        {
                            MessagingCenter.Send<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_OUT, item);
                        }
                        await Navigation.PopAsync(true);
                        IsBusy = false;
                    }));
            }
        }

    }
}
