/*
 * Backs a dialog that copies one trade unit's account rate settings to other units. Init builds a
 * base-account row and one row for each logged-in or bound account, then lists the other units as
 * candidates in ApplyToRunningTasksVM. Apply_Executed gathers the candidates the user ticked into
 * ResultUnits for the caller. The AllSelect property and the Checked/UnChecked commands keep the
 * select-all box and the row checkboxes consistent. They share the isSetting flag so that a change
 * made in code does not bounce back through the other path.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Services.Trade;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 头寸账户倍率复制
    /// </summary>
    [Export(typeof(TradeUnitAccountRateCopyViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TradeUnitAccountRateCopyViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Re-entry guard: true while code is changing AllSelect or row Selected flags, so the
        /// callbacks this triggers return early instead of looping back.
        /// </summary>
        bool isSetting;
        public TradeUnitAccountRateCopyViewModel()
        {
            this.FixedTitle = "头寸复制";
            this.ResultUnits = new List<TradeUnitModel>();
            this.BaseAccountSetting = new CTradeUnitBaseAccountSetting();
            this.AccountRateSettingItems = new ObservableCollection<CTradeUnitAccountRateSetting>();

            this.ApplyToRunningTasksVM = new ApplyToRunningTasksViewModel();

            this.CheckedCommand  = new DelegateCommand(this.Checked_Executed);
            this.UnCheckedCommand = new DelegateCommand(this.UnChecked_Executed);
            this.OkCommand = new DelegateCommand(this.Apply_Executed);
            this.CancelCommand = new DelegateCommand(this.Cancel_Executed);
        }

        /// <summary>
        /// 拷贝的目标单元
        /// </summary>
        public List<TradeUnitModel> ResultUnits { get; set; }

        /// <summary>
        /// 窗口标题
        /// </summary>
        public string FixedTitle { get; private set; }

        /// <summary>
        /// 反选 点击时触发
        /// </summary>
        public DelegateCommand UnCheckedCommand { get; set; }

        /// <summary>
        /// 选择 点击时触发
        /// </summary>
        public DelegateCommand CheckedCommand { get; set; }

        /// <summary>
        /// 应用
        /// </summary>
        public DelegateCommand OkCommand { get; set; }

        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand CancelCommand { get; set; }

        public bool EnableCopyBaseAccount
        {
            get { return GetProperty(() => EnableCopyBaseAccount); }
            set { SetProperty(() => EnableCopyBaseAccount, value); }
        }

        /// <summary>
        /// 基准账户设置
        /// </summary>
        public CTradeUnitBaseAccountSetting BaseAccountSetting { get; set; }

        /// <summary>
        /// 应用子任务
        /// </summary>
        public ApplyToRunningTasksViewModel ApplyToRunningTasksVM { get; set; }

        /// <summary>
        /// 账户倍率设置数据
        /// </summary>
        public ObservableCollection<CTradeUnitAccountRateSetting> AccountRateSettingItems { get; set; }

        /// <summary>
        /// 获取视图展示的设置项
        /// </summary>
        public Func<List<CTradeUnitAccountRateSetting>> GetVisibleItemsFunc { get; set; }

        /// <summary>
        /// 是否全选
        /// </summary>
        public bool AllSelect
        {
            get { return GetProperty(() => AllSelect); }
            set
            {
                // Setting the property also pushes the value to the visible rows; when
                // SetAllSelectState sets it, isSetting is already true, so the rows are left as
                // they are.
                SetProperty(() => AllSelect, value);
                SetItemsSelectState(value);
            }
        }

        #region 设置点击项的选中状态

        private void SetItemsSelectState(bool isSelect)
        {
            if (isSetting)
            {
                return;
            }
            List<CTradeUnitAccountRateSetting> lsShowItems;
            // Without a view-supplied filter, every row counts as visible.
            if (GetVisibleItemsFunc == null)
            {
                lsShowItems = AccountRateSettingItems.ToList();
            }
            else
            {
                lsShowItems = GetVisibleItemsFunc();
            }

            isSetting = true;
            // Only visible rows change; rows hidden by the view keep their previous Selected
            // value.
            foreach (var item in lsShowItems)
            {
                item.Selected = isSelect ? true : false;
            }
            isSetting = false;
        }

        #endregion

        #region 设置全选按钮状态

        /// <summary>
        /// 选择项 设置全选状态
        /// </summary>
        private void Checked_Executed()
        {
            if (isSetting)
            {
                return;
            }
            var lsShowItems = GetVisibleItemsFunc == null ? AccountRateSettingItems.ToList() : GetVisibleItemsFunc();
            var hasSelected = true;
            // All-selected needs at least one visible row and no unselected visible row, so an
            // empty view gives false.
            if (lsShowItems.Count < 1 || lsShowItems.FirstOrDefault(c => !c.Selected) != null)
            {
                hasSelected = false;
            }
            SetAllSelectState(hasSelected);
        }

        private void SetAllSelectState(bool isSelect)
        {
            isSetting = true;
            // isSetting was set just before, so this assignment updates only the checkbox state
            // and does not reselect the rows.
            this.AllSelect = isSelect;
            if (this.ApplyToRunningTasksVM.RefreshSelectAllAction != null)
                // 由于多选框绑定状态与主体不同步 因此这里需要
                this.ApplyToRunningTasksVM.RefreshSelectAllAction(true);
            isSetting = false;
        }

        /// <summary>
        /// 非选择 项 设置全选状态（一旦点击了非选择项 肯定不是全选状态
        /// </summary>
        private void UnChecked_Executed()
        {
            if (isSetting)
            {
                return;
            }
            SetAllSelectState(false);
        }

        #endregion

        public void Init(TradeUnitModel unitModel, List<TradeUnitModel> lsUnits)
        {
            // Only ResultUnits is cleared here; the rate rows and candidate tasks are appended to.
            this.ResultUnits.Clear();

            this.EnableCopyBaseAccount = true;
            // The stored equity is divided by 10000 for display, so 50000 becomes 5.
            this.BaseAccountSetting.Equity = unitModel.StrategyTradeSetting.BaseAccountSetting.Equity / 10000d;

            // The base-account row always comes first and starts selected and started, taking its
            // rate from the unit's base setting.
            var baseModel = new CTradeUnitAccountRateSetting()
            {
                bBaseAccount = true,
                Selected = true,
                IsStarted = true,
                EnableAuto = true,
                EnableAlgo = true,
                Rate = unitModel.StrategyTradeSetting.BaseAccountSetting.Rate
            };
            AccountRateSettingItems.Add(baseModel);

            // Logged-in accounts are keyed by Key; ToDictionary throws if two accounts share a
            // key.
            var ditLoginAccounts = TradeService.Instance.GetAllLoginInvestorAccount().ToDictionary(it => it.Key);
            var ditAccountRateBind = new Dictionary<string, CTradeUnitAccountBinding>();
            // The first binding for each key wins; a bound account that is not logged in is added
            // with bLogined = false, so it still gets a row.
            foreach (var item in unitModel.StrategyTradeSetting.AccountBindingList)
            {
                string key = item.AccountID.Key;
                if (!ditAccountRateBind.ContainsKey(key))
                {
                    ditAccountRateBind.Add(key, item);
                }
                if (!ditLoginAccounts.ContainsKey(key))
                {
                    item.AccountID.bLogined = false;
                    ditLoginAccounts.Add(key, item.AccountID);
                }
            }
            foreach (var account in ditLoginAccounts)
            {
                var model = new CTradeUnitAccountRateSetting();
                model.AccountID = account.Value;
                model.EnableAuto = true;
                model.EnableAlgo = true;
                // Rows without a binding keep the model's default Rate and IsStarted; bound rows
                // take both from the binding.
                var bind = ditAccountRateBind.ContainsKey(account.Key) ? ditAccountRateBind[account.Key] : null;
                if (bind != null)
                {
                    model.Rate = bind.Rate;
                    model.IsStarted = bind.Selected;
                }
                this.AccountRateSettingItems.Add(model);
            }

            // isSetting is false here, so this also marks every visible row selected through
            // SetItemsSelectState.
            this.AllSelect = true;

            // The source unit is excluded by reference, so only other units become copy targets.
            GetSameStrategyTasks(lsUnits.Where(c => c != unitModel).ToList());
        }

        private void GetSameStrategyTasks(List<TradeUnitModel> lsUnits)
        {
            foreach (var item in lsUnits)
            {
                this.ApplyToRunningTasksVM.MatchedRunningTasks.Add(
                    new ZenleTec.Modules.Entities.Rpt.COptimizeRptArgsIDNamePair {
                        strName = item.ShowName,
                        taskObj = item
                    });
            }
        }

        private void Apply_Executed()
        {
            foreach (var task in this.ApplyToRunningTasksVM.MatchedRunningTasks)
            {
                // Only ticked candidates are added; ResultUnits is not cleared here, so each OK
                // appends again.
                if (task.bSelected)
                {
                    this.ResultUnits.Add(task.taskObj as TradeUnitModel);
                }
            }
        }

        private void Cancel_Executed()
        {
        }

        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Returns FixedTitle, which the constructor sets and nothing else changes.
        /// </summary>
        public object Title
        {
            get { return this.FixedTitle; }
        }
    }
}
