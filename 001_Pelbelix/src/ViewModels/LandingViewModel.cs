/*
 * Backs a landing screen that shows a contact telephone and QQ line and lets the user choose a
 * buyer or seller role. Each role command stores the role in Settings and then navigates: the
 * buyer path pushes the buyer home page and then removes this landing model, while the seller path
 * pushes the login page. The telephone command dials the number held in Telephone once its display
 * prefix is stripped. FetchGpsLoaction runs apart from the commands and writes the device position
 * into Settings as strings.
 */
using Pelbelix.Helpers;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Geolocation;

namespace Pelbelix.ViewModels
{
    public class LandingViewModel : BaseViewModel
    {
        #region Fields  
        /// <summary>
        /// Resolved once in the constructor from the XLabs container, and FetchGpsLoaction needs it
        /// to be registered.
        /// </summary>
        private readonly IGeolocator _geolocator;
        private string telephone;
        private string qqNumber;
        private Command telephoneCommand;
        private Command buyingClickCommand;
        private Command sellingClickCommand;
 

        #endregion Fields

        #region Constructor

        public LandingViewModel()
        {
            // Telephone holds the display label followed by the number, and TelephoneCommand
            // strips the label again before dialling.
            Telephone = MessageConstant.LANDING_TELEPHONE + AppConstant.COMPANY_TELEPHONE;
            QQNumber = "QQ:100000000";

            _geolocator = Resolver.Resolve<IGeolocator>();
        }
        #endregion Constructor

        #region public properties

        public string Telephone
        {
            get { return telephone; }
            set
            {
                if (String.Equals(telephone, value, StringComparison.Ordinal))
                    return;

                telephone = value;

                // TelephoneCommand reads Telephone when it runs, so its change is raised together
                // with the change to Telephone.
                NotifyPropertyChanged(nameof(TelephoneCommand));
                NotifyPropertyChanged(nameof(Telephone));
            }
        }
        public string QQNumber
        {
            get { return qqNumber; }
            set
            {
                if (String.Equals(qqNumber, value, StringComparison.Ordinal))
                    return;

                qqNumber = value;

                NotifyPropertyChanged(nameof(QQNumber));
            }
        } 
        #endregion public properties

        #region Public Command Properties 

        public Command TelephoneCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same Command
                // instance.
                return telephoneCommand ?? (telephoneCommand
                    = new Command(() =>
                    {
                        // Resolved each time the command runs, and the dial is skipped when the
                        // device has no phone service.
                        var device = Resolver.Resolve<IDevice>();

                        if (device.PhoneService != null)
                        {
                            device.PhoneService.DialNumber(Telephone.Replace(MessageConstant.LANDING_TELEPHONE, string.Empty));
                        }
                    }));
            }

        }


        public Command BuyingClickCommand
        {
            get
            {
                return buyingClickCommand ?? (buyingClickCommand
                       = new Command(async () => await ExecuteBuyingClickCommand()));
            }
        }

        async Task ExecuteBuyingClickCommand()
        {
            Settings.UserRoleSettings = (int)Models.EnumUserRole.Buyer;

            // The push runs before the removal, so RemoveAsync for this model is called only after
            // the buyer home page has been pushed.
            await this.Navigation.PushAsync<BuyerHomeViewModel>(true);

            await this.Navigation.RemoveAsync<LandingViewModel>(this, false);
        }


        public Command SellingClickCommand
        {
            get
            {
                return sellingClickCommand ?? (sellingClickCommand
                       = new Command(async () => await ExecuteSellingClickCommand()));
            }
        }
        async Task ExecuteSellingClickCommand()
        {
            Settings.UserRoleSettings = (int)Models.EnumUserRole.Seller;

            await this.Navigation.PushAsync<LoginViewModel>(true);
        }        

        public async Task FetchGpsLoaction()
        {
            try {
                // Waits up to 20000 ms for a fix, and a null position leaves the stored
                // coordinates as they were.
                var position = await _geolocator.GetPositionAsync(20000);
                
                if (position != null) {
                    Settings.UserLocationLonSettings = position.Longitude.ToString();
                    Settings.UserLocationLanSettings = position.Latitude.ToString();
                        }

                    }
                    catch (Exception)
                    {
                        // Any exception from the lookup stores "0" for both coordinates instead of
                        // propagating.
                        Settings.UserLocationLonSettings = "0";
                        Settings.UserLocationLanSettings = "0";
                    } 
        }

        #endregion Commands

        public override void OnAppearing()
        {
            base.OnAppearing();
        }

    }
}
