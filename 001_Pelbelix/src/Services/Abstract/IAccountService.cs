/*
 * Declares the account operations: SMS, registration, login, password, profile, favourites,
 * addresses, shop and customisation queries, and about-us content. Every method is async and wraps
 * its result in ServiceResponse, so callers check the response rather than catching failures. List
 * queries take a page number and page size.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbelix.NetWork;
using Pelbelix.Models;

namespace Pelbelix.Services.Abstract
{
    public interface IAccountService
    {
        /// <summary>
        /// Takes a SendSmsItem and reports success as a bool.
        /// </summary>
        Task<ServiceResponse<bool>> PostSendSMS(SendSmsItem item);
        Task<ServiceResponse<User>> Register(User user);
        Task<ServiceResponse<List<SiteItem>>> GetSiteList(string siteId);
        /// <summary>
        /// Takes an untyped object, so the caller decides the login payload's shape.
        /// </summary>
        Task<ServiceResponse<User>> Login(object user);
        /// <summary>
        /// 退出登录
        /// </summary>
        /// <returns></returns>
        Task<ServiceResponse<bool>> LogOff();
        Task<ServiceResponse<bool>> ResetPassword(ResetPwdItem item);
        /// <summary>
        /// Like Login, it accepts any object as the request body.
        /// </summary>
        Task<ServiceResponse<bool>> ChangePassword(object item);
        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="data">image data</param>
        /// <param name="type">0 头像 1 销售商头像 2 车</param>
        /// <returns></returns>
        Task<ServiceResponse<PathItem>> UpLoadImage(byte[] data, EnumImageType type);
        Task<ServiceResponse<bool>> UpdateRegisterInfo(User user);
        /// <summary>
        /// 我的收藏
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        Task<ServiceResponse<List<MyFavoriteItem>>> GetMyFavoriteItemList(int pageNumber, int pageSize);
        /// <summary>
        /// 添加收藏 
        /// </summary>
        /// <param name="goodId"></param>
        /// <returns></returns>
        Task<ServiceResponse<bool>> AddFavorite(string goodId);
        /// <summary>
        /// 删除收藏
        /// </summary>
        /// <param name="goodId"></param>
        /// <returns></returns>
        Task<ServiceResponse<bool>> DeleteFavorite(string goodId);
        /// <summary>
        /// 意见反馈
        /// </summary>
        /// <param name="feedbackText"></param>
        /// <returns></returns>
        Task<ServiceResponse<bool>> SendFeedback(string feedbackText);

        /// <summary>
        /// Returns a shop together with one page of its cars in a single response.
        /// </summary>
        Task<ServiceResponse<ShopAndCarList>> GetCarStoreAndCarList(string shopId, int pageNumber, int pageSize);

        /// <summary>
        /// Returns the created AddressItem, while edit and delete only report success.
        /// </summary>
        Task<ServiceResponse<AddressItem>> AddressAdd(AddressItem address);
        Task<ServiceResponse<bool>> AddressEdit(AddressItem address);
        Task<ServiceResponse<bool>> AddressDelete(string addressId);

        Task<ServiceResponse<List<AddressItem>>> GetAddressList();

        Task<ServiceResponse<ShopInfo>> GetMyCarShop();

        /// <summary>
        /// Shares its filter enum and paging with GetMySeekCaritems; the two differ only in which
        /// list they fetch.
        /// </summary>
        Task<ServiceResponse<List<MyCustomizeItem>>> GetMyCustomizeitems(EnumCustomizeType customType, int pageNumber, int pageSize);
        Task<ServiceResponse<List<MyCustomizeItem>>> GetMySeekCaritems(EnumCustomizeType customType, int pageNumber, int pageSize);

        Task<ServiceResponse<WebItem>> GetAboutUsContent();
    }
}
