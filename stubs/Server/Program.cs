// Stand-in for the app's backend, not the real service: a small ASP.NET Core server that answers
// every path the app's services call under /Api/ (GET or POST, query and body merged), in the
// envelope HttpClientExtensions.ProcessData reads: {"returnCode":"000000","returnMessage":…,
// "returnData":…}. Users, shops, goods, orders and the rest are kept in memory (Store.cs); the
// reference data and one seller's shop and cars come from seed.json. The user is found from the
// "token" request header. Run: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
// In-process: ServerHost.Start("http://127.0.0.1:0") returns the started app (see app.Urls).
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

// Build makes one Store and registers every route through Api.Map, whose helper On reads each
// request into a Req and hands it to ServerHost.Answer. Answer runs the handler inside a lock on
// that single Store, so requests never touch the lists at the same time, and it first sets
// Store.Base from the request's scheme and host. A handler's result becomes returnData; an
// ApiError gives its own code and message, and any other exception is written to standard error
// and answered with Store.Failed. The upload route builds its Req from headers alone, takes the
// raw body or the first multipart file, and the saved bytes are served again under /images/{name}.
// An order is created in state 0 and marks its goods sold out, and each later call through Move
// advances it by exactly one state, checking that the caller is its seller or buyer.
ServerHost.Build(args).Run();

public partial class Program { }

public static class ServerHost
{
    static readonly JsonSerializerOptions JsonOut = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>Builds the server and starts it on url (port 0 takes a free port; app.Urls tells which).</summary>
    public static WebApplication Start(string url)
    {
        var app = Build(Array.Empty<string>(), url);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    public static WebApplication Build(string[] args, string? url = null)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        if (url != null) app.Urls.Add(url);
        Api.Map(app, new Store());
        return app;
    }

    public static IResult Answer(HttpContext ctx, Store st, Req r, Func<Req, JsonNode?> handler)
    {
        JsonObject env;
        lock (st)
        {
            st.Base = $"{ctx.Request.Scheme}://{ctx.Request.Host}/";
            try { env = Envelope(Store.Success, "操作成功", handler(r)); }
            catch (ApiError e) { env = Envelope(e.Code, e.Message, null); }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                env = Envelope(Store.Failed, "服务器内部错误", null);
            }
        }
        return Results.Text(env.ToJsonString(JsonOut), "application/json; charset=utf-8");
    }

    static JsonObject Envelope(string code, string message, JsonNode? data) =>
        new() { ["returnCode"] = code, ["returnMessage"] = message, ["returnData"] = data };
}

/// <summary>
/// One request's parameters: the body (a JSON object, a JSON string holding one, or a scalar kept
/// under "_") with the query string filling the keys the body lacks.
/// </summary>
public sealed class Req
{
    public JsonObject Body = new();
    public string? Token;
    public required Store St;

    public static async Task<Req> Read(HttpContext ctx, Store st)
    {
        var r = new Req { St = st, Token = ctx.Request.Headers["token"].FirstOrDefault() };
        var text = (await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync()).Trim();
        JsonNode? n = null;
        for (int i = 0; i < 3 && text.Length > 0; i++)
        {
            try { n = JsonNode.Parse(text); }
            catch (JsonException) { n = JsonValue.Create(text); break; }
            if (n is not JsonValue v || !v.TryGetValue<string>(out var inner)) break;
            text = inner.Trim();
            if (!text.StartsWith('{') && !text.StartsWith('"') && !text.StartsWith('[')) break;
        }
        if (n is JsonObject o) r.Body = o;
        else if (n != null) r.Body["_"] = n;
        foreach (var q in ctx.Request.Query)
            if (J.Get(r.Body, q.Key) == null) r.Body[q.Key] = q.Value.ToString();
        return r;
    }

    /// <summary>The first of the keys that holds a non-empty value, as text.</summary>
    public string? S(params string[] keys) =>
        keys.Select(k => J.Str(J.Get(Body, k))).FirstOrDefault(v => !string.IsNullOrEmpty(v));

    public int I(string key, int fallback) => int.TryParse(S(key), out var i) ? i : fallback;

    /// <summary>A list of ids sent as a JSON array, a JSON array in a string, or comma-separated text.</summary>
    public string[] Ids(params string[] keys)
    {
        var n = keys.Select(k => J.Get(Body, k)).FirstOrDefault(x => x != null);
        var s = J.Str(n) ?? "";
        if (n is not JsonArray && s.TrimStart().StartsWith('['))
            try { n = JsonNode.Parse(s); } catch (JsonException) { }
        return n is JsonArray a
            ? a.Select(J.Str).OfType<string>().ToArray()
            : s.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }

    public JsonObject? User => St.UserByToken(Token);
    public JsonObject Me => User ?? throw new ApiError(Store.NotLoggedIn, "请先登录");
    public string Uid => J.S(Me, "userId")!;
}

static class Api
{
    static readonly string[] NotCopied = { "userId", "password", "rePassword", "token", "protocol", "userRole", "validateCode", "_" };
    static readonly string[] ShopKeys = { "shopName", "shopTel", "shopAddress", "shopCompany", "shopLicence", "shopImg" };
    static readonly string[] AddressKeys = { "userName", "userPhone", "userTel", "areaId1", "areaId2", "areaId3", "areaName1", "areaName2", "areaName3", "address", "isDefault" };

    /// <summary>
    /// Goods fields under the CarSourceItem names, each followed by the names the publish page's
    /// parameters and CarService use for it.
    /// </summary>
    static readonly string[][] GoodsFields =
    {
        new[] { "goodsName", "carName" }, new[] { "goodsNumber", "GoodsNum" }, new[] { "sellerPrice", "PriceClient", "goodsPrice" },
        new[] { "isSale" }, new[] { "fuelOil", "LicensePlateType" }, new[] { "brandId", "Brand" }, new[] { "carsCommonId", "goodsCarModel" },
        new[] { "carSource", "Resource" }, new[] { "carYear", "Year" }, new[] { "resourceState" }, new[] { "personAttr", "PersonalAttr" },
        new[] { "userAttr" }, new[] { "productTime", "ProductDate" }, new[] { "arrivalTime", "ResourceTime" }, new[] { "sendPort" },
        new[] { "goodsPort" }, new[] { "formality", "ProcedureRemarks" }, new[] { "displacement" }, new[] { "templateId" },
        new[] { "outterColorId", "Ocolor", "OutColor" }, new[] { "innerColorId", "Icolor", "InnerColor" }
    };

    /// <summary>Search filters: the FindCarFactor id, the goods field and the list the id belongs to.</summary>
    static readonly (string Key, string Field, string List)[] Filters =
    {
        ("FindCarBySourceTypeId", "carSource", "carSources"), ("FindCarByBrandId", "brandId", "brands"), ("FindCarByModelId", "carsCommonId", "models"),
        ("FindCarBySeriesId", "templateId", "templates"), ("FindCarByProductYearId", "carYear", "years"),
        ("FindCarByExteriorColorId", "outterColorId", "colors"), ("FindCarByInteriorColorId", "innerColorId", "colors")
    };

    static readonly Dictionary<string, int> BuyerTabs = new() { ["全部"] = 3, ["待发货"] = 0, ["待确认"] = 1, ["待评价"] = 2 };
    static readonly Dictionary<string, int> SellerTabs = new() { ["全部"] = 5, ["待受理"] = 0, ["未受理"] = 0, ["已受理"] = 1, ["备货中"] = 2, ["配送中"] = 3, ["已完成"] = 4 };

    static ApiError Err(string message) => Store.Err(message);
    static JsonNode Done => JsonValue.Create(true);

    public static void Map(WebApplication app, Store st)
    {
        string[] verbs = { "GET", "POST" };
        void On(string path, Func<Req, JsonNode?> handler) =>
            app.MapMethods("/Api/" + path, verbs, (Func<HttpContext, Task<IResult>>)(async ctx => ServerHost.Answer(ctx, st, await Req.Read(ctx, st), handler)));

        app.MapGet("/images/{name}", (string name) =>
        {
            lock (st) return st.Images.TryGetValue(name, out var img) ? Results.Bytes(img.Data, img.Type) : Results.NotFound();
        });

        // ---- account ----
        On("users/userRegist", r =>
        {
            string? phone = r.S("userPhone", "phoneNumber"), pwd = r.S("password"), login = r.S("loginName");
            if (phone == null || pwd == null) throw Err("请填写手机号和密码");
            if (r.S("rePassword") is { } re && re != pwd) throw Err("两次输入的密码不一致");
            if (st.UserByAccount(phone) != null) throw Err("该手机号已注册");
            if (login != null && st.UserByAccount(login) != null) throw Err("该账号已被注册");
            st.UseSmsCode(phone, "1", r.S("validateCode"));
            var u = new JsonObject();
            J.Copy(r.Body, u, null, NotCopied);
            u["userId"] = st.NewId();
            u["userPhone"] = phone;
            u["loginName"] = login ?? phone;
            u["password"] = pwd;
            u["userRole"] = r.I("userRole", 1);
            st.FillAreaNames(u);
            st.Users.Add(u);
            if (J.S(u, "shopName") != null) st.OpenShop(u);
            return st.UserOut(u, st.Login(u));
        });

        On("users/Login", r =>
        {
            var u = st.UserByAccount(r.S("loginName", "userPhone", "phoneNumber", "phone", "account"));
            if (u == null || J.S(u, "password") != r.S("password")) throw new ApiError(Store.WrongPassword, "账号或密码错误");
            return st.UserOut(u, st.Login(u));
        });

        On("users/logOff", r =>
        {
            _ = r.Me;
            st.Tokens.Remove(r.Token!);
            return Done;
        });

        On("users/resetPassword", r =>
        {
            var u = st.Users.FirstOrDefault(x => J.S(x, "userPhone") == r.S("phoneNumber", "userPhone")) ?? throw Err("该手机号未注册");
            var pwd = r.S("newPassword") ?? throw Err("请填写新密码");
            if (r.S("newRePassword") is { } re && re != pwd) throw Err("两次输入的密码不一致");
            st.UseSmsCode(J.S(u, "userPhone"), "2", r.S("validateCode"));
            u["password"] = pwd;
            st.EndSessions(J.S(u, "userId")!);
            return Done;
        });

        On("users/updatePassword", r =>
        {
            var u = r.Me;
            if (J.S(u, "password") != r.S("old_pass_input", "oldPassword")) throw new ApiError(Store.WrongPassword, "原密码错误");
            var pwd = r.S("new_pass_input", "newPassword") ?? throw Err("请填写新密码");
            if (r.S("new_pass_input1", "newRePassword") is { } re && re != pwd) throw Err("两次输入的密码不一致");
            u["password"] = pwd;
            return Done;
        });

        On("users/updateUserInfo", r =>
        {
            var u = r.Me;
            if (r.S("userPhone") is { } phone && st.Users.Any(x => x != u && J.S(x, "userPhone") == phone)) throw Err("该手机号已被其他账号使用");
            J.Copy(r.Body, u, null, NotCopied);
            if (st.ShopOf(J.S(u, "userId")) is { } shop) J.Copy(r.Body, shop, ShopKeys);
            return Done;
        });

        On("users/sendFeedBack", r =>
        {
            var text = r.S("feedBackData") ?? throw Err("请填写反馈内容");
            st.Feedback.Add(new JsonObject { ["userId"] = r.Uid, ["content"] = text, ["createTime"] = Store.Now });
            return Done;
        });

        // ---- utility ----
        On("utilityService/sendSMS", r =>
        {
            string? phone = r.S("phoneNumber"), kind = r.S("sysCode");
            if (phone == null) throw Err("请填写手机号");
            var known = st.Users.Any(x => J.S(x, "userPhone") == phone);
            if (kind == "1" && known) throw Err("该手机号已注册");
            if (kind == "2" && !known) throw Err("该手机号未注册");
            var purpose = kind switch { "1" => "注册", "2" => "找回密码", "3" => "定制车", "4" => "寻车", _ => "验证" };
            var code = st.NewSmsCode(phone, kind);
            Console.WriteLine($"[短信] 发往 {phone}（{purpose}）：您的验证码是 {code}");
            return Done;
        });

        On("utilityService/getSiteList", r =>
        {
            var parent = r.S("siteId", "parentId", "areaId", "_") ?? "0";
            return J.Arr(st.List("sites").Where(x => J.S(x, "parentId") == parent)
                .Select(x => new JsonObject { ["areaId"] = J.S(x, "areaId"), ["areaName"] = J.S(x, "areaName") }));
        });

        app.MapMethods("/Api/utilityService/uploadImages", verbs, async (HttpContext ctx) =>
        {
            var h = ctx.Request.Headers;
            string? name = h["fileName"].FirstOrDefault();
            var ms = new MemoryStream();
            if (ctx.Request.ContentType?.StartsWith("multipart/") != true) await ctx.Request.Body.CopyToAsync(ms);
            else if ((await ctx.Request.ReadFormAsync()).Files.FirstOrDefault() is { } file)
            {
                await file.CopyToAsync(ms);
                name ??= file.FileName;
            }
            var r = new Req { St = st, Token = h["token"].FirstOrDefault() };
            var type = h["type"].FirstOrDefault();
            return ServerHost.Answer(ctx, st, r, _ =>
            {
                var img = st.SaveImage(ms.ToArray(), name, h["fileSize"].FirstOrDefault(), type, h["fileExts"].FirstOrDefault());
                // A shop picture (type 1) uploaded by a signed-in seller becomes that seller's shop picture.
                if (type == "1" && st.ShopOf(J.S(r.User, "userId")) is { } shop) shop["shopImg"] = J.S(img, "url");
                return img;
            });
        });

        On("utilityService/getCarSources", r => st.Factors("carSources"));
        On("utilityService/getCarBrands", r => st.Factors("brands"));
        On("utilityService/getCarModels", r =>
        {
            var brand = r.S("BRANDID", "brandId", "_");
            return st.Factors("models", x => brand == null || J.S(x, "brandId") == brand);
        });
        On("utilityService/getYears", r => st.Factors("years"));
        On("utilityService/getPrices", r => st.Factors("prices"));
        On("utilityService/getBookTimes", r => st.Factors("bookTimes"));
        On("goods/getColors", r => st.Factors("colors"));
        On("carCustom/getColors", r => st.Factors("colors"));
        On("goods/getOilType", r => st.Factors("oilTypes"));
        On("goods/getCarsModel", r =>
        {
            var code = r.S("carbrand", "_");
            return st.Factors("templates", x => code == null || J.S(x, "modelId") == code || J.S(x, "brandId") == code);
        });

        // ---- favourites ----
        On("favorites/queryFavoriteGoods", r =>
        {
            var me = r.Me;
            var uid = r.Uid;
            return Store.Page(st.Favorites.AsEnumerable().Reverse().Where(f => J.S(f, "userId") == uid).Select(f =>
            {
                var item = st.CarInfo(st.GoodsById(J.S(f, "goodsId"))!, me);
                item["favoriteId"] = J.Int(f["favoriteId"]);
                return item;
            }), r.I("pageNumber", 1), r.I("pageSize", 20));
        });

        On("favorites/addFavoriteGoods", r =>
        {
            var uid = r.Uid;
            var id = r.S("goodsId");
            if (st.GoodsById(id) == null) throw Err("车源不存在");
            if (!st.Favorites.Any(f => J.S(f, "userId") == uid && J.S(f, "goodsId") == id))
                st.Favorites.Add(new JsonObject { ["favoriteId"] = J.Int(st.NewId()), ["userId"] = uid, ["goodsId"] = id });
            return Done;
        });

        On("favorites/deleteFavoriteGoods", r =>
        {
            var uid = r.Uid;
            var ids = r.Ids("goodsIds", "goodsId");
            st.Favorites.RemoveAll(f => J.S(f, "userId") == uid && ids.Contains(J.S(f, "goodsId")));
            return Done;
        });

        // ---- addresses ----
        On("userAddress/getUserAddress", r => J.Arr(st.AddressesOf(r.Uid).Select(a => J.Clone(a))));

        On("userAddress/addAdress", r =>
        {
            var uid = r.Uid;
            var a = new JsonObject();
            J.Copy(r.Body, a, AddressKeys);
            if (J.S(a, "userName") == null || J.S(a, "userPhone") == null || J.S(a, "address") == null) throw Err("请填写收货人、联系电话和详细地址");
            a["id"] = st.NewId();
            a["userId"] = uid;
            st.FillAreaNames(a);
            st.Addresses.Add(a);
            st.SetDefault(uid, J.S(a, "isDefault") == "1" ? a : null);
            return J.Clone(a);
        });

        On("userAddress/updateAdress", r =>
        {
            var uid = r.Uid;
            var a = st.AddressesOf(uid).FirstOrDefault(x => J.S(x, "id") == r.S("id", "addressId")) ?? throw Err("地址不存在");
            J.Copy(r.Body, a, AddressKeys);
            st.FillAreaNames(a);
            st.SetDefault(uid, J.S(a, "isDefault") == "1" ? a : null);
            return Done;
        });

        On("userAddress/delAdress", r =>
        {
            var uid = r.Uid;
            var a = st.AddressesOf(uid).FirstOrDefault(x => J.S(x, "id") == r.S("addressId", "id")) ?? throw Err("地址不存在");
            st.Addresses.Remove(a);
            st.SetDefault(uid, null);
            return Done;
        });

        // ---- shops and goods ----
        On("shops/getMyCarShop", r => st.ShopOut(st.ShopOf(r.Uid) ?? throw Err("您还没有开通店铺")));

        On("shops/getAllCarsByShop", r =>
        {
            var shop = st.ShopById(r.S("shopId")) ?? throw Err("店铺不存在");
            var me = r.User;
            var cars = st.OnSale().Where(g => J.S(g, "shopId") == J.S(shop, "shopId")).Select(g => st.CarInfo(g, me));
            return new JsonObject { ["goodsList"] = Store.Page(cars, r.I("pageNumber", 1), r.I("pageSize", 20)), ["shopInfo"] = st.ShopOut(shop) };
        });

        On("index/getHomeHotCars", r => J.Arr(st.OnSale().Take(8).Select(g => new JsonObject
        {
            ["h_car_id"] = J.S(g, "goodsId"), ["h_car_name"] = J.S(g, "goodsName"), ["h_car_img_url"] = st.FirstImage(g),
            ["h_car_brand_id"] = J.S(g, "brandId"), ["h_car_model_id"] = J.S(g, "carsCommonId"), ["h_car_price"] = J.S(g, "sellerPrice"),
            ["h_car_brand_name"] = J.S(g, "brandName"), ["h_car_model_name"] = J.S(g, "carsCommonName")
        })));

        On("goods/getCarInfo", r =>
        {
            var g = st.GoodsById(r.S("goodsId")) ?? throw Err("车源不存在");
            var p = st.Ref["platform"];
            return new JsonObject
            {
                ["goodsInfo"] = st.CarInfo(g, r.User), ["shopInfo"] = st.ShopOut(st.ShopById(J.S(g, "shopId"))!),
                ["gallery"] = J.Arr(st.GalleryOut(g).Select(x => new JsonObject { ["goodsImg"] = J.S(x, "goodsImg"), ["goodsThumbs"] = J.S(x, "goodsThumbs") })),
                ["sysInfo"] = new JsonObject { ["shopName"] = J.S(p, "platformName"), ["qqNo"] = J.S(p, "qqNo"), ["phoneNo"] = J.S(p, "phone") },
                ["personal_arr"] = J.Arr(Store.Attrs(g).Select(x => (JsonNode)x)), ["Brand"] = J.S(g, "brandName"), ["ImageUrl"] = st.FirstImage(g)
            };
        });

        On("goods/getCarsInfo", r =>
        {
            var g = st.GoodsById(r.S("goodsId")) ?? throw Err("车源不存在");
            var goods = J.Clone(g);
            goods["gallery"] = st.GalleryOut(g);
            return new JsonObject { ["goods_info"] = goods, ["personAttr"] = PersonAttr(st, g), ["userAttrs"] = UserAttr(g) };
        });

        On("goods/getPersonAttr", r =>
        {
            var g = st.GoodsById(r.S("goodsId"));
            return new JsonObject { ["personAttr"] = PersonAttr(st, g), ["userAttrs"] = UserAttr(g) };
        });

        On("goods/saveCarInformation", r =>
        {
            var shop = st.ShopOf(r.Uid) ?? throw Err("只有卖家可以发布车源");
            var id = r.S("goodsId", "Id");
            var isNew = id == null || id == "0";
            var g = isNew
                ? new JsonObject { ["goodsId"] = st.NewId(), ["shopId"] = J.S(shop, "shopId"), ["createTime"] = Store.Now, ["isSale"] = "1" }
                : st.Goods.FirstOrDefault(x => J.S(x, "goodsId") == id && J.S(x, "shopId") == J.S(shop, "shopId")) ?? throw Err("车源不存在");
            foreach (var names in GoodsFields)
                if (r.S(names) is { } v) g[names[0]] = v;
            if (J.S(g, "goodsName") == null) throw Err("请填写商品名称");
            if (J.S(g, "brandId") == null) throw Err("请选择品牌");
            if (J.S(g, "sellerPrice") is { } price && J.Dec(price) <= 0) throw Err("请填写正确的销售价");
            st.Normalize(g);
            // Gallery entries come back as sent out (full addresses, new ones with id "0"); they are kept by relative path.
            var gallery = (JsonArray)g["gallery"]!;
            bool Same(JsonObject x, JsonObject y) =>
                J.S(x, "id") is { } id && id != "0" && J.S(y, "id") == id || st.Rel(J.S(x, "goodsImg")) == J.S(y, "goodsImg");
            if (J.Get(r.Body, "gallery") is JsonArray added)
                foreach (var x in added.OfType<JsonObject>().Where(x => !string.IsNullOrEmpty(J.S(x, "goodsImg"))))
                    if (!st.Gallery(g).Any(y => Same(x, y)))
                        gallery.Add(new JsonObject
                        {
                            ["id"] = st.NewId(), ["goodsImg"] = st.Rel(J.S(x, "goodsImg")),
                            ["goodsThumbs"] = st.Rel(J.S(x, "goodsThumbs") ?? J.S(x, "goodsImg")), ["isDefault"] = J.S(x, "isDefault") ?? "0"
                        });
            if (J.Get(r.Body, "delete_gallery") is JsonArray removed)
                foreach (var x in removed.OfType<JsonObject>())
                    foreach (var y in st.Gallery(g).Where(y => Same(x, y)).ToList())
                        gallery.Remove(y);
            if (isNew) st.Goods.Add(g);
            return Done;
        });

        On("goods/getAllCars", r =>
        {
            var me = r.Me;
            var shop = st.ShopOf(r.Uid) ?? throw Err("您还没有开通店铺");
            var tab = r.I("goodsType", 0);
            // The tab is EnumProductStatus: 1 on sale, 2 awaiting review (nothing waits here), 3 off the shelf.
            var cars = st.Goods.AsEnumerable().Reverse().Where(g => J.S(g, "shopId") == J.S(shop, "shopId")).Where(g => tab switch
            {
                1 => J.S(g, "isSale") == "1" && J.S(g, "isSellOut") != "1",
                2 => false,
                3 => J.S(g, "isSale") == "0",
                _ => true
            }).Select(g => st.CarInfo(g, me));
            return new JsonObject
            {
                ["goodsList"] = Store.Page(cars, r.I("currentPage", 1), r.I("currentRowPerPage", 20)), ["shopInfo"] = new JsonArray(st.ShopOut(shop))
            };
        });

        On("goods/searchGoods", r =>
        {
            var f = J.Get(r.Body, "request") as JsonObject ?? r.Body;
            var me = r.User;
            var cars = st.OnSale().Where(g => st.Matches(g, J.S(f, "FindCarByKeyword")));
            foreach (var (key, field, list) in Filters)
                if (st.RefItem(list, J.S(f, key)) != null) cars = cars.Where(g => J.S(g, field) == J.S(f, key));
            if (st.RefItem("sites", J.S(f, "FindCarByLocationId"), "areaId") != null)
            {
                var area = J.S(f, "FindCarByLocationId");
                cars = cars.Where(g => st.ShopById(J.S(g, "shopId")) is { } s && new[] { "areaId1", "areaId2", "areaId3" }.Any(k => J.S(s, k) == area));
            }
            if (st.RefItem("prices", J.S(f, "FindCarByPriceId")) is { } range)
                cars = cars.Where(g => J.Dec(J.S(g, "sellerPrice")) >= J.Dec(J.S(range, "min")) && J.Dec(J.S(g, "sellerPrice")) < J.Dec(J.S(range, "max")));
            // OrderType: "1" price ascending, "2" price descending, otherwise newest first.
            cars = J.S(f, "OrderType") switch
            {
                "1" => cars.OrderBy(g => J.Dec(J.S(g, "sellerPrice"))),
                "2" => cars.OrderByDescending(g => J.Dec(J.S(g, "sellerPrice"))),
                _ => cars
            };
            return Store.Page(cars.Select(g => st.FindItem(g, me)), r.I("pageNum", 1), r.I("pageSize", 20));
        });

        On("overseaGoods/searchOverseaGoods", r =>
        {
            var me = r.User;
            var cars = st.OnSale().Where(g => J.S(g, "overseas") == "1" && st.Matches(g, r.S("keywordsCarInfo"))).Select(g =>
            {
                var item = st.CarInfo(g, me);
                item["shopName"] = J.S(st.ShopById(J.S(g, "shopId")), "shopName");
                return item;
            });
            return Store.Page(cars, r.I("currentPage", 1), r.I("currentRowPerPage", 20));
        });

        // ---- customise and seek-a-car requests ----
        On("carCustom/customMyCar", r => SaveCustom(st, r, "made"));
        On("carCustom/findMyCar", r => SaveCustom(st, r, "find"));
        On("carCustom/getMyMade", r => ListCustoms(st, r, "made"));
        On("carCustom/getMyFinds", r => ListCustoms(st, r, "find"));

        // ---- services, news, articles ----
        On("service/showService", r =>
        {
            var type = r.S("provideType");
            var items = st.List("services").OfType<JsonObject>().Where(x => type == null || J.S(x, "provideType") == type).Select(x => WebItem(st, x));
            return Store.Page(items, r.I("pageNumber", 1), r.I("pageSize", 20));
        });
        On("service/getServiceInfo", r => WebItem(st, st.RefItem("services", r.S("id", "_")) ?? throw Err("服务不存在")));
        On("articles/aboutUs", r => WebItem(st, (JsonObject)st.Ref["aboutUs"]!));
        On("index/getHomeImages", r => J.Arr(st.List("homeImages").Select(x => (JsonNode?)st.Abs(J.Str(x)))));
        On("information/getNewsList", r =>
        {
            var news = st.List("news").OfType<JsonObject>().Select(x =>
            {
                var o = J.Clone(x);
                o["imageUrl"] = st.Abs(J.S(x, "imageUrl"));
                return o;
            });
            return Store.Page(news, r.I("currentPage", 1), r.I("currentRowPerPage", 10));
        });

        // ---- messages ----
        On("messages/queryMessageList", r =>
        {
            var uid = r.Uid;
            var mine = st.Messages.AsEnumerable().Reverse().Where(m => J.S(m, "userId") == uid).Select(m => J.Clone(m, "userId"));
            return Store.Page(mine, r.I("pageNumber", 1), r.I("pageSize", 20));
        });
        // The message list calls this when an unread message is opened: it marks the messages read.
        On("messages/delMessage", r =>
        {
            var uid = r.Uid;
            var ids = r.Ids("ids", "id");
            var mine = st.Messages.Where(m => J.S(m, "userId") == uid && ids.Contains(J.S(m, "id"))).ToList();
            if (mine.Count == 0) throw Err("消息不存在");
            foreach (var m in mine) m["isRead"] = 1;
            return Done;
        });

        // ---- orders ----
        On("cart/purchaseConfirm", r =>
        {
            var me = r.Me;
            var g = st.GoodsById(r.S("goodsId")) ?? throw Err("车源不存在");
            return new JsonObject
            {
                ["addressList"] = J.Arr(st.AddressesOf(r.Uid).Select(a => J.Clone(a))),
                ["paytypes"] = st.List("payTypes").DeepClone(), ["goods"] = st.CarInfo(g, me)
            };
        });

        On("orders/subOrders", r =>
        {
            var uid = r.Uid;
            var g = st.GoodsById(r.S("code", "goodsId", "carsinfoId")) ?? throw Err("车源不存在");
            if (J.S(g, "isSellOut") == "1" || J.S(g, "isSale") != "1") throw Err("该车源已售出或已下架");
            if (st.SellerOf(g) == uid) throw Err("不能购买自己店铺的车源");
            var self = r.S("isself", "kjpeisongId") == "1";
            var addr = st.AddressesOf(uid).FirstOrDefault(a => J.S(a, "id") == r.S("consigneeId", "kjaddrId"));
            if (addr == null && !self) throw Err("请选择收货地址");
            if (st.RefItem("payTypes", r.S("payway", "kjpayId"), "value") == null) throw Err("请选择支付方式");
            var price = J.S(g, "sellerPrice");
            var user = st.UserById(uid)!;
            var order = new JsonObject
            {
                ["orderId"] = st.NewId(), ["orderNo"] = DateTime.Now.ToString("yyyyMMdd") + (st.Orders.Count + 1).ToString("D4"),
                ["buyerId"] = uid, ["shopId"] = J.S(g, "shopId"), ["goodsId"] = J.S(g, "goodsId"), ["price"] = price, ["earnest"] = st.Earnest(price),
                ["payway"] = r.S("payway", "kjpayId"), ["isself"] = self ? "1" : "0", ["remarks"] = r.S("remarks", "kjremark"),
                ["orderTime"] = Store.Now, ["hasPay"] = "0", ["logs"] = new JsonArray(),
                ["receiver"] = new JsonObject
                {
                    ["userName"] = J.S(addr, "userName") ?? J.S(user, "userName") ?? J.S(user, "loginName"),
                    ["userAddress"] = addr == null ? "客户自提" : $"{J.S(addr, "areaName1")}{J.S(addr, "areaName2")}{J.S(addr, "areaName3")}{J.S(addr, "address")}",
                    ["userContact"] = J.S(addr, "userPhone") ?? J.S(user, "userPhone")
                }
            };
            st.Orders.Add(order);
            g["isSellOut"] = "1";
            st.SetState(order, 0);
            var p = st.Ref["platform"];
            return new JsonObject
            {
                ["phone"] = J.S(p, "phone"), ["qqNo"] = J.S(p, "qqNo"), ["bankName"] = J.S(p, "bankName"), ["cardNo"] = J.S(p, "cardNo"),
                ["orderNo"] = J.S(order, "orderNo"), ["orderEarnest"] = J.S(order, "earnest"), ["platformName"] = J.S(p, "platformName"),
                ["orderDetailUrl"] = $"{st.Base}Api/orders/getOrderDetails?orderId={J.S(order, "orderId")}"
            };
        });

        On("orders/getUserOrdersList", r =>
        {
            var uid = r.Uid;
            var tab = OrderTab(r, BuyerTabs, 3);
            // 待发货 covers the orders the seller has not shipped yet, 待确认 those in delivery, 待评价 the completed ones.
            var mine = st.Orders.AsEnumerable().Reverse().Where(o => J.S(o, "buyerId") == uid && tab switch
            {
                0 => J.Int(o["status"]) <= 2,
                1 => J.Int(o["status"]) == 3,
                2 => J.Int(o["status"]) == 4,
                _ => true
            });
            return Store.Page(mine.Select(st.OrderItem), r.I("pageNum", 1), r.I("pageSize", 20));
        });

        On("orders/queryShopOrders", r =>
        {
            var uid = r.Uid;
            var tab = OrderTab(r, SellerTabs, 5);
            var mine = st.Orders.AsEnumerable().Reverse().Where(o => st.SellerOf(o) == uid && (tab is < 0 or > 4 || J.Int(o["status"]) == tab));
            return Store.Page(mine.Select(st.OrderItem), r.I("pageNum", 1), r.I("pageSize", 20));
        });

        On("orders/getOrderDetails", r =>
        {
            var me = r.Me;
            var o = FindOrder(st, r);
            if (J.S(o, "buyerId") != r.Uid && st.SellerOf(o) != r.Uid) throw Err("无权查看该订单");
            return st.OrderDetail(o, me);
        });

        On("orders/shopOrderAccept", r => Move(st, r, 0, true));
        On("orders/shopOrderProduce", r => Move(st, r, 1, true));
        On("orders/shopOrderDelivery", r => Move(st, r, 2, true));
        On("orders/orderConfirm", r => Move(st, r, 3, false));
    }

    static JsonArray PersonAttr(Store st, JsonObject? g) => st.Factors("configAttrs", check: x => Store.Attrs(g).Contains(J.S(x, "name")));
    static string UserAttr(JsonObject? g) => J.S(g, "userAttr") is { } s && s != "[]" ? s : "";

    static JsonObject WebItem(Store st, JsonObject x)
    {
        var o = J.Clone(x, "provideType");
        o["img"] = st.Abs(J.S(x, "img"));
        return o;
    }

    static JsonNode SaveCustom(Store st, Req r, string kind)
    {
        var uid = r.Uid;
        string? Pick(string name, string list) => st.RefName(list, r.S(name + "Id")) ?? r.S(name);
        string? low = r.S("CustomizeCarByExceptPriceLow"), high = r.S("CustomizeCarByExceptPriceHigh");
        if (r.S("CustomizeCarUserName") == null || r.S("CustomizeCarPhoneNumber") == null) throw Err("请填写联系人和联系电话");
        st.UseSmsCode(r.S("CustomizeCarPhoneNumber"), kind == "made" ? "3" : "4", r.S("validateCode"));
        st.Customs.Add(new JsonObject
        {
            ["userId"] = uid, ["kind"] = kind,
            ["carSource"] = Pick("CustomizeCarBySourceType", "carSources"), ["brandName"] = Pick("CustomizeCarByBrand", "brands"),
            ["modelName"] = Pick("CustomizeCarByModel", "models"), ["inColorName"] = Pick("CustomizeCarByInnerColor", "colors"),
            ["outColorName"] = Pick("CustomizeCarByOutterColor", "colors"),
            ["carPrice"] = low == null && high == null ? null : $"{string.Join("-", new[] { low, high }.OfType<string>())}万元",
            ["carPersonal"] = r.S("CustomizeCarDefaultPersonal"), ["userName"] = r.S("CustomizeCarUserName"),
            ["userPhone"] = r.S("CustomizeCarPhoneNumber"), ["createdDate"] = Store.Now, ["status"] = "待审核",
            ["otherRequest"] = r.S("CustomizeCarByOtherRequire", "OtherRequest"),
            ["bookTime"] = st.RefName("bookTimes", r.S("BookTimeId")) ?? r.S("SeeKCarByBookTime")
        });
        return Done;
    }

    static JsonNode ListCustoms(Store st, Req r, string kind)
    {
        var uid = r.Uid;
        // customType is EnumCustomizeType: 0 all, 1 awaiting review, 2 approved.
        var status = r.I("customType", 0) switch { 1 => "待审核", 2 => "已通过", _ => null };
        var mine = st.Customs.AsEnumerable().Reverse()
            .Where(c => J.S(c, "userId") == uid && J.S(c, "kind") == kind && (status == null || J.S(c, "status") == status))
            .Select(c => J.Clone(c, "userId", "kind"));
        return Store.Page(mine, r.I("pageNumber", 1), r.I("pageSize", 20));
    }

    /// <summary>The order list tab, sent as the enum number or the enum name.</summary>
    static int OrderTab(Req r, Dictionary<string, int> names, int all)
    {
        var s = r.S("orderType");
        return int.TryParse(s, out var i) ? i : s != null && names.TryGetValue(s, out i) ? i : all;
    }

    static JsonObject FindOrder(Store st, Req r) =>
        st.Orders.FirstOrDefault(o => J.S(o, "orderId") == r.S("orderId", "_")) ?? throw Err("订单不存在");

    /// <summary>Moves an order one state on, from the given state, for its seller or its buyer.</summary>
    static JsonNode Move(Store st, Req r, int from, bool bySeller)
    {
        var uid = r.Uid;
        var o = FindOrder(st, r);
        if ((bySeller ? st.SellerOf(o) : J.S(o, "buyerId")) != uid) throw Err("无权操作该订单");
        var state = J.Int(o["status"]);
        if (state != from) throw Err($"订单当前状态为“{Store.OrderStates[state]}”，不能进行此操作");
        st.SetState(o, from + 1);
        return Done;
    }
}
