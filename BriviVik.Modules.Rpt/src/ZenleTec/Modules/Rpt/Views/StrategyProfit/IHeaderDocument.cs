/*
 * A disposable holder that exposes a DevExpress rich-edit SubDocument used as the title part.
 */
using System;
using DevExpress.XtraCharts;
using DevExpress.XtraRichEdit.API.Native;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    public interface IHeaderDocument : IDisposable
    {
        /// <summary>
        /// 标题子文档
        /// </summary>
        SubDocument Doc { get; }
    }
}
