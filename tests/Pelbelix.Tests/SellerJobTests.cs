/*
 * Drives the seller side of the app end to end. Each test signs a fresh seller with a shop up on
 * the test server and builds a new App, so it opens on the seller home. From there it works
 * through the view models' commands, tap recognizers and picker rows as the pages expose them.
 * Pick and Input open a child page and return through that page's own command. Publish writes cars
 * straight through CarService for tests that need existing data. Where it matters, results are
 * checked twice: in the view models and by reading the server back through the app's services.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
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
    // Area D, seller jobs: the app started as the host starts it, signed in as a seller with a shop, driven
    // through its own view models and pages against the server stand-in.
    public class SellerJobTests : JobTests
    {
        // Signs a new seller with a shop in and starts the app the way the phone does: it opens on the seller home.
        static async Task<SellerHomeViewModel> StartAsSeller()
        {
            // Reading App starts the test server and the host's app before signing up, so SignUp
            // has a base URL to call.
            _ = TestServer.App;
            // The phone suffix makes each shop name distinct across tests; the shop-info test
            // checks only the prefix.
            await TestServer.SignUp(EnumUserRole.Seller, "卖家测试车行" + TestServer.NewPhone());
            // The new App is built only after SignUp has stored the session, and the next line
            // expects it to open on the seller home. The base class's Dispose later restores the
            // started app.
            HostSetup.Run(() => new App());
            return Current<SellerHomeViewModel>();
        }

        // Taps the one view in the element that reacts to a tap, as a finger would.
        static void Tap(Element element)
        {
            // Single throws if no view, or more than one, under the element has gesture
            // recognizers. A cell with two tappable parts therefore fails loudly rather than
            // tapping the wrong one.
            var view = All(element).OfType<View>().Single(v => v.GestureRecognizers.Count > 0);
            // SendTapped fires the recognizer for that view, and Run keeps the call on the host's
            // thread.
            HostSetup.Run(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(view));
        }

        /// <summary>
        /// Returns the only realised cell of type T in the only ListView on the top page, so
        /// callers must expect exactly one row.
        /// </summary>
        static T Cell<T>() where T : Cell
        {
            return All(HostSetup.CurrentPage).OfType<ListView>().Single().TemplatedItems.OfType<T>().Single();
        }

        // Opens a picker page and taps the row of that name.
        static void Pick(ICommand open, string name)
        {
            Do(open);
            Pick(name);
            // The base Pick waits until the picker lists the named row and taps it. This extra
            // Settle lets the choice reach the publish view model before the next field is opened.
            HostSetup.Settle();
        }

        // Opens the input page of a text field, types the text and saves it.
        static void Input(ICommand open, string text)
        {
            Do(open);
            // Current waits until the input page's view model is on top before the text is set.
            var input = Current<PublishCarSourceInputViewModel>();
            HostSetup.Run(() => input.InputText = text);
            // The publish tests look up controls on the top page right after these inputs, so they
            // rely on SaveCommand writing the text back and returning to the publish page.
            Do(input.SaveCommand);
        }

        // Publishes a car through the car service, signed in as the current seller.
        static async Task<string> Publish(string name, string isSale = "1")
        {
            // Sends a complete car without going through any page, owned by whoever is signed in.
            // The status test lists a car with isSale "0" under 下架 and one with "1" under 出售中.
            await new CarService().PublishCarSource(new CarSourceItem
            {
                GoodsName = name, SellerPrice = "60", IsSaleId = isSale, BrandId = "1", CarsCommonId = "11", CarResourceId = "4",
                CarYearId = "2018", OcolorId = "1", IcolorId = "4", OilTypeId = "0", ResourceStateId = "1", ProductTime = "2018-01",
                GoodsPort = "天津港", Displacement = "3.0T",
                Gallery = new System.Collections.ObjectModel.ObservableCollection<ImageGallery> { new ImageGallery { GoodsImg = "images/car1.png" } }
            });
            // Returns the name so callers can find the car again by its title.
            return name;
        }

        [Fact]
        public async Task HomeShowsServerSlidesAndHotCarsAndOpensItsShortcuts()
        {
            var home = await StartAsSeller();
            Assert.Equal(2, home.Images.Count());
            // Compares ids in order, so the home must keep the server's hot-car order as well as
            // its contents.
            Assert.Equal((await new CarService().GetHotCarList()).Value.Select(car => car.CarId), home.HotCars.Select(car => car.CarId));

            // The find-car and customise-car shortcuts both land on FindCarViewModel.
            var shortcuts = new (ICommand Command, Type ViewModel)[]
            {
                (home.PushToFindCarCommand, typeof(FindCarViewModel)), (home.PushToCustomizeCarCommand, typeof(FindCarViewModel)),
                (home.PushToSeekCarCommand, typeof(SeekCarViewModel)), (home.PushToPublishCarSourcePageCommand, typeof(PublishCarSourceViewModel)),
                (home.TranportServiceCommand, typeof(ServiceViewModel)), (home.PushToOverseasStorageCommand, typeof(OverseasStorageViewModel))
            };
            foreach (var (command, viewModel) in shortcuts)
            {
                Do(command);
                HostSetup.Settle();
                Assert.IsType(viewModel, HostSetup.CurrentPage.BindingContext);
                // Popping to root after each shortcut puts the home back on top for the next
                // command.
                HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PopToRootAsync());
            }

            home.QueryKeyword = "宝马X5";
            // The search command reads QueryKeyword when it runs, so the keyword set just above is
            // what the result page searches for.
            Do(home.PushToFindCarResultPageCommand);
            Assert.Contains(Current<FindCarResultViewModel>().FindCarItemList, car => car.Title.Contains("宝马X5"));
            HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PopToRootAsync());
            // The bottom bar's content is a Grid, and its second child opens the services page
            // already set to 开证.
            Tap(((Grid)All(HostSetup.CurrentPage).OfType<NavBottomView>().Single().Content).Children[1]);
            Assert.Equal(EnumSellerService.开证, Current<ServiceViewModel>().SelectedService);
        }

        [Fact]
        public async Task PublishFillsEveryFieldFromTheServerUploadsPhotosAndSavesACarBuyersFind()
        {
            Do((await StartAsSeller()).PushToPublishCarSourcePageCommand);
            var publish = Current<PublishCarSourceViewModel>();
            var name = "发布测试" + TestServer.NewPhone();
            // Each picker is opened from the publish page and answered by row name, the way a user
            // fills the form.
            Pick(publish.PushToCarSourcePageCommand, "加版");
            Pick(publish.PushToCarBrandPageCommand, "奔驰");
            Pick(publish.PushToCarModelPageCommand, "GLE");
            Pick(publish.PushToPTemplatePageCommand, "GLE450 4MATIC");
            Pick(publish.PushToCarOilTypePageCommand, "汽油");
            Pick(publish.PushToExColorPageCommand, "白色");
            Pick(publish.PushToInColorPageCommand, "棕色");
            Pick(publish.PushToIsSalePageCommand, "上架");
            Pick(publish.PushToResourceStatePageCommand, "现货");
            Pick(publish.PushToCarYearPageCommand, "2018");
            Do(publish.PushToCarConfigurePageCommand);
            // The configure list loads on a worker task, so Current waits until it has rows before
            // one is selected.
            var configure = Current<PublishCarSourceConfigureViewModel>(list => list.CarConfigureList?.Count > 0);
            Do(configure.SelectedCommand, configure.CarConfigureList.First(item => item.Name == "全景天窗"));
            // OKCommand hands the selection back; the saved car later reads it as "全景天窗*".
            Do(configure.OKCommand);
            Input(publish.PushToGoodsNamePageCommand, name);
            Input(publish.PushToGoodsNumberPageCommand, "4JGDA6EB0JA000777");
            Input(publish.PushToCarPricePageCommand, "80.5");
            Input(publish.PushToDisplacementPageCommand, "3.0T");
            Input(publish.PushToGoodsPortPageCommand, "天津港");
            Input(publish.PushToSendPortPageCommand, "温哥华");
            Input(publish.PushToProcedurePageCommand, "手续齐全");

            // A later arrival date makes the car a forward sale.
            var page = HostSetup.CurrentPage;
            // Setting the dates fires the page's date handlers. The production date becomes
            // "2018-01".
            HostSetup.Run(() => page.FindByName<DatePicker>("productTime").Date = new DateTime(2018, 1, 1));
            // An arrival two months ahead turns the resource state to "2"/期货, even though 现货 was
            // picked above.
            HostSetup.Run(() => page.FindByName<DatePicker>("arrivalTime").Date = DateTime.Today.AddMonths(2));
            Assert.Equal(("2", "期货", "2018-01"), (publish.CarSource.ResourceStateId, publish.CarSource.ResourceState, publish.CarSource.ProductTime));

            // Each PickPhoto writes the test photo and answers the host's photo prompt, so two
            // picks give two gallery entries.
            PickPhoto(publish.AddImageCommand);
            PickPhoto(publish.AddImageCommand);
            Assert.Equal(2, publish.CarSource.Gallery.Count);
            // EditImageCommand takes a gallery index. The picture page then shows that entry's
            // uploaded URL.
            Do(publish.EditImageCommand, 0);
            var shown = Current<DisplayPictureViewModel>();
            Assert.Equal(publish.CarSource.Gallery[0].ImagePath, shown.SelectedImgeSource);
            // Fetching the URL back proves the server stored exactly the bytes that were picked.
            Assert.Equal(File.ReadAllBytes(Photo), await new HttpClient().GetByteArrayAsync(shown.SelectedImgeSource));
            // Deleting on the picture page removes the entry from the publish model's gallery,
            // leaving one.
            Do(shown.DeleteCommand);
            Assert.Single(Current<PublishCarSourceViewModel>().CarSource.Gallery);

            Do(publish.PublishCarSourceCommand);
            // Publishing returns to the seller home; waiting for it makes sure the save has
            // finished before the server is searched.
            Current<SellerHomeViewModel>();
            // The name carries a fresh phone suffix, so the keyword search must find exactly this
            // car.
            var found = (await new FindCarService().GetCarListByKeyword(new FindCarFactor { FindCarByKeyword = name, FindCarByModelId = "11" }, 1, 20)).Value.Single();
            // The listing keeps 期货 from the arrival date and the price as typed, "80.5".
            Assert.Equal(("1", "加版", "期货", "80.5"), (found.BrandId, found.CarSource, found.Resource, found.SellerPrice));
            var saved = (await new CarService().GetCarSourceById(found.Id)).Value.GoodInfo;
            // The configure choice is saved with a trailing asterisk, and only the photo left
            // after the delete is kept.
            Assert.Equal(("111", "全景天窗*", "3.0T", "温哥华"), (saved.TemplateId, saved.PersonalAttr, saved.Displacement, saved.SendPort));
            Assert.Single(saved.Gallery);
        }

        [Fact]
        public async Task PublishWarnsOfAMissingFieldAndKeepsThePageWhenTheServerRefuses()
        {
            Do((await StartAsSeller()).PushToPublishCarSourcePageCommand);
            var publish = Current<PublishCarSourceViewModel>();
            // An empty form stops at the goods-name check. Each later attempt fills just enough to
            // reach the next message.
            Assert.Contains("商品名称不能为空!", Output(() => Do(publish.PublishCarSourceCommand)));

            var car = publish.CarSource;
            // Fields are set straight on CarSource rather than through pages, which is enough for
            // the publish command's checks to read them.
            car.GoodsName = "拒绝测试"; car.SellerPrice = "0"; car.OilTypeId = "0"; car.BrandId = "1"; car.CarsCommonId = "11";
            car.ResourceStateId = "2"; car.CarResourceId = "4"; car.CarYearId = "2018"; car.GoodsPort = "天津港"; car.Displacement = "3.0T";
            car.OcolorId = "1"; car.IcolorId = "4";
            Assert.Contains("发货港不能为空!", Output(() => Do(publish.PublishCarSourceCommand)));
            car.SendPort = "温哥华";
            Assert.Contains("请上传车源图片!", Output(() => Do(publish.PublishCarSourceCommand)));
            PickPhoto(publish.AddImageCommand);
            // Price "0" is the last thing refused.
            Assert.Contains("请填写正确的销售价", Output(() => Do(publish.PublishCarSourceCommand)));
            // Same instance on top: a refused publish neither leaves the page nor rebuilds it.
            Assert.Same(publish, Current<PublishCarSourceViewModel>());
        }

        [Fact]
        public async Task MyCarSourcesListByStatusAndAnEditSavesTheCar()
        {
            await StartAsSeller();
            var onSale = await Publish("在售测试" + TestServer.NewPhone());
            // The car published second is listed first, ahead of the on-sale one.
            var offSale = await Publish("下架测试" + TestServer.NewPhone(), "0");
            // The account page is pushed by hand over the seller home, through XLabs' ViewFactory
            // so page and view model are paired.
            HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PushAsync(XLabs.Forms.Mvvm.ViewFactory.CreatePage<MyAccountViewModel, MyAccountPage>()));
            Do(Current<MyAccountViewModel>().PushToMyCarSourcePageCommand);
            var mine = Current<MyCarSourceViewModel>();
            Assert.Equal(new[] { offSale, onSale }, mine.MyCarSourceItemList.Select(car => car.Title));
            Assert.False(mine.NoItems);
            // Each status filter replaces the list with only the cars of that status.
            Do(mine.ProductStatusSelectedCommand, EnumProductStatus.下架);
            Assert.Equal(offSale, mine.MyCarSourceItemList.Single().Title);
            Do(mine.ProductStatusSelectedCommand, EnumProductStatus.出售中);
            Assert.Equal(onSale, mine.MyCarSourceItemList.Single().Title);

            // After the 出售中 filter the only cell is the on-sale car. Tapping it opens the publish
            // page filled from the server for editing.
            Tap(Cell<MyCarSourceItemViewCell>().View);
            var publish = Current<PublishCarSourceViewModel>();
            Assert.Equal((onSale, "60", "GLE"), (publish.CarSource.GoodsName, publish.CarSource.SellerPrice, publish.CarSource.CarsCommonName));
            // Stored gallery paths come back as absolute URLs under the test server's /images/.
            Assert.StartsWith(new Uri(new Uri(TestServer.Api), "/images/").ToString(), publish.CarSource.Gallery[0].ImagePath);
            Input(publish.PushToCarPricePageCommand, "58");
            PickPhoto(publish.AddImageCommand);
            Do(publish.PublishCarSourceCommand);
            // The edited car shows the new price, and Single shows the save changed the car
            // instead of adding a second one.
            Assert.Equal("58", Current<MyCarSourceViewModel>().MyCarSourceItemList.Single().SellerPrice);
        }

        [Fact]
        public async Task ShopOrdersMoveOneStateForEachButtonAndOpenTheirDetail()
        {
            await StartAsSeller();
            var car = await Publish("订单测试" + TestServer.NewPhone());
            // The seller's token is kept so that a buyer can sign up and order, after which the
            // seller's session is put back without signing in again.
            var seller = Settings.TokenSettings;
            // The shop list's id for the published car is the code the buyer's order is placed
            // against.
            var goodsId = (await new CarService().GetShopCars(0, 1, 20)).Value.Cars.Single(c => c.Title == car).Id;
            await TestServer.SignUp(EnumUserRole.Buyer);
            await new OrderService().SubmitConfirmOrder(new SubmitOrderItem { code = goodsId, isself = "1", payway = "1" });
            Settings.TokenSettings = seller;

            HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PushAsync(XLabs.Forms.Mvvm.ViewFactory.CreatePage<MyAccountViewModel, MyAccountPage>()));
            Do(Current<MyAccountViewModel>().PushToMyOrderPageCommand);
            var orders = Current<MyOrderViewModel>();
            // 受理, 备货 and 配送 each move the order one state on.
            foreach (var state in new[] { "已受理", "备货中", "配送中" })
            {
                // Each tap on the only order cell moves it one state. The view model and the
                // server must both show the new state before the next tap.
                Tap(Cell<MyOrderItemViewCell>().View);
                HostSetup.Settle();
                Assert.Equal(state, orders.ItemSource.Single().OrderStatus);
                Assert.Equal(state, (await new OrderService().GetMySellingOrderItemList((int)EnumOrderStatus.全部, 1, 20)).Value.Single().OrderStatus);
            }
            Do(orders.OrderStatusSelectedCommand, EnumOrderStatus.待受理);
            // After three moves no order is left waiting to be accepted.
            Assert.Empty(orders.ItemSource);
            Do(orders.OrderStatusSelectedCommand, EnumOrderStatus.配送中);
            // SelectedCommand opens the detail page of the order it is given.
            Do(orders.SelectedCommand, orders.ItemSource.Single());
            Assert.Equal(orders.ItemSource.Single().OrderId, Current<MyOrderDetailViewModel>().OrderId);
        }

        [Fact]
        public async Task ShopInfoShowsTheShopAndUploadsANewPicture()
        {
            await StartAsSeller();
            HostSetup.Run(() => HostSetup.CurrentPage.Navigation.PushAsync(XLabs.Forms.Mvvm.ViewFactory.CreatePage<MyAccountViewModel, MyAccountPage>()));
            Do(Current<MyAccountViewModel>().PushToStoreInfoPageCommand);
            var shop = Current<ShopInfoViewModel>();
            Assert.StartsWith("卖家测试车行", shop.ShopDetail.ShopName);
            // Uploading sets ShopImageUrl to where the server stored the picture; fetching it back
            // proves the bytes match.
            PickPhoto(shop.UploadShopImageCommand);
            Assert.Equal(File.ReadAllBytes(Photo), await new HttpClient().GetByteArrayAsync(shop.ShopImageUrl));
            // The server keeps it as the shop's picture.
            HostSetup.Execute("back");
            Do(Current<MyAccountViewModel>().PushToStoreInfoPageCommand);
            // Reopening builds a new view model. The wait holds until it is a different instance
            // with details loaded, and then its ShopImg must be the uploaded URL.
            Assert.Equal(shop.ShopImageUrl, Current<ShopInfoViewModel>(reopened => reopened != shop && reopened.ShopDetail != null).ShopDetail.ShopImg);
        }

        [Fact]
        public async Task ServicesListTheSellerCompaniesOfAKindAndOpenOne()
        {
            // The transport shortcut opens the services page titled 运输.
            Do((await StartAsSeller()).TranportServiceCommand);
            var services = Current<ServiceViewModel>();
            Assert.Equal("运输", services.Title);
            Do(services.ServiceSelectedCommand, EnumSellerService.报关报检);
            // Choosing another kind reloads the list asynchronously, so Until waits for the first
            // company of that kind to appear.
            Until(() => services.ServiceSource?.FirstOrDefault()?.Title == "报关报检代理");
            // Single expects exactly one company of that kind on the server.
            var company = services.ServiceSource.Single();
            Assert.Equal("报关报检代理", company.Title);
            Do(services.SelectedCommand, company);
            Assert.Equal(company.Title, Current<ServiceCompanyDetailViewModel>().Title);
        }
    }
}
