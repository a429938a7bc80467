// Stand-in for the Microsoft pinyin converter (ChineseChar), which NuGet here doesn't serve: kept small, it gives only the first pinyin letter, for the 3755 common (GB2312 level-1) characters.
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace Microsoft.International.Converters.PinYinConverter
{
    /// <summary>
    /// A Chinese character's pinyin. GB2312 level-1 characters are sorted by pinyin, so the first letter
    /// is found from the first character of each letter's run.
    /// </summary>
    public class ChineseChar
    {
        private const string Letters = "ABCDEFGHJKLMNOPQRSTWXYZ";
        private const string FirstOfEachLetter = "啊芭擦搭蛾发噶哈击喀垃妈拿哦啪期然撒塌挖昔压匝";
        private const char LastCommonChar = '座';

        private static readonly Encoding Gb2312 = GetGb2312();

        public ChineseChar(char ch)
        {
            var code = Code(ch);
            if (code < Code(FirstOfEachLetter[0]) || code > Code(LastCommonChar))
            {
                throw new ArgumentException("Not a common Chinese character: " + ch);
            }
            var index = Letters.Length - 1;
            while (code < Code(FirstOfEachLetter[index]))
            {
                index--;
            }
            Pinyins = new ReadOnlyCollection<string>(new[] { Letters[index].ToString() });
        }

        /// <summary>
        /// The readings of the character; here only the first letter of the first.
        /// </summary>
        public ReadOnlyCollection<string> Pinyins { get; }

        private static Encoding GetGb2312()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding("gb2312");
        }

        private static int Code(char ch)
        {
            var bytes = Gb2312.GetBytes(ch.ToString());
            return bytes.Length == 2 ? bytes[0] << 8 | bytes[1] : 0;
        }
    }
}
