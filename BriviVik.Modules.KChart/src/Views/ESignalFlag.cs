using System;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// Flags: values combine. ShowName | ShowTradeNum is 3. New members must use unused bits.
    /// </summary>
    [Flags]
    public enum ESignalFlag
    {
        None = 0,

        /// <summary>
        /// 显示名称
        /// </summary>
        ShowName = 1,

        /// <summary>
        /// 显示交易数量
        /// </summary>
        ShowTradeNum = 1 << 1,
    }
}
