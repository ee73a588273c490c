using torsafen.FutureBiz;

// Beside System.DirectExtensions (CyvaNix.Common), so that every caller with "using System;" reaches it.
namespace System
{
    /// <summary>
    /// 开平类型的归类：开仓、自动开仓算开，其余算平
    /// </summary>
    public static class PositionTypeExtensions
    {
        public static bool IsOpen(this PositionType psType)
        {
            return psType == PositionType.Open || psType == PositionType.OpenAuto;
        }

        public static bool IsClose(this PositionType psType)
        {
            return !psType.IsOpen();
        }
    }
}
