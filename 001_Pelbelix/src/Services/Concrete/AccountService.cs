/*
 * Wraps calls to a remote account service as async methods that return ServiceResponse objects.
 * Each method creates its own HttpClient, posts a body to NetworkConstant.BASEURL joined with one
 * of the relative path constants, and copies Value and Message from the reply into a new
 * ServiceResponse of the same type. The body is one of four things: a model object passed through,
 * a string-keyed dictionary of stringified parameters, a bare string, or null. UpLoadImage instead
 * sends raw bytes through PostAsyncFile. The class holds only constant paths, so nothing in it
 * ties one call to another.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbelix.Services.Abstract;
using Pelbelix.NetWork;
using Pelbelix.Models;
using XLabs.Forms.Mvvm;
using Pelbelix.Helpers;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Net.Http;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System.Net.Http.Headers;

namespace Pelbelix.Services.Concrete
{
    /// <summary>
    /// Implements IAccountService. Each path constant below is used by exactly one method, so
    /// renaming a server route means changing one constant.
    /// </summary>
    public class AccountService:IAccountService
    {
        //发送手机验证码
        #region 发送手机验证码
        private const string USER_REGISTER = "users/userRegist";
        /// <summary>
        /// Paths are joined to BASEURL by plain string concatenation and carry no leading slash, so
        /// the separator has to come from BASEURL. For example, a base ending in "api/" plus
        /// SEND_SMS gives "api/utilityService/sendSMS".
        /// </summary>
        private const string SEND_SMS = "utilityService/sendSMS";
        private const string SITE_LIST = "utilityService/getSiteList";
        private const string USER_LOGIN = "users/Login";
        private const string USER_LOGOUT = "users/logOff";
        private const string RESET_PWD = "users/resetPassword";
        private const string UPDATE_PWD = "users/updatePassword";
        private const string UPLOAD_IMAGE = "utilityService/uploadImages";
        private const string UPLOAD_USER_INFO = "users/updateUserInfo";
        private const string GET_FAVORITE_LIST = "favorites/queryFavoriteGoods";
        private const string ADD_FAVORITE = "favorites/addFavoriteGoods";
        private const string DELETE_FAVORITE = "favorites/deleteFavoriteGoods";
        private const string SEND_FEEDBACK = "users/sendFeedBack";
        private const string GET_ALLCARS_SHOP = "shops/getAllCarsByShop";
        private const string ADDRESS_ADD = "userAddress/addAdress";
        private const string ADDRESS_EDIT = "userAddress/updateAdress";
        private const string ADDRESS_DELETE = "userAddress/delAdress";
        private const string GET_ADDRESS_LIST = "userAddress/getUserAddress";
        private const string GET_CAR_SHOP = "shops/getMyCarShop";
        private const string GET_MY_CUSTOMIZE_ITEM_LIST = "carCustom/getMyMade";
        private const string GET_MY_SEEKCAR_ITEM_LIST = "carCustom/getMyFinds";
        private const string GET_ABOUT_US_CONTENT = "articles/aboutUs";

        /// <summary>
        /// Posts the SendSmsItem unchanged to SEND_SMS and reads a bool back.
        /// </summary>
        public async Task<ServiceResponse<bool>> PostSendSMS(SendSmsItem item)
        {
            // The client is local to this call, and nothing here sets a base address or headers on
            // it, so the full URL is passed to the post helper every time.
            var client = new HttpClient();

            // The type argument is the type the reply's Value is read as. It matches the
            // ServiceResponse<bool> built below, so the copy needs no conversion.
            var response = await client.PostAsyncJson<bool>(item, NetworkConstant.BASEURL + SEND_SMS);

            var result = new ServiceResponse<bool>();

            // Only Value and Message are carried over. For bool results a false Value can mean
            // either a refusal or no value, and Message is the only other thing the caller gets.
            result.Value = response.Value;
            result.Message = response.Message;

            return result;
        }
        #endregion

        //用户注册
        #region 用户注册
        public async Task<ServiceResponse<User>> Register(User user)
        {
            var client = new HttpClient();

            // Posts the whole User model to USER_REGISTER. The returned Value is whatever User the
            // reply holds, not the object that was passed in.
            var response = await client.PostAsyncJson<User>(user, NetworkConstant.BASEURL + USER_REGISTER);

            ServiceResponse<User> result = new ServiceResponse<User>();

            // Message is set before Value here, the reverse of the other methods. The two
            // assignments are independent, so the order has no effect.
            result.Message = response.Message;
            result.Value = response.Value;

            return result;
        }
        #endregion

        //获取站点列表
        #region 获取站点列表
        public async Task<ServiceResponse<List<SiteItem>>> GetSiteList(string siteId)
        {
            var client = new HttpClient();

            // siteId alone is the whole body, a bare string rather than the keyed dictionary that
            // the paged calls below build.
            var response = await client.PostAsyncJson<List<SiteItem>>(siteId, NetworkConstant.BASEURL + SITE_LIST);

            var result = new ServiceResponse<List<SiteItem>>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //用户登录
        #region 用户登录
        public async Task<ServiceResponse<User>> Login(object user)
        {
            var client = new HttpClient();

            // The parameter is typed object but cast to WxLoginModel. An argument of any unrelated
            // type throws InvalidCastException here, before a request is sent.
            var response = await client.PostAsyncJson<User>((WxLoginModel)user, NetworkConstant.BASEURL + USER_LOGIN);

            var result = new ServiceResponse<User>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //退出账号
        #region 退出账号
        public async Task<ServiceResponse<bool>> LogOff()
        {
            var client = new HttpClient();

            // An empty string is posted as the body, and this method passes no user id or token.
            var response = await client.PostAsyncJson<bool>("", NetworkConstant.BASEURL + USER_LOGOUT);

            var result = new ServiceResponse<bool>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //重置密码
        #region 重置密码
        public async Task<ServiceResponse<bool>> ResetPassword(ResetPwdItem item)
        {
            var client = new HttpClient();

            // The ResetPwdItem is posted as given. The bool reply is the only outcome besides
            // Message.
            var response = await client.PostAsyncJson<bool>(item, NetworkConstant.BASEURL + RESET_PWD);

            var result = new ServiceResponse<bool>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //修改密码
        #region 修改密码
        public async Task<ServiceResponse<bool>> ChangePassword(object item)
        {
            var client = new HttpClient();

            // As in Login, the object parameter is cast before posting. Anything that is not a
            // ChangePwdItem throws InvalidCastException and nothing is sent.
            var response = await client.PostAsyncJson<bool>((ChangePwdItem)item, NetworkConstant.BASEURL + UPDATE_PWD);

            var result = new ServiceResponse<bool>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //上传图片
        #region 上传图片
        public async Task<ServiceResponse<PathItem>> UpLoadImage(byte[] data,EnumImageType type)
        {
            var client = new HttpClient();

            

            // Raw image bytes and the image type go to PostAsyncFile, unlike the other calls, which
            // post one object.
            var response = await client.PostAsyncFile(data, AppConstant.UPLOAD_IMAGE_EXTENSION, type, NetworkConstant.BASEURL + UPLOAD_IMAGE);

            var result = new ServiceResponse<PathItem>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //上传用户信息
        #region 上传用户信息
        public async Task<ServiceResponse<bool>> UpdateRegisterInfo(User user)
        {
            var client = new HttpClient();

            // Posts the full User to UPLOAD_USER_INFO. Unlike Register, only a bool comes back, so
            // the caller keeps its own User object.
            var response = await client.PostAsyncJson<bool>(user, NetworkConstant.BASEURL + UPLOAD_USER_INFO);

            var result = new ServiceResponse<bool>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //获取我的收藏列表
        #region 获取我的收藏列表
        public async Task<ServiceResponse<List<MyFavoriteItem>>> GetMyFavoriteItemList(int pageNumber,int pageSize)
        {
            var client = new HttpClient();

            // Numbers are sent as strings. For example, pageNumber 2 and pageSize 10 become the
            // values "2" and "10". No range is checked here, so zero or negative values reach the
            // server as given.
            var para = new Dictionary<string, string> { { "pageNumber", pageNumber.ToString() },
                { "pageSize",pageSize.ToString() } };

            var response = await client.PostAsyncJson<List<MyFavoriteItem>>(para, NetworkConstant.BASEURL + GET_FAVORITE_LIST);

            var result = new ServiceResponse<List<MyFavoriteItem>>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //添加收藏
        #region 添加收藏
        public async Task<ServiceResponse<bool>> AddFavorite(string goodId)
        {
            var client = new HttpClient();

            // The key is "goodsId" while the parameter is goodId. A null id is still stored, since
            // Dictionary allows null values.
            var para = new Dictionary<string, string> { { "goodsId", goodId } };

            var response = await client.PostAsyncJson<bool>(para, NetworkConstant.BASEURL + ADD_FAVORITE);

            var result = new ServiceResponse<bool>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //取消收藏
        #region 取消收藏
        public async Task<ServiceResponse<bool>> DeleteFavorite(string goodIds)
        {
            var client = new HttpClient();

            // The key is plural, "goodsIds", against "goodsId" in AddFavorite. The string is sent
            // as one value, so several ids must already be joined by the caller in the form the
            // server reads.
            var para = new Dictionary<string, string> { { "goodsIds", goodIds } };

            var response = await client.PostAsyncJson<bool>(para, NetworkConstant.BASEURL + DELETE_FAVORITE);

            var result = new ServiceResponse<bool>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //提交意见
        #region 提交意见

        public async Task<ServiceResponse<bool>> SendFeedback(string feedbackText)
        {
            var client = new HttpClient();

            // The feedback text goes under the key "feedBackData" with that exact casing. It is
            // not trimmed or checked for empty here.
            var para = new Dictionary<string, string> { { "feedBackData", feedbackText } };

            var response = await client.PostAsyncJson<bool>(para, NetworkConstant.BASEURL + SEND_FEEDBACK);

            var result = new ServiceResponse<bool>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //获取门店车型列表
        #region 获取门店车型列表
        public async Task<ServiceResponse<ShopAndCarList>> GetCarStoreAndCarList(string shopId,int pageNumber, int pageSize)
        {
            var client = new HttpClient();

            // Combines the shop id with the same stringified paging keys as the favorites list.
            // The reply is a single ShopAndCarList object, not a list.
            var para = new Dictionary<string, string>{ { "shopId",shopId},
                {"pageNumber",pageNumber.ToString() },{"pageSize",pageSize.ToString() }};

            var response = await client.PostAsyncJson<ShopAndCarList>(para, NetworkConstant.BASEURL + GET_ALLCARS_SHOP);

            var result = new ServiceResponse<ShopAndCarList>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //添加地址
        #region 添加地址
        public async Task<ServiceResponse<AddressItem>> AddressAdd(AddressItem address)
        {
            var client = new HttpClient();

            // Adding reads an AddressItem back from the reply, while AddressEdit below reads only
            // a bool.
            var response = await client.PostAsyncJson<AddressItem>(address, NetworkConstant.BASEURL + ADDRESS_ADD);

            var result = new ServiceResponse<AddressItem>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //更新地址
        #region 更新地址
        public async Task<ServiceResponse<bool>> AddressEdit(AddressItem address)
        {
            var client = new HttpClient();

            // The whole AddressItem is posted to ADDRESS_EDIT, so which address changes depends on
            // what the item itself carries.
            var response = await client.PostAsyncJson<bool>(address, NetworkConstant.BASEURL + ADDRESS_EDIT);

            var result = new ServiceResponse<bool>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //删除地址
        #region 删除地址
        public async Task<ServiceResponse<bool>> AddressDelete(string addressId)
        {
            var client = new HttpClient();

            // Only the id is sent, under the key "addressId".
            var para = new Dictionary<string, string>{ { "addressId",addressId } };

            var response = await client.PostAsyncJson<bool>(para, NetworkConstant.BASEURL + ADDRESS_DELETE);

            var result = new ServiceResponse<bool>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //获取地址列表
        #region 获取地址列表
        public async Task<ServiceResponse<List<AddressItem>>> GetAddressList()
        {
            var client = new HttpClient();

            // No parameters: null is passed as the body, unlike LogOff, which posts an empty
            // string.
            var response = await client.PostAsyncJson<List<AddressItem>>(null, NetworkConstant.BASEURL + GET_ADDRESS_LIST);

            var result = new ServiceResponse<List<AddressItem>>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //获取门店信息
        #region 获取门店信息
        public async Task<ServiceResponse<ShopInfo>> GetMyCarShop()
        {
            var client = new HttpClient();

            // Also posts a null body, and reads a single ShopInfo rather than a list.
            var response = await client.PostAsyncJson<ShopInfo>(null, NetworkConstant.BASEURL + GET_CAR_SHOP);

            var result = new ServiceResponse<ShopInfo>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion

        //获取我的定制
        #region 获取我的定制
        public async Task<ServiceResponse<List<MyCustomizeItem>>> GetMyCustomizeitems(EnumCustomizeType customType, int pageNumber, int pagesize)
        {
            var client = new HttpClient();

            // customType is sent as its integer value, not its name. For example, a member with
            // value 1 becomes "1", and any integer held in the enum is sent whether or not it is a
            // defined member.
            var para = new Dictionary<string, string> {
                { "customType",((int)customType).ToString() },
            { "pageNumber",pageNumber.ToString() },{ "pageSize",pagesize.ToString()} };

            var response = await client.PostAsyncJson<List<MyCustomizeItem>>(para, NetworkConstant.BASEURL + GET_MY_CUSTOMIZE_ITEM_LIST);

            var result = new ServiceResponse<List<MyCustomizeItem>>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }

        //获取关于我们内容
        public async Task<ServiceResponse<WebItem>> GetAboutUsContent()
        {
            var client = new HttpClient();

            // Posts a null body to GET_ABOUT_US_CONTENT and reads the reply as a WebItem.
            var response = await client.PostAsyncJson<WebItem>(null, NetworkConstant.BASEURL + GET_ABOUT_US_CONTENT);

            var result = new ServiceResponse<WebItem>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }

        #endregion

        //获取我的找车
        #region 获取我的找车
        public async Task<ServiceResponse<List<MyCustomizeItem>>> GetMySeekCaritems(EnumCustomizeType customType, int pageNumber, int pagesize)
        {
            var client = new HttpClient();

            // Builds the same three-key dictionary as GetMyCustomizeitems and reads the same
            // MyCustomizeItem list. Only the path, GET_MY_SEEKCAR_ITEM_LIST, differs.
            var para = new Dictionary<string, string> {
                { "customType",((int)customType).ToString() },
            { "pageNumber",pageNumber.ToString() },{ "pageSize",pagesize.ToString()} };

            var response = await client.PostAsyncJson<List<MyCustomizeItem>>(para, NetworkConstant.BASEURL + GET_MY_SEEKCAR_ITEM_LIST);

            var result = new ServiceResponse<List<MyCustomizeItem>>();

            result.Value = response.Value;

            result.Message = response.Message;

            return result;
        }
        #endregion
    }
}
