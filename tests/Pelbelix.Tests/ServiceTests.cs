/*
 * Checks the app's service classes one by one against the test server, with no pages involved. The
 * constructor starts the server and clears settings, and Dispose clears them again. Each test
 * therefore begins signed out, and only a SignUp or SignIn inside it sets the token that services
 * send. The order test walks one order through every state, switching between seller and buyer to
 * show which side may make each move.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.Services.Concrete;
using Xunit;

namespace Pelbelix.Tests
{
    // One test for each service class, through the app's own service code against the server stand-in,
    // then the rules the jobs rest on.
    public class ServiceTests : IDisposable
    {
        public ServiceTests()
        {
            // Reading Api starts the server and points the app's base URL at it before any service
            // is built.
            _ = TestServer.Api;
            // Drops any session an earlier test stored.
            Settings.ResetSettings();
        }

        // The job tests after these start with no one signed in.
        public void Dispose()
        {
            Settings.ResetSettings();
        }

        [Fact]
        public async Task AccountServiceRegistersLogsInAndRefusesAWrongPassword()
        {
            var user = await TestServer.SignUp(EnumUserRole.Buyer);
            var account = new AccountService();
            // SignUp already stored a session. Logging in again with the sign-up password checks
            // the login path itself.
            var login = await account.Login(new WxLoginModel { userPhone = user.PhoneNumber, password = "pass123" });
            Assert.Null(login.Message);
            Assert.False(string.IsNullOrEmpty(login.Value.Token));

            var wrong = await account.Login(new WxLoginModel { userPhone = user.PhoneNumber, password = "nope" });
            // A wrong password is answered with a message rather than an exception.
            Assert.NotNull(wrong.Message);
        }

        [Fact]
        public async Task ProtectedCallWithoutTokenAnswersNotLoggedIn()
        {
            // Nobody is signed in after the constructor's reset, so the protected list answers
            // with the not-logged-in error code.
            var response = await new OrderService().GetMyOrderItemList((int)EnumPurchaseOrderStatus.全部, 1, 20);
            Assert.Equal(MessageConstant.Not_LOGGEDIN_ERROR_CODE, response.ErrorCode);
        }

        [Fact]
        public async Task CarServiceListsHotCarsAndReadsACar()
        {
            var cars = new CarService();
            var hot = await cars.GetHotCarList();
            Assert.NotEmpty(hot.Value);
            var car = await cars.GetCarSourceById("1");
            // A null Message together with a Value marks a successful read.
            Assert.Null(car.Message);
            Assert.NotNull(car.Value);
        }

        [Fact]
        public async Task CompanyServiceListsCompaniesOfAKindAndOpensOne()
        {
            var companies = new CompanyService();
            var list = await companies.GetBuyerServiceCompany(EnumBuyerService.物流运输, 1, 20);
            Assert.NotEmpty(list.Value);
            // The detail opened by the first listed id must carry the same title as the list row.
            var detail = await companies.GetServiceDetailById(list.Value[0].Id);
            Assert.Equal(list.Value[0].Title, detail.Value.Title);
        }

        [Fact]
        public async Task FindCarServiceAppliesKeywordAndPaging()
        {
            var find = new FindCarService();
            Assert.NotEmpty((await find.GetCarBrandList()).Value);
            var all = await find.GetCarListByKeyword(new FindCarFactor(), 1, 20);
            // At least two cars are needed for the paging check that follows.
            Assert.True(all.Value.Count > 1);
            var firstPage = await find.GetCarListByKeyword(new FindCarFactor(), 1, 1);
            var secondPage = await find.GetCarListByKeyword(new FindCarFactor(), 2, 1);
            Assert.Single(firstPage.Value);
            // With page size 1, pages 1 and 2 hold different cars, which shows the page number is
            // applied.
            Assert.NotEqual(firstPage.Value[0].Id, secondPage.Value[0].Id);
            var title = all.Value[0].Title;
            var byKeyword = await find.GetCarListByKeyword(new FindCarFactor { FindCarByKeyword = title }, 1, 20);
            // Every result must contain the keyword, here the first car's full title.
            Assert.All(byKeyword.Value, car => Assert.Contains(title, car.Title));
            var none = await find.GetCarListByKeyword(new FindCarFactor { FindCarByKeyword = "不存在的车" }, 1, 20);
            Assert.Empty(none.Value);
        }

        [Fact]
        public async Task NewsServiceListsNewsAndHomeImages()
        {
            var news = new NewsService();
            Assert.NotEmpty((await news.GetNewsList(1, 10)).Value);
            Assert.NotEmpty((await news.GetHomeSlidingImages()).Value);
        }

        [Fact]
        public async Task OrderMovesOneStateAtATimeAndMessagesTheBuyer()
        {
            var seller = await TestServer.SignUp(EnumUserRole.Seller, "测试车行");
            // The seller's phone goes into the goods name so that it works as a keyword matching
            // only this car.
            Assert.Null((await new CarService().PublishCarSource(new CarSourceItem { GoodsName = "测试车 " + seller.PhoneNumber, BrandId = "1", SellerPrice = "30" })).Message);
            var goodsId = (await new FindCarService().GetCarListByKeyword(new FindCarFactor { FindCarByKeyword = seller.PhoneNumber }, 1, 20)).Value.Single().Id;

            var buyer = await TestServer.SignUp(EnumUserRole.Buyer);
            var orders = new OrderService();
            var confirm = await orders.GetConfirmOrder(goodsId);
            // Pays with the first method the confirm step offers.
            var submitted = await orders.SubmitConfirmOrder(new SubmitOrderItem { code = goodsId, isself = "1", payway = confirm.Value.paytypes[0].value });
            Assert.Null(submitted.Message);
            var mine = (await orders.GetMyOrderItemList((int)EnumPurchaseOrderStatus.全部, 1, 20)).Value.Single();
            // A second order for the same car is refused with a message.
            Assert.NotNull((await orders.SubmitConfirmOrder(new SubmitOrderItem { code = goodsId, isself = "1", payway = confirm.Value.paytypes[0].value })).Message);

            // The buyer cannot receive an order the seller has not moved yet.
            Assert.False((await orders.ReceiveOrder(mine.OrderId)).Value);

            await TestServer.SignIn(seller.PhoneNumber, "pass123");
            // Now signed in as the seller, who sees the new order waiting to be accepted.
            Assert.Single((await orders.GetMySellingOrderItemList((int)EnumOrderStatus.待受理, 1, 20)).Value);
            Assert.True((await orders.ProcessOrder(mine.OrderId)).Value);
            // Delivering before preparing is refused with false, so the seller's moves must come
            // in order: accept, prepare, deliver.
            Assert.False((await orders.DeliverOrder(mine.OrderId)).Value);
            Assert.True((await orders.PrepareOrder(mine.OrderId)).Value);
            Assert.True((await orders.DeliverOrder(mine.OrderId)).Value);
            Assert.Empty((await orders.GetMySellingOrderItemList((int)EnumOrderStatus.待受理, 1, 20)).Value);

            await TestServer.SignIn(buyer.PhoneNumber, "pass123");
            // Back as the buyer, receiving the delivered order completes it.
            Assert.True((await orders.ReceiveOrder(mine.OrderId)).Value);
            Assert.Equal("已完成", (await orders.GetOrderDetail(mine.OrderId)).Value.OrderInfo.OrderStatus);

            var messages = new MessageService();
            var inbox = await messages.GetMessages(1, 20);
            // The buyer's inbox holds three messages after the seller's three moves.
            Assert.Equal(3, inbox.Value.Count);
            Assert.Null((await messages.DeleteMessage(inbox.Value[0].MsgId.ToString())).Message);
            // The delete answers with no message, and afterwards exactly one inbox message carries
            // the read flag 1.
            Assert.Equal(1, (await messages.GetMessages(1, 20)).Value.Count(m => m.MsgIsReaded == 1));
        }
    }
}
