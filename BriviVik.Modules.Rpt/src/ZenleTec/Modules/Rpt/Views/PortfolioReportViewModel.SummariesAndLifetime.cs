/*
 * Builds tree-list rows for the portfolio report from outline report data, and shuts down native
 * report work when the view is destroyed. GetReportUnitSummarys pairs each named report with its
 * layer reports, looked up by data-source ID in detailRptData.htLayerOutlineReport.
 * GetTreeUnitDatas turns those pairs into numbered rows with child rows, and GetTreeDatas appends
 * a total row after them. OnDestroy sets m_bClosed, stops running native work and calls
 * CheckDisposeInstance, which frees the native combo and its reports only once every guard
 * condition holds; CloseOpenedReport lowers the open-report count and runs the same check again.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using torsafen;
using System.Threading.Tasks;
using System.ComponentModel;
using Microsoft.Practices.ServiceLocation;
using DevExpress.Mvvm.POCO;
using Newtonsoft.Json;
using LanroVik;
using CyvaNix;
using static ZenleTec.Modules.Rpt.Views.StrategyDetailViewModel;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model;
using DevExpress.Printing;
using DevExpress.XtraPrinting;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class PortfolioReportViewModel : TBViewModel, IDocumentContent
    {
        #region 属性
        /// <summary>
        /// Uses the passed values, or else detailRptData's outline list; if neither exists it
        /// returns an empty list. An entry is skipped only when both its group name and its unit
        /// name are null or empty.
        /// </summary>
        private List<NativeOutlineReportSummary> GetReportUnitSummarys(IEnumerable<NativeOutlineReport> lsValues = null)
        {
            List<NativeOutlineReportSummary> lsSummaryReport = new List<NativeOutlineReportSummary>();
            if (lsValues == null)
            {
                lsValues = detailRptData?.lsOutlineReport?.ToArray();
            }
            if(lsValues == null)
            {
                return lsSummaryReport;
            }
            NativeOutlineReport hitedReport = null;
            foreach (var item in lsValues)
            {
                if (string.IsNullOrEmpty(item.stOutlineReportData?.groupKey?.group_name))
                {
                    //            如果没有ID，应该不需要层级信息，那就不用计算了
                    if (string.IsNullOrEmpty(item.stOutlineReportData?.groupKey?.unit_name))
                    {
                        continue;//非本地无组合名称
                    }
                }
                NativeOutlineReportSummary itemSum = new NativeOutlineReportSummary();
                itemSum.vstReport = new List<NativeOutlineReport>();
                itemSum.stSummaryReport = item;
                // Only IDs found in htLayerOutlineReport are added and missing IDs are dropped, so
                // vstReport can be shorter than vnDataSrcId.
                foreach (var dataSrcId in item.vnDataSrcId)
                {
                    if (detailRptData.htLayerOutlineReport.TryGetValue(dataSrcId, out hitedReport))
                    {
                        itemSum.vstReport.Add(hitedReport);
                    }
                }
                lsSummaryReport.Add(itemSum);
            }
            return lsSummaryReport;
        }

        /// <summary>
        /// Seq starts at 1 and goes up by one per summary, and ID copies it, so three summaries
        /// give row IDs 1, 2 and 3. GoodsID is set to 0 on every parent row.
        /// </summary>
        private List<COutlineTreeUnitReportData> GetTreeUnitDatas(List<NativeOutlineReportSummary> lsUnitSummarys)
        {
            List<COutlineTreeUnitReportData> items = new List<COutlineTreeUnitReportData>();
            int i = 1;
            foreach (var item in lsUnitSummarys)
            {
                var tree = new COutlineTreeUnitReportData(item.stSummaryReport);
                tree.Seq = i++;
                tree.ID = tree.Seq;//树形列表显示用
                tree.GoodsID = 0;
                items.Add(tree);

                // Child rows are added only when there are at least two layer reports; a summary
                // backed by a single source appears as one row with no children. Child numbering
                // restarts at 1 under each parent, and each child receives the parent's ID.
                if (item.vstReport != null && item.vstReport.Count > 1)
                {
                    int nChildSeq = 1;
                    foreach (var sourceReport in item.vstReport)
                    {
                        tree.Childs.Add(new COutlineReport(sourceReport, tree.NameBaseModel, tree.ID, nChildSeq++));
                    }
                }
            }

            return items;
        }

        private COutlineTreeUnitReportData GetTotalReportBySummary(NativeOutlineReport report)
        {
            var tree = new COutlineTreeUnitReportData(report);
            tree.IsTotal = true;
            // The label counts the entries in listID, so a total built over four entries reads
            // "汇总(4)".
            tree.strDataSrc = string.Format("汇总({0})", tree.listID.Count);
            return tree;
        }

        private List<COutlineTreeUnitReportData> GetTreeDatas(NativeOutlineReportTree nativeOutlineReportTree)
        {
            List<COutlineTreeUnitReportData> items = new List<COutlineTreeUnitReportData>();

            if (nativeOutlineReportTree == null)
            {
                return items;
            }
            //层级明细
            items = GetTreeUnitDatas(nativeOutlineReportTree.vstSrcReport);

            // The total row is added after all detail rows, so it is always the last item
            // returned.
            var summaryReport = GetTotalReportBySummary(nativeOutlineReportTree.stSummaryReport);
            //层级汇总
            items.Add(summaryReport);

            return items;
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// 关闭页面
        /// </summary>
        public Action CloseViewAction { get; set; }
        /// <summary>
        /// 刷新总表
        /// </summary>
        public Action RefreshTotalAction { get; set; }
        /// <summary>
        /// CloseViewAction takes precedence over DocumentOwner; if neither is set, nothing happens.
        /// </summary>
        private void Close_Executed()
        {
            if (CloseViewAction != null)
            {
                CloseViewAction();
            }
            else if (null != DocumentOwner)
            {
                DocumentOwner.Close(this, true);
            }
        }

        #endregion

        #region IDocumentContent

        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// m_bClosed is set first so that the final CheckDisposeInstance call can pass its first
        /// condition. If the worker is still busy after CancelAsync, that check returns false and
        /// disposal does not happen here.
        /// </summary>
        public void OnDestroy()
        {
            CyvaNix.Log.Logger.Info("PortfolioReportViewModel Destroy Start");
            // 停止计算
            m_bClosed = true;
            // 终止生成组合报表窗口的性能分析
            if (this.m_isActIdFlag != 0)
            {
                // Flag 3 stops the analysis on the batch-optimize service's list, and flag 4 stops
                // it on m_lsNativeCreating and then replaces that list with an empty one. Any
                // nonzero flag ends with the flag reset to 0 and m_ActID set to -1.
                if (this.m_isActIdFlag == 3)
                {
                    // 关闭窗口终止码洞生成性能分析
                    this.m_NativeReportCombo.Stop(ServiceLocator.Current.GetInstance<IBatchOptimizeService>().NativeMultiArgOptimize, this.m_ActID);
                }
                else if (this.m_isActIdFlag == 4)
                {
                    // 关闭窗口终止组合创建性能分析
                    this.m_NativeReportCombo.Stop(this.m_lsNativeCreating, this.m_ActID);
                    this.m_lsNativeCreating = new List<CNativeArgOptimize>();
                }
                this.m_isActIdFlag = 0;
                this.m_ActID = -1;
            }
            // The list is cleared after stopping, so a later call does not stop the same IDs
            // again.
            if (m_lsDetailIDCalcing != null)
            {
                m_NativeReportCombo.StopGenerate(m_lsDetailIDCalcing);
                m_lsDetailIDCalcing = null;
            }

            if (m_CreateWorker.IsBusy)
            {
                m_CreateWorker.CancelAsync();
                // During optimisation only position optimisation is stopped; otherwise generation
                // is stopped for every data-source ID key in m_mapDataSrcIDAndTradeSolutionName.
                if (m_isOptimizing)
                {
                    m_NativeReportCombo.StopPostionOptimize();
                }
                else//创建是可以取消的
                {
                    m_NativeReportCombo.StopGenerate(m_mapDataSrcIDAndTradeSolutionName.Keys.ToList());
                }
            }

            CheckDisposeInstance();
            CyvaNix.Log.Logger.Info("PortfolioReportViewModel Destroy End");
        }

        public object Title
        {
            get { return FixedTitle; }
        }

        #endregion

        #region Native

        #region 报告实例管理
        /// <summary>
        /// Returns true only when every guard holds and disposal has been started. An open-report
        /// count of zero or below passes the count test.
        /// </summary>
        private bool CheckDisposeInstance()
        {
            if (m_bClosed
                && m_bInited
                && !m_bSaving
                && !m_CreateWorker.IsBusy
                && m_NativeReportCombo != null
                && m_nOpenedReportCount < 1
                && m_CalSummaryWorker == null)
            {
                CyvaNix.Log.Logger.Info(string.Format("{0}({1}) Dispose Start......", FixedTitle, SeqNo));
                EndCalculate();
                CombiRptList.Clear();

                // The reports are collected from TotalItems and m_mapGroupKeys before anything is
                // released, so the background task gets a fixed list.
                var lsDisposeReports = TotalItems.Where(c => c.Report != null).Select(c => c.Report).ToList();
                lsDisposeReports.AddRange(m_mapGroupKeys.Values.Where(c=>c.Report!=null).Select(c => c.Report));

                // The field is cleared on the calling thread, so the m_NativeReportCombo != null
                // guard fails on later calls and disposal starts at most once. The background task
                // disposes the combo first, then the reports in parallel.
                var combo = m_NativeReportCombo;
                m_NativeReportCombo = null;
                Task.Run(() => {
                    if(combo!=null)
                    {
                        combo.Dispose();
                        combo = null;
                    }
                    Parallel.ForEach(lsDisposeReports, item => item.Dispose());
                    GC.Collect();
                });
                CyvaNix.Log.Logger.Info(string.Format("{0}({1}) Dispose End", FixedTitle, SeqNo));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Called when an opened report closes. The decrement lets disposal go ahead once the count
        /// drops below 1 after the view has closed.
        /// </summary>
        private void CloseOpenedReport()
        {
            m_nOpenedReportCount--;
            CheckDisposeInstance();
        }
        #endregion
        #region 策略报告创建
        /// <summary>
        /// Holds a source ID, a goods key and a setting together, all set through the constructor.
        /// </summary>
        private class UnitLayerSetting
        {
            public UnitLayerSetting(int id, GoodsKey goods, UnitNameAndGoodsSetting setting)
            {
                this.SrcID = id;
                this.GoodsKey = goods;
                this.Setting = setting;
            }
            public GoodsKey GoodsKey { get; set; }

            public int SrcID { get; set; }

            public UnitNameAndGoodsSetting Setting { get; set; }
        }

        /// <summary>
        /// GoodsIdPairs starts as an empty list, so it is never null when first read.
        /// </summary>
        private class EmptyUnitArg
        {
            public List<KeyValuePair<GoodsKey, int>> GoodsIdPairs { get; set; } = new List<KeyValuePair<GoodsKey, int>>();
        }
        #endregion
        #endregion
    }
}
