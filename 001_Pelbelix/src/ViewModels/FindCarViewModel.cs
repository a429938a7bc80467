/*
 * Backs a screen with two tabs, one for filtering existing cars and one for submitting a custom
 * car request, and keeps the chosen conditions in a FindCarFactor and a CustomizeCarFactor.
 * Navigation commands open picker pages, and each pick comes back through a MessagingCenter
 * subscription made in the constructor, which writes an id and a display name into one of the two
 * factors. The tab flags decide which factor gets source, brand and model picks, and ReDrawColor
 * turns the same flags into title colors. The customize tab can request an SMS code, which starts
 * a 60-second countdown on the fetch button, then checks name, phone and code before posting the
 * factor through IFindCarService. The subscriptions are removed only when the user leaves through
 * the back button or the back command.
 */
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services;
using System;
using System.Threading.Tasks;
using XLabs.Forms.Mvvm;
using XLabs.Ioc;
using Xamarin.Forms;
using Pelbelix.Helpers;
using Pelbelix.Views;

using Pelbelix.Services.Abstract;

namespace Pelbelix.ViewModels
{
    /// <summary>
    /// View model shared by both tabs. Picker pages do not return values directly; they publish
    /// messages that this instance handles, so its subscriptions must stay alive while those pages
    /// are on top.
    /// </summary>
    public class FindCarViewModel: BaseViewModel
    {
        /// <summary>
        /// Resolved in the constructor; used only by SaveAndSubmitCommand to post the custom
        /// request.
        /// </summary>
        private readonly IFindCarService _service;
        /// <summary>
        /// Resolved in the constructor; used only to send the SMS verification code.
        /// </summary>
        private readonly IAccountService _accountService;
        /// <summary>
        /// The four title colors are not set in the constructor; they stay at their defaults until
        /// ReDrawColor runs, first from OnAppearing.
        /// </summary>
        private Color findCarTitleTextColor;
        private Color findCarTitleUnderLineColor;
        private Color customizeCarTitleTextColor;
        private Color customizeCarTitleUnderLineColor;

        /// <summary>
        /// The two tab flags are kept opposite by the constructor and the two tab commands: one is
        /// true and the other false.
        /// </summary>
        private bool showFindCarConditions;
        private bool showCustomizeCarConditons;
        /// <summary>
        /// Filled by the message handlers and handed to the result page by OkCommand.
        /// </summary>
        private FindCarFactor findFactor;
        /// <summary>
        /// Filled by the message handlers and by bound inputs, then posted by SaveAndSubmitCommand.
        /// </summary>
        private CustomizeCarFactor customizeFactor;
        public FindCarViewModel()
        {
            // The flags are set before the factors exist, which works because their setters only
            // raise notifications and never touch the factors.
            ShowFindCarConditions = true;
            ShowCustomizeCarConditons = !ShowFindCarConditions;
            // Both factors must be created before ResetConditions, which writes placeholder text
            // into their fields and would fail on a null factor.
            FindFactor = new FindCarFactor();
            CustomizeFactor = new CustomizeCarFactor();
            _service = Resolver.Resolve<IFindCarService>();
            _accountService= Resolver.Resolve<IAccountService>();
            // Writes the placeholder into every display-name field so the labels show text before
            // any pick is made.
            ResetConditions();
            // Subscriptions are made once per instance; UnRegisterMessager removes the same eleven
            // on back navigation.
            RegisterMessager();
            // Starts enabled so the first tap on the fetch-code button can send an SMS and start
            // the countdown.
            EnableFetchCode = true;
            FetchValidateCodeButtonText = MessageConstant.TEXT_BUTTON_FETCHVALIDATECODE;
        }

        #region [TitleBar]

        public Color FindCarTitleTextColor
        {
            get { return findCarTitleTextColor; }
            set
            {
                // An equal value returns early, so bindings are notified only on a real change;
                // the other setters in this class follow the same pattern.
                if (findCarTitleTextColor == value)
                {
                    return;
                }
                findCarTitleTextColor = value;
                NotifyPropertyChanged();
            }
        }

        public Color FindCarTitleUnderLineColor
        {
            get { return findCarTitleUnderLineColor; }
            set
            {
                if (findCarTitleUnderLineColor == value)
                { return; }
                findCarTitleUnderLineColor = value;
                NotifyPropertyChanged();
            }
        }

        public Color CustomizeCarTitleTextColor
        {
            get { return customizeCarTitleTextColor; }
            set
            {
                if (customizeCarTitleTextColor == value)
                {
                    return;
                }
                customizeCarTitleTextColor = value;
                NotifyPropertyChanged();
            }
        }

        public Color CustomizeCarTitleUnderLineColor
        {
            get { return customizeCarTitleUnderLineColor; }
            set
            {
                if (customizeCarTitleUnderLineColor == value)
                { return; }
                customizeCarTitleUnderLineColor = value;
                NotifyPropertyChanged();
            }
        }
        #endregion [TitleBar]

        public bool ShowFindCarConditions
        {
            get
            {
                return this.showFindCarConditions;
            }
            set
            {
                if (this.showFindCarConditions == value)
                { return; }
                showFindCarConditions = value;
                // Besides its own name, it raises change notifications for both tab command
                // properties, so anything bound to them reads them again when the tab changes.
                NotifyPropertyChanged("FindCarClickCommand");
                NotifyPropertyChanged("CustomizeCarClickCommand");
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Mirror of ShowFindCarConditions; the message handlers for source, brand and model read
        /// this flag to choose the target factor.
        /// </summary>
        public bool ShowCustomizeCarConditons
        {
            get { return this.showCustomizeCarConditons; }
            set
            {
                if (this.showCustomizeCarConditons == value)
                {
                    return;
                }
                showCustomizeCarConditons = value;
                NotifyPropertyChanged("FindCarClickCommand");
                NotifyPropertyChanged("CustomizeCarClickCommand");
                NotifyPropertyChanged();
            }
        }

        public FindCarFactor FindFactor
        {
            get { return this.findFactor; }
            set
            {
                // Compares with ==, so assigning the same factor again raises no notification.
                if (findFactor == value)
                {
                    return;
                }
                findFactor = value;
                NotifyPropertyChanged();
            }
        }

        public CustomizeCarFactor CustomizeFactor
        {
            get { return this.customizeFactor; }
            set
            {
                if (customizeFactor == value)
                {
                    return;
                }
                customizeFactor = value;
                NotifyPropertyChanged();
            }
        }
        #region [校验码]

        private string validateCode;
        /// <summary>
        /// Holds the SMS code typed by the user; it is copied into CustomizeFactor only at submit
        /// time.
        /// </summary>
        public string ValidateCode
        {
            get { return this.validateCode; }
            set
            {
                // The comparison ignores case, so a change in letter case alone neither stores the
                // new text nor notifies bindings.
                if (string.Equals(this.validateCode, value, System.StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                validateCode = value;
                NotifyPropertyChanged();
            }
        }

        private string time;
        /// <summary>
        /// Countdown text for the fetch button, written on every timer tick and cleared when the
        /// count reaches zero.
        /// </summary>
        public string Time
        {
            get { return time; }
            set
            {
                if (string.Equals(this.time, value, StringComparison.OrdinalIgnoreCase))
                { return; }
                time = value;
                NotifyPropertyChanged();
            }
        }

        bool enableFetchCode;
        /// <summary>
        /// False while the countdown runs; both StartTimer and ExecuteSendValidateCodeCommand check
        /// it before doing anything.
        /// </summary>
        public bool EnableFetchCode
        {
            get { return this.enableFetchCode; }
            set
            {
                if (this.enableFetchCode == value)
                { return; }
                enableFetchCode = value;
                NotifyPropertyChanged();
            }
        }

        private string fetchValidateCodeButtonText;
        /// <summary>
        /// Switched to the "fetch again" text on the first timer tick and never switched back by
        /// this class.
        /// </summary>
        public string FetchValidateCodeButtonText
        {
            get { return fetchValidateCodeButtonText; }
            set
            {
                if (string.Equals(this.fetchValidateCodeButtonText, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                fetchValidateCodeButtonText = value;
                NotifyPropertyChanged();
            }
        }

        #endregion [校验码]

        /// <summary>
        /// Each subscription is keyed on the sender's view model type and a message id, and each
        /// handler stores the picked item's id and display name.
        /// </summary>
        private void RegisterMessager()
        {
            // 查询参数
            MessagingCenter.Subscribe<FindCarBySourceTypeViewModel, FactorItem>(this,
                MessageConstant.MSG_ID_FINDCAR_SOURCE, (obj, arg) =>
                {
                    // Source, brand and model pickers serve both tabs, so the tab visible when the
                    // message arrives decides the target; for example, a brand picked while the
                    // customize tab shows lands in CustomizeCarByBrandId, and the model command of
                    // that tab then reads it.
                    if (ShowCustomizeCarConditons)
                    {
                        CustomizeFactor.CustomizeCarBySourceTypeId = arg.Id;
                        CustomizeFactor.CustomizeCarBySourceType = arg.Name;
                    }
                    else
                    {
                        FindFactor.FindCarBySourceTypeId = arg.Id;
                        FindFactor.FindCarBySourceType = arg.Name;
                    }
                });
            MessagingCenter.Subscribe<FindCarByBrandViewModel, FactorItem>(this,
                MessageConstant.MSG_ID_FINDCAR_BRAND, (obj, arg) =>
                {
                    if (ShowCustomizeCarConditons)
                    {
                        CustomizeFactor.CustomizeCarByBrandId = arg.Id;
                        CustomizeFactor.CustomizeCarByBrand = arg.Name;
                    }
                    else
                    {
                        FindFactor.FindCarByBrandId = arg.Id;
                        FindFactor.FindCarByBrand = arg.Name;
                    }
                });
            MessagingCenter.Subscribe<FindCarByModelViewModel, FactorItem>(this,
                MessageConstant.MSG_ID_FINDCAR_MODEL, (obj, arg) =>
                {
                    if (ShowCustomizeCarConditons)
                    {
                        CustomizeFactor.CustomizeCarByModelId = arg.Id;
                        CustomizeFactor.CustomizeCarByModel = arg.Name;
                    }
                    else
                    {
                        FindFactor.FindCarByModelId = arg.Id;
                        FindFactor.FindCarByModel = arg.Name;
                    }
                });
            // Product year, price and both find-tab colors always go to FindFactor, whatever tab
            // is showing.
            MessagingCenter.Subscribe<FindCarByProductYearViewModel, FactorItem>(this,
                MessageConstant.MSG_ID_FINDCAR_PRODUCTYEAR, (obj, arg) =>
                {
                    FindFactor.FindCarByProductYearId = arg.Id;
                    FindFactor.FindCarByProductYear = arg.Name;
                });
            MessagingCenter.Subscribe<FindCarByPriceViewModel, FactorItem>(this,
                MessageConstant.MSG_ID_FINDCAR_PRICE, (obj, arg) =>
                {
                    FindFactor.FindCarByPriceId = arg.Id;
                    FindFactor.FindCarByPrice = arg.Name;
                });
            MessagingCenter.Subscribe<FindCarByExteriorColorViewModel, FactorItem>(this,
                MessageConstant.MSG_ID_FINDCAR_EXTERIORCOLOR, (obj, arg) =>
                {
                    FindFactor.FindCarByExteriorColorId = arg.Id;
                    FindFactor.FindCarByExteriorColor = arg.Name;
                });
            MessagingCenter.Subscribe<FindCarByInteriorColorViewModel, FactorItem>(this,
                MessageConstant.MSG_ID_FINDCAR_INTERIORCOLOR, (obj, arg) =>
                {
                    FindFactor.FindCarByInteriorColorId = arg.Id;
                    FindFactor.FindCarByInteriorColor = arg.Name;
                });
            // The configure picker sends a plain string rather than a FactorItem, and it is stored
            // as the customize tab's default personal configuration.
            MessagingCenter.Subscribe<FindCarByConfigureViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_CONFIGURE, (obj, arg) =>
            {
                CustomizeFactor.CustomizeCarDefaultPersonal = arg;
            });
            // The location result arrives from the city picker, although
            // PushToFindCarByLoactionPageCommand opens the province picker first; the sender type
            // here must stay RegisterSelectCityViewModel or the message will not match.
            MessagingCenter.Subscribe<RegisterSelectCityViewModel, SiteItem>(this,
                 MessageConstant.MSG_ID_FINDCAR_LOCATION, (obj, arg) =>
                 {
                     FindFactor.FindCarByLocationId = arg.areaId;
                     FindFactor.FindCarByLocation = arg.areaName;
                 });
            // One color picker type serves both customize colors; the message id, not the sender,
            // tells inner from outer color.
            MessagingCenter.Subscribe<FindCarByColorViewModel, FactorItem>(this,
                MessageConstant.MSG_ID_CUSTOMIZE_COLOR_IN, (obj, arg) =>
                {
                    CustomizeFactor.CustomizeCarByInnerColorId = arg.Id;
                    CustomizeFactor.CustomizeCarByInnerColor = arg.Name;
                });
            MessagingCenter.Subscribe<FindCarByColorViewModel, FactorItem>(this,
                MessageConstant.MSG_ID_CUSTOMIZE_COLOR_OUT, (obj, arg) =>
                {
                    CustomizeFactor.CustomizeCarByOutterColorId = arg.Id;
                    CustomizeFactor.CustomizeCarByOutterColor = arg.Name;
                });
        }

        /// <summary>
        /// Each Unsubscribe must use the same sender type, argument type and message id as its
        /// Subscribe call, or the handler stays attached to this instance.
        /// </summary>
        private void UnRegisterMessager()
        {
            MessagingCenter.Unsubscribe<FindCarBySourceTypeViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_SOURCE);
            MessagingCenter.Unsubscribe<FindCarByBrandViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_BRAND);
            MessagingCenter.Unsubscribe<FindCarByPriceViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_PRICE);
            MessagingCenter.Unsubscribe<FindCarByExteriorColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_EXTERIORCOLOR);
            MessagingCenter.Unsubscribe<FindCarByInteriorColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_INTERIORCOLOR);
            MessagingCenter.Unsubscribe<RegisterSelectCityViewModel, SiteItem>(this, MessageConstant.MSG_ID_FINDCAR_LOCATION);
            MessagingCenter.Unsubscribe<FindCarByModelViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_MODEL);
            MessagingCenter.Unsubscribe<FindCarByProductYearViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_PRODUCTYEAR);
            MessagingCenter.Unsubscribe<FindCarByConfigureViewModel , string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_CONFIGURE);
            MessagingCenter.Unsubscribe<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_IN);
            MessagingCenter.Unsubscribe<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_OUT);
        }

        #region [Command]

        private Command findCarClickCommand;
        public Command FindCarClickCommand
        {
            get
            {
                return this.findCarClickCommand ?? (findCarClickCommand = new Command(() =>
                {
                    // The flag is set before its opposite so the second assignment reads the new
                    // value; ReDrawColor then repaints both titles.
                    ShowFindCarConditions = true;
                    ShowCustomizeCarConditons = !ShowFindCarConditions;
                    ReDrawColor();
                }));
            }
        }

        private Command customizeCarClickCommand;
        public Command CustomizeCarClickCommand
        {
            get
            {
                return customizeCarClickCommand ?? (customizeCarClickCommand = new Command(() =>
                {
                    // Same steps as FindCarClickCommand in reverse order, leaving the customize
                    // tab shown.
                    ShowCustomizeCarConditons = true;
                    ShowFindCarConditions = !ShowCustomizeCarConditons;
                    ReDrawColor();
                }));
            }
        }

        private Command pushToFindCarBySourceTypePageCommand;
        public Command PushToFindCarBySourceTypePageCommand
        {
            get
            {
                return pushToFindCarBySourceTypePageCommand ?? (pushToFindCarBySourceTypePageCommand = new Command(async () =>
                {
                    // Takes no setup; the picked source comes back through the
                    // MSG_ID_FINDCAR_SOURCE handler.
                    await Navigation.PushAsync<FindCarBySourceTypeViewModel>();
                }));
            }
        }

        private Command pushToFindCarByBrandPageCommand;
        public Command PushToFindCarByBrandPageCommand
        {
            get
            {
                return pushToFindCarByBrandPageCommand ?? (pushToFindCarByBrandPageCommand = new Command(async () =>
                {
                    await Navigation.PushAsync<FindCarByBrandViewModel>();
                }));
            }
        }

        private Command pushToFindCarByModelPageCommand;
        public Command PushToFindCarByModelPageCommand
        {
            get
            {
                return pushToFindCarByModelPageCommand ?? (pushToFindCarByModelPageCommand = new Command(async () =>
                    {
                        // A model list needs a brand, so without a brand id the command shows a
                        // warning and stays on this page.
                        if (string.IsNullOrEmpty(FindFactor.FindCarByBrandId))
                        {
                            DisplayWarningToast(MessageConstant.TOAST_WARNING_BRAND_IS_NULL);
                            return;
                        }
                        // The callback passes the find tab's brand id to the model picker as its
                        // BrandId.
                        await Navigation.PushAsync<FindCarByModelViewModel>((vm, v) =>
                        {
                            vm.BrandId = FindFactor.FindCarByBrandId;
                        });
                    }));
            }
        }
        private Command pushToFindCarByProductYearPageCommand;
        public Command PushToFindCarByProductYearPageCommand
        {
            get
            {
                // Product year, exterior color, interior color and price pickers need no setup;
                // their picks arrive through the matching message handlers.
                return pushToFindCarByProductYearPageCommand ?? (pushToFindCarByProductYearPageCommand = new Command(async () =>
                {
                    await Navigation.PushAsync<FindCarByProductYearViewModel>();
                }));
            }
        }

        private Command pushToFindCarByExteriorColorPageCommand;
        public Command PushToFindCarByExteriorColorPageCommand
        {
            get
            {
                return pushToFindCarByExteriorColorPageCommand ?? (pushToFindCarByExteriorColorPageCommand = new Command(async () =>
                    {
                        await Navigation.PushAsync<FindCarByExteriorColorViewModel>();
                    }));
            }
        }

        private Command pushToFindCarByInteriorColorPageCommand;
        public Command PushToFindCarByInteriorColorPageCommand
        {
            get
            {
                return pushToFindCarByInteriorColorPageCommand ?? (pushToFindCarByInteriorColorPageCommand = new Command(async () =>
                    {
                        await Navigation.PushAsync<FindCarByInteriorColorViewModel>();
                    }));
            }
        }
        private Command pushToFindCarByLoactionPageCommand;
        public Command PushToFindCarByLoactionPageCommand
        {
            get
            {
                return pushToFindCarByLoactionPageCommand ?? (pushToFindCarByLoactionPageCommand = new Command(async () =>
                    {
                        // Opens the province picker with EndLevel set to "City"; the final pick
                        // comes back as a SiteItem from the city picker's message.
                        await Navigation.PushAsync<RegisterSelectProvinceViewModel>((viewModel, page) =>
                               {
                                   viewModel.EndLevel = "City";
                               });
                    }));
            }
        }

        private Command pushToFindCarByPricePageCommand;
        public Command PushToFindCarByPricePageCommand
        {
            get
            {
                return pushToFindCarByPricePageCommand ?? (pushToFindCarByPricePageCommand = new Command(async () =>
                    {
                        await Navigation.PushAsync<FindCarByPriceViewModel>();
                    }));
            }
        }
        private Command okCommand;
        public Command OkCommand
        {
            get
            {
                // Passes the current FindFactor to the result page as it stands, including
                // placeholder names for conditions never picked.
                return  okCommand?? (okCommand =new Command(async()=>{
                    await Navigation.PushAsync<FindCarResultViewModel>((viewModel, page) => { viewModel.FindFactor = FindFactor; });
                }));                
            }
        }

        private Command pushToCustomizeCarBySourceTypePageCommand;
        public Command PushToCustomizeCarBySourceTypePageCommand
        {
            get
            {
                // Opens the same picker as the find tab; the handler routes the result to
                // CustomizeFactor only because the customize tab is showing.
                return pushToCustomizeCarBySourceTypePageCommand ?? (pushToCustomizeCarBySourceTypePageCommand = new Command(async () =>
                    {
                        await Navigation.PushAsync<FindCarBySourceTypeViewModel>();
                    }));
            }
        }

        private Command pushToCustomizeCarByBrandPageCommand;
        public Command PushToCustomizeCarByBrandPageCommand
        {
            get
            {
                return pushToCustomizeCarByBrandPageCommand ?? (pushToCustomizeCarByBrandPageCommand = new Command(async () =>
                    {
                        await Navigation.PushAsync<FindCarByBrandViewModel>();
                    }));
            }
        }

        private Command pushToCustomizeCarByModelPageCommand;
        public Command PushToCustomizeCarByModelPageCommand
        {
            get
            {
                return pushToCustomizeCarByModelPageCommand ?? (pushToCustomizeCarByModelPageCommand = new Command(async () =>
                       {
                           // Checks the customize tab's own brand id, not the one in FindFactor,
                           // since each tab keeps its own brand.
                           if (string.IsNullOrEmpty(CustomizeFactor.CustomizeCarByBrandId))
                           {
                               DisplayWarningToast(MessageConstant.TOAST_WARNING_BRAND_IS_NULL);
                               return;
                           }
                           await Navigation.PushAsync<FindCarByModelViewModel>((vm, p) =>
                               {
                                   vm.BrandId = CustomizeFactor.CustomizeCarByBrandId;
                               });
                       }));
            }
        }

        /// <summary>
        /// Exterior color picker for the customize tab; ColorType Out makes its result arrive on
        /// MSG_ID_CUSTOMIZE_COLOR_OUT.
        /// </summary>
        private Command pushToExteriorColorPageCommand;
        public Command PushToExteriorColorPageCommand
        {
            get
            {
                return pushToExteriorColorPageCommand ?? (pushToExteriorColorPageCommand = new Command(async () =>
                    {
                        await Navigation.PushAsync<FindCarByColorViewModel>((v, p) =>
                            {
                                v.ColorType = EnumCustomizeColorType.Out;
                            });
                    }));
            }
        }

        /// <summary>
        /// Interior color picker for the customize tab; ColorType In makes its result arrive on
        /// MSG_ID_CUSTOMIZE_COLOR_IN.
        /// </summary>
        private Command pushToInteriorColorPageCommand;
        public Command PushToInteriorColorPageCommand
        {
            get
            {
                return pushToInteriorColorPageCommand ?? (pushToInteriorColorPageCommand = new Command(async () =>
                    {
                        await Navigation.PushAsync<FindCarByColorViewModel>((v, p) =>
                            {
                                v.ColorType = EnumCustomizeColorType.In;
                            });
                    }));
            }
        }

        private Command pushToCarConfigurePageCommand;
        public Command PushToCarConfigurePageCommand
        {
            get
            {
                return pushToCarConfigurePageCommand ?? (pushToCarConfigurePageCommand = new Command(async () =>
                    {
                        // Besides an empty id, an id equal to the placeholder text also counts as
                        // no brand chosen.
                        if (string.IsNullOrEmpty(CustomizeFactor.CustomizeCarByBrandId) || MessageConstant.TEXT_FILTER_DEFAULT.Equals(CustomizeFactor.CustomizeCarByBrandId))
                        {
                            DisplayWarningToast("请先选择汽车品牌！");
                            return;
                        }
                        await Navigation.PushAsync<FindCarByConfigureViewModel>((vm, p) =>
                            {
                                // The picker receives the brand id; its string result is stored as
                                // CustomizeCarDefaultPersonal by the configure handler.
                                vm.SelectedCarBrand = CustomizeFactor.CustomizeCarByBrandId;
                            });
                    }));
            }
        }

        // 保存并提交定制
        private bool isValid()
        {
            // Checks run in order and stop at the first failure, so the user sees one warning at a
            // time: name first, then phone.
            if (string.IsNullOrEmpty(CustomizeFactor.CustomizeCarUserName))
            {
                DisplayWarningToast("姓名不能为空！");
                return false;
            }
            // IsPhoneNumber shows its own warning and may clear the phone field, so nothing else
            // is needed here.
            if (!IsPhoneNumber())
            {
                return false;
            }
            return true;
        }
        private Command saveAndSubmitCommand;
        public Command SaveAndSubmitCommand
        {
            get
            {
                return saveAndSubmitCommand ?? (saveAndSubmitCommand = new Command(async () =>
             {
                 if (!isValid())
                 {
                     return;
                 }
                 // The code is checked after name and phone, so a missing code is reported only
                 // once those two pass.
                 if (string.IsNullOrEmpty(ValidateCode))
                 {
                     DisplayWarningToast(MessageConstant.TEXT_WARNING_VALIDATECODE);
                     return;
                 }
                 // The typed code goes into the factor just before posting, so the posted object
                 // carries the latest value.
                 CustomizeFactor.ValidateCode = ValidateCode;
                 var response = await _service.PostCustomizeFactor(CustomizeFactor);
                 // A non-null message from the service is shown as a warning toast; a null message
                 // shows nothing.
                 if (response.Message != null)
                 {
                     DisplayWarningToast(response.Message);
                 }

             }));
            }
        }

        #endregion [Command]

        #region [TimerCode]

        /// <summary>
        /// 重置筛选条件
        /// </summary>
        private void ResetConditions()
        {
            // Every display-name field gets the placeholder; the id fields are left as they are.
            FindFactor.FindCarBySourceType = MessageConstant.TEXT_FILTER_DEFAULT;
            FindFactor.FindCarByBrand = MessageConstant.TEXT_FILTER_DEFAULT;
            FindFactor.FindCarBySeries = MessageConstant.TEXT_FILTER_DEFAULT;
            FindFactor.FindCarByModel = MessageConstant.TEXT_FILTER_DEFAULT;
            FindFactor.FindCarByProductYear = MessageConstant.TEXT_FILTER_DEFAULT;
            FindFactor.FindCarByExteriorColor = MessageConstant.TEXT_FILTER_DEFAULT;
            FindFactor.FindCarByInteriorColor = MessageConstant.TEXT_FILTER_DEFAULT;
            FindFactor.FindCarByPrice = MessageConstant.TEXT_FILTER_DEFAULT;
            FindFactor.FindCarByLocation = MessageConstant.TEXT_FILTER_DEFAULT;

            CustomizeFactor.CustomizeCarByBrand = MessageConstant.TEXT_FILTER_DEFAULT;
            CustomizeFactor.CustomizeCarBySourceType = MessageConstant.TEXT_FILTER_DEFAULT;
            CustomizeFactor.CustomizeCarByModel = MessageConstant.TEXT_FILTER_DEFAULT;
            CustomizeFactor.CustomizeCarByOutterColor = MessageConstant.TEXT_FILTER_DEFAULT;
            CustomizeFactor.CustomizeCarByInnerColor = MessageConstant.TEXT_FILTER_DEFAULT;
            // The expected price bounds start empty instead of with the placeholder, unlike the
            // other customize fields.
            CustomizeFactor.CustomizeCarByExceptPriceLow = string.Empty;
            CustomizeFactor.CustomizeCarByExceptPriceHigh = string.Empty;
            // The other-requirements field starts with its own placeholder text, not the filter
            // default.
            CustomizeFactor.CustomizeCarByOtherRequire = MessageConstant.TEXT_PLACEHOLDER_OTHER_CONDITION;
        }

        private void ReDrawColor()
        {
            // Selected title gets the theme blue for text and underline; the other gets black text
            // and a white underline.
            FindCarTitleTextColor = ShowFindCarConditions ? ColorConstant.THEME_BLUE : Color.Black;
            FindCarTitleUnderLineColor = ShowFindCarConditions ? ColorConstant.THEME_BLUE : Color.White;
            CustomizeCarTitleTextColor = ShowCustomizeCarConditons ? ColorConstant.THEME_BLUE : Color.Black;
            CustomizeCarTitleUnderLineColor = ShowCustomizeCarConditons ? ColorConstant.THEME_BLUE : Color.White;
        }

        /// <summary>
        /// Also used by ExecuteSendValidateCodeCommand, so both sending a code and submitting apply
        /// the same phone rules, with a warning for each failure.
        /// </summary>
        public bool IsPhoneNumber()
        {
            if (string.IsNullOrEmpty(CustomizeFactor.CustomizeCarPhoneNumber))
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_NULL);
                return false;
            }
            try
            {
                // Parsing only tests that the text reads as a number; the value is discarded.
                // "abc" throws, so the field is cleared and false returned.
                var value = double.Parse(CustomizeFactor.CustomizeCarPhoneNumber);
            }
            catch
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_WRONG);
                CustomizeFactor.CustomizeCarPhoneNumber = string.Empty;
                return false;
            }
            // After parsing, the length must be exactly 11: "12345678901" passes, while
            // "1234567890" has 10 characters and is cleared with a length warning.
            if (CustomizeFactor.CustomizeCarPhoneNumber.Length != 11)
            {
                DisplayWarningToast(MessageConstant.TOAST_WARN_PHONENUMBER_WRONG_LEN);
                CustomizeFactor.CustomizeCarPhoneNumber = string.Empty;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs only with a valid phone number and with the fetch button enabled; otherwise it
        /// returns without sending.
        /// </summary>
        protected async Task ExecuteSendValidateCodeCommand()
        {
            // 验证手机号码
            if (IsPhoneNumber())
            {
                try
                {
                    if (this.EnableFetchCode)
                    {
                        // The countdown starts before the SMS request is awaited, so it keeps
                        // running even if the request fails.
                        this.StartTimer();
                        // The request carries the phone number and the fixed sysCode "3"; a
                        // non-null response message is shown as an error toast.
                        var response = await _accountService.PostSendSMS(new SendSmsItem
                        {
                            phoneNumber = CustomizeFactor.CustomizeCarPhoneNumber,
                            sysCode = "3"
                        });
                        if (response.Message != null)
                        {
                            DisplayErrorToast(response.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DisplayErrorToast(ex.Message);
                }
            }
        }

        private Command sendValidateCodeCommand;
        public Command SendValidateCodeCommand
        {
            get
            {
                // The command wraps the async method so the button binding can start it.
                return sendValidateCodeCommand ?? (sendValidateCodeCommand = new Command(async () => await ExecuteSendValidateCodeCommand()));
            }
        }

        /// <summary>
        /// Public method that does nothing while the fetch button is disabled, so a countdown
        /// cannot start again once a tick has disabled it.
        /// </summary>
        public void StartTimer()
        {
            if (EnableFetchCode)
            {
                // The count lives in the closure and is shared by every tick of this timer.
                int count = 60;
                // The callback runs every second; returning true keeps the timer going and
                // returning false stops it.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    FetchValidateCodeButtonText = MessageConstant.TEXT_BUTTON_FETCHVALIDATEAGAIN;
                    // The button is disabled on the first tick, one second after the start, not at
                    // the moment of the call.
                    EnableFetchCode = false;
                    // After the first tick Time shows "59"; after the sixtieth tick the count
                    // reaches 0, Time is cleared, the button is enabled again and the timer stops.
                    count--;
                    Time = count.ToString();
                    if (count == 0)
                    {
                        Time = string.Empty;
                        EnableFetchCode = true;
                        return false;
                    }
                    return true;
                });
            }

        }
        #endregion [TimerCode]

        /// <summary>
        /// Removes all message subscriptions before the base handler decides the return value, so
        /// picker messages sent later no longer reach this instance.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            UnRegisterMessager();
            
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// The on-screen back command also removes the subscriptions, then awaits the base back
        /// command.
        /// </summary>
        public override async Task ExecuteBackCommand()
        {
            UnRegisterMessager();
            await base.ExecuteBackCommand();
        }

        /// <summary>
        /// Colors are repainted every time the page appears, which also sets them the first time
        /// since the constructor does not.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            ReDrawColor();
        }
    }

}
