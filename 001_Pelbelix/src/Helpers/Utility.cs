/*
 * Static helpers shared by the app: screen size fields with a scale factor, a conversion from date
 * to day number, random digit strings, a digit check, an index letter for a name, and two-way
 * mapping between sex labels and codes.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Microsoft.International.Converters.PinYinConverter;

namespace Pelbelix.Helpers
{
  public static class Utility
  {
    /// <summary>
    /// Both fields stay 0 until other code assigns them, so SCREEN_SCALE is 0 before SCREEN_WIDTH
    /// is set. A width of 750 gives a scale of 2.
    /// </summary>
    public static double SCREEN_HEIGHT = 0;
    public static double SCREEN_WIDTH = 0;
    //界面相对375宽设计稿的缩放比例
    public static double SCREEN_SCALE { get { return SCREEN_WIDTH / 375; } }

    /// <summary>
    /// Counts whole days from 1900-01-01 to the date's midnight and adds 2, dropping the time of
    /// day. So 1900-01-01 gives 2 and 1900-01-02 gives 3.
    /// </summary>
    public static int DateTimeToInt(DateTime theDate)
    {
      DateTime d1 = new DateTime(1900, 1, 1);
      DateTime d2 = theDate.Date;
      TimeSpan d3 = new TimeSpan(d2.Ticks - d1.Ticks);
      return (int)d3.TotalDays + 2;
    }

    public static string GenerateRandomNumber(int length)
    {
      string str = string.Empty;
      Random random = new Random();
      for (int i = 0; i < length; i++)
      {
        // Each pass appends one digit from 0 to 9, so length 4 gives a string such as "0831". A
        // length of 0 or less gives an empty string.
        str += random.Next(0, 10);
      }

      return str;
    }

    public static bool IsAllNumber(string str)
    {
      // Starts as true, so an empty string counts as all digits. Only the ASCII characters '0' to
      // '9' pass, and a null string throws when enumerated.
      bool isAllNumber = true;
      foreach (char ch in str)
      {
        if (ch > '9' || ch < '0')
        {
          isAllNumber = false;
          break;
        }
      }

      return isAllNumber;
    }


    public static string GetFirstLetter(string str)
    {
      if (!string.IsNullOrEmpty(str))
      {
        try
        {
          char c = str.ToCharArray()[0];
          // An ASCII letter is returned uppercased, so "abc" gives "A". Any other first character
          // goes through ChineseChar, which takes the first letter of its first pinyin. If that
          // conversion throws, the result is "#", the same as for null or empty input.
          if ('A' <= c && c <= 'Z' || 'a' <= c && c <= 'z')
          {
            return c.ToString().ToUpper();
          }
          else
          {
            var pinyin = new ChineseChar(c);
            return pinyin.Pinyins[0].Substring(0, 1).ToUpper();
          }
        }
        catch (Exception)
        {
          return "#";
        }
      }
      else
      {
        return "#";
      }
    }

    public static string GetSexCode(string sexName)
    {
      switch (sexName)
      {
        case "男":
          return "1";
        case "女":
          return "2";
        case "保密":
          return "3";
        // Any other name, including null, maps to "3", the same code as "保密". GetSexName likewise
        // maps unknown codes back to "保密".
        default:
          return "3";
      }
    }

    public static string GetSexName(string sexCode)
    {
      switch (sexCode)
      {
        case "1":
          return "男";
        case "2":
          return "女";
        case "3":
          return "保密";
        default:
          return "保密";
      }
    }

  }
}
