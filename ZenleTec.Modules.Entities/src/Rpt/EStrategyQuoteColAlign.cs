namespace ZenleTec.Modules.Entities.Rpt
{
    public enum EStrategyQuoteColAlign
    {
        /// <summary>
        /// Column alignment for strategy quotes. none is the default, 0.
        /// </summary>
        none,//无对齐
        center,//居中对齐
        left,//居左对齐
        right,//居右对齐
    }
}
