using System;


namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>
    /// 报价标记导出信息
    /// </summary>
    public class QuoteMarkOutInfo
    {
        /// <summary>
        /// 导出报价标记的方式
        /// </summary>
        public Entities.Rpt.ScreenResultOutMode ScreenResultOutMode { get; set; }

        /// <summary>
        /// 目标客户报价行情类型,只在 ToOneCust 和 ToMultiCust 时使用
        /// </summary>
        public BriviVik.Modules.Model.QuotesType SelectedCustQuoteType { get; set; }

        /// <summary>
        /// 设置添加品种原因
        /// </summary>
        public BriviVik.Modules.Entities.ECodeMarkID RemarkID { get; set; }

        /// <summary>
        /// 设置自定义原因描述, Type=0x2
        /// </summary>
        public string RemarkDesc { get; set; }

        /// <summary>
        /// 推送到手机客户端时用到
        /// </summary>
        public bool IsPushMobile { get; set; }

        /// <summary>
        /// 报价标记追加模式
        /// </summary>
        public ScreenResultCustQuoteDataAddMode CustQuoteDataAddMode { get; set; } = ScreenResultCustQuoteDataAddMode.Append;
    }
}
