namespace BriviVik.Modules.Model.Quote
{
    /// <summary>
    /// 技术指标分类类型种类
    /// </summary>
    public enum EQuoteIndexGroupItemType
    {
        /// <summary>
        /// 指标分类
        /// </summary>
        Group,
        /// <summary>
        /// 模型
        /// </summary>
        Strategy,
        /// <summary>
        /// 绘图
        /// </summary>
        Plot
    }
}
