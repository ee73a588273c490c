namespace BriviVik.Modules.Common
{
    /// <summary>
    /// 只认ASCII范围的字母、数字判断(char.IsLetter也认汉字)
    /// </summary>
    internal static class CharEx
    {
        public static bool IsAsciiLetter(char ch)
        {
            return (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z');
        }

        public static bool IsAsciiLetterOrDigit(char ch)
        {
            return IsAsciiLetter(ch) || (ch >= '0' && ch <= '9');
        }
    }
}
