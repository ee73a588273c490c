namespace BriviVik.Modules.Entities.Mobile
{
    /// <summary>
    /// position.codetype.cmd请求：按品种类型汇总持仓时的显示选项
    /// </summary>
    public class MobileCodeTypePositionRequestDataItem
    {
        /// <summary>
        /// 显示已平仓持仓
        /// </summary>
        public bool IsShowCoveredPosition { get; set; }

        /// <summary>
        /// 显示已平仓的历史持仓
        /// </summary>
        public bool IsShowCoveredHisPosition { get; set; }

        /// <summary>
        /// 显示未成交委托
        /// </summary>
        public bool IsShowNotFill { get; set; }
    }
}
