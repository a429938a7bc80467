// Stand-in for the app's backend (stubs/Server), not the real service: the in-memory store behind
// Program.cs. Every record is a JSON object under the app's wire names (its [JsonProperty] names).
// Reference data and one seller with a shop and its cars come from seed.json. Callers hold the
// lock on the store.
using System.Globalization;
using System.Text.Json.Nodes;

public sealed class ApiError(string code, string message) : Exception(message)
{
    public string Code { get; } = code;
}

/// <summary>
/// Lenient JSON access: keys match exactly first, then ignoring case; numbers and strings read alike.
/// </summary>
public static class J
{
    public static JsonNode? Get(JsonObject? o, string key)
    {
        if (o == null) return null;
        if (o.TryGetPropertyValue(key, out var n)) return n;
        foreach (var p in o)
            if (string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)) return p.Value;
        return null;
    }

    public static string? S(JsonNode? o, string key) => Str(Get(o as JsonObject, key));

    public static string? Str(JsonNode? n) => n switch
    {
        null => null,
        JsonValue v when v.TryGetValue<string>(out var s) => s,
        JsonValue v => v.ToJsonString(),
        _ => n.ToJsonString()
    };

    public static int Int(JsonNode? n) => int.TryParse(Str(n), out var i) ? i : 0;

    public static decimal Dec(string? s) => decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0;

    public static JsonArray Arr(IEnumerable<JsonNode?> items) => new(items.ToArray());

    public static JsonObject Clone(JsonObject o, params string[] drop)
    {
        var c = o.DeepClone().AsObject();
        foreach (var k in drop) c.Remove(k);
        return c;
    }

    /// <summary>
    /// Copies the scalar values that src holds (nulls skipped) under the given keys, or under every
    /// key but the skipped ones when keys is null.
    /// </summary>
    public static void Copy(JsonObject src, JsonObject dst, string[]? keys, params string[] skip)
    {
        foreach (var p in src.ToList())
        {
            if (p.Value is null or JsonObject or JsonArray) continue;
            if (keys != null && !keys.Contains(p.Key, StringComparer.OrdinalIgnoreCase)) continue;
            if (skip.Contains(p.Key, StringComparer.OrdinalIgnoreCase)) continue;
            var key = keys?.First(k => string.Equals(k, p.Key, StringComparison.OrdinalIgnoreCase)) ?? p.Key;
            dst[key] = p.Value.DeepClone();
        }
    }
}

public sealed class Store
{
    public const string Success = "000000", TokenExpired = "100001", NotLoggedIn = "100002", WrongPassword = "100003", Failed = "999999";

    /// <summary>
    /// Order states 0..4 as EnumOrderStatus numbers them, under the texts MyOrderItemViewCell
    /// switches on.
    /// </summary>
    public static readonly string[] OrderStates = { "未受理", "已受理", "备货中", "配送中", "已完成" };
    static readonly string[] StateLogs = { "买家已下单，等待卖家受理", "卖家已受理订单", "卖家正在备货", "卖家已发货，车辆配送中", "买家已确认收货，交易完成" };

    /// <summary>Goods fields that hold a reference id, its list in seed.json and the field for its name.</summary>
    static readonly (string Field, string List, string Name)[] Named =
    {
        ("brandId", "brands", "brandName"), ("carsCommonId", "models", "carsCommonName"), ("carSource", "carSources", "carSourceName"),
        ("carYear", "years", "carYearName"), ("fuelOil", "oilTypes", "fuelOilName"), ("resourceState", "resourceStates", "resourceStateName"),
        ("templateId", "templates", "CarsTemplateName"), ("outterColorId", "colors", "outterColor"), ("innerColorId", "colors", "innerColor")
    };

    static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

    public readonly JsonObject Ref;
    public readonly List<JsonObject> Users, Shops, Goods;
    public readonly List<JsonObject> Addresses = new(), Favorites = new(), Orders = new(), Messages = new(), Customs = new(), Feedback = new();
    public readonly Dictionary<string, string> Tokens = new();
    public readonly Dictionary<string, (byte[] Data, string Type)> Images = new();
    /// <summary>The code last texted to each phone, under sysCode:phone (1 register, 2 reset, 3 customise, 4 seek).</summary>
    public readonly Dictionary<string, string> SmsCodes = new();
    /// <summary>scheme://host/ of the request being answered, for image addresses.</summary>
    public string Base = "/";
    int seq = 1000;

    public Store()
    {
        using var s = typeof(Store).Assembly.GetManifestResourceStream("seed.json")!;
        Ref = JsonNode.Parse(s)!.AsObject();
        Users = Take("users");
        Shops = Take("shops");
        Goods = Take("goods");
        foreach (var g in Goods) Normalize(g);
        // Art that the seed names but does not ship is served as a blank placeholder.
        foreach (var path in Strings(Ref).Concat(Shops.SelectMany(Strings)).Concat(Goods.SelectMany(Strings)))
            if (path.StartsWith("images/")) Images[path[7..]] = (Blank, "image/png");
    }

    List<JsonObject> Take(string name)
    {
        var list = List(name).Select(x => x!.DeepClone().AsObject()).ToList();
        Ref.Remove(name);
        return list;
    }

    static IEnumerable<string> Strings(JsonNode? n) => n switch
    {
        JsonObject o => o.SelectMany(p => Strings(p.Value)),
        JsonArray a => a.SelectMany(Strings),
        JsonValue v when v.TryGetValue<string>(out var s) => new[] { s },
        _ => Array.Empty<string>()
    };

    public string NewId() => (++seq).ToString();
    public static string Now => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    public static ApiError Err(string message) => new(Failed, message);

    /// <summary>Picks the code to text to the phone for that purpose, in place of any sent before.</summary>
    public string NewSmsCode(string? phone, string? kind) => SmsCodes[kind + ":" + phone] = Random.Shared.Next(1000000).ToString("D6");

    /// <summary>Takes the code texted to the phone for that purpose; a wrong one is refused. Registering and resetting use
    /// the code up on any attempt; customising and seeking keep it through a wrong one.</summary>
    public void UseSmsCode(string? phone, string kind, string? code)
    {
        if (kind is "3" or "4" && SmsCodes.GetValueOrDefault(kind + ":" + phone) != code) throw Err("验证码不正确");
        if (code == null || !SmsCodes.Remove(kind + ":" + phone, out var sent) || sent != code) throw Err("验证码不正确");
    }

    public string? Abs(string? path) => path != null && path.StartsWith("images/") ? Base + path : path;
    public string? Rel(string? address) => address != null && address.StartsWith(Base + "images/") ? address[Base.Length..] : address;

    // ---- reference data ----
    public JsonArray List(string name) => Ref[name] as JsonArray ?? new JsonArray();
    public JsonObject? RefItem(string list, string? id, string key = "id") =>
        id == null ? null : List(list).OfType<JsonObject>().FirstOrDefault(x => J.S(x, key) == id);
    public string? RefName(string list, string? id) => J.S(RefItem(list, id), "name");

    /// <summary>A reference list as FactorItems, each unselected unless checked says otherwise.</summary>
    public JsonArray Factors(string list, Func<JsonObject, bool>? where = null, Func<JsonObject, bool>? check = null) =>
        J.Arr(List(list).OfType<JsonObject>().Where(x => where?.Invoke(x) ?? true).Select(x =>
        {
            var o = J.Clone(x);
            o["is_checked"] = check?.Invoke(x) == true ? "10" : "0";
            return o;
        }));

    public void FillAreaNames(JsonObject o)
    {
        for (int i = 1; i <= 3; i++)
            if (RefItem("sites", J.S(o, "areaId" + i), "areaId") is { } site) o["areaName" + i] = J.S(site, "areaName");
    }

    // ---- users and shops ----
    public JsonObject? UserById(string? id) => Users.FirstOrDefault(u => J.S(u, "userId") == id);
    public JsonObject? UserByToken(string? token) =>
        token != null && Tokens.TryGetValue(token, out var id) ? UserById(id) : null;
    public JsonObject? UserByAccount(string? account) =>
        account == null ? null : Users.FirstOrDefault(u => J.S(u, "userPhone") == account || J.S(u, "loginName") == account);

    public string Login(JsonObject user)
    {
        var token = Guid.NewGuid().ToString("N");
        Tokens[token] = J.S(user, "userId")!;
        return token;
    }

    public void EndSessions(string userId)
    {
        foreach (var t in Tokens.Where(t => t.Value == userId).Select(t => t.Key).ToList()) Tokens.Remove(t);
    }

    public JsonObject UserOut(JsonObject user, string? token)
    {
        var o = J.Clone(user, "password");
        if (J.S(o, "userPhoto") is { } photo) o["userPhoto"] = Abs(photo);
        if (token != null) o["token"] = token;
        return o;
    }

    public JsonObject? ShopById(string? id) => Shops.FirstOrDefault(s => J.S(s, "shopId") == id);
    public JsonObject? ShopOf(string? userId) => Shops.FirstOrDefault(s => J.S(s, "userId") == userId);

    public JsonObject OpenShop(JsonObject u)
    {
        var shop = new JsonObject { ["shopId"] = NewId(), ["userId"] = J.S(u, "userId") };
        J.Copy(u, shop, new[] { "shopName", "shopTel", "shopAddress", "shopCompany", "shopLicence", "shopImg", "areaId1", "areaId2", "areaId3",
            "areaName1", "areaName2", "areaName3", "latitude", "longitude", "userName", "userPhone", "qqNo" });
        shop["qqNo"] ??= J.S(u, "userQQ");
        shop["MapLevel"] = J.S(u, "mapLevel");
        shop["shopEmail"] = J.S(u, "userEmail");
        shop["otherConnect"] = new JsonArray();
        FillAreaNames(shop);
        Shops.Add(shop);
        return shop;
    }

    public JsonObject ShopOut(JsonObject shop)
    {
        var o = J.Clone(shop, "userId");
        o["shopImg"] = Abs(J.S(o, "shopImg"));
        return o;
    }

    // ---- goods ----
    public JsonObject? GoodsById(string? id) => Goods.FirstOrDefault(g => J.S(g, "goodsId") == id);
    public IEnumerable<JsonObject> OnSale() =>
        Goods.AsEnumerable().Reverse().Where(g => J.S(g, "isSale") == "1" && J.S(g, "isSellOut") != "1");

    /// <summary>
    /// Turns a name sent in place of an id into the id, and writes the display names beside the ids.
    /// </summary>
    public void Normalize(JsonObject g)
    {
        foreach (var (field, list, name) in Named)
        {
            var v = J.S(g, field);
            var id = RefItem(list, v) != null ? v : J.S(RefItem(list, v, "name"), "id") ?? v;
            g[field] = id;
            g[name] = RefName(list, id) ?? J.S(g, name);
        }
        g["isSale"] = J.S(g, "isSale") is "0" or "下架" ? "0" : "1";
        g["isSaleName"] = J.S(g, "isSale") == "1" ? "上架" : "下架";
        g["isSellOut"] = J.S(g, "isSellOut") == "1" ? "1" : "2";
        g["gallery"] ??= new JsonArray();
    }

    public bool Matches(JsonObject g, string? keyword) => keyword == null ||
        new[] { "goodsName", "brandName", "carsCommonName", "CarsTemplateName", "carSourceName" }
            .Any(k => J.S(g, k)?.Contains(keyword, StringComparison.OrdinalIgnoreCase) == true);

    public IEnumerable<JsonObject> Gallery(JsonObject g) => (g["gallery"] as JsonArray ?? new JsonArray()).OfType<JsonObject>();
    public JsonArray GalleryOut(JsonObject g) => J.Arr(Gallery(g).Select(x =>
    {
        var o = J.Clone(x);
        o["goodsImg"] = Abs(J.S(x, "goodsImg"));
        o["goodsThumbs"] = Abs(J.S(x, "goodsThumbs") ?? J.S(x, "goodsImg"));
        return o;
    }));
    public string? FirstImage(JsonObject g) =>
        Abs(J.S(Gallery(g).FirstOrDefault(x => J.S(x, "isDefault") == "1") ?? Gallery(g).FirstOrDefault(), "goodsImg"));

    /// <summary>The "A*B*" configuration string as its names; "[]" stands for none.</summary>
    public static string[] Attrs(JsonObject? g) =>
        (J.S(g, "personAttr") ?? "").Split('*', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Where(x => x != "[]").ToArray();

    public string Earnest(string? price) =>
        Math.Round(J.Dec(price) * J.Dec(J.S(Ref["platform"], "earnestRate")), 2).ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>A goods record as CarInfo; the flags depend on who asks.</summary>
    public JsonObject CarInfo(JsonObject g, JsonObject? me)
    {
        string id = J.S(g, "goodsId")!, price = J.S(g, "sellerPrice") ?? "0", uid = J.S(me, "userId") ?? "";
        var desc = J.S(g, "userAttr");
        return new JsonObject
        {
            ["goodsId"] = id, ["goodsSn"] = "SN" + id.PadLeft(6, '0'), ["goodsNumber"] = J.S(g, "goodsNumber"),
            ["car_engine_displacement"] = J.S(g, "displacement"), ["goodsPort"] = J.S(g, "goodsPort"), ["formality"] = J.S(g, "formality"),
            ["goodsName"] = J.S(g, "goodsName"), ["goodsImg"] = FirstImage(g), ["platformPrice"] = price, ["sellerPrice"] = price,
            ["carSource"] = J.S(g, "carSourceName") ?? "", ["resourceState"] = J.S(g, "resourceStateName") ?? "",
            ["fuelOil"] = J.S(g, "fuelOilName") ?? "", ["carYear"] = J.S(g, "carYearName") ?? "",
            ["isFavoriteGoods"] = Favorites.Any(f => J.S(f, "userId") == uid && J.S(f, "goodsId") == id) ? "1" : "0",
            ["innerColor"] = J.S(g, "innerColor"), ["outterColor"] = J.S(g, "outterColor"), ["code"] = id,
            ["goodEarnest"] = Earnest(price), ["orderPrice"] = price, ["goodsDesc"] = desc == "[]" ? "" : desc,
            ["isSeller"] = ShopOf(uid) != null ? "1" : "0", ["isSellOut"] = J.S(g, "isSellOut")
        };
    }

    /// <summary>CarInfo plus the shop and search fields of FindCarResultItem.</summary>
    public JsonObject FindItem(JsonObject g, JsonObject? me)
    {
        var o = CarInfo(g, me);
        var shop = ShopById(J.S(g, "shopId"));
        o["shopId"] = J.S(shop, "shopId");
        o["shopName"] = J.S(shop, "shopName");
        o["shopImg"] = Abs(J.S(shop, "shopImg"));
        o["brandId"] = J.S(g, "brandId");
        o["innerColorId"] = J.S(g, "innerColorId");
        o["outterColorId"] = J.S(g, "outterColorId");
        o["CarTradingVolume"] = Goods.Count(x => J.S(x, "shopId") == J.S(g, "shopId") && J.S(x, "isSellOut") == "1").ToString();
        o["HasCarPicture"] = Gallery(g).Any();
        return o;
    }

    public static JsonArray Page(IEnumerable<JsonNode> items, int page, int size)
    {
        size = size <= 0 ? 20 : size;
        return J.Arr(items.Skip((Math.Max(page, 1) - 1) * size).Take(size));
    }

    // ---- addresses ----
    public List<JsonObject> AddressesOf(string uid) => Addresses.Where(a => J.S(a, "userId") == uid).ToList();

    /// <summary>Keeps exactly one default address per user: the one given, else the first.</summary>
    public void SetDefault(string uid, JsonObject? chosen)
    {
        var mine = AddressesOf(uid);
        chosen ??= mine.FirstOrDefault(a => J.S(a, "isDefault") == "1") ?? mine.FirstOrDefault();
        foreach (var a in mine) a["isDefault"] = a == chosen ? "1" : "0";
    }

    // ---- messages and orders ----
    public void Message(string? userId, string content) => Messages.Add(new JsonObject
    {
        ["id"] = Messages.Count + 1, ["userId"] = userId, ["createTime"] = Now, ["content"] = content, ["isRead"] = 0
    });

    public string? SellerOf(JsonObject order) => J.S(ShopById(J.S(order, "shopId")), "userId");

    /// <summary>Sets an order's state, logs it and tells the other party.</summary>
    public void SetState(JsonObject order, int state)
    {
        order["status"] = state;
        (order["logs"] as JsonArray)!.Add(new JsonObject { ["logTime"] = Now, ["logContent"] = StateLogs[state] });
        var to = state is 0 or 4 ? SellerOf(order) : J.S(order, "buyerId");
        Message(to, $"订单{J.S(order, "orderNo")}：{StateLogs[state]}");
    }

    public JsonObject OrderItem(JsonObject o)
    {
        var g = GoodsById(J.S(o, "goodsId"))!;
        var shop = ShopById(J.S(o, "shopId"));
        return new JsonObject
        {
            ["orderId"] = J.S(o, "orderId"), ["orderNo"] = J.S(o, "orderNo"),
            ["goodsList"] = new JsonArray(new JsonObject { ["goodsId"] = J.S(g, "goodsId"), ["goodsName"] = J.S(g, "goodsName"), ["goodsImg"] = FirstImage(g) }),
            ["userName"] = J.S(o["receiver"], "userName"), ["userAddress"] = J.S(o["receiver"], "userAddress"), ["orderTime"] = J.S(o, "orderTime"),
            ["earnestMoney"] = J.S(o, "earnest"), ["totalMoney"] = J.S(o, "price"), ["orderStatus"] = OrderStates[J.Int(o["status"])],
            ["hasPay"] = J.S(o, "hasPay"), ["isAppraises"] = "0", ["shopName"] = J.S(shop, "shopName")
        };
    }

    public JsonObject OrderDetail(JsonObject o, JsonObject me)
    {
        var g = GoodsById(J.S(o, "goodsId"))!;
        var p = Ref["platform"];
        var item = CarInfo(g, me);
        item["goodsPort"] = J.S(g, "goodsPort");
        item["orderMoney"] = J.S(o, "price");
        item["goodsEarnest"] = J.S(o, "earnest");
        item["shopName"] = J.S(ShopById(J.S(o, "shopId")), "shopName");
        return new JsonObject
        {
            ["logs"] = o["logs"]!.DeepClone(),
            ["orderInfo"] = new JsonObject
            {
                ["orderNo"] = J.S(o, "orderNo"), ["orderType"] = J.S(o, "isself") == "1" ? "客户自提" : "店家配送", ["goodsPort"] = J.S(g, "goodsPort"),
                ["arrivalTime"] = J.S(g, "arrivalTime"), ["orderTime"] = J.S(o, "orderTime"), ["orderStatus"] = OrderStates[J.Int(o["status"])]
            },
            ["receiverInfo"] = o["receiver"]!.DeepClone(),
            ["payInfo"] = new JsonObject
            {
                ["bankName"] = J.S(p, "bankName"), ["cardNo"] = J.S(p, "cardNo"), ["contact"] = J.S(p, "phone"), ["qqNo"] = J.S(p, "qqNo"), ["hasPay"] = J.S(o, "hasPay")
            },
            ["goodsList"] = new JsonArray(item)
        };
    }

    // ---- images ----
    public JsonObject SaveImage(byte[] data, string? fileName, string? size, string? type, string? ext)
    {
        if (data.Length == 0) throw Err("没有收到图片数据");
        if (size != null && size != data.Length.ToString()) throw Err("图片大小与文件不符");
        ext = ext?.Trim('.').ToLowerInvariant();
        var name = new string((fileName ?? "image").Where(c => char.IsAsciiLetterOrDigit(c) || c is '.' or '_' or '-').ToArray());
        if (!name.Contains('.') && !string.IsNullOrEmpty(ext))
            name = (name.EndsWith(ext) ? name[..^ext.Length] : name) + "." + ext;
        name = $"{(type is "0" or "1" ? type : "2")}_{NewId()}_{name}";
        var mime = Path.GetExtension(name).ToLowerInvariant() switch
        {
            ".png" => "image/png", ".jpg" or ".jpeg" => "image/jpeg", ".gif" => "image/gif", _ => "application/octet-stream"
        };
        Images[name] = (data, mime);
        // No thumbnails are made: the thumbnail is the image itself.
        var path = "images/" + name;
        return new JsonObject { ["url"] = path, ["uri"] = Abs(path), ["thumbnail_url"] = path, ["thumbnail_uri"] = Abs(path) };
    }
}
