/*
 * Signals that a requested worksheet is absent and keeps that sheet's name in SheetName.
 */
namespace CyvaNix.Common
{
    public class NotFoundTableException : XlsFormatException
    {
        public NotFoundTableException(string sheetName) : base($"缺少Sheet`{sheetName}`")
        {
            SheetName = sheetName;
        }

        public string SheetName { get; }
    }
}
