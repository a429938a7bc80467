/*
 * Maps a shop record from JSON and builds display strings for its location and contact phones. The
 * extra service contacts arrive as otherConnect. They feed both SellerServicePhone, a single
 * multi-line string, and PhoneList, which has one entry per number and starts with the shop phone.
 * Both are rebuilt on every read.
 */
using System;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Pelbelix.Models
{
    public class ShopInfo
    {
        /// <summary>
        /// The default image path stays in place when the JSON has no shopImg key.
        /// </summary>
        [JsonProperty (PropertyName = "shopImg")]
        public string ShopImg { get; set; } = "Images/Account/image_car_default";

        [JsonProperty (PropertyName = "shopName")]
        public string ShopName { get; set; }

        [JsonProperty (PropertyName = "shopTel")]
        public string ShopTel { get; set; }

        [JsonProperty (PropertyName = "shopId")]
        public string ShopId { get; set; }

        [JsonProperty (PropertyName = "shopAddress")]
        public string ShopAddress { get; set; }

        [JsonProperty (PropertyName = "qqNo")]
        public string QQNo { get; set; }

        [JsonProperty (PropertyName = "shopSn")]
        public string ShopSn { get; set; }

        [JsonProperty (PropertyName = "areaId1")]
        public string AreaId1 { get; set; }

        [JsonProperty (PropertyName = "areaId2")]
        public string AreaId2 { get; set; }

        [JsonProperty (PropertyName = "areaId3")]
        public string AreaId3 { get; set; }

        [JsonProperty (PropertyName = "areaName1")]
        public string AreaName1 { get; set; }

        [JsonProperty (PropertyName = "areaName2")]
        public string AreaName2 { get; set; }

        [JsonProperty (PropertyName = "areaName3")]
        public string AreaName3 { get; set; }

        [JsonProperty (PropertyName = "shopCompany")]
        public string ShopCompany { get; set; }

        [JsonProperty (PropertyName = "shopLicence")]
        public string ShopLicence { get; set; }

        [JsonProperty (PropertyName = "latitude")]
        public string Latitude { get; set; }

        [JsonProperty (PropertyName = "longitude")]
        public string Longitude { get; set; }

        [JsonProperty (PropertyName = "MapLevel")]
        public string MapLevel { get; set; }

        [JsonProperty (PropertyName = "userName")]
        public string UserName { get; set; }

        [JsonProperty (PropertyName = "userPhone")]
        public string UserPhone { get; set; }

        [JsonProperty (PropertyName = "shopEmail")]
        public string ShopEmail { get; set; }

        /// <summary>
        /// Unlike the other fields this binds as an int, so the JSON value must be convertible to
        /// an integer.
        /// </summary>
        [JsonProperty (PropertyName = "sellerReceivedToday")]
        public int SellerReceivedToday { get; set; }

        public string Location {
            get {
                // Joins the three area names with no separator. A null part adds nothing, so when
                // only AreaName1 is set the result is just that name.
                return AreaName1 + AreaName2 + AreaName3;
            }
        }

        [JsonProperty (PropertyName = "otherConnect")]
        public ObservableCollection<User> SellerServiceConnect { get; set; }

        public string SellerServicePhone {
            get {
                // A null list gives the placeholder text, but an empty list gives an empty string.
                // Each contact becomes "name:phone" on its own line.
                if (SellerServiceConnect == null)
                    return "暂无客服人员";
                string phoneNumber = string.Empty;
                foreach (var item in SellerServiceConnect) {
                    phoneNumber += string.Format ("{0}:{1}", item.UserName, item.PhoneNumber) + Environment.NewLine;
                }
                // TrimEnd removes every trailing carriage return and line feed character, which
                // drops the separator after the last contact. Two contacts A and B with phones 1
                // and 2 give "A:1", a newline, then "B:2".
                phoneNumber = phoneNumber.TrimEnd (Environment.NewLine.ToCharArray ());
                return phoneNumber;
            }
        }

        public string[] PhoneList {
            get {
                // The list always starts with the shop phone entry, even when ShopTel is null,
                // then adds one entry per service contact, so two contacts give three entries.
                List<string> sourceList = new List<string> ();
                sourceList.Add ("店铺电话:" + ShopTel);
                if (this.SellerServiceConnect == null)
                    return sourceList.ToArray ();
                foreach (var item in SellerServiceConnect) {
                    sourceList.Add (string.Format ("{0}:{1}", item.UserName, item.PhoneNumber));
                }
                return sourceList.ToArray ();
            }
        }
    }
}
