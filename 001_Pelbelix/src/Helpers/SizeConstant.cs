/*
 * Holds the sizes, font sizes and positions shared across the app's screens as public static
 * fields. The fields are mutable rather than const, so any code can reassign them at run time.
 * Fields that are derived from Utility.SCREEN_WIDTH or SCREEN_HEIGHT are computed once, when the
 * class is first initialized, and are not recomputed if the screen values change later. Static
 * initializers run in declaration order, so a derived field must be declared below the fields it
 * reads. If it were declared above them, it would read zero.
 */
using Xamarin.Forms;
using Plugin.Settings;

namespace Pelbelix.Helpers
{
	/// <summary>
	/// 此类是绘制界面时确定界面元素尺寸的常量表
	/// 几乎所有的界面元素的宽度，以及一些字体大小都会
	/// 从这里取出常量，保证设备上UI的美观一致。
	/// </summary>
	public static class SizeConstant
	{
		/// <summary>
		/// 图片的缓存天数
		/// </summary>
		public static int CACHE_DAY_NUM = 10;

		/// <summary>
		/// 界面的大标题文字大小（用于几乎所有界面）
		/// </summary>
		public static double FONT_PAGE_TITLE_SIZE = 17;

		/// <summary>
		/// 界面的<块>内的标题文字大小（用于几乎所有界面）
		/// </summary>
		public static double FONT_TITLE_SIZE = 15;

		/// <summary>
		/// 一般文字大小
		/// </summary>
		public static double FONT_COMMON_SIZE = 13;

		/// <summary>
		/// 最小文字大小（说明、单位等）
		/// </summary>
		public static double FONT_SMALLEST_SIZE = 11;

		/// <summary>
		/// 输入框的高度（用于几乎所有输入框）
		/// </summary>
		public static double ENTRY_HEIGHT = 35;

		/// <summary>
		/// 输入框的宽度（用于几乎所有输入框）
		/// </summary>
		public static double ENTRY_WIDTH = Utility.SCREEN_WIDTH * 0.7;

		/// <summary>
		/// 每个<块>的标题的高度（用于几乎所有界面）
		/// </summary>
		public static double TITLE_HEIGHT = 35;

		/// <summary>
		/// 大按钮的高度
		/// </summary>
		public static double BUTTON_HEIGHT = 44;

		/// <summary>
		/// 小图标的尺寸
		/// </summary>
		public static double ICON_SIZE = 20;

		/// <summary>
		/// 界面左右的边距尺寸
		/// </summary>
		public static double PAGE_PADDING = 15;

		/// <summary>
		/// 导航栏高度
		/// </summary>
		public static double NAVBAR_HEIGHT = 44;

		/// <summary>
		/// 导航栏按钮上图标尺寸
		/// </summary>
		public static double NAVBAR_ICON_HEIGHT = 20;

		/// <summary>
		/// 主页底栏高度
		/// </summary>
		public static double NAVBAR_BOTTOM_HEIGHT = 50;

		/// <summary>
		/// 主页底栏按钮上图标尺寸
		/// </summary>
		public static double NAVBAR_BOTTOM_ICON_HEIGHT = 25;

		/// <summary>
		/// 主页底栏Y位置
		/// </summary>
		public static double NAVBAR_BOTTOM_Y = Utility.SCREEN_HEIGHT - 70;

		/// <summary>
		/// 主页滑动图片的尺寸
		/// </summary>
		public static double HOME_SLIDING_IMAGE_HEIGHT = 130;

		/// <summary>
		/// 主页滑动图片的位置指示Y
		/// </summary>
		public static double HOME_SLIDING_INDICATOR_Y = 164;

		/// <summary>
		/// 主页快速浏览格子的高度
		/// </summary>
		public static double HOME_QUICK_ACCESS_GRID_HEIGHT = 80;

		/// <summary>
		/// 主页快速浏览格子图片的尺寸
		/// </summary>
		public static double HOME_QUICK_ACCESS_SIZE = 48;

		/// <summary>
		/// 主页快速浏览切换框的高度
		/// </summary>
		public static double HOME_QUICK_ACCESS_PANEL_HEIGHT = 120;

		/// <summary>
		/// 主页一些图标的尺寸
		/// </summary>
		public static double HOME_ICON_SIZE = 18;

		/// <summary>
		/// 主页分割线的尺寸
		/// </summary>
		public static double HOME_LINE_SEPARATOR_SIZE = 2;

		/// <summary>
		/// 主页新闻一条的高度
		/// </summary>
		public static int NEWS_LIST_HEIGHT = 100;

		/// <summary>
		/// 主页新闻图片的高度
		/// </summary>
		public static double NEWS_LIST_IMAGE_HEIGHT = 90;

		/// <summary>
		/// 产品列表图片那一格的高度
		/// </summary>
		public static int PRODUCT_IMAGE_LIST_HEIGHT = 100;

		/// <summary>
		/// 产品列表图片的高度
		/// </summary>
		public static double CAR_IMAGE_HEIGHT = 90;

		/// <summary>
		/// 一般外部宽框比左右PADDING小SIZECONSTANT.PAGE_PADDING蚊
		/// </summary>
		public static double FULL_WIDTH = Utility.SCREEN_WIDTH - 30;

		/// <summary>
		/// 输入框里面字体尺寸
		/// </summary>
		public static double ENTRY_FONT_SIZE = Device.OnPlatform<int>(15, 15, 14);

		/// <summary>
		/// 顶部导航栏按钮字体尺寸
		/// </summary>
		public static double NVABAR_BUTTON_FONT_SIZE = Device.OnPlatform<int>(16, 16, 16);

		/// <summary>
		/// 我的界面ICON尺寸（大）
		/// </summary>
		public static double MY_ACCOUNT_ICON_SIZE_LARGE = 64;

		/// <summary>
		/// 我的界面ICON尺寸（中）
		/// </summary>
		public static double MY_ACCOUNT_ICON_SIZE_MIDDLE = 40;

		/// <summary>
		/// 我的界面ICON尺寸（小）
		/// </summary>
		public static double MY_ACCOUNT_ICON_SIZE_SMALL = 19;

		/// <summary>
		/// 我的界面
		/// </summary>
		public static double MY_ACCOUNT_GRID_HEIGHT = 85;

		/// <summary>
		/// Splits the screen into three equal buyer columns; for example, a screen width of 360
		/// gives 120.
		/// </summary>
		public static double MY_ACCOUNT_BUYER_GRID_WIDTH = Utility.SCREEN_WIDTH / 3;

		/// <summary>
		/// Splits the screen into four equal seller columns; a width of 360 gives 90.
		/// </summary>
		public static double MY_ACCOUNT_SELLER_GRID_WIDTH = Utility.SCREEN_WIDTH / 4;

		/// <summary>
		/// Sits one unit inside the right edge of each buyer column, so a width of 360 gives 119.
		/// The divider is redone here instead of reusing the width field, so a change to the column
		/// count must be made in both places.
		/// </summary>
		public static double MY_ACCOUNT_BUYER_GRID_SPLIT_X = (Utility.SCREEN_WIDTH / 3) - 1;

		public static double MY_ACCOUNT_SELLER_GRID_SPLIT_X = (Utility.SCREEN_WIDTH / 4) - 1;

		/// <summary>
		/// Icon widths for grid positions 0 to 3. In this class, width 0 is centered only by the
		/// seller grid, because the buyer grid has no position 0.
		/// </summary>
		public static double MY_ACCOUNT_GRID_ICON_WIDTH_0 = 38;

		public static double MY_ACCOUNT_GRID_ICON_WIDTH_1 = 30;

		public static double MY_ACCOUNT_GRID_ICON_WIDTH_2 = 28;

		public static double MY_ACCOUNT_GRID_ICON_WIDTH_3 = 28;

		/// <summary>
		/// Icon heights for the same four positions. No field in this class derives anything from
		/// them.
		/// </summary>
		public static double MY_ACCOUNT_GRID_ICON_HEIGHT_0 = 23;

		public static double MY_ACCOUNT_GRID_ICON_HEIGHT_1 = 20;

		public static double MY_ACCOUNT_GRID_ICON_HEIGHT_2 = 23;

		public static double MY_ACCOUNT_GRID_ICON_HEIGHT_3 = 28;

		/// <summary>
		/// Centers an icon horizontally in a buyer column by halving the space left over: (120 −
		/// 30) / 2 = 45 for a column width of 120. This only works because the column width and
		/// icon width are declared above.
		/// </summary>
		public static double MY_ACCOUNT_BUYER_GRID_ICON_X_1 = (MY_ACCOUNT_BUYER_GRID_WIDTH - MY_ACCOUNT_GRID_ICON_WIDTH_1) / 2;

		public static double MY_ACCOUNT_BUYER_GRID_ICON_X_2 = (MY_ACCOUNT_BUYER_GRID_WIDTH - MY_ACCOUNT_GRID_ICON_WIDTH_2) / 2;

		public static double MY_ACCOUNT_BUYER_GRID_ICON_X_3 = (MY_ACCOUNT_BUYER_GRID_WIDTH - MY_ACCOUNT_GRID_ICON_WIDTH_3) / 2;

		/// <summary>
		/// Centers the icons in a seller column in the same way; for a column width of 90, (90 −
		/// 38) / 2 = 26.
		/// </summary>
		public static double MY_ACCOUNT_SELLER_GRID_ICON_X_0 = (MY_ACCOUNT_SELLER_GRID_WIDTH - MY_ACCOUNT_GRID_ICON_WIDTH_0) / 2;

		public static double MY_ACCOUNT_SELLER_GRID_ICON_X_1 = (MY_ACCOUNT_SELLER_GRID_WIDTH - MY_ACCOUNT_GRID_ICON_WIDTH_1) / 2;

		public static double MY_ACCOUNT_SELLER_GRID_ICON_X_2 = (MY_ACCOUNT_SELLER_GRID_WIDTH - MY_ACCOUNT_GRID_ICON_WIDTH_2) / 2;

		public static double MY_ACCOUNT_SELLER_GRID_ICON_X_3 = (MY_ACCOUNT_SELLER_GRID_WIDTH - MY_ACCOUNT_GRID_ICON_WIDTH_3) / 2;

		/// <summary>
		/// Places the message image 5 units right of the column's center; a buyer column width of
		/// 120 gives 60 + 5 = 65.
		/// </summary>
		public static double MY_ACCOUNT_BUYER_MSG_IMAGE_X = (MY_ACCOUNT_BUYER_GRID_WIDTH / 2) + 5;

		public static double MY_ACCOUNT_SELLER_MSG_IMAGE_X = (MY_ACCOUNT_SELLER_GRID_WIDTH / 2) + 5;

		/// <summary>
		/// 寻找车型列表右边索引一格的高度和宽度
		/// </summary>
		public static double FIND_CAR_BRAND_INDEX_LISTVIEW_CELL_HEIGHT = Device.OnPlatform<int>(20, 30, 17);

		/// <summary>
		/// 寻找车型列表右边索引一格的高度和宽度（整数版）
		/// </summary>
		public static int FIND_CAR_BRAND_INDEX_LISTVIEW_CELL_HEIGHT_INT = Device.OnPlatform<int>(20, 30, 17);

		/// <summary>
		/// 寻找车型列表右边索引一格的字体大小
		/// </summary>
		public static double FIND_CAR_BRAND_INDEX_LISTVIEW_CELL_FONT = Device.OnPlatform<int>(13, 16, 15);

		/// <summary>
		/// 寻找车型列表右边索引一格X
		/// </summary>
		public static double FIND_CAR_BRAND_INDEX_LISTVIEW_X = Utility.SCREEN_WIDTH - FIND_CAR_BRAND_INDEX_LISTVIEW_CELL_HEIGHT;

		/// <summary>
		/// 按级别找车列表一格的高度、圆角、边距和字体
		/// </summary>
		public static double FIND_CAR_GRADE_LISTVIEW_ITEM_HEIGHT = 40;
		/// <summary>
		/// Equals half of the 40-unit item height, so a change to the height should change this
		/// too.
		/// </summary>
		public static double FIND_CAR_GRADE_LISTVIEW_ITEM_ROUND_CORNER = 20;
		/// <summary>
		/// The vertical margin of 5 on each side is counted in the 50-unit integer row height
		/// below, so the two must be kept in step.
		/// </summary>
		public static Thickness FIND_CAR_GRADE_LISTVIEW_ITEM_MARGIN = new Thickness(0, 5);
		/// <summary>
		/// Builds the Font value once, during type initialization; reassigning the size later needs
		/// a new Font.
		/// </summary>
		public static Font FIND_CAR_GRADE_LISTVIEW_ITEM_FONT = Font.SystemFontOfSize(15);

		/// <summary>
		/// 按级别找车列表的行高（整数版），即一格的高度加上下边距：40 + 5 * 2 = 50
		/// </summary>
		public static int FIND_CAR_GRADE_LISTVIEW_ITEM_HEIGHT_INT = 50;

		/// <summary>
		/// 按级别找车“不限级别”按钮的高度
		/// </summary>
		public static double FIND_CAR_GRADE_DEFAULT_BUTTON_HEIGHT = 50;

		/// <summary>
		/// 配置选择列表的行高（与列表的RowHeight一致）
		/// </summary>
		public static double PublishRequireRowHeight = 44;

		/// <summary>
		/// 海外库存列表一格里各文字的大小（iOS、Android、WP）
		/// </summary>
		public static double INDIR_CELL_TEXT_FONTSIZE_IOS = 15;
		/// <summary>
		/// The iOS, Android and WP copies of each size hold the same value. Each platform can
		/// therefore be tuned by editing only its own field, without affecting the others.
		/// </summary>
		public static double INDIR_CELL_TEXT_FONTSIZE_ANDROID = 15;
		public static double INDIR_CELL_TEXT_FONTSIZE_WP = 15;
		public static double INDIR_CELL_DETAIL_TEXT_FONTSIZE_IOS = 12;
		public static double INDIR_CELL_DETAIL_TEXT_FONTSIZE_ANDROID = 12;
		public static double INDIR_CELL_DETAIL_TEXT_FONTSIZE_WP = 12;
		public static double INDIR_CELL_PRICE_TEXT_FONTSIZE_IOS = 16;
		public static double INDIR_CELL_PRICE_TEXT_FONTSIZE_ANDROID = 16;
		public static double INDIR_CELL_PRICE_TEXT_FONTSIZE_WP = 16;
		public static double INDIR_CELL_PRICE_UNIT_FONTSIZE_IOS = 12;
		public static double INDIR_CELL_PRICE_UNIT_FONTSIZE_ANDROID = 12;
		public static double INDIR_CELL_PRICE_UNIT_FONTSIZE_WP = 12;
		/// <summary>
		/// Same per-platform pattern for the car source text; all three platforms share the value
		/// 11.
		/// </summary>
		public static double OVERSEAS_STORAGE_CAR_SOURCE_TEXT_FONTSIZE_IOS = 11;
		public static double OVERSEAS_STORAGE_CAR_SOURCE_TEXT_FONTSIZE_ANDROID = 11;
		public static double OVERSEAS_STORAGE_CAR_SOURCE_TEXT_FONTSIZE_WP = 11;

		/// <summary>
		/// 海外库存列表一格里标签的高度，放在24高的标签行里
		/// </summary>
		public static double OVERSEAS_STORAGE_RESOURCE_TEXT_FONTSIZE_IOS = 22;
		public static double OVERSEAS_STORAGE_RESOURCE_TEXT_FONTSIZE_ANDROID = 22;
		public static double OVERSEAS_STORAGE_RESOURCE_TEXT_FONTSIZE_WP = 22;

		/// <summary>
		/// 海外库存列表一格的总高度：上边距5 + 内容110 = 115
		/// </summary>
		public static double INDIR_CELL_TOTAL_HEIGHT_IOS = 115;
		/// <summary>
		/// Android and WP keep the same 115 total height as iOS, so cell layouts match across
		/// platforms unless these fields are changed separately.
		/// </summary>
		public static double INDIR_CELL_TOTAL_HEIGHT_ANDROID = 115;
		public static double INDIR_CELL_TOTAL_HEIGHT_WP = 115;

		/// <summary>
		/// 消息那一格里的图片尺寸
		/// </summary>
		public static double MESSAGE_CELL_IMAGE_SIZE = 40;

		/// <summary>
		/// 消息CELL的高度
		/// </summary>
		public static int MESSAGE_CELL_HEIGHT = Device.OnPlatform<int>(60, 60, 60);

		/// <summary>
		/// 品牌那一格的图片尺寸
		/// </summary>
		public static double BRAND_CELL_IMAGE_SIZE = 48;

		/// <summary>
		/// 品牌CELL的高度
		/// </summary>
		public static int BRAND_CELL_HEIGHT = Device.OnPlatform<int>(64, 64, 64);

		/// <summary>
		/// 进度条尺寸、范围X、Y
		/// </summary>
		public static double ACTIVITYINDICATOR_SIZE = 40;
		/// <summary>
		/// Centers the indicator horizontally by subtracting half its size from the screen's
		/// midpoint; a width of 360 gives 180 − 20 = 160. ACTIVITYINDICATOR_SIZE must stay declared
		/// above this line.
		/// </summary>
		public static double ACTIVITYINDICATOR_X = Utility.SCREEN_WIDTH / 2 - ACTIVITYINDICATOR_SIZE / 2;
		/// <summary>
		/// Centers vertically in the same way; a screen height of 640 gives 320 − 20 = 300.
		/// </summary>
		public static double ACTIVITYINDICATOR_Y = Utility.SCREEN_HEIGHT / 2 - ACTIVITYINDICATOR_SIZE / 2;

		/// <summary>
		/// 我的收藏里表格
		/// </summary>
		public static double MY_FAVORITE_BOTTOM_WIDTH = Utility.SCREEN_WIDTH;
		public static double MY_FAVORITE_BOTTOM_HEIGHT = 44;
		/// <summary>
		/// Places the bottom bar so that 20 units remain below it: a screen height of 640 gives 640
		/// − 44 − 20 = 576. The bar then spans 576 to 620. This depends on
		/// MY_FAVORITE_BOTTOM_HEIGHT being declared just above.
		/// </summary>
		public static double MY_FAVORITE_BOTTOM_Y = Utility.SCREEN_HEIGHT - MY_FAVORITE_BOTTOM_HEIGHT - 20;

		/// <summary>
		/// 车辆图片宽度和主界面图片宽度绝对值
		/// </summary>
		public static double CAR_STORE_SIZE = (Utility.SCREEN_HEIGHT - 20) * 4 / 11 - 60;

		/// <summary>
		/// 在添加产品上传图片的尺寸限制
		/// </summary>
		public static float CAR_UPLOAD_IMAGE_WIDTH = 300;
		/// <summary>
		/// Typed as float, unlike the double layout sizes, and sets a 3:2 width-to-height box of
		/// 300 by 200.
		/// </summary>
		public static float CAR_UPLOAD_IMAGE_HEIGHT = 200;
		/// <summary>
		/// Shop and avatar images share one square limit of 150 on each side.
		/// </summary>
		public static float CAR_UPLOAD_SHOP_IMAGE_SIZE = 150;
		public static float CAR_UPLOAD_AVATAR_IMAGE_SIZE = 150;

		/// <summary>
		/// 上传图片文件名的后缀
		/// </summary>
		public static string CAR_IMAGE_FORMATE = "." + AppConstant.UPLOAD_IMAGE_EXTENSION;
	}
}
