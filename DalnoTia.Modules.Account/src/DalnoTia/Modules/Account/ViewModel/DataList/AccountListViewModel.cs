/*
 * Backs an account list grid: it holds the bound rows of trade accounts with their capital and
 * user data, and it keeps those rows in step with account and capital updates pushed in from
 * outside. Row mutations in FilterTradeAccounts, RefreshTradeAccountData and RefreshCapitalData
 * run under objLock. Checking rows, by all, by one or by filter, ends in SendGangedMsg, which
 * collects the checked entities, records them in the data center and broadcasts a TradeAccountList
 * ganged message. ReceiveGangedMsg applies such messages back to the view, but only after
 * InitOnLoad has run. UpdateSummaries totals the rows' capital fields into AccountListSummary and
 * derives lever and risk ratios from those totals.
 */
using DevExpress.Mvvm;
using DevExpress.XtraPrinting;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Rpt.Views;
using DalnoTia.Modules.Account.View.DataList;
using DalnoTia.Modules.Account.ViewModel.SubItems;
using DalnoTia.Modules.Quote.ViewModel;
using DalnoTia.Modules.Trader.Interface;
using CyvaNix.Common;
using BriviVik.Modules.Smart.Views.Account;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 账户列表ViewModel
    /// </summary>
    public class AccountListViewModel : BaseGangedViewModel
    {
        /// <summary>
        /// Set only at the end of InitOnLoad. It blocks a second initialisation, and it makes
        /// ReceiveGangedMsg ignore every message that arrives before then.
        /// </summary>
        private bool inited;

        /// <summary>
        /// The view passed to the constructor. Commands and data changes are forwarded to it; some
        /// calls guard against null with ?. and others call it directly.
        /// </summary>
        private IAccountList view;

        /// <summary>
        /// Backing fields for the commands below. Each property creates its command on first read
        /// and returns that same instance afterwards, so a binding always sees one command object.
        /// </summary>
        private DelegateCommand loginOutCmd;
        private DelegateCommand<TradeAccountInfo> showBankFWindowCmd;
        private DelegateCommand<TradeAccountInfo> showMarginRateCmd;
        private DelegateCommand<TradeAccountInfo> showPositionCmd;
        private DelegateCommand<TradeAccountInfo> showOrderListCmd;
        private DelegateCommand<TradeAccountInfo> showTradeListCmd;
        private DelegateCommand<TradeAccountInfo> showComprehensiveQueryMGCmd;
        private DelegateCommand<object> menuItemClickCmd;
        private DelegateCommand<TradeAccountInfo> modifyCommentCmd;
        private DelegateCommand checkTradeAccountCmd;
        private DelegateCommand<bool> checkAllTradeAccountCmd;
        private DelegateCommand<TradeAccountInfo> checkSingleTradeAccountCmd;
        private DelegateCommand<TradeAccountInfo> saveCommentCmd;
        private DelegateCommand<object> selectItemsCmd;
        private DelegateCommand<TradeAccountInfo> accountAnalysisCmd;

        /// <summary>
        /// 设置合约中文解释
        /// </summary>
        public Dictionary<string, string> ChineseExplaineDic { get; set; }

        /// <summary>
        /// Called by LoadTradeAccInfoData for every row to attach the user that owns the account,
        /// looked up by the account's userId. It is virtual so a derived view model can use a
        /// different lookup; a null result leaves the row's existing user in place.
        /// </summary>
        protected virtual TradeUserEntity GetTradeUserEntity(NativeTradeAccountID tradeAccountID)
        {
            return TradeUserData.GetTradeUser(tradeAccountID.userId);
        }

        /// <summary>
        /// 全选
        /// </summary>
        public virtual void CheckAllTradeAccount(bool isCheck)
        {
            // Only flips IsChecked on each bound row and sends nothing.
            // CheckAllTradeAccountCmdExecute calls SendGangedMsg afterwards so linked views learn
            // of the change.
            foreach (TradeAccountInfo taInfo in TradeAccountInfoList)
            {
                taInfo.TradeAccountEntity.IsChecked = isCheck;
            }
        }

        #region 右键Menu处理
        /// <summary>
        /// 注销
        /// </summary>
        public DelegateCommand LoginOutCmd
        {
            get
            {
                // The ?? with an assignment creates the command the first time the getter runs and
                // reuses it after that. The other command properties follow the same pattern.
                return loginOutCmd ?? (loginOutCmd = new DelegateCommand(LoginOutCmdExecute));
            }
        }

        /// <summary>
        /// 显示银期转账窗体命令
        /// </summary>
        public DelegateCommand<TradeAccountInfo> ShowBankFWindowCmd
        {
            get
            {
                return showBankFWindowCmd ?? (showBankFWindowCmd = new DelegateCommand<TradeAccountInfo>(ShowBankFWindowCmdExecute));
            }
        }

        /// <summary>
        /// 显示保证金利率窗体命令
        /// </summary>
        public DelegateCommand<TradeAccountInfo> ShowMarginRateCmd
        {
            get
            {
                return showMarginRateCmd ?? (showMarginRateCmd = new DelegateCommand<TradeAccountInfo>(ShowMarginRateExecute));
            }
        }

        /// <summary>
        /// 显示持仓列表命令
        /// </summary>
        public DelegateCommand<TradeAccountInfo> ShowPositionCmd
        {
            get
            {
                return showPositionCmd ?? (showPositionCmd = new DelegateCommand<TradeAccountInfo>(ShowPositionExecute));
            }
        }

        /// <summary>
        /// 显示委托列表命令
        /// </summary>
        public DelegateCommand<TradeAccountInfo> ShowOrderListCmd
        {
            get
            {
                return showOrderListCmd ?? (showOrderListCmd = new DelegateCommand<TradeAccountInfo>(ShowOrderListExecute));
            }
        }

        /// <summary>
        /// 显示成交列表命令
        /// </summary>
        public DelegateCommand<TradeAccountInfo> ShowTradeListCmd
        {
            get
            {
                return showTradeListCmd ?? (showTradeListCmd = new DelegateCommand<TradeAccountInfo>(ShowTradeListExecute));
            }
        }

        /// <summary>
        /// 综合查询命令
        /// </summary>
        public DelegateCommand<TradeAccountInfo> ShowComprehensiveQueryMGCmd
        {
            get
            {
                return showComprehensiveQueryMGCmd ?? (showComprehensiveQueryMGCmd = new DelegateCommand<TradeAccountInfo>(ShowComprehensiveQueryMGExecute));
            }
        }

        /// <summary>
        /// 点击菜单时间命令
        /// </summary>
        public DelegateCommand<object> MenuItemClickCmd
        {
            get
            {
                return menuItemClickCmd ?? (menuItemClickCmd = new DelegateCommand<object>(MenuItemClickExecute));
            }
        }

        /// <summary>
        /// 修改备注
        /// </summary>
        public DelegateCommand<TradeAccountInfo> ModifyCommentCmd
        {
            get
            {
                return modifyCommentCmd ?? (modifyCommentCmd = new DelegateCommand<TradeAccountInfo>(ModifyCommentCmdExecute));
            }
        }

        /// <summary>
        /// 检查账户
        /// </summary>
        public DelegateCommand CheckTradeAccountCmd
        {
            get
            {
                return checkTradeAccountCmd ?? (checkTradeAccountCmd = new DelegateCommand(CheckTradeAccountCmdExecute));
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        public DelegateCommand<bool> CheckAllTradeAccountCmd
        {
            get
            {
                return checkAllTradeAccountCmd ?? (checkAllTradeAccountCmd = new DelegateCommand<bool>(CheckAllTradeAccountCmdExecute));
            }
        }

        /// <summary>
        /// 选择当前账户
        /// </summary>
        public DelegateCommand<TradeAccountInfo> CheckSingleTradeAccountCmd
        {
            get
            {
                return checkSingleTradeAccountCmd ?? (checkSingleTradeAccountCmd = new DelegateCommand<TradeAccountInfo>(CheckSingleTradeAccountCmdExecute));
            }
        }

        /// <summary>
        /// 保存备注
        /// </summary>
        public DelegateCommand<TradeAccountInfo> SaveCommentCmd
        {
            get
            {
                return saveCommentCmd ?? (saveCommentCmd = new DelegateCommand<TradeAccountInfo>(SaveCommentCmdExecute));
            }
        }

        private readonly List<TradeAccountEntity> selectedTradeAccList = new List<TradeAccountEntity>();

        protected Dictionary<NativeInterLoginId, TradeUserEntity> tradeUserEntityDic = new Dictionary<NativeInterLoginId, TradeUserEntity>();

        /// <summary>
        /// 选择客户交易账户
        /// </summary>
        public DelegateCommand<object> SelectItemsCmd
        {
            get
            {
                return selectItemsCmd ?? (selectItemsCmd = new DelegateCommand<object>(SelectItemsCmdExecute));
            }
        }

        /// <summary>
        /// 账户分析
        /// </summary>
        public DelegateCommand<TradeAccountInfo> AccountAnalysisCmd
        {
            get
            {
                return accountAnalysisCmd ?? (accountAnalysisCmd = new DelegateCommand<TradeAccountInfo>(AccountAnalysisCmdExecute));
            }
        }
        #endregion

        #region 数据处理

        #region 属性

        /// <summary>
        /// 警告信息命令
        /// </summary>
        public DelegateCommand ShowWarningMessageCommand { get; set; }

        /// <summary>
        /// 是否用在策略运行控制
        /// </summary>
        public bool UsedOnTacticRunManager { get; set; }

        /// <summary>
        /// 是否用在历史账户内
        /// </summary>
        public bool IsHistory { get; set; }

        /// <summary>
        /// tradeAccountSummary
        /// </summary>
        public TradeAccountInfo AccountListSummary = new TradeAccountInfo()
        {
            TradeAccountEntity = new TradeAccountEntity(new NativeTradeAccountID(new NativeInterLoginId("", 0), string.Empty, string.Empty, 0, NativeMarketType.UnknowMarket)),
            TradeUserEntity = new TradeUserEntity(),
            CapitalEntity = new CapitalEntity()
        };
        /// <summary>
        /// tradeAccountSummaryList
        /// </summary>
        private List<TradeAccountInfo> tradeAccountSummaryList = new List<TradeAccountInfo>();

        /// <summary>
        /// 数据源
        /// </summary>
        public BindingList<TradeAccountInfo> TradeAccountInfoList { get; private set; } = new BindingList<TradeAccountInfo>();

        /// <summary>
        /// 筛选出来的列表
        /// </summary>
        public List<TradeAccountInfo> FiltedTradeAccountInfoList { get; private set; } = new List<TradeAccountInfo>();

        /// <summary>
        /// 数据列表的关联组员
        /// </summary>
        public void SetTradeAccountSummaryList(List<TradeAccountInfo> tradeAccountInfos)
        {
            // Set and Read both lock on the list itself, so a reader never sees the list cleared
            // but not yet refilled.
            lock (tradeAccountSummaryList)
            {
                tradeAccountSummaryList.Clear();
                tradeAccountSummaryList.AddRange(tradeAccountInfos);
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock. When the summary list has more than one entry that
        /// list is copied; with zero or one entry the whole bound list is copied instead. For
        /// example, setting a single account makes Read return every row of TradeAccountInfoList.
        /// </summary>
        public IEnumerable<TradeAccountInfo> ReadTradeAccountSummaryList()
        {
            //读取
            lock (tradeAccountSummaryList)
            {
                if (tradeAccountSummaryList.Count > 1) return tradeAccountSummaryList.ToList();

                return TradeAccountInfoList.ToList();
            }
        }

        public TBTradeCompement TradeCompement { get; set; }

        /// <summary>
        /// 货币信息
        /// </summary>
        public TBTradeRegion TradeRegion { get; set; }

        /// <summary>
        /// 历史账户所用
        /// </summary>
        public TradeAccDisplayType SelectedTradeAccDisplayType { get; set; }

        private EDisplayType displayType = EDisplayType.Normal;

        /// <summary>
        /// Writes the new value into the shared trade settings whenever it differs from what is
        /// stored there, so the last list to change its display type sets the global default. The
        /// setter only changes the setting in memory and does not save it.
        /// </summary>
        public EDisplayType DisplayType
        {
            get { return displayType; }
            set
            {
                displayType = value;
                if (displayType != SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType)
                {
                    SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType = displayType;
                }
            }
        }

        private bool isDisplayThousand;

        /// <summary>
        /// Every assignment through the property also pushes the value to the view. The constructor
        /// writes the backing field directly, so the view is not called during construction.
        /// </summary>
        public bool IsDisplayThousand
        {
            get => isDisplayThousand;
            set
            {
                isDisplayThousand = value;
                view?.ChangeDisplayThousand(isDisplayThousand);
            }
        }

        /// <summary>
        /// 获取选择的账户信息
        /// </summary>
        /// <param name="dataSourceRowIndex"></param>
        /// <returns></returns>
        public TradeAccountInfo GetTradeAccountInfo(int dataSourceRowIndex)
        {
            // Indexes the bound list directly. An index outside 0..Count-1 yields null instead of
            // throwing: with 5 rows, index 5 or -1 both return null.
            if (dataSourceRowIndex >= TradeAccountInfoList.Count || dataSourceRowIndex < 0)
            {
                return null;
            }
            return TradeAccountInfoList[dataSourceRowIndex];
        }

        #endregion

        /// <summary>
        /// Guards the changes to TradeAccountInfoList and FiltedTradeAccountInfoList made by
        /// FilterTradeAccounts, RefreshTradeAccountData and RefreshCapitalData.
        /// </summary>
        private object objLock = new object();

        public AccountListViewModel(IAccountList view)
            : base(view)
        {
            #region Init Funcs
            // Runs during construction. Going through the DisplayType property means the default
            // display type is also written into the shared settings when it differs from them.
            void Init()
            {
                DisplayType = DisplayTypeExtensions.GetDefaultDisplayType(this);
                // Assigns the field rather than the property, so ChangeDisplayThousand is not sent
                // to the view at this point.
                isDisplayThousand = SysGlobals.GlSysSettings.SysTradeSettings.DisplayThousand;
            }
            #endregion

            this.view = view;
            Init();

            // The warning command is created eagerly here, unlike the lazily created right-click
            // commands.
            ShowWarningMessageCommand = new DelegateCommand(ShowWarningMessage_Executed);
            // The tips data is static. Only the first instance that finds the XML file loads it,
            // and later instances return at once.
            InitTipsDic();
        }

        #region 导出PDF
        /// <summary>
        /// 数据源模式
        /// </summary>
        public virtual SourceMode SourceMode => SourceMode.Local;

        /// <summary>
        /// 设置报表输出的数据，本地模式下使用
        /// </summary>
        /// <param name="lsDatas"></param>
        /// <param name="sourceMode"></param>
        public virtual void SetData(List<CapitalEntity> lsDatas, SourceMode sourceMode)
        {
        }

        /// <summary>
        /// 刷新报表输出的数据，本地模式下使用
        /// </summary>
        /// <param name="newDatas"></param>
        public virtual void RefreshData(IEnumerable<CapitalEntity> newDatas)
        {
        }
        #endregion
        /// <summary>
        /// 加载初始数据
        /// </summary>
        protected virtual void LoadInitData()
        {
        }

        /// <summary>
        /// The hook, the messenger registration and the first broadcast all happen once per
        /// instance. Because inited becomes true only after SendGangedMsg, any ganged message that
        /// reaches ReceiveGangedMsg before the last line is ignored.
        /// </summary>
        public override void InitOnLoad()
        {
            if (inited) return;

            LoadInitData();

            // Registered with this instance as the recipient, so the matching Unregister in
            // Cleanup removes exactly this handler. RefreshDisplayThousand filters the incoming
            // ids itself.
            Messenger.Default.Register<string>(this, CyvaNix.Common.MessageIDs.RefreshSysSettings, RefreshDisplayThousand);
            //发送联动消息
            SendGangedMsg();
            inited = true;
        }

        /// <summary>
        /// Undoes the settings subscription made in InitOnLoad. Without it, the messenger would
        /// still have this instance registered as a recipient after cleanup.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            Messenger.Default.Unregister<string>(this, CyvaNix.Common.MessageIDs.RefreshSysSettings);
        }

        /// <summary>
        /// 处理账户过滤
        /// </summary>
        /// <param name="tradeAccountList"></param>
        public void HandleAccountFilter(List<TradeAccountEntity> tradeAccountList)
        {
            // In tactic run manager mode the view only filters the accounts it already shows.
            // Otherwise it replaces its account set with the given list.
            if (UsedOnTacticRunManager)
            {
                view?.FilterTradeAccounts(tradeAccountList);
                return;
            }

            view?.SetTradeAccounts(tradeAccountList);
        }
        /// <summary>
        /// 显示存在未完成模型单元的账户提示
        /// </summary>
        private void ShowWarningMessage_Executed()
        {
            // The result is a list of names, and an empty list means nothing to report. The names
            // are joined with commas for the dialog; for example, ["A","B"] is shown as "A,B".
            var list = ServiceLocator.Current.GetInstance<IPatternTradeService>().IsExistUnfinishModelUnit();
            if (list.Count > 0)
            {
                var sname = string.Join(",", list);
                var ctrl = new ExistCompleteModelUnitUC();
                ctrl.accountnamestr = sname;
                // Opens the control as a dialog titled "提示" at the control's own size.
                ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ctrl, new FormOptions("提示", ctrl.Size, true, null));
            }
        }

        #region 账户列表提示标签
        /// <summary>
        /// 内置的账户列表提示标签
        /// </summary>
        private static AccountListTipsMapItem accountListTipsMapItem = null;

        /// <summary>
        /// Static, like the tips item, so every instance shares one list of style names. It is
        /// filled only when the tips file is first loaded.
        /// </summary>
        private static List<string> StyleNameList { get; set; } = new List<string>();

        /// <summary>
        /// 账户列表提示标签
        /// </summary>
        public void InitTipsDic()
        {
            // Once the file has loaded, this returns at once. If the file is missing or fails to
            // deserialize, the field stays null, and every later instance tries again.
            if (accountListTipsMapItem != null) return;
            string address = Path.Combine(AppConfig.Instance.AppTipsXmlPath, "AccountListTipsDic.xml");
            if (!File.Exists(address)) return;
            accountListTipsMapItem = Serializer.XmlDeserializerFromFile<AccountListTipsMapItem>(address);
            if (accountListTipsMapItem == null) return;
            // Records each style name so DiffStyleTip can test quickly whether the current display
            // type has a style of its own.
            foreach (var item in accountListTipsMapItem.DiffStyleTips)
            {
                StyleNameList.Add(item.Name);
            }
        }

        /// <summary>
        /// 改变列表高亮方式
        /// </summary>
        public void DiffStyleTip()
        {
            // Matches styles by the enum name of the current DisplayType. A display type with no
            // style of its own gets the Futures style's tips.
            var displayText = DisplayType.ToString();
            if (accountListTipsMapItem == null) return;
            if (StyleNameList == null) return;
            if (StyleNameList.Contains(displayText))
            {
                // ToDictionary needs every FieldName to be unique within the chosen style; a
                // repeated FieldName makes it throw.
                ChineseExplaineDic = accountListTipsMapItem
           .DiffStyleTips.Where(a => a.Name == displayText).FirstOrDefault()
           .TipItems.ToDictionary(a => a.FieldName, a => a.ColumnTip);
            }
            else
            {
                ChineseExplaineDic = accountListTipsMapItem
                .DiffStyleTips.Where(a => a.Name == EDisplayType.Futures.ToString()).FirstOrDefault()
                .TipItems.ToDictionary(a => a.FieldName, a => a.ColumnTip);
            }
        }

        #endregion

        /// <summary>
        /// 选择历史账户列表筛选日期
        /// </summary>
        /// <param name="dt"></param>
        public void CheckAllHistory(DateTime dt)
        {
            // Checks exactly those rows whose capital trading day falls on the date of dt, and
            // unchecks all others. The time of day is ignored: a dt of 14:30 matches a trading day
            // of the same date at midnight.
            bool check = false;
            DateTime dtTemp = dt.Date;

            foreach (TradeAccountInfo tradeAccInfo in TradeAccountInfoList)
            {
                check = tradeAccInfo.CapitalEntity.TradingDay.Date == dtTemp;
                // Assigns only when the state differs, so rows that are already correct are left
                // untouched.
                if (check != tradeAccInfo.TradeAccountEntity.IsChecked)
                {
                    tradeAccInfo.TradeAccountEntity.IsChecked = check;
                }
            }
        }

        #region Actions

        /// <summary>
        /// 刷新综合查询数据
        /// </summary>
        public Action<List<TradeAccountInfo>, SourceMode> RefreshDetailDatasAction { get; set; }

        #endregion
        /// <summary>
        /// The messenger delivers every settings-refresh id. Only the DisplayThousand id re-reads
        /// the thousand-separator setting; any other id returns without change.
        /// </summary>
        private void RefreshDisplayThousand(string fieldCode = "")
        {
            if (!fieldCode.Equals(CyvaNix.Common.MessageIDs.SettingIds.DisplayThousand))
            {
                return;
            }
            // Assigned through the property so the view also switches its number format.
            IsDisplayThousand = SysGlobals.GlSysSettings.SysTradeSettings.DisplayThousand;
        }

        #endregion



        #region 右键Menu处理

        /// <summary>
        /// 注销
        /// </summary>
        private void LoginOutCmdExecute()
        {
            // Builds one TradeUser per selected row. The row's user entity is used when it has
            // one; otherwise a TradeUser is built from the account's userId. Rows with neither are
            // skipped.
            var tradeAccountInfos = GetSelectedTradeAccountInfos();
            List<TradeUser> tradeUserList = new List<TradeUser>();
            foreach (var item in tradeAccountInfos)
            {
                if (item.TradeUserEntity != null)
                {
                    tradeUserList.Add(item.TradeUserEntity.TradeUser);
                }
                else if (item.TradeAccountEntity != null && null != item.TradeAccountEntity.GetTradeAccount())
                {
                    tradeUserList.Add(new TradeUser() { accountIndex = item.TradeAccountEntity.GetTradeAccount().userId });
                }

            }
            // The logout call runs on a worker task, and a failure is reported through
            // ClientMessage from that task. The context menu is hidden at once, without waiting
            // for the result.
            Task.Run(() =>
            {
                var result = DataManager.Instance.TradeDataCallback.LogoutTradeUsers(tradeUserList);
                if (!result.Succcess)
                {
                    ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, result.errMsg);
                }
            });

            view?.HideContextMenu();
        }

        /// <summary>
        /// 银期转账命令执行
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        private void ShowBankFWindowCmdExecute(TradeAccountInfo tradeAccountInfo)
        {
            // A command parameter takes priority. Only when it is null is the first selected grid
            // row used, and with no selection the command does nothing. The other Show commands
            // below follow the same pattern.
            GetSelectedTradeAccountInfo(ref tradeAccountInfo);
            if (tradeAccountInfo == null) return;
            view.ShowBankFWindow(tradeAccountInfo);
        }

        /// <summary>
        /// 保证金利率命令执行
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        private void ShowMarginRateExecute(TradeAccountInfo tradeAccountInfo)
        {
            GetSelectedTradeAccountInfo(ref tradeAccountInfo);
            if (tradeAccountInfo == null) return;
            view.ShowMarginRate(tradeAccountInfo);
        }

        /// <summary>
        /// 持仓命令执行
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        private void ShowPositionExecute(TradeAccountInfo tradeAccountInfo)
        {
            GetSelectedTradeAccountInfo(ref tradeAccountInfo);
            if (tradeAccountInfo == null) return;
            view.ShowPositionList(tradeAccountInfo);
        }

        /// <summary>
        /// 委托命令执行
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        private void ShowOrderListExecute(TradeAccountInfo tradeAccountInfo)
        {
            GetSelectedTradeAccountInfo(ref tradeAccountInfo);
            if (tradeAccountInfo == null) return;
            view.ShowOrderList(tradeAccountInfo);
        }

        /// <summary>
        /// 成交命令执行
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        private void ShowTradeListExecute(TradeAccountInfo tradeAccountInfo)
        {
            GetSelectedTradeAccountInfo(ref tradeAccountInfo);
            if (tradeAccountInfo == null) return;
            view.ShowTradeList(tradeAccountInfo);
        }

        /// <summary>
        /// 综合查询命令执行
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        private void ShowComprehensiveQueryMGExecute(TradeAccountInfo tradeAccountInfo)
        {
            GetSelectedTradeAccountInfo(ref tradeAccountInfo);
            if (tradeAccountInfo == null) return;
            view.ShowComprehensiveQuery(tradeAccountInfo);
        }

        /// <summary>
        /// 点击菜单命令执行
        /// </summary>
        /// <param name="parameters"></param>
        private void MenuItemClickExecute(object parameters)
        {
            // Toggles the thousand separator whatever the parameter is, then copies the value into
            // the shared settings and saves them, so the choice persists beyond this list.
            IsDisplayThousand = !IsDisplayThousand;
            SysGlobals.GlSysSettings.SysTradeSettings.DisplayThousand = IsDisplayThousand;
            SysGlobals.SaveSysTradeSettings();
        }
        #endregion

        #region 事件处理

        /// <summary>
        /// 检查账户命令
        /// </summary>
        private void CheckTradeAccountCmdExecute()
        {
            //视图发送联动消息
            SendGangedMsg();
        }

        /// <summary>
        /// 全选命令
        /// </summary>
        /// <param name="isCheck"></param>
        private void CheckAllTradeAccountCmdExecute(bool isCheck)
        {
            // Sets every row's check state first, so the broadcast that follows carries the new
            // selection.
            CheckAllTradeAccount(isCheck);
            //视图发送联动消息
            SendGangedMsg();
        }

        /// <summary>
        /// 选择当前账户
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        private void CheckSingleTradeAccountCmdExecute(TradeAccountInfo tradeAccountInfo)
        {
            // A null parameter sends nothing.
            if (tradeAccountInfo == null)
            {
                return;
            }
            // Checks this row without unchecking any other, so the broadcast covers it together
            // with whatever was already checked.
            tradeAccountInfo.TradeAccountEntity.IsChecked = true;
            //视图发送联动消息
            SendGangedMsg();
        }

        /// <summary>
        /// 保存备注命令
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        private void SaveCommentCmdExecute(TradeAccountInfo tradeAccountInfo)
        {
            //备注不支持
        }

        /// <summary>
        /// 修改备注
        /// </summary>
        private void ModifyCommentCmdExecute(TradeAccountInfo tradeAccountInfo)
        {
            //备注不支持
        }

        private void SelectItemsCmdExecute(object selectedItems)
        {
            // This cast throws if selectedItems is not an IList. A null list returns without sending.
            var list = (System.Collections.IList)selectedItems;
            if (list == null) return;
            // Only a single selection broadcasts. Multiple or zero selections, or a single entry
            // that is not a TradeAccountInfo, send nothing.
            if (list.Count == 1) //里面有可能包含空值
            {
                var item = list[0] as TradeAccountInfo;
                if (item == null) return;
                // The single account travels as TradeAccount with GangedType.TradeAccount, unlike
                // the checked-list broadcast, which uses TradeAccounts with
                // GangedType.TradeAccountList.
                var msg = GetGangedMsg();
                msg.TradeAccount = item.TradeAccountEntity;
                msg.GangedType = GangedType.TradeAccount;
                SendGangedMsg(msg);
            }
        }

        private void AccountAnalysisCmdExecute(TradeAccountInfo tradeAccountInfo)
        {
            //账户分析取消该功能
        }
        #endregion

        #region UserControl ZoomWindow, RefreshComplete
        protected override void ZoomWindow()
        {
            // Forwards to the view with false and does nothing while no view is set.
            if (view != null) view.ZoomWindow(false);
        }

        protected override void DataGridExportCSVFileCmdExecute(object dataGridObj)
        {
            // The data grid object passed in is not used; the view exports its own grid.
            if (view != null) view.ExportToCsvFile();
        }
        #endregion

        #region 功能函数
        /// <summary>
        /// 获取选择的账户信息
        /// </summary>
        /// <returns></returns>
        private List<TradeAccountInfo> GetSelectedTradeAccountInfos()
        {
            // An empty list in place of null lets callers test Count and index without a null
            // check.
            if (view == null) return new List<TradeAccountInfo>();
            return view.GetSelectedTradeAccountInfoList();
        }

        /// <summary>
        /// ref lets the caller keep an explicit parameter and fill it only when it is null. It
        /// takes the first selected row, or null when nothing is selected.
        /// </summary>
        private void GetSelectedTradeAccountInfo(ref TradeAccountInfo seletedAccInfo)
        {
            if (seletedAccInfo != null) return;
            var selectedAccInfoList = GetSelectedTradeAccountInfos();
            seletedAccInfo = selectedAccInfoList.Count > 0 ? selectedAccInfoList[0] : null;
        }

        /// <summary>
        /// The base version returns an empty dictionary, so the TryGetValue in UpdateSummaries
        /// fails for every row and every row's balance fields are summed. A derived class maps each
        /// user to the single row whose balance fields should count for that user.
        /// </summary>
        protected virtual Dictionary<TradeUserEntity, TradeAccountInfo> ReadTradeAccountInfo(IEnumerable<TradeAccountInfo> accInfoList)
        {
            var doubleListAccInfDic = new Dictionary<TradeUserEntity, TradeAccountInfo>();

            return doubleListAccInfDic;
        }

        /// <summary>
        /// Hook called after TradeId has been set to the row count, so an override can replace that
        /// count.
        /// </summary>
        protected virtual void SetSummaryTradeId()
        {
        }

        public virtual void UpdateSummaries() { }

        /// <summary>
        /// 统计-合计
        /// </summary>
        public void UpdateSummaries(IEnumerable<TradeAccountInfo> accInfoList)
        {
            // A null list only sets the summary TradeId to "0" and leaves the capital totals at
            // their previous values.
            if (accInfoList == null)
            {
                AccountListSummary.TradeAccountEntity.TradeId = "0";
                return;
            }

            // The dictionary must be built before the loop, because needSum for each row depends
            // on it.
            var doubleListAccInfDic = ReadTradeAccountInfo(accInfoList);

            // Count includes null entries even though the loop skips them. For example, three
            // accounts give a TradeId of "3".
            AccountListSummary.TradeAccountEntity.TradeId = accInfoList.Count().ToString();

            SetSummaryTradeId();

            var summaryCapitalEntity = AccountListSummary.CapitalEntity;
            //清空
            summaryCapitalEntity.Empty();

            double amassProfit = 0;
            double totalMargin = 0;
            foreach (TradeAccountInfo accInfo in accInfoList)
            {
                if (accInfo != null && accInfo.CapitalEntity != null)
                {
                    // A row counts toward the balance totals if it has no user, if its user is not
                    // in the dictionary, or if it is the row the dictionary picks for that user.
                    // For example, with rows R1 and R2 of one user U and U mapped to R1, R1 adds
                    // its balances and R2 adds only its profits.
                    bool needSum =
                        accInfo.TradeUserEntity == null
                        || !doubleListAccInfDic.TryGetValue(accInfo.TradeUserEntity, out var dicResult)
                        || accInfo == dicResult;

                    if (needSum)
                    {
                        summaryCapitalEntity.FutureBalance += accInfo.CapitalEntity.FutureBalance;
                        summaryCapitalEntity.Balance += accInfo.CapitalEntity.Balance;
                        summaryCapitalEntity.AvailbaleTrade += accInfo.CapitalEntity.AvailbaleTrade;
                    }

                    // Profit fields are added for every row, including rows whose balance fields
                    // were skipped.
                    summaryCapitalEntity.PreCloseProfit += accInfo.CapitalEntity.PreCloseProfit;
                    summaryCapitalEntity.PositionProfit += accInfo.CapitalEntity.PositionProfit;
                    summaryCapitalEntity.TodayFloatingProfit += accInfo.CapitalEntity.TodayFloatingProfit;
                    summaryCapitalEntity.FillAmount += accInfo.CapitalEntity.FillAmount;
                    summaryCapitalEntity.CloseProfit += accInfo.CapitalEntity.CloseProfit;
                    summaryCapitalEntity.CloseProfitO += accInfo.CapitalEntity.CloseProfitO;
                    summaryCapitalEntity.TodayProfitC += accInfo.CapitalEntity.TodayProfitC;
                    summaryCapitalEntity.TodayProfitS += accInfo.CapitalEntity.TodayProfitS;
                    summaryCapitalEntity.FloatProfitC += accInfo.CapitalEntity.FloatProfitC;
                    summaryCapitalEntity.FloatProfitO += accInfo.CapitalEntity.FloatProfitO;
                    summaryCapitalEntity.FloatProfitP += accInfo.CapitalEntity.FloatProfitP;

                    if (needSum)
                    {
                        summaryCapitalEntity.NetValue += accInfo.CapitalEntity.NetValue;
                        summaryCapitalEntity.TotalMarketValue += accInfo.CapitalEntity.TotalMarketValue;
                        summaryCapitalEntity.NetMarketValue += accInfo.CapitalEntity.NetMarketValue;
                        summaryCapitalEntity.LongMarketValue += accInfo.CapitalEntity.LongMarketValue;
                        summaryCapitalEntity.ShortMarketValue += accInfo.CapitalEntity.ShortMarketValue;
                        summaryCapitalEntity.PreCloseBalance += accInfo.CapitalEntity.PreCloseBalance;
                        summaryCapitalEntity.PreBalance += accInfo.CapitalEntity.PreBalance;
                        summaryCapitalEntity.AvalbaleWithdraw += accInfo.CapitalEntity.AvalbaleWithdraw;
                        summaryCapitalEntity.Margin += accInfo.CapitalEntity.Margin;
                        summaryCapitalEntity.FrozenMargin += accInfo.CapitalEntity.FrozenMargin;
                        summaryCapitalEntity.Deposite += accInfo.CapitalEntity.Deposite;
                        summaryCapitalEntity.Withdraw += accInfo.CapitalEntity.Withdraw;
                        summaryCapitalEntity.Fee += accInfo.CapitalEntity.Fee;
                        summaryCapitalEntity.OtherFee += accInfo.CapitalEntity.OtherFee;
                        summaryCapitalEntity.CapitalBalance += accInfo.CapitalEntity.CapitalBalance;
                        summaryCapitalEntity.OTCMarketValue += accInfo.CapitalEntity.OTCMarketValue;
                        summaryCapitalEntity.CashMarketValue += accInfo.CapitalEntity.CashMarketValue;
                        summaryCapitalEntity.BuybackBalance += accInfo.CapitalEntity.BuybackBalance;

                        // Weights each row's NetLever by its Balance, so the NetLever computed
                        // below is a balance-weighted average. For example, balances 100 and 300
                        // with NetLever 2 and 1 give 200 + 300 = 500, and 500 / 400 = 1.25.
                        totalMargin += (accInfo.CapitalEntity.Balance * accInfo.CapitalEntity.NetLever);
                    }

                    // Accumulated for every row and assigned to the summary only after the loop.
                    amassProfit += accInfo.CapitalEntity.AmassProfit;
                }
            }

            // The ratios are reset to zero first, so they stay zero when the divisions below are
            // skipped.
            summaryCapitalEntity.NetLever = 0;
            summaryCapitalEntity.TotalLever = 0;
            summaryCapitalEntity.Risk = 0;
            summaryCapitalEntity.RiskStock = 0;
            summaryCapitalEntity.NetAbsLever = 0;
            summaryCapitalEntity.ProfitRatio = 0;
            summaryCapitalEntity.PosLever = 0;

            // Treats a total Balance within 1e-06 of zero as zero, which avoids dividing by zero
            // or by a tiny value.
            if (!NormalCommon.IsZero(summaryCapitalEntity.Balance, 1e-06))
            {
                summaryCapitalEntity.NetLever = totalMargin / summaryCapitalEntity.Balance;
                summaryCapitalEntity.TotalLever = summaryCapitalEntity.TotalMarketValue / summaryCapitalEntity.Balance;
                summaryCapitalEntity.Risk = summaryCapitalEntity.Margin / summaryCapitalEntity.Balance;
                summaryCapitalEntity.RiskStock = summaryCapitalEntity.TotalMarketValue / summaryCapitalEntity.Balance;
                summaryCapitalEntity.NetAbsLever = summaryCapitalEntity.NetMarketValue / summaryCapitalEntity.Balance;
            }

            // The ratio's base is the previous close balance plus deposits. For example, 1000 +
            // 200 = 1200, and a PreCloseProfit of 60 gives a ProfitRatio of 0.05.
            var preBalance = summaryCapitalEntity.PreCloseBalance + summaryCapitalEntity.Deposite;
            if (!NormalCommon.IsZero(preBalance, 1e-06))
            {
                summaryCapitalEntity.ProfitRatio = summaryCapitalEntity.PreCloseProfit / preBalance;
            }
            // Averages the two levers. When the balance was zero, both stay 0 and so PosLever is 0
            // too.
            summaryCapitalEntity.PosLever = (summaryCapitalEntity.NetLever + summaryCapitalEntity.TotalLever) / 2;
            summaryCapitalEntity.AmassProfit = amassProfit;
        }
        #endregion

        /// <summary>
        /// 发送联动消息的方法
        /// </summary>
        protected virtual void SendGangedMsg()
        {
            // The local list is built afresh on each call from the rows' IsChecked flags, in list
            // order.
            var selectedTradeAccList = new List<TradeAccountEntity>();
            foreach (var item in TradeAccountInfoList)
            {
                if (item.TradeAccountEntity.IsChecked)
                {
                    selectedTradeAccList.Add(item.TradeAccountEntity);
                }
            }

            // Records the checked set in the data center before broadcasting, so the stored state
            // matches the message.
            DataManager.Instance.DataCenter.TradeAccountData.UpdateTradeAccountChecked(selectedTradeAccList);
            var msg = GetGangedMsg();
            msg.TradeAccounts = selectedTradeAccList;
            msg.GangedType = GangedType.TradeAccountList;
            SendGangedMsg(msg);
        }

        /// <summary>
        /// Acts only on TradeAccountList messages, and only for a normal list. It does nothing
        /// before InitOnLoad, in tactic run manager mode or in history mode.
        /// </summary>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            if (!inited) return;
            if (gangedMsg.GangedType == GangedType.TradeAccountList && !UsedOnTacticRunManager && !IsHistory)
            {
                view?.SetTradeAccounts(gangedMsg.ReadTradeAccountList());
            }
        }

        #region 账户信息处理

        /// <summary>
        /// 账户筛选
        /// </summary>
        /// <param name="tradeAccounts">勾选的账户</param>
        public void FilterTradeAccounts(List<TradeAccountEntity> tradeAccounts)
        {
            //所有的账户
            List<TradeAccountInfo> allAccounts = new List<TradeAccountInfo>();
            //未勾选的账户
            List<TradeAccountInfo> uncheckedAccounts = new List<TradeAccountInfo>();
            //已选择的账户
            List<TradeAccountInfo> selectedAccounts = new List<TradeAccountInfo>();

            // Keyed by account ID; two entries with the same ID make ToDictionary throw. A null
            // list makes this line throw before the lock is taken.
            var tradeAccountDic = tradeAccounts.ToDictionary(c => c.GetTradeAccount());

            lock (objLock)
            {
                // Combines the rows hidden by an earlier filter with the rows bound now, so
                // accounts hidden by one filter can come back under the next.
                allAccounts.AddRange(FiltedTradeAccountInfoList);
                allAccounts.AddRange(TradeAccountInfoList);

                foreach (var item in allAccounts)
                {
                    var accountID = item.TradeAccountEntity.GetTradeAccount();
                    if (tradeAccountDic.ContainsKey(accountID))
                    {
                        item.TradeAccountEntity.IsChecked = true;
                        selectedAccounts.Add(item);
                    }
                    else
                    {
                        item.TradeAccountEntity.IsChecked = false;
                        uncheckedAccounts.Add(item);
                    }

                }

                // The hidden list is replaced with the unchecked rows. The checked rows, with
                // IsChecked now true, go to BindDataSource.
                FiltedTradeAccountInfoList.Clear();
                FiltedTradeAccountInfoList.AddRange(uncheckedAccounts);

                BindDataSource(selectedAccounts);
            }
        }

        /// <summary>
        /// 绑定源
        /// </summary>
        protected void BindDataSource(List<TradeAccountInfo> acctionInfoList)
        {
            // Within one call, only the first row for each userId hash code is added. For example,
            // two accounts whose userId hashes match add just the first. The set starts empty on
            // each call, so rows already in the bound list are not compared.
            var hashcode = new HashSet<int>();
            // The additions happen inside a BatchUpdate scope on the bound list, which the using
            // block disposes when the loop ends.
            using (TradeAccountInfoList.BatchUpdate(true))
            {
                foreach (var item in acctionInfoList)
                {
                    var accountID = item.TradeAccountEntity.GetTradeAccount();
                    if (hashcode.Add(accountID.userId.hashCode))
                    {
                        TradeAccountInfoList.Add(item);
                    }
                }
            }
        }


        /// <summary>
        /// 加载账户信息的交易账户信息
        /// </summary>
        /// <param name="tradeAccountInfos"></param>
        private void LoadTradeAccInfoData(IList<TradeAccountInfo> tradeAccountInfos)
        {
            // Refreshes each row's capital and user from current data. A lookup that returns null
            // keeps the value the row already had.
            for (int i = 0; i < tradeAccountInfos.Count; i++)
            {
                TradeAccountInfo tradeAccountInfo = tradeAccountInfos[i];
                var accountID = tradeAccountInfo.TradeAccountEntity.GetTradeAccount();

                SetCapitalEntity(tradeAccountInfo);

                TradeUserEntity tradeUserEntity = GetTradeUserEntity(accountID);
                if (tradeUserEntity != null)
                {
                    tradeAccountInfo.TradeUserEntity = tradeUserEntity;
                }
            }
        }

        protected void SetCapitalEntity(TradeAccountInfo tradeAccInfo)
        {
            var accountID = tradeAccInfo.TradeAccountEntity.GetTradeAccount();
            // When the data center has no capital for the account, the row keeps the CapitalEntity
            // it already had.
            CapitalEntity ce = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(accountID);
            if (ce == null)
                return;
            tradeAccInfo.CapitalEntity = ce;
        }

        /// <summary>
        /// 设置账户选中状态，账户关联默认账户选中
        /// </summary>
        /// <param name="tradeAccountEntity"></param>
        /// <param name="isCallback"></param>
        private void SetTradeAccountEntityIsChecked(TradeAccountEntity tradeAccountEntity, bool isCallback)
        {
            //如果是回调账户,添加进来的新账户默认选中
            if (isCallback)
            {
                // An account added by a callback is always checked, whatever the current ganged
                // selection is.
                tradeAccountEntity.IsChecked = true;
                return;
            }

            GangedMsg gangedMsg = GetGangedMsg();
            // With no ganged account list yet, new accounts start checked.
            if (gangedMsg.TradeAccounts == null)
            {
                tradeAccountEntity.IsChecked = true;
                return;
            }

            // An empty ganged list leaves the entity's current check state as it is.
            if (gangedMsg.TradeAccounts.Count <= 0)
            {
                return;
            }

            bool isExist = false;
            // Compares with Equals against each broadcast account; the account is checked only if
            // one of them matches.
            foreach (TradeAccountEntity item in gangedMsg.TradeAccounts)
            {
                if (item.Equals(tradeAccountEntity))
                {
                    isExist = true;
                }
            }
            tradeAccountEntity.IsChecked = isExist;
        }

        /// <summary>
        /// 根据账户数据的变化，刷新账户列表数据(ap.StockLogin调用)
        /// </summary>
        /// <param name="tradeAccountEntity"></param>
        /// <param name="isRemove"></param>
        /// <param name="isCallback"></param>
        public void RefreshTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRemove = false, bool isCallback = false)
        {
            // Matches rows by Equals on the account entity. A match is removed, or else replaced
            // with the new entity; no match adds a new row unless this is a removal. Then every
            // row's capital and user are reloaded.
            bool isExist = false;
            lock (objLock)
            {
                for (int i = 0; i < TradeAccountInfoList.Count; i++)
                {
                    TradeAccountInfo taInfo = TradeAccountInfoList[i];
                    if (taInfo != null && taInfo.TradeAccountEntity.Equals(tradeAccountEntity))
                    {
                        isExist = true;
                        if (isRemove)
                        {
                            // Breaking right after Remove keeps the loop from running on with
                            // indexes that have shifted.
                            TradeAccountInfoList.Remove(taInfo);
                            break;
                        }
                        //账户已经存在，更新账户信息
                        tradeAccountEntity.IsChecked = taInfo.TradeAccountEntity.IsChecked;
                        taInfo.TradeAccountEntity = tradeAccountEntity;
                        break;
                    }
                }

                //账户不存在
                if (!isExist && !isRemove)
                {

                    //账户列表不存在当前账户信息，添加到账户列表中
                    TradeAccountInfoList.Add(new TradeAccountInfo()
                    {
                        TradeAccountEntity = tradeAccountEntity
                    });
                    // Runs after the row is added and decides its initial check state from the
                    // callback flag and the last ganged message.
                    SetTradeAccountEntityIsChecked(tradeAccountEntity, isCallback);
                }

                // Reloads capital and user data for every row, not only the changed one, and does
                // so on removals too.
                LoadTradeAccInfoData(TradeAccountInfoList);
            }
        }

        /// <summary>
        /// 刷新客户资金数据(ap.StockLogin以及ap.CapitalCallback调用)
        /// </summary>
        /// <param name="ceList"></param>
        /// <param name="isRemove"></param>
        public void RefreshCapitalData(List<CapitalEntity> ceList, bool isRemove = false)
        {
            if (ceList == null)
                return;

            // Keyed by account ID; two capital entries with the same ID make ToDictionary throw.
            // Rows with no matching entry keep their current capital.
            Dictionary<NativeTradeAccountID, CapitalEntity> cDic =
                ceList.ToDictionary(c => c.GetTradeAccountID());

            lock (objLock)
            {
                foreach (var item in TradeAccountInfoList)
                {
                    var accountId = item.TradeAccountEntity.GetTradeAccount();
                    if (cDic.ContainsKey(accountId))
                    {
                        // On removal the row gets a fresh empty CapitalEntity rather than null, so
                        // code such as CheckAllHistory can still read the row's CapitalEntity.
                        item.CapitalEntity = isRemove ? new CapitalEntity() : cDic[accountId];
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 显示账户详情SubFormAccountDetail
        /// </summary>
        public void ShowAccountDetail()
        {
            // Only the first selected row is shown; with no selection nothing happens.
            var selectFutTradeAccs = GetSelectedTradeAccountInfos();
            if (selectFutTradeAccs.Count == 0)
            {
                return;
            }

            var selectTradeAccInfo = selectFutTradeAccs[0];
            // Stock accounts get a message box instead of the detail dialog.
            if (selectTradeAccInfo.TradeAccountEntity.IsStockAccount)
            {
                MessageBox.Show("不支持股票账户查询账户详情", "提示");
                return;
            }
            var accountDetailUc = new AccountDetailUC();
            accountDetailUc.Init(selectTradeAccInfo.CapitalEntity);
            // The dialog title carries the row's TradeId, and the form is modal, fixed-size and
            // centred on the screen.
            FormOptions fOps = new FormOptions("资金账户详情(" + selectTradeAccInfo.TradeId + ")")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = accountDetailUc.Size,
                NoResize = true,
                Owner = null
            };

            // Opens the detail dialog through the module service with the options above.
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(accountDetailUc, fOps);
        }
    }
}
