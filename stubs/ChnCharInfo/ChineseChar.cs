// Stand-in for ChineseChar of the ChnCharInfo pinyin library, which no registry serves. It tells a
// CJK ideograph from other characters, but carries no pinyin dictionary: no readings are at hand
// here, so Pinyins is always empty. SpellHelper's own GB2312 area-code table gives the initials of
// the common characters before it asks this class.
using System.Collections.ObjectModel;

namespace Microsoft.International.Converters.PinYinConverter
{
    public class ChineseChar
    {
        public ChineseChar(char ch)
        {
        }

        public ReadOnlyCollection<string> Pinyins { get; } = new ReadOnlyCollection<string>(new string[0]);

        /// <summary>
        /// CJK Unified Ideographs and their Extension A.
        /// </summary>
        public static bool IsValidChar(char ch)
        {
            return (ch >= '\u4E00' && ch <= '\u9FFF') || (ch >= '\u3400' && ch <= '\u4DBF');
        }
    }
}
