namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// 输入的商品类型
    /// </summary>
    public enum EInputGoodsType
    {
        /// <summary>
        /// Default when no goods type is set.
        /// </summary>
        None = 0,
        /// <summary>
        /// 商品期货
        /// </summary>
        Future,
        /// <summary>
        /// 证券
        /// </summary>
        Stock
    }
}
