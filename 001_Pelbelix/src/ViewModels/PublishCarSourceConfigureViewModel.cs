/*
 * Loads the configuration options for a car brand and goods id, lets the user tick options one at
 * a time or all at once, and reports the ticked names and free text back through MessagingCenter.
 * OnAppearing starts GetCarConfigureList without waiting for it, and that load replaces
 * CarConfigureList and CustomizeCarOtherRequire when the service answers. SelectedCarBrand and
 * GoodsId are read only during that load, so they need values before the page appears. Items are
 * ticked by setting the string IsChecked to "10" and unticked with "0". OKCommand sends the result
 * and then pops the page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Pelbelix.ViewModels {
    public class PublishCarSourceConfigureViewModel : BaseViewModel {
        private readonly IFindCarService _server;
        ObservableCollection<FactorItem> _carConfigureList;
        string _customizeCarOtherRequire;
        double _listHeight;
        string _selectedCarBrand;
        string _goodsId;
        string _rightText;
        Command _selectedCommand;

        public PublishCarSourceConfigureViewModel() {
            // The service comes from the XLabs resolver, so it must be registered before this view
            // model is built.
            _server = Resolver.Resolve<IFindCarService>();
            Title = MessageConstant.TEXT_PUBLISH_CONFIGURE;
            CarConfigureList = new ObservableCollection<FactorItem>();
            CustomizeCarOtherRequire = MessageConstant.TEXT_PLACEHOLDER_OTHER_CONDITION;
            RightText = MessageConstant.TEXT_SELECT_ALL;
        }

        public ObservableCollection<FactorItem> CarConfigureList
        {
            get { return _carConfigureList; }
            set
            {
                if (_carConfigureList == value) {
                    return;
                }
                _carConfigureList = value;
                // RightButtonCommand builds a new Command on every read, so raising its change
                // makes bindings fetch one that captures the current list.
                NotifyPropertyChanged("RightButtonCommand");
                NotifyPropertyChanged("CarConfigureList");
            }
        }

        public string CustomizeCarOtherRequire
        {
            get {
                return _customizeCarOtherRequire;
            }
            set {
                if(_customizeCarOtherRequire == value) {
                    return;
                }
                _customizeCarOtherRequire = value;
                NotifyPropertyChanged("CustomizeCarOtherRequire");
            }
        }

        public double ListHeight
        {
            get { return _listHeight; }
            set
            {
                if (_listHeight == value) {
                    return;
                }
                _listHeight = value;
                NotifyPropertyChanged("ListHeight");
            }
        }

        public string SelectedCarBrand {
            get { return _selectedCarBrand; }
            set {
                if (_selectedCarBrand == value) {
                    return;
                }
                _selectedCarBrand = value;
                NotifyPropertyChanged("SelectedCarBrand");
            }
        }

        public string GoodsId {
            get { return _goodsId; }
            set {
                if (_goodsId == value) {
                    return;
                }
                _goodsId = value;
                NotifyPropertyChanged("GoodsId");
            }
        }

        public string RightText {
            get { return _rightText; }
            set {
                if (_rightText == value) {
                    return;
                }
                _rightText = value;
                // The right button's action depends on this text, so the command binding is
                // refreshed along with the label.
                NotifyPropertyChanged("RightButtonCommand");
                NotifyPropertyChanged("RightText");
            }
        }


        public Command RightButtonCommand {
            get {
                return new Command(() => {
                    // The label doubles as the state. If it reads "select all", every item becomes
                    // "10" and the label flips to "select none". The next press sets every item to
                    // "0" and flips the label back.
                    bool flag = (RightText == MessageConstant.TEXT_SELECT_ALL);
                    foreach (var carConfigure in CarConfigureList) {
                        carConfigure.IsChecked = (flag ? "10" : "0");
                    }

                    RightText = (flag ? MessageConstant.TEXT_SELECT_NONE : MessageConstant.TEXT_SELECT_ALL);
                });
            }
        }

        public Command SelectedCommand {
            get {
                // The command is created on first read and then cached, unlike the right-button
                // and OK commands.
                return _selectedCommand ?? (
                    _selectedCommand = new Command((obj) => DoSelectedCommand(obj)));
            }
        }

        void DoSelectedCommand(object obj) {
            // Taps that arrive while IsBusy is set are dropped rather than queued.
            if (!IsBusy) {
                IsBusy = true;
                var carConfigter = obj as FactorItem;
                // The toggle is based on IsSelected and written back as the string IsChecked: a
                // selected item gets "0" and any other item gets "10".
                carConfigter.IsChecked = (carConfigter.IsSelected ? "0" : "10");
                IsBusy = false;
            }
        }

        public Command OKCommand {
            get {
                return new Command(async () => {
                    // The selected names are concatenated with a trailing "*" after each one. For
                    // example, selected A and C give "A*C*", and no selection gives "".
                    string carConfigureStr = string.Empty;
                    foreach (var configure in CarConfigureList) {
                        if (configure.IsSelected) {
                            carConfigureStr += (configure.Name + "*");
                        }
                    }

                    string userCustomize = string.Empty;
                    // If the text still equals the placeholder, it counts as no input, so the
                    // second value sent is "".
                    if (!string.IsNullOrEmpty(CustomizeCarOtherRequire) 
                        && !MessageConstant.TEXT_PLACEHOLDER_OTHER_CONDITION.Equals(CustomizeCarOtherRequire)) {
                        userCustomize = CustomizeCarOtherRequire.Trim();
                    }

                    // Subscribers receive a two-element array: first the names joined with "*",
                    // then the trimmed custom text.
                    MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_CAR_CONFIGURE,
                        new string[] { carConfigureStr, userCustomize });

                    // The page is popped only after the message has been sent.
                    await Navigation.PopAsync();
                });
            }
        }

        public async Task GetCarConfigureList() {
            var goodsResult = await _server.GetCarConfigureList(SelectedCarBrand, GoodsId);
            // If the goods-specific lookup fails, the brand's general config is fetched instead;
            // the checks below apply to whichever result is kept.
            var result = (goodsResult.ErrorCode == null ? goodsResult : await _server.GetCarConfigureList(SelectedCarBrand));
   
            if (result == null
                || result.Value == null || result.Value.personAttr == null
                || result.ErrorCode != null) {
                // On failure the method returns early, so the previous list and text stay as they
                // were, including the placeholder.
                return;
            }

            // The server marks the saved names itself (is_checked "10"), so the list is shown as
            // it comes. A null or empty saved condition replaces the placeholder, and OKCommand
            // then sends "".
            CustomizeCarOtherRequire = result.Value.userAttrs;
            CarConfigureList = new ObservableCollection<FactorItem>(result.Value.personAttr);
        }

        public override void OnAppearing() {
            base.OnAppearing();
            // The load runs as a separate task and OnAppearing does not wait for it. Bindings
            // update whenever the fetch completes.
            Task.Factory.StartNew(async () => {
                await GetCarConfigureList();
            });
        }
    }
}
