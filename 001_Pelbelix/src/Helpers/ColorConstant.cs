/*
 * Holds the app's shared palette as static Xamarin.Forms Color fields, each built with
 * Color.FromRgb from red, green and blue values in the 0 to 255 range. Pages and controls read one
 * named color instead of repeating the numbers. The fields are grouped by screen area: theme,
 * navigation and home, news, page backgrounds, buttons and split lines.
 */
using Xamarin.Forms;

namespace Pelbelix.Helpers
{
  /// <summary>
  /// The fields are static but not readonly, so an assignment at run time changes what later reads
  /// return. Color is a struct, so controls that already received a color keep the old value.
  /// </summary>
  public static class ColorConstant
  {
    //全局基本颜色值
    public static Color THEME_BLUE = Color.FromRgb(0, 104, 247);
    public static Color THEME_COLOR = Color.FromRgb(0, 104, 247);
    /// <summary>
    /// The 49,57,76 value also appears in THEME_TEXT_COMMON_COLOR, NEWS_TITLE_COLOR, TOP_BG_COLOR
    /// and NAV_FONT_COLOR, so changing that shade everywhere means editing each of these fields.
    /// </summary>
    public static Color THEME_BLACK_TEXT_COLOR = Color.FromRgb(49, 57, 76);
    public static Color THEME_GRAY_TEXT_COLOR = Color.FromRgb(153, 153, 153);
    public static Color THEME_YELLOW_TEXT_COLOR = Color.FromRgb(255, 182, 6);
    //主题黄的色值
    public static Color THEME_LIGHT_YELLOW_TEXT_COLOR = Color.FromRgb(252, 246, 228); //主题淡黄的色值
    public static Color THEME_TEXT_COMMON_COLOR = Color.FromRgb(49, 57, 76);
    public static Color THEME_LIGHT_GRAY_TEXT_COLOR = Color.FromRgb(191, 191, 191);
    public static Color THEME_GREEN_COLOR = Color.FromRgb(59, 222, 224);
    public static Color THEME_RED_COLOR = Color.FromRgb(229, 73, 73);

    public static Color NAVBAR_BG_COLOR = Color.FromRgb(255, 255, 255);
    public static Color SEARCHBOX_TEXT_COLOR = Color.FromRgb(38, 35, 41);
    public static Color NAVBAR_BOTTOM_GRAY_TEXT = Color.FromRgb(216, 216, 216);
    public static Color HOME_BG_COLOR = Color.FromRgb(242, 242, 242);
    public static Color HOME_GRAY_BORDER = Color.FromRgb(226, 226, 226);
    public static Color TEL_NUMBER_GRAY = Color.FromRgb(191, 191, 191);

    public static Color LANDING_TEXT_COLOR = Color.FromRgb(17, 49, 93);
    public static Color NEWS_TITLE_COLOR = Color.FromRgb(49, 57, 76);
    public static Color NEWS_DATE_COLOR = Color.FromRgb(102, 102, 102);
    public static Color NEWS_DESC_COLOR = Color.FromRgb(153, 153, 153);
    public static Color NEWS_BORDER_COLOR = Color.FromRgb(217, 217, 217);
    public static Color NEWS_BACKGROUND_COLOR = Color.FromRgb(242, 242, 242);

    public static Color TOP_BG_COLOR = Color.FromRgb(49, 57, 76);
    public static Color PAGE_BG_COLOR = Color.FromRgb(242, 242, 242);

    public static Color BUTTON_INSIDE_COLOR = Color.FromRgb(0, 104, 247);
    public static Color BUTTON_BORDER_COLOR = Color.FromRgb(226, 226, 226);
    public static Color SPLIT_LINE_SECOND_COLOR = Color.FromRgb(215, 215, 217);
    public static Color SPLIT_LINE_FIRST_COLOR = Color.FromRgb(191, 191, 191);
    public static Color NAV_FONT_COLOR = Color.FromRgb(49, 57, 76);

    public static Color CAR_STORE_SPLIT_COLOR = Color.FromRgb(0, 138, 243);
    public static Color SELECTED_COLOR = Color.FromRgb(213, 225, 242);

  }
}
