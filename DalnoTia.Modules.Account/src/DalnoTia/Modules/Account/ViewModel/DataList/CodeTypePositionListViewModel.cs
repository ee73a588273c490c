/*
 * Keeps one position row per code type for a set of trade accounts, tracks which code types are
 * checked, and reports changes through CodeTypeChecked. A refresh can start from
 * HandleAccountFilter, a ganged trade-account message, SetChoseTradeAccount or a DisplayType
 * change. Each of these rebuilds the account list and then calls GetCodeTypePositionList under
 * lockHelper. That call merges the rows from the overridable ReadCodeTypePositionList into both
 * the bound list and a dictionary keyed by code type, recomputes the summary row and works out the
 * checked list again. Subclasses supply the data through the virtual hooks, and ganged messages
 * are ignored until InitOnLoad has run.
 */
namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    using DevExpress.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using BriviVik.Common;
    using BriviVik.Common.Interface;
    using BriviVik.Modules.Common.ViewModels;
    using BriviVik.Modules.Entities;
    using BriviVik.Modules.Model;
    using BriviVik.Modules.Services;
    using ZenleTec.Modules.Entities.TradeUnit;
    using DalnoTia.Modules.Account.ViewModel.SubItems;
    using torsafen;

    public class CodeTypePositionListViewModel : BaseGangedViewModel
    {
        private bool inited;
        private IDataList view;
        /// <summary>
        /// Static, so every instance shares it. InitTipsDic fills it once per process, and later
        /// instances then skip the file read.
        /// </summary>
        private static CodeTypePositionListTipsMapItem codeTypePositionListTipsMapItem = null;
        /// <summary>
        /// Static and shared like the tips map. It collects the style names from the tips file on
        /// the one load that succeeds, and DiffStyleTip checks the current display type against it.
        /// </summary>
        private static List<string> StyleNameList { get; set; } = new List<string>();
        public TBTradeRegion TradeRegion { get; set; }
        public TBTradeCompement TradeCompement { get; set; } = TBTradeCompement.CodeType;

        /// <summary>
        /// 真实账户列表
        /// </summary>
        private List<NativeTradeAccountID> selectedTradeAccounts;

        public Dictionary<string, string> ChineseExplaineDic { get; set; }
        /// <summary>
        /// 勾选了的账户
        /// </summary>
        protected NativeTradeAccountID ChoseTradeAccount;
        /// <summary>
        /// GetCodeTypePositionList invokes this with false after every rebuild of the rows.
        /// </summary>
        public Action<bool> SetCodeTypeDgSaveFlagAction;
        private ObservableCollection<string> codeTypeList;
        private EDisplayType displayType;
        public event EventHandler<CodeTypeCheckedEventArgs> CodeTypeChecked;
        #region 公共属性
        /// <summary>
        /// Summary row: UpdateSummaries stores the number of rows, as text, in CodeType and the
        /// column totals in the numeric fields.
        /// </summary>
        public CodeTypePositionEntity CodeTypePositionSummary { get; set; } = new CodeTypePositionEntity();

        /// <summary>
        /// 品种持仓列表
        /// </summary>
        private BindingList<CodeTypePositionEntity> codeTypePositionList = new BindingList<CodeTypePositionEntity>();
        /// <summary>
        /// 品种持仓列表
        /// </summary>
        public BindingList<CodeTypePositionEntity> CodeTypePositionList
        {
            get 
            {
                return codeTypePositionList;
            }
            set 
            {
                codeTypePositionList = value;
                RaisePropertyChanged(nameof(CodeTypePositionList));
            }
        }

        /// <summary>
        /// 选中的品种键值对
        /// </summary>
        private Dictionary<string, CodeTypePositionEntity> codeTypePositionDic = new Dictionary<string, CodeTypePositionEntity>();

        /// <summary>
        /// 选中的品种列表
        /// </summary>
        public List<string> CheckedCodeTypeList { get; set; } = new List<string>();

        /// <summary>
        /// 品种列表
        /// </summary>
        public ObservableCollection<string> CodeTypeList
        {
            get { return codeTypeList ?? (codeTypeList = new ObservableCollection<string>()); }
            set
            {
                codeTypeList = value;
                RaisePropertyChanged(nameof(CodeTypeList));
            }
        }

        /// <summary>
        /// 是否全部选中
        /// </summary>
        private bool? isCheckAllCodeType = true;
        /// <summary>
        /// 是否全部选中
        /// </summary>
        public bool? IsCheckAllCodeType
        {
            get { return isCheckAllCodeType; }
            set
            {
                isCheckAllCodeType = value;
                RaisePropertyChanged(nameof(IsCheckAllCodeType));
            }
        }

        /// <summary>
        /// 是否显示覆盖持仓，默认显示
        /// </summary>
        public bool IsShowCoveredPosition { get; set; } = true;

        /// <summary>
        /// 是否显示覆盖历史持仓，默认显示
        /// </summary>
        public bool IsShowCoveredHisPosition { get; set; } = true;

        public bool IsShowNotFill = true;

        /// <summary>
        /// Writes the global setting only when the value differs from it. It sets the static
        /// CalcCodeTypePosition flag to true only for Common, then refreshes. Because the
        /// constructor assigns this property, the refresh and the virtual hooks it reaches run
        /// before any derived constructor body does.
        /// </summary>
        public EDisplayType DisplayType
        {
            get { return displayType; }
            set
            {
                displayType = value;
                RaisePropertyChanged(nameof(DisplayType));

                if (displayType != SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType)
                {
                    SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType = displayType;
                }

                CalcCodeTypePosition.g_IsDisplayTypeS = displayType == EDisplayType.Common;

                //刷新数据
                RefreshData();
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 点击品种的复选框（选/取消选品种）
        /// </summary>
        public DelegateCommand<CodeTypePositionEntity> CheckCodeTypeCmd
        {
            get
            {
                // Created on first access and then reused, so bindings always get the same command
                // instance.
                if (checkCodeTypeCmd == null)
                {
                    checkCodeTypeCmd = new DelegateCommand<CodeTypePositionEntity>(CheckCodeTypeCmdExecute);
                }
                return checkCodeTypeCmd;
            }
        }

        private DelegateCommand<CodeTypePositionEntity> checkCodeTypeCmd;

        public DelegateCommand<bool> CheckAllCodeTypeCmd
        {
            get
            {
                if (checkAllCodeTypeCmd == null)
                {
                    checkAllCodeTypeCmd = new DelegateCommand<bool>(CheckAllCodeTypeCmdExecute);
                }
                return checkAllCodeTypeCmd;
            }
        }

        private DelegateCommand<bool> checkAllCodeTypeCmd;

        public DelegateCommand<object> RestoreDefaultLayoutCmd
        {
            get
            {
                if (restoreDefaultLayoutCmd == null)
                {
                    restoreDefaultLayoutCmd = new DelegateCommand<object>(RestoreDefaultLayoutCmdExecute);
                }

                return restoreDefaultLayoutCmd;
            }
        }

        private DelegateCommand<object> restoreDefaultLayoutCmd;
        #endregion

        public CodeTypePositionListViewModel(IDataList view)
            : base(view)
        {
            this.view = view;
            // Going through the property setter means construction already saves the setting, sets
            // the static flag and runs RefreshData.
            this.DisplayType = DisplayTypeExtensions.GetDefaultDisplayType(this);
            InitTipsDic();
        }

        protected virtual void InitEvent()
        {
            
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="lsCapitals">资金列表</param>
        /// <param name="lsTrades">成交列表</param>
        /// <param name="lsDatas">持仓/挂单列表</param>
        public virtual void SetData(List<CapitalEntity> lsCapitals, List<TradeEntity> lsTrades, List<PositionSizeEntity> lsDatas)
        {
            
        }

        /// <summary>
        /// 加载默认持仓的品种列表数据
        /// </summary>
        protected virtual void LoadCodeTypeData()
        {

        }

        /// <summary>
        /// 账户过滤时调用
        /// </summary>
        /// <param name="tradeAccounts"></param>
        protected virtual void FilterData(List<TradeAccountEntity> tradeAccounts)
        {

        }

        /// <summary>
        /// The inited flag makes this run once. InitEvent and LoadCodeTypeData are the hooks, and
        /// setting the flag also opens ReceiveGangedMsg.
        /// </summary>
        public override void InitOnLoad()
        {
            if (inited)
            {
                return;
            }

            InitEvent();
            LoadCodeTypeData();

            inited = true;
        }

        public override void Cleanup()
        {
            base.Cleanup();
        }

        /// <summary>
        /// Ignored while a single account is chosen through SetChoseTradeAccount. The work runs on
        /// the thread pool under lockHelper, so it is serialized with RefreshData and ganged
        /// messages, but the caller returns before the rows are updated.
        /// </summary>
        public void HandleAccountFilter(List<TradeAccountEntity> tradeAccountList)
        {
            if (this.ChoseTradeAccount != null)
            {
                return;
            }
            Task.Run(() =>
            {
                lock (lockHelper)
                {
                    GetSelectedTradeAccounts(tradeAccountList, ref selectedTradeAccounts);
                    GetCodeTypePositionList(selectedTradeAccounts);
                    CheckCodeType();
                }
            });
        }

        /// <summary>
        /// A missing file or a null deserialization result leaves the static map null, so the next
        /// instance tries the load again.
        /// </summary>
        public void InitTipsDic()
        {
            if (codeTypePositionListTipsMapItem !=null)
            {
                return;
            }
            var filepath = Path.Combine(AppConfig.Instance.AppTipsXmlPath, "CodeTypePositionListTipsDic.xml");
            if (!File.Exists(filepath))
            {
                return;
            }
            codeTypePositionListTipsMapItem = Serializer.XmlDeserializerFromFile<CodeTypePositionListTipsMapItem>(filepath);
            if (codeTypePositionListTipsMapItem ==null)
            {
                return;
            }
            foreach (var tip in codeTypePositionListTipsMapItem.DiffStyleTips)
            {
                StyleNameList.Add(tip.Name);
            }
        }

        /// <summary>
        /// Picks the column tips of the style whose name equals the DisplayType name, and otherwise
        /// falls back to the Normal entry. For example, if "Common" is not among the style names,
        /// the Normal tips are used. ToDictionary throws if a style repeats a FieldName.
        /// </summary>
        public void DiffStyleTip()
        {
            var displayText = this.DisplayType.ToString();
            if (codeTypePositionListTipsMapItem ==null)
            {
                return;
            }
            if (StyleNameList==null)
            {
                return;
            }
            if (StyleNameList.Contains(displayText))
            {
                this.ChineseExplaineDic = codeTypePositionListTipsMapItem.DiffStyleTips.Where(a => a.Name == displayText).FirstOrDefault().TipItems.ToDictionary(a => a.FieldName, a => a.ColumnTip);
                return;
            }
            this.ChineseExplaineDic = codeTypePositionListTipsMapItem.DiffStyleTips.Where(a => a.Name == EDisplayType.Normal.ToString()).FirstOrDefault().TipItems.ToDictionary(a => a.FieldName, a => a.ColumnTip);
        }

        /// <summary>
        /// 根据datasourceRowIndex获取品种持仓实体
        /// </summary>
        /// <param name="dataSourceRowIndex"></param>
        public CodeTypePositionEntity GetCodeTypePositionEntity(int dataSourceRowIndex)
        {
            // Any index outside 0..Count-1 gives null, not an exception, so callers have to check
            // the result.
            if (dataSourceRowIndex >= CodeTypePositionList.Count || dataSourceRowIndex < 0)
                return null;
            return CodeTypePositionList[dataSourceRowIndex];
        }

        /// <summary>
        /// Only TradeAccount messages are handled, the same way as in HandleAccountFilter. They are
        /// skipped before InitOnLoad and while a chosen account is set.
        /// </summary>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            if (!inited)
            {
                return;
            }

            var gangedType = gangedMsg.GangedType;
            switch (gangedType)
            {
                case GangedType.TradeAccount:
                    {
                        if (this.ChoseTradeAccount != null)
                        {
                            break;
                        }
                        Task.Run(() =>
                        {
                            lock (lockHelper)
                            {
                                GetSelectedTradeAccounts(gangedMsg.ReadTradeAccountList(), ref selectedTradeAccounts);
                                GetCodeTypePositionList(selectedTradeAccounts);
                                CheckCodeType();
                            }
                        });
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// A null input leaves the previous selection as it is. Otherwise the same list instance is
        /// cleared and refilled, so the selectedTradeAccounts field keeps its reference.
        /// </summary>
        protected void GetSelectedTradeAccounts(List<TradeAccountEntity> tradeAccounts,ref List<NativeTradeAccountID> tradeAccList)
        {
            if (tradeAccounts == null)
            {
                return;
            }
            if (tradeAccList == null)
            {
                tradeAccList = new List<NativeTradeAccountID>();
            }
            else
            {
                tradeAccList.Clear();
            }

            foreach (var account in tradeAccounts)
            {
                tradeAccList.Add(account.GetTradeAccount());
            }
        }

        /// <summary>
        /// 选择的账户组合 账户组合可以是真实账户或组合账户
        /// </summary>
        /// <param name="tradeAccList"></param>
        protected virtual void GetSelectedTradeAccounts(ref List<NativeTradeAccountID> tradeAccList)
        {

        }

        /// <summary>
        /// Subclasses override this to supply rows for the given accounts. GetCodeTypePositionList
        /// iterates over the result, so an override has to return a list and not null.
        /// </summary>
        protected virtual List<CodeTypePosition> ReadCodeTypePositionList(List<NativeTradeAccountID> tradeAccIdList)
        {
            return null;
        }

        /// <summary>
        /// Serializes every rebuild of the rows, account list and checked list between the
        /// thread-pool tasks and synchronous refreshes.
        /// </summary>
        private object lockHelper = new object();

        /// <summary>
        /// 获取数据源
        /// </summary>
        /// <param name="tradeAccIdList"></param>
        protected void GetCodeTypePositionList(List<NativeTradeAccountID> tradeAccIdList)
        {
            // After cleanup no rows are read or changed.
            if (IsCleaned)
            {
                return;
            }
           
        
            var lst = ReadCodeTypePositionList(tradeAccIdList);    
            // Mark and sweep: every existing row is marked, and any row whose code type comes back
            // is updated in place and unmarked. For example, rows A and B with new data for B and
            // C: B is updated, C is added, and A is removed by the loop below.
            CodeTypePositionList.ForEach(c => c.IsNeedDelete = true);
            foreach (var posInfo in lst)
            {
                CodeTypePositionEntity entity = null;
                string codeType = posInfo.codeType;
                if (codeTypePositionDic.ContainsKey(codeType))
                {
                    entity = codeTypePositionDic[codeType];
                    entity.SetPositionSizeInfo(posInfo);
                    entity.IsNeedDelete = false;
                }
                else
                {
                    entity = new CodeTypePositionEntity(posInfo);
                    // A code type seen for the first time starts out checked.
                    entity.IsChecked = true; //默认全选中
                    codeTypePositionDic.Add(codeType, entity);
                    CodeTypePositionList.Add(entity);
                }
            }
            // Walking backwards keeps RemoveAt from shifting rows that have not been visited yet.
            // The dictionary entry is removed too, so the two collections stay in step.
            for (var i = CodeTypePositionList.Count - 1; i >= 0; i--)
            {
                var item = CodeTypePositionList[i];
                if (item.IsNeedDelete)
                {
                    codeTypePositionDic.Remove(item.CodeType);
                    CodeTypePositionList.RemoveAt(i);
                }                
            }
            SetCodeTypeDgSaveFlagAction?.Invoke(false);  //重置dg保存状态

            // The totals are worked out after the sweep, so they cover only the rows that remain.
            UpdateSummaries(CodeTypePositionList);
            //检查品种
            GetCheckedCodeTypeList(CodeTypePositionList);
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            lock (lockHelper)
            {
                GetSelectedTradeAccounts(ref selectedTradeAccounts);
                GetCodeTypePositionList(selectedTradeAccounts);
            }
                
        }

        /// <summary>
        /// 获取已选中的品种列表
        /// </summary>
        private void GetCheckedCodeTypeList(IList<CodeTypePositionEntity> codeTypePsList)
        {
            // Rebuilds the checked code types from the rows and raises the event only on a real
            // change. For example, a checked list of [A, B] against rows checked as [A, C] has the
            // same count, but Except finds C, so the event fires.
            List<string> lstTypes = new List<string>();
            foreach (var item in codeTypePsList)
            {
                if (item.IsChecked)
                {
                    lstTypes.Add(item.CodeType);
                }
            }
            lstTypes = lstTypes.Distinct().ToList(); //去重

            if (CheckedCodeTypeList.Count != lstTypes.Count())
            {
                CheckedCodeTypeList = lstTypes;
                RaiseCodeTypeChecked();
                return;
            }
            //检查差异
            if (lstTypes.Except(CheckedCodeTypeList).Count() != 0)
            {
                CheckedCodeTypeList = lstTypes;
                RaiseCodeTypeChecked();
            }
        }

        /// <summary>
        /// 选择了新的品种
        /// </summary>
        private void RaiseCodeTypeChecked()
        {
            int totalCheckedType = CheckedCodeTypeList.Count;
            // Tri-state: all rows checked gives true, none gives false, and anything in between
            // gives null. With all checked the event carries null and not the list, and an empty
            // row list also counts as all checked.
            IsCheckAllCodeType = (totalCheckedType == CodeTypePositionList.Count) ? true : ((totalCheckedType == 0) ? (bool?)false : null);
            CodeTypeChecked?.Invoke(this, new CodeTypeCheckedEventArgs() { CheckedCodeTypeList = (IsCheckAllCodeType == true) ? null : CheckedCodeTypeList });
        }

        /// <summary>
        /// 检查品种
        /// </summary>
        public void CheckCodeType()
        {
            CheckCodeType(false, null);
        }

        private void CheckCodeType(bool isCheckAll)
        {
            CheckCodeType(isCheckAll, null);
        }

        private void CheckCodeType(string checkOneType)
        {
            CheckCodeType(false, checkOneType);
        }

        /// <summary>
        /// Rebuilds CheckedCodeTypeList in place from every row's IsChecked and forces checkOneType
        /// on first. Unlike GetCheckedCodeTypeList, it always raises the event, even when nothing
        /// changed.
        /// </summary>
        private void CheckCodeType(bool isCheckAll, string checkOneType)
        {
            CheckedCodeTypeList.Clear();
            foreach (var item in CodeTypePositionList)
            {
                if (item.CodeType == checkOneType)
                {
                    item.IsChecked = true;
                }
                if (item.IsChecked)
                {
                    CheckedCodeTypeList.Add(item.CodeType);
                }
            }
         
            RaiseCodeTypeChecked();
        }

        /// <summary>
        /// 设置选中的账户
        /// </summary>
        /// <param name="choseTradeAcc"></param>
        public void SetChoseTradeAccount(NativeTradeAccountID choseTradeAcc)
        {
            // A non-null account stops account-filter and ganged updates from replacing the
            // selection. The refresh runs synchronously on the caller's thread.
            this.ChoseTradeAccount = choseTradeAcc;
            RefreshData();
        }

        #region 操作取值

        /// <summary>
        /// 统计记录
        /// </summary>
        /// <param name="summaryList"></param>
        private void UpdateSummaries(IEnumerable<CodeTypePositionEntity> summaryList)
        {
            // A null list gives a count of "0" and leaves the totals as they were.
            if (summaryList == null)
            {
                CodeTypePositionSummary.CodeType = "0";
                return;
            }

            // The totals are reset before summing, so repeated refreshes do not add up. For
            // example, two rows with NetAbsLever 1.5 and 2 give 3.5.
            CodeTypePositionSummary.CodeType = summaryList.Count().ToString();

            CodeTypePositionSummary.NetAbsLever = 0;
            CodeTypePositionSummary.TotalLever = 0;
            CodeTypePositionSummary.LeverWeight = 0;
            CodeTypePositionSummary.TodayProfit = 0;
            CodeTypePositionSummary.TodayProfitAccount = 0;
            CodeTypePositionSummary.AmassProfit = 0;
            CodeTypePositionSummary.TotalMarketValue = 0;

            foreach (var code in summaryList)
            {
                CodeTypePositionSummary.NetAbsLever += code.NetAbsLever;
                CodeTypePositionSummary.TotalLever += code.TotalLever;
                CodeTypePositionSummary.LeverWeight += code.LeverWeight;
                CodeTypePositionSummary.TodayProfit += code.TodayProfit;
                CodeTypePositionSummary.TodayProfitAccount += code.TodayProfitAccount;
                CodeTypePositionSummary.AmassProfit += code.AmassProfit;
                CodeTypePositionSummary.TotalMarketValue += code.TotalMarketValue;

            }
        }

        /// <summary>
        /// 仅选中一条品种
        /// </summary>
        /// <param name="ctPositionEntity"></param>
        public void CheckOneCodeType(CodeTypePositionEntity ctPositionEntity)
        {
            // Unchecks every other row before the event is raised, so listeners get exactly one
            // code type, unless it is the only row, which makes the state all checked and the list
            // null.
            if (ctPositionEntity == null)
            {
                return;
            }

            foreach (var item in CodeTypePositionList)
            {
                item.IsChecked = (item.CodeType == ctPositionEntity.CodeType);
            }

            CheckCodeType(ctPositionEntity.CodeType);
        }

        /// <summary>
        /// The argument is not used. The checked list is rebuilt from the IsChecked of every row.
        /// </summary>
        private void CheckCodeTypeCmdExecute(CodeTypePositionEntity ctPositionEntity)
        {
            CheckCodeType();
        }

        /// <summary>
        /// Sets every row's flag from a snapshot of the list and then raises the event with the
        /// result, which is true for check all and false with an empty list for uncheck all.
        /// </summary>
        private void CheckAllCodeTypeCmdExecute(bool isCheckAll)
        {
            foreach (var item in CodeTypePositionList.ToList())
            {
                item.IsChecked = isCheckAll;
            }
            CheckCodeType(true);
        }

        /// <summary>
        /// Does nothing when the view given to the constructor is null.
        /// </summary>
        private void RestoreDefaultLayoutCmdExecute(object obj)
        {
            if (this.view == null)
            {
                return;
            }
            view.RestoreDefaultLayout();
        }
        #endregion
    }
}
