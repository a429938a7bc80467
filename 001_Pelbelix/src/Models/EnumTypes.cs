/*
 * Defines the enums that share status, role, page, service and input codes across models, view
 * models and services. Every member has an explicit integer, so reordering or inserting members
 * does not change stored or transmitted values.
 */
using Xamarin.Forms;

namespace Pelbelix.Models
{
    public enum EnumAccountInputType
    {
        UserName = 0,
        QQ = 1,
        Email = 2
    };

    public enum EnumPurchaseOrderStatus
    {
        /// <summary>
        /// 全部 sits after the real statuses, so filtering by 0 to 2 never includes it.
        /// </summary>
        全部 = 3,
        待发货 = 0,
        待确认 = 1,
        待评价 = 2
    }

    public enum EnumOrderStatus
    {
        /// <summary>
        /// Here 全部 is 5, one past 已完成, unlike EnumProductStatus and EnumCustomizeType, where 全部 is
        /// 0.
        /// </summary>
        全部 = 5,
        待受理 = 0,
        已受理 = 1,
        备货中 = 2,
        配送中 = 3,
        已完成 = 4
    }

    public enum EnumOrderType
    {
        卖家 = 0,
        买家 = 1
    }

    public enum EnumProductStatus
    {
        全部 = 0,
        出售中 = 1,
        待审核 = 2,
        下架 = 3
    }

    public enum EnumCustomizeType
    {
        全部 = 0,
        待审核 = 1,
        已通过 = 2,
    }

    public enum EnumCustomizeColorType
    {
        In = 0,
        Out = 1
    }
    public enum EnumCarFuel
    {
        汽油 = 0,
        柴油 = 1
    }

    public enum EnumPage
    {
        BuyerHomePage = 0,
        SellerHomePage = 1,
        CarNewsPage = 2,
        FindCarPage = 3,
        ServicePage = 4,
        MyAccountPage = 5,
        OverseasStoragePage = 6
    }

    public enum EnumNavBottomTap
    {
        None=0,
        Home=1,
        FindCar=2,
        CarNews = 3,
        MyAccount = 4,
        OverseaStorage = 5
    }

    public enum EnumUserRole
    {
        Buyer = 0,
        Seller = 1
    }

    public enum EnumBuyerService
    {
        None=0,
        /// <summary>
        /// Values are not consecutive, so adding a service needs its exact code, not the next
        /// number.
        /// </summary>
        分期服务=44,
        改装服务=37,
        挂牌服务=38,
        保养维修=43,
        车辆保险=34,
        物流运输=33,
    }

    public enum EnumSellerService
    {
        None=0,
        /// <summary>
        /// Codes 39 to 42 lie inside the buyer service range, so the two enums cannot be told apart
        /// by value.
        /// </summary>
        开证=39,
        代理=40,
        运输=41,
        报关报检=42,
    }

    public enum EnumPublishInputType
    {
        商品名称=0,
        车架号=1,
        销售价=2,
        到货港=3,
        发货港=4,
        车辆手续=5,
        汽车排量=6
    };
    public enum EnumImageType
    {
        /// <summary>
        /// These values match the type codes documented for IAccountService.UpLoadImage.
        /// </summary>
        用户头像 = 0,
        商铺头像 = 1,
        车 = 2
    }

    public enum EnumEditAddressType
    {
        Add = 0,
        Edit = 1
    }
}
