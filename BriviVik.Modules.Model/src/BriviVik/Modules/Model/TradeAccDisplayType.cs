namespace BriviVik.Modules.Model
{
    /// <summary>
    /// How the trade account list is laid out; Grid is zero.
    /// </summary>
    public enum TradeAccDisplayType
    {
        /// <summary>
        /// 以Grid形式展开
        /// </summary>
        Grid = 0,

        /// <summary>
        /// 以TradeAccListEditItem的形式展开
        /// </summary>
        ListItem = 1
    }
}
