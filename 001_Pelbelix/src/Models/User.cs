using Newtonsoft.Json;

namespace Pelbelix.Models
{
    /// <summary>
    /// JSON names come from the JsonProperty attributes. Properties without one, such as
    /// LegalPersonName, NickName or City, are sent and read under their C# names, so renaming them
    /// changes the wire format. UserRole stays 0 when the JSON omits it, which is neither
    /// documented role. Latitude, Longitude and MapLevel are strings and must be parsed before
    /// numeric use.
    /// </summary>
    public class User
    {
        /// <summary>
        /// A public parameterless constructor lets Json.NET create the object when deserializing.
        /// </summary>
        public User()
        {
        }

        /// <summary>
        /// 用户角色
        /// 1为买家；2为卖家
        /// </summary>
        [JsonProperty(PropertyName = "userRole")]
        public int UserRole { get; set; }



        /// <summary>
        /// 用户ID
        /// 对应系统的web_user.id
        /// </summary>
        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }
        /// <summary>
        /// 用户手机号码
        /// 对应系统 web_userlogin.mobile
        /// </summary>
        [JsonProperty(PropertyName = "userPhone")]
        public string PhoneNumber { get; set; }
        /// <summary>
        /// 登录账号
        /// 必填，对应系统 web_userlogin.login_name
        /// </summary>
        [JsonProperty(PropertyName = "loginName")]
        public string Account { get; set; }
        /// <summary>
        /// 用户密码
        /// 必填，对应系统web_userlogin.password
        /// </summary>
        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }
        /// <summary>
        /// 确认密码
        /// 必填，对应系统web_userlogin.password
        /// </summary>
        [JsonProperty(PropertyName = "rePassword")]
        public string ConfirmPassword { get; set; }
        /// <summary>
        /// 短信验证码
        /// 注册时必填，服务端校验
        /// </summary>
        [JsonProperty(PropertyName = "validateCode")]
        public string ValidateCode { get; set; }

        /// <summary>
        /// 登录协议类型
        /// 手机APP必填1，对应系统web_userlogin.attribute1
        /// </summary>
        [JsonProperty(PropertyName = "protocol")]
        public int Protocol
        {
            // There is no setter, so this always serializes as 1 and any "protocol" value in
            // incoming JSON is ignored rather than stored.
            get
            {
                return 1;
            }


        }/// <summary>
         /// 真实姓名
         /// 必填，对应系统web_user.user_name
         /// </summary>
        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }
        /// <summary>
        /// 公司法人姓名
        /// 对应系统web_user.shop_name
        /// </summary>
        public string LegalPersonName { get; set; }
        /// <summary>
        /// 用户QQ号码
        /// 对应系统web_user.user_qq
        /// </summary>
        [JsonProperty(PropertyName = "userQQ")]
        public string QQNumber { get; set; }

        /// <summary>
        /// This is independent of QQNumber. "userQQ" and "qqNo" fill different properties, and
        /// setting one never fills the other.
        /// </summary>
        [JsonProperty(PropertyName = "qqNo")]
        public string QQNO { get; set; }

        /// <summary>
        /// 商户名称
        /// 对应系统web_user.shop_name
        /// </summary>
        [JsonProperty(PropertyName = "shopName")]
        public string ShopName { get; set; }

        /// <summary>
        /// 公司名称（企业）
        /// 可选，对应系统web_user.shop_company
        /// </summary>
        [JsonProperty(PropertyName = "shopCompany")]
        public string CompanyName { get; set; }

        /// <summary>
        /// 联系电话（企业）
        /// 当输入了公司名称时，评估是必填
        /// 对应系统web_user.shop_tel
        /// </summary>
        [JsonProperty(PropertyName = "shopTel")]
        public string CompanyTel { get; set; }

        /// <summary>
        /// 统一社会信用代码（企业）
        /// 当输入了公司名称时，评估是必填
        /// 对应系统web_user.shop_licence
        /// </summary>
        [JsonProperty(PropertyName = "shopLicence")]
        public string UnifiedCode { get; set; }


        /// <summary>
        /// 营业执照上传<img> （企业）
        /// 当输入了公司名称时，评估是必填
        /// 此参数是图片上传后的返回的URL信息
        /// 对应系统web_user.shop_img
        /// </summary>
        [JsonProperty(PropertyName = "shopImg")]
        public string ShopImage { get; set; }

        /// <summary>
        /// 所在地区ID1/省份
        /// 对应系统web_user.address_id1
        /// </summary>
        [JsonProperty(PropertyName = "areaId1")]
        public string ProvinceId { get; set; }
        /// <summary>
        /// 所在地区ID2/市
        /// 对应系统web_user.address_id2
        /// </summary>
        [JsonProperty(PropertyName = "areaId2")]
        public string CityId { get; set; }
        /// <summary>
        /// 所在地区ID3/区县
        /// 对应系统web_user.address_id3
        /// </summary>
        [JsonProperty(PropertyName = "areaId3")]
        public string DistrictId { get; set; }

        /// <summary>
        /// 所在地区ID1/省份名称
        /// 对应系统web_user.address_id1
        /// </summary>
        [JsonProperty(PropertyName = "areaName1")]
        public string ProvinceName { get; set; }
        /// <summary>
        /// 所在地区ID2/市名称
        /// 对应系统web_user.address_id2
        /// </summary>
        [JsonProperty(PropertyName = "areaName2")]
        public string CityName { get; set; }
        /// <summary>
        /// 所在地区ID3/区县名称
        /// 对应系统web_user.address_id3
        /// </summary>
        [JsonProperty(PropertyName = "areaName3")]
        public string DistrictName { get; set; }

        /// <summary>
        /// 公司/个人地址（公司详细地址）
        /// 可选，对应系统web_user.shop_address
        /// </summary>
        [JsonProperty(PropertyName = "shopAddress")]
        public string CompanyAddress { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        [JsonProperty(PropertyName = "latitude")]
        public string Latitude { get; set; }

        /// <summary>
        /// 经度
        /// </summary>
        [JsonProperty(PropertyName = "longitude")]
        public string Longitude { get; set; }

        /// <summary>
        /// 缩放比例
        /// </summary>
        [JsonProperty(PropertyName = "mapLevel")]
        public string MapLevel { get; set; }

        /// <summary>
        /// Token
        /// </summary>
        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        /// <summary>
        /// With no JsonProperty this travels as "OtherContactInfo", unlike the camel-case names
        /// around it.
        /// </summary>
        public string OtherContactInfo { get; set; }

        /// <summary>
        /// 用户邮箱
        /// </summary>
        [JsonProperty(PropertyName = "userEmail")]
        public string Email { get; set; }

        /// <summary>
        /// 公司位置
        /// </summary>
        public string CompanyLocation { get; set; }

        /// <summary>
        /// 公司简介
        /// </summary>
        public string CompanyIntroduction { get; set; }


        /// <summary>
        /// 头像URL地址
        /// </summary>
        [JsonProperty(PropertyName = "userPhoto")]
        public string Avatar { get; set; }

        /// <summary>
        /// 性别 1女 2男
        /// </summary>
        [JsonProperty(PropertyName = "userSex")]
        public string Sex { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        public string Age { get; set; }

        /// <summary>
        /// 城市
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// 喜爱的汽车类型
        /// </summary>
        public string LoveCarType { get; set; }

        /// <summary>
        /// It is typed as string, so the flag is held as text and callers compare it as text rather
        /// than as a bool.
        /// </summary>
        [JsonProperty(PropertyName = "isKefu")]
        public string IsCustomerService { get; set; }
    }
}
