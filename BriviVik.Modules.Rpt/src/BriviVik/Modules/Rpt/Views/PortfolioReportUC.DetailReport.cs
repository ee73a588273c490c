using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;

using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Common;
using torsafen;
using BriviVik.Modules.Services;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Modules.Rpt.Views.StrategyProfit;
using ZenleTec.Modules.Entities.Rpt;
using static BriviVik.Common.AppHelper;

namespace BriviVik.Modules.Rpt.Views
{
    public partial class PortfolioReportUC : BaseUserControl, ICleanup, IWorkspacePart, IActivate
    {
        #region 详细报告报告单元组合以及详细报告数据

        #region 报告汇总查询分析，重置资金权重等

        private void tsmiResetCapital_Click(object sender, EventArgs e)
        {
            // Returns silently when there is no model, no reports, or the model refuses changes.
            if (ControlModel == null || ControlModel.CombiRptList.Count == 0 || !ControlModel.CheckCanChangeItem())
            {
                return;
            }

            HashSet<object> setSelectedRows = GetSelectUnits();
            if (setSelectedRows.Count == 0)
            {
                MessageBox.Show("请选择报告单元！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (MessageBox.Show("确认要重置选中报告单元及相同账户报告单元的资金？", "重置资金确认",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }

            // Selected rows are cast with as, so a row of another type becomes null in the list.
            List<COutlineTreeUnitReportData> lsUnits = setSelectedRows.Select(
                c => c as COutlineTreeUnitReportData).ToList();

            List<int> lsChangedIndex = ControlModel.ResetReportsCapital(lsUnits);
            RefreshDetailsOnChange(lsChangedIndex);
        }

        /// <summary>
        /// 重置详细组合权重
        /// </summary>
        private void tsmiResetAllWeights_Click(object sender, EventArgs e)
        {
            // If every weight is already original, there is nothing to reset and no confirmation
            // is shown.
            if (ControlModel == null || ControlModel.CombiRptList.Count == 0 || ControlModel.IsAllWeightOrginal())
            {
                return;
            }

            if (MessageBox.Show("确认要重置所有报告单元的权重设置？", "重置权重确认",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }

            ControlModel.ResetAllWeights();
            // 刷新总合计部分需要刷新
            RefreshDetailsOnAllChange(m_bFocusedDetailGridCategory);
        }

        private void RefreshDetailsOnAllChange(bool isOldCategoryFocused)
        {
            gvUnits.RefreshData();
            gvCategory.RefreshData();

            // The caller passes the category-focus flag as an argument, so it is read before
            // RefreshData moves focus to the units grid.
            SetFocusedDetailGrid(isOldCategoryFocused, true);
        }

        /// <summary>
        /// 刷新明细数据
        /// </summary>
        private void RefreshDetailsOnChange(List<int> lsChangedIndex)
        {
            // With no model, no reports or no changed indices, nothing is refreshed and focus is
            // left as it is.
            if (ControlModel == null || ControlModel.CombiRptList.Count < 1 ||
                lsChangedIndex == null || lsChangedIndex.Count < 1)
            {
                return;
            }

            // 刷新界面会将焦点切换至 报告单元 界面
            bool focusedDetailGridCategory = m_bFocusedDetailGridCategory;
            // When the changed rows are at least as many as the reports, one full refresh replaces
            // refreshing each row.
            if (ControlModel.CombiRptList.Count <= lsChangedIndex.Count)
            {
                gvUnits.RefreshData();
            }
            else
            {
                // The returned indices are passed to the grid as row handles.
                foreach (int nRowHandle in lsChangedIndex)
                {
                    gvUnits.RefreshRow(nRowHandle);
                }
            }

            // The category grid is refreshed in both branches, not only on a full refresh.
            gvCategory.RefreshData();
            SetFocusedDetailGrid(focusedDetailGridCategory, true);
        }

        #endregion

        #region 详细报告：手动添加删除品种合计部分

        private void tsmiDeleteDetailTotals_Click(object sender, EventArgs e)
        {
            // The selection is copied into a list before any removal, so removing items does not
            // change the row handles being read.
            List<PortfolioReportTotalItem> lsMarketItems = gvCategory.GetSelectedRows().Select(
                c => gvCategory.GetRow(c) as PortfolioReportTotalItem).ToList();
            if (lsMarketItems.Count > 0)
            {
                // All removals run inside one BatchUpdate scope, which the using block closes even
                // if a Remove throws.
                using (ControlModel.TotalItems.BatchUpdate(false))
                {
                    foreach (PortfolioReportTotalItem portfolioMarketItem in lsMarketItems)
                    {
                        ControlModel.TotalItems.Remove(portfolioMarketItem);
                    }
                }

                RefreshFocusedRow();
            }
        }

        private void tsmiClearDetailTotals_Click(object sender, EventArgs e)
        {
            // An empty collection is left alone and the focused row is not refreshed.
            if (ControlModel.TotalItems.Count > 0)
            {
                ControlModel.TotalItems.Clear();
                RefreshFocusedRow();
            }
        }

        #endregion

        #region 关闭详细报告

        private void barBtnCloseReport_ItemClick(object sender, ItemClickEventArgs e)
        {
            CMainForm.RemoveDocumentByControl(this);
        }

        #endregion

        #region 考核 一键考核

        private void barBtnTradeReview_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null || !ControlModel.CheckCanChangeItem())
            {
                return;
            }

            CNativePerformReport item = strategyProfitPageUC.PerformData;
            if (item == null)
            {
                MessageBox.Show("未加载详细报告数据！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A null or empty message means nothing is shown to the user.
            string strMessage = ControlModel.ShowTradeReview(item);
            if (!string.IsNullOrEmpty(strMessage))
            {
                MessageBox.Show(strMessage, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
