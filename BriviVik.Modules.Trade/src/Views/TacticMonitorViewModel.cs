/*
 * Runs a strategy-monitor screen with four linked lists: groups, categories, goods and accounts.
 * The checked rows in each list drive a recount of the lists after it. A query copies the current
 * selections into the shared TacticMonitorModel, starts ITacticMonitorService.BeginCalculate, and
 * gets the result back through the service's CompleteAction callback, which reloads every list.
 * Checking rows in one list writes all selections back to the model, asks the service to Recount
 * from that level, and reloads only the later lists while earlier ones just repaint. Per-list
 * isXSetting flags and the model's IsDataReseting flag stop the select-all box, row checks and
 * recounts from setting each other off.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;

using Microsoft.Practices.ServiceLocation;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;

using BriviVik.Common.Interface;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.WorkSpace;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Trade;
using ECurrentQueryLevel = ZenleTec.Modules.Entities.Trade.ECurrentQueryLevel;
using CyvaNix;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// 策略监控
    /// </summary>
    [Export(typeof(TacticMonitorViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TacticMonitorViewModel : DocumentModuleViewModel
    {
        #region data filter Events
        /// <summary>
        /// Shared query parameters and screen state: the stored selections of each list, the
        /// trading-day option, IsQueryEnable and IsDataReseting. Every query and recount reads from
        /// and writes to this one instance.
        /// </summary>
        private TacticMonitorModel m_model = new TacticMonitorModel();
        public TacticMonitorModel TacticMonitorModel{ get { return m_model; }set { m_model = value; } }
        /// <summary>
        /// Holds the last successful result from OnQueryComplete and stays null until then.
        /// RefreshItems copies rows from it, and every Recount call gets it back, so a recount
        /// works on the data already fetched rather than starting a new query.
        /// </summary>
        private CTacticMonitorQueryResult m_queryResult;

        #endregion

        #region 数据属性

        //服务
        public ITacticMonitorService TacticMonitorService { get; private set; }

        /// <summary>
        /// These four callbacks are how the view model reaches the grids. Each call is guarded by a
        /// null check, so any of them may be left unassigned, though the UnChecked handlers do
        /// nothing until RefreshGridAction is set.
        /// </summary>
        public Action<ECurrentQueryLevel> SetCheckStateAction { get; set; }   // 设置该页面的勾选状态
        public Action<ECurrentQueryLevel> ResetGridTopIndexAction { get; set; }   // 重置表格的顶部序号
        public Action<ECurrentQueryLevel> RefreshGridAction { get; set; } // 刷新本级页面
        public Action<ECurrentQueryLevel> RefreshGridTotalAction { get; set; } // 刷新本级的合计行

        // 分组项
        public BindingList<CTacticMonitorGroup> GroupItems { get; set; }

        // 分类列表
        public BindingList<CTacticMonitorCategory> CategoryItems { get; set; }

        // 品种列表
        public BindingList<CTacticMonitorGoods> GoodsItems { get; set; }

        // 账户列表
        public BindingList<CTacticMonitorAccount> AccountItems { get; set; }

        //查询命令
        public DelegateCommand QueryCommand { get; set; }

        //显示交易日统计条件
        public DelegateCommand ShowTradingDayOptionCommand { get; set; }
        #endregion

        #region 构造函数

        /// <summary>
        /// The composition container builds this shared instance and supplies both services.
        /// </summary>
        [ImportingConstructor]
        public TacticMonitorViewModel(ITacticMonitorService service, IDocumentService documentservice)
        {
            TacticMonitorService = service;
            // Registers the callback that ends every BeginCalculate. Without it, IsQueryEnable
            // would stay false after the first query and no result would ever reach the lists.
            TacticMonitorService.CompleteAction = OnQueryComplete;
            DocumentService = documentservice;

            this.ChartFunction = EChartFunction.None; // 要设定一次

            // The four lists are created once and refilled in place by RefreshItems, so bindings
            // made by the view stay valid across queries.
            GroupItems = new BindingList<CTacticMonitorGroup>();
            CategoryItems = new BindingList<CTacticMonitorCategory>();
            GoodsItems = new BindingList<CTacticMonitorGoods>();
            AccountItems = new BindingList<CTacticMonitorAccount>();

            QueryCommand = new DelegateCommand(Query_Executed);
            ShowTradingDayOptionCommand = new DelegateCommand(ShowTradingDayOption_Executed);

            // Each list needs its own Checked and UnChecked commands before the view binds to
            // them.
            InitGroupCheckCommands();
            InitCategoryCheckCommands();
            InitGoodsCheckCommands();
            InitAccountCheckCommands();
        }

        #endregion

        #region 查询操作
        /// <summary>
        /// Starts an asynchronous query. IsQueryEnable works as a busy flag: it is cleared here and
        /// set again only by OnQueryComplete or by the catch block below, so repeated clicks while
        /// a query runs are ignored.
        /// </summary>
        private void Query_Executed()
        {
            if (!this.TacticMonitorModel.IsQueryEnable)
            {
                return;
            }

            this.TacticMonitorModel.LoadStatusDesc = "正在查询...";
            this.TacticMonitorModel.IsQueryEnable = false;

            try
            {
                // The model must hold the current row selections before BeginCalculate reads it. A
                // query therefore uses the checks the user made since the last recount.
                RefreshSelectsToModel();
                this.TacticMonitorService.BeginCalculate(this.TacticMonitorModel);
            }
            catch (Exception ex)
            {
                // Only a synchronous failure in collecting selections or starting the calculation
                // lands here. Errors reported later arrive through OnQueryComplete's errorMsg
                // instead.
                this.TacticMonitorModel.LoadStatusDesc = "查询出现异常";
                this.TacticMonitorModel.IsQueryEnable = true;
                CyvaNix.Log.Logger.Info("策略监控查询出现异常:" + ex.Message);
            }
        }
        #endregion

        #region 查询参数选择

        /// <summary>
        /// Lets the user edit the trading-day summary option while no query is running.
        /// </summary>
        private void ShowTradingDayOption_Executed()
        {
            if (!this.TacticMonitorModel.IsQueryEnable)
            {
                MessageBoxService.ShowMessage("正在执行查询，请稍后再试!", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var uc = new BriviVik.Modules.TradeUnit.Views.SettingSubItems.TradingDayOptionUC();
            // The dialog edits a copy, not the model's TradingDayOption, so pressing Cancel leaves
            // the model unchanged.
            var option = new ZenleTec.Modules.Entities.TradeUnit.TradingDayOption
            {
                SummaryType = TacticMonitorModel.TradingDayOption.SummaryType,
                PointedValue = TacticMonitorModel.TradingDayOption.PointedValue
            };
            uc.Option = option;

            var r = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("交易日统计选项", uc.Size, true, null));
            if (r != DialogResult.OK)
            {
                return;
            }

            // The option is applied only after the dialog returns OK, through the same public path
            // other callers use.
            SetTradingDayOption(option.SummaryType, option.PointedValue);
        }

        /// <summary>
        /// Public setter for the trading-day option. If a result is already loaded, it recounts
        /// that result from level None and reloads the lists right away; if no query has completed
        /// yet, it only stores the values for the next query.
        /// </summary>
        public void SetTradingDayOption(ZenleTec.Modules.Entities.TradeUnit.EDaySummaryType summaryType, int pointedValue)
        {
            TacticMonitorModel.TradingDayOption.SummaryType = summaryType;
            TacticMonitorModel.TradingDayOption.PointedValue = pointedValue;

            if (m_queryResult != null)
            {
                // Recount modifies the cached result in place using the new option, so no new
                // query is issued.
                this.TacticMonitorService.Recount(TacticMonitorModel, ECurrentQueryLevel.None, m_queryResult);

                // 更新列表
                SetDataResetFlag(true);
                RefreshItems(ECurrentQueryLevel.None);
                SetDataResetFlag(false);
            }
        }

        #endregion

        #region 查询回调

        /// <summary>
        /// Callback passed to the service as CompleteAction. On error it only re-enables querying
        /// and shows the message, which leaves the previous result and lists as they were; on
        /// success it caches the result and reloads all four lists.
        /// </summary>
        private void OnQueryComplete(CTacticMonitorQueryResult result, string errorMsg)
        {
            if (!string.IsNullOrEmpty(errorMsg))
            {
                // 出错
                this.TacticMonitorModel.IsQueryEnable = true;
                CyvaNix.Common.ClientMessage.ShowMessage("策略监控查询", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, errorMsg);
                return;
            }

            // The new result replaces the old one before RefreshItems reads m_queryResult.
            m_queryResult = result;

            // 更新列表
            SetDataResetFlag(true);
            // IsDataReseting is raised around the reload because RefreshItems calls each list's
            // Checked handler. With the flag set, those handlers update the select-all boxes but
            // their OnXSelectChange returns early, so the reload does not trigger a recount of
            // itself.
            RefreshItems(ECurrentQueryLevel.None);
            SetDataResetFlag(false);

            // Querying is re-enabled last, after the lists have been refilled.
            this.TacticMonitorModel.IsQueryEnable = true;
        }

        #endregion

        #region 查询后项数据处理

        // 设置重置状态
        private void SetDataResetFlag(bool bReseting)
        {
            // Sets the flag that every OnXSelectChange checks first. While it is true, selection
            // changes do not start a recount.
            if (bReseting)
            {
                this.TacticMonitorModel.IsDataReseting = true;
                return;
            }
            this.TacticMonitorModel.IsDataReseting = false;
        }


        // 刷新列表项数据
        private void RefreshItems(ECurrentQueryLevel currentLevel)
        {
            // Walks the levels in the order Group, Category, Goods, Account. A level is reloaded
            // from m_queryResult only when currentLevel compares below it; otherwise its grid is
            // only repainted. For example, OnCategorySelectChange passes Category, so the Group
            // and Category grids repaint in place while Goods and Account are refilled with
            // recounted rows.
            if (currentLevel < ECurrentQueryLevel.Group)
            {
                // Rows are added inside a BatchUpdate(true) scope on the BindingList, rather than
                // one change notification per Add reaching the grid.
                using (GroupItems.BatchUpdate(true))
                {
                    foreach (var item in m_queryResult.GroupItems)
                    {
                        GroupItems.Add(item);
                    }
                }
                // After a reload, the grid's top index is reset for that level. Then
                // GroupChecked_Executed brings AllGroupSelect in line with the new rows'
                // IsSelected values; IsDataReseting is true at this point, so it does not recount.
                if (ResetGridTopIndexAction != null) { ResetGridTopIndexAction(ECurrentQueryLevel.Group); }
                GroupChecked_Executed();
            }
            else
            {
                if (RefreshGridAction != null) { RefreshGridAction(ECurrentQueryLevel.Group); }
            }
            // The total row is refreshed for every level, whether the level was reloaded or only
            // repainted.
            if (RefreshGridTotalAction != null) { RefreshGridTotalAction(ECurrentQueryLevel.Group); }//刷新合计行


            // Same step for the category list: reload when the changed level comes before
            // Category, otherwise repaint.
            if (currentLevel < ECurrentQueryLevel.Category)
            {
                using (CategoryItems.BatchUpdate(true))
                {
                    foreach (var item in m_queryResult.CategoryItems)
                    {
                        CategoryItems.Add(item);
                    }
                }
                if (ResetGridTopIndexAction != null) { ResetGridTopIndexAction(ECurrentQueryLevel.Category); }
                CategoryChecked_Executed();
            }
            else
            {
                if (RefreshGridAction != null) { RefreshGridAction(ECurrentQueryLevel.Category); }
            }
            if (RefreshGridTotalAction != null) { RefreshGridTotalAction(ECurrentQueryLevel.Category); }//刷新合计行


            // Same step for the goods list. It is reloaded whenever the change came from Group or
            // Category, or from level None.
            if (currentLevel < ECurrentQueryLevel.Goods)
            {
                using (GoodsItems.BatchUpdate(true))
                {
                    foreach (var item in m_queryResult.GoodsItems)
                    {
                        GoodsItems.Add(item);
                    }
                }
                if (ResetGridTopIndexAction != null) { ResetGridTopIndexAction(ECurrentQueryLevel.Goods); }
                GoodsChecked_Executed();
            }
            else
            {
                if (RefreshGridAction != null) { RefreshGridAction(ECurrentQueryLevel.Goods); }
            }
            if (RefreshGridTotalAction != null) { RefreshGridTotalAction(ECurrentQueryLevel.Goods); }//刷新合计行


            // The account list is the last level. It is reloaded for every change except one made
            // in the account list itself.
            if (currentLevel < ECurrentQueryLevel.Account)
            {
                using (AccountItems.BatchUpdate(true))
                {
                    foreach (var item in m_queryResult.AccountItems)
                    {
                        AccountItems.Add(item);
                    }
                }
                if (ResetGridTopIndexAction != null) { ResetGridTopIndexAction(ECurrentQueryLevel.Account); }
                AccountChecked_Executed();
            }
            else
            {
                if (RefreshGridAction != null) { RefreshGridAction(ECurrentQueryLevel.Account); }
            }
            if (RefreshGridTotalAction != null) { RefreshGridTotalAction(ECurrentQueryLevel.Account); }//刷新合计行

        }

        // 将项的选中值赋值到选中值表中
        private void RefreshSelectsToModel()
        {
            // All four dictionaries are rebuilt from the current lists on every call, not only the
            // one that changed. This keeps the model's stored selections complete before a query
            // or recount reads them.
            TacticMonitorModel.DtGroupSelects = GetGroupSelects();
            TacticMonitorModel.DtCategorySelects = GetCategorySelects();
            TacticMonitorModel.DtGoodsSelects = GetGoodsSelects();
            TacticMonitorModel.DtAccountSelects = GetAccountSelects();
        }

        // 表项的选中值是否与数值库中的值相同
        private bool IsGroupDiffSelect()
        {
            // Returns true as soon as one row's IsSelected differs from what the model stored at
            // the last RefreshSelectsToModel. An empty list returns false. OnGroupSelectChange
            // uses this to skip a recount when the user ended up back at the stored selection.
            foreach (var item in GroupItems)
            {
                if (item.IsSelected != TacticMonitorModel.IsGroupSelect(item.Code))
                {
                    return true;
                }
            }
            return false;
        }

        // 表项的选中值是否与数值库中的值相同
        private bool IsCategoryDiffSelect()
        {
            // Category version of the comparison, matched by Code.
            foreach (var item in CategoryItems)
            {
                if (item.IsSelected != TacticMonitorModel.IsCategorySelect(item.Code))
                {
                    return true;
                }
            }
            return false;
        }

        // 表项的选中值是否与数值库中的值相同
        private bool IsGoodsDiffSelect()
        {
            // Goods version of the comparison, matched by GoodsKey instead of Code.
            foreach (var item in GoodsItems)
            {
                if (item.IsSelected != TacticMonitorModel.IsGoodsSelect(item.GoodsKey))
                {
                    return true;
                }
            }
            return false;
        }

        // 表项的选中值是否与数值库中的值相同
        private bool IsAccountDiffSelect()
        {
            // Account version of the comparison, matched by Key.
            foreach (var item in AccountItems)
            {
                if (item.IsSelected != TacticMonitorModel.IsAccountSelect(item.Key))
                {
                    return true;
                }
            }
            return false;
        }

        // 从表中获取设置
        private System.Collections.Generic.Dictionary<string, bool> GetGroupSelects()
        {
            // Merges two sources: first the selections already stored in the model, then the rows
            // now in GroupItems, which overwrite any shared code. Codes no longer shown keep their
            // earlier value. For example, stored {A:true, B:false} with rows B checked and C
            // unchecked gives {A:true, B:true, C:false}.
            var result = new System.Collections.Generic.Dictionary<string, bool>();
            foreach (var item in TacticMonitorModel.DtGroupSelects)
            {
                result[item.Key] = item.Value;
            }
            foreach (var item in GroupItems)
            {
                result[item.Code] = item.IsSelected;
            }
            return result;
        }

        // 从表中获取设置
        private System.Collections.Generic.Dictionary<string, bool> GetCategorySelects()
        {
            // Same merge for categories: stored values first, then current rows override by Code.
            var result = new System.Collections.Generic.Dictionary<string, bool>();
            foreach (var item in TacticMonitorModel.DtCategorySelects)
            {
                result[item.Key] = item.Value;
            }
            foreach (var item in CategoryItems)
            {
                result[item.Code] = item.IsSelected;
            }
            return result;
        }

        // 从表中获取设置
        private System.Collections.Generic.Dictionary<GoodsKey, bool> GetGoodsSelects()
        {
            // Same merge for goods, keyed by GoodsKey, so GoodsKey's equality decides which
            // entries overwrite each other.
            var result = new System.Collections.Generic.Dictionary<GoodsKey, bool>();
            foreach (var item in TacticMonitorModel.DtGoodsSelects)
            {
                result[item.Key] = item.Value;
            }
            foreach (var item in GoodsItems)
            {
                result[item.GoodsKey] = item.IsSelected;
            }
            return result;
        }

        // 从表中获取设置
        private System.Collections.Generic.Dictionary<string, bool> GetAccountSelects()
        {
            // Same merge for accounts, keyed by Key.
            var result = new System.Collections.Generic.Dictionary<string, bool>();
            foreach (var item in TacticMonitorModel.DtAccountSelects)
            {
                result[item.Key] = item.Value;
            }
            foreach (var item in AccountItems)
            {
                result[item.Key] = item.IsSelected;
            }
            return result;
        }

        #endregion



        #region 分组列表命令

        // 这个Func是用来获取当前列表可见的Items的，因为ToList()方法会将全部内容都复制一份，数据量大时会耗时
        public Func<System.Collections.Generic.List<CTacticMonitorGroup>> GetVisibleGroupItemsFunc { get; set; }

        //全选
        public bool AllGroupSelect
        {
            // AllGroupSelect is the list's select-all box. The setter stores the value and then
            // pushes it to the rows, unless isGroupSetting is already true; that is how the code
            // sets the box without touching the rows.
            get { return GetProperty<bool>(() => AllGroupSelect); }
            set
            {
                SetProperty<bool>(() => AllGroupSelect, value);
                SetGroupItemsSelectState(value);
            }
        }

        //取消选中
        public DelegateCommand GroupUnCheckedCommand { get; set; }

        //检查选中
        public DelegateCommand GroupCheckedCommand { get; set; }


        /// <summary>
        /// Re-entrancy guard for the group list. While it is true, the group row handlers,
        /// SetGroupItemsSelectState and GroupOnlyCheckOne return immediately, so setting
        /// AllGroupSelect or row flags from code does not loop back into them.
        /// </summary>
        bool isGroupSetting;

        /// <summary>
        /// Called from the constructor. The two commands are the entry points the view uses when a
        /// group row is checked or unchecked.
        /// </summary>
        public void InitGroupCheckCommands()
        {
            GroupCheckedCommand = new DelegateCommand(GroupChecked_Executed);
            GroupUnCheckedCommand = new DelegateCommand(GroupUnChecked_Executed);
        }


        // 处理行的OnlyCheckOne气泡按钮操作
        public void GroupOnlyCheckOne(CTacticMonitorGroup data)
        {
            if (isGroupSetting)
            {
                return;
            }
            // When the view has supplied a visible-items function, only rows it returns are
            // changed. Hidden rows keep their state but are still included in the next
            // RefreshSelectsToModel.
            var items = GetVisibleGroupItemsFunc == null ? GroupItems.ToList() : GetVisibleGroupItemsFunc();
            if (items.Count < 1)
            {
                return;
            }
            isGroupSetting = true;
            bool bDiffer = false;   // 有差异
            // Starts as true and becomes false as soon as some row other than data is seen. So
            // select-all stays checked only when data is the single visible row; for example, with
            // three visible rows it ends false.
            bool bAllSelectState = true;

            foreach (var item in items)
            {
                if (item == data)
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                        bDiffer = true;
                    }
                }
                else
                {
                    bAllSelectState = false;
                    if (item.IsSelected)
                    {
                        item.IsSelected = false;
                        bDiffer = true;
                    }
                }
            }

            // Because isGroupSetting is still true, this assignment only updates the box; the
            // setter's SetGroupItemsSelectState call returns early and does not overwrite the rows
            // just set.
            if (AllGroupSelect != bAllSelectState)
            {
                AllGroupSelect = bAllSelectState;
            }

            isGroupSetting = false;

            if (bDiffer)
            {
                // Passes false to skip the diff scan, since bDiffer already shows at least one row
                // changed.
                OnGroupSelectChange(false);
            }
        }



        // 表项的选中操作，如果是全选，非全选的状态则需检查下所有项是否存在选中
        private void GroupChecked_Executed()
        {
            if (isGroupSetting)
            {
                return;
            }
            var items = GetVisibleGroupItemsFunc == null ? GroupItems.ToList() : GetVisibleGroupItemsFunc();
            if (items.Count < 1)
            {
                return;
            }
            bool isAllSelect = true;
            if (items.FindIndex(c => !c.IsSelected) >= 0)
            {
                isAllSelect = false;
            }
            SetAllGroupSelectState(isAllSelect);
            OnGroupSelectChange(true);
        }
        /// <summary>
        /// Handles a row being unchecked. One unchecked row means not all rows are selected, so
        /// select-all is cleared without scanning; the recount still depends on IsGroupDiffSelect.
        /// </summary>
        private void GroupUnChecked_Executed()
        {
            if (isGroupSetting || RefreshGridAction == null)
            {
                return;
            }
            SetAllGroupSelectState(false);
            OnGroupSelectChange(true);
        }

        // 设置页面的全选状态
        private void SetAllGroupSelectState(bool isSelect)
        {
            // The guard makes the AllGroupSelect setter leave the rows alone, so only the box and
            // the view's check state change.
            isGroupSetting = true;
            AllGroupSelect = isSelect;
            if (SetCheckStateAction != null)
            {
                SetCheckStateAction(ECurrentQueryLevel.Group);
            }
            isGroupSetting = false;
        }

        // 设置行的全选状态
        private void SetGroupItemsSelectState(bool isSelect)
        {
            if (isGroupSetting)
            {
                return;
            }
            // Pushes a select-all or deselect-all choice to the visible rows. The guard is held
            // during the loop so row-level handlers that check isGroupSetting return early. Then
            // one recount runs for the whole batch instead of one per row.
            var items = GetVisibleGroupItemsFunc == null ? GroupItems.ToList() : GetVisibleGroupItemsFunc();
            isGroupSetting = true;
            foreach (var item in items)
            {
                if (item.IsSelected != isSelect)
                {
                    item.IsSelected = isSelect;
                }
            }
            isGroupSetting = false;
            OnGroupSelectChange(true);
        }

        // 选中项变化后重新统计下级数据
        private void OnGroupSelectChange(bool bCheckDiff = true)
        {
            // A recount is skipped while any reset is in progress, or when bCheckDiff is true and
            // the rows match the stored selection. The stored selection is refreshed before
            // Recount so the service sees the new checks.
            if (TacticMonitorModel.IsDataReseting || (bCheckDiff && !IsGroupDiffSelect()))
            {
                return;
            }
            SetDataResetFlag(true);
            RefreshSelectsToModel();
            // Recount from the Group level rebuilds the data of the later levels in m_queryResult,
            // which RefreshItems then copies into the Category, Goods and Account lists.
            this.TacticMonitorService.Recount(TacticMonitorModel, ECurrentQueryLevel.Group, m_queryResult);
            RefreshItems(ECurrentQueryLevel.Group);
            SetDataResetFlag(false);
        }
        #endregion



        #region 分类列表命令

        // 这个Func是用来获取当前列表可见的Items的，因为ToList()方法会将全部内容都复制一份，数据量大时会耗时
        public Func<System.Collections.Generic.List<CTacticMonitorCategory>> GetVisibleCategoryItemsFunc { get; set; }

        //全选
        public bool AllCategorySelect
        {
            // Works like AllGroupSelect: the setter pushes the value to the category rows unless
            // isCategorySetting is true.
            get { return GetProperty<bool>(() => AllCategorySelect); }
            set
            {
                SetProperty<bool>(() => AllCategorySelect, value);
                SetCategoryItemsSelectState(value);
            }
        }

        //取消选中
        public DelegateCommand CategoryUnCheckedCommand { get; set; }

        //检查选中
        public DelegateCommand CategoryCheckedCommand { get; set; }


        /// <summary>
        /// Re-entrancy guard for the category list, used just as isGroupSetting is for groups.
        /// </summary>
        bool isCategorySetting;

        public void InitCategoryCheckCommands()
        {
            CategoryCheckedCommand = new DelegateCommand(CategoryChecked_Executed);
            CategoryUnCheckedCommand = new DelegateCommand(CategoryUnChecked_Executed);
        }


        // 处理行的OnlyCheckOne气泡按钮操作
        public void CategoryOnlyCheckOne(CTacticMonitorCategory data)
        {
            if (isCategorySetting)
            {
                return;
            }
            var items = GetVisibleCategoryItemsFunc == null ? CategoryItems.ToList() : GetVisibleCategoryItemsFunc();
            if (items.Count < 1)
            {
                return;
            }
            isCategorySetting = true;
            bool bDiffer = false;   // 有差异
            // Ends true only when data is the one visible row, or when data is absent and no other
            // row was visited.
            bool bAllSelectState = true;

            foreach (var item in items)
            {
                if (item == data)
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                        bDiffer = true;
                    }
                }
                else
                {
                    bAllSelectState = false;
                    if (item.IsSelected)
                    {
                        item.IsSelected = false;
                        bDiffer = true;
                    }
                }
            }

            // Runs with isCategorySetting still true, so the setter does not touch the rows.
            if (AllCategorySelect != bAllSelectState)
            {
                AllCategorySelect = bAllSelectState;
            }

            isCategorySetting = false;

            if (bDiffer)
            {
                OnCategorySelectChange(false);
            }
        }



        // 表项的选中操作，如果是全选，非全选的状态则需检查下所有项是否存在选中
        private void CategoryChecked_Executed()
        {
            if (isCategorySetting)
            {
                return;
            }
            var items = GetVisibleCategoryItemsFunc == null ? CategoryItems.ToList() : GetVisibleCategoryItemsFunc();
            if (items.Count < 1)
            {
                return;
            }
            bool isAllSelect = true;
            if (items.FindIndex(c => !c.IsSelected) >= 0)
            {
                isAllSelect = false;
            }
            SetAllCategorySelectState(isAllSelect);
            OnCategorySelectChange(true);
        }
        /// <summary>
        /// Unchecking any category row clears select-all at once, with no scan.
        /// </summary>
        private void CategoryUnChecked_Executed()
        {
            if (isCategorySetting || RefreshGridAction == null)
            {
                return;
            }
            SetAllCategorySelectState(false);
            OnCategorySelectChange(true);
        }

        // 设置页面的全选状态
        private void SetAllCategorySelectState(bool isSelect)
        {
            // Guarded so only the box and SetCheckStateAction for Category are affected, not the
            // rows.
            isCategorySetting = true;
            AllCategorySelect = isSelect;
            if (SetCheckStateAction != null)
            {
                SetCheckStateAction(ECurrentQueryLevel.Category);
            }
            isCategorySetting = false;
        }

        // 设置行的全选状态
        private void SetCategoryItemsSelectState(bool isSelect)
        {
            if (isCategorySetting)
            {
                return;
            }
            // Applies select-all or deselect-all to the visible category rows under the guard,
            // then runs one recount.
            var items = GetVisibleCategoryItemsFunc == null ? CategoryItems.ToList() : GetVisibleCategoryItemsFunc();
            isCategorySetting = true;
            foreach (var item in items)
            {
                if (item.IsSelected != isSelect)
                {
                    item.IsSelected = isSelect;
                }
            }
            isCategorySetting = false;
            OnCategorySelectChange(true);
        }

        // 选中项变化后重新统计下级数据
        private void OnCategorySelectChange(bool bCheckDiff = true)
        {
            // Recounting from Category leaves the Group and Category lists in place and refills
            // Goods and Accounts.
            if (TacticMonitorModel.IsDataReseting || (bCheckDiff && !IsCategoryDiffSelect()))
            {
                return;
            }
            SetDataResetFlag(true);
            RefreshSelectsToModel();
            this.TacticMonitorService.Recount(TacticMonitorModel, ECurrentQueryLevel.Category, m_queryResult);
            RefreshItems(ECurrentQueryLevel.Category);
            SetDataResetFlag(false);
        }
        #endregion



        #region 商品列表命令

        // 这个Func是用来获取当前列表可见的Items的，因为ToList()方法会将全部内容都复制一份，数据量大时会耗时
        public Func<System.Collections.Generic.List<CTacticMonitorGoods>> GetVisibleGoodsItemsFunc { get; set; }

        //全选
        public bool AllGoodsSelect
        {
            // Select-all box for the goods list. The setter pushes the value to goods rows unless
            // isGoodsSetting is true.
            get { return GetProperty<bool>(() => AllGoodsSelect); }
            set
            {
                SetProperty<bool>(() => AllGoodsSelect, value);
                SetGoodsItemsSelectState(value);
            }
        }

        //取消选中
        public DelegateCommand GoodsUnCheckedCommand { get; set; }

        //检查选中
        public DelegateCommand GoodsCheckedCommand { get; set; }


        /// <summary>
        /// Re-entrancy guard for the goods list.
        /// </summary>
        bool isGoodsSetting;

        public void InitGoodsCheckCommands()
        {
            GoodsCheckedCommand = new DelegateCommand(GoodsChecked_Executed);
            GoodsUnCheckedCommand = new DelegateCommand(GoodsUnChecked_Executed);
        }


        // 处理行的OnlyCheckOne气泡按钮操作
        public void GoodsOnlyCheckOne(CTacticMonitorGoods data)
        {
            if (isGoodsSetting)
            {
                return;
            }
            var items = GetVisibleGoodsItemsFunc == null ? GoodsItems.ToList() : GetVisibleGoodsItemsFunc();
            if (items.Count < 1)
            {
                return;
            }
            isGoodsSetting = true;
            bool bDiffer = false;   // 有差异
            bool bAllSelectState = true;

            foreach (var item in items)
            {
                if (item == data)
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                        bDiffer = true;
                    }
                }
                else
                {
                    bAllSelectState = false;
                    if (item.IsSelected)
                    {
                        item.IsSelected = false;
                        bDiffer = true;
                    }
                }
            }

            // Set while the guard is held, so only the box changes and the goods rows stay as the
            // loop left them.
            if (AllGoodsSelect != bAllSelectState)
            {
                AllGoodsSelect = bAllSelectState;
            }

            isGoodsSetting = false;

            if (bDiffer)
            {
                OnGoodsSelectChange(false);
            }
        }



        // 表项的选中操作，如果是全选，非全选的状态则需检查下所有项是否存在选中
        private void GoodsChecked_Executed()
        {
            if (isGoodsSetting)
            {
                return;
            }
            var items = GetVisibleGoodsItemsFunc == null ? GoodsItems.ToList() : GetVisibleGoodsItemsFunc();
            if (items.Count < 1)
            {
                return;
            }
            bool isAllSelect = true;
            if (items.FindIndex(c => !c.IsSelected) >= 0)
            {
                isAllSelect = false;
            }
            SetAllGoodsSelectState(isAllSelect);
            OnGoodsSelectChange(true);
        }
        /// <summary>
        /// Any unchecked goods row means select-all must be off. The recount still runs only if the
        /// rows differ.
        /// </summary>
        private void GoodsUnChecked_Executed()
        {
            if (isGoodsSetting || RefreshGridAction == null)
            {
                return;
            }
            SetAllGoodsSelectState(false);
            OnGoodsSelectChange(true);
        }

        // 设置页面的全选状态
        private void SetAllGoodsSelectState(bool isSelect)
        {
            // Guarded so only the box and the view's Goods check state change, not the rows.
            isGoodsSetting = true;
            AllGoodsSelect = isSelect;
            if (SetCheckStateAction != null)
            {
                SetCheckStateAction(ECurrentQueryLevel.Goods);
            }
            isGoodsSetting = false;
        }

        // 设置行的全选状态
        private void SetGoodsItemsSelectState(bool isSelect)
        {
            if (isGoodsSetting)
            {
                return;
            }
            // Pushes the select-all choice to the visible goods rows under the guard, then runs
            // one recount.
            var items = GetVisibleGoodsItemsFunc == null ? GoodsItems.ToList() : GetVisibleGoodsItemsFunc();
            isGoodsSetting = true;
            foreach (var item in items)
            {
                if (item.IsSelected != isSelect)
                {
                    item.IsSelected = isSelect;
                }
            }
            isGoodsSetting = false;
            OnGoodsSelectChange(true);
        }

        // 选中项变化后重新统计下级数据
        private void OnGoodsSelectChange(bool bCheckDiff = true)
        {
            // Recounting from Goods refills only the account list; the three earlier lists are
            // repainted with their rows kept.
            if (TacticMonitorModel.IsDataReseting || (bCheckDiff && !IsGoodsDiffSelect()))
            {
                return;
            }
            SetDataResetFlag(true);
            RefreshSelectsToModel();
            this.TacticMonitorService.Recount(TacticMonitorModel, ECurrentQueryLevel.Goods, m_queryResult);
            RefreshItems(ECurrentQueryLevel.Goods);
            SetDataResetFlag(false);
        }
        #endregion



        #region 账户列表命令

        // 这个Func是用来获取当前列表可见的Items的，因为ToList()方法会将全部内容都复制一份，数据量大时会耗时
        public Func<System.Collections.Generic.List<CTacticMonitorAccount>> GetVisibleAccountItemsFunc { get; set; }

        //全选
        public bool AllAccountSelect
        {
            // Select-all box for the account list. The setter pushes the value to account rows
            // unless isAccountSetting is true.
            get { return GetProperty<bool>(() => AllAccountSelect); }
            set
            {
                SetProperty<bool>(() => AllAccountSelect, value);
                SetAccountItemsSelectState(value);
            }
        }

        //取消选中
        public DelegateCommand AccountUnCheckedCommand { get; set; }

        //检查选中
        public DelegateCommand AccountCheckedCommand { get; set; }


        /// <summary>
        /// Re-entrancy guard for the account list.
        /// </summary>
        bool isAccountSetting;

        public void InitAccountCheckCommands()
        {
            AccountCheckedCommand = new DelegateCommand(AccountChecked_Executed);
            AccountUnCheckedCommand = new DelegateCommand(AccountUnChecked_Executed);
        }


        // 处理行的OnlyCheckOne气泡按钮操作
        public void AccountOnlyCheckOne(CTacticMonitorAccount data)
        {
            if (isAccountSetting)
            {
                return;
            }
            var items = GetVisibleAccountItemsFunc == null ? AccountItems.ToList() : GetVisibleAccountItemsFunc();
            if (items.Count < 1)
            {
                return;
            }
            isAccountSetting = true;
            bool bDiffer = false;   // 有差异
            bool bAllSelectState = true;

            foreach (var item in items)
            {
                if (item == data)
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                        bDiffer = true;
                    }
                }
                else
                {
                    bAllSelectState = false;
                    if (item.IsSelected)
                    {
                        item.IsSelected = false;
                        bDiffer = true;
                    }
                }
            }

            // The guard is still held here, so changing the box does not undo the row changes.
            if (AllAccountSelect != bAllSelectState)
            {
                AllAccountSelect = bAllSelectState;
            }

            isAccountSetting = false;

            if (bDiffer)
            {
                OnAccountSelectChange(false);
            }
        }



        // 表项的选中操作，如果是全选，非全选的状态则需检查下所有项是否存在选中
        private void AccountChecked_Executed()
        {
            if (isAccountSetting)
            {
                return;
            }
            var items = GetVisibleAccountItemsFunc == null ? AccountItems.ToList() : GetVisibleAccountItemsFunc();
            if (items.Count < 1)
            {
                return;
            }
            bool isAllSelect = true;
            if (items.FindIndex(c => !c.IsSelected) >= 0)
            {
                isAllSelect = false;
            }
            SetAllAccountSelectState(isAllSelect);
            OnAccountSelectChange(true);
        }
        /// <summary>
        /// Unchecking an account row clears select-all without scanning the rows.
        /// </summary>
        private void AccountUnChecked_Executed()
        {
            if (isAccountSetting || RefreshGridAction == null)
            {
                return;
            }
            SetAllAccountSelectState(false);
            OnAccountSelectChange(true);
        }

        // 设置页面的全选状态
        private void SetAllAccountSelectState(bool isSelect)
        {
            // Guarded so only the box and the view's Account check state change.
            isAccountSetting = true;
            AllAccountSelect = isSelect;
            if (SetCheckStateAction != null)
            {
                SetCheckStateAction(ECurrentQueryLevel.Account);
            }
            isAccountSetting = false;
        }

        // 设置行的全选状态
        private void SetAccountItemsSelectState(bool isSelect)
        {
            if (isAccountSetting)
            {
                return;
            }
            // Applies select-all or deselect-all to the visible account rows under the guard, then
            // runs one recount.
            var items = GetVisibleAccountItemsFunc == null ? AccountItems.ToList() : GetVisibleAccountItemsFunc();
            isAccountSetting = true;
            foreach (var item in items)
            {
                if (item.IsSelected != isSelect)
                {
                    item.IsSelected = isSelect;
                }
            }
            isAccountSetting = false;
            OnAccountSelectChange(true);
        }

        // 选中项变化后重新统计数据
        private void OnAccountSelectChange(bool bCheckDiff = true)
        {
            // Account is the last level, so after Recount no list is reloaded. RefreshItems only
            // repaints all four grids and their total rows.
            if (TacticMonitorModel.IsDataReseting || (bCheckDiff && !IsAccountDiffSelect()))
            {
                return;
            }
            SetDataResetFlag(true);
            RefreshSelectsToModel();
            this.TacticMonitorService.Recount(TacticMonitorModel, ECurrentQueryLevel.Account, m_queryResult);
            RefreshItems(ECurrentQueryLevel.Account);
            SetDataResetFlag(false);
        }
        #endregion
    }
}
