/*
 * Runs the commands behind the portfolio report view's toolbar and context menu: opening and
 * computing detail reports, deleting or clearing units, building new reports from selected units,
 * renaming units, and managing the trade-data import window. Most handlers follow the same path.
 * They return early when ControlModel is null or CheckCanChangeItem refuses, gather the current
 * selection from the tree or the two detail grids, pass it to ControlModel, and then refresh the
 * grids. The import window is tracked by three fields (m_importTradeDataForm, m_importTradeDataUC,
 * m_importTradeDataVM) that are set together and cleared together when the form closes. While the
 * form is hidden, barTradeDataProgress mirrors its progress. During each await on
 * CreateDetailReports the detail controls are disabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Modules.Rpt.Views.StrategyProfit;
using torsafen;
using CyvaNix.Common;

namespace BriviVik.Modules.Rpt.Views
{
    public partial class PortfolioReportUC : BaseUserControl, ICleanup, IWorkspacePart, IActivate
    {
        /// <summary>
        /// Accepts either one COutlineTreeUnitReportData or a HashSet&lt;object&gt; of them. Only
        /// reports that have dates and at least one ID are kept. It then either hands them to
        /// OpenCommand or switches to the detail page and computes the matching unit row or total
        /// row.
        /// </summary>
        private async void OpenDetailReport(object obj)
        {
            List<COutlineTreeUnitReportData> lsReports = new List<COutlineTreeUnitReportData>();
            COutlineTreeUnitReportData obj_report = obj as COutlineTreeUnitReportData;
            if (obj_report != null)
            {
                // The single report and every set entry pass the same filter: IsEmptyDate is false
                // and listID is not empty.
                if (!obj_report.IsEmptyDate && obj_report.listID.Count > 0)
                {
                    lsReports.Add(obj_report);
                }
            }
            else
            {
                HashSet<object> hsReports = obj as HashSet<object>;
                foreach (var report in hsReports)
                {
                    var unit_report = report as COutlineTreeUnitReportData;
                    if (unit_report != null && !unit_report.IsEmptyDate && unit_report.listID.Count >= 1)
                    {
                        lsReports.Add(unit_report);
                    }
                }
            }
            // When no report survives the filter, an information box is shown and nothing is
            // opened.
            if (lsReports.Count < 1)
            {
                MessageBox.Show("请计算报告后重试！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // In IsOnlyReport mode the list goes to OpenCommand, and the tab, grids and selection
            // are left untouched.
            if (IsOnlyReport)
            {
                ControlModel.OpenCommand.Execute(lsReports);
                return;
            }

            if (!ControlModel.CheckCanChangeItem())
            {
                return;
            }
            tcPages.SelectedTabPage = pageDetailReports;
            // A total row is used when more than one report is chosen or when the overall
            // TotalReportData is among them. For example, two unit reports lead to gvCategory,
            // while one plain unit report leads to gvUnits.
            bool bTotal = lsReports.Count > 1 || lsReports.Contains(ControlModel.TotalReportData);
            List<COutlineTreeUnitReportData> lsUnits = new List<COutlineTreeUnitReportData>();
            List<PortfolioReportTotalItem> lsTotals = new List<PortfolioReportTotalItem>();
            int rowIndex = -1;
            if (bTotal)
            {
                // All IDs are flattened to match existing totals by size. For example, reports
                // with listID [1,2] and [3] give 3 IDs.
                List<int> lsIDs = lsReports.SelectMany(c => c.listID).ToList();
                PortfolioReportTotalItem item = null;
                if (lsReports.Contains(ControlModel.TotalReportData))
                {
                    // For the overall total, any existing item with the same SrcIDs count is
                    // reused. Otherwise a total over the whole CombiRptList is created and taken
                    // from the end of TotalItems.
                    item = ControlModel.TotalItems.FirstOrDefault(c => c.SrcIDs.Count == lsIDs.Count);
                    if (item == null)
                    {
                        ControlModel.CreateNewDetailTotal(ControlModel.CombiRptList.ToList());
                        item = ControlModel.TotalItems.Last();
                    }
                }
                else
                {
                    // A reusable total must have as many ShowNames as there are selected reports,
                    // the same SrcIDs count, and a ShowName for every selected report.
                    item = ControlModel.TotalItems.FirstOrDefault(c => c.ShowNames.Count == lsReports.Count && c.SrcIDs.Count == lsIDs.Count
                        && lsReports.All(d => c.ShowNames.Contains(d.ShowName)));
                    if (item == null)
                    {
                        ControlModel.CreateNewDetailTotal(lsReports);
                        item = ControlModel.TotalItems.Last();
                    }
                }
                // rowIndex starts as a data index in TotalItems or CombiRptList and is turned into
                // a grid row handle before it is selected.
                rowIndex = ControlModel.TotalItems.IndexOf(item);
                lsTotals.Add(item);
            }
            else
            {
                var unit_report = lsReports[0];
                rowIndex = ControlModel.CombiRptList.IndexOf(unit_report);
                lsUnits.Add(unit_report);
            }

            GridView gvTarget = bTotal ? gvCategory : gvUnits;
            rowIndex = gvTarget.GetRowHandle(rowIndex);
            gvTarget.SelectRow(rowIndex);
            // The category-focus flag is written together with the focused row so both describe
            // the same grid.
            m_bFocusedDetailGridCategory = bTotal;
            gvTarget.FocusedRowHandle = rowIndex;

            // Both grids and the profit page are disabled while CreateDetailReports is awaited, so
            // the selection cannot change underneath it. They are re-enabled once the await
            // returns.
            SetDetailControlsEnable(false);
            var bCK = await ControlModel.CreateDetailReports(lsUnits, lsTotals, false);
            SetDetailControlsEnable(true);
            if(bCK)
            {
                gvUnits.RefreshData();
                gvCategory.RefreshData();
                gvTarget.SelectRow(rowIndex);
                m_bFocusedDetailGridCategory = bTotal;
                gvTarget.FocusedRowHandle = rowIndex;
                SetFocusedDetailGrid(bTotal, true);
            }
        }

        /// <summary>
        /// An empty or null list does nothing. If the profit page is showing one of these reports,
        /// it is cleared first on the calling thread. The reports are then disposed in parallel on
        /// the thread pool, and the method does not wait for that.
        /// </summary>
        private void DisposePerformReports(List<CNativePerformReport> lsReports)
        {
            if(lsReports == null || lsReports.Count == 0)
            {
                return;
            }

            CNativePerformReport curReport = strategyProfitPageUC.PerformData;
            if(curReport != null && lsReports.Contains(curReport))
            {
                SetDetailProfitData(null, false);
            }
            Task.Run(()=>
            {
                Parallel.ForEach(lsReports, item =>
                {
                    item.Dispose();
                });
            });
        }

        /// <summary>
        /// Deletes from the tree on the tree page and from gvUnits on the other pages. Nothing
        /// happens when there are no units.
        /// </summary>
        private void barBtnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null || ControlModel.CombiRptList.Count == 0)
            {
                return;
            }

            bool bsDeleted = false;
            if (tcPages.SelectedTabPage == pageTreeReports)
            {
                List<object> list = new List<object>();
                for(int i = 0; i < tlSpace.Selection.Count; i++)
                {
                    TreeListNode node = tlSpace.Selection[i];
                    // Only root nodes and nodes whose parent is expanded are taken. A collapsed
                    // node with children also adds the tags of its direct children, so deleting a
                    // collapsed group carries its members with it.
                    if (node.ParentNode == null || node.ParentNode.Expanded)
                    {
                        if (node.Tag != null)
                        {
                            list.Add(node.Tag);
                            if (!node.Expanded && node.HasChildren)
                            {
                                foreach (TreeListNode n in node.Nodes)
                                {
                                    if (n.Tag != null)
                                    {
                                        list.Add(n.Tag);
                                    }
                                }
                            }
                        }
                    }
                }

                bsDeleted = ControlModel.Delete_Executed(list);
            }
            else
            {
                var curDatas = gvUnits.GetSelectedRows().Select(c => gvUnits.GetRow(c)).ToList();
                bsDeleted = ControlModel.Delete_Executed(curDatas);
            }
            // Delete_Executed reports whether anything was removed. The totals, unit grid, focused
            // row and tree footer are refreshed only in that case, with the totals updated before
            // the grid refresh.
            if (bsDeleted)
            {
                ControlModel.RefreshTotalItemsAfterDelete();
                gvUnits.RefreshData();
                RefreshFocusedRow();
                tlSpace.InvalidateSummaryFooterPanel();
            }
        }

        /// <summary>
        /// Asks for confirmation before ClearCommand runs. The profit page is then emptied, which
        /// also resets the dates through RefreshTimeByDetailReport.
        /// </summary>
        private void barBtnClear_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }

            if (MessageBox.Show(@"确认要清空数据？", @"清空确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            ControlModel.ClearCommand.Execute(null);

            SetDetailProfitData(null);
        }

        /// <summary>
        /// Updates the begin and end dates from the report before handing the report and the total
        /// flag to the profit page.
        /// </summary>
        private void SetDetailProfitData(CNativePerformReport report, bool bTotal = false)
        {
            RefreshTimeByDetailReport(report);
            strategyProfitPageUC.SetData(report, bTotal);
        }

        private void RefreshTimeByDetailReport(CNativePerformReport report)
        {
            // Dates follow the report only on the detail page and only while m_timeSetting is
            // false. A null report or a null time range sets both dates to DateTime.MinValue.
            // Otherwise the Unix millisecond times are converted.
            if (ControlModel != null && tcPages.SelectedTabPage == pageDetailReports && !m_timeSetting)
            {
                var time = report?.getBeginEndTime();
                if (time == null)
                {
                    ControlModel.BeginDate = ControlModel.EndDate = DateTime.MinValue;
                    return;
                }
                ControlModel.BeginDate = NormalCommon.UnixMillTimeToDateTime(time.nBeginTime);
                ControlModel.EndDate = NormalCommon.UnixMillTimeToDateTime(time.nEndTime);
            }
        }

        private void barBtnClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // The model's close command runs before the hosting form, if there is one, is closed.
            ControlModel.CloseCommand.Execute(null);
            FindForm()?.Close();
        }

        private void barBtnSetWeight_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null || ControlModel.CombiRptList.Count < 1)
            {
                return;
            }

            // SetWeight_Executed returns the indexes whose detail rows need refreshing.
            var lsIndex = ControlModel.SetWeight_Executed();
            RefreshDetailsOnChange(lsIndex);
        }

        private void barBtnWeightOptimize_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }

            ControlModel.WeightOptimizeCommand.Execute(null);
        }

        private void btnSaveAsDefault_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }

            ControlModel.SaveAsDefaultCommand.Execute(null);
        }

        private void barImportData_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowImportData(null, null);
        }

        /// <summary>
        /// If the import form already exists, it is only shown again, and lsAccounts, lsCodeIDs and
        /// reqFlag are ignored. Otherwise a new model is built with reqFlag, seeded with local
        /// trade data when accounts are given, and shown non-modally with FormClosed hooked.
        /// </summary>
        public void ShowImportData(List<NativeTradeAccountID> lsAccounts, List<NativeCodeID> lsCodeIDs, NativeTradingDataReqFlag reqFlag = NativeTradingDataReqFlag.TDR_None)
        {
            if (!ControlModel.CheckCanChangeItem())
            {
                return;
            }

            // The progress bar item is hidden because the import window itself is about to be
            // visible.
            barTradeDataProgress.Visibility = BarItemVisibility.Never;
            if (m_importTradeDataForm != null)
            {
                m_importTradeDataForm.Show();
                return;
            }

            var importModel = new TradeDataLoadModel(reqFlag);
            if (lsAccounts != null)
            {
                importModel.InitLocalTradeData(lsAccounts, lsCodeIDs);
            }
            var import_uc = new TradeDataLoadUC(importModel);
            import_uc.HideAction = HandleImportTradeDataHide;
            import_uc.Progressbar.OnTextChangedAction = HandleImportTradeDataTextChanged;

            m_importTradeDataVM = importModel;
            m_importTradeDataUC = import_uc;

            var mainForm = AppHelper.MainForm;
            // The window is centred on the main form with small width and height allowances. For
            // example, a main form at (100,50) sized 1200x800 and a 600x400 control give X = 100 +
            // (1200-600-2)/2 = 399 and Y = 50 + (800-400-20)/2 = 240.
            m_importTradeDataForm = ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(import_uc, new FormOptions("添加数据", import_uc.Size, true, mainForm)
            {
                ShowDialog = false,
                StartPosition = FormStartPosition.Manual,
                Location = new Point(mainForm.Location.X + (mainForm.Width - import_uc.Width - 2) / 2, mainForm.Location.Y + (mainForm.Height - import_uc.Height - 20) / 2)
            });
            m_importTradeDataForm.FormClosed += M_importTradeDataForm_FormClosed;
        }

        private void barTradeDataProgress_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowImportData(null, null);
        }

        /// <summary>
        /// Only while the import form exists but is hidden does the bar item display the import
        /// control's progress text instead of its own value.
        /// </summary>
        private void ReItemProgressBar_FormatEditValue(object sender, ConvertEditValueEventArgs e)
        {
            if (m_importTradeDataForm == null || m_importTradeDataForm.Visible || ControlModel == null || m_unload)
            {
                return;
            }
            e.Value = m_importTradeDataUC?.Progressbar?.Text;
        }

        /// <summary>
        /// Copies the import control's numeric progress into the bar item, but only while the
        /// import form is hidden and the view is not unloading.
        /// </summary>
        private void HandleImportTradeDataTextChanged()
        {
            if(m_importTradeDataForm == null || m_importTradeDataForm.Visible || ControlModel == null || m_unload)
            {
                return;
            }

            var bar = m_importTradeDataUC?.Progressbar;
            if(bar != null)
            {
                barTradeDataProgress.EditValue = bar.Value;
            }
        }

        /// <summary>
        /// Hides the import form rather than closing it, so the download and its model stay alive.
        /// The progress is synced, the bar item is shown only while IsDownloading is true, and the
        /// main form is brought back to the front.
        /// </summary>
        private void HandleImportTradeDataHide()
        {
            if(m_importTradeDataForm == null || ControlModel == null || m_unload)
            {
                return;
            }

            m_importTradeDataForm.Hide();
            HandleImportTradeDataTextChanged();
            if(m_importTradeDataVM != null && m_importTradeDataVM.IsDownloading)
            {
                barTradeDataProgress.Visibility = BarItemVisibility.Always;
            }
            AppHelper.MainForm.Activate();
        }

        public void Activated()
        {
            
        }

        public void Deactivate()
        {
            // Leaving this part hides the import window through the same path as the control's own
            // hide action.
            HandleImportTradeDataHide();
        }

        /// <summary>
        /// All three import fields are cleared first so the next ShowImportData builds a fresh
        /// form. The model is kept in a local variable for the import below.
        /// </summary>
        private void M_importTradeDataForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            barTradeDataProgress.Visibility = BarItemVisibility.Never;
            m_importTradeDataForm = null;
            m_importTradeDataUC = null;
            var vm = m_importTradeDataVM;
            m_importTradeDataVM = null;

            // Nothing is imported when the dialog did not end with IsResultOK, or when the view is
            // gone or unloading.
            if (vm == null || !vm.IsResultOK || ControlModel == null || m_unload)
            {
                return;
            }

            // BeginInvoke defers the import until the close event has finished. A CSV choice goes
            // to Import_Executed(true), and any other result goes to ImportData with the model.
            BeginInvoke(new Action(()=>
            {
                if(vm.IsSelectCsvData)
                {
                    ControlModel.Import_Executed(true);
                    return;
                }

                ControlModel.ImportData(vm);
            }));
        }

        private void barBtnCustomCols_ItemClick(object sender, ItemClickEventArgs e)
        {
            var customCol = new OptimizeCustomColUC();
            // The dialog edits the model's CalcSetting. On OK the workspace is marked as changed.
            customCol.ViewModel.Init(ControlModel.CalcSetting);
            var ck = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(customCol, new FormOptions("自定义字段", customCol.Size, true, FindForm()));
            if(ck == DialogResult.OK)
            {
                ControlModel.WorkspaceIsChanged = true;
            }
        }

        /// <summary>
        /// These menu handlers reuse the toolbar handlers with null sender and arguments, so both
        /// entry points behave the same.
        /// </summary>
        private void tsmiAddTradeData_Click(object sender, EventArgs e)
        {
            barImportData_ItemClick(null, null);
        }

        private void tsmiImport_Click(object sender, EventArgs e)
        {
            barBtnImport_ItemClick(null, null);
        }

        private void tsmiImportCSV_Click(object sender, EventArgs e)
        {
            ControlModel?.Import_Executed(true);
        }

        private void tsmiExportEquityReport_Click(object sender, EventArgs e)
        {
            var selectUnits = GetSelectUnits();
            if(selectUnits.Count == 0)
            {
                MessageBox.Show("请选中单元后再试！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ControlModel.Export_Executed(selectUnits, false, true);
        }

        private void tsmiExport_Click(object sender, EventArgs e)
        {
            barBtnExport_ItemClick(null, null);
        }

        private void tsmiExportTotal_Click(object sender, EventArgs e)
        {
            barBtnExportTotal_ItemClick(null, null);
        }

        private void tsmiNewReport_Click(object sender, EventArgs e)
        {
            barBtnNewReport_ItemClick(null, null);
        }

        private void tsmiOpen_Click(object sender, EventArgs e)
        {
            barBtnOpen_ItemClick(null, null);
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            barBtnDelete_ItemClick(null, null);
        }

        private void tsmiClear_Click(object sender, EventArgs e)
        {
            barBtnClear_ItemClick(null, null);
        }

        private void tsmiSaveCSV_Click(object sender, EventArgs e)
        {
            barBtnSave_ItemClick(null, null);
        }

        /// <summary>
        /// Each menu entry maps to one BatchLayerFlag: normal to BatchLayer, batch to BatchUnit,
        /// same category to SameCategoryUnit, and same type to SameGroupUnit.
        /// </summary>
        private void tsmiNewReportNormal_Click(object sender, EventArgs e)
        {
            NewReportWithSelectUnits(BatchLayerFlag.BatchLayer);
        }

        private void tsmiNewReportBatch_Click(object sender, EventArgs e)
        {
            NewReportWithSelectUnits(BatchLayerFlag.BatchUnit);
        }

        private void tsmiNewReportSameCategory_Click(object sender, EventArgs e)
        {
            NewReportWithSelectUnits(BatchLayerFlag.SameCategoryUnit);
        }

        private void tsmiNewReportSameType_Click(object sender, EventArgs e)
        {
            NewReportWithSelectUnits(BatchLayerFlag.SameGroupUnit);
        }

        /// <summary>
        /// Refuses an empty selection and any unit without computed dates. The export to a
        /// temporary directory runs on the thread pool while the new-report window opens at once
        /// with the shared info object.
        /// </summary>
        private void NewReportWithSelectUnits(BatchLayerFlag flag)
        {
            if (ControlModel == null || !ControlModel.CheckCanChangeItem())
            {
                return;
            }

            var hsSelected = GetSelectUnits();
            if(hsSelected.Count == 0)
            {
                MessageBox.Show("请选择报告单元！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var info = new PortfolioReportNewReportInfo();
            if (hsSelected.Count > 0)
            {
                if (hsSelected.FirstOrDefault(c=>(c as COutlineTreeUnitReportData).IsEmptyDate) != null)
                {
                    MessageBox.Show("请计算概要报告后重试！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                Task.Run(() =>
                {
                    // IsOk is set only after DirPath is assigned, so a true IsOk means the export
                    // has finished and DirPath is filled.
                    info.DirPath = ControlModel.ExportToTmpDir(hsSelected, flag);
                    info.IsOk = true;
                });
            }
            ServiceLocator.Current.GetInstance<IModuleService>().ShowNewPortfolioReportImportDir(info);
        }

        /// <summary>
        /// While a calculation is running (EnableCreateArgs false), this button acts as a stop with
        /// confirmation. Outside the detail page it runs CreateReportCommand. On the detail page it
        /// computes the selected unit and total rows.
        /// </summary>
        private async void barBtnCreateReport_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            // 停止计算报告
            if (!ControlModel.EnableCreateArgs)
            {
                if (MessageBox.Show(@"确认要停止报告计算？", @"确认停止计算", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    ControlModel.StopCreateReport();
                }
                return;
            }

            if (tcPages.SelectedTabPage != pageDetailReports)
            {
                ControlModel.CreateReportCommand.Execute(null);
                return;
            }

            if (!ControlModel.CheckCanChangeItem())
            {
                return;
            }

            List<COutlineTreeUnitReportData> lsUnits = gvUnits.GetSelectedRows().Select(c => gvUnits.GetRow(c) as COutlineTreeUnitReportData).ToList();
            List<PortfolioReportTotalItem> lsTotals = gvCategory.GetSelectedRows().Select(c => gvCategory.GetRow(c) as PortfolioReportTotalItem).ToList();
            if (lsUnits.Count == 0 && lsTotals.Count == 0)
            {
                return;
            }
            // The focused-grid flag is captured before the await and later decides how the details
            // are refreshed.
            bool releaseCategory = m_bFocusedDetailGridCategory;
            if (releaseCategory && gvCategory.IsEditing)
            {
                // 完成合计行计算
                this.strategyProfitPageUC.Focus();
            }

            // When no totals exist yet and every unit is selected, a total over them is created,
            // selected as row 0, and computed along with the units.
            if (ControlModel.TotalItems.Count == 0 && lsUnits.Count > 0 && lsUnits.Count == ControlModel.CombiRptList.Count)
            {
                ControlModel.CreateNewDetailTotal(lsUnits);
                var total = ControlModel.TotalItems.FirstOrDefault();
                if(total != null)
                {
                    gvCategory.SelectRow(0);
                    lsTotals.Add(total);
                }
            }
            SetDetailControlsEnable(false);
            var bCK = await ControlModel.CreateDetailReports(lsUnits, lsTotals, true);
            SetDetailControlsEnable(true);
            if (bCK)
            {
                RefreshDetailsOnAllChange(releaseCategory);
            }
        }

        /// <summary>
        /// m_bEnableSetting is raised only for the three Enabled assignments, marking that these
        /// changes come from this method.
        /// </summary>
        private void SetDetailControlsEnable(bool enable)
        {
            m_bEnableSetting = true;
            gcUnits.Enabled = enable;
            gcCategory.Enabled = enable;
            strategyProfitPageUC.Enabled = enable;
            m_bEnableSetting = false;
        }

        /// <summary>
        /// Builds a new total from the selected unit rows and selects the last category row, where
        /// CreateNewDetailTotal's result sits.
        /// </summary>
        private void tsmiNewTotalReport_Click(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }

            List<COutlineTreeUnitReportData> lsUnits = gvUnits.GetSelectedRows().Select(c => gvUnits.GetRow(c) as COutlineTreeUnitReportData).ToList();
            if (lsUnits.Count == 0)
            {
                return;
            }

            ControlModel.CreateNewDetailTotal(lsUnits);
            gvCategory.SelectRow(ControlModel.TotalItems.Count - 1);
        }

        private void tsmiChangeCapital_Click(object sender, EventArgs e)
        {
            ChangeUnits(EChangeFlag.Capital);
        }

        private void tsmiRenameGroup_Click(object sender, EventArgs e)
        {
            ChangeUnits(EChangeFlag.GroupName);
        }

        private void tsmiRenameUnit_Click(object sender, EventArgs e)
        {
            ChangeUnits(EChangeFlag.UnitName);
        }

        /// <summary>
        /// Passes the selected units to the model method chosen by the flag. The returned index
        /// list goes to RefreshDetailsOnChange, and an unknown flag passes null.
        /// </summary>
        private void ChangeUnits(EChangeFlag flag)
        {
            if (ControlModel == null || ControlModel.CombiRptList.Count == 0 || !ControlModel.CheckCanChangeItem())
            {
                return;
            }

            var selectUnits = GetSelectUnits();
            if(selectUnits.Count == 0)
            {
                MessageBox.Show("请选择报告单元！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (selectUnits.Count > 0)
            {
                List<COutlineTreeUnitReportData> lsReports = selectUnits.Select(c => c as COutlineTreeUnitReportData).ToList();
                List<int> items = null;
                switch (flag)
                {
                    case EChangeFlag.Capital:
                        items = ControlModel.ChangeReportsCapital(lsReports);
                        break;
                    case EChangeFlag.GroupName:
                        items = ControlModel.ChangeReportsGroupName(lsReports);
                        break;
                    case EChangeFlag.UnitName:
                        items = ControlModel.ChangeReportsUnitName(lsReports);
                        break;
                    default:
                        break;
                }
                RefreshDetailsOnChange(items);
            }
        }
    }
}
