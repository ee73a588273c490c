/*
 * Handles the detail side of the portfolio report view model: changing a unit's starting capital,
 * computing detail reports for units and merged totals on a background task, stopping a run, and
 * turning progress events into worker completion. Unit reports are cached on the
 * PortfolioReportUnitItem entries in m_mapGroupKeys, keyed by file name. Total reports are cached
 * on the TotalItems entries. Whenever capital or calculation settings change, the affected cached
 * reports are detached and handed to DisposePerformReportsAction in one batch.
 * CalcSettingDetailBackup keeps the settings of the last detail run, and m_lsDetailIDCalcing marks
 * a run in progress so StopCreateReport can cancel it.
 */
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.Mvvm;

using Microsoft.Practices.ServiceLocation;

using torsafen;

using LanroVik;

using BriviVik.Common.Interface;
using BriviVik.Common.Services;

using ZenleTec.Modules.Interfaces;

using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Rpt;

using CyvaNix.Common;
using CyvaNix.Log;
using System.Threading.Tasks;
using DevExpress.XtraCharts;
using System;

namespace ZenleTec.Modules.Rpt.Views {
    public partial class PortfolioReportViewModel : TBViewModel, IDocumentContent {

        #region 核心功能 信号选择 修改资金等命令

        /// <summary>
        /// 修改资金
        /// </summary>
        public List<int> ChangeReportsCapital(List<COutlineTreeUnitReportData> lsReport)
        {
            // lsReport must hold at least one item: its first element's capital fills the dialog,
            // and if the user does not press OK the method returns null and changes nothing.
            ChangeReportCapitalUC ucChangeCapital = new ChangeReportCapitalUC();
            ChangeReportCapitalViewModel viewModel = ucChangeCapital.ViewModel;
            viewModel.Init(((COutlineRptData)lsReport[0]).dInitCapital);
            DialogResult dlgResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucChangeCapital, new FormOptions("修改最大投入资金", ucChangeCapital.Size));
            if (dlgResult != DialogResult.OK) {
                return null;
            }

            List<COutlineTreeUnitReportData> lsSingleTradeUnit = new List<COutlineTreeUnitReportData>();
            Dictionary<string, List<COutlineTreeUnitReportData>> dtMergeTradeUnits = new Dictionary<string, List<COutlineTreeUnitReportData>>();
            List<COutlineTreeUnitReportData> tmpList = null;

            // Units without a group name are scaled one by one. Grouped units are scaled as one
            // block, and that block takes every member of the group from CombiRptList, even
            // members the caller did not pass in.
            foreach (COutlineTreeUnitReportData item in lsReport)
            {
                if (string.IsNullOrEmpty(((COutlineRptData)item).GroupName)) {
                    lsSingleTradeUnit.Add(item);
                    continue;
                }

                // Each group name is expanded only once, so several selected members of the same
                // group add one entry, not several.
                if (!dtMergeTradeUnits.ContainsKey(((COutlineRptData)item).GroupName)) {
                    dtMergeTradeUnits.Add(((COutlineRptData)item).GroupName, tmpList = new List<COutlineTreeUnitReportData>());
                    tmpList.AddRange(CombiRptList.Where(c => ((COutlineRptData)item).GroupName.Equals(((COutlineRptData)c).GroupName)));
                }
            }

            List<string> noributionNames = new List<string>();
            double dInitCapital = viewModel.GetCapital();
            Dictionary<COutlineTreeUnitReportData, double> dicChange = new Dictionary<COutlineTreeUnitReportData, double>();
            //计算dicChange
            foreach (COutlineTreeUnitReportData item in lsSingleTradeUnit)
            {
                // A unit is skipped when the new capital already equals its capital within 1E-6,
                // or when its capital is zero, since the ratio would divide by zero.
                if (NormalCommon.IsZero(dInitCapital - ((COutlineRptData)item).dInitCapital, 1E-6) || NormalCommon.IsZero(((COutlineRptData)item).dInitCapital, 1E-6)) {
                    continue;
                }

                if (m_NativeReportCombo.CheckExistEquitySrc(item.listID)) {
                    noributionNames.Add(((COutlineRptData)item).ShowName);
                    continue;
                }

                // The stored value is a ratio, not an amount. For example, with an old capital of
                // 100000 and an entered capital of 250000, the ratio is 2.5.
                dicChange.Add(item, dInitCapital / ((COutlineRptData)item).dInitCapital);
            }

            double dMergetUnitInitialCapital = 0;
            int nWeight;
            foreach (KeyValuePair<string, List<COutlineTreeUnitReportData>> item in dtMergeTradeUnits)
            {
                // A group with one member uses that member's capital. Larger groups get a combined
                // capital from GetCapical over all their member IDs, using the current weight
                // settings.
                if (item.Value.Count == 1) {
                    dMergetUnitInitialCapital = ((COutlineRptData)item.Value[0]).dInitCapital;
                } else {
                    dMergetUnitInitialCapital = GetCapical(item.Value.SelectMany(c => c.listID).ToList(), CalcSetting.weightSetting, out nWeight);
                }
                if (NormalCommon.IsZero(dInitCapital - dMergetUnitInitialCapital, 1E-6) || NormalCommon.IsZero(dMergetUnitInitialCapital, 1E-6)) {
                    continue;
                }

                if (m_NativeReportCombo.CheckExistEquitySrc(item.Value.SelectMany(c => c.listID).ToList()))
                {
                    noributionNames.AddRange(item.Value.Select(c => ((COutlineRptData)c).ShowName));
                    continue;
                }

                // Every member gets the same ratio. For example, if the group's capital is 300000
                // and the entered capital is 600000, each member's capital is doubled.
                dMergetUnitInitialCapital = dInitCapital / dMergetUnitInitialCapital;
                foreach (COutlineTreeUnitReportData mu in item.Value) {
                    dicChange.Add(mu, dMergetUnitInitialCapital);
                }
            }

            // Units refused because CheckExistEquitySrc flagged them are reported together in one
            // message box, while the other units are still changed.
            if (noributionNames.Count > 0) {
                ClientMessage.ShowMessage(
                    "权益报告设置资金失败",
                    ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    ENotifyMsgLevel.Commonly,
                    "报告单元" + string.Join(",", noributionNames) + "含权益类型，设置资金失败");
            }

            // Returns null when nothing needed scaling, so callers get null both on cancel and on
            // no change.
            if (dicChange.Count == 0) {
                return null;
            }

            List<CNativePerformReport> lsDetailReport = new List<CNativePerformReport>();
            PortfolioReportUnitItem reportUnitItem = null;
            List<int> indexChange = new List<int>();
            foreach (KeyValuePair<COutlineTreeUnitReportData, double> item in dicChange) {
                COutlineTreeUnitReportData unitReportData = item.Key;
                // The new capital is the old capital times the ratio. It is worked out before
                // ClearToEmpty and written back after it.
                double dSetInitCapital = ((COutlineRptData)unitReportData).dInitCapital * item.Value;
                unitReportData.ClearToEmpty();
                ((COutlineRptData)unitReportData).dInitCapital = dSetInitCapital;
                // IndexOf gives -1 for a unit that is not in CombiRptList.
                indexChange.Add(CombiRptList.IndexOf(unitReportData));

                // The same ratio is passed on to the data source of this unit, so the next
                // calculation uses the scaled capital.
                m_NativeReportCombo.SetDataSrcCapitalRatio(
                    ((COutlineRptData)unitReportData).NameBaseModel.ConvertToNativeName(""),
                    item.Value
                    );
                // The unit's cached report is taken off its item and queued for disposal, so it
                // will be computed again on the next request.
                if (m_mapGroupKeys.TryGetValue(((COutlineRptData)unitReportData).NameBaseModel.FileName, out reportUnitItem)
                    && reportUnitItem.Report != null)
                {
                    lsDetailReport.Add(reportUnitItem.Report);
                    reportUnitItem.Report = null;
                }

                //汇总报告删除有此报告名的单元
                string sAddName = ((COutlineRptData)unitReportData).NameBaseModel.ShowName;
                // Any total whose show names include this unit depends on its old report, so that
                // total's report is dropped too.
                foreach (PortfolioReportTotalItem totalItem in TotalItems) {
                    if (totalItem.ShowNames.Contains(sAddName) && totalItem.Report != null) {
                        lsDetailReport.Add(totalItem.Report);
                        totalItem.Report = null;
                    }
                }

                // Child reports get their capital computed again from their own IDs through
                // GetCapical.
                foreach (COutlineReport childReportData in unitReportData.Childs) {
                    ((COutlineRptData)childReportData).dInitCapital = GetCapical(childReportData.listID, CalcSetting.weightSetting, out nWeight);
                }
            }

            if (indexChange.Count > 0) {
                // All detached reports are disposed in one call. The total capital is then checked
                // again and the total report data is cleared before the view is refreshed.
                if (DisposePerformReportsAction != null) {
                    DisposePerformReportsAction(lsDetailReport);
                }
                CheckResetTotalCapital();
                TotalReportData = null;
                if (RefreshTotalAction != null) {
                    RefreshTotalAction();
                }
            }

            return indexChange;
        }

        /// <summary>
        /// 判断是否可以修改总的初始资金
        /// </summary>
        /// <returns></returns>
        public bool IsCanChangeTotalCapital()
        {
            // Returns false if CheckExistEquitySrc flags any data source ID known to the view
            // model.
            return !m_NativeReportCombo.CheckExistEquitySrc(m_mapDataSrcIDAndTradeSolutionName.Keys.ToList());
        }

        /// <summary>
        /// Two lookups: the data source ID gives the unit's naming settings, whose file name then
        /// gives the unit item. Returns null if either lookup fails.
        /// </summary>
        public PortfolioReportUnitItem GetUnitItem(int srcID)
        {
            UnitNameAndGoodsSetting unitNameAndGoodSetting;
            PortfolioReportUnitItem reportUnitItem;

            if (m_mapDataSrcIDAndTradeSolutionName.TryGetValue(srcID, out unitNameAndGoodSetting)
                && m_mapGroupKeys.TryGetValue(unitNameAndGoodSetting.BaseName.FileName, out reportUnitItem))
            {
                return reportUnitItem;
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region 详细报告计算——部分在左树列表上操作的内容

        /// <summary>
        /// Drops every cached unit and total report when the begin time, end time, weight type or
        /// calculation type differs from the last detail run. On the first call there is no backup
        /// yet, so nothing is dropped.
        /// </summary>
        void CheckResetReportOnDetailCalSettingChanged(NativeCalcSetting setting)
        {
            try
            {
                if (CalcSettingDetailBackup == null) {
                    return;
                }

                if (CalcSettingDetailBackup.weightSetting.nBeginTime != setting.weightSetting.nBeginTime
                    || CalcSettingDetailBackup.weightSetting.nEndTime != setting.weightSetting.nEndTime
                    || CalcSettingDetailBackup.weightSetting.eWeighType != setting.weightSetting.eWeighType
                    || CalcSettingDetailBackup.eCalcType != setting.eCalcType)
                {
                    List<CNativePerformReport> lsRemovePerformReport = new List<CNativePerformReport>();
                    foreach (KeyValuePair<string, PortfolioReportUnitItem> item in m_mapGroupKeys)
                    {
                        if (item.Value.Report != null)
                        {
                            lsRemovePerformReport.Add(item.Value.Report);
                            item.Value.Report = null;
                        }
                    }
                    foreach (PortfolioReportTotalItem item in TotalItems)
                    {
                        if (item.Report != null)
                        {
                            lsRemovePerformReport.Add(item.Report);
                            item.Report = null;
                        }
                    }

                    if (DisposePerformReportsAction != null) {
                        DisposePerformReportsAction(lsRemovePerformReport);
                    }
                }
            }
            catch (Exception ex) {
                Logger.Error("PortfolioReportViewModel.CheckResetReportOnDetailCalSettingChanged 发生异常:", ex);
            }
            finally
            {
                // The finally block always records the four compared fields, even after an
                // exception. CheckResetTotalDetailConfigs relies on the backup existing, so it
                // must run after this method.
                if (CalcSettingDetailBackup == null) {
                    CalcSettingDetailBackup = new NativeCalcSetting();
                }
                CalcSettingDetailBackup.eCalcType = setting.eCalcType;
                CalcSettingDetailBackup.weightSetting.nBeginTime = setting.weightSetting.nBeginTime;
                CalcSettingDetailBackup.weightSetting.nEndTime = setting.weightSetting.nEndTime;
                CalcSettingDetailBackup.weightSetting.eWeighType = setting.weightSetting.eWeighType;
            }
        }

        /// <summary>
        /// Compares weights per data source key with the last run. For example, going from {A:1,
        /// B:1} to {A:2, B:1} drops A's report and every total report. Keys that are new or removed
        /// trigger nothing.
        /// </summary>
        void CheckResetTotalDetailConfigs(NativeCalcSetting setting)
        {
            CalcSettingDetailBackup.eReportSettingType = setting.eReportSettingType;

            Dictionary<NativeGroupKey, double> dtRemoveUnits = CalcSettingDetailBackup.weightSetting.mapSrcWeight;
            Dictionary<NativeGroupKey, double> dtMapSrcWeight = new Dictionary<NativeGroupKey, double>();

            bool bClearTotal = false;
            List<CNativePerformReport> lsRemovePerformReport = new List<CNativePerformReport>();
            PortfolioReportUnitItem unitReportItem = null;
            foreach (KeyValuePair<NativeGroupKey, double> item in setting.weightSetting.mapSrcWeight)
            {
                // Weights are compared with exact double inequality.
                if (dtRemoveUnits.ContainsKey(item.Key) && dtRemoveUnits[item.Key] != item.Value)
                {
                    bClearTotal = true;
                    if (m_mapGroupKeys.TryGetValue(UnitNameBaseModel.GetFileName(item.Key), out unitReportItem)
                        && unitReportItem.Report != null)
                    {
                        lsRemovePerformReport.Add(unitReportItem.Report);
                        unitReportItem.Report = null;
                    }
                }

                // The backup map is rebuilt from the new settings, so keys removed from the
                // settings also leave the backup.
                dtMapSrcWeight.Add(item.Key, item.Value);
            }

            CalcSettingDetailBackup.weightSetting.mapSrcWeight = dtMapSrcWeight;

            if (bClearTotal) {
                foreach (PortfolioReportTotalItem item in TotalItems)
                {
                    if (item.Report != null) {
                        lsRemovePerformReport.Add(item.Report);
                        item.Report = null;
                    }
                }
            }

            if (lsRemovePerformReport.Count > 0 && DisposePerformReportsAction != null) {
                DisposePerformReportsAction(lsRemovePerformReport);
            }
        }

        /// <summary>
        /// Sets the setting's time range to the earliest begin time and the latest end time over
        /// all cached unit reports. For example, the ranges 100–500 and 50–400 give 50–500. With no
        /// reports, both stay 0.
        /// </summary>
        public void ResetDetailBackBeginEndTime(NativeCalcSetting setting)
        {
            if (setting == null) {
                return;
            }

            setting.weightSetting.nBeginTime = 0;
            setting.weightSetting.nEndTime = 0;
            foreach (KeyValuePair<string, PortfolioReportUnitItem> item in m_mapGroupKeys)
            {
                if (item.Value.Report != null) {
                    BeginEndTime times = item.Value.Report.getBeginEndTime();
                    // A begin time of 0 means not set yet, so the first report fills it in instead
                    // of Math.Min keeping the 0.
                    if (setting.weightSetting.nBeginTime == 0) {
                        setting.weightSetting.nBeginTime = times.nBeginTime;
                    } else {
                        setting.weightSetting.nBeginTime = Math.Min(setting.weightSetting.nBeginTime, times.nBeginTime);
                    }
                    setting.weightSetting.nEndTime = Math.Max(setting.weightSetting.nEndTime, times.nEndTime);
                }
            }
        }

        /// <summary>
        /// The new total combines the IDs and show names of all the given units, in the order
        /// given, and is added to TotalItems.
        /// </summary>
        public PortfolioReportTotalItem CreateNewDetailTotal(List<COutlineTreeUnitReportData> lsUnits)
        {
            PortfolioReportTotalItem newItem =
                new PortfolioReportTotalItem(lsUnits.SelectMany(c => c.listID).ToList(), lsUnits.Select(c => ((COutlineRptData)c).ShowName).ToList());
            TotalItems.Add(newItem);
            return newItem;
        }

        public Action<string> RefreshLoadStatuInfoAction { get; set; }

        /// <summary>
        /// Returns false only when the item cannot be changed or there is no input. In every other
        /// case it returns true, and errors are shown through LoadStatusInfo instead.
        /// </summary>
        public async Task<bool> CreateDetailReports(
            List<COutlineTreeUnitReportData> lsUnits, List<PortfolioReportTotalItem> lsTotals, bool bRecreate)
        {
            if (!CheckCanChangeItem()) {
                return false;
            }

            if (lsUnits.Count == 0 && lsTotals.Count == 0) {
                MessageBoxService.ShowMessage("无可计算数据！", "提示", MessageButton.OK, MessageIcon.Information);
                return false;
            }

            NativeCalcSetting setting = GetCalcSetting(bRecreate);
            // These two checks must come before collecting the work, because they clear the cached
            // reports whose settings have changed.
            CheckResetReportOnDetailCalSettingChanged(setting);
            CheckResetTotalDetailConfigs(setting);

            Dictionary<COutlineTreeUnitReportData, PortfolioReportUnitItem> dtDatas = new Dictionary<COutlineTreeUnitReportData, PortfolioReportUnitItem>();
            foreach (COutlineTreeUnitReportData item in lsUnits)
            {
                // A unit is matched to its item through its first data source ID. Only units
                // without a cached report are computed again.
                if (item == null || item.listID.Count == 0) {
                    continue;
                }
                PortfolioReportUnitItem unit = GetUnitItem(item.listID[0]);
                if (unit != null && unit.Report == null) {
                    dtDatas.Add(item, unit);
                }
            }

            // A lookup by show name, used to find the member units of each total.
            Dictionary<string, COutlineTreeUnitReportData> dtSrcReports = CombiRptList.ToDictionary(c => ((COutlineRptData)c).ShowName, d => d);
            COutlineTreeUnitReportData tmpSrcReport = null;
            List<PortfolioReportTotalItem> lsCreateTotals = new List<PortfolioReportTotalItem>();
            foreach (PortfolioReportTotalItem totalItem in lsTotals)
            {
                if (totalItem == null || totalItem.SrcIDs.Count == 0 || totalItem.Report != null) {
                    continue;
                }

                lsCreateTotals.Add(totalItem);
                foreach (string sName in totalItem.ShowNames) {
                    // A total needs reports for all its members, so any member units still missing
                    // a report are added to the unit work.
                    if (dtSrcReports.TryGetValue(sName, out tmpSrcReport) && tmpSrcReport.listID.Count > 0 && !dtDatas.ContainsKey(tmpSrcReport))
                    {
                        PortfolioReportUnitItem unit = GetUnitItem(tmpSrcReport.listID[0]);
                        if (unit != null && unit.Report == null) {
                            dtDatas.Add(tmpSrcReport, unit);
                        }
                    }
                }
            }

            // Nothing is missing, so the cached reports already answer the request.
            if (dtDatas.Count == 0 && lsCreateTotals.Count == 0) {
                return true;
            }

            EndCalculate();
            EnableCreateArgs = false;
            CreateText = "停止计算";
            EnableOptimize = false;
            m_reportCreating = NativeEReportType.EReportType_Perform;
            LoadStatusInfo = "正在计算详细报告……";
            setting.eReportFlag = (int)NativeEReportType.EReportType_Perform;
            // The background work and the final dates all use backupSetting, not setting.
            NativeCalcSetting backupSetting = ReportCalcSetting.GetCopyNativeSetting(setting);

            List<string> lsErrors = new List<string>();
            detailRptData.Clear();
            await Task.Run(() =>
            {
                PortfolioReportUnitItem reportUnitItem = null;
                if (dtDatas.Count > 0) {
                    // The ID list is published before StartGenerate. StopCreateReport sets it to
                    // null, so finding it null after the call means the run was cancelled.
                    m_lsDetailIDCalcing = dtDatas.Keys.SelectMany(c => c.listID).ToList();
                    NativeError error = m_NativeReportCombo.StartGenerate(m_lsDetailIDCalcing, backupSetting, detailRptSpi);

                    if (m_lsDetailIDCalcing == null) {
                        lsErrors.Add("报告计算已取消");
                    }
                    m_lsDetailIDCalcing = null;

                    if (!error.Succcess) {
                        lsErrors.Add(error.note);
                    }

                    // Results are matched back to unit items by the file name built from each
                    // key's group name and unit name.
                    foreach (KeyValuePair<NativeGroupKey, CNativePerformReport> item in detailRptData.htPerformReport) {
                        if (m_mapGroupKeys.TryGetValue(UnitNameBaseModel.GetFileName(item.Key.group_name, item.Key.unit_name), out reportUnitItem)) {
                            reportUnitItem.Report = (CNativePerformReport)item.Value;
                        }
                    }

                    // backupSetting's time range is widened to cover every cached unit report, and
                    // this range later sets BeginDate and EndDate.
                    ResetDetailBackBeginEndTime(backupSetting);
                }

                // Totals are built only when the unit run had no errors and was not cancelled.
                if (lsErrors.Count == 0 && lsCreateTotals.Count > 0) {
                    if (RefreshLoadStatuInfoAction != null) {
                        RefreshLoadStatuInfoAction("正在计算汇总详细报告...");
                    }

                    int nTotalCount = lsCreateTotals.Count;
                    double dFinished = 0;
                    Parallel.ForEach(lsCreateTotals, item => 
                    {
                        COutlineTreeUnitReportData srcReport = null;
                        PortfolioReportUnitItem unitItem = null;
                        List<CNativePerformReport> lsReports = new List<CNativePerformReport>();
                        List<string> lsName = item.ShowNames.ToList();
                        foreach (string sName in lsName) {
                            if (dtSrcReports.TryGetValue(sName, out srcReport) && m_mapGroupKeys.TryGetValue(((COutlineRptData)srcReport).NameBaseModel.FileName, out unitItem)
                                && unitItem.Report != null)
                            {
                                lsReports.Add(unitItem.Report);
                            }
                        }
                        // A total gets a report only if every one of its show names has a unit
                        // report. For example, with three names but only two reports, the total is
                        // left without one.
                        if (lsReports.Count > 0 && lsReports.Count == lsName.Count) {
                            item.Report = new CNativePerformReport(lsReports, backupSetting);
                            item.Report.calcReport();
                        }

                        // Progress is the share of totals finished. For example, after one of four
                        // totals the value is 0.25. An nKlineEndTime of -1 goes with it, as in
                        // MergeSummary_Progress.
                        if (!m_bClosed) {
                            if (ProgressInfoAction != null) {
                                ProgressInfoAction(new NativeKlineDataInfo {
                                    dKlineReqProgress = (++dFinished) / nTotalCount,
                                    nKlineEndTime = -1
                                });
                            }
                        }
                    });
                }
            });

            BeginDate = NormalCommon.UnixMillTimeToDateTime(backupSetting.weightSetting.nBeginTime);
            EndDate = NormalCommon.UnixMillTimeToDateTime(backupSetting.weightSetting.nEndTime);

            EnableCreateArgs = true;
            CreateText = "报告计算";
            EnableOptimize = true;
            // Errors are joined with ";" into a single status line.
            LoadStatusInfo = lsErrors.Count > 0 ? string.Join(";", lsErrors) : "计算详细报告完成";

            return true;
        }
        #endregion


        /// <summary>
        /// 停止投资组合报告计算
        /// </summary>
        public void StopCreateReport()
        {
            EndCalculate();

            // The ID list is taken and cleared before StopGenerate, which makes
            // CreateDetailReports report the run as cancelled.
            if (m_lsDetailIDCalcing != null) {
                List<int> lsDataSrcIDs = m_lsDetailIDCalcing;
                m_lsDetailIDCalcing = null;
                m_NativeReportCombo.StopGenerate(lsDataSrcIDs);
            }
            // A full report run on the worker is also cancelled, and every known data source is
            // stopped.
            if (m_CreateWorker.IsBusy) {
                m_CreateWorker.CancelAsync();
                m_NativeReportCombo.StopGenerate(m_mapDataSrcIDAndTradeSolutionName.Keys.ToList());
            }
        }

        #region 左树列表树上的操作

        /// <summary>
        /// 生成报告
        /// </summary>
        void CreateReport_Executed()
        {
            if (!CheckCanChangeItem()) {
                return;
            }

            // Needs both known data sources and report rows. Otherwise it shows a message and does
            // nothing.
            if (m_mapDataSrcIDAndTradeSolutionName.Count == 0 || CombiRptList.Count == 0) {
                MessageBoxService.ShowMessage("无可计算数据！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            EndCalculate();
            // Marks the run as a full report-unit run, which the progress handlers check before
            // they signal completion to the worker.
            m_reportCreating = NativeEReportType.EReportType_ReportUnit;
            EnableCreateArgs = false;
            CreateText = "停止计算";
            EnableOptimize = false;
            LoadStatusInfo = "正在加载数据……";
            m_CreateWorker.RunWorkerAsync(true);
        }
        #endregion

        #region 计算进度

        void DetailRptSpi_Progress(object sender, StrategyDetailViewModel.DetailRptProgressEventArgs e)
        {
            // Only progress for the total group is forwarded. Nothing is forwarded once the view
            // is closed.
            if (!StrategyDetailViewModel.DetailRptSpi.IsTotalGroup(e.GroupKey) || m_bClosed) {
                return;
            }

            if (ProgressInfoAction != null) {
                ProgressInfoAction(new NativeKlineDataInfo { dKlineReqProgress = e.Progress });
            }

            if (m_reportCreating == NativeEReportType.EReportType_ReportUnit && m_CreateWorker != null && m_CreateWorker.IsBusy)
            {
                // Progress counts as complete when it is above 1.0 or within 1e-6 of it. For
                // example, 0.9999995 counts. Completion is then reported to the worker as 100.
                if (e.Progress > 1.0 || NormalCommon.IsZero(1.0 - e.Progress, 1e-6)) {
                    m_CreateWorker.ReportProgress(100);
                }
            }
        }

        void MergeSummary_Progress(double progress)
        {
            // After the view is closed, progress is neither shown nor passed on to the worker.
            if (m_bClosed) {
                return;
            }

            if (ProgressInfoAction != null) {
                ProgressInfoAction(new NativeKlineDataInfo { dKlineReqProgress = progress, nKlineEndTime = -1 });
            }
            // Merge progress reports completion to the worker only at the end, within the same
            // tolerance as DetailRptSpi_Progress.
            if (m_reportCreating == NativeEReportType.EReportType_ReportUnit && m_CreateWorker != null && m_CreateWorker.IsBusy
                && (progress > 1.0 || NormalCommon.IsZero(1.0 - progress, 1e-6))) {
                m_CreateWorker.ReportProgress(100);
            }
        }
        #endregion

        void CreateWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // m_reportCreating is reset first, so a second report of 100 from the other progress
            // handler does not rebuild the list again.
            if (e.ProgressPercentage == 100 && m_reportCreating == NativeEReportType.EReportType_ReportUnit) {
                m_reportCreating = default(NativeEReportType);
                // The report list is rebuilt from the unit summaries once the full run has
                // finished.
                ResetRptList(GetTreeUnitDatas(GetReportUnitSummarys()));
                if (checkReportInfo() && CombiRptList.Count > 0 && EnableCreateArgs)
                {
                    // If the report info check passes, the first report row is opened and the
                    // detail view is marked as open.
                    Open_Executed(new List<COutlineTreeUnitReportData> { CombiRptList.First() });

                    m_PatternReportInfo.IsDetailOpened = true;
                }
            }
        }
    }
}
