/*
 * Request and response shapes bound by member name. The reset-password and SMS payloads carry
 * phone, code and password strings, and ShopAndCarList pairs one shop with its list of favorite
 * items.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pelbelix.Models
{
    public class ResetPwdItem
    {
        public string phoneNumber{ get; set; }

        public string newPassword{ get; set; }

        public string newRePassword{ get; set; }

        public string validateCode{ get; set; }
    }

    public class SendSmsItem
    {
        public string phoneNumber { get; set; }

        public string validateCode { get; set; }

        public string sysCode { get; set; }
    }

    public class ShopAndCarList
    {
        /// <summary>
        /// Gets or sets the goods list.
        /// </summary>
        /// <value>The goods list.</value>
        public List<MyFavoriteItem> goodsList { get; set; }

        public ShopInfo shopInfo { get; set; }
    }


}
