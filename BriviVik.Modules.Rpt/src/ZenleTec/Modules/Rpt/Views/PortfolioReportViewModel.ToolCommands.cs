/*
 * Runs the portfolio report's toolbar commands and its background worker, which either generates a
 * report or runs a position optimization through m_NativeReportCombo. WeightOptimize_Executed and
 * the report command start m_CreateWorker, and m_isOptimizing decides which branch
 * CreateReport_DoWork takes. In the optimization branch, DoWork blocks on rptCompleteHandle until
 * the HandlePosOptimizeReport callback stores m_PosOptimizeReports and signals it.
 * CreateReport_RunWorkerCompleted then turns e.Result into status text, views or tree data and
 * re-enables the buttons. The weight dialog, import and expand commands edit CalcSetting,
 * m_mapGroupKeys and CombiRptList, which the worker later reads.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using torsafen;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.Rpt.Views;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix;
using CyvaNix.Common;
using RptConst = ZenleTec.Modules.Rpt.Views.RptConst;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class PortfolioReportViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// 重新计算报告数据
        /// </summary>
        private void CreateReport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared first so that it is reset on every exit path, including the early return for
            // a disposed instance.
            this.m_bHaveNewDataSource = false;
            if (this.CheckDisposeInstance())
            {
                // A pattern report still waiting for its detail view is marked as cancelled, so it
                // does not stay pending after the view goes away.
                if (this.checkReportInfo())
                {
                    this.m_PatternReportInfo.ErrorMsg = "策略报告取消生成";
                }
                return;
            }
            try
            {
                bool bSucceed = false;
                // DoWork sets a string result only for a cancel message or a native error note, so
                // bSucceed means a status text is already shown, not that data arrived.
                if (e.Result is string result)
                {
                    this.LoadStatusInfo = result;
                    bSucceed = true;
                }
                // m_isOptimizing was set before the worker started, so it tells which branch
                // DoWork ran; it is cleared here so the next run defaults to report generation.
                if (this.m_isOptimizing)
                {
                    //优化
                    this.m_isOptimizing = false;
                    this.OptimizeText = "头寸优化";

                    // The results are taken and the field is cleared, so a later run cannot reuse
                    // stale optimization output.
                    List<NativePosOptimizeReport> optimizeReports = this.m_PosOptimizeReports;
                    this.m_PosOptimizeReports = null;
                    if (this.m_CreateWorker.CancellationPending)
                    {
                        this.LoadStatusInfo = "头寸优化已取消";
                    }
                    if (optimizeReports == null)
                    {
                        // A null result with no status string and no cancellation means the native
                        // call produced nothing. Returning here still runs the finally block, so
                        // the buttons are re-enabled.
                        if (!bSucceed && !this.m_CreateWorker.CancellationPending)
                        {
                            this.LoadStatusInfo = "无头寸优化结果";
                            return;
                        }
                    }
                    else
                    {
                        if (!this.m_CreateWorker.CancellationPending)
                        {
                            this.LoadStatusInfo = optimizeReports.Count > 0 ? "头寸优化完成" : "头寸优化结果：无数据";
                        }
                        if (optimizeReports.Count > 0)
                        {
                            OptimizeResultView view = new OptimizeResultView();
                            OptimizeResultViewModel viewModel = view.ControlModel;
                            // The result view is given OptimizeCalcSettingBackup, which DoWork set
                            // to the setting copy actually sent to the optimizer, along with the
                            // precision used and a callback that applies a chosen strategy.
                            viewModel.Init(this.OptimizeCalcSettingBackup, this.m_PosOptimizeSetting.precision, optimizeReports, this.HandleOptimizeStrategyProfit);
                            // The assembly-qualified type name serves as the dock document's
                            // identity key.
                            string strGuid = typeof(OptimizeResultView).AssemblyQualifiedName;
                            var svc = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>();

                            svc.ShowDockDocument(view, strGuid, viewModel, BriviVik.Common.ModuleItemConstant.OptimizeResultView);
                        }
                    }
                }
                else
                {
                    this.RefreshNColTextsAction?.Invoke();


                    // A report run succeeds only with a non-empty list. Its last element is taken
                    // as the portfolio total, so GetTreeDatas must put the summary row at the end.
                    if (e.Result is List<COutlineTreeUnitReportData> reports && reports.Count > 0)
                    {
                        // The dates come from CalcSettingBackup, whose times DoWork overwrote with
                        // the summary report's actual begin and end, so the pickers show the range
                        // that was really computed.
                        this.BeginDate = NormalCommon.UnixMillTimeToDateTime(this.CalcSettingBackup.weightSetting.nBeginTime);
                        this.EndDate = NormalCommon.UnixMillTimeToDateTime(this.CalcSettingBackup.weightSetting.nEndTime);
                        this.VirtualTotal = false;
                        this.TotalReportData = reports.Last();
                        this.RefreshTotalAction?.Invoke();

                        // When a pattern report request is still pending, the first combined
                        // unit's detail is opened automatically, and the request is marked as
                        // opened so this happens only once.
                        if (this.checkReportInfo() && CombiRptList.Count > 0)
                        {
                            this.Open_Executed(new List<COutlineTreeUnitReportData>() { this.CombiRptList.First() });
                            this.m_PatternReportInfo.IsDetailOpened = true;
                        }
                        this.LoadStatusInfo = "加载数据完成";
                    }
                    else
                    {
                        // Reached on an empty or missing list. Without a status string, the
                        // generic failure text is shown; otherwise the native error or cancel note
                        // set above stays visible.
                        if (this.checkReportInfo())
                        {
                            this.m_PatternReportInfo.ErrorMsg = "策略报告加载数据失败";
                        }
                        if (!bSucceed)
                        {
                            this.LoadStatusInfo = "加载数据失败";
                        }
                    }
                }
            }
            finally
            {
                // The three commands are re-enabled whatever happened in the try block, including
                // the early return for an empty optimization result.
                if (!this.EnableCreate)
                {
                    this.EnableCreate = true;
                }
                if (!this.EnableCreateArgs)
                {
                    this.EnableCreateArgs = true;
                    this.CreateText = "报告计算";
                }
                if (!this.EnableOptimize)
                {
                    this.EnableOptimize = true;
                }
            }
        }

        /// <summary>
        /// 刷新计算设置的时间参数
        /// </summary>
        public void RefreshCalcSettingTime()
        {
            // Any date in 1970 or earlier, including DateTime's default of year 1, is stored as 0.
            // For example, an unset BeginDate writes nBeginTime = 0.
            CalcSetting.weightSetting.nBeginTime = this.BeginDate.Year > 1970 ? this.BeginDate.DateTimeToUnixMillTime() : 0;
            CalcSetting.weightSetting.nEndTime = this.EndDate.Year > 1970 ? this.EndDate.DateTimeToUnixMillTime() : 0;
        }

        /// <summary>
        /// 获取计算设置
        /// </summary>
        /// <param name="reCreate"></param>
        /// <returns></returns>
        private NativeCalcSetting GetCalcSetting(bool reCreate)
        {
            // reCreate picks the live CalcSetting with the time range taken from the date pickers;
            // otherwise the last used CalcSettingBackup is reused. The chosen object is changed in
            // place, not copied.
            NativeCalcSetting newCalcSetting = reCreate ? this.CalcSetting : this.CalcSettingBackup;
            // Both dates must be after 1970, or the whole range is sent as 0/0. One valid date
            // alone is not used.
            bool bHaveTime = this.BeginDate.Year > 1970 && this.EndDate.Year > 1970;
            // In the reuse path, a negative stored time is clamped to 0; for example, -1 becomes
            // 0.
            newCalcSetting.weightSetting.nBeginTime = reCreate ? (bHaveTime ? this.BeginDate.DateTimeToUnixMillTime() : 0) : Math.Max(0, this.CalcSettingBackup.weightSetting.nBeginTime);
            newCalcSetting.weightSetting.nEndTime = reCreate ? (bHaveTime ? this.EndDate.DateTimeToUnixMillTime() : 0) : Math.Max(0, this.CalcSettingBackup.weightSetting.nEndTime);
            return newCalcSetting;
        }

        /// <summary>
        /// 生成报告核心方法
        /// </summary>
        private void CreateReport_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker argument is the reCreate flag. WeightOptimize_Executed always passes
            // true.
            NativeCalcSetting calcSetting = GetCalcSetting((bool)e.Argument);
            if (this.m_isOptimizing)
            {
                // The report flag value is chosen by mode: one value for position optimization,
                // another for full report generation.
                calcSetting.eReportFlag = 4;
            }
            else
            {
                calcSetting.eReportFlag = 7;
            }
            // The handle is reset and the detail data is cleared before the native call starts, so
            // callbacks from this run cannot be mixed with a previous run's signal or data.
            this.rptCompleteHandle.Reset();
            this.detailRptData.Clear();

            // The native calls get a copy, so later edits to CalcSetting from the UI do not change
            // the setting a running calculation uses.
            NativeCalcSetting copiedSetting = ReportCalcSetting.GetCopyNativeSetting(calcSetting);
            NativeError error;
            if (this.m_isOptimizing)
            {
                //优化
                this.m_PosOptimizeReports = null;
                this.m_NativeReportCombo.SetPostionOptimizeSetting(this.m_PosOptimizeSetting);
                // The optimization covers every imported data source ID. Progress and results come
                // back through m_spi, the callback interface passed to the native call.
                NativeError err = this.m_NativeReportCombo.StartPostionOptimize(this.m_mapDataSrcIDAndTradeSolutionName.Keys.ToList(), copiedSetting, this.m_spi);
                if (!this.m_CreateWorker.CancellationPending && err.Succcess)
                {
                    // Blocks the worker thread until HandlePosOptimizeReport stores the results
                    // and calls Set.
                    this.rptCompleteHandle.WaitOne();
                    NativePosOptimizeReport nativeReport = this.m_PosOptimizeReports?.FirstOrDefault();
                    if (nativeReport != null)
                    {
                        PortfolioReportUnitItem unitItem = null;
                        // Only the first report's weights are applied. Each weight is written back
                        // only when its file name maps to a known unit and that unit's key is
                        // already in CalcSetting's weight map; no new keys are added.
                        foreach (KeyValuePair<NativeGroupKey, double> pair in nativeReport.mapSrcWeight)
                        {
                            if (this.m_mapGroupKeys.TryGetValue(UnitNameBaseModel.GetFileName(pair.Key), out unitItem))
                            {
                                if (this.CalcSetting.weightSetting.mapSrcWeight.ContainsKey(unitItem.GroupKey))
                                {
                                    this.CalcSetting.weightSetting.mapSrcWeight[unitItem.GroupKey] = pair.Value;
                                }
                            }
                        }
                    }
                    // Kept so the completion handler can pass the exact optimized setting to the
                    // result view.
                    this.OptimizeCalcSettingBackup = copiedSetting;
                }
                else
                {
                    if (this.m_CreateWorker.CancellationPending)
                    {
                        // Cancellation is checked before the error, so a stop from
                        // WeightOptimize_Executed shows the cancel text instead of whatever note
                        // the native call returned.
                        e.Result = "头寸优化已取消";
                    }
                    else
                    {
                        e.Result = err.note;
                    }
                }
            }
            else
            {
                error = this.m_NativeReportCombo.StartGenerate(this.m_mapDataSrcIDAndTradeSolutionName.Keys.ToList(),
                    copiedSetting, this.detailRptSpi);
                if (!this.m_CreateWorker.CancellationPending && error.Succcess)
                {
                    // Stored before the times are changed below, so the backup ends up with the
                    // summary report's actual time range.
                    this.CalcSettingBackup = copiedSetting;
                    NativeOutlineReportTree reportTree = null;
                    if (this.detailRptData.TotalReport != null)
                    {
                        NativeOutlineReport report = this.detailRptData.TotalReport;
                        // The tree is built only from the total report, with an empty per-source
                        // list. When no total report arrived, GetTreeDatas receives null.
                        reportTree = new NativeOutlineReportTree() { vstSrcReport = new List<NativeOutlineReportSummary>(), stSummaryReport = report };
                        copiedSetting.weightSetting.nBeginTime = reportTree.stSummaryReport.nBeginTime;
                        copiedSetting.weightSetting.nEndTime = reportTree.stSummaryReport.nEndTime;
                    }
                    e.Result = GetTreeDatas(reportTree);
                }
                else
                {
                    if (this.m_CreateWorker.CancellationPending)
                    {
                        e.Result = "报告计算已取消";
                    }
                    else
                    {
                        e.Result = error.note;
                    }
                }
            }
        }
        
        /// <summary>
        /// 报告计算进度回调
        /// </summary>
        public Action<NativeKlineDataInfo> ProgressInfoAction { get; set; }


        /// <summary>
        /// Progress is dropped once cancellation is requested, so the UI does not advance after the
        /// user stops the optimization.
        /// </summary>
        private void HandlePosOptimizeProgress(NativePosOptimizeProgress progress)
        {
            if (!this.m_CreateWorker.CancellationPending)
            {
                this.PosOptimizeProgressAction?.Invoke(progress);
            }
        }

        /// <summary>
        /// 头寸优化结果
        /// </summary>
        private void HandlePosOptimizeReport(List<NativePosOptimizeReport> reports)
        {
            // Builds the file names of the units the user chose to optimize. Any weight in a
            // report for a unit outside this list is removed.
            List<string> lsNames = this.m_PosOptimizeSetting?.mapSrcWeight.
                Keys.Select(c => ZenleTec.Modules.Entities.TradeUnit.UnitNameBaseModel.GetFileName(c.group_name, c.unit_name)).ToList();
            foreach (NativePosOptimizeReport report in reports)
            {
                // The matching keys are collected with ToList before the loop, because removing
                // entries while enumerating the dictionary's keys directly would throw.
                foreach (NativeGroupKey c in report.mapSrcWeight.Keys.Where(c => !lsNames.Contains(ZenleTec.Modules.Entities.TradeUnit.UnitNameBaseModel.GetFileName(c.group_name, c.unit_name))).ToList())
                {
                    report.mapSrcWeight.Remove(c);
                }
            }
            // The reports must be stored before Set, because the worker thread reads
            // m_PosOptimizeReports as soon as WaitOne returns.
            this.m_PosOptimizeReports = reports;
            this.rptCompleteHandle.Set();
        }

        /// <summary>
        /// 设置组合比例,返回移除的组合报告索引集合
        /// </summary>
        public List<int> SetWeight_Executed()
        {
            // Returns null when the item cannot be changed or the dialog is cancelled. It returns
            // an empty list when the dialog is accepted but no weight changed.
            if (!this.CheckCanChangeItem())
            {
                return null;
            }
            ReportWeightSettingUC view = new ReportWeightSettingUC();
            ReportWeightSettingViewModel viewModel = view.ViewModel;
            viewModel.WeightType = this.CalcSetting.weightSetting.eWeighType;
            NativeWeightSetting weightSetting = new NativeWeightSetting()
            {
                nBeginTime = this.BeginDate.DateTimeToUnixMillTime(),
                nEndTime = this.EndDate.DateTimeToUnixMillTime()
            };
            int nDate = 0;
            // The dialog calls this callback to preview the capital needed for a weight map. The
            // bool argument selects static weighting instead of the dialog's current type.
            viewModel.Initialize(this.CalcSetting.weightSetting.mapSrcWeight, this.TotalCapital, (map, isOrginal) => 
            {
                weightSetting.mapSrcWeight = map;
                if (isOrginal)
                {
                    weightSetting.eWeighType = NativeWeighType.eStaticWeigh;
                }
                else
                {
                    weightSetting.eWeighType = viewModel.WeightType;
                }
                List<int> lsids = new List<int>();
                // Several units use every data source. A single unit uses only the IDs of its
                // combined report row. An empty map or an unknown name leaves the list empty.
                if (map.Count > 1)
                {
                    lsids.AddRange(this.m_mapDataSrcIDAndTradeSolutionName.Keys);
                }
                else if (map.Count == 1)
                {
                    var combiRpt = this.CombiRptList.FirstOrDefault(c => c.NameBaseModel.EqualsName(map.First().Key));
                    if (combiRpt != null)
                    {
                        lsids.AddRange(combiRpt.listID);
                    }
                }
                // Dynamic weighting of one unit that has several entries in the dialog needs the
                // full weight dictionary, not the single-entry map.
                if (weightSetting.eWeighType == NativeWeighType.eDynamicWeigh && map.Count == 1 && viewModel.WeightInfo.Count > 1)
                {
                    weightSetting.mapSrcWeight = viewModel.WeightDictionary;
                }
                // Dividing by 10000 matches the dialog's capital units. For example, a GetCapical
                // result of 2,500,000 is shown as 250. MaxCapital is multiplied back by 10000 when
                // stored below.
                return this.GetCapical(lsids, weightSetting, out nDate) / 10000d;
            });
            FormOptions frmOptions = new FormOptions((viewModel.Title as string))
            {
                Owner = null,
                FormSize = view.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            var svc = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>();
            if (svc.DialogUserControl(view, frmOptions) != DialogResult.OK)
            {
                return null;
            }
            List<CNativePerformReport> disposeRpts = new List<CNativePerformReport>();
            PortfolioReportUnitItem unitItem = null;
            List<int> indexList = new List<int>();
            // Compared before CalcSetting is overwritten. A change of weighting type invalidates
            // every unit, even when its weight did not change.
            bool bEqualType = this.CalcSetting.weightSetting.eWeighType == viewModel.WeightType;
            // The old map is kept by reference before the dialog's dictionary replaces it, so each
            // new weight can be compared with its previous value.
            Dictionary<NativeGroupKey, double> originalWeightMap = this.CalcSetting.weightSetting.mapSrcWeight;
            this.CalcSetting.weightSetting.mapSrcWeight = viewModel.WeightDictionary;
            this.CalcSetting.weightSetting.eWeighType = viewModel.WeightType;
            int indexOf = -1;
            foreach (ReportWeightSettingInfo item in viewModel.WeightInfo)
            {
                NativeGroupKey grp = item.GetGroupKey();
                // Weights that differ by no more than 1E-06 count as unchanged. For example, 0.3
                // compared with 0.3000001 keeps the unit's cached report.
                if (!bEqualType || !NormalCommon.IsZero(originalWeightMap[grp] - item.Weight, 1E-06))
                {
                    indexOf = CombiRptList.FindIndex(c => c.NameBaseModel.EqualsName(grp));
                    if (indexOf >= 0)
                    {
                        indexList.Add(indexOf);
                        COutlineTreeUnitReportData combietReportData = CombiRptList[indexOf];
                        //清空原来的数据
                        combietReportData.ClearToEmpty();

                        //更新最大资金
                        combietReportData.dInitCapital = item.MaxCapital * 10000d;
                        // Cached performance reports of the changed unit and of every total that
                        // shows it are detached and collected. They are disposed together through
                        // DisposePerformReportsAction only when at least one row changed.
                        if (m_mapGroupKeys.TryGetValue(combietReportData.NameBaseModel.FileName, out unitItem) && unitItem.Report != null)
                        {
                            disposeRpts.Add(unitItem.Report);
                            unitItem.Report = null;
                        }
                        string name = combietReportData.NameBaseModel.ShowName;
                        foreach (PortfolioReportTotalItem total in this.TotalItems)
                        {
                            if (total.ShowNames.Contains(name))
                            {
                                if (total.Report != null)
                                {
                                    disposeRpts.Add(total.Report);
                                    total.Report = null;
                                }
                            }
                        }

                        // A strategy that spans several trading solutions gets a new initial
                        // capital for each child, computed from the updated weight setting.
                        if (combietReportData.listID.Count > 1)
                        {
                            //多个交易方案的策略
                            foreach (COutlineReport child in combietReportData.Childs)
                            {
                                child.dInitCapital = this.GetCapical(child.listID, this.CalcSetting.weightSetting, out nDate);
                            }
                        }
                    }
                }
            }
            this.TotalCapital = viewModel.TotalCapital;
            this.WorkspaceIsChanged = true;
            // Any changed row makes the portfolio total stale, so it is cleared and redrawn. The
            // returned indexes let the caller refresh those rows.
            if (indexList.Count > 0)
            {
                this.DisposePerformReportsAction?.Invoke(disposeRpts);
                this.TotalReportData = null;
                this.RefreshTotalAction?.Invoke();
            }
            return indexList;
        }

        /// <summary>
        /// 头寸优化
        /// </summary>
        private void WeightOptimize_Executed()
        {
            // The same command toggles between start and stop. While optimizing, it requests
            // cancellation on both the worker and the native side, and the completion handler
            // restores the button text.
            if (this.m_isOptimizing)
            {
                //停止优化
                this.m_CreateWorker.CancelAsync();
                this.m_NativeReportCombo.StopPostionOptimize();
                this.LoadStatusInfo = "正在取消优化...";
                return;
            }
            if (!this.CheckCanChangeItem())
            {
                return;
            }
            // Position optimization needs at least two combined report rows.
            if (this.CombiRptList.Count < 2)
            {
                MessageBoxService.ShowMessage("至少有2条数据才可进行头寸优化！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            WeightOptimizeUC view = new WeightOptimizeUC();
            WeightOptimizeViewModel viewModel = view.ViewModel;
            viewModel.Init(this.CalcSetting.weightSetting.mapSrcWeight, this.m_PosOptimizeSetting, this.CalcSetting.weightSetting.eWeighType == NativeWeighType.eDynamicWeigh);
            FormOptions frmOptions = new FormOptions((viewModel.Title as string))
            {
                Owner = null,
                FormSize = view.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            var svc = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>();
            if (svc.DialogUserControl(view, frmOptions) != DialogResult.OK)
            {
                return;
            }
            // The accepted dialog values replace the optimization setting, the weights and the
            // weighting type before the run, so DoWork copies the new values.
            this.m_PosOptimizeSetting = viewModel.GetSetting();
            this.CalcSetting.weightSetting.mapSrcWeight = viewModel.WeightDictionary;
            this.CalcSetting.weightSetting.eWeighType = viewModel.GetWeighType();
            this.WorkspaceIsChanged = true;
            // EndCalculate runs before m_isOptimizing is set and before the worker starts.
            // m_isOptimizing must be true before RunWorkerAsync so that DoWork takes the
            // optimization branch.
            this.EndCalculate();
            this.EnableCreate = false;
            this.m_reportCreating = NativeEReportType.EReportType_Increment;
            this.OptimizeText = "停止优化";
            this.LoadStatusInfo = "正在头寸优化……";
            this.m_isOptimizing = true;
            // The argument true makes GetCalcSetting use the live CalcSetting with the date range
            // from the pickers.
            this.m_CreateWorker.RunWorkerAsync(true);
        }

        private void SaveAsDefault_Executed()
        {
            // The current calculation setting is copied into the global program trade settings and
            // saved, so it becomes the default for new reports.
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting.CopyFrom(this.CalcSetting, true, false);
            SysGlobals.SaveSysTradeSettings();
            ClientMessage.ShowMessage("设为默认", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, "报告设置保存为默认成功");
        }
        private void ExpandAllTradeUnit_Executed()
        {
            // The new state is the opposite of IsExpand and is applied to every row.
            bool expand = !IsExpand;
            foreach (COutlineTreeUnitReportData item in this.CombiRptList)
            {
                // A row already in the target state is first flipped the other way, so the final
                // assignment always changes its value.
                if (item.Expand == expand)
                {
                    item.Expand = !expand;
                }
                item.Expand = expand;
            }
            IsExpand = expand;
            this.SetExpandImage(expand);
        }

        private void SetExpandImage(bool expand)
        {
            if (expand)
            {
                this.ExpandImage = RptConst.ExpandImage;
            }
            else
            {
                this.ExpandImage = RptConst.CollapseImage;
            }
        }
        /// <summary>
        /// 导入方案:打开文件(方法用async关键字将会被作为异步方法)
        /// </summary>
        public async void Import_Executed(bool bCSV)
        {
            if (!this.CheckCanChangeItem())
            {
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog();
            // The dialog opens in the last workspace folder, and the folder of the first selected
            // file is remembered for next time.
            dialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            dialog.Multiselect = true;
            if (bCSV)
            {
                dialog.Title = "导入自定义权益";
                dialog.Filter = "自定义权益(*.csv)|*.csv";
            }
            else
            {
                dialog.Title = "导入报告";
                dialog.Filter = "报告(*.crpt.gz)|*.crpt.gz";
            }
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(dialog.FileName);
                var lsFilepath = dialog.FileNames.ToList();
                // A non-empty return carries the joined per-file errors or the busy notice, and is
                // shown in a message box.
                string errMsg = await this.ImportFiles(lsFilepath, bCSV);
                if (!string.IsNullOrEmpty(errMsg))
                {
                    MessageBoxService.ShowMessage(errMsg, "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
        }
        private async Task<string> ImportFiles(List<string> lsFilepath, bool bCSV = false)
        {
            // m_fileImporting blocks a second import while one is running. It is reset in finally
            // on every path, including the early return when the view closes.
            if (this.m_fileImporting)
            {
                return "正在加载数据，请稍后导入！";
            }
            this.m_fileImporting = true;

            List<String> lsErrors = new List<string>();
            this.LoadStatusInfo = "正在加载数据...";
            try
            {
                //数据加载结果
                Dictionary<NativeGroupKey, EmptyUnitArg> dtUnits = new Dictionary<NativeGroupKey, EmptyUnitArg>();
                EmptyUnitArg unitArg = null;
                NativeGroupKey tmpGroup = null;
                UnitNameBaseModel tmpModel = null;

                Dictionary<int, NativeImportRspInfo> dcImportID = null;
                int nTotalLayer = lsFilepath.Count;
                double dFinishedLayer = 0;
                double dPercent = 0;

                NativeError nativeError = null;

                // Existing weight keys are indexed by file name, so a re-imported unit with the
                // same name can take over its old weight.
                Dictionary<string, NativeGroupKey> dtOldGrpKeys = this.CalcSetting.weightSetting.mapSrcWeight.ToDictionary(c => UnitNameBaseModel.GetFileName(c.Key), d => d.Key);
                NativeGroupKey ng;
                NativeImportRspInfo tmpInfo = null;
                foreach (string filepath in lsFilepath)
                {
                    // Checked between files, so closing the view stops the remaining imports.
                    // Units already collected in dtUnits are then not added.
                    if (this.m_bClosed)
                    {
                        return string.Empty;
                    }

                    // Counted for every file, including missing ones, so progress still reaches
                    // 100% when files are skipped.
                    dFinishedLayer += 1;
                    if (File.Exists(filepath))
                    {
                        dcImportID = null;
                        tmpInfo = null;
                        // The native import runs on a pool thread. A failed file is recorded in
                        // lsErrors and skipped, and the loop moves on to the next file.
                        await Task.Run(() =>
                        {
                            if (bCSV)
                            {
                                // A CSV file's name, without its extension, becomes the unit name,
                                // and the file is imported into the import workspace.
                                UnitNameBaseModel model = new UnitNameBaseModel(Path.GetFileNameWithoutExtension(filepath), string.Empty);
                                nativeError = this.m_NativeReportCombo.ImportCsvEquityDataSrc(filepath, new NativeGroupKey() { workspace_name = StrWsImportReport, group_name = model.GroupName, unit_name = model.UnitName}, ref tmpInfo);
                            }
                            else
                            {
                                nativeError = this.m_NativeReportCombo.ImportDataSrc(filepath, ref dcImportID);
                            }
                            if (!nativeError.Succcess)
                            {
                                lsErrors.Add("导入数据源" + filepath + ", 出错:" + nativeError.note);
                                return;
                            }
                            // A CSV import returns a single response, which is wrapped in a
                            // dictionary so both formats share the code below.
                            if (bCSV && tmpInfo != null)
                            {
                                dcImportID = new Dictionary<int, NativeImportRspInfo>();
                                dcImportID.Add(tmpInfo.srcID, tmpInfo);
                            }
                        });

                        if (dcImportID != null && dcImportID.Count > 0)
                        {
                            // The first response's group key names the whole file. All data source
                            // IDs from the file are attached to that one unit.
                            tmpGroup = dcImportID.Values.First().groupKey;
                            // The key is made unique against units already loaded, and added to
                            // m_mapGroupKeys right after. This keeps later files in the same batch
                            // from colliding in dtUnits or m_mapGroupKeys.
                            tmpGroup = this.GetNewGroupKey(StrWsImportReport , tmpGroup.group_name, tmpGroup.unit_name);
                            tmpModel = new UnitNameBaseModel(tmpGroup);

                            //数据加载结果
                            unitArg = new EmptyUnitArg();
                            dtUnits.Add(tmpGroup, unitArg);

                            this.m_mapGroupKeys.Add(UnitNameBaseModel.GetFileName(tmpGroup), new PortfolioReportUnitItem(tmpGroup));

                            // When an old key has the same file name, its weight moves to the new
                            // key and the old entry is removed. Otherwise a new entry is added for
                            // the new key.
                            if (dtOldGrpKeys.TryGetValue(tmpModel.FileName, out ng))
                            {
                                this.CalcSetting.weightSetting.mapSrcWeight.Add(tmpGroup, this.CalcSetting.weightSetting.mapSrcWeight[ng]);
                                this.CalcSetting.weightSetting.mapSrcWeight.Remove(ng);
                            }
                            else
                            {
                                this.CheckWeightMapAddGroupKey(tmpGroup);
                            }

                            GoodsKey srpId = null;
                            foreach (KeyValuePair<int, NativeImportRspInfo> pair in dcImportID)
                            {
                                this.m_NativeReportCombo.SetDataSrcGroupKey(pair.Key, tmpGroup);
                                srpId = new GoodsKey(pair.Value.codeID);
                                string cate = PortfolioReportCategory.GetGoodsCategoryDesc(srpId);
                                GoodsSettingModel gModel = new GoodsSettingModel() { DataRangeSetting = new DataRangeSetting() };
                                gModel.DataRangeSetting.DataRange.GoodsKey = srpId;
                                gModel.DataRangeSetting.DataRange.Term = gModel.DataRangeSetting.DataRange.ConvertToETerm((uint)pair.Value.nTerm, 256);
                                this.m_mapDataSrcIDAndTradeSolutionName.Add(pair.Key, new UnitNameAndGoodsSetting(tmpGroup.workspace_name,
                                    tmpModel, gModel, cate));
                                unitArg.GoodsIdPairs.Add(new KeyValuePair<GoodsKey, int>(gModel.GoodsKey, pair.Key));
                            }

                            // For example, with three files, the second finished file shows 2/3,
                            // formatted as 66.67%.
                            dPercent = dFinishedLayer / nTotalLayer;
                            this.LoadStatusInfo = String.Format("添加数据源进度：{0:P2}", dPercent);
                        }
                    }
                }

                if (dtUnits.Count > 0)
                {
                    //添加空白交易单元
                    this.AddEmptyUnits(dtUnits, string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed. Files imported before it keep their data
                // source mappings, but none of them are added as units.
                CyvaNix.Log.Logger.Info(ex.Message);
            }
            finally
            {
                this.LoadStatusInfo = string.Empty;
                this.m_fileImporting = false;
            }
            if (lsErrors.Count > 0)
            {
                // The errors of every failed file are joined with "; ". A summary prompt is shown,
                // and the full text is logged and returned.
                string err = string.Join("; ", lsErrors);
                ClientMessage.Prompt("投资分析加载", ENotifyMsgType.G_MSG_MESSAGE_BOX, "导入数据源出错");
                CyvaNix.Log.Logger.Info("PortfolioReportViewModel.ImportFiles 出错:" + err);
                return err;
            }
            return string.Empty;
        }

        private NativeGroupKey GetNewGroupKey(string ws, string group, string unit)
        {
            // When both the group and the unit are empty, a placeholder unit name is used, so the
            // key is never blank.
            if (string.IsNullOrEmpty(group) && string.IsNullOrEmpty(unit))
            {
                unit = "无";
            }
            string newUnit = unit;
            int nIndex = 2;
            // Uniqueness is checked on group and unit only, not on workspace. For example, if "A"
            // exists, the result is "A_2"; if that also exists, "A_3".
            while (this.m_mapGroupKeys.ContainsKey(UnitNameBaseModel.GetFileName(group, newUnit)))
            {
                newUnit = string.Format("{0}_{1}", unit, nIndex++);
            }
            return new NativeGroupKey() { workspace_name = ws, group_name = group, unit_name = newUnit };
        }

        private bool checkReportInfo()
        {
            // True only while a pattern report request exists, its detail view has not been
            // opened, and no error has been recorded for it.
            return this.m_PatternReportInfo != null && !this.m_PatternReportInfo.IsDetailOpened && string.IsNullOrEmpty(this.m_PatternReportInfo.ErrorMsg);
        }
    }
}
