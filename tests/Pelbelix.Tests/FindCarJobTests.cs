/*
 * Drives buyer search flows: the home page, keyword and condition search, price sorting, car
 * detail, favourites, reports, the store page and overseas storage. One seller shop with 21 cars
 * is created on first use through a Lazy task, and every test awaits and shares it. Each test then
 * signs up a new buyer and starts App. The car names share the prefix Name, so a keyword search
 * for Name finds exactly these cars, while Name + "21" finds only the last one.
 */
using System;
using System.IO;
using System.Linq;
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
    // Area B, buyer jobs for finding a car: the app started as the host starts it, signed in as a buyer,
    // driven through its own view models and pages against the server stand-in.
    public class FindCarJobTests : JobTests
    {
        const string Name = "巡洋舰测试";
        /// <summary>
        /// Lazy creates the shop task once, so tests that each await it share a single shop.
        /// </summary>
        static readonly Lazy<Task> shop = new Lazy<Task>(OpenShopWithCars);

        // A Tianjin seller publishes 21 cars (奔驰 GLE, 加版, 2018, black on brown, 51 to 71 万) through the app's car service.
        static async Task OpenShopWithCars()
        {
            var phone = TestServer.NewPhone();
            // Registers through the account service so the shop name, phone and Tianjin province
            // and city ids can be set. The SMS code comes from TestServer for the new phone
            // number.
            var seller = await new AccountService().Register(new User
            {
                PhoneNumber = phone, ValidateCode = await TestServer.SmsCode(phone, "1"), Password = "pass123", UserRole = (int)EnumUserRole.Seller + MessageConstant.NETWORK_ROLE_BUYER,
                ShopName = Name + "车行", CompanyTel = "022-12345678", ProvinceId = "120000", CityId = "120100"
            });
            // The registration's token becomes the session under which the cars are published.
            Settings.TokenSettings = seller.Value.Token;
            // Prices run from 51 (i = 1) to 71 (i = 21), which the sort test checks at both ends.
            for (var i = 1; i <= 21; i++)
                await new CarService().PublishCarSource(new CarSourceItem
                {
                    GoodsName = Name + i, SellerPrice = (50 + i).ToString(), BrandId = "1", CarsCommonId = "11", CarResourceId = "4",
                    CarYearId = "2018", OcolorId = "1", IcolorId = "4", OilTypeId = "0", ResourceStateId = "1"
                });
        }

        // Signs a new buyer in and starts the app the way the phone does: it opens on the buyer home.
        static async Task<BuyerHomeViewModel> StartAsBuyer()
        {
            // Reading TestServer.App first runs its initialisation before the shop is created.
            _ = TestServer.App;
            await shop.Value;
            await TestServer.SignUp(EnumUserRole.Buyer);
            HostSetup.Run(() => new App());
            // Waits for the hot cars, since several tests use them or the page right after start.
            return Current<BuyerHomeViewModel>(home => home.HotCars != null);
        }

        static FindCarResultViewModel Search(BuyerHomeViewModel home, string keyword)
        {
            home.QueryKeyword = keyword;
            Do(home.PushToFindCarResultPageCommand);
            // Returns once the first page of results has loaded.
            return Current<FindCarResultViewModel>(results => results.FindCarItemList != null);
        }

        [Fact]
        public async Task HomeShowsServerSlidesAndHotCarsAndGoesBackToTop()
        {
            var home = await StartAsBuyer();
            Assert.Equal(2, home.Images.Count());
            // Slide URLs are built from the API root, with "Api/" replaced by the banner image
            // path.
            Assert.All(home.Images, image => Assert.StartsWith(TestServer.Api.Replace("Api/", "images/banner"), image.ImageSource));
            Assert.Equal((await new CarService().GetHotCarList()).Value.Select(car => car.CarId), home.HotCars.Select(car => car.CarId));
            var page = HostSetup.CurrentPage;
            // The slider holds one StackLayout with one child per slide.
            Assert.Equal(2, All(page).OfType<SlidingImageLayout>().Single().Children.Cast<StackLayout>().Single().Children.Count);

            var scroll = page.FindByName<ScrollView>("scrollView");
            // Scrolling down to 300 shows the back-to-top button. The command scrolls to 0 and
            // hides it again.
            HostSetup.Run(() => scroll.SetScrolledPosition(0, 300));
            Assert.True(home.IsShowBackTop);
            Do(home.BackTopCommand);
            Assert.Equal(0, scroll.ScrollY);
            Assert.False(home.IsShowBackTop);
        }

        [Fact]
        public async Task KeywordOpensPagedResultsAndAnEmptyKeywordWarns()
        {
            var home = await StartAsBuyer();
            // An empty keyword prints a warning and stays on the home page.
            Assert.Contains(MessageConstant.TOAST_WARN_QUERYKEYWORD_NULL, Output(() => Do(home.PushToFindCarResultPageCommand)));
            Assert.IsType<BuyerHomePage>(HostSetup.CurrentPage);

            // The list shows its rows as they come into view, and the last one asks for the next page.
            var results = Search(home, Name);
            // All 21 rows loaded, with PageNumber at 3, shows the list was fetched in more than
            // one page.
            Assert.Equal((21, 3), (results.FindCarItemList.Count, results.PageNumber));
            Assert.All(results.FindCarItemList, car => Assert.StartsWith(Name, car.Title));
            Assert.False(results.NoItems);

            // A pull to refresh reloads the list and then stops its indicator.
            var list = All(HostSetup.CurrentPage).OfType<BindableListView>().Single();
            // BeginRefresh acts like a pull gesture. The view model must clear IsRefreshing when
            // the reload ends.
            HostSetup.Run(() => list.BeginRefresh());
            Until(() => !list.IsRefreshing);
            Assert.False(results.IsRefresh);
        }

        [Fact]
        public async Task PriceHeaderFlipsTheSortTheServerApplies()
        {
            var results = Search(await StartAsBuyer(), Name);
            // The first tap sets OrderType "2" and the highest price, 71, comes first. The second
            // tap sets "1" and 51 comes first.
            Do(results.OrderByPriceCommand);
            Assert.Equal("2", results.FindFactor.OrderType);
            Assert.Equal("71", Current<FindCarResultViewModel>().FindCarItemList.First().Price);
            Do(results.OrderByPriceCommand);
            Assert.Equal("1", results.FindFactor.OrderType);
            Assert.Equal("51", Current<FindCarResultViewModel>().FindCarItemList.First().Price);
        }

        [Fact]
        public async Task AHotCarOpensTheResultsOfItsBrandAndModel()
        {
            var car = (await StartAsBuyer()).HotCars.First();
            var cell = All(HostSetup.CurrentPage).OfType<HotCarList>().Single().Children.First();
            // Sends a tap to the first hot car's cell through its own gesture recognizer.
            HostSetup.Run(() => cell.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(cell));
            var results = Current<FindCarResultViewModel>(list => list.FindCarItemList != null);
            // The results are filtered by the hot car's brand and model ids.
            Assert.Equal((car.BrandId, car.ModelId), (results.FindFactor.FindCarByBrandId, results.FindFactor.FindCarByModelId));
            Assert.Contains(results.FindCarItemList, item => item.Id == car.CarId);
            Assert.All(results.FindCarItemList, item => Assert.Equal(car.BrandId, item.BrandId));
        }

        [Fact]
        public async Task PickedConditionsFillTheSearchAndOkOpensItsResults()
        {
            Do((await StartAsBuyer()).PushToFindCarCommand);
            var find = Current<FindCarViewModel>();
            // A model can only be picked after a brand, so this only warns.
            Assert.Contains(MessageConstant.TOAST_WARNING_BRAND_IS_NULL, Output(() => Do(find.PushToFindCarByModelPageCommand)));

            // Each command opens a picker, and its rows are picked in order. Location picks the
            // province and then the city.
            var picks = new (ICommand Command, string[] Rows)[]
            {
                (find.PushToFindCarBySourceTypePageCommand, new[] { "加版" }), (find.PushToFindCarByBrandPageCommand, new[] { "奔驰" }),
                (find.PushToFindCarByModelPageCommand, new[] { "GLE" }), (find.PushToFindCarByProductYearPageCommand, new[] { "2018" }),
                (find.PushToFindCarByExteriorColorPageCommand, new[] { "黑色" }), (find.PushToFindCarByInteriorColorPageCommand, new[] { "棕色" }),
                (find.PushToFindCarByPricePageCommand, new[] { "50-100万" }), (find.PushToFindCarByLoactionPageCommand, new[] { "天津市", "市辖区" })
            };
            foreach (var (command, rows) in picks)
            {
                Do(command);
                foreach (var row in rows)
                    Pick(row);
            }
            var factor = Current<FindCarViewModel>().FindFactor;
            // The ids match what the seller published: source 4, brand 1, model 11, year 2018,
            // colours 1 and 4, and the Tianjin city 120100.
            Assert.Equal(new[] { "4", "1", "11", "2018", "1", "4", "2", "120100" }, new[] { factor.FindCarBySourceTypeId, factor.FindCarByBrandId,
                factor.FindCarByModelId, factor.FindCarByProductYearId, factor.FindCarByExteriorColorId, factor.FindCarByInteriorColorId,
                factor.FindCarByPriceId, factor.FindCarByLocationId });

            Do(find.OkCommand);
            var results = Current<FindCarResultViewModel>(list => list.FindCarItemList != null);
            Assert.Contains(results.FindCarItemList, car => car.Title.StartsWith(Name));
            Assert.All(results.FindCarItemList, car => Assert.Equal(("1", "加版", "2018"), (car.BrandId, car.CarSource, car.YearModel)));
        }

        static async Task<CarDetailInfoViewModel> OpenFirstCar()
        {
            // Name + "21" matches only the 71-priced car.
            var results = Search(await StartAsBuyer(), Name + "21");
            Do(results.SelectedCommand, results.FindCarItemList.Single());
            return Current<CarDetailInfoViewModel>();
        }

        [Fact]
        public async Task CarDetailShowsTheServerCarAndItsPictures()
        {
            var car = await OpenFirstCar();
            // The store name and phone shown are the platform's, not the seller's shop.
            Assert.Equal((Name + "21", "71万元", "车市交易平台", "400-800-6688"), (car.CarSource.Name, car.CarSource.Price, car.StoreName, car.ContactNumber));
            Assert.True(car.CanOrder);
            Do(car.PictureCommand);
            // PictureCommand switches the detail to index 2.
            Assert.Equal(2, car.SelectedIndex);

            Do(car.TopCommand);
            var pictures = Current<CarDetailImageViewModel>();
            // The picture viewer shows the same image list as the detail page.
            Assert.Equal(car.CarSource.ImageSources, pictures.Images.Select(image => image.ImageSource));
            Do(pictures.CloseCommand);
            Assert.IsType<CarDetailInfoPage>(HostSetup.CurrentPage);
        }

        [Fact]
        public async Task FavouriteAndUnfavouriteACarAndCallItsSeller()
        {
            var car = await OpenFirstCar();
            // The same command adds the favourite, and a second call removes it.
            Assert.Contains("收藏成功", Output(() => Do(car.FavoriteCommand)));
            Assert.Contains((await new AccountService().GetMyFavoriteItemList(1, 20)).Value, favourite => favourite.Id == car.CarId);
            Assert.Contains("取消收藏成功", Output(() => Do(car.FavoriteCommand)));
            Assert.Empty((await new AccountService().GetMyFavoriteItemList(1, 20)).Value);
            // DialCommand dials the platform number shown on the detail.
            Assert.Contains("dial: 400-800-6688", Output(() => Do(car.DialCommand)));
        }

        [Fact]
        public async Task AReportGoesOutThroughTheFeedbackCall()
        {
            var car = await OpenFirstCar();
            Do(car.ReportCommand);
            var report = Current<MyReportViewModel>();
            Assert.Equal(car.CarId, report.CarId);
            report.AccountFeedback = "价格不实";
            // The report is sent and the report page closes back to the car.
            Assert.Contains("举报成功", Output(() => Do(report.SendReportCommand)));
            Assert.IsType<CarDetailInfoPage>(HostSetup.CurrentPage);
        }

        [Fact]
        public async Task StorePageListsTheShopCarsPagedOpensOneAndDials()
        {
            // A car or a store that could not load opens nothing and dials nothing.
            var results = Search(await StartAsBuyer(), Name + "21");
            // Offline, the car detail never loads. Opening the store then must not throw, and the
            // detail page stays.
            Assert.DoesNotContain("NullReferenceException", Offline(() =>
            {
                Do(results.SelectedCommand, results.FindCarItemList.Single());
                Do(Current<CarDetailInfoViewModel>().PushToStorePageCommand);
            }));
            Assert.IsType<CarDetailInfoPage>(HostSetup.CurrentPage);
            HostSetup.Execute("back");
            Do(results.SelectedCommand, results.FindCarItemList.Single());
            // Waits for CarSource, since the store page needs the loaded car.
            var car = Current<CarDetailInfoViewModel>(detail => detail.CarSource != null);
            Assert.DoesNotContain("NullReferenceException", Offline(() =>
            {
                Do(car.PushToStorePageCommand);
                Do(Current<MyCarStoreViewModel>().TelephoneCommand);
            }));
            // With the store not loaded, the telephone command shows no prompt.
            Assert.Null(HostSetup.Prompt);
            HostSetup.Execute("back");

            Do(car.PushToStorePageCommand);
            var store = Current<MyCarStoreViewModel>();
            Assert.Equal(Name + "车行", store.CarStore.ShopName);
            Assert.Equal((21, 3), (store.CarList.Count, store.PageNumber));

            Do(store.TelephoneCommand);
            // The telephone command first prompts with the shop phone. Answering "1" dials it.
            Assert.Contains("店铺电话:022-12345678", HostSetup.Prompt);
            Assert.Contains("dial: 022-12345678", Output(() => HostSetup.Answer("1")));

            Do(store.SelectedCommand, store.CarList.First());
            Assert.Equal(store.CarList.First().Id, Current<CarDetailInfoViewModel>().CarId);
            // Back on the store page, and on a refresh, the list loads again from the first page.
            HostSetup.Execute("back");
            Until(() => store.CarList.Count == 21);
            Assert.Equal((21, 3), (store.CarList.Count, store.PageNumber));
            // A refresh also reloads from the first page.
            Do(store.RefreshCommand);
            Until(() => store.CarList.Count == 21);
            Assert.Equal(21, store.CarList.Count);
        }

        [Fact]
        public async Task OverseasStorageBrowsesSearchesAndOpensACar()
        {
            // Overseas storage is reached from the seller home, so this signs in with the fixed
            // seller account.
            await TestServer.SignIn(TestServer.SellerPhone, TestServer.SellerPassword);
            HostSetup.Run(() => new App());
            Do(Current<SellerHomeViewModel>().PushToOverseasStorageCommand);
            var storage = Current<OverseasStorageViewModel>(list => list.OverseasStorageItemList != null);
            Assert.Contains(storage.OverseasStorageItemList, car => car.Title.Contains("海外仓"));
            Do(storage.RefreshCommand);
            Until(() => storage.OverseasStorageItemList.Count > 0);
            Assert.Contains(storage.OverseasStorageItemList, car => car.Title.Contains("海外仓"));
            storage.QueryKeyword = Name;
            Do(storage.SearchCommand);
            // None of the shop's cars are in overseas storage, so the search for Name finds
            // nothing.
            Assert.Empty(storage.OverseasStorageItemList);
            storage.QueryKeyword = "兰德酷路泽";
            Do(storage.SearchCommand);
            var found = Assert.Single(storage.OverseasStorageItemList);
            Do(storage.SelectedCommand, found);
            Assert.Equal(found.Title, Current<CarDetailInfoViewModel>().CarSource.Name);
        }
    }
}
