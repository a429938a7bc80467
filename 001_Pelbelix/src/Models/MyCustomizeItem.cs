namespace Pelbelix.Models
{
    /// <summary>
    /// One custom order as returned by the account service. Every field is a string, including the
    /// price and the dates.
    /// </summary>
    public class MyCustomizeItem
    {
        /// <summary>
        ///     车源id
        /// </summary>
        public string carSource { get; set; }

        /// <summary>
        ///     品牌名
        /// </summary>
        public string brandName { get; set; }

        /// <summary>
        ///     型号名
        /// </summary>
        public string modelName { get; set; }

        /// <summary>
        /// 品牌型号名
        /// </summary>
        public string brandModelName
        {
            // Joined without a separator: brandName "A" and modelName "B" give "AB". A null part
            // counts as empty.
            get { return brandName + modelName; }
        }

        /// <summary>
        ///     内饰颜色
        /// </summary>
        public string inColorName { get; set; }

        /// <summary>
        ///     外饰颜色
        /// </summary>
        public string outColorName { get; set; }

        /// <summary>
        ///     参考价格(五万 零 三千 五百 元)
        /// </summary>
        public string carPrice { get; set; }

        /// <summary>
        ///     默认属性
        /// </summary>
        public string carDefaultAttr { get; set; }

        /// <summary>
        ///     个性化选装
        /// </summary>
        public string carPersonal { get; set; }

        /// <summary>
        ///     联系人
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        ///     联系电话
        /// </summary>
        public string userPhone { get; set; }

        /// <summary>
        ///     其他联系方式
        /// </summary>
        public string otherConnect { get; set; }

        /// <summary>
        ///     创建时间(20/05/2016( 10:40:23 )
        /// </summary>
        public string createdDate { get; set; }

        /// <summary>
        ///     定制状态
        ///     待审核 已通过
        /// </summary>
        public string status { get; set; }

        /// <summary>
        ///     其他需求
        /// </summary>
        public string otherRequest { get; set; }

        /// <summary>
        ///     预约到店时间(20/05/2016(20:40:23)
        /// </summary>
        public string bookTime { get; set; }
    }
}
