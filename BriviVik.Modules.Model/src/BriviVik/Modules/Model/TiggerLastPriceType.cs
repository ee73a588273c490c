using System.ComponentModel;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// How a last-price trigger is adjusted. Description holds the label shown for each choice.
    /// </summary>
    public enum TiggerLastPriceType
    {
        /// <summary>
        /// 加
        /// </summary>
        [Description("加")]
        Add,

        /// <summary>
        /// 减
        /// </summary>
        [Description("减")]
        Reduce,

        /// <summary>
        /// 偏移
        /// </summary>
        [Description("偏移")]
        Offset,
    }
}
