/*
 * Defines the JSON shapes of a car listing and a car detail response, and the display values drawn
 * from them. ShopCar holds a list of CarInfo records together with their shops. Car wraps one
 * CarInfo under goodsInfo, plus shop data, a gallery and configuration strings. Most of Car's
 * properties read through GoodsInfo, so GoodsInfo must be set before they are read. The derived
 * lists and strings are rebuilt on every read and are not cached.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelbelix.Models.Json;
using Pelbelix.Helpers;

namespace Pelbelix.Models
{
    public class ShopCar
    {
        [JsonProperty (PropertyName = "goodsList")]
        public List<CarInfo> Cars { get; set; }

        [JsonProperty (PropertyName = "shopInfo")]
        public List<ShopInfo> Shops { get; set; }
    }

    /// <summary>
    /// Every field is kept as the raw string from the JSON except Sold, which is read through
    /// BoolConverter.
    /// </summary>
    public class CarInfo
    {
        [JsonProperty (PropertyName = "goodsId")]
        public string Id { get; set; }

        [JsonProperty (PropertyName = "goodsSn")]
        public string ProductNumber { get; set; }

        [JsonProperty (PropertyName = "goodsNumber")]
        public string VinNumber { get; set; }

        [JsonProperty (PropertyName = "car_engine_displacement")]
        public string EngineDisplacement { get; set; }

        [JsonProperty (PropertyName = "goodsPort")]
        public string ArrivingPort { get; set; }

        [JsonProperty (PropertyName = "formality")]
        public string Procedure { get; set; }

        [JsonProperty (PropertyName = "goodsName")]
        public string Title { get; set; }

        [JsonProperty (PropertyName = "goodsImg")]
        public string ImageUrl { get; set; }

        [JsonProperty (PropertyName = "platformPrice")]
        public string Price { get; set; }

        [JsonProperty (PropertyName = "sellerPrice")]
        public string SellerPrice { get; set; }

        [JsonProperty (PropertyName = "carSource")]
        public string CarSource { get; set; }

        /// <summary>
        /// 实车  现车
        /// </summary>
        [JsonProperty (PropertyName = "resourceState")]
        public string Resource { get; set; }

        [JsonProperty (PropertyName = "fuelOil")]
        public string FuelOil { get; set; }

        [JsonProperty (PropertyName = "isFavoriteGoods")]
        public string IsFavorite { get; set; }

        [JsonProperty (PropertyName = "carYear")]
        public string YearModel { get; set; }

        [JsonProperty (PropertyName = "innerColor")]
        public string InnerColor { get; set; }

        [JsonProperty (PropertyName = "outterColor")]
        public string OutterColor { get; set; }

        [JsonProperty (PropertyName = "code")]
        public string Code { get; set; }

        /// <summary>
        /// 保证金
        /// </summary>
        [JsonProperty (PropertyName = "goodEarnest")]
        public string Deposite { get; set; }

        [JsonProperty (PropertyName = "orderPrice")]
        public string OrderPrice { get; set; }

        [JsonProperty (PropertyName = "goodsDesc")]
        public string Detail { get; set; }

        [JsonProperty (PropertyName = "isSeller")]
        public string IsSeller { get; set; }

        /// <summary>
        /// 1 已售出  2未成交
        /// </summary>
        /// <value><c>true</c> if sold; otherwise, <c>false</c>.</value>
        [JsonProperty (PropertyName = "isSellOut")]
        [JsonConverter (typeof(BoolConverter))]
        public bool Sold { get; set; }
    }

    public class Car
    {
        /// <summary>
        /// These read straight from GoodsInfo and have no backing field, so assigning a new
        /// GoodsInfo changes all of them at once.
        /// </summary>
        public string CarId { get { return GoodsInfo.Id; } }

        public string Name { get { return GoodsInfo.Title; } }

        public string Brand { get; set; }

        /// <summary>
        /// Model shows the carSource value of the goods record.
        /// </summary>
        public string Model { get { return GoodsInfo.CarSource; } }

        /// <summary>
        /// Width estimate of 13 per character, so a 4-character Model gives 52. YearModelLen and
        /// FuelLen follow the same rule.
        /// </summary>
        public float ModelLen { get { return 13 * Model.Length; } }

        public string YearModel { get { return GoodsInfo.YearModel; } }

        public float YearModelLen { get { return 13 * YearModel.Length; } }

        public string Fuel { get { return GoodsInfo.FuelOil; } }

        public float FuelLen { get { return 13 * Fuel.Length; } }

        /// <summary>
        /// Appends the 万元 unit to the raw price text, so a price of "12.5" reads "12.5万元". An empty
        /// price still gets the unit.
        /// </summary>
        public string Price { get { return string.Format ("{0}万元", GoodsInfo.Price); } }

        public string ImageUrl { get; set; }

        /// <summary>
        /// True only for the exact string "1". Null, "0" or any other text gives false.
        /// </summary>
        public bool IsSeller {
            get {
                return string.Equals ("1", GoodsInfo.IsSeller);
            }
        }

        public string Description {
            get {
                // Each entry of personal_arr is followed by a space, so "A" and "B" give "A B "
                // with a trailing space. A null or empty list yields the fixed placeholder text
                // instead.
                if (this.personal_arr == null || personal_arr.Count <= 0)
                    return "商家很懒，个性化的配置目前还没有准备好！";
                string description = string.Empty;
                foreach (var item in personal_arr) {
                    description += item + " ";
                }
                return description;
            }
        }

        /// <summary>
        /// Alias of CarImages, so each read builds a new list from gallery.
        /// </summary>
        public List<string> ImageSources { get { return CarImages; } }

        public SysInfo sysInfo{ get; set; }

        /// <summary>
        /// sysInfo, personal_arr and gallery have no JsonProperty and bind under their own member
        /// names.
        /// </summary>
        public List<string> personal_arr{ get; set; }

        [JsonProperty (PropertyName = "shopInfo")]
        public ShopInfo ShopInfo { get; set; }

        public List<CarImageInfo> gallery { get; set; }

        [JsonProperty (PropertyName = "goodsInfo")]
        public CarInfo GoodsInfo { get; set; }

        /// <value>The car thumbs.</value>
        public List<string> CarThumbs {
            // Collects goodsThumbs from each gallery entry in order. A null or empty gallery
            // returns a new empty list, never null.
            get {
                if (this.gallery == null || this.gallery.Count <= 0)
                    return new List<string> ();
                List<string> thumbs = new List<string> ();
                foreach (var item in this.gallery) {
                    thumbs.Add (item.goodsThumbs);
                }
                return thumbs;
            }
        }

        /// <value>The car images.</value>
        public List<string> CarImages {
            // Same walk as CarThumbs but takes goodsImg, so the two lists line up index by index
            // with gallery.
            get {
                if (this.gallery == null || this.gallery.Count <= 0)
                    return new List<string> ();
                List<string> images = new List<string> ();
                foreach (var item in this.gallery) {
                    images.Add (item.goodsImg);
                }
                return images;
            }
        }
    }

    /// <summary>
    /// Contact record whose lowercase member names serve directly as the JSON keys.
    /// </summary>
    public class SysInfo
    {
        public string shopName { get; set; }

        public string qqNo { get; set; }

        public string phoneNo { get; set; }
    }

    /// <summary>
    /// One gallery entry that pairs a full image URL with its thumbnail URL.
    /// </summary>
    public class CarImageInfo
    {
        public string goodsImg { get; set; }

        public string goodsThumbs { get; set; }
    }
}
