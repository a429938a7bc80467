/*
 * Backs a page that lists car configuration options for a chosen brand, each shown as a checkable
 * FactorItem. When the page appears, GetCarConfigureList asks the find-car service for the options
 * of SelectedCarBrand. It adds each option to CarConfigureList already checked and sizes the list
 * from its row count. The right button checks or unchecks every row and flips its own label, while
 * a tap on a row flips that row alone. OKCommand joins the selected names, sends them through
 * MessagingCenter and then leaves the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class FindCarByConfigureViewModel : BaseViewModel
    {
        #region Private Propertys

        /// <summary>
        /// Resolved once in the constructor; every load of the list goes through this service.
        /// </summary>
        private readonly IFindCarService _server;
        private ObservableCollection<FactorItem> carConfigureList;
        private double listHeight;
        private string selectedCarBrand;
        private string rightText;

        #endregion

        #region Constructors
        public FindCarByConfigureViewModel()
        {
            // Needs an IFindCarService registered with the XLabs resolver before this view model
            // is built.
            _server = Resolver.Resolve<IFindCarService>();

            Title = MessageConstant.TEXT_PUBLISH_CONFIGURE;
            CarConfigureList = new ObservableCollection<FactorItem>();
            RightText = MessageConstant.TEXT_SELECT_ALL;
        }
        #endregion

        #region Public Propertys

        public ObservableCollection<FactorItem> CarConfigureList
        {
            get { return carConfigureList; }
            set
            {
                if (carConfigureList == value)
                    return;
                carConfigureList = value;
                // Raising a change for RightButtonCommand makes bindings read its getter again and
                // get a fresh command.
                this.NotifyPropertyChanged("RightButtonCommand");
                this.NotifyPropertyChanged();
            }
        }

        public double ListHeight
        {
            get { return listHeight; }
            set
            {
                if (listHeight == value)
                    return;
                listHeight = value;
                this.NotifyPropertyChanged();
            }
        }

        public string SelectedCarBrand
        {
            get { return selectedCarBrand; }
            set
            {
                // Compared without case, so "abc" replacing "ABC" keeps the old value and raises
                // no change.
                if (string.Equals(this.selectedCarBrand, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.selectedCarBrand = value;
                this.NotifyPropertyChanged();
            }
        }

        public string RightText
        {
            get { return rightText; }
            set
            {
                if (string.Equals(this.rightText, value, StringComparison.OrdinalIgnoreCase))
                    return;
                this.rightText = value;
                this.NotifyPropertyChanged("RightButtonCommand");
                this.NotifyPropertyChanged();
            }
        }
        #endregion

        #region Commands

        public Command RightButtonCommand
        {
            get
            {
                // A new Command is built on each read and keeps no state; the mode lives only in
                // RightText.
                return new Command((() =>
                {
                    // The label read before the flip decides the value: while it reads select-all,
                    // every row gets "10", otherwise every row gets "0".
                    var checkType = this.RightText == MessageConstant.TEXT_SELECT_ALL ? "10" : "0";
                    foreach (var item in CarConfigureList)
                    {
                        item.IsChecked = checkType;
                    }
                    this.RightText = this.RightText == MessageConstant.TEXT_SELECT_ALL 
                        ? MessageConstant.TEXT_SELECT_NONE
                        : MessageConstant.TEXT_SELECT_ALL;

                }));
            }
        }

        Command selectedCommand;
        public Command SelectedCommand
        {
            get
            {
                return this.selectedCommand ?? (this.selectedCommand = new Command(obj =>
                {
                    // IsBusy makes a tap that arrives while another is still being handled return
                    // without changing anything.
                    if (IsBusy) return;
                    IsBusy = true;
                    var item = obj as FactorItem;
                    // Flips only the tapped row, reading IsSelected and writing the opposite
                    // IsChecked value.
                    item.IsChecked = item.IsSelected ? "0" : "10";
                    IsBusy = false;
                }));
            }
        }

        public Command OKCommand
        {
            get
            {
                return new Command((async () =>
                {
                    var carConfigures = string.Empty;
                    foreach (var item in CarConfigureList)
                    {
                        // Each selected name is followed by "*", so selecting rows A and C gives
                        // "A*C*", and selecting none sends an empty string.
                        if (item.IsSelected)
                            carConfigures += item.Name + "*";
                    }
                    MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_CAR_CONFIGURE, carConfigures);
                    // The page is popped only after the send, so subscribers get the choice before
                    // the page leaves.
                    await Navigation.PopAsync();
                }));
            }
        }

        #endregion

        #region Methods

        public async Task GetCarConfigureList()
        {
            // SelectedCarBrand must be set before this runs, because it is the only query value
            // sent to the service.
            var serviceResponse = await _server.GetCarConfigureList(this.SelectedCarBrand);
            if (serviceResponse == null)
                return;
            if (serviceResponse.Value != null && serviceResponse.Value.personAttr != null)
            {
                // New rows are appended to whatever the list already holds, and each one starts
                // checked.
                foreach (var configure in serviceResponse.Value.personAttr)
                    CarConfigureList.Add(new FactorItem
                    {
                        Name = configure.Name,
                        IsChecked = "10"
                    });
                // The height is the row count times a fixed row height, so four options give four
                // rows' worth of height.
                ListHeight = this.CarConfigureList.Count*SizeConstant.PublishRequireRowHeight;
            }
            else
            {
                // A state of -2 ends the session through a logout message. Any other failure
                // is shown; the page loads again when it next appears.
                if (serviceResponse.ErrorCode == MessageConstant.TOKEN_EXPIRE_ERROR_CODE)
                {
                    IsBusy = false;
                    MessagingCenter.Send(this, MessageConstant.MSG_ID_TOKEN_INVALID_LOGOUT);
                    return;
                }
                // Any other failure, including a response whose Value or personAttr is null, shows
                // the service's message and adds no rows.
                DisplayErrorToast(serviceResponse.Message);
                return;
            }
        }


        public override void OnAppearing()
        {
            base.OnAppearing();

            // The load is not awaited. It runs on the main thread, where the bound list may change.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await GetCarConfigureList();
            });
        }
        #endregion
    }
}
