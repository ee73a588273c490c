/*
 * Runs the stock-picking screen. It keeps a model of selection groups, each with boards, indicator
 * conditions and formula lists, checks that model and hands it to an IStockSelectService for a
 * picking run or a backtest run. The constructor restores the last saved model or builds a new
 * one, copies its groups into the bound GroupSettings list and numbers groups and plans. AddGroup,
 * DeleteGroup and LoadModel keep GroupSettings and DataModel.GroupSettings in step. Formula edits
 * live in three TacticParamItemsViewModel instances and are copied back into the model before runs
 * and saves. Result tables come from the view through delegates, are matched to the service's
 * layer models by code, exported to CSV and reused for detail and K-chart views.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using static BriviVik.Common.SysGlobals;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.Tactic;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// View model of the stock-picking screen; run state, saved configs and plans are read through
    /// the service.
    /// </summary>
    public class StockSelectViewModel : LanroVik.TBViewModel
    {
        /// <summary>
        /// Resolved once in the constructor; most properties forward to it, and its RunningInfo
        /// carries the state of the current or last run.
        /// </summary>
        IStockSelectService m_Service;

        #region 构造函数

        /// <summary>
        /// Order matters here. m_Service must exist before TacticList and LastConfig are read.
        /// GroupSettings must be created before getNewDataModel or getNewGroup runs, because
        /// getNewGroup numbers a new group from GroupSettings.Count.
        /// </summary>
        public StockSelectViewModel(TacticParamItemsViewModel pickStockVM, TacticParamItemsViewModel pickTimeVM, TacticParamItemsViewModel reportVM)
        {
            m_Service = ServiceLocator.Current.GetInstance<IStockSelectService>();

            PickStockTacticItemsVM = pickStockVM;
            PickTimeTacticItemsVM = pickTimeVM;
            ReportTacticItemsVM = reportVM;

            TacticList = m_Service.GetTacticSettings();

            GroupSettings = new BindingList<StockSelectGroupSetting>();
            GroupQuotes = new ObservableCollection<StockSelectGroupQuote>();

            // A saved model is reopened through the StockSelectModel constructor; otherwise a
            // fresh model with one default group is built.
            DataModel = m_Service.LastConfig.DataModel != null ? new StockSelectModel(m_Service.LastConfig.DataModel) : getNewDataModel();
            // Guarantees at least one group. GroupSettings is still empty at this point, so
            // getNewGroup gives the added group Seq 1.
            if (DataModel.GroupSettings.Count == 0)
                DataModel.GroupSettings.Add(getNewGroup());

            // The delete icon is turned into bytes once, and every group, quote, condition and
            // plan row shares this buffer for its ImageDelete cell. Groups created above ran
            // before this assignment, which the loop below covers by setting ImageDelete again.
            m_ImageBuffer = NormalCommon.ImageToByteArray(BriviVik.Common.Resources.OptimizeReport_Delete);

            // Groups are renumbered 1..n in list order whatever Seq they were saved with.
            // StartOrStop relies on this, because it maps group number k in the expression to
            // GroupSettings[k - 1].
            int seq = 1;
            DataModel.GroupSettings.ForEach(x =>
            {
                x.Seq = seq++;

                x.ImageDelete = m_ImageBuffer;
                x.Quotes.ForEach(y => y.ImageDelete = m_ImageBuffer);
                x.ConditionSettings.ForEach(y => y.ImageDelete = m_ImageBuffer);

                // Each model group is also added to the bound list, so both lists hold the same
                // group objects in the same order.
                GroupSettings.Add(x);
            });

            // System and custom plans are numbered independently, each starting from 1.
            seq = 1;
            foreach (var item in SystemPlans)
            {
                item.ImageDelete = m_ImageBuffer;
                item.Seq = seq++;
            }
            seq = 1;
            foreach (var item in CustomPlans)
            {
                item.ImageDelete = m_ImageBuffer;
                item.Seq = seq++;
            }

            // Refreshes the formula lists and initialises the pick-time and report view models.
            // RefreshStatu then copies the running flags from the service, in case a run is
            // already active.
            checkResetZJXGTactic();
            RefreshStatu();
        }

        /// <summary>
        /// Meant to be polled. It does nothing until the timer setting reports that the time is
        /// over, and it skips while a pick run is flagged here or in the service. Otherwise
        /// StartOrStop runs through MainForm.Invoke, which executes synchronously on the UI thread
        /// because the call touches bound collections. With enableMsg left false, no confirmation
        /// dialogs appear and the run is not local.
        /// </summary>
        public void CheckTimerPick()
        {
            if (!LastConfig.TimerPickSetting.IsTimeOver())//不到执行选股时间
                return;
            if (IsRunningPickStock || m_Service.RunningInfo.IsRunning)
            {
                CyvaNix.Log.Logger.Info("策略选股定时执行跳过，执行中");
                return;//正在执行选股
            }

            AppHelper.MainForm.Invoke(new Action(() =>
            {
                string err = StartOrStop();
                if (string.IsNullOrEmpty(err))
                    CyvaNix.Log.Logger.Info("策略选股定时执行启动成功");
                else
                    CyvaNix.Log.Logger.Info("策略选股定时执行启动失败，" + err);
            }));
        }

        #endregion

        #region 属性

        /// <summary>
        /// Formula editor for the pick formulas of the current group; CurrentGroup re-initialises
        /// it whenever the selection changes.
        /// </summary>
        public TacticParamItemsViewModel PickStockTacticItemsVM { get; private set; }

        /// <summary>
        /// Formula editor bound to DataModel.SelectStockTacticItems, which both StartOrStop and
        /// checkResetZJXGTactic work with.
        /// </summary>
        public TacticParamItemsViewModel PickTimeTacticItemsVM { get; private set; }

        /// <summary>
        /// Formula editor bound to DataModel.ReportTacticItems, used by backtest runs.
        /// </summary>
        public TacticParamItemsViewModel ReportTacticItemsVM { get; private set; }

        #region 选股属性

        /// <summary>
        /// Replaced as a whole by LoadModel, so code holding the old instance will not see later
        /// loads.
        /// </summary>
        public StockSelectModel DataModel { get; private set; }

        /// <summary>
        /// Bound mirror of DataModel.GroupSettings. The two lists hold the same objects and are
        /// changed together.
        /// </summary>
        public BindingList<StockSelectGroupSetting> GroupSettings { get; set; }

        /// <summary>
        /// Placeholder that BindGroup returns when no editable group is selected, so bindings
        /// always have a non-null target.
        /// </summary>
        private StockSelectGroupSetting emptyGroup = new StockSelectGroupSetting();
        /// <summary>
        /// Created lazily when first read. Assigning it raises a change notification; editing it in
        /// place does not.
        /// </summary>
        public List<StockSelectGroupSetting> SortedGroupItemList
        {
            get { return sortedGroupItemList ?? (sortedGroupItemList = new List<StockSelectGroupSetting>()); }
            private set { sortedGroupItemList = value; RaisePropertyChanged("SortedGroupItemList"); }
        }

        /// <summary>
        /// Before switching, edits in PickStockTacticItemsVM are saved into the old group, but only
        /// when both the old and the new value are non-null, so clearing the selection discards
        /// those edits. Afterwards GroupQuotes is refilled and the formula editor is rebound to
        /// BindGroup.
        /// </summary>
        public StockSelectGroupSetting CurrentGroup
        {
            get { return GetProperty(() => CurrentGroup); }
            set
            {
                if (value == CurrentGroup)
                    return;

                if (value != null && CurrentGroup != null)
                    getTacticItemsVMResult(PickStockTacticItemsVM, CurrentGroup.PickStockTacticItems);

                SetProperty(() => CurrentGroup, value);

                // A group that is no longer in GroupSettings is treated like null, so BindGroup
                // falls back to emptyGroup.
                IsGroupSettingEnable = value != null && GroupSettings.Contains(value);
                // Items are removed one at a time from the end, so each one raises its own Remove
                // notification instead of a single Reset.
                while (GroupQuotes.Count > 0)
                    GroupQuotes.RemoveAt(GroupQuotes.Count - 1);
                if (IsGroupSettingEnable)
                {
                    int nSeq = 1;
                    // Quotes get QuoteSeq 1..n in the order GetQuotes returns them, and each one
                    // gets the shared delete icon.
                    value.GetQuotes().ForEach(x =>
                    {
                        x.ImageDelete = m_ImageBuffer;
                        x.QuoteSeq = nSeq++;
                        GroupQuotes.Add(x);
                    });
                }

                // Binds to BindGroup rather than to value, so with no valid selection the editor
                // shows emptyGroup's list.
                PickStockTacticItemsVM.Init(BindGroup.PickStockTacticItems, false, true, false, true);
                ResetBindGroupAction?.Invoke();
            }
        }

        public bool IsGroupSettingEnable
        {
            get { return GetProperty(() => IsGroupSettingEnable); }
            set { SetProperty(() => IsGroupSettingEnable, value); }
        }

        /// <summary>
        /// Reads through IsGroupSettingEnable, which the CurrentGroup setter updates, so the two
        /// always agree after a selection.
        /// </summary>
        public StockSelectGroupSetting BindGroup
        {
            get
            {
                if (!IsGroupSettingEnable)
                    return emptyGroup;
                return CurrentGroup;
            }
        }

        /// <summary>
        /// View callback run after each selection change so the controls bound to BindGroup can
        /// refresh.
        /// </summary>
        public Action ResetBindGroupAction { get; set; }

        /// <summary>
        /// Flattened list of the current group's quotes that the board grid is bound to. It is
        /// rebuilt on each selection and renumbered after deletions.
        /// </summary>
        public ObservableCollection<StockSelectGroupQuote> GroupQuotes { get; set; }

        public List<CTacticSetting> TacticList { get; set; }

        /// <summary>
        /// Set in the constructor and reused for every row created afterwards.
        /// </summary>
        private byte[] m_ImageBuffer;
        private List<StockSelectGroupSetting> sortedGroupItemList;

        /// <summary>
        /// Both plan lists belong to the service; this view model edits them in place and saves
        /// through savePlans.
        /// </summary>
        public BindingList<CSelectStockPlanSetting> SystemPlans
        {
            get { return m_Service.SystemPlans; }
        }
        public BindingList<CSelectStockPlanSetting> CustomPlans
        {
            get { return m_Service.CustomPlans; }
        }

        public StockSelectLastConfig LastConfig
        {
            get { return m_Service.LastConfig; }
        }

        /// <summary>
        /// Stored on the service's RunningInfo, so the service can raise the callback while a run
        /// is in progress.
        /// </summary>
        public Action StatuChangedAction
        {
            get { return m_Service.RunningInfo.StatuChangedAction; }
            set { m_Service.RunningInfo.StatuChangedAction = value; }
        }

        public Action GroupStatuChangedAction
        {
            get { return m_Service.RunningInfo.GroupStatuChangedAction; }
            set { m_Service.RunningInfo.GroupStatuChangedAction = value; }
        }
        

        /// <summary>
        /// Set only by RefreshStatu, which also raises the change notification for RunBtnText,
        /// since RunBtnText has no notification of its own.
        /// </summary>
        public bool IsRunningPickStock { get; set; }
        public string RunBtnText
        {
            get { return IsRunningPickStock ? "停止选股" : "执行选股"; }
        }
        public string RunStatu
        {
            get { return GetProperty(() => RunStatu); }
            set { SetProperty(() => RunStatu, value); }
        }

        public Action ResetResultColAction { get; set; }//重置选股结果列表列

        public Action ResetResultColFilterAction { get; set; }//从列表恢复筛选设置

        #endregion



        #region 回测属性

        /// <summary>
        /// Set only by RefreshStatu, from the service's flags; it blocks StartOrStop while a
        /// backtest runs.
        /// </summary>
        public bool IsRunningReport { get; set; }
        public string RunReportBtnText
        {
            get { return IsRunningReport ? "停止回测" : "执行回测"; }
        }
        public string RunReportStatu
        {
            get { return GetProperty(() => RunReportStatu); }
            set { SetProperty(() => RunReportStatu, value); }
        }

        public Action ResetReportColAction { get; set; }//重置回测结果列表列

        #endregion 回测属性


        /// <summary>
        /// Each condition contributes the value-type parameter of its left value, in list order, so
        /// the parser checks which condition numbers an expression may use.
        /// </summary>
        public CNativePickParser GetNewPickParser(StockSelectGroupSetting group)
        {
            CNativePickParser pickParser = new CNativePickParser();

            pickParser.SetConditionNos(group.ConditionSettings.Select(c =>
           {
               return c.LeftValue.GetValueTypeParam();
           }).ToList());

            return pickParser;
        }

        /// <summary>
        /// Valid group numbers are the current Seq values, which the constructor, LoadModel and
        /// DeleteGroup keep at 1..n.
        /// </summary>
        public CNativePickSetParser GetNewGroupParser()
        {
            CNativePickSetParser parser = new CNativePickSetParser();

            parser.SetConditionNos(GroupSettings.Select(c => c.Seq.ToString()).ToList());

            return parser;
        }


        /// <summary>
        /// Asked before interactive runs. A null result cancels, and true or false is passed to the
        /// service as the isLocal flag.
        /// </summary>
        public Func<bool?> ShowConfirmDirectFunc { get; set; }

        /// <summary>
        /// 点击选股执行/停止按钮
        /// </summary>
        public string StartOrStop(bool enableMsg = false)
        {
            if (IsRunningReport)
                return "回测报告执行中";

            if (IsRunningPickStock)
            {
                m_Service.Stop();
                return string.Empty;
            }

            // When results go to a plate or to mobile, a plate name is required.
            if (DataModel.IsOutPutPlate || DataModel.IsOutPutMobile)
            {
                if (string.IsNullOrWhiteSpace(DataModel.OutPutPlate))
                    return "请设置输出板块";
            }
            if (DataModel.GroupSettings.Count == 0)
                return "请添加选股分组";

            // With a single group the stored expression is overwritten with "1", so that group is
            // always used.
            if (DataModel.GroupSettings.Count == 1)
                DataModel.GroupExpression = "1";

            if (!DataModel.IsHaveGroupExpression)
                return "请设置分组板块计算表达式";
            CNativePickSetParser groupParser = GetNewGroupParser();
            string[] conditionNos = null;
            // conditionNos receives, by ref, the group numbers the expression refers to.
            NativeSelectResult groupResult = groupParser.Parse(DataModel.GroupExpression, ref conditionNos);
            string strDo = string.Empty;
            // strErrorInfo carries two meanings: the error text when blSuccess is false, and the
            // generated script when it is true. That script becomes strDo.
            if (groupResult != null && !string.IsNullOrEmpty(groupResult.strErrorInfo))
            {
                if (!groupResult.blSuccess)
                    return groupResult.strErrorInfo;
                else
                    strDo = groupResult.strErrorInfo;
            }

            if (string.IsNullOrEmpty(strDo))
                return "分组板块计算表达式生成失败";
            if (conditionNos == null || conditionNos.Length == 0)
                return "分组板块计算表达式未包含有效分组序号";

            // Picks the groups whose 1-based position appears in conditionNos. With three groups
            // and conditionNos holding "1" and "3", GroupSettings[0] and GroupSettings[2] run.
            List<StockSelectGroupSetting> lsRunGroups = new List<StockSelectGroupSetting>();
            for (int i = 0; i < GroupSettings.Count; i++)
            {
                if (conditionNos.Contains((i + 1).ToString()))
                    lsRunGroups.Add(GroupSettings[i]);
            }
            if (lsRunGroups.Count == 0)
                return "分组板块计算表达式未使用分组";

            // Copies the formula editors into the current group and the model, so the checks below
            // read what the user last edited.
            getTacticItemsVMResults();

            foreach (var group in lsRunGroups)
            {
                // A group with no enabled pick formula must have a board (QuotesType) or an
                // expression; with neither, the run is refused.
                bool isCheckTactic = !(group.PickStockTacticItems.Exists(c => c.Enabled));
                if (group.QuotesType == null && isCheckTactic)
                    return string.Format("选股分组{0}:", group.Seq) + "请添加板块或至少启用一个选股公式";

                // Cleared first so a script generated for an earlier run is never reused.
                group.StrDo = string.Empty;
                if (group.IsHaveExpression)
                {
                    if (group.ConditionSettings.Count == 0)
                        return string.Format("选股分组{0}:", group.Seq) + "未添加指标条件";

                    // Run with the plot check, so a condition pointing at a missing indicator line
                    // stops the run.
                    string checkResult = RefreshConditionTactics(group, true);
                    if (!string.IsNullOrEmpty(checkResult))
                        return checkResult;

                    // Parses the same way as the group expression: an error text fails, and on
                    // success the text is the group's script.
                    NativeSelectResult result = GetNewPickParser(group).Parse(group.SelectStockExpression);
                    if (result != null && !string.IsNullOrEmpty(result.strErrorInfo))
                    {
                        if (!result.blSuccess)
                            return result.strErrorInfo;
                        else
                            group.StrDo = result.strErrorInfo;
                    }

                    if (string.IsNullOrEmpty(group.StrDo))
                        return "选股分组" + group.Seq + ":" + "选股表达式生成失败";
                }
                else
                {
                    if (isCheckTactic)
                        return "选股分组" + group.Seq + ":" + "请设置选股表达式或至少启用一个选股公式";
                }
            }

            // Only the interactive path asks whether to run without an enabled cross-section time
            // formula; the timer path skips the question.
            if (enableMsg)
            {
                if (!DataModel.SelectStockTacticItems.Exists(c => c.Enabled))
                { 
                    if (MessageBox.Show("建议启用截面时间公式过滤选股结果，不过滤并继续执行选股？", "截面时间公式确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return string.Empty;
                }
            }

            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // When permission is not granted the method returns empty, so the caller shows no
            // further message.
            var qryResult = moduleService.QryPermissionAndPrompt(ModuleItemConstant.SelectStockViewPage.PrivilegeType);//选股权限
            if (!qryResult.Enable)
                return string.Empty;

            // Interactive runs ask for the local/direct choice; timer runs always pass false.
            bool? isLocal = null;
            if (enableMsg)
            {
                isLocal = ShowConfirmDirectFunc?.Invoke();
                if (!isLocal.HasValue)
                    return string.Empty;
            }
            else
                isLocal = false;

            // The start action is handed to the permission check together with the query result.
            // Result columns and group statuses are reset just before the service starts.
            moduleService.CheckPermissionDoPickStock(() =>
            {
                ResetResultColAction?.Invoke();
                resetGroupStatus();
                m_Service.Start(DataModel, lsRunGroups, strDo, isLocal.Value);
            }, qryResult);

            return string.Empty;
        }

        /// <summary>
        /// 选股回测执行或停止
        /// </summary>
        public string ReportStartOrStop()
        {
            if (IsRunningPickStock)
                return "选股执行中";

            if (IsRunningReport)
            {
                m_Service.Stop();
                return string.Empty;
            }
            // The privilege is queried directly. A timeout returns a retry message; otherwise a
            // no-permission prompt is shown and empty is returned.
            var qryResult = ZenleTec.Services.Authen.AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_STRATEGYSTOCKSELECTION);
            if (!qryResult.Enable)
            {
                if (qryResult.TimeOut)
                    return "性能测试权限查询超时,请稍后重试！";

                var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
                moduleService.ShowNoPermissionPrompt(true, NativePrivilegeType.PSA_STRATEGYSTOCKSELECTION);
                return string.Empty;
            }

            if (string.IsNullOrEmpty(m_Service.RunningInfo.RunRootDir) || !Directory.Exists(m_Service.RunningInfo.RunRootDir))
                return "请先执行选股";
            if (m_Service.RunningInfo.SucessCount == 0)
                return "请成功选股后再执行回测";
            if (m_Service.RunningInfo.PickLayerModels==null ||m_Service.RunningInfo.PickLayerModels.Count == 0)
                return "无选股图层数据";

            // Formula edits are copied back first, so the enabled check reads the report editor's
            // current state.
            getTacticItemsVMResults();
            if (!DataModel.ReportTacticItems.Exists(c => c.Enabled))
                return "请至少启用一个测试公式";

            List<TradeGoodsModel> lsModels = new List<TradeGoodsModel>();
            // With isOnlyYes true, only rows whose "选股" column holds "是" feed the backtest.
            string checkResult = checkPickStockResult(lsModels, null, false, true);
            if (!string.IsNullOrEmpty(checkResult))
                return checkResult;

            // Unlike StartOrStop, a backtest always asks. If no callback is set, isLocal is null
            // and the start is silently skipped.
            bool? isLocal = ShowConfirmDirectFunc?.Invoke();
            if (!isLocal.HasValue)
                return string.Empty;

            ResetReportColAction?.Invoke();
            m_Service.StartReport(DataModel, lsModels, isLocal.Value);

            return string.Empty;
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// Builds the detail model from all result rows, optionally only those marked yes.
        /// detailModel is null whenever an error message is returned.
        /// </summary>
        public string CheckPickResultDetail(bool isOnlyYes, out StockSelectResultDetailModel detailModel)
        {
            List<TradeGoodsModel> lsModels = new List<TradeGoodsModel>();
            string err = checkPickStockResult(lsModels, null, true, isOnlyYes);
            detailModel = string.IsNullOrEmpty(err) ? m_Service.RunningInfo.ResultDetailModel : null;

            return err;
        }

        /// <summary>
        /// Shared check behind detail views, backtests and the K chart. It fills the caller's
        /// lsModels with the pick layer models whose code appears in the result grid. rows limits
        /// the codes to selected rows, and isCheckCreateDetail also builds the service's
        /// ResultDetailModel.
        /// </summary>
        private string checkPickStockResult(List<TradeGoodsModel> lsModels, List<DataRow> rows = null, bool isCheckCreateDetail = false, bool isOnlyYes = false)
        {
            if (IsRunningPickStock)
                return "选股执行中";

            // The view supplies the table. The column list is passed in empty and filled by that
            // call.
            if (GetOutPutDataTableFunc == null)
                return "选股结果获取失败";
            List<GridColumn> columns = new List<GridColumn>();
            DataTable table = GetOutPutDataTableFunc.Invoke(columns);
            if (table.Rows.Count == 0)
                return "选股结果为空";
            int index = table.Columns.IndexOf("代码");
            if (index < 0)
                return "选股结果未包含代码列";
            // Export looks up cells by column FieldName, so every data column needs a matching
            // grid column.
            if (columns.Count != table.Columns.Count)
                return "数据和显示列不一致";

            int yesColIndex = isOnlyYes ? table.Columns.IndexOf("选股") : -1;
            // Codes are collected into a set, so a code on several rows counts once; empty codes
            // are skipped.
            var lsCodes = new HashSet<string>();
            if (rows != null)
            {
                foreach (var row in rows)
                    checkAddDataRowCode(row, index, lsCodes, yesColIndex);
            }
            else
            {
                for (int i = 0; i < table.Rows.Count; i++)
                    checkAddDataRowCode(table.Rows[i], index, lsCodes, yesColIndex);
            }
            if (lsCodes.Count == 0)
                return "选股结果未读取到有效商品";

            // Layer models are matched on GoodsKey.GoodsEx against the grid's "代码" column; one
            // code can match several models.
            lsModels.AddRange(m_Service.RunningInfo.PickLayerModels.Where(c => lsCodes.Contains(c.GoodsSetting.GoodsKey.GoodsEx)));
            if (lsModels.Count == 0)
                return "无匹配的选股图层";

            // The CSV is written once per run. The path is stored in RunningInfo.SucessFile inside
            // the call, so later calls skip the export while the file exists.
            if (string.IsNullOrEmpty(m_Service.RunningInfo.SucessFile) || !File.Exists(m_Service.RunningInfo.SucessFile))
                ExportPickResultAsCSV(table, m_Service.RunningInfo.SucessFile = Path.Combine(m_Service.RunningInfo.RunRootDir, "pickResult.csv"), columns);

            if (isCheckCreateDetail)
            {
                StockSelectResultDetailModel detailModel = m_Service.RunningInfo.ResultDetailModel = new StockSelectResultDetailModel();
                detailModel.SucessFile = m_Service.RunningInfo.SucessFile;
                detailModel.DtGoodsQuotes = m_Service.RunningInfo.DtGoodsQuotes;
                // The matched models get Source None before they go into the detail model.
                lsModels.ForEach(x => x.GoodsSetting.Source = eTradeGoodsSource.None);
                detailModel.PickLayerModels = lsModels;
                // DataTable.Clone copies only the schema. Row values are kept separately as
                // StockSelectResultRowData entries.
                detailModel.Datas = table.Clone();

                // Sorting reorders the caller's list as well. The loop copies each grid column's
                // settings into new GridColumn objects, so the detail view does not share column
                // instances with the result grid.
                columns.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
                List<object> lsDetailColumns = new List<object>();
                detailModel.Columns = lsDetailColumns;
                foreach (var column in columns)
                {
                    var gridColumn = new GridColumn();
                    gridColumn.Width = column.Width;
                    gridColumn.Caption = column.Caption;
                    gridColumn.FieldName = column.FieldName;
                    gridColumn.OptionsColumn.AllowEdit = column.OptionsColumn.AllowEdit;
                    gridColumn.OptionsColumn.AllowMove = column.OptionsColumn.AllowMove;
                    gridColumn.OptionsColumn.AllowShowHide = column.OptionsColumn.AllowShowHide;
                    gridColumn.OptionsColumn.AllowSort = column.OptionsColumn.AllowSort;
                    gridColumn.OptionsColumn.AllowSize = column.OptionsColumn.AllowSize;
                    gridColumn.AppearanceCell.Font = column.AppearanceCell.Font;
                    gridColumn.AppearanceCell.Options.UseFont = column.AppearanceCell.Options.UseFont;
                    gridColumn.AppearanceHeader.Options.UseTextOptions = column.AppearanceHeader.Options.UseTextOptions;
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = column.AppearanceHeader.TextOptions.HAlignment;
                    gridColumn.AppearanceCell.Options.UseTextOptions = column.AppearanceCell.Options.UseTextOptions;
                    gridColumn.AppearanceCell.TextOptions.HAlignment = column.AppearanceCell.TextOptions.HAlignment;
                    gridColumn.DisplayFormat.FormatType = column.DisplayFormat.FormatType;
                    gridColumn.DisplayFormat.FormatString = column.DisplayFormat.FormatString;
                    gridColumn.OptionsFilter.AllowFilter = column.OptionsFilter.AllowFilter;
                    gridColumn.VisibleIndex = column.VisibleIndex;
                    gridColumn.Visible = column.Visible;
                    lsDetailColumns.Add(gridColumn);
                }

                detailModel.DtQuoteGoodsDatas = new Dictionary<QuotesType, Dictionary<long, StockSelectResultGoodsData>>();
                // Groups layer models by code first, so each result row can find every model of
                // its code.
                Dictionary<string, List<TradeGoodsModel>> dtGoodsModels = new Dictionary<string, List<TradeGoodsModel>>();
                List<TradeGoodsModel> lsGoodsModel = null;
                foreach (var item in detailModel.PickLayerModels)
                {
                    string code = item.GoodsSetting.GoodsKey.GoodsEx;
                    if (!dtGoodsModels.TryGetValue(code, out lsGoodsModel))
                        dtGoodsModels.Add(code, lsGoodsModel = new List<TradeGoodsModel>());
                    lsGoodsModel.Add(item);
                }
                QuotesType tempQuotesType = null;
                Dictionary<long, StockSelectResultGoodsData> tempDtGoodsDatas = null;
                StockSelectResultGoodsData tempData = null;
                // Rows are grouped by quote type and then by code ID. If row 4 has a code whose
                // first model has nCodeID 5, and DtGoodsQuotes maps 5 to type Q, then (4, row
                // values) is added to DtQuoteGoodsDatas[Q][5]. Rows with no matching model or no
                // quote type are skipped.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    var row = table.Rows[i];
                    var code = row[index] as string;
                    if (code != null && dtGoodsModels.TryGetValue(code, out lsGoodsModel))
                    {
                        var item = lsGoodsModel.FirstOrDefault();
                        if(item!=null && detailModel.DtGoodsQuotes.TryGetValue(item.GoodsSetting.GoodsKey.nCodeID, out tempQuotesType))
                        {
                            if (!detailModel.DtQuoteGoodsDatas.TryGetValue(tempQuotesType, out tempDtGoodsDatas))
                                detailModel.DtQuoteGoodsDatas.Add(tempQuotesType, tempDtGoodsDatas = new Dictionary<long, StockSelectResultGoodsData>());
                            if (!tempDtGoodsDatas.TryGetValue(item.GoodsSetting.GoodsKey.nCodeID, out tempData))
                                tempDtGoodsDatas.Add(item.GoodsSetting.GoodsKey.nCodeID, tempData = new StockSelectResultGoodsData(item.GoodsSetting.GoodsKey, lsGoodsModel));
                            tempData.Rows.Add(new StockSelectResultRowData(i, row.ItemArray));
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Backtest counterpart of checkPickStockResult. It uses report layer models, applies no
        /// yes filter, builds no detail model and writes reportResult.csv once per run.
        /// </summary>
        private string checkReportResult(List<TradeGoodsModel> lsModels, List<DataRow> rows)
        {
            if (m_Service.RunningInfo.ReportLayerModels== null || m_Service.RunningInfo.ReportLayerModels.Count == 0)
                return "无回测图层数据";

            if (GetReportDataTableFunc == null)
                return "回测结果获取失败";
            List<GridColumn> columns = new List<GridColumn>();
            DataTable table = GetReportDataTableFunc.Invoke(columns);
            if (table.Rows.Count == 0)
                return "回测结果为空";
            int index = table.Columns.IndexOf("代码");
            if (index < 0)
                return "回测结果未包含代码列";
            if (columns.Count != table.Columns.Count)
                return "数据和显示列不一致";

            var lsCodes = new HashSet<string>();
            if (rows != null)
            {
                foreach (var row in rows)
                    checkAddDataRowCode(row, index, lsCodes);
            }
            else
            {
                for (int i = 0; i < table.Rows.Count; i++)
                    checkAddDataRowCode(table.Rows[i], index, lsCodes);
            }
            if (lsCodes.Count == 0)
                return "回测结果未读取到有效商品";

            lsModels.AddRange(m_Service.RunningInfo.ReportLayerModels.Where(c => lsCodes.Contains(c.GoodsSetting.GoodsKey.GoodsEx)));
            if (lsModels.Count == 0)
                return "无匹配的回测图层";

            if (string.IsNullOrEmpty(m_Service.RunningInfo.SucessReportFile) || !File.Exists(m_Service.RunningInfo.SucessReportFile))
                ExportPickResultAsCSV(table, m_Service.RunningInfo.SucessReportFile = Path.Combine(m_Service.RunningInfo.RunRootDir, "reportResult.csv"), columns);

            return string.Empty;
        }

        /// <summary>
        /// With checkCol set, only rows whose cell is exactly the string "是" count, because
        /// string.Equals(object) is false for non-string values. Empty or null codes are never
        /// added.
        /// </summary>
        private void checkAddDataRowCode(DataRow row, int colIndex, HashSet<string> hsCodes, int checkCol = -1)
        {
            if (checkCol >= 0)
                if (!"是".Equals((row[checkCol])))
                    return;
            var code = row[colIndex] as string;
            if (!string.IsNullOrEmpty(code) && !hsCodes.Contains(code))
                hsCodes.Add(code);
        }

        /// <summary>
        /// The header holds grid captions in visible order, and each row holds cell values looked
        /// up by FieldName and joined with commas. Exceptions while writing are caught and dropped,
        /// and the return value is always empty.
        /// </summary>
        string ExportPickResultAsCSV(DataTable table, string strFilePath, List<GridColumn> lsColumns)
        {
            FileCommon.FileIsExits(strFilePath);
            try
            {
                lsColumns.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));

                // FileMode.Truncate opens only an existing file. Encoding.Default is the system's
                // ANSI code page on .NET Framework.
                FileStream fs = new FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                fs.SetLength(0); //会清空之前的内容,
                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
                List<string> lsTemp = new List<string>(table.Columns.Count);
                foreach (var col in lsColumns)
                    lsTemp.Add(col.Caption);
                sw.WriteLine(string.Join(",", lsTemp));
                foreach (DataRow row in table.Rows)
                {
                    lsTemp.Clear();
                    foreach (var col in lsColumns)
                        lsTemp.Add(row[col.FieldName].ToString());
                    sw.WriteLine(string.Join(",", lsTemp));
                }
                sw.Close();
                fs.Close();
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Pulls run state from the service. IsRunReport decides whether the backtest fields or the
        /// pick fields are updated. Button-text notifications are raised only when the running flag
        /// actually changes.
        /// </summary>
        public void RefreshStatu()
        {
            if (m_Service.RunningInfo.IsRunReport)
            {
                if (IsRunningReport != m_Service.RunningInfo.IsRunning)
                {
                    IsRunningReport = m_Service.RunningInfo.IsRunning;
                    RaisePropertyChanged("RunReportBtnText");
                }

                RunReportStatu = IsRunningReport ? m_Service.RunningInfo.RunStatu : m_Service.RunningInfo.RunStatuDesc;
            }
            else
            {
                if (IsRunningPickStock != m_Service.RunningInfo.IsRunning)
                {
                    IsRunningPickStock = m_Service.RunningInfo.IsRunning;
                    RaisePropertyChanged("RunBtnText");

                    // When a pick run finishes, the view's filter settings are restored after a
                    // short delay.
                    if (!IsRunningPickStock)
                        callResetResultColFilterAction();
                }

                if (IsRunningPickStock)
                {
                    // While results are being fetched, the status shows the current row count from
                    // the view, or 0 if no counter is set.
                    if (m_Service.RunningInfo.IsPickResultGeting)
                        RunStatu = string.Format("选股结果获取中({0})", GetOutPutDataTableCountFunc?.Invoke() ?? 0);
                    else
                        RunStatu = m_Service.RunningInfo.RunStatu;
                }
                else
                    RunStatu = m_Service.RunningInfo.RunStatuDesc;
            }
        }

        /// <summary>
        /// Waits 500 ms before restoring the result-grid filter. When called from the UI thread,
        /// the continuation resumes on the UI synchronization context.
        /// </summary>
        private async System.Threading.Tasks.Task callResetResultColFilterAction()
        {
            await System.Threading.Tasks.Task.Delay(500);
            ResetResultColFilterAction?.Invoke();
        }

        /// <summary>
        /// Asks every group and each of its quotes to recompute its status information.
        /// </summary>
        public void RefreshGroupStatu()
        {
            foreach (var group in GroupSettings)
            {
                group.CheckStatuInfo();
                foreach (var quote in group.Quotes)
                    quote.CheckStatuInfo();
            }
        }

        /// <summary>
        /// Gives every group and quote a new, empty status object and then recomputes, so no
        /// progress from the previous run remains.
        /// </summary>
        public void resetGroupStatus()
        {
            foreach (var group in GroupSettings)
            {
                group.StatuInfo = new StockSelectGroupQuoteStatuInfo();
                foreach (var quote in group.Quotes)
                    quote.StatuInfo = new StockSelectGroupQuoteStatuInfo();
            }
            RefreshGroupStatu();
        }

        /// <summary>
        /// Supplied by the view. The function fills the given column list and returns the data
        /// table it displays; both result checks depend on it.
        /// </summary>
        public Func<List<GridColumn>, DataTable> GetOutPutDataTableFunc { get; set; }
        public Func<int?> GetOutPutDataTableCountFunc { get; set; }

        public Func<List<GridColumn>, DataTable> GetReportDataTableFunc { get; set; }

        /// <summary>
        /// Checks the selected rows first, because that check can create SucessFile, which the
        /// review formula's filePath parameter then reads.
        /// </summary>
        public void OnPickStockShowKChart(List<DataRow> rows)
        {
            CTacticSetting getReviewTactic()
            {
                // Loads the formula named PickStockTradeCondition and points it at the exported
                // pick CSV in review mode. It returns null when the service does not find the
                // formula.
                CFuncModel func = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy("PickStockTradeCondition", true);
                if (func == null)
                    return null;
                CTacticSetting tactic = new CTacticSetting(func, true);
                CTacticsParameter parameter = tactic.Parameters.FirstOrDefault(o => o.Name.Equals("filePath"));
                if (parameter != null)
                    parameter.Value = m_Service.RunningInfo.SucessFile;
                parameter = tactic.Parameters.FirstOrDefault(p => p.Name.Equals("review"));
                if (parameter != null)
                    parameter.Value = "true";
                return tactic;
            }

            if (rows == null || rows.Count == 0)
                return;

            List<TradeGoodsModel> lsModels = new List<TradeGoodsModel>();
            string checkResult = checkPickStockResult(lsModels, rows);
            if (!string.IsNullOrEmpty(checkResult))
            {
                MessageBox.Show(checkResult, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            CTacticSetting reviewTactic = getReviewTactic();
            if (reviewTactic == null)
            {
                MessageBox.Show("K线公式获取失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            showKChart(lsModels, reviewTactic,false);
        }

        /// <summary>
        /// Same flow for backtest rows. checkReportResult runs first, so SucessReportFile exists
        /// before the review formula reads it.
        /// </summary>
        public void OnReportShowKChart(List<DataRow> rows)
        {
            CTacticSetting getReviewTactic()
            {
                CFuncModel func = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy("PickStockTradeReview", true);
                if (func == null)
                    return null;
                CTacticSetting tactic = new CTacticSetting(func, true);
                CTacticsParameter parameter = tactic.Parameters.FirstOrDefault(o => o.Name.Equals("filePath"));
                if (parameter != null)
                    parameter.Value = m_Service.RunningInfo.SucessReportFile;
                return tactic;
            }

            if (rows == null || rows.Count == 0)
                return;

            List<TradeGoodsModel> lsModels = new List<TradeGoodsModel>();
            string checkResult = checkReportResult(lsModels, rows);
            if (!string.IsNullOrEmpty(checkResult))
            {
                MessageBox.Show(checkResult, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            CTacticSetting reviewTactic = getReviewTactic();
            if (reviewTactic == null)
            {
                MessageBox.Show("K线公式获取失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            showKChart(lsModels, reviewTactic,true);
        }

        /// <summary>
        /// Builds a temporary trade unit from the models and the review formula. Initial capital is
        /// taken from the last run model's margin setting, and the unit is opened in a K-chart
        /// view.
        /// </summary>
        private void showKChart(List<TradeGoodsModel> lsModels, CTacticSetting tacticSetting,bool isReport)
        {
            string strType = isReport ? "回测" : "结果";
            TradeUnitModel unitModel = new TradeUnitModel();
            unitModel.UnitName = "复盘 " + ModuleItemConstant.SelectStockView.ModuleTitle + strType;
            lsModels.ForEach(x => x.GoodsSetting.Source = eTradeGoodsSource.None);
            unitModel.Goods.AddRange(lsModels);
            unitModel.Formulars.Add(new TradeFormularModel(tacticSetting));
            unitModel.UpdateTradeSetting(new NativeStrategyTradeSetting() { dInitCapital = m_Service.RunningInfo.RunModel.UnitTradeSetting.IniMargin });

            ServiceLocator.Current.GetInstance<IModuleService>().ShowKChartUserControl(unitModel);
        }

        /// <summary>
        /// Stores a new model built from DataModel as the last config and persists it.
        /// </summary>
        public void SaveLastOnClose()
        {
            m_Service.LastConfig.DataModel = new StockSelectModel(DataModel);
            SaveLastConfig();
        }

        public void SaveLastConfig()
        {
            m_Service.SaveLastConfig();
        }

        /// <summary>
        /// Stores a copy of TacticList in the plot config and persists it.
        /// </summary>
        public void SaveTacticsToConfig()
        {
            m_Service.PlotConfig.TacticList = new List<CTacticSetting>(TacticList);
            m_Service.SavePlotConfig();
        }

        #region 选股分组

        /// <summary>
        /// The caller sets group.Seq, usually through getNewGroup as Count + 1. The expression is
        /// extended with AND: "1 &amp; 2" plus group 3 becomes "1 &amp; 2 &amp; 3".
        /// </summary>
        public void AddGroup(StockSelectGroupSetting group)
        {
            GroupSettings.Add(group);
            DataModel.GroupSettings.Add(group);

            if (GroupSettings.Count == 1)
                DataModel.GroupExpression = "1";
            else
                DataModel.GroupExpression = string.Format("{0} & {1}", DataModel.GroupExpression, group.Seq);
        }

        /// <summary>
        /// After confirmation the group is removed from both lists, the rest are renumbered and the
        /// expression is rebuilt as the AND of all groups. For example, deleting group 2 of 3 gives
        /// "1 &amp; 2", and any custom expression is lost.
        /// </summary>
        public void DeleteGroup(StockSelectGroupSetting group)
        {
            if (group == null)
                return;
            if (GroupSettings.Contains(group))
            {
                if (MessageBox.Show(string.Format("确认删除分组{0}?", group.Seq), "确认删除", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    GroupSettings.Remove(group);
                    DataModel.GroupSettings.Remove(group);

                    int seq = 1;
                    GroupSettings.ForEach(x => x.Seq = seq++);
                    DataModel.GroupExpression = string.Join(" & ", GroupSettings.Select(c => c.Seq));
                }
            }
        }

        #endregion 选股分组

        #region 选股板块

        /// <summary>
        /// Deletes one entry after confirmation, then renumbers the remaining quotes from 1.
        /// </summary>
        public void DeleteGroupQuote(StockSelectGroupQuote quote)
        {
            if (CurrentGroup == null || quote == null)
                return;
            if (GroupQuotes.Contains(quote))
            {
                if (MessageBox.Show("确认删除板块 " + quote.Name + "?", "确认删除", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    deleteQuote(quote);

                    int seq = 1;
                    GroupQuotes.ForEach(x => x.QuoteSeq = seq++);
                }
            }

        }


        /// <summary>
        /// Refused while a pick run is active; one confirmation covers the whole selection.
        /// </summary>
        public void DeleteGroupQuotes(List<StockSelectGroupQuote> quotes)
        {
            if (CurrentGroup == null || quotes == null || quotes.Count == 0)
                return;

            if (IsRunningPickStock)
            {
                MessageBox.Show("运行中不可以删除板块！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MessageBox.Show(string.Format("确认删除选择的{0}个板块?", quotes.Count), "确认删除", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;

            // Entries are deleted from the highest QuoteSeq down. If the group's own entry is
            // selected as well, deleteQuote then promotes a quote that survives rather than one
            // that is also being deleted.
            quotes.Sort((a, b) => b.QuoteSeq.CompareTo(a.QuoteSeq));

            foreach (var quote in quotes)
                deleteQuote(quote);

            int seq = 1;
            GroupQuotes.ForEach(x => x.QuoteSeq = seq++);
        }

        /// <summary>
        /// The group itself can appear in GroupQuotes. Deleting that entry cannot remove the group,
        /// so the first of its Quotes is removed, its data is copied into the group, and that
        /// quote's row leaves GroupQuotes. With no quotes left, the group's QuotesType becomes null
        /// and its own row is removed.
        /// </summary>
        private void deleteQuote(StockSelectGroupQuote quote)
        {
            if (GroupQuotes.Contains(quote))
            {
                if (CurrentGroup == quote)
                {
                    quote = CurrentGroup.Quotes.FirstOrDefault();
                    if (quote == null)
                    {
                        quote = CurrentGroup;
                        quote.QuotesType = null;
                    }
                    else
                    {
                        CurrentGroup.Quotes.Remove(quote);
                        CurrentGroup.CopyData(quote);
                    }
                }
                else
                    CurrentGroup.Quotes.Remove(quote);
                GroupQuotes.Remove(quote);
            }
        }

        /// <summary>
        /// Rotates the group list so the current group comes first, followed by the groups after it
        /// and then those before it: with groups 1..4 and current 3, the order is 3, 4, 1, 2. With
        /// no valid current group or isChange false, the plain order is used. The rotating branch
        /// edits the list in place and raises no notification.
        /// </summary>
        public void ResetSortedGroupItemList(bool isChange = true)
        {
            if (CurrentGroup == null || CurrentGroup.Seq < 1 || !isChange)
            {
                SortedGroupItemList = new List<StockSelectGroupSetting>(GroupSettings);
                return;
            }

            bool bIsFind = false;
            List<StockSelectGroupSetting> lsSelect = new List<StockSelectGroupSetting>();
            List<StockSelectGroupSetting> lsNoSelect = new List<StockSelectGroupSetting>();
            SortedGroupItemList.Clear();
            foreach (var item in GroupSettings)
            {
                if (item == CurrentGroup)
                    bIsFind = true;

                if (bIsFind)
                    lsSelect.Add(item);
                else
                    lsNoSelect.Add(item);
            }

            foreach (var item in lsSelect)
                SortedGroupItemList.Add(item);
            foreach (var item in lsNoSelect)
                SortedGroupItemList.Add(item);
        }

        #endregion 选股板块


        #region 选股条件

        /// <summary>
        /// 添加条件
        /// </summary>
        /// <param name="strategy">指标</param>
        /// <param name="plot">图层</param>
        public void AddCondition(CTacticSetting strategy = null, CTacticsLineType plot = null)
        {
            CSelectStockConditionSetting conditionSetting = new CSelectStockConditionSetting();
            conditionSetting.Seq = CurrentGroup.ConditionSettings.Count + 1;
            conditionSetting.ImageDelete = m_ImageBuffer;
            if (strategy != null && plot != null)
                conditionSetting.SetPlotValue(true, strategy.StrategyCode, strategy.StrategyName, strategy.Master.Author, plot.Code, plot.PlotType);

            CurrentGroup.ConditionSettings.Add(conditionSetting);

            if (string.IsNullOrWhiteSpace(CurrentGroup.SelectStockExpression))
                CurrentGroup.SelectStockExpression = conditionSetting.StrInit;
            else
                CurrentGroup.SelectStockExpression += " and " + conditionSetting.StrInit;
        }

        /// <summary>
        /// Renumbers the remaining conditions and rebuilds the expression from their StrInit joined
        /// with " and ", which discards any hand-edited expression.
        /// </summary>
        public void RemoveCondition(List<CSelectStockConditionSetting> conditionSettings)
        {
            conditionSettings.ForEach(x => CurrentGroup.ConditionSettings.Remove(x));
            int seq = 1;
            CurrentGroup.ConditionSettings.ForEach(x => x.Seq = seq++);

            CurrentGroup.SelectStockExpression = string.Join(" and ", CurrentGroup.ConditionSettings.Select(c => c.StrInit));
        }
        #endregion 选股条件


        #region 执行选股

        /// <summary>
        /// Collects each distinct strategy used by the group's conditions. The group's stored copy
        /// is preferred, otherwise the formula is loaded from the tactic service, and missing ones
        /// produce messages. The list is refreshed into ConditionTactics. With bCheckPlots, each
        /// referenced plot that a found tactic lacks is reported once. It returns messages prefixed
        /// with the group number, or empty.
        /// </summary>
        public string RefreshConditionTactics(StockSelectGroupSetting groupSetting, bool bCheckPlots = false)
        {
            List<CTacticSetting> lsConditionTactics = new List<CTacticSetting>();
            ITacticManagerService service = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            List<string> lsMsgs = new List<string>();
            foreach (var condition in groupSetting.ConditionSettings)
            {
                foreach (var func in condition.GetConditionFunctions())
                {
                    if (!lsConditionTactics.Exists(c => func.EqualStrategy(c.StrategyCode, c.Master.Author)))
                    {
                        CTacticSetting tactic = groupSetting.ConditionTactics.FirstOrDefault(c => func.EqualStrategy(c.StrategyCode, c.Master.Author));
                        if (tactic != null)
                            lsConditionTactics.Add(tactic);
                        else
                        {
                            CFuncModel customTactic = service.GetStrategy(func.StrategyName, true, func.StrategyAuth);
                            if (customTactic != null)
                                lsConditionTactics.Add(new CTacticSetting(customTactic, true));
                            else
                                lsMsgs.Add("指标公式[" + func.StrategyShow + "]不存在");
                        }

                    }
                }
            }

            groupSetting.ConditionTactics = ServiceLocator.Current.GetInstance<IModuleService>().GetNewTacticSettings(lsConditionTactics, false);

            // A shorter result means the refresh dropped some tactics; those are reported with one
            // general message.
            if (groupSetting.ConditionTactics.Count < lsConditionTactics.Count)
                lsMsgs.Add("含有不存在的指标公式");

            if (bCheckPlots)
            {
                HashSet<string> hsPlotShow = new HashSet<string>();
                foreach (var condition in groupSetting.ConditionSettings)
                {
                    foreach (var func in condition.GetConditionFunctions())
                    {
                        if (!hsPlotShow.Contains(func.ShowValue))
                        {
                            CTacticSetting tactic = groupSetting.ConditionTactics.FirstOrDefault(c => func.EqualStrategy(c.StrategyCode, c.Master.Author));
                            if (tactic != null && !tactic.Lines.Exists(c => c.Code.Equals(func.PlotName)))
                                hsPlotShow.Add(func.ShowValue);
                        }
                    }
                }
                lsMsgs.AddRange(hsPlotShow.Select(c => "指标[" + c + "]不存在"));
            }

            if (lsMsgs.Count > 0)
                return string.Format("选股分组{0}:", groupSetting.Seq) + string.Join(";", lsMsgs);

            return string.Empty;
        }

        #endregion 执行选股

        /// <summary>
        /// With no current group, the pick formulas are not copied back; the time and report lists
        /// always are.
        /// </summary>
        private void getTacticItemsVMResults()
        {
            getTacticItemsVMResult(PickStockTacticItemsVM, CurrentGroup?.PickStockTacticItems);
            getTacticItemsVMResult(PickTimeTacticItemsVM, DataModel.SelectStockTacticItems);
            getTacticItemsVMResult(ReportTacticItemsVM, DataModel.ReportTacticItems);
        }


        /// <summary>
        /// The list is refilled in place, so every holder of this list sees the editor's current
        /// settings. A null list is left alone.
        /// </summary>
        private void getTacticItemsVMResult(TacticParamItemsViewModel vm, List<CTacticSetting> settings)
        {
            if (settings != null)
            {
                settings.Clear();
                settings.AddRange(vm.GetAllTacticSettings());
            }
        }

        public Action SelectCustomPageAction { get; set; }
        public Action ResetDataModelAction { get; set; }


        #region 自定义方案

        /// <summary>
        /// Each plan's stored config is deleted through the service. The rest are renumbered and
        /// the plan list is saved.
        /// </summary>
        public void RemoveCustomPlan(List<CSelectStockPlanSetting> plans)
        {
            using (CustomPlans.BatchUpdate(false))
            {
                plans.ForEach(x =>
                {
                    m_Service.DeletePlanConfig(x);
                    CustomPlans.Remove(x);
                });
            }

            int seq = 1;
            CustomPlans.ForEach(x => x.Seq = seq++);
            savePlans();
        }

        /// <summary>
        /// Asks for a name, prefilled with the last plan name and checked before the dialog can
        /// close. An existing name is overwritten after confirmation; a new name is appended with
        /// the next Seq. It returns the plan's index, or -1 when cancelled.
        /// </summary>
        public int SaveCustomPlan()
        {
            string tempName = m_Service.LastConfig.PlanName;
            InputText inputText = new InputText();
            inputText.Description = "方案名称:";
            inputText.Input = tempName;
            using (Form form = ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(inputText, AppHelper.MainForm, true))
            {
                form.Text = "请输入方案名称(重名覆盖)";
                form.AcceptButton = inputText.btnOk;
                form.ShowInTaskbar = false;
                inputText.CheckError = () =>
                {
                    if (string.IsNullOrEmpty(inputText.Input))
                        return "请输入方案名称！";
                    else if (!NormalCommon.IsValidCode(inputText.Input))
                        return "方案名称只能是字母、中文、数字或下划线！";
                    return string.Empty;
                };
                DialogResult result = form.ShowDialog();
                form.AcceptButton = null;
                inputText.CheckError = null;
                if (result != DialogResult.OK)
                    return -1;
                tempName = inputText.Input;
            }
            m_Service.LastConfig.PlanName = tempName;

            int nIndex = CustomPlans.FindIndex(c => c.Name.Equals(tempName));
            if (nIndex >= 0)
            {
                if (MessageBox.Show("确认更新(覆盖)方案 " + tempName + " 的设置？", "更新确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    return -1;

                // Conditions and formula edits are refreshed before the snapshot, so the stored
                // model holds current tactics.
                DataModel.GroupSettings.ForEach(x => RefreshConditionTactics(x));
                getTacticItemsVMResults();
                CustomPlans[nIndex].DataModel = new StockSelectModel(DataModel);
                CustomPlans[nIndex].ImportSetting = null;
                m_Service.UpdatePlanConfig(CustomPlans[nIndex]);
            }
            else
            {
                nIndex = CustomPlans.Count;

                DataModel.GroupSettings.ForEach(x => RefreshConditionTactics(x, false));
                getTacticItemsVMResults();
                CustomPlans.Add(new CSelectStockPlanSetting() { Name = tempName, DataModel = new StockSelectModel(DataModel), Seq = nIndex + 1, ImageDelete = m_ImageBuffer });
                m_Service.UpdatePlanConfig(CustomPlans[nIndex]);
            }

            SelectCustomPageAction?.Invoke();

            savePlans();

            return nIndex;
        }

        /// <summary>
        /// Renames after checking the new name, excluding this plan itself from the duplicate
        /// check. An unchanged name or a cancel returns without saving.
        /// </summary>
        public void ReNamePlan(CSelectStockPlanSetting item)
        {
            InputText inputText = new InputText();
            inputText.Description = "方案名称:";
            inputText.Input = item.Name;
            using (Form form = ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(inputText, AppHelper.MainForm, true))
            {
                form.Text = "请输入新的方案名称";
                form.AcceptButton = inputText.btnOk;
                form.ShowInTaskbar = false;
                inputText.CheckError = () =>
                {
                    if (string.IsNullOrEmpty(inputText.Input))
                        return "请输入方案名称！";
                    else if (!NormalCommon.IsValidCode(inputText.Input))
                        return "方案名称只能是字母、中文、数字或下划线！";
                    else if (CustomPlans.FindIndex(c => c != item && c.Name.Equals(inputText.Input)) >= 0)
                        return "与其他自定义方案名称重复！";
                    return string.Empty;
                };
                DialogResult result = form.ShowDialog();
                form.AcceptButton = null;
                inputText.CheckError = null;
                if (result != DialogResult.OK || item.Name.Equals(inputText.Input))
                    return;

                m_Service.ChangePlanConfigName(item, inputText.Input);
            }

            savePlans();
        }

        /// <summary>
        /// Writes a snapshot of the current custom plan list into the custom config and persists
        /// it.
        /// </summary>
        private void savePlans()
        {
            m_Service.CustomConfig.Plans = CustomPlans.ToList();
            m_Service.SaveCustomConfig();
        }



        #endregion 自定义方案


        /// <summary>
        /// 加载初始模型
        /// </summary>
        public void ResetDataConfig()
        {
            LoadModel(getNewDataModel());
            if (!string.IsNullOrEmpty(m_Service.LastConfig.PlanName))
            {
                m_Service.LastConfig.PlanName = string.Empty;
                m_Service.SaveLastConfig();
            }
        }

        /// <summary>
        /// getNewGroup numbers from the current GroupSettings count, which may be non-zero here, so
        /// Seq is forced to 1. The pick-time formula list starts from the default codes.
        /// </summary>
        public StockSelectModel getNewDataModel()
        {
            var dataModel = new StockSelectModel();

            var group = getNewGroup();
            group.Seq = 1;
            dataModel.GroupSettings.Add(group);

            dataModel.UnitTradeSetting.CopyFrom(GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.UnitTradeSetting);

            initPickStockTacticItems(dataModel.SelectStockTacticItems);
            return dataModel;
        }

        /// <summary>
        /// Seq is Count + 1 of the bound list; trade settings are copied from the system
        /// program-trade settings.
        /// </summary>
        public StockSelectGroupSetting getNewGroup()
        {
            StockSelectGroupSetting groupSetting = new StockSelectGroupSetting() { ImageDelete = m_ImageBuffer, Seq = GroupSettings.Count + 1, KChartGoodsDataSetting = { TradeQuoteType = eTradeQuoteType.ByGoodsSetting, FormerRights = true } };
            groupSetting.UnitTradeSetting.CopyFrom(GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.UnitTradeSetting);
            return groupSetting;
        }

        /// <summary>
        /// 加载指定模型
        /// </summary>
        public void LoadPlan(CSelectStockPlanSetting plan, bool bSystem)
        {
            m_Service.GetPlanConfigData(plan, bSystem);
            m_Service.LastConfig.PlanName = plan.Name;
            LoadModel(plan.DataModel);
            m_Service.SaveLastConfig();
        }

        /// <summary>
        /// 加载指定模型
        /// </summary>
        public void LoadModel(StockSelectModel model)
        {
            DataModel = new StockSelectModel(model);

            using (GroupSettings.BatchUpdate(true))
            {
                int seq = 1;
                DataModel.GroupSettings.ForEach(x =>
                {
                    x.Seq = seq++;
                    x.ImageDelete = m_ImageBuffer;
                    x.Quotes.ForEach(y => y.ImageDelete = m_ImageBuffer);
                    foreach (var item in x.ConditionSettings)
                    {
                        item.ImageDelete = m_ImageBuffer;
                    }
                    GroupSettings.Add(x);
                });
            }

            checkResetZJXGTactic();
            ResetDataModelAction?.Invoke();
        }

        /// <summary>
        /// Clears only the bound list; DataModel.GroupSettings keeps its groups.
        /// </summary>
        public void ClearBindGroupSettings()
        {
            GroupSettings.Clear();
        }

        /// <summary>
        /// An empty pick-time list is filled with the default formulas, all disabled here, unlike
        /// getNewDataModel, where the first default is enabled. Every formula list is then replaced
        /// through the module service. The finally block reinitialises both editors even if that
        /// throws, and the exception still propagates.
        /// </summary>
        private void checkResetZJXGTactic()
        {
            try
            {
                var tactics = DataModel.SelectStockTacticItems;
                if (tactics.Count == 0)
                {
                    initPickStockTacticItems(tactics);
                    tactics.ForEach(x => x.Enabled = false);
                }

                IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
                DataModel.GroupSettings.ForEach(x => x.PickStockTacticItems = moduleService.GetNewTacticSettings(x.PickStockTacticItems,false));
                DataModel.SelectStockTacticItems = moduleService.GetNewTacticSettings(DataModel.SelectStockTacticItems, false);
                DataModel.ReportTacticItems = moduleService.GetNewTacticSettings(DataModel.ReportTacticItems, false);
            }
            finally
            {
                PickTimeTacticItemsVM.Init(DataModel.SelectStockTacticItems, false, true, false, true);
                ReportTacticItemsVM.Init(DataModel.ReportTacticItems, false, true, false, true);
            }
        }

        /// <summary>
        /// Adds one enabled-or-disabled setting per default code the service resolves, skipping
        /// unresolved ones. Only index 0 is enabled, so if the first code does not resolve, none is
        /// enabled.
        /// </summary>
        private void initPickStockTacticItems(List<CTacticSetting> items)
        {
            ITacticManagerService service = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            items.Clear();
            for (int i = 0; i < StockSelectConstValue.PickStockDefaultCodes.Length; i++)
            {
                CFuncModel tactic = service.GetStrategy(StockSelectConstValue.PickStockDefaultCodes[i], true);
                if (tactic != null)
                    items.Add(new CTacticSetting(tactic, true) { Enabled = i == 0 });
            }
        }

        /// <summary>
        /// Imports plans in name order; CompareTo here is culture-sensitive, and the caller's list
        /// is sorted in place. A plan with an existing name replaces that plan's model and import
        /// setting; a new one is appended with the next Seq. The list is saved once at the end.
        /// </summary>
        public void UpdataPlans(List<CSelectStockPlanSetting> lsPlans)
        {
            lsPlans.Sort((a, b) => a.Name.CompareTo(b.Name));
            foreach (var plan in lsPlans)
            {
                var item = CustomPlans.FirstOrDefault(c => c.Name.Equals(plan.Name));
                if (item != null)
                {
                    item.DataModel = plan.DataModel;
                    item.ImportSetting = plan.ImportSetting;
                    m_Service.UpdatePlanConfig(item);
                }
                else
                {
                    plan.Seq = CustomPlans.Count + 1;
                    plan.ImageDelete = m_ImageBuffer;
                    CustomPlans.Add(plan);
                    m_Service.UpdatePlanConfig(plan);
                }
            }
            savePlans();
        }

        #endregion
    }


}
