/*
 * A view model for a car-seeking request form. Picker pages fill in a shared CustomizeCarFactor by
 * sending MessagingCenter messages back to it. It checks the name and phone number, sends an SMS
 * validation code with a 60-second resend countdown, and posts the factor to the find-car service.
 * The constructor resolves the services, sets every filter field to its default text and
 * subscribes to six picker messages. The three exits (a successful submit, the hardware back
 * button and the back command) each unsubscribe those messages.
 */
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using XLabs.Ioc;

namespace Pelbelix.ViewModels
{
    public class SeekCarViewModel : BaseViewModel
    {
        readonly IFindCarService _service;
        readonly IAccountService _accountService;
        /// <summary>
        /// SeekCarFactor must be assigned before ResetConditions, because that method writes into
        /// the object. The services are resolved through the XLabs Resolver rather than passed in.
        /// </summary>
        public SeekCarViewModel()
        {
            Title = "快捷寻车";
            SeekCarFactor = new CustomizeCarFactor();
            _service = Resolver.Resolve<IFindCarService>();
            _accountService = Resolver.Resolve<IAccountService>();
            ResetConditions();
            RegisterMessager();
            EnableFetchCode = true;
            FetchValidateCodeButtonText = MessageConstant.TEXT_BUTTON_FETCHVALIDATECODE;
        }

        #region Member
        private CustomizeCarFactor seekCarFactor;
        /// <summary>
        /// Raises a change only when a different factor object is assigned. ResetConditions and the
        /// message handlers change its properties in place, so any UI refresh for those edits must
        /// come from CustomizeCarFactor itself.
        /// </summary>
        public CustomizeCarFactor SeekCarFactor
        {
            get { return seekCarFactor; }
            set
            {
                if (seekCarFactor == value)
                    return;
                seekCarFactor = value;
                NotifyPropertyChanged();
            }
        }


        private string time;
        /// <summary>
        /// Holds the seconds left in the resend countdown as text: "59" down to "1" while it runs,
        /// and empty once it ends.
        /// </summary>
        public string Time
        {
            get { return time; }
            set
            {
                if (String.Equals(time, value, StringComparison.Ordinal))
                    return;
                time = value;
                NotifyPropertyChanged();
            }
        }
        private bool enableFetchCode;
        /// <summary>
        /// Gates both ExecuteSendValidateCodeCommand and StartTimer. The timer sets it to false on
        /// its first tick and back to true when the count reaches zero.
        /// </summary>
        public bool EnableFetchCode
        {
            get { return enableFetchCode; }
            set
            {
                if (enableFetchCode == value)
                    return;
                enableFetchCode = value;
                NotifyPropertyChanged();
            }
        }
        private string validateCode;
        public string ValidateCode
        {
            get { return validateCode; }
            set
            {
                if (String.Equals(validateCode, value, StringComparison.Ordinal))
                    return;
                validateCode = value;
                NotifyPropertyChanged();
            }
        }

        private string fetchValidateCodeButtonText;
        public string FetchValidateCodeButtonText
        {
            get { return fetchValidateCodeButtonText; }
            set
            {
                if (String.Equals(fetchValidateCodeButtonText, value, StringComparison.Ordinal))
                    return;
                fetchValidateCodeButtonText = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Property
        /// <summary>
        /// Sets each display field to the default filter text and OtherRequest to its placeholder
        /// text. The matching Id fields are left untouched.
        /// </summary>
        void ResetConditions()
        {
            SeekCarFactor.CustomizeCarByBrand = MessageConstant.TEXT_FILTER_DEFAULT;
            SeekCarFactor.CustomizeCarBySourceType = MessageConstant.TEXT_FILTER_DEFAULT;
            SeekCarFactor.CustomizeCarByModel = MessageConstant.TEXT_FILTER_DEFAULT;
            SeekCarFactor.CustomizeCarByOutterColor = MessageConstant.TEXT_FILTER_DEFAULT;
            SeekCarFactor.CustomizeCarByInnerColor = MessageConstant.TEXT_FILTER_DEFAULT;
            SeekCarFactor.SeeKCarByBookTime = MessageConstant.TEXT_FILTER_DEFAULT;
            SeekCarFactor.OtherRequest = MessageConstant.TEXT_PLACEHOLDER_OTHER_SEEK_CAR_CONDITION;
        }

        /// <summary>
        /// Each read of a navigation command property builds a new Command, so a binding that reads
        /// it twice gets two separate instances.
        /// </summary>
        public Command PushToSeekCarBySourceTypePageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PushAsync<FindCarBySourceTypeViewModel>();
                });
            }

        }
        public Command PushToSeekCarByBrandPageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PushAsync<FindCarByBrandViewModel>();
                });
            }
        }
        /// <summary>
        /// The model list depends on the brand, so a warning toast stops navigation until a brand
        /// Id has been set by the brand picker's message. The initializer sets BrandId on the new
        /// view model before the page is shown.
        /// </summary>
        public Command PushToSeekCarByModelPageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (String.IsNullOrEmpty(SeekCarFactor.CustomizeCarByBrandId))
                    {
                        DisplayWarningToast(MessageConstant.TOAST_WARNING_BRAND_IS_NULL);
                        return;
                    }
                    await Navigation.PushAsync<FindCarByModelViewModel>((vm, v) =>
                    {
                        vm.BrandId = SeekCarFactor.CustomizeCarByBrandId;
                    });
                });
            }
        }
        public Command PushToExteriorColorPageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Both colour commands push the same view model type and differ only in
                    // ColorType. The choice comes back through the two colour subscriptions, which
                    // are told apart only by message id.
                    await Navigation.PushAsync<FindCarByColorViewModel>((v, p) => { v.ColorType = EnumCustomizeColorType.Out; });
                });
            }
        }
        public Command PushToInteriorColorPageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PushAsync<FindCarByColorViewModel>((v, p) => { v.ColorType = EnumCustomizeColorType.In; });
                });
            }
        }
        public Command PushToBookTimesPageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PushAsync<SeekCarByBookTimeViewModel>();
                });
            }
        }

        /// <summary>
        /// Checks the name first and then the phone number, so only the first failure is shown.
        /// IsPhoneNumber displays its own warning toast.
        /// </summary>
        bool isValid()
        {
            if (String.IsNullOrEmpty(SeekCarFactor.CustomizeCarUserName))
            {
                DisplayWarningToast("姓名不能为空！");
                return false;
            }
            if (!IsPhoneNumber())
                return false;
            return true;
        }
        public Command SaveAndSubmitCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (!isValid())
                        return;

                    // BuyerId and the entered code are copied into the factor just before posting,
                    // so earlier values in those fields are overwritten.
                    SeekCarFactor.BuyerId = Settings.UserIdSettings;
                    SeekCarFactor.ValidateCode = ValidateCode;
                    var response = await _service.PostSeekCarFactor(SeekCarFactor);
                    // A non-null ErrorCode means failure, whatever Value holds. If there is no
                    // error but Value is false, nothing is shown and the page stays open.
                    if (response.ErrorCode != null)
                    {
                        DisplayErrorToast(response.Message);
                        return;
                    }

                    if (response.Value)
                    {
                        DisplaySuccessToast(MessageConstant.MSG_SUCCESS_SEEK_CAR);
                        // The subscriptions are removed before popping to root, so this instance
                        // no longer reacts to picker messages after leaving.
                        UnRegisterMessager();
                        await Navigation.PopToRootAsync(true);
                    }

                });
            }
        }
        #endregion

        #region Private Method
        void RegisterMessager()
        {
            // Each handler is filtered by sender type and message id. It copies the picked item's
            // Id and Name into the matching pair of factor fields, so the form shows the name and
            // the submit carries the Id.
            MessagingCenter.Subscribe<FindCarBySourceTypeViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_SOURCE, (obj, arg) =>
            {
                SeekCarFactor.CustomizeCarBySourceTypeId = arg.Id;
                SeekCarFactor.CustomizeCarBySourceType = arg.Name;

            });
            MessagingCenter.Subscribe<FindCarByModelViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_MODEL, (obj, arg) =>
            {
                SeekCarFactor.CustomizeCarByModelId = arg.Id;
                SeekCarFactor.CustomizeCarByModel = arg.Name;

            });
            MessagingCenter.Subscribe<FindCarByBrandViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_BRAND, (obj, arg) =>
            {
                SeekCarFactor.CustomizeCarByBrandId = arg.Id;
                SeekCarFactor.CustomizeCarByBrand = arg.Name;

            });
            // The inner and outer colour subscriptions share a sender type; the message id alone
            // decides which pair of fields is written.
            MessagingCenter.Subscribe<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_IN, (obj, arg) =>
            {
                SeekCarFactor.CustomizeCarByInnerColorId = arg.Id;
                SeekCarFactor.CustomizeCarByInnerColor = arg.Name;

            });
            MessagingCenter.Subscribe<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_OUT, (obj, arg) =>
            {
                SeekCarFactor.CustomizeCarByOutterColorId = arg.Id;
                SeekCarFactor.CustomizeCarByOutterColor = arg.Name;

            });
            MessagingCenter.Subscribe<SeekCarByBookTimeViewModel, FactorItem>(this, MessageConstant.MSG_ID_SEEK_CAR_BOOK_TIME, (obj, arg) =>
            {
                SeekCarFactor.BookTimeId = arg.Id;
                SeekCarFactor.SeeKCarByBookTime = arg.Name;
            });
        }

        void UnRegisterMessager()
        {
            MessagingCenter.Unsubscribe<FindCarBySourceTypeViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_SOURCE);
            MessagingCenter.Unsubscribe<FindCarByModelViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_MODEL);
            MessagingCenter.Unsubscribe<FindCarByBrandViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_BRAND);
            MessagingCenter.Unsubscribe<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_IN);
            MessagingCenter.Unsubscribe<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_OUT);
            MessagingCenter.Unsubscribe<SeekCarByBookTimeViewModel, FactorItem>(this, MessageConstant.MSG_ID_SEEK_CAR_BOOK_TIME);
        }

        /// <summary>
        /// Shows a warning toast and returns false on an empty number, an unparsable number or a
        /// wrong length. On either format failure it also clears the field. For example,
        /// "1381234567" parses but has length 10, not 11, so it fails with the wrong-length toast.
        /// "138-12345678" throws inside Double.Parse and is caught.
        /// </summary>
        public bool IsPhoneNumber()
        {
            if (String.IsNullOrEmpty(SeekCarFactor.CustomizeCarPhoneNumber))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_NULL);
                return false;
            }

            try
            {
                Double.Parse(SeekCarFactor.CustomizeCarPhoneNumber);
            }
            catch
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_WRONG);
                SeekCarFactor.CustomizeCarPhoneNumber = String.Empty;
                return false;
            }

            // The length is measured on the raw string as typed, not on the parsed number.
            if (SeekCarFactor.CustomizeCarPhoneNumber.Length != 11)
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_WRONG_LEN);
                SeekCarFactor.CustomizeCarPhoneNumber = String.Empty;
                return false;
            }
            return true;
        }
        #endregion

        #region Command
        /// <summary>
        /// The phone number is checked first, so a bad number shows a warning and no SMS is sent.
        /// Any exception from the service is caught and shown as an error toast rather than
        /// reaching the command.
        /// </summary>
        protected async Task ExecuteSendValidateCodeCommand()
        {
            if (!IsPhoneNumber())
                return;
            try
            {
                if (EnableFetchCode)
                {
                    // The countdown starts before the request is awaited. EnableFetchCode only
                    // turns false on the timer's first tick, one second later.
                    StartTimer();

                    // A non-null Message in the response is treated as an error and shown. The
                    // request passes the current phone number and sysCode "4".
                    var response = await _accountService.PostSendSMS(new SendSmsItem() { phoneNumber = SeekCarFactor.CustomizeCarPhoneNumber, sysCode = "4" });
                    if (response.Message != null)
                        DisplayErrorToast(response.Message);
                }
            }
            catch (Exception ex)
            {
                DisplayErrorToast(ex.Message);
            }
        }

        public Command SendValidateCodeCommand
        {
            get
            {
                // Created on first read and cached, unlike the navigation commands, so bindings
                // share one instance.
                return sendValidateCodeCommand ?? (sendValidateCodeCommand = new Command(async () => await ExecuteSendValidateCodeCommand()));
            }
        }
        private Command sendValidateCodeCommand;

        public void StartTimer()
        {
            if (EnableFetchCode)
            {
                // Trace: the first tick, one second after start, sets count to 59 and Time to
                // "59". After 60 ticks count hits 0, Time is cleared, fetching is re-enabled and
                // returning false stops the timer. The button therefore stays disabled for about
                // 60 seconds.
                int count = 60;
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    // Each tick rewrites the button text and EnableFetchCode, but the property
                    // setters skip notifying when the value has not changed.
                    FetchValidateCodeButtonText = MessageConstant.TEXT_BUTTON_FETCHVALIDATEAGAIN;

                    EnableFetchCode = false;
                    count--;
                    Time = count.ToString();
                    if (count == 0)
                    {
                        Time = String.Empty;
                        EnableFetchCode = true;
                        return false;
                    }
                    return true;
                });
            }
        }

        /// <summary>
        /// Unsubscribes before handing the back press to the base class, which decides whether the
        /// press is consumed.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            UnRegisterMessager();
            return base.OnBackButtonPressed();
        }
        #endregion

        #region override Method
        /// <summary>
        /// Mirrors the back-button path, so the in-app back command also removes the picker
        /// subscriptions before leaving.
        /// </summary>
        public async override Task ExecuteBackCommand()
        {
            UnRegisterMessager();
            await base.ExecuteBackCommand();
        }
        #endregion

    }
}
