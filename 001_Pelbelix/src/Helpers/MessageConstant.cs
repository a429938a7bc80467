/*
 * Collects the app's shared constants in one static class: the server's session error codes, the
 * Authorization prefix, the role number sent at login, the keys used with MessagingCenter and the
 * values sent with them. It also holds the Chinese text the app shows in toasts, dialogs, buttons,
 * labels, input placeholders, page titles and the registration agreement. Every member is const,
 * so its value is copied into each caller at compile time, and a change needs those callers
 * rebuilt. Nothing here holds state or runs code.
 */
namespace Pelbelix.Helpers
{
    public static class MessageConstant
    {
        //服务器返回的会话错误码（登录过期、未登录）
        public const string TOKEN_EXPIRE_ERROR_CODE = "100001";
        /// <summary>
        /// Both codes are strings, so a check compares them to the server's code as text; they
        /// differ only in the last digit, and one does not match the other.
        /// </summary>
        public const string Not_LOGGEDIN_ERROR_CODE = "100002";
        //放在令牌前的Authorization头前缀
        public const string APP_AUTHORIZATION = "Bearer ";
        //登录时发给服务器的买家角色（1为买家；2为卖家）
        public const int NETWORK_ROLE_BUYER = 1;

        //MessagingCenter消息ID
        public const string MSG_ID_REDIRECT_TO_LOGIN = "MSG_ID_REDIRECT_TO_LOGIN";
        /// <summary>
        /// Each message key's value is its own name, so a sender and a subscriber meet only when
        /// both pass the same string; using the constant on both sides keeps them from drifting
        /// apart.
        /// </summary>
        public const string MSG_ID_TOKEN_INVALID_LOGOUT = "MSG_ID_TOKEN_INVALID_LOGOUT";
        /// <summary>
        /// Adding and altering an address have separate keys, so a subscriber to one is not reached
        /// by the other.
        /// </summary>
        public const string MSG_ID_ADD_ADDRESS = "MSG_ID_ADD_ADDRESS";
        public const string MSG_ID_ALTER_ADDRESS = "MSG_ID_ALTER_ADDRESS";
        /// <summary>
        /// One key per editable account field, so each field's change is announced and heard on its
        /// own.
        /// </summary>
        public const string MSG_ID_ALTER_EMAIL = "MSG_ID_ALTER_EMAIL";
        public const string MSG_ID_ALTER_QQ = "MSG_ID_ALTER_QQ";
        public const string MSG_ID_ALTER_SEX = "MSG_ID_ALTER_SEX";
        public const string MSG_ID_ALTER_USERNAME = "MSG_ID_ALTER_USERNAME";
        /// <summary>
        /// The IN and OUT colour keys are separate, so a subscriber to one never receives the
        /// other's message.
        /// </summary>
        public const string MSG_ID_CUSTOMIZE_COLOR_IN = "MSG_ID_CUSTOMIZE_COLOR_IN";
        public const string MSG_ID_CUSTOMIZE_COLOR_OUT = "MSG_ID_CUSTOMIZE_COLOR_OUT";
        public const string MSG_ID_DELETE_IMAGE = "MSG_ID_DELETE_IMAGE";
        /// <summary>
        /// One key per find-car filter: brand, both colours, location, model, price, year and
        /// source each travel under their own key.
        /// </summary>
        public const string MSG_ID_FINDCAR_BRAND = "MSG_ID_FINDCAR_BRAND";
        public const string MSG_ID_FINDCAR_EXTERIORCOLOR = "MSG_ID_FINDCAR_EXTERIORCOLOR";
        public const string MSG_ID_FINDCAR_INTERIORCOLOR = "MSG_ID_FINDCAR_INTERIORCOLOR";
        public const string MSG_ID_FINDCAR_LOCATION = "MSG_ID_FINDCAR_LOCATION";
        public const string MSG_ID_FINDCAR_MODEL = "MSG_ID_FINDCAR_MODEL";
        public const string MSG_ID_FINDCAR_PRICE = "MSG_ID_FINDCAR_PRICE";
        public const string MSG_ID_FINDCAR_PRODUCTYEAR = "MSG_ID_FINDCAR_PRODUCTYEAR";
        public const string MSG_ID_FINDCAR_SOURCE = "MSG_ID_FINDCAR_SOURCE";
        public const string MSG_ID_HOTCAR_SELECTED = "MSG_ID_HOTCAR_SELECTED";
        public const string MSG_ID_MEMBER_EDIT_ADDRESS = "MSG_ID_MEMBER_EDIT_ADDRESS";
        public const string MSG_ID_MYCARSTORE_ID = "MSG_ID_MYCARSTORE_ID";
        /// <summary>
        /// Four order keys, one per state name, so each kind of order message is told apart by its
        /// key alone.
        /// </summary>
        public const string MSG_ID_ORDER_DELIVER = "MSG_ID_ORDER_DELIVER";
        public const string MSG_ID_ORDER_PREPARE = "MSG_ID_ORDER_PREPARE";
        public const string MSG_ID_ORDER_PROCESS = "MSG_ID_ORDER_PROCESS";
        public const string MSG_ID_ORDER_RECEIVED = "MSG_ID_ORDER_RECEIVED";
        public const string MSG_ID_PAY_TYPE = "MSG_ID_PAY_TYPE";
        /// <summary>
        /// One key per field of the publish-car form, so each field's message is handled apart from
        /// the others.
        /// </summary>
        public const string MSG_ID_PUBLISH_CAR_ARRIVAL_PORT = "MSG_ID_PUBLISH_CAR_ARRIVAL_PORT";
        public const string MSG_ID_PUBLISH_CAR_BRAND = "MSG_ID_PUBLISH_CAR_BRAND";
        public const string MSG_ID_PUBLISH_CAR_CONFIGURE = "MSG_ID_PUBLISH_CAR_CONFIGURE";
        public const string MSG_ID_PUBLISH_CAR_DIS = "MSG_ID_PUBLISH_CAR_DIS";
        public const string MSG_ID_PUBLISH_CAR_LOACTION = "MSG_ID_PUBLISH_CAR_LOACTION";
        public const string MSG_ID_PUBLISH_CAR_NAME = "MSG_ID_PUBLISH_CAR_NAME";
        public const string MSG_ID_PUBLISH_CAR_NUM = "MSG_ID_PUBLISH_CAR_NUM";
        public const string MSG_ID_PUBLISH_CAR_PRICE = "MSG_ID_PUBLISH_CAR_PRICE";
        public const string MSG_ID_PUBLISH_CAR_PROCEDURE = "MSG_ID_PUBLISH_CAR_PROCEDURE";
        public const string MSG_ID_PUBLISH_CAR_SEND_PORT = "MSG_ID_PUBLISH_CAR_SEND_PORT";
        public const string MSG_ID_PUBLISH_MODEL_IS_SALE = "MSG_ID_PUBLISH_MODEL_IS_SALE";
        public const string MSG_ID_PUBLISH_MODEL_TEMPLATE = "MSG_ID_PUBLISH_MODEL_TEMPLATE";
        public const string MSG_ID_PUBLISH_OIL_TYPE = "MSG_ID_PUBLISH_OIL_TYPE";
        public const string MSG_ID_PUBLISH_PRODUCT_YEAR = "MSG_ID_PUBLISH_PRODUCT_YEAR";
        public const string MSG_ID_PUBLISH_RESOURCE_STATE = "MSG_ID_PUBLISH_RESOURCE_STATE";
        public const string MSG_ID_PUBLISH_SOURCE_TYPE = "MSG_ID_PUBLISH_SOURCE_TYPE";
        public const string MSG_ID_SEEK_CAR_BOOK_TIME = "MSG_ID_SEEK_CAR_BOOK_TIME";
        public const string MSG_ID_SELECTED_ADDRESS = "MSG_ID_SELECTED_ADDRESS";
        /// <summary>
        /// Province, city and district use three keys, so each level of the area choice arrives
        /// separately.
        /// </summary>
        public const string MSG_ID_SELLER_REGISTER_CITY = "MSG_ID_SELLER_REGISTER_CITY";
        public const string MSG_ID_SELLER_REGISTER_DISTRICT = "MSG_ID_SELLER_REGISTER_DISTRICT";
        public const string MSG_ID_SELLER_REGISTER_PROVINCE = "MSG_ID_SELLER_REGISTER_PROVINCE";
        public const string MSG_ID_TRANSPORT_TYPE = "MSG_ID_TRANSPORT_TYPE";
        public const string MSG_ID_UPDATE_TIME = "MSG_ID_UPDATE_TIME";
        //随消息发送的值
        public const string MSG_VALUE_DELETE = "MSG_VALUE_DELETE";
        /// <summary>
        /// Lets one message key stand for two actions; the receiver tells them apart by which of
        /// these two strings arrives.
        /// </summary>
        public const string MSG_VALUE_EDIT = "MSG_VALUE_EDIT";

        //Toast标题
        public const string TOAST_TYPE_ERROR = "错误";
        /// <summary>
        /// Same text as TITLE_DIALOG_SUCCESS, but a separate constant, so changing one leaves the
        /// other as it is.
        /// </summary>
        public const string TOAST_TYPE_INFO = "提示";
        public const string TOAST_TYPE_SUCCESS = "成功";
        public const string TOAST_TYPE_WARNING = "警告";

        //Toast内容
        public const string TOAST_ERROR_NETWORK = "网络错误，请稍后重试！";
        public const string TOAST_INFO_PROGRESSING = "正在处理…";
        public const string TOAST_SUCCESS_CLEAR_CACHE = "缓存已清除！";
        public const string TOAST_WARNING_BRAND_IS_NULL = "请选择品牌！";
        /// <summary>
        /// Each warning names one empty or malformed field, so a failed form check can say which
        /// field to correct.
        /// </summary>
        public const string TOAST_WARN_ACCOUNT_NULL = "账号不能为空！";
        public const string TOAST_WARN_COMFIRMPASSWORD_INCORRECT = "两次输入的密码不一致！";
        public const string TOAST_WARN_COMFIRMPASSWORD_NULL = "确认密码不能为空！";
        public const string TOAST_WARN_COMPANYADDRESS_NULL = "公司地址不能为空！";
        public const string TOAST_WARN_COMPANYLOCATION_NULL = "公司所在地不能为空！";
        public const string TOAST_WARN_COMPANY_NULL = "公司名称不能为空！";
        public const string TOAST_WARN_LEGALPERSONNAME_NULL = "法人姓名不能为空！";
        public const string TOAST_WARN_NETWORK_UNRECHABLE = "网络不可用，请检查网络连接！";
        public const string TOAST_WARN_PASSWORD_NULL = "密码不能为空！";
        public const string TOAST_WARN_PHONENUMBER_NULL = "手机号码不能为空！";
        public const string TOAST_WARN_PHONENUMBER_WRONG = "手机号码格式不正确！";
        /// <summary>
        /// The text states eleven digits, so it only fits a length check of 11; if that rule
        /// changes, this text must change with it.
        /// </summary>
        public const string TOAST_WARN_PHONENUMBER_WRONG_LEN = "手机号码应为11位！";
        public const string TOAST_WARN_QUERYKEYWORD_NULL = "请输入搜索关键字！";
        public const string TOAST_WARN_SHOPIMAGEURL_NULL = "请上传店铺图片！";
        public const string TOAST_WARN_SHOPNAME_NULL = "店铺名称不能为空！";
        public const string TOAST_WARN_SHOPPHONE_NULL = "店铺电话不能为空！";
        /// <summary>
        /// The text names two allowed lengths, 15 and 18, so a check that shows it must accept
        /// both.
        /// </summary>
        public const string TOAST_WARN_UNIFIEDCODE_LEN_ERROR = "统一社会信用代码应为15位或18位！";
        public const string TOAST_WARN_UNIFIEDCODE_NULL = "统一社会信用代码不能为空！";
        /// <summary>
        /// Two wrong-code texts with different wording exist, this one and
        /// TEXT_WARNING_VALIDATECODE; editing one does not change the other.
        /// </summary>
        public const string TOAST_WARN_VALIDATECODE_ERROR = "验证码不正确！";
        public const string TOAST_WARN_VALIDATECODE_NULL = "验证码不能为空！";
        public const string TEXT_WARNING_VALIDATECODE = "请输入正确的验证码！";

        //提示信息
        public const string MSG_CONTENT_DATA_ERROR = "数据错误，请稍后重试！";
        public const string MSG_SUCCESS_SEEK_CAR = "寻车信息提交成功！";
        /// <summary>
        /// Texts for a list that comes back with no entries: car sources, favourites and search
        /// results.
        /// </summary>
        public const string MSG_ZERO_CAR_SOURCE = "暂无车源";
        public const string MSG_ZERO_FAVORITE = "暂无收藏";
        public const string MSG_ZERO_SEARCH_CAR_RESULT = "没有找到符合条件的车辆";
        public const string MESSAGE_DIALOG_CONFIRM_SAVE_SUCCESSFULLY = "保存成功！";
        public const string MESSAGE_DIALOG_CONFIRM_WANT_TO_SAVE = "是否保存修改？";
        public const string TITLE_DIALOG_CONFIRM = "确认";
        public const string TITLE_DIALOG_SUCCESS = "提示";

        //落地页
        public const string LANDING_BUYING = "我要买车";
        public const string LANDING_SELLING = "我要卖车";
        //放在公司电话号码前显示
        public const string LANDING_TELEPHONE = "客服电话：";
        public const string TEXT_SLOGAN1 = "海量车源 一手掌握";
        public const string TEXT_SLOGAN2 = "买车卖车 轻松交易";
        /// <summary>
        /// Used as the title of the seller's bottom tab that opens the service page, so changing it
        /// renames that tab.
        /// </summary>
        public const string HOME_OTHER = "其他";
        public const string UI_BACK = "返回";

        //按钮
        public const string TEXT_BUTTON_DELETE = "删除";
        public const string TEXT_BUTTON_EXIT = "退出登录";
        /// <summary>
        /// Two captions for the verification-code button: 获取验证码 to request a code and 重新获取 to
        /// request it again.
        /// </summary>
        public const string TEXT_BUTTON_FETCHVALIDATEAGAIN = "重新获取";
        public const string TEXT_BUTTON_FETCHVALIDATECODE = "获取验证码";
        public const string TEXT_BUTTON_LOGIN = "登录";
        public const string TEXT_BUTTON_NO = "否";
        public const string TEXT_BUTTON_OK = "确定";
        /// <summary>
        /// TEXT_BUTTON_REGISTER, TEXT_NAV_REGISTER and TEXT_TITLE_REGISTER share the text 注册 but
        /// are separate constants, so each must be edited on its own.
        /// </summary>
        public const string TEXT_BUTTON_REGISTER = "注册";
        /// <summary>
        /// Same text as TEXT_SELECT_ALL further down; the two are separate constants.
        /// </summary>
        public const string TEXT_BUTTON_SELECT_ALL = "全选";
        public const string TEXT_BUTTON_SEND = "发送";
        public const string TEXT_BUTTON_YES = "是";
        public const string TEXT_NAV_REGISTER = "注册";
        public const string TEXT_NAV_RIGHT_SAVE = "保存";
        public const string TEXT_RIGHT_CANCEL = "取消";
        public const string TEXT_RIGHT_EDIT = "编辑";
        public const string TEXT_SELECT_ALL = "全选";
        public const string TEXT_SELECT_NONE = "全不选";
        /// <summary>
        /// Same text as TEXT_TITLE_PUBLISH_CAR_SOURCE_EDIT; a change to one leaves the other
        /// unchanged.
        /// </summary>
        public const string TEXT_EDIT_CAR_SOURCE = "编辑车源";

        //标签
        public const string TEXT_ALL = "全部";
        public const string TEXT_PENDING = "待审核";
        public const string TEXT_PASSED = "已通过";
        public const string TEXT_NO_MY_SEEK_CAR = "暂无寻车记录";
        /// <summary>
        /// 不限 means no restriction; the grade filter has its own default text, 不限级别, in the next
        /// constant.
        /// </summary>
        public const string TEXT_FILTER_DEFAULT = "不限";
        public const string FIND_CAR_GRADE_DEFAULT = "不限级别";
        /// <summary>
        /// Texts shown in place of a missing nickname and, when there is no token, as an entry to
        /// log in or register.
        /// </summary>
        public const string TEXT_IF_NICKNAME_NULL = "未设置昵称";
        public const string TEXT_IF_TOKEN_NULL = "登录/注册";
        public const string TEXT_LABEL_ABOUT_US = "关于我们";
        public const string TEXT_LABEL_ALLCAR = "全部车源";
        public const string TEXT_LABEL_CACHE = "清除缓存";
        public const string TEXT_LABEL_FORGETPASSWORD = "忘记密码？";
        public const string TEXT_LABEL_VERSION = "当前版本";
        public const string TEXT_ORDER_SUCCESS = "下单成功";
        /// <summary>
        /// Prices are shown in units of ten thousand yuan, so a price of 12.5 with this unit stands
        /// for 125,000 yuan.
        /// </summary>
        public const string TEXT_PRICE_UNIT = "万元";

        //输入框提示
        public const string SEARCH_KEYWORD_PLACEHOLDER = "搜索品牌、车型";
        /// <summary>
        /// Same text as TEXT_PLACEHOLDER_LOGINPHONENUM; the buyer and login fields keep separate
        /// constants.
        /// </summary>
        public const string TEXT_PLACEHOLDER_BUYERPHONENUM = "请输入手机号码";
        public const string TEXT_PLACEHOLDER_CONFIRMPASSWORD = "请再次输入密码";
        public const string TEXT_PLACEHOLDER_FEEDBACK = "请输入您的意见或建议";
        public const string TEXT_PLACEHOLDER_LOGINPASSWORD = "请输入密码";
        public const string TEXT_PLACEHOLDER_LOGINPHONENUM = "请输入手机号码";
        public const string TEXT_PLACEHOLDER_OTHER_CONDITION = "请输入其他要求";
        public const string TEXT_PLACEHOLDER_OTHER_SEEK_CAR_CONDITION = "请输入其他寻车要求";
        public const string TEXT_PLACEHOLDER_REGISTERPASSWORD = "请输入新密码";
        public const string TEXT_PLACEHOLDER_REPORT = "请输入举报内容";
        public const string TEXT_PLACEHOLDER_USERNAME = "请输入用户名";
        public const string TEXT_PLACEHOLDER_VALIDATECODE = "请输入验证码";

        //选择条件的标题
        public const string TEXT_CONDITION_BOOK_TIME = "预定时间";
        public const string TEXT_CONDITION_CAR_BRAND = "品牌";
        public const string TEXT_CONDITION_CAR_MODEL = "车型";
        public const string TEXT_CONDITION_CAR_SOURCE = "车源类型";
        public const string TEXT_CONDITION_EXTERIOR_COLOR = "外观颜色";
        public const string TEXT_CONDITION_INTERIOR_COLOR = "内饰颜色";
        public const string TEXT_CONDITION_PRICE = "价格";
        /// <summary>
        /// Same text as TEXT_PUBLISH_PRODUCT_YEAR two lines down; the find-car and publish screens
        /// each keep their own.
        /// </summary>
        public const string TEXT_CONDITION_PRODUCT_YEAR = "年款";
        public const string TEXT_PUBLISH_CONFIGURE = "配置";
        public const string TEXT_PUBLISH_PRODUCT_YEAR = "年款";

        //界面标题
        public const string TEXT_MY_CAR_CUSTOM_MADE = "我的定制";
        public const string TEXT_MY_SEEK_CAR_LIST = "我的寻车";
        public const string TEXT_TITLE_ACCOUNTDETAIL = "个人资料";
        public const string TEXT_TITLE_ALTERSEX = "修改性别";
        public const string TEXT_TITLE_ALTERUSERNAME = "修改用户名";
        /// <summary>
        /// Titles of the three area pickers, one per level: city, district and province.
        /// </summary>
        public const string TEXT_TITLE_CITY = "选择城市";
        public const string TEXT_TITLE_DISTRICT = "选择区县";
        public const string TEXT_TITLE_FINDCAR_RESULT = "找车结果";
        /// <summary>
        /// Same text as TEXT_BUTTON_LOGIN; the page title and the button are separate constants.
        /// </summary>
        public const string TEXT_TITLE_LOGIN = "登录";
        public const string TEXT_TITLE_MESSAGE = "消息";
        public const string TEXT_TITLE_PROVINCE = "选择省份";
        public const string TEXT_TITLE_PUBLISH_CAR_SOURCE = "发布车源";
        public const string TEXT_TITLE_PUBLISH_CAR_SOURCE_EDIT = "编辑车源";
        public const string TEXT_TITLE_REGISTER = "注册";
        public const string TEXT_TITLE_REPORT = "举报";
        public const string TEXT_TITLE_RESETPASSWORD = "重置密码";
        public const string TEXT_TITLE_SETTING = "设置";
        public const string TITLE_ACCOUNT_SAFE = "账户与安全";
        public const string TITLE_BUYED_CAR = "已购车辆";
        public const string TITLE_CAR_SOURCE = "我的车源";
        public const string TITLE_HELP_FEEDBACK = "帮助与反馈";
        public const string TITLE_MY_FAVORITE = "我的收藏";
        public const string TITLE_MY_ORDER = "我的订单";
        public const string TITLE_ORDER_DETAIL = "订单详情";
        public const string TITLE_ORDER_PAY = "订单支付";

        //注册协议（HTML）
        public const string PRPTOCAL_CONTENT = "<html><head><meta charset=\"utf-8\"/></head><body>"
            + "<h3>用户注册协议</h3>"
            + "<p>一、用户应提供真实、准确的注册信息，并对账号下的一切行为负责。</p>"
            + "<p>二、用户发布的车源、寻车和订单信息须真实有效，不得发布违法或虚假信息。</p>"
            + "<p>三、平台依法保护用户的个人信息，未经用户同意不会向第三方提供。</p>"
            + "<p>四、用户违反本协议的，平台有权暂停或注销其账号。</p>"
            + "</body></html>";
    }
}
