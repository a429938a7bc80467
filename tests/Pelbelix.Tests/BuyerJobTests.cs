/*
 * Drives buyer tasks that follow choosing a car: ordering, purchase orders, favourites, receiving
 * addresses, customisation, seek-car and buyer services. Each test signs users up on TestServer,
 * starts App through HostSetup and then calls the app's own view-model commands through the
 * JobTests helpers Do, Current and Until. Publish must run before StartAsBuyer, because each
 * sign-up overwrites Settings.TokenSettings. The request helpers send that token as the session
 * header. Says reads the toasts and dial requests the host prints to the console. TapText reads
 * HostSetup.Screen's text rendering to find the number of a line to tap.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Pelbelix.Helpers;
using Pelbelix.Host;
using Pelbelix.Models;
using Pelbelix.Services.Concrete;
using Pelbelix.ViewModels;
using Pelbelix.Views;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using Xunit;

namespace Pelbelix.Tests
{
    // Area C, buyer jobs after choosing a car: the app started as the host starts it, signed in as a buyer,
    // driven through its own view models and pages against the server stand-in.
    public class BuyerJobTests : JobTests
    {
        // A new seller with a shop publishes cars (on sale or off the shelf); their ids and the seller's session.
        static async Task<(System.Collections.Generic.List<string> Ids, string Seller)> Publish(int count, string isSale)
        {
            // Appending a fresh phone number gives each call its own seller and shop. The sign-up
            // leaves that seller's session in Settings.TokenSettings, and the PublishCarSource
            // calls below run under it.
            await TestServer.SignUp(EnumUserRole.Seller, "买家测试车行" + TestServer.NewPhone());
            // Every car gets the same IsSaleId. "1" puts the cars on sale and "0" keeps them off
            // the shelf, as the favourites test relies on.
            for (int i = 0; i < count; i++)
                await new CarService().PublishCarSource(new CarSourceItem
                {
                    GoodsName = "订购测试" + i, SellerPrice = "60", IsSaleId = isSale, BrandId = "1", CarsCommonId = "11", CarResourceId = "4",
                    CarYearId = "2018", OcolorId = "1", IcolorId = "4", OilTypeId = "0", ResourceStateId = "1", GoodsPort = "天津港"
                });
            // The server assigns the ids, so they are read back from the seller's own shop list.
            // The token is captured here, before a later buyer sign-up replaces it, so a test can
            // switch back to the seller.
            return ((await new CarService().GetShopCars(0, 1, 30)).Value.Cars.Select(c => c.Id).ToList(), Settings.TokenSettings);
        }

        // A new buyer signs in and the app starts on the buyer home.
        static async Task<BuyerHomeViewModel> StartAsBuyer()
        {
            // This replaces any seller session, so cars must be published before this call.
            await TestServer.SignUp(EnumUserRole.Buyer);
            // App is constructed inside HostSetup.Run, like the host's own start. The page it
            // opens depends on the signed-in role, which is why a buyer home is expected next.
            HostSetup.Run(() => new App());
            return Current<BuyerHomeViewModel>();
        }

        // Checks that the app printed the text (a toast, a dialled number) after the action.
        static void Says(string text, Action action)
        {
            // The host writes toasts and dial requests to the console, so they are captured in a
            // StringWriter. The original writer is restored in finally, even when the action or
            // the wait throws.
            var was = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            // Until keeps polling because a toast may come from an asynchronous command. The
            // Assert afterwards reports the missing text if the wait ends without it.
            try { action(); Until(() => output.ToString().Contains(text)); }
            finally { Console.SetOut(was); }
            Assert.Contains(text, output.ToString());
        }

        // Types "tap N" for the first screen line showing the text, or for the tappable line it sits in.
        static void TapText(string text)
        {
            // Pages load their rows asynchronously, so this waits for the text before reading the
            // screen once.
            Until(() => HostSetup.Screen().Contains(text));
            var lines = HostSetup.Screen().Split('\n');
            var at = Array.FindIndex(lines, l => l.Contains(text));
            // The matched line may be a label inside a row, so this walks upward to the nearest
            // line the host marks as tappable or as an item.
            while (!lines[at].Contains(" tappable ") && !lines[at].Contains(" item "))
                at--;
            // The first space-separated token of a screen line is its number; for example, "12
            // tappable ..." becomes "tap 12".
            HostSetup.Execute("tap " + lines[at].Trim().Split(' ')[0]);
        }

        static MyAccountViewModel OpenMyAccount()
        {
            // ViewFactory pairs the view model with its page, and the page is pushed on the
            // current page's navigation stack, as from the account menu.
            HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PushAsync(ViewFactory.CreatePage<MyAccountViewModel, MyAccountPage>()));
            return Current<MyAccountViewModel>();
        }

        static void FillAddress(ReceiveGoodsAddressEditViewModel edit, string name)
        {
            // Name, phone and detail are set directly. Only the region needs the picker pages.
            edit.Address.UserName = name;
            edit.Address.UserPhone = "13900001111";
            edit.Address.AddressDetail = "南京路100号";
            // The region pickers list the server's sites and send the picked ones back.
            HostSetup.Run(() => ((ReceiveGoodsAddressEditPage)HostSetup.CurrentPage).OnProvinceCodeClick(null, EventArgs.Empty));
            // The pickers open one level after another: province, then city, then district. Each
            // tap loads the next list from the server.
            foreach (var site in new[] { "上海市", "市辖区", "黄浦区" })
                TapText(site);
            // FullLocation joins the three picked names with no separator, which is why the
            // expected text is one run.
            Assert.Equal("上海市市辖区黄浦区", Current<ReceiveGoodsAddressEditViewModel>().Address.FullLocation);
        }

        [Fact]
        public async Task OrderFromACarTakesAnAddressPayAndTransportAndOpensTheSuccessPage()
        {
            // One on-sale car, so the order page can load it and the server can mark it sold after
            // the order.
            var goodsId = (await Publish(1, "1")).Ids.Single();
            await StartAsBuyer();
            // The callback sets CarId on the view model before the page is shown, so the detail
            // loads for that car.
            HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PushAsync(ViewFactory.CreatePage<CarDetailInfoViewModel, CarDetailInfoPage>((v, p) => v.CarId = goodsId)));
            Do(Current<CarDetailInfoViewModel>().PushToConfirmOrderPageCommand);
            var order = Current<ConfirmOrderViewModel>();
            // The order details arrive asynchronously after the page opens.
            Until(() => order.OrderInfo != null);
            Assert.Equal(goodsId, order.OrderInfo.Id);
            // A new buyer has no saved address, so the order page offers the add button.
            Assert.True(order.IsShowAddButton);

            // An address added on the spot reaches the order page.
            Do(order.PushToAddAddressCommand);
            // The same edit page used from My account is reached here from the order page.
            FillAddress(Current<ReceiveGoodsAddressEditViewModel>(), "现场新增");
            Do(Current<ReceiveGoodsAddressEditViewModel>().SaveCommand);
            // Saving pops back to the order page with the new address already selected.
            Assert.Equal("现场新增", Current<ConfirmOrderViewModel>().SelectedAddress.UserName);
            // So does one picked from the list.
            Do(order.PushToAddressListCommand);
            var list = Current<ReceiveGoodsAddressListViewModel>();
            Until(() => list.AddressList != null);
            // The only address is the one saved above, so Single holds.
            Do(list.SelectedCommand, list.AddressList.Single());
            Assert.Equal(list.AddressList.Single().Id, Current<ConfirmOrderViewModel>().SelectedAddress.Id);

            // With an address but no pay type, submitting only prints this prompt and no order is
            // placed.
            Says("请选择支付方式", () => Do(order.SubmitOrderCommand));
            Do(order.PushToPayTypePage);
            var pay = Current<PayTypeViewModel>();
            // The first entry of each option list is enough; the test checks the flow, not a
            // particular choice.
            Do(pay.SelectedCommand, pay.PayTypeList.First());
            Do(order.PushToTransportTypePage);
            var transport = Current<TransportTypeViewModel>();
            Do(transport.SelectedCommand, transport.TransportTypeList.First());
            Do(order.SubmitOrderCommand);
            var success = Current<SubmitOrderSuccessViewModel>();

            // The order is on the server, waiting for the shop; the car is sold and can't be ordered again.
            var placed = (await new OrderService().GetMyOrderItemList((int)EnumPurchaseOrderStatus.全部, 1, 20)).Value.Single();
            // A new order starts in status 未受理, waiting for the shop to accept it, and its number
            // matches the success page.
            Assert.Equal((success.SubmitResult.OrderNo, "未受理"), (placed.OrderNo, placed.OrderStatus));
            // Going back from the success page lands on the same confirm-order page. A second
            // submit for the now-sold car reports 已售出.
            HostSetup.Execute("back");
            Says("已售出", () => Do(order.SubmitOrderCommand));
        }

        [Fact]
        public async Task PurchaseOrdersListByTabOpenTheDetailAndConfirmReceiptOfADeliveredOrder()
        {
            // The seller's token is kept so the test can act as the shop later.
            var (ids, seller) = await Publish(1, "1");
            var goodsId = ids.Single();
            await StartAsBuyer();
            var buyer = Settings.TokenSettings;
            // The order is placed through the service, not the UI, because this test is about the
            // order list.
            await new OrderService().SubmitConfirmOrder(new SubmitOrderItem { code = goodsId, isself = "1", payway = "1" });
            var orderId = (await new OrderService().GetMyOrderItemList((int)EnumPurchaseOrderStatus.全部, 1, 20)).Value.Single().OrderId;
            // The seller moves the order through accept, prepare and deliver in that order. Each
            // step needs the previous one, and all need the seller's session.
            Settings.TokenSettings = seller;
            foreach (var step in new Func<string, Task>[] { new OrderService().ProcessOrder, new OrderService().PrepareOrder, new OrderService().DeliverOrder })
                await step(orderId);
            // The buyer session is restored before any UI runs, since the pages read the current
            // token.
            Settings.TokenSettings = buyer;

            Do(OpenMyAccount().PushToMyPurchaseOrderPageCommand);
            var orders = Current<MyPurchaseOrderViewModel>();
            // A delivered order is no longer waiting to ship, so this tab is empty and NoItems is
            // set.
            Do(orders.OrderStatusSelectedCommand, EnumPurchaseOrderStatus.待发货);
            Until(() => !orders.IsBusy);
            Assert.Equal((0, true), (orders.ItemSource.Count, orders.NoItems));
            // Delivered orders appear under the awaiting-confirmation tab with status text 配送中.
            Do(orders.OrderStatusSelectedCommand, EnumPurchaseOrderStatus.待确认);
            Until(() => !orders.IsBusy);
            Assert.Equal(("配送中", false), (orders.ItemSource.Single().OrderStatus, orders.NoItems));

            // An order whose details could not load dials nothing.
            Assert.DoesNotContain("dial:", Offline(() =>
            {
                // While offline the detail never loads, so the telephone command has no number to
                // dial.
                Do(orders.SelectedCommand, orders.ItemSource.Single());
                Do(Current<MyOrderDetailViewModel>().TelephoneCommand);
            }));
            // Back to the order list, to open the detail again online.
            HostSetup.Execute("back");
            Do(orders.SelectedCommand, orders.ItemSource.Single());
            var detail = Current<MyOrderDetailViewModel>();
            // PaymentInfo carries the platform phone the telephone command dials, so it must be
            // loaded first.
            Until(() => detail.PaymentInfo != null);
            Assert.Equal("配送中", detail.OrderInfo.OrderStatus);
            Says("dial: " + detail.PaymentInfo.PelbelixTelephone, () => Do(detail.TelephoneCommand));
            HostSetup.Execute("back");

            // The pattern includes "tappable" so it matches the confirm-receipt button line
            // itself. After confirming, the app returns to My account.
            TapText("tappable \"确认收货");
            Current<MyAccountViewModel>();
            // The server confirms that receipt completed the order.
            Assert.Equal("已完成", (await new OrderService().GetOrderDetail(orderId)).Value.OrderInfo.OrderStatus);
        }

        [Fact]
        public async Task FavouritesOpenACarLoadTheNextPageAndDeleteTheSelectedOnes()
        {
            // Off the shelf, so they stay out of the other tests' lists.
            var ids = (await Publish(21, "0")).Ids;
            // The buyer signs up after publishing, so the favourites below are added under the
            // buyer's session.
            await StartAsBuyer();
            // 21 favourites, so the list needs more than one page.
            foreach (var id in ids)
                await new AccountService().AddFavorite(id);

            // With the list not loaded, edit and select-all have nothing to mark, and a failed refresh stops.
            var account = OpenMyAccount();
            // Offline, the list never loads. Edit mode and select-all must cope with no list, and
            // a failed refresh must clear IsRefresh.
            Offline(() =>
            {
                Do(account.PushToMyFavoritePageCommand);
                var offline = Current<MyFavoriteViewModel>();
                Do(offline.RightTapCommand);
                Do(offline.SelectAllCommand);
                Do(offline.RefreshCommand);
                Assert.False(offline.IsRefresh);
            });
            // Closes the offline favourites page so the next one opens with a fresh view model.
            HostSetup.Execute("back");

            Do(account.PushToMyFavoritePageCommand);
            // The host shows every row, as scrolling down does, and the last one of a full page loads the next.
            var favourites = Current<MyFavoriteViewModel>();
            // The list is null until the first load, hence the null check. Reaching 21 shows that
            // the later pages were fetched too.
            Until(() => favourites.MyFavoriteItemList?.Count == 21);
            Assert.Equal(21, favourites.MyFavoriteItemList.Count);

            var car = favourites.MyFavoriteItemList.First();
            // Outside edit mode, selecting a favourite opens its car.
            Do(favourites.SelectedCommand, car);
            Assert.Equal(car.Id, Current<CarDetailInfoViewModel>().CarId);
            HostSetup.Execute("back");

            // RightTapCommand turns on edit mode. There, selecting marks a row for deletion
            // instead of opening it.
            Do(favourites.RightTapCommand);
            Do(favourites.SelectedCommand, car);
            Do(favourites.DeleteCommand);
            // Deletion updates the list asynchronously, so this waits until the car is gone.
            Until(() => favourites.MyFavoriteItemList.All(f => f.Id != car.Id));
            Assert.Equal(20, favourites.MyFavoriteItemList.Count);
            // The server no longer lists the deleted favourite either.
            Assert.DoesNotContain((await new AccountService().GetMyFavoriteItemList(1, 30)).Value, f => f.Id == car.Id);
        }

        [Fact]
        public async Task AddressesAreAddedEditedAndDeletedWithOneDefault()
        {
            await StartAsBuyer();
            // Opened from My account, the address list acts as a manager and not as a picker.
            Do(OpenMyAccount().PushToReceiveGoodsAddressPageCommand);
            var list = Current<ReceiveGoodsAddressListViewModel>();
            foreach (var name in new[] { "第一个", "第二个" })
            {
                Do(list.AddNewAddressCommand);
                var edit = Current<ReceiveGoodsAddressEditViewModel>();
                // Saving an empty form stops at the name check.
                Says("姓名不能为空", () => Do(edit.SaveCommand));
                FillAddress(edit, name);
                // Both addresses are marked default, to show that only the latest one keeps the
                // flag.
                Do(edit.SetYesCommand);
                Do(edit.SaveCommand);
            }
            // The newer default replaces the older one.
            Until(() => list.AddressList?.Count == 2);
            // The list keeps creation order. The first address lost its default flag when the
            // second was saved as default.
            Assert.Equal(new[] { "0", "1" }, Current<ReceiveGoodsAddressListViewModel>().AddressList.Select(a => a.IsDefault));

            // Opened from My account, a tap on an address doesn't leave the list.
            Do(list.SelectedCommand, list.AddressList[0]);
            // The same list view model is still current, so no page was popped.
            Assert.Same(list, Current<ReceiveGoodsAddressListViewModel>());

            // The first "modify" link on screen belongs to the first address.
            TapText("modify");
            var change = Current<ReceiveGoodsAddressEditViewModel>();
            change.Address.AddressDetail = "人民路1号";
            Do(change.SetYesCommand);
            Do(change.SaveCommand);
            // Making the first address default clears the flag on the second. The wait covers the
            // list reload.
            Until(() => list.AddressList[1].IsDefault == "0");
            // WholeAddress is the region text followed directly by the detail.
            Assert.Equal(new[] { ("1", "上海市市辖区黄浦区人民路1号"), ("0", "上海市市辖区黄浦区南京路100号") },
                Current<ReceiveGoodsAddressListViewModel>().AddressList.Select(a => (a.IsDefault, a.WholeAddress)));

            // The first address is still first, so this deletes it and leaves 第二个.
            TapText("modify");
            Do(Current<ReceiveGoodsAddressEditViewModel>().DeleteCommand);
            Until(() => list.AddressList.Count == 1);
            Assert.Equal("第二个", Current<ReceiveGoodsAddressListViewModel>().AddressList.Single().UserName);
        }

        [Fact]
        public async Task CustomiseChecksTheSmsCodeSavesOnTheServerAndListsInMyCustomisations()
        {
            // The customise entry on the buyer home opens the find-car view model.
            Do((await StartAsBuyer()).PushToCustomizeCarCommand);
            var find = Current<FindCarViewModel>();
            Do(find.PushToExteriorColorPageCommand);
            var colours = Current<FindCarByColorViewModel>();
            // The colour list loads from the server after the page opens.
            Until(() => colours.ColorItemList.Count > 0);
            Do(colours.SelectedCommand, colours.ColorItemList.First(c => c.Name == "黑色"));
            // Picking a colour pops back and writes its name into the customisation.
            Assert.Equal("黑色", Current<FindCarViewModel>().CustomizeFactor.CustomizeCarByOutterColor);
            find.CustomizeFactor.CustomizeCarUserName = "定制人";
            find.CustomizeFactor.CustomizeCarPhoneNumber = "13900002222";
            // With name and phone filled but no code, submitting stops at the code check.
            Says(MessageConstant.TEXT_WARNING_VALIDATECODE, () => Do(find.SaveAndSubmitCommand));
            // SmsCode sends a code through the command and returns the code that was sent.
            var code = SmsCode(find.SendValidateCodeCommand);
            // Chooses whichever of two fixed codes differs from the real one, so the check must
            // fail.
            find.ValidateCode = "000000" == code ? "111111" : "000000";
            Says("验证码不正确", () => Do(find.SaveAndSubmitCommand));
            find.ValidateCode = code; // a typo leaves the code sent usable
            Do(find.SaveAndSubmitCommand);
            // The save is asynchronous, so the server is polled, blocking on Result, until one
            // customisation exists.
            Until(() => new AccountService().GetMyCustomizeitems(EnumCustomizeType.全部, 1, 20).Result.Value.Count == 1);

            // Leaves the customise page for the home page.
            HostSetup.Execute("back");
            Do(OpenMyAccount().PushToMyCustomizesPageCommand);
            var mine = Current<MyCustomizeViewModel>();
            Until(() => mine.MyCustomizeList != null);
            Assert.Equal("黑色", mine.MyCustomizeList.Single().outColorName);
            // A new customisation is still awaiting review, so the approved tab is empty and the
            // review tab holds it.
            Do(mine.CustomizeTypeSelectedCommand, EnumCustomizeType.已通过);
            Until(() => !mine.IsBusy);
            Assert.Empty(mine.MyCustomizeList);
            Do(mine.CustomizeTypeSelectedCommand, EnumCustomizeType.待审核);
            Until(() => !mine.IsBusy);
            Do(mine.SelectedCommand, mine.MyCustomizeList.Single());
            Assert.Equal("定制人", Current<CustomizeDetailViewModel>().CustomizeFactor.userName);
        }

        [Fact]
        public async Task SeekCarSavesOnTheServerReturnsHomeAndListsInMySeekCars()
        {
            // The seek-car entry on the buyer home.
            Do((await StartAsBuyer()).PushToSeekCarCommand);
            var seek = Current<SeekCarViewModel>();
            // Offline, the booking-time list fails to load, and the failure is shown as an error
            // toast.
            Assert.Contains("toast error", Offline(() => Do(seek.PushToBookTimesPageCommand)));
            // Closes the failed booking-time page so the next one opens online.
            HostSetup.Execute("back");
            Do(seek.PushToBookTimesPageCommand);
            var times = Current<SeekCarByBookTimeViewModel>();
            Until(() => times.BookTimesList.Count > 0);
            // Picking a booking time pops back and writes its name into SeekCarFactor.
            Do(times.SelectedCommand, times.BookTimesList.First(t => t.Name == "一个月内"));
            Assert.Equal("一个月内", Current<SeekCarViewModel>().SeekCarFactor.SeeKCarByBookTime);
            seek.SeekCarFactor.CustomizeCarUserName = "寻车人";
            seek.SeekCarFactor.CustomizeCarPhoneNumber = "13900003333";
            // No code has been entered yet, so the code check fails.
            Says("验证码不正确", () => Do(seek.SaveAndSubmitCommand));
            seek.ValidateCode = SmsCode(seek.SendValidateCodeCommand);
            Says("寻车信息提交成功", () => Do(seek.SaveAndSubmitCommand));
            // A successful submit returns to the buyer home.
            Current<BuyerHomeViewModel>();

            Do(OpenMyAccount().PushToMySeekCarListCommand);
            var mine = Current<MySeekCarListViewModel>();
            Until(() => mine.MySeekCarList != null);
            Assert.Equal("一个月内", mine.MySeekCarList.Single().bookTime);
            // Tapping the row by the contact's name opens that seek-car entry's detail.
            TapText("寻车人");
            Assert.Equal("寻车人", Current<SeekCarDetailViewModel>().SeekCarFactor.userName);
        }

        [Fact]
        public async Task BuyerServicesListTheCompaniesOfAKindAndOpenOne()
        {
            // The transport button opens the service list for that kind, titled 物流运输.
            Do((await StartAsBuyer()).TransportServiceCommand);
            var services = Current<BuyerServiceViewModel>();
            Until(() => services.ServiceSource != null);
            Assert.Equal("物流运输", services.Title);
            // The server lists one transport company.
            var company = services.ServiceSource.Single();
            Do(services.SelectedCommand, company);
            var detail = Current<ServiceCompanyDetailViewModel>();
            Until(() => detail.Content != null);
            // The detail page takes its title from the company picked.
            Assert.Equal(company.Title, detail.Title);
            Assert.Contains("全国门到门运输", detail.Content);
        }
    }
}
