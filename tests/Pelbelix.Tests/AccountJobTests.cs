/*
 * Drives the account side of the app end to end: each test starts the app through HostSetup, fires
 * view model commands and taps on the live pages, then checks the page stack, the values kept in
 * Settings and what the server itself answers. The helpers at the top start the app, find tappable
 * views, answer prompts and call the server directly over HTTP to set data up or read it back.
 * Settings and HostSetup are static and shared, so a test first signs a fresh user up through
 * TestServer or calls Settings.ResetSettings, and only then starts the app.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.Host;
using Pelbelix.Models;
using Pelbelix.Services.Concrete;
using Pelbelix.ViewModels;
using Pelbelix.Views;
using Xamarin.Forms;
using Xunit;

namespace Pelbelix.Tests
{
    // Area A, account and common jobs: the app started as the host starts it, driven through its own view
    // models and pages against the server stand-in.
    public class AccountJobTests : JobTests
    {
        // Starts the app the way the phone does, for the user stored in Settings (none: the landing page).
        static T Start<T>() where T : class
        {
            // A new App picks its first page from what Settings holds at this moment, so any
            // sign-up or reset has to happen before this call; Current<T> then hands back the view
            // model of type T the app landed on.
            HostSetup.Run(() => new App());
            return Current<T>();
        }

        /// <summary>
        /// Tests compare this count with 1 to show that a sign-in, a logout or an expired session
        /// replaced the whole stack rather than pushing one more page onto it.
        /// </summary>
        static IReadOnlyList<Page> Stack => HostSetup.CurrentPage.Navigation.NavigationStack;

        static void Tap(View view)
        {
            // Single() requires exactly one TapGestureRecognizer on the view; SendTapped fires it
            // as a real tap would, inside HostSetup.Run.
            HostSetup.Run(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(view));
        }

        static void TapLabel(string text)
        {
            // Only labels that carry a gesture recognizer are matched, so a plain label with the
            // same text does not collide with the tappable one; zero or two matches make Single
            // throw.
            Tap(All(HostSetup.CurrentPage).OfType<Label>().Single(label => label.Text == text && label.GestureRecognizers.Count > 0));
        }

        static void Answer(string answer)
        {
            // Settle lets the work started by the answer finish before the test looks at the
            // screen or at HostSetup.Prompt again.
            HostSetup.Answer(answer);
            HostSetup.Settle();
        }

        static async Task<bool> CanLogIn(string phone, string password)
        {
            // Goes through the app's own AccountService; a null Message marks success, so this is
            // true only for a password the server accepts right now.
            return (await new AccountService().Login(new WxLoginModel { userPhone = phone, password = password })).Message == null;
        }

        // Sets data up on the server directly, as the given user.
        static async Task<string> Post(string path, string token, object body)
        {
            using (var client = new HttpClient())
            {
                // The body object goes out as JSON, built with JObject.FromObject, and is posted
                // to the path under TestServer.Api.
                var request = new HttpRequestMessage(HttpMethod.Post, TestServer.Api + path) { Content = new StringContent(JObject.FromObject(body).ToString(), Encoding.UTF8, "application/json") };
                // The token header makes the server act as the user that token belongs to.
                request.Headers.Add("token", token);
                // The raw response text comes back whatever the status, and callers search it, for
                // example for the not-logged-in code after a logout.
                return await (await client.SendAsync(request)).Content.ReadAsStringAsync();
            }
        }

        // Signs a new buyer in and opens the account hub from the buyer home's bottom bar.
        static async Task<(User User, MyAccountViewModel Hub)> OpenHubAsBuyer()
        {
            // Signing up leaves this buyer as the user Start reads from Settings, so the app opens
            // on the buyer home already signed in.
            var user = await TestServer.SignUp(EnumUserRole.Buyer);
            Start<BuyerHomeViewModel>();
            // The account hub is the last child of the Grid inside the bottom bar; the casts
            // require the bar's Content to be a Grid.
            Tap((View)((Grid)All(HostSetup.CurrentPage).OfType<NavBottomView>().Single().Content).Children.Last());
            return (user, Current<MyAccountViewModel>());
        }

        [Fact]
        public void LandingStoresTheRoleAndOpensBuyerHomeOrLoginAndDialsTheCompanyPhone()
        {
            var landing = Start<LandingViewModel>();
            // The landing page's phone command writes a dial line to the output, which the
            // assertion searches.
            Assert.Contains("dial: 400-000-0000", Output(() => Do(landing.TelephoneCommand)));
            Do(landing.BuyingClickCommand);
            Current<BuyerHomeViewModel>();
            // Choosing to buy stores role 0 and leaves the buyer home as the only page on the
            // stack.
            Assert.Equal((0, 1), (Settings.UserRoleSettings, Stack.Count));

            // Start builds the app afresh; choosing to sell stores role 1 and opens the login page
            // instead of a home page.
            Do(Start<LandingViewModel>().SellingClickCommand);
            var login = Current<LoginViewModel>();
            Assert.Equal(1, Settings.UserRoleSettings);
            // The login page dials a different number from the one the landing page dials.
            Assert.Contains("dial: 400-555-0100", Output(() => Do(login.TelephoneCommand)));
        }

        [Fact]
        public async Task RegisterSignsInABuyerAndASellerWithShopPhotoAndRegion()
        {
            Do(Start<LandingViewModel>().SellingClickCommand);
            TapLabel(MessageConstant.TEXT_NAV_REGISTER);
            var register = Current<RegisterViewModel>();
            Do(register.PushToRegisterProtocolPage);
            // The protocol page shows the fixed text from MessageConstant as its HTML; popping it
            // returns to the same register view model.
            Assert.Equal(MessageConstant.PRPTOCAL_CONTENT, Current<RegisterProtocolViewModel>().WebContent.Html);
            HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PopAsync());

            Do(register.ShowBuyerRegisterPageCommand);
            var buyerPhone = TestServer.NewPhone();
            register.PhoneNumber = buyerPhone;
            // The value is a wrong code on purpose: if the texted code is "000000" it uses
            // "111111", otherwise "000000", so it can never match what was sent.
            var code = SmsCode(register.SendValidateCodeCommand);
            (register.ValidateCode, register.Account, register.Password, register.ConfirmPassword) = (code == "000000" ? "111111" : "000000", "买家", "pw1234", "pw1234");
            Assert.Contains("验证码不正确", Output(() => Do(register.RegisterCommand)));
            register.ValidateCode = await TestServer.SmsCode(buyerPhone, "1"); // the wrong code used up the one sent
            Do(register.RegisterCommand);
            Current<BuyerHomeViewModel>();
            Assert.Equal((buyerPhone, 0), (Settings.PhoneNumberSettings, Settings.UserRoleSettings));
            Assert.NotEmpty(Settings.TokenSettings);
            // The new account is live on the server, not only in local Settings.
            Assert.True(await CanLogIn(buyerPhone, "pw1234"));

            // With Settings cleared, the next Start lands on the landing page again instead of the
            // buyer home.
            Settings.ResetSettings();
            Do(Start<LandingViewModel>().SellingClickCommand);
            TapLabel(MessageConstant.TEXT_NAV_REGISTER);
            register = Current<RegisterViewModel>();
            // After the selling choice the register page opens on the seller form, so no switch
            // command is needed.
            Assert.True(register.IsShowSellerRegisterPage);
            register.PhoneNumber = TestServer.NewPhone();
            (register.ValidateCode, register.Account, register.Password, register.ConfirmPassword) = (SmsCode(register.SendValidateCodeCommand) == "000000" ? "111111" : "000000", "卖家", "pw1234", "pw1234");
            (register.ShopName, register.ShopPhone, register.CompanyName) = ("注册测试车行" + register.PhoneNumber, "022-1234", "注册测试公司");
            (register.UnifiedCode, register.LegalPersonName, register.CompanyAddress) = ("91120000MA05A1B2C3", "张三", "保税区1号");
            // The pick button pushes the province list; each choice below then pushes the next,
            // narrower list.
            HostSetup.Run(() => All(HostSetup.CurrentPage).OfType<Button>().Single(b => b.Text == "选择").SendClicked());
            foreach (var (name, picker) in new[] { ("天津市", typeof(RegisterSelectProvinceViewModel)), ("市辖区", typeof(RegisterSelectCityViewModel)), ("滨海新区", typeof(RegisterSelectDistrictViewModel)) })
            {
                // Each list page loads its items asynchronously, so the loop waits until the
                // expected picker is on top and its list has items before clicking.
                Until(() => HostSetup.CurrentPage.BindingContext.GetType() == picker && All(HostSetup.CurrentPage).OfType<BindableListView>().Single().ItemsSource != null);
                var list = All(HostSetup.CurrentPage).OfType<BindableListView>().Single();
                Do(list.ItemClickCommand, list.ItemsSource.Cast<SiteItem>().Single(site => site.areaName == name));
            }
            // The three chosen names come back to the register page joined by single spaces.
            Assert.Equal("天津市 市辖区 滨海新区", Current<RegisterViewModel>().CompanyLocation);

            Assert.Contains("验证码不正确", Output(() => PickPhoto(register.RegisterCommand))); // no photo yet: 注册 asks for one, uploads it, then registers
            // The picked photo was uploaded during that failed attempt, and its URL was kept on
            // the view model.
            Assert.StartsWith("http", register.ShopImageUrl);
            register.ValidateCode = await TestServer.SmsCode(register.PhoneNumber, "1");
            Do(register.RegisterCommand);
            Assert.Null(HostSetup.Prompt); // the photo already uploaded stands, the gallery stays shut
            Current<SellerHomeViewModel>();
            Assert.Equal(1, Settings.UserRoleSettings);
            var shop = (await new AccountService().GetMyCarShop()).Value;
            // The server stored the shop with the three area ids the region pickers sent.
            Assert.Equal((register.ShopName, "120000", "120100", "120116"), (shop.ShopName, shop.AreaId1, shop.AreaId2, shop.AreaId3));
        }

        [Fact]
        public void RegisterValidationToastsStopTheSignUp()
        {
            Do(Start<LandingViewModel>().SellingClickCommand);
            TapLabel(MessageConstant.TEXT_NAV_REGISTER);
            var register = Current<RegisterViewModel>();
            // With every field empty, the phone number is the first field checked.
            Assert.Contains(MessageConstant.TOAST_WARN_PHONENUMBER_NULL, Output(() => Do(register.RegisterCommand)));
            register.PhoneNumber = "1380000";
            // A number that is too short is refused before any code is sent.
            Assert.Contains(MessageConstant.TOAST_WARN_PHONENUMBER_WRONG_LEN, Output(() => Do(register.SendValidateCodeCommand)));
            register.PhoneNumber = TestServer.NewPhone();
            Assert.Contains(MessageConstant.TOAST_WARN_VALIDATECODE_NULL, Output(() => Do(register.RegisterCommand)));
            (register.ValidateCode, register.Account, register.Password, register.ConfirmPassword) = (SmsCode(register.SendValidateCodeCommand), "卖家", "pw1", "pw2");
            // The password and its confirmation are compared before the shop fields are checked.
            Assert.Contains(MessageConstant.TOAST_WARN_COMFIRMPASSWORD_INCORRECT, Output(() => Do(register.RegisterCommand)));
            (register.Password, register.ConfirmPassword, register.ShopName, register.ShopPhone, register.CompanyName, register.UnifiedCode) =
                ("pw1", "pw1", "店", "1", "公司", "123");
            // An unified code of three characters fails the length check, while the
            // eighteen-character code in the seller sign-up passes it.
            Assert.Contains(MessageConstant.TOAST_WARN_UNIFIEDCODE_LEN_ERROR, Output(() => Do(register.RegisterCommand)));
            // None of the refused attempts navigated away from the register page.
            Current<RegisterViewModel>();
        }

        [Fact]
        public async Task LoginToastsEmptyFieldsAndAWrongPasswordThenSignsInAndOpensTheRoleHome()
        {
            Do(Start<LandingViewModel>().SellingClickCommand);
            var login = Current<LoginViewModel>();
            Assert.Contains(MessageConstant.TOAST_WARN_PHONENUMBER_NULL, Output(() => Do(login.LoginCommand)));
            login.PhoneNumber = TestServer.SellerPhone;
            Assert.Contains(MessageConstant.TOAST_WARN_PASSWORD_NULL, Output(() => Do(login.LoginCommand)));
            login.Password = "wrong";
            // A wrong password gives an error toast and leaves the login page open.
            Assert.Contains("toast error", Output(() => Do(login.LoginCommand)));
            Current<LoginViewModel>();

            login.Password = TestServer.SellerPassword;
            Do(login.LoginCommand);
            Current<SellerHomeViewModel>();
            // Signing in replaces the stack, so the seller home is the only page.
            Assert.Equal(1, Stack.Count);
            Assert.Equal(("1", 1, "王经理"), (Settings.UserIdSettings, Settings.UserRoleSettings, Settings.UserNameSettings));
            // The stored token now works for the seller's own shop request.
            Assert.Null((await new AccountService().GetMyCarShop()).Message);
        }

        [Fact]
        public async Task ResetPasswordWithAnSmsCodeThenLogInWithTheNewOne()
        {
            var user = await TestServer.SignUp(EnumUserRole.Buyer);
            // SignUp left this user in Settings; clearing them makes Start land on the landing
            // page, as for a user who forgot the password.
            Settings.ResetSettings();
            Do(Start<LandingViewModel>().SellingClickCommand);
            Do(Current<LoginViewModel>().ForgetPasswordCommand);
            var reset = Current<ResetPwdViewModel>();
            // Only the code the server texted resets the password.
            Assert.Equal("验证码不正确", (await new AccountService().ResetPassword(new ResetPwdItem { phoneNumber = user.PhoneNumber, newPassword = "x1", newRePassword = "x1", validateCode = "123456" })).Message);
            reset.PhoneNumber = user.PhoneNumber;
            (reset.ValidateCode, reset.Password, reset.ConfirmPassword) = ("123456", "reset99", "reset99");
            // With the server out of reach the reset shows an error toast, and IsBusy goes back to
            // false, so the command can run again.
            Assert.Contains("toast error", Offline(() => Do(reset.ResetPasswordCommand)));
            Assert.False(reset.IsBusy);
            reset.ValidateCode = SmsCode(reset.SendValidateCodeCommand);
            // A good code resets the password and returns the app to the landing page, where the
            // next step picks it up.
            Do(reset.ResetPasswordCommand);

            Do(Current<LandingViewModel>().SellingClickCommand);
            var login = Current<LoginViewModel>();
            (login.PhoneNumber, login.Password) = (user.PhoneNumber, "reset99");
            Do(login.LoginCommand);
            Current<BuyerHomeViewModel>();
            // Logging in with the new password signs in the same user that was reset.
            Assert.Equal(user.UserId, Settings.UserIdSettings);
        }

        [Fact]
        public async Task ChangePasswordFromAccountAndSafetyRetiresTheOldOne()
        {
            var (user, hub) = await OpenHubAsBuyer();
            Do(hub.PushToAccountAndSafePageCommand);
            Do(Current<AccountAndSafeViewModel>().PushToChangePasswordCommmand);
            var change = Current<ChangePasswordViewModel>();
            (change.OldPassword, change.NewPassword, change.ConfirmNewPassword) = ("pass123", "changed1", "changed1");
            Do(change.ChangePasswordCommand);
            // A successful change pops back to the account and safety page.
            Current<AccountAndSafeViewModel>();
            Assert.False(await CanLogIn(user.PhoneNumber, "pass123"));
            Assert.True(await CanLogIn(user.PhoneNumber, "changed1"));
        }

        [Fact]
        public async Task AccountDetailsEditedAndSavedReachTheServerAndSettings()
        {
            var (user, hub) = await OpenHubAsBuyer();
            Do(hub.JumpToAccountDetailPageCommand);
            var detail = Current<AccountDetaiViewModel>();
            // Each edit opens the shared text input page, and TappedCommand writes the text back
            // to the detail page and returns to it.
            foreach (var (open, text) in new[] { (detail.PushToAlterUserNamePageCommand, "新名字"), (detail.PushToAlterQQNumPageCommand, "778899"), (detail.PushToAlterEmailPageCommand, "a@b.cn") })
            {
                Do(open);
                var input = Current<AlterTextInputViewModel>();
                input.Text = text;
                Do(input.TappedCommand);
            }
            Do(detail.PushToAlterSexPageCommand);
            // The predicate waits until the sex choices have loaded before one is picked.
            var sex = Current<AlterSexViewModel>(model => model.SexList != null);
            // The second entry is chosen; the later checks expect it as the stored sex.
            Do(sex.SelectedCommand, sex.SexList[1]);
            PickPhoto(detail.SelectPictureCommand);

            TapLabel(MessageConstant.TEXT_NAV_RIGHT_SAVE);
            // Saving first asks for confirmation; the "yes" answer sends the details, and the
            // success prompt that follows is dismissed with "no".
            Answer("yes");
            Assert.Contains(MessageConstant.MESSAGE_DIALOG_CONFIRM_SAVE_SUCCESSFULLY, HostSetup.Prompt);
            Answer("no");
            Assert.Equal(("新名字", "女", "778899", "a@b.cn"), (Settings.UserNameSettings, Settings.SexSettings, Settings.QQNumberSettings, Settings.EmailSettings));
            var saved = (await new AccountService().Login(new WxLoginModel { userPhone = user.PhoneNumber, password = "pass123" })).Value;
            // The server holds the same values, and the same avatar URL that Settings kept after
            // the upload.
            Assert.Equal(("新名字", "女", "778899", "a@b.cn", Settings.AvatarSettings), (saved.UserName, saved.Sex, saved.QQNumber, saved.Email, saved.Avatar));
            Assert.StartsWith("http", saved.Avatar);
        }

        [Fact]
        public async Task HubSendsSignedOutUsersToLoginThenShowsTheProfileAndOpensEachEntry()
        {
            Do(Start<LandingViewModel>().BuyingClickCommand);
            Current<BuyerHomeViewModel>();
            Tap((View)((Grid)All(HostSetup.CurrentPage).OfType<NavBottomView>().Single().Content).Children.Last());
            var hub = Current<MyAccountViewModel>();
            // Signed out, the hub shows the placeholder name and the buyer grid, not the seller
            // grid.
            Assert.Equal((MessageConstant.TEXT_IF_TOKEN_NULL, true, false), (hub.UserNameShow, hub.ShowBuyerGrid, hub.ShowSellerGrid));
            // Each of these entries needs a token, so each one opens the login page instead;
            // popping it returns to the hub.
            foreach (var gated in new[] { hub.PushToAccountAndSafePageCommand, hub.PushToHelpAndFeedbackPageCommand, hub.PushToReceiveGoodsAddressPageCommand, hub.JumpToAccountDetailPageCommand })
            {
                Do(gated);
                Current<LoginViewModel>();
                HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PopAsync());
            }

            var user = await TestServer.SignUp(EnumUserRole.Buyer);
            // SignUp stored a token; clearing it makes the next gated entry ask for a login again.
            Settings.TokenSettings = string.Empty;
            Do(hub.PushToAccountAndSafePageCommand);
            var login = Current<LoginViewModel>();
            (login.PhoneNumber, login.Password) = (user.PhoneNumber, "pass123");
            Do(login.LoginCommand);
            // Logging in from a gated entry returns to the same hub instance rather than a new
            // one.
            Assert.Same(hub, Current<MyAccountViewModel>());
            Assert.Equal(user.PhoneNumber, hub.PhoneNumber);

            var entries = new (ICommand, Type)[]
            {
                (hub.PushToMyPurchaseOrderPageCommand, typeof(MyPurchaseOrderViewModel)), (hub.PushToMyFavoritePageCommand, typeof(MyFavoriteViewModel)),
                (hub.PushToReceiveGoodsAddressPageCommand, typeof(ReceiveGoodsAddressListViewModel)), (hub.PushToMyCustomizesPageCommand, typeof(MyCustomizeViewModel)),
                (hub.PushToMySeekCarListCommand, typeof(MySeekCarListViewModel)), (hub.PushToAccountAndSafePageCommand, typeof(AccountAndSafeViewModel)),
                (hub.PushToHelpAndFeedbackPageCommand, typeof(HelpAndFeedBackViewModel)), (hub.JumpToAccountDetailPageCommand, typeof(AccountDetaiViewModel)),
                (hub.PushToSettingPageCommand, typeof(SettingViewModel)), (hub.PushToMessageListPageCommand, typeof(MessageListViewModel))
            };
            foreach (var (command, viewModel) in entries)
            {
                Do(command);
                // Settle lets each page finish its own loading before its binding context is
                // checked.
                HostSetup.Settle();
                Assert.IsType(viewModel, HostSetup.CurrentPage.BindingContext);
                HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PopAsync());
            }

            // A list that can't load says so.
            foreach (var list in new[] { hub.PushToMyFavoritePageCommand, hub.PushToReceiveGoodsAddressPageCommand, hub.PushToMyCustomizesPageCommand,
                hub.PushToMySeekCarListCommand, hub.PushToMessageListPageCommand })
            {
                // Each list page is still pushed when its load fails, so after the error toast it
                // is popped to get back to the hub.
                Assert.Contains("toast error", Offline(() => Do(list)));
                HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PopAsync());
            }
        }

        [Fact]
        public async Task SettingsShowsTheVersionClearsTheCacheAndLogsOutToTheLandingPage()
        {
            var (user, hub) = await OpenHubAsBuyer();
            var token = Settings.TokenSettings;
            Do(hub.PushToSettingPageCommand);
            var setting = Current<SettingViewModel>();
            // The version shown is the host's app version with a "V " prefix.
            Assert.Equal("V " + new HostAppVersion().GetVersion(), setting.Version);
            Assert.Contains(MessageConstant.TOAST_SUCCESS_CLEAR_CACHE, Output(() => Do(setting.ClearCacheCommand)));
            Do(setting.ExitCommand);
            Current<LandingViewModel>();
            // Logging out replaces the stack with the landing page alone and clears the user id
            // and the token.
            Assert.Equal(1, Stack.Count);
            Assert.Equal(("", ""), (Settings.UserIdSettings, Settings.TokenSettings));
            // The token from before the logout is now rejected by the server, which answers with
            // the not-logged-in code.
            Assert.Contains(MessageConstant.Not_LOGGEDIN_ERROR_CODE, await Post("messages/queryMessageList", token, new { }));
        }

        [Fact]
        public async Task AnExpiredSessionClearsTheTokenAndReturnsToTheLandingPage()
        {
            var (user, hub) = await OpenHubAsBuyer();
            // Resetting the password on the server, even to the same value, ends the hub's
            // session, so the next signed-in request fails.
            await new AccountService().ResetPassword(new ResetPwdItem { phoneNumber = user.PhoneNumber, newPassword = "pass123", newRePassword = "pass123", validateCode = await TestServer.SmsCode(user.PhoneNumber, "2") });
            Do(hub.PushToMessageListPageCommand);
            Current<LandingViewModel>();
            Assert.Equal(1, Stack.Count);
            // The failed request clears the token and sends the app back to the landing page as
            // the only page.
            Assert.Empty(Settings.TokenSettings);
        }

        [Fact]
        public async Task CarNewsPagesThroughTheServersNewsAndTabsSwitchPages()
        {
            await TestServer.SignUp(EnumUserRole.Buyer);
            Start<BuyerHomeViewModel>();
            // The news tab is the second child of the bottom bar's Grid.
            Tap((View)((Grid)All(HostSetup.CurrentPage).OfType<NavBottomView>().Single().Content).Children[1]);
            var news = Current<CarNewsViewModel>();
            Until(() => news.NewsSource.Count > 0);
            var server = (await new NewsService().GetNewsList(1, 10)).Value;
            // The first page the app shows matches the server's first page of ten.
            Assert.Equal(server.Select(item => item.Title), news.NewsSource.Select(item => item.Title));
            var page = news.PageNumber;
            Do(news.ItemAppearingCommand, news.NewsSource.Last());
            // Reaching the last item asks for the next page: PageNumber goes up by one, while the
            // list keeps the same count as the server's first page, so the later page added no
            // items.
            Assert.Equal((page + 1, server.Count), (news.PageNumber, news.NewsSource.Count));
            Do(news.SelectedCommand, news.NewsSource[1]);
            Assert.Same(news.NewsSource[1], Current<CarNewsDetailViewModel>().SelectedNews);
            HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PopAsync());

            Tap((View)((Grid)All(HostSetup.CurrentPage).OfType<NavBottomView>().Single().Content).Children[2]);
            Current<MyAccountViewModel>();
            // After the switch from news to the hub, the stack holds two pages, not three.
            Assert.Equal(2, Stack.Count);
            Tap((View)((Grid)All(HostSetup.CurrentPage).OfType<NavBottomView>().Single().Content).Children[0]);
            Current<BuyerHomeViewModel>();
        }

        [Fact]
        public async Task MessagesListTheUsersMessagesAndATapMarksOneRead()
        {
            var seller = await TestServer.SignUp(EnumUserRole.Seller, "消息测试车行" + TestServer.NewPhone());
            var name = "消息测试车" + seller.PhoneNumber;
            foreach (var i in new[] { 1, 2 })
                await Post("goods/saveCarInformation", seller.Token, new { goodsName = name + i, brandId = "1", sellerPrice = "10" });
            foreach (var car in (await new FindCarService().GetCarListByKeyword(new FindCarFactor { FindCarByKeyword = name }, 1, 20)).Value)
            {
                var buyer = await TestServer.SignUp(EnumUserRole.Buyer);
                // An order from a new buyer for each car gives the seller one unread message per
                // car.
                await Post("orders/subOrders", buyer.Token, new { goodsId = car.Id, isself = "1", payway = "1" });
            }
            // Signing in makes the seller the user Start reads, so the app opens on the seller
            // home.
            await TestServer.SignIn(seller.PhoneNumber, "pass123");
            Start<SellerHomeViewModel>();
            Tap((View)((Grid)All(HostSetup.CurrentPage).OfType<NavBottomView>().Single().Content).Children.Last());
            Do(Current<MyAccountViewModel>().PushToMessageListPageCommand);
            var messages = Current<MessageListViewModel>();
            Until(() => messages.MessageList != null);
            Assert.Equal(2, messages.MessageList.Count(m => m.MsgIsReaded == 0));
            var first = messages.MessageList[0];
            Do(messages.SelectedCommand, first);
            // Tapping a message marks it read, and the list then shows it last.
            Assert.Equal((1, first), (first.MsgIsReaded, messages.MessageList.Last()));
            // The server also counts exactly one read message for the seller.
            Assert.Equal(1, (await new MessageService().GetMessages(1, 20)).Value.Count(m => m.MsgIsReaded == 1));
        }

        [Fact]
        public async Task FeedbackReachesTheServerAndAboutUsShowsTheServersArticle()
        {
            var (user, hub) = await OpenHubAsBuyer();
            Do(hub.PushToHelpAndFeedbackPageCommand);
            var help = Current<HelpAndFeedBackViewModel>();
            help.AccountFeedback = "希望增加更多车源";
            // Sending feedback shows a thank-you message and returns to the hub.
            Assert.Contains("感谢您的反馈", Output(() => Do(help.SendFeedbackCommand)));
            Current<MyAccountViewModel>();

            Do(hub.PushToSettingPageCommand);
            Do(Current<SettingViewModel>().PushToAboutUs);
            var about = Current<AboutViewModel>();
            // The about page fetches its article asynchronously, so the test waits until
            // WebContent is set before comparing it with the server's copy.
            Until(() => about.WebContent != null);
            Assert.Equal((await new AccountService().GetAboutUsContent()).Value.Content, about.WebContent);
        }
    }
}
