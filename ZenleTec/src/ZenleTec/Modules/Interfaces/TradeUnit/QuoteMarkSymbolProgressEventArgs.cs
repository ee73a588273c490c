using System;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// Progress for batch screening, with Current counted out of Total; IsError marks Note as an
    /// error message.
    /// </summary>
    public class QuoteMarkSymbolProgressEventArgs : EventArgs
    {
        /// <summary>
        /// 当前处理的编码表信息
        /// </summary>
        public QuoteMarkSymbolInfo QuoteMark { get; set; }

        /// <summary>
        /// 总进度
        /// </summary>
        public int Total { get; set; }

        /// <summary>
        /// 当前进度
        /// </summary>
        public int Current { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// 是否是错误信息
        /// </summary>
        public bool IsError { get; set; }
    }
}
