/*
 * Backs the account tab for a buyer or seller. The constructor reads the stored user role once and
 * picks the buyer or the seller grid. OnAppearing copies avatar, phone and name from Settings each
 * time the page shows. The commands push other view models through Navigation: some send a user
 * with no token to login instead, and some stop early when IsCustomerService() is true.
 * NavBottomSource builds the bottom bar again on every read, and its middle tab depends on the
 * role.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;

using Pelbelix.Models;
using Pelbelix.Helpers;

namespace Pelbelix.ViewModels
{
    public class MyAccountViewModel : BaseViewModel
    {
        string _avatar;
        string _phoneNumber;
        bool _showBuyerGrid;
        bool _showSellerGrid;
        bool _showNewMessage;
        string _newMessageCount;
        /// <summary>
        /// Only the UserNameShow setter uses this field, for its change check; the getter never
        /// reads it.
        /// </summary>
        string _userNameShow = string.Empty;
        /// <summary>
        /// The role is read only here, so a role stored after construction leaves the grids as they
        /// are. Any role value other than Buyer, including an unset one, shows the seller grid.
        /// </summary>
        public MyAccountViewModel()
        {
            if (Settings.UserRoleSettings == (int)EnumUserRole.Buyer)
            {
                this.ShowBuyerGrid = true;
                this.ShowSellerGrid = false;
            }
            else
            {
                this.ShowBuyerGrid = false;
                this.ShowSellerGrid = true;
            }
        }
        /// <summary>
        /// This is a constant, so whatever binds to it always gets MyAccount for this page.
        /// </summary>
        public EnumNavBottomTap NavBottomTapIndex
        {
            get { return EnumNavBottomTap.MyAccount; }
        }
        public string Avatar
        {
            get { return _avatar; }
            set
            {
                // The static String.Equals accepts nulls on both sides, so a null assigned over a
                // null raises no notification.
                if (String.Equals(_avatar, value))
                    return;
                _avatar = value;
                NotifyPropertyChanged("Avatar");
            }
        }

        public string UserNameShow
        {
            get 
            {
                // The result comes from Settings, not the backing field. A stored name is returned
                // as is. With no name, an empty token gives the not-logged-in text and a present
                // token gives the missing-nickname text. For example, a name of "" and a token of
                // "abc" gives TEXT_IF_NICKNAME_NULL.
                if (string.IsNullOrEmpty(Settings.UserNameSettings))
                {
                    if (string.IsNullOrEmpty(Settings.TokenSettings))
                        return MessageConstant.TEXT_IF_TOKEN_NULL;
                    else
                        return MessageConstant.TEXT_IF_NICKNAME_NULL;
                }
                return Settings.UserNameSettings;
            }
            set
            {
                // The check compares against the last assigned value, not the getter's result.
                // When it passes, the notification makes bindings call the getter again, which
                // reads Settings afresh.
                if (String.Equals(_userNameShow, value))
                    return;
                _userNameShow = value;
               NotifyPropertyChanged("UserNameShow");
            }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                if (String.Equals(_phoneNumber, value))
                    return;
                _phoneNumber = value;
                NotifyPropertyChanged("PhoneNumber");
            }
        }
        public bool ShowBuyerGrid
        {
            get { return _showBuyerGrid; }
            set
            {
                if (_showBuyerGrid == value) return;
                _showBuyerGrid = value;
                NotifyPropertyChanged("ShowBuyerGrid");
            }
        }
        public bool ShowSellerGrid
        {
            get { return _showSellerGrid; }
            set
            {
                if (_showSellerGrid == value) return;
                _showSellerGrid = value;
                NotifyPropertyChanged("ShowSellerGrid");
            }
        }
        public bool ShowNewMessage
        {
            get { return _showNewMessage; }
            set
            {
                if (_showNewMessage == value) return;
                _showNewMessage = value;
                NotifyPropertyChanged("ShowNewMessage");
            }
        }
        public string NewMessageCount
        {
            get { return _newMessageCount; }
            set
            {
                if (String.Equals(_newMessageCount, value))
                    return;
                _newMessageCount = value;
                NotifyPropertyChanged("NewMessageCount");
            }
        }
         /// <summary>
         /// Each read of this property creates a new Command, unlike the cached commands below, so
         /// two reads return two different instances.
         /// </summary>
         public Command PushToMyCustomizesPageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PushAsync<MyCustomizeViewModel>();
                });
            }
        }
         public Command PushToMySeekCarListCommand
         {
             get
             {
                 return new Command(async () =>
                 {
                     await Navigation.PushAsync<MySeekCarListViewModel>();
                 });
             }
         }

         /// <summary>
         /// The command is built on first read and then reused through the null-coalescing
         /// assignment.
         /// </summary>
         Command pushToMyOrderPageCommand;
         public Command PushToMyOrderPageCommand
         {
             get
             {
                 return pushToMyOrderPageCommand ?? (pushToMyOrderPageCommand = new Command(async () =>
                 {
                     // When the check is true the command returns and nothing is pushed.
                     if (IsCustomerService())
                         return;
                     await Navigation.PushAsync<MyOrderViewModel>();
                 }));
             }
         }

         Command pushToMyPurchaseOrderPageCommand;
         public Command PushToMyPurchaseOrderPageCommand
         {
             get
             {
                 return pushToMyPurchaseOrderPageCommand ?? (pushToMyPurchaseOrderPageCommand = new Command(async () =>
                 {
                     // The same early return applies here before pushing the purchase-order page.
                     if (IsCustomerService())
                         return;
                     await Navigation.PushAsync<MyPurchaseOrderViewModel>();
                 }));
             }
         }

        Command pushToMyFavoritePageCommand;
        public Command PushToMyFavoritePageCommand
        {
            get
            {
                return pushToMyFavoritePageCommand ?? (pushToMyFavoritePageCommand = new Command(async () =>
                {
                    // No token or role check guards this page.
                    await Navigation.PushAsync<MyFavoriteViewModel>();
                }));
            }
        }

        Command pushToMyCarSourcePageCommand;
        public Command PushToMyCarSourcePageCommand
        {
            get
            {
                return pushToMyCarSourcePageCommand ?? (pushToMyCarSourcePageCommand = new Command(async () =>
                {
                    // When the check is true, the car-source page is not opened.
                    if (IsCustomerService())
                        return;
                    await Navigation.PushAsync<MyCarSourceViewModel>();
                }));
            }
        }

        Command pushToAccountAndSafePageCommand;
        public Command PushToAccountAndSafePageCommand
        {
            get
            {
                return pushToAccountAndSafePageCommand ?? (pushToAccountAndSafePageCommand = new Command(async () =>
                {
                    // An empty or null token sends the user to login instead of the
                    // account-and-safety page.
                    if (!string.IsNullOrEmpty(Settings.TokenSettings))
                        await Navigation.PushAsync<AccountAndSafeViewModel>();
                    else
                        await Navigation.PushAsync<LoginViewModel>();
                }));
            }
        }

        Command pushToHelpAndFeedbackPageCommand;
        public Command PushToHelpAndFeedbackPageCommand
        {
            get
            {
                return pushToHelpAndFeedbackPageCommand ?? (pushToHelpAndFeedbackPageCommand = new Command(async () =>
                {
                    // The same token rule as the account-and-safety command picks between help and
                    // login.
                    if (!string.IsNullOrEmpty(Settings.TokenSettings))
                        await Navigation.PushAsync<HelpAndFeedBackViewModel>();
                    else
                        await Navigation.PushAsync<LoginViewModel>();
                }));
            }
        }

        Command pushToStoreInfoPageCommand;
        public Command PushToStoreInfoPageCommand
        {
            get
            {
                return pushToStoreInfoPageCommand ?? (pushToStoreInfoPageCommand = new Command(async () =>
                {
                    // When the check is true, the shop-info page is not opened.
                    if (IsCustomerService())
                        return;
                    await Navigation.PushAsync<ShopInfoViewModel>();
                }));
            }
        }     

        Command pushToReceiveGoodsAddressPageCommand;
        public Command PushToReceiveGoodsAddressPageCommand
        {
            get
            {
                return pushToReceiveGoodsAddressPageCommand ?? (pushToReceiveGoodsAddressPageCommand = new Command(async () =>
                {
                    // A missing token routes to login instead of the address list.
                    if (!string.IsNullOrEmpty(Settings.TokenSettings))
                        await Navigation.PushAsync<ReceiveGoodsAddressListViewModel>();
                    else
                        await Navigation.PushAsync<LoginViewModel>();
                }));
            }
        }
        /// <summary>
        /// This is a public field, so other code can set it. The property below only creates a
        /// command when the field is null, so a preset value is the one returned.
        /// </summary>
        public Command jumpToAccountDetailPageCommand;
        public Command JumpToAccountDetailPageCommand
        {
            get
            {
                return jumpToAccountDetailPageCommand ?? (jumpToAccountDetailPageCommand = new Command(async () =>
                {
                    await ExecuteJumpToAccountDetailPageCommand();
                }));
            }
        }
        /// <summary>
        /// Public and awaitable, so callers can run the same token-based choice without the
        /// Command. An empty or null token opens login; otherwise the account-detail page opens.
        /// </summary>
        public async Task ExecuteJumpToAccountDetailPageCommand()
        {
            if (string.IsNullOrEmpty(Settings.TokenSettings))
            {
                await Navigation.PushAsync<LoginViewModel>();
            }
            else
            {
                await Navigation.PushAsync<AccountDetaiViewModel>();
            }
        }
        /// <summary>
        /// This command is cached on first read.
        /// </summary>
        Command pushToSettingPageCommand;
        public Command PushToSettingPageCommand
        {
            get
            {
                return pushToSettingPageCommand ?? (pushToSettingPageCommand = new Command(async () =>
                {
                    await ExecutePushToSettingPageCommand();
                }));
            }
        }
        /// <summary>
        /// It opens settings without any token or role check, and callers can await it directly.
        /// </summary>
        public async Task ExecutePushToSettingPageCommand()
        {
            await Navigation.PushAsync<SettingViewModel>();
        }
        /// <summary>
        /// Like settings, this is cached and unguarded.
        /// </summary>
        Command pushToMessageListPageCommand;
        public Command PushToMessageListPageCommand
        {
            get
            {
                return pushToMessageListPageCommand ?? (pushToMessageListPageCommand = new Command(async () =>
                {
                    await ExecutePushToMessageListPageCommand();
                }));
            }
        }
        /// <summary>
        /// It pushes the message list whether or not a token is stored.
        /// </summary>
        public async Task ExecutePushToMessageListPageCommand()
        {
             await Navigation.PushAsync<MessageListViewModel>();
            
        }
         /// <summary>
         /// The base call runs before the profile fields refresh, so each return to the page shows
         /// the latest stored values.
         /// </summary>
         public override void OnAppearing()
        {
             base.OnAppearing();
             // An empty or null stored avatar falls back to the bundled default image path, so the
             // bound image never gets an empty source.
             Avatar = string.IsNullOrEmpty(Settings.AvatarSettings) ? "Images/Account/touxiang_default" : Settings.AvatarSettings;
            PhoneNumber = Settings.PhoneNumberSettings;
            // With an empty stored name, an empty field and an empty value compare equal and
            // nothing is raised. The getter still shows a placeholder on its own read.
            UserNameShow = Settings.UserNameSettings;
        }
         /// <summary>
         /// is distinguished as seller role or buyer role
         /// </summary>
        public IList<NavBottomViewModel> NavBottomSource
         {
             // A fresh list of three items is built on every read: home first, the role-dependent
             // tab second, and this account tab last. Only the last item is marked selected.
             get 
             {
                 var borderSource = new List<NavBottomViewModel>();
                 borderSource.Add(new NavBottomViewModel { Title = "首页", ImageSource = "Images/Home/home", NavPage = EnumPage.BuyerHomePage, IsSelected = false });
                 // Only an exact Seller role gets the service tab, and every other value gets the
                 // news tab. A role that is neither Buyer nor Seller therefore sees the seller
                 // grid from the constructor but the news tab here.
                 if (Settings.UserRoleSettings == (int)EnumUserRole.Seller)
                 {
                     //服务
                     borderSource.Add(new NavBottomViewModel { Title = MessageConstant.HOME_OTHER, ImageSource = "Images/Home/qita_bottom", NavPage = EnumPage.ServicePage, IsSelected = false });
                 }
                 else
                 {
                     //资讯
                     borderSource.Add(new NavBottomViewModel { Title = "资讯", ImageSource = "Images/Home/zixun", NavPage = EnumPage.CarNewsPage, IsSelected = false });
                 }
                 // IsSelected is true only on this item, so the account tab is the one shown as
                 // current.
                 borderSource.Add(new NavBottomViewModel { Title = "我的", ImageSource = "Images/Home/me_on", NavPage = EnumPage.MyAccountPage, IsSelected = true });
                 return borderSource;
             }
         }
    }
}
