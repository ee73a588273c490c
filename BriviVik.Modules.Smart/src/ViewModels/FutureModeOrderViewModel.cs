/*
 * A WinForms view model that sets up a pattern run (a chosen CPatternItem and its tactic settings)
 * over futures contracts and trade accounts. It keeps the current contract, a futures code list,
 * the trade account list and a per-account position table, and turns the selected volume rule into
 * per-account order previews. Contract changes go through SetCPEntity and SetCodeId into
 * SetContractCode, which recalculates orders and syncs positions. Market data, position and
 * account events from DataManager reach the UI thread through control.BeginInvoke. InitOnLoad must
 * run after construction to subscribe those events and load settings, accounts and the first
 * contract, and Cleanup removes them. ModePlaceOrderCmd validates the selection and asks
 * IPatternTradeService to create one unit, one unit per contract, or one batch unit.
 */
using DevExpress.Mvvm;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Trader.Services;
using BriviVik.Modules.Interfaces;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;
using torsafen;
using torsafen.FutureBiz;
using ZenleTec.Modules.Entities.StrategyCreator;
using ClientMessage = CyvaNix.Common.ClientMessage;
using ClientUtils = CyvaNix.Common.ClientUtils;
using DalnoTia.Modules.Interfaces.Trade;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Tactic;
using System.Runtime.CompilerServices;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces.StrategyCreator;

namespace BriviVik.Modules.Smart.ViewModels
{
    public class FutureModeOrderViewModel : BaseGangedViewModel
    {
        #region 属性变量

        /// <summary>
        /// The constructor sets this to the view. BindTradeAccountsOnUI and LoadTradeAccList cast
        /// it directly to IBasePlaceOrderCommonView, so the view must implement that interface or
        /// those calls throw. Cleanup sets it to null.
        /// </summary>
        protected IPlaceOrderView placeOrderView;

        /// <summary>
        /// This is the view as a WinForms Control, or null when the view is not a control. The
        /// event handlers and ReceiveGangedMsg return early while it is null, has no handle or is
        /// disposed, because they need it for BeginInvoke.
        /// </summary>
        protected Control control;

        protected bool PlaceOrderWizardFlag;

        /// <summary>
        /// SetCodeId invokes this with the code ID it was asked to show. That ID can have an empty
        /// code even when a default display code was put in its place. Cleanup clears it.
        /// </summary>
        public System.Action<NativeCodeID> CodeIDChanged;

  
        /// <summary>
        /// ReceiveGangedMsg raises this instead of switching contract when an incoming code ID is
        /// in the other stock/futures category than IsStock. The host can then react, for example
        /// by opening another pane.
        /// </summary>
        public System.Action<NativeCodeID> CodeCategoryChanged { get; internal set; }

        private string qunantityUnitDesc = "手";
        public string QunantityUnitDesc
        {
            get { return qunantityUnitDesc; }
            set
            {
                qunantityUnitDesc = value;
                RaisePropertyChanged("QunantityUnitDesc");
            }
        }

        /// <summary>
        /// This is the smallest step for a quantity. SetCPEntity resets it to 1 for non-stock
        /// contracts. SetSelectedPlaceOrderNumIncrement takes it from
        /// NativeCodeProperty.incrementalShares when CurrentCPEntity holds a stock contract.
        /// </summary>
        public int IncrementalShares { get; set; } = 1;//最小递进量

        public int BaseShares { get; set; } = 1;//基本单位

        /// <summary>
        /// The code ID starts with a null code, so GetCodeIDs does not fall back to it until
        /// SetCodeId assigns a real contract or the default display contract.
        /// </summary>
        protected NativeCodeID currentCodeId = new NativeCodeID(null,0,0);

        /// <summary>
        /// Writing this property always sends a ganged code message, because it passes true.
        /// SetCodeId ignores a code ID equal to the current one.
        /// </summary>
        public NativeCodeID CurrentCodeId
        {
            get { return currentCodeId; }
            set
            {
                SetCodeId(value, true);
            }
        }

        /// <summary>
        /// SetContractCode replaces this on a contract change, and the market data handler replaces
        /// it on each matching tick. While it is null, the tick handler and GetPOTradeAccInfoList
        /// do nothing.
        /// </summary>
        public TickDeepLevelEntity CurrentTickEntity
        {
            get;
            set;
        }

        /// <summary>
        /// The text is worked out from CurrentTickEntity on every read. This property raises no
        /// change notification of its own.
        /// </summary>
        public string CodeInfo
        {
            get { return BriviVik.Modules.Smart.Common.PlaceOrderHelper.GetCodeIDInfo(CurrentTickEntity); }
        }


        private ContractPropertyEntity currentCPEntity;
        /// <summary>
        /// The getter never returns null. When the field is null, for example after SetCPEntity
        /// dropped a stock contract, a blank ContractPropertyEntity is created and cached.
        /// </summary>
        public ContractPropertyEntity CurrentCPEntity
        {
            get { return currentCPEntity ?? (currentCPEntity = new ContractPropertyEntity()); }
            set
            {
               SetCPEntity(value, true);
            }
        }

        /// <summary>
        /// Stock contracts are not kept, because mode runs do not set a code ID for stocks. The
        /// method then returns early when there is no usable code, or when the code already matches
        /// CurrentCodeId. Otherwise it switches the contract and resets the quantity steps to 1.
        /// Callers pass sendgangedmsg false when reacting to a ganged message, so the change is not
        /// broadcast back.
        /// </summary>
        public void SetCPEntity(ContractPropertyEntity contractProperty,bool sendgangedmsg)
        {
            // 模式运行：股票的时候不用setCodeID 行情默认为空
            if (contractProperty != null
                && contractProperty.CodeID.IsStockContract())
            {
                currentCPEntity = null;
            }
            else
            {
                currentCPEntity = contractProperty;
            }
            RaisePropertyChanged("CurrentCPEntity");
            // Raising CurrentCPEntity happens before this check, so bound controls see even a
            // dropped or unchanged contract.
            if (currentCPEntity == null
                || string.IsNullOrWhiteSpace(currentCPEntity.Code)
                || currentCPEntity.CodeID.Equals(CurrentCodeId))
            {
                return;
            }
            SetCodeId(currentCPEntity.CodeID, sendgangedmsg);
            // Futures contracts use a step of one lot here. The stock-specific values are applied
            // only in SetSelectedPlaceOrderNumIncrement.
            var minShares = 1;
            var baseShares = 1;

            IncrementalShares = minShares;
            BaseShares = baseShares;
            SelectedPlaceOrderNumIncrement = baseShares;
        }

        //更新codeid字段
        private void SetCodeId(torsafen.NativeCodeID codeID,bool sendgangedmsg)
        {
            // This guard stops the same contract from being unsubscribed and subscribed again, and
            // stops CodeIDChanged from firing twice.
            if (codeID.Equals(currentCodeId))
            {
                return;
            }
            // The futures list is updated first. The market data unsubscribe just below must run
            // while currentCodeId still holds the old contract; after the assignment the old
            // subscription could no longer be named.
            SetCodeIDs(codeID);
            //取消行情订阅
            SubscribeHelper.UnSubscribeMarketData(currentCodeId.id);

            // An empty code is replaced with SysGlobals' default display code ID, so the pane
            // still shows quotes. CodeIDChanged is still given the empty original.
            if (string.IsNullOrEmpty(codeID.code))
            {
                currentCodeId = SysGlobals.GetDefaultCodeID(false, true);//展示用的默认codeid
            }
            else
            {
                currentCodeId = codeID;
            }

           RaisePropertyChanged("CurrentCodeId");

            // This uses currentCodeId, which may be the default display contract. SetContractCode
            // returns at once when that code is empty.
            SetContractCode(currentCodeId, sendgangedmsg);

            // This subscribes to the contract actually stored, whether it is the requested one or
            // the default.
            SubscribeHelper.SubscribeMarketData(currentCodeId.id);


            IsRefresh = true;

            CodeIDChanged?.Invoke(codeID);
        }

        //列表数据源
        public BindingList<NativeCodeID> FutureCodeIDList { get; private set; } = new BindingList<NativeCodeID>();

        /// <summary>
        /// These are the goods for patterns that have a data source but no trade.
        /// ModePlaceOrderCmdExec converts each entry to a code ID and creates one unit per goods
        /// item.
        /// </summary>
        public BindingList<GoodsItem> GoodsItems { get; private set; } = new BindingList<GoodsItem>();

        /// <summary>
        /// The list follows the current futures contract only while it has 0 or 1 entries. For
        /// example, [A] becomes [B] when B is shown, but a list of [A, C] set by AddCodeIDs stays
        /// unchanged. Non-futures codes never change it. The position table is rebuilt only when
        /// the list was replaced.
        /// </summary>
        private void SetCodeIDs(NativeCodeID codeID)
        {
            bool foundflag = false;
            if (codeID.IsFutureContract())
            {
                if (FutureCodeIDList?.Count < 2)
                {
                    FutureCodeIDList.Clear();
                    FutureCodeIDList.Add(codeID);
                    foundflag = true;
                }
            }
            if (foundflag)
            {
                SetTradeAccPositionList();
            }
        }

        /// <summary>
        /// This method is virtual so subclasses can extend a contract switch. The order is: refresh
        /// the tick, broadcast if asked, recompute the order preview, copy held positions into the
        /// rows, then reapply position-based quantities.
        /// </summary>
        protected virtual void SetContractCode(NativeCodeID codeId,bool sendgangedmsg)
        {
            if (String.IsNullOrEmpty(codeId.code))
                return;
            //更新tickdeeplevelEntity 
            CurrentTickEntity = codeId.GetTickDeepLevelEntity();
            //发送联动消息
            if (sendgangedmsg)
                base.SendCodeId(codeId);

            // The order preview is rebuilt before the positions are copied. The later quantity
            // reset in CheckResetTradeAccPostionList therefore reads the new rule results.
            GetPoTradeAccInfoCmdExeucte();

            //同步拥有持仓量的账户
            TradeHelper.SetTradeAccPosition(TradeAccPostionList, positionSizeList);
            CheckResetTradeAccPostionList();

            IsRefresh = true;
        }

        /// <summary>
        /// Market data handler that runs on the data thread. It checks the control before queuing
        /// work. CurrentTickEntity is checked again inside the queued action, because the contract
        /// may have changed or been cleared between the two points.
        /// </summary>
        protected void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            if (CurrentTickEntity == null || control == null || !control.IsHandleCreated || control.IsDisposed)
            {
                return;
            }


            control.BeginInvoke(new Action(() =>
            {
                if (CurrentTickEntity == null)
                {
                    return;
                }

                // Only ticks for the current contract are kept. When a batch holds several
                // matching ticks, the first one wins.
                var tickEntitys = e.TickEntitys.Where(it => it.CodeID.Equals(CurrentTickEntity.CodeID));

                if (tickEntitys.Count() <= 0)
                {
                    return;
                }

                CurrentTickEntity = tickEntitys.FirstOrDefault();

                IsRefresh = true;
            }));
        }

        //持仓变化时刷新持仓数量
        private void PsData_PositionSizeDataChanged(object sender, PositionSizeDataArgs e)
        {
            // Position-change handler. It queues the merge onto the UI thread, so positionSizeList
            // and the rows are changed only there.
            if (control == null || !control.IsHandleCreated || control.IsDisposed)
            {
                return;
            }

            control.BeginInvoke(new Action(() =>
            {
                // The changed entities are merged into the cached list, and the flag marks
                // removals. The getter of positionSizeList may first swap in a newer list from the
                // data center.
                TradeHelper.RefreshPositionData(positionSizeList, e.ChangedPSEList, e.Action == DataCollectionChangedAction.Remove);
                TradeHelper.SetTradeAccPosition(TradeAccPostionList, positionSizeList);
            }));
        }
        /// <summary>
        /// Each read asks PsData for the list, passing cachePositionSizeVersion by ref. A non-null
        /// result replaces the cache; a null result returns the list cached before. The setter only
        /// replaces the cache.
        /// </summary>
        protected List<PositionSizeEntity> positionSizeList
        {
            get
            {
                List<PositionSizeEntity> newlist = DataManager.Instance.DataCenter.PsData.GetPositionList(ref cachePositionSizeVersion);
                if (newlist != null)
                {
                    cachePositionSizeList = newlist;
                }
                return cachePositionSizeList;
            }
            set
            {
                cachePositionSizeList = value;
            }
        }
        /// <summary>
        /// The version starts at -1, before any list has been read, and GetPositionList updates it
        /// through the ref argument.
        /// </summary>
        private int cachePositionSizeVersion = -1;

        //ini代过来的持仓信息 未刷行情时 不刷POTradeAccInfoList
        public List<PositionSizeEntity> InitPositionSizeList { get; set; }

        //ini代过来的持仓信息 数值
        public List<PmVolumnData> InitVolumnList { get; set; }
        /// <summary>
        /// A non-empty list switches the rule to UserDefVolume before the list is stored. The
        /// RefreshVolume run by that setter therefore still sees the previous InitVolumnList. A
        /// null or empty list only replaces the stored value.
        /// </summary>
        public void SetInitVolumnList(List<PmVolumnData> volumes)
        {
            if(!volumes.IsNullOrEmpty())
            {
                SelectedPlaceOrderRuleType = ETraderVolumeRule.UserDefVolume;   //定手
            }
            InitVolumnList = volumes;
        }

        protected List<PositionSizeEntity> cachePositionSizeList;

        private List<TradeAccountEntity> InitTradeAccountList;

        LoginedTradeAccountVersionInfo CurrentLoginedTradeAccountVersion = new LoginedTradeAccountVersionInfo();
        PlaceOrderPositionVersionInfo 
            CurrentPlaceOrderPositionVersion = new PlaceOrderPositionVersionInfo();

        private IPlaceOrderAccountService placeOrderAccountService = ServiceLocator.Current.GetInstance<IPlaceOrderAccountService>();


        /// <summary>
        /// This flag is set to true after contract, tick and contract-data changes. Nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool IsRefresh
        {
            get; set;
        }
        /// <summary>
        /// ReceiveGangedMsg compares incoming code IDs against this value. A category mismatch
        /// raises CodeCategoryChanged instead of switching the contract.
        /// </summary>
        public bool IsStock
        {
            get; private set;
        }
        

        /// <summary>
        /// While this is true, ganged CodeID messages may change the contract. When it is false
        /// they are ignored.
        /// </summary>
        private bool unlockContractProperty = true;

        /// <summary>
        /// When this is true, OnModelSuccess opens the user pattern monitor after a successful run.
        /// </summary>
        public bool IsShowSuccessGoto
        {
            get;
            set;
        } = true;
        #endregion

        #region 交易账户
        //交易账户
        protected BindingList<TradeAccountEntity> tradeAccList = new BindingList<TradeAccountEntity>();
        /// <summary>
        /// Replacing the list raises TradeAccList, but it does not rebind the view.
        /// UpdateTradeAccountData rebinds the view itself after it assigns a sorted copy.
        /// </summary>
        public BindingList<TradeAccountEntity> TradeAccList
        {
            get { return tradeAccList; }
            set
            {
                tradeAccList = value;
                RaisePropertyChanged("TradeAccList");
            }
        }

        //选择的交易账户
        public BindingList<NativeTradeAccountID> SelectedTradeAccounts { get { return selectedTradeAccounts; } }
        /// <summary>
        /// SetSelectedTradeAccount rebuilds this from the view's rows that are both checked and
        /// enabled. Order calculation and validation read only this list.
        /// </summary>
        private BindingList<NativeTradeAccountID> selectedTradeAccounts = new BindingList<NativeTradeAccountID>();

        /// <summary>
        /// Permissions are reset before binding, so the view shows current enabled states. The
        /// selection is then read back from the view, which also rebuilds the position table.
        /// </summary>
        public void BindTradeAccounts()
        {
            ResetOrderPanePermission();
            if (view != null)
            {
                var placeOrderCommonView = view as IBasePlaceOrderCommonView;
                if (placeOrderCommonView != null)
                {
                    placeOrderCommonView.BindTradeAccounts(TradeAccList);
                }
            }
            SetSelectedTradeAccount();
        }
      

        /// <summary>
        /// A null sequence is ignored. Otherwise each entity is reduced to its NativeTradeAccountID
        /// and passed to the overload below.
        /// </summary>
        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (tradeAccounts == null)
            {
                return;
            }
            SetTradeAccounts(tradeAccounts.Select(it => it.GetTradeAccount()));
        }

        /// <summary>
        /// Every account in TradeAccList is checked exactly when its ID appears in tradeAccIDs. For
        /// example, with accounts A, B, C and IDs {B}, only B ends up checked. It returns false
        /// without changing anything when the IDs are null or no accounts are loaded.
        /// </summary>
        public bool SetTradeAccounts(IEnumerable<NativeTradeAccountID> tradeAccIDs)
        {
            if (tradeAccIDs == null || TradeAccList.Count == 0)
            {
                return false;
            }
            foreach (var tradeAcc in TradeAccList)
            {
                var result = false;
                foreach (var tradeAccID in tradeAccIDs)
                {
                    if (tradeAccID.Equals(tradeAcc.GetTradeAccount()))
                    {
                        result = true;
                        break;
                    }
                }
                tradeAcc.IsChecked = result;
            }

            BindTradeAccounts();
            return true;
        }

        /// <summary>
        /// Permissions are applied account by account before the list is bound through
        /// placeOrderView, so disabled accounts reach the view already unchecked.
        /// </summary>
        private void BindTradeAccountsOnUI()
        {
            foreach (var tradeAcc in TradeAccList)
            {
                SetTradeAccPermission(tradeAcc);
            }
            ((IBasePlaceOrderCommonView)placeOrderView).BindTradeAccounts(TradeAccList);
        }


        /// <summary>
        /// 设置交易账户权限
        /// </summary>
        /// <param name="tradeAcc"></param>
        protected virtual void SetTradeAccPermission(TradeAccountEntity tradeAcc)
        {
            // The privilege required depends on the selected pattern; see GetNativePrivilegeType.
            NativePrivilegeType privilegeType = GetNativePrivilegeType();
            tradeAcc.IsEnabled = TradeHelper.GetTradeAccPermissionStatus(tradeAcc, privilegeType);

            // A disabled account is unchecked so it cannot remain in SelectedTradeAccounts.
            if (!tradeAcc.IsEnabled)
            {
                tradeAcc.IsChecked = false;
            }
        }

        /// <summary>
        /// No special privilege (Unknown) is needed when there is no pattern, the pattern has no
        /// authorization condition, or it carries super authorization. Otherwise accounts must
        /// allow PTA_MODELORDER.
        /// </summary>
        protected virtual NativePrivilegeType GetNativePrivilegeType()
        {
            if (SelectPattern==null || !SelectPattern.IsAuthCondition || SelectPattern.IsSuperAuth())
            {
                return NativePrivilegeType.Unknown;
            }
            return NativePrivilegeType.PTA_MODELORDER;
        }

        //根据复选框的情况更新选择的交易账户
        protected virtual void SetSelectedTradeAccount()
        {
            // The selection comes from the view's list, not from TradeAccList directly, and the
            // view can be absent. After the summary text is set, the position table is rebuilt for
            // the new selection.
            int count = 0;
            string tradeID = string.Empty;
            SelectedTradeAccounts.Clear();
            if (view != null)
            {
                var placeOrderCommonView = view as IBasePlaceOrderCommonView;
                if (placeOrderCommonView != null)
                {
                    var list = placeOrderCommonView.GetSelectedTradeAccount(TradeAccList);
                    if (list != null)
                    {
                        foreach (var tradeAcc in list)
                        {
                            if (tradeAcc.IsChecked && tradeAcc.IsEnabled)
                            {
                                SelectedTradeAccounts.Add(tradeAcc.GetTradeAccount());
                                tradeID = tradeAcc.TradeId;
                                count++;
                            }
                        }
                    }
                }
            }
            // With no accounts selected, this shows a prompt. With three selected, it shows the
            // multi-account text with "(3)". With exactly one, it shows that account's TradeId,
            // the only case where tradeID is meaningful.
            SelectedTradeInfo = count == 0 ? "请选取账户" : (count > 1 ? string.Format("多账户 ({0})", count) : string.Format("账户：{0}", tradeID));
            SetTradeAccPositionList();

        }

        /// <summary>
        /// The setter raises no PropertyChanged. It asks the view to refresh its display text
        /// instead.
        /// </summary>
        private string selectedTradeInfo;
        public string SelectedTradeInfo
        {
            get { return selectedTradeInfo; }
            set
            {
                selectedTradeInfo = value;
                if (view != null)
                {
                    var placeOrderCommonView = view as IBasePlaceOrderCommonView;
                    if (placeOrderCommonView != null)
                    {
                        placeOrderCommonView.UpdateDisplayText();
                    }
                }
            }
        }

        private DelegateCommand checkTradeAccountCmd;

        /// <summary>
        /// 选择交易账户
        /// </summary>
        public DelegateCommand CheckTradeAccountCmd
        {
            get { return checkTradeAccountCmd ?? (checkTradeAccountCmd = new DelegateCommand(CheckTradeAccountCmdExecute)); }
        }

        /// <summary>
        /// This is virtual so subclasses can add work when an account checkbox changes. By default
        /// it recomputes the selection.
        /// </summary>
        protected virtual void CheckTradeAccountCmdExecute()
        {
            SetSelectedTradeAccount();
        }

        /// <summary>
        /// The constructor calls this before placeOrderView and control are assigned. Anything it
        /// calls must therefore not depend on those two fields.
        /// </summary>
        protected virtual void SetPlaceOrderPane()
        {
            ResetEnablePlaceOrderRuleSetting();
            ResetOrderPanePermission();
            SetSelectedTradeAccount();
        }

        /// <summary>
        /// Enabled states are set from the privilege the current pattern needs. The helper works on
        /// a copy of the list, but the entities themselves are shared.
        /// </summary>
        protected virtual void ResetOrderPanePermission()
        {
            NativePrivilegeType privilegeType = GetNativePrivilegeType();
            TradeHelper.CheckTradeAccList(TradeAccList.ToList(), privilegeType);
        }

        #endregion

        #region 下单数量控制
        //选择下单数量固定类型计算方式（定手 定值 等）
        private bool enablePlaceOrderRuleSetting;
        /// <summary>
        /// Turning this off also forces UsePlaceOrderRuleSetting off. Each setter then triggers its
        /// own GetPoTradeAccInfo recomputation.
        /// </summary>
        public bool EnablePlaceOrderRuleSetting
        {
            get { return enablePlaceOrderRuleSetting; }
            set
            {
                enablePlaceOrderRuleSetting = value;
                RaisePropertyChanged("EnablePlaceOrderRuleSetting");
                if (!enablePlaceOrderRuleSetting)
                {
                    UsePlaceOrderRuleSetting = false;
                }
                SetEnablePlaceOrderRuleSetting(enablePlaceOrderRuleSetting);
            }
        }

        private bool usePlaceOrderRuleSetting;
        /// <summary>
        /// The stored value counts only while the selected pattern trades. With a non-trading
        /// pattern it reads false even if it was set to true, which is why SelectedPatternTrade
        /// also raises this property.
        /// </summary>
        public bool UsePlaceOrderRuleSetting
        {
            get
            {
                return SelectedPatternTrade && usePlaceOrderRuleSetting;
            }
            set
            {
                usePlaceOrderRuleSetting = value;
                RaisePropertyChanged("UsePlaceOrderRuleSetting");
                SetUsePlaceOrderRuleSetting(usePlaceOrderRuleSetting);
            }
        }

        /// <summary>
        /// This virtual hook runs on every EnablePlaceOrderRuleSetting write, and by default
        /// recomputes the order preview and row quantities.
        /// </summary>
        protected virtual void SetEnablePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {
            GetPoTradeAccInfo();
        }

        protected virtual void ResetEnablePlaceOrderRuleSetting()
        {
            // Per-account rule settings apply only to the UserDefVolume, FixedAmount and
            // UserPosRatio rules.
            EnablePlaceOrderRuleSetting = SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume
                || SelectedPlaceOrderRuleType == ETraderVolumeRule.FixedAmount
                || SelectedPlaceOrderRuleType == ETraderVolumeRule.UserPosRatio;
            EnablePlaceOrderRuleSetting = EnablePlaceOrderRuleSetting;
        }        

        /// <summary>
        /// This virtual hook runs on every UsePlaceOrderRuleSetting write. It recomputes so that
        /// rows pick up or drop the per-account multiples.
        /// </summary>
        protected virtual void SetUsePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {
            GetPoTradeAccInfo();
        }

        //自定义倍数
        private DelegateCommand showAccountTradeSettingsCmd;
        public DelegateCommand ShowAccountTradeSettingsCmd
        {
            get { return showAccountTradeSettingsCmd ?? (showAccountTradeSettingsCmd = new DelegateCommand(ShowAccountTradeSettingsCmdExecute)); }
        }

        

        /// <summary>
        /// The view shows the per-account multiple settings. The position table is then rebuilt so
        /// the rows use the new multiples.
        /// </summary>
        private void ShowAccountTradeSettingsCmdExecute()
        {
            IBasePlaceOrderCommonView placeOrderCommonView = view as IBasePlaceOrderCommonView;
            if (placeOrderCommonView != null)
            {
                placeOrderCommonView.ShowAccountUserDefMultiple();
            }
            SetTradeAccPositionList();
        }

        /// <summary>
        /// Writing the same value is ignored, so no notification is raised.
        /// </summary>
        public bool UnlockContractProperty
        {
            get { return unlockContractProperty; }
            set
            {
                if (value == unlockContractProperty)
                {
                    return;
                }
                unlockContractProperty = value;
                RaisePropertyChanged("UnlockContractProperty");
            }
        }

        private object placeOrderRuleTypes;
        /// <summary>
        /// The list is built once on first read, pairing each rule's display text with its
        /// ETraderVolumeRule. Later reads return the same instance.
        /// </summary>
        public object PlaceOrderRuleTypes
        {
            get
            {
                if (placeOrderRuleTypes == null)
                {
                    placeOrderRuleTypes = PlaceOrderRuleTypeList.GetValues()
                                                                .Select(value => new KeyValuePair<string, ETraderVolumeRule>(CommonHelper.GetPlaceOrderRuleTypeToStr(value, false, false), value))
                                                                .ToList();
                }
                return placeOrderRuleTypes;
            }
        }

        /// <summary>
        /// This mirrors SelectedPlaceOrderRuleType and SelectedPlaceOrderRuleValue. Validation and
        /// order calculation read it, and it starts as UserDefVolume with value 1.
        /// </summary>
        protected PlaceOrderRule currentPlaceOrderRule = new PlaceOrderRule { type = ETraderVolumeRule.UserDefVolume, value = 1 };

        protected DalnoTia.Modules.Trader.Common.OrderRuleValueConverter orderRuleValueConverter = new DalnoTia.Modules.Trader.Common.OrderRuleValueConverter();

        /// <summary>
        /// This holds the rule type in force before the last change. ChangePlaceOrderRuleValue
        /// passes it to the converter so the value can be carried over from the old rule to the new
        /// one.
        /// </summary>
        protected ETraderVolumeRule LastSelectedPlaceOrderRuleType;

        private ETraderVolumeRule selectedPlaceOrderRuleType = ETraderVolumeRule.Unknown;
        /// <summary>
        /// The rule object's type is updated even when the value is unchanged. On a real change,
        /// the previous type is kept and the position-based flag is cleared. The value is then
        /// converted, and RefreshVolume may set a position-based quantity again.
        /// </summary>
        public ETraderVolumeRule SelectedPlaceOrderRuleType
        {
            get { return selectedPlaceOrderRuleType; }
            set
            {
                currentPlaceOrderRule.type = value;

                if (value == selectedPlaceOrderRuleType)
                {
                    return;
                }

                LastSelectedPlaceOrderRuleType = selectedPlaceOrderRuleType;
                selectedPlaceOrderRuleType = value;
                RaisePropertyChanged("SelectedPlaceOrderRuleType");
                CalWithPositionFlag = ECalWithPositionFlag.None;
                SetSelectedPlaceOrderRuleType(selectedPlaceOrderRuleType);
                RefreshVolume();
            }
        }

        public virtual string Unit
        {
            get { return CommonHelper.GetStockOrderRuleTypeToUnit(SelectedPlaceOrderRuleType, CurrentCodeId); }
        }

        private double selectedplaceOrderRuleValue = 1;
        /// <summary>
        /// NaN or infinity is stored as 0. A user edit clears CalWithPositionFlag, but writes made
        /// inside RefreshVolume keep the flag it just chose, because RefreshVolume sets
        /// CalWithPositionFlagChanging while it writes.
        /// </summary>
        public double SelectedPlaceOrderRuleValue
        {
            get { return selectedplaceOrderRuleValue; }
            set
            {
                selectedplaceOrderRuleValue = Double.IsNaN(value) || Double.IsInfinity(value) ? 0 : value;
                RaisePropertyChanged();
                if (!CalWithPositionFlagChanging)
                {
                    CalWithPositionFlag = ECalWithPositionFlag.None;
                }
                SetSelectedPlaceOrderRuleValue(selectedplaceOrderRuleValue);
            }
        }

        public int SelectedPlaceOrderRuleDigit
        {
            get { return selectedPlaceOrderRuleDigit; }
            set
            {
                selectedPlaceOrderRuleDigit = value;
                RaisePropertyChanged("SelectedPlaceOrderRuleDigit");
            }
        }

       
        private decimal selectedPlaceOrderNumIncrement = 1M;
        public decimal SelectedPlaceOrderNumIncrement
        {
            get { return selectedPlaceOrderNumIncrement; }
            set
            {
                selectedPlaceOrderNumIncrement = value;
                RaisePropertyChanged("SelectedPlaceOrderNumIncrement");
            }
        }

        private int selectedPlaceOrderRuleDigit;


        /// <summary>
        /// This virtual hook copies the value into currentPlaceOrderRule, then recomputes the
        /// preview and row quantities.
        /// </summary>
        protected virtual void SetSelectedPlaceOrderRuleValue(double selectedplaceOrderRuleValue)
        {
            currentPlaceOrderRule.value = selectedplaceOrderRuleValue; 
            GetPoTradeAccInfo();
        }

        /// <summary>
        /// The value is converted first, while LastSelectedPlaceOrderRuleType still describes the
        /// old rule. After that come the enabling of rule settings, the display digits and the spin
        /// step.
        /// </summary>
        protected virtual void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
        {
            ChangePlaceOrderRuleValue(CurrentTickEntity);
            ResetEnablePlaceOrderRuleSetting();
            SelectedPlaceOrderRuleDigit = PlaceOrderRuleTypeList.Digit(selectedPlaceOrderRuleType);
            SetSelectedPlaceOrderNumIncrement();
        }

        /// <summary>
        /// The spin step depends on the rule. Volume rules step by the base lot, for example 100
        /// for a stock whose baseShares is 100, and 1 otherwise. Lever and ratio rules step by
        /// 0.01, and all other rules by 1. IncrementalShares and BaseShares are reset to 1 unless
        /// CurrentCPEntity holds a stock contract.
        /// </summary>
        protected void SetSelectedPlaceOrderNumIncrement()
        {
            int minShares = 1;
            int baseShares = 1;

            if (CurrentCPEntity != null && CurrentCPEntity.CodeID.IsStockContract())
            {
                minShares = CurrentCPEntity.NativeCodeProperty.incrementalShares;
                baseShares = CurrentCPEntity.NativeCodeProperty.baseShares;
            }

            IncrementalShares = minShares;
            BaseShares = baseShares;

            if (PlaceOrderRuleTypeList.IsVolume(SelectedPlaceOrderRuleType))
            {
                SelectedPlaceOrderNumIncrement = baseShares;
            }
            else if (PlaceOrderRuleTypeList.IsLeverOrRadio(SelectedPlaceOrderRuleType))
            {
                SelectedPlaceOrderNumIncrement = 0.01M;
            }
            else
            {
                SelectedPlaceOrderNumIncrement = 1;
            }
            
        }

         

        private bool isMinOne;
        /// <summary>
        /// The value is stored in the global trade settings, which are saved only when it differs,
        /// and the preview is recalculated. The flag is passed to order calculation and to the lot
        /// rounding in CheckResetTradeAccPostionList.
        /// </summary>
        public bool IsMinOne
        {
            get { return isMinOne; }
            set
            {
                isMinOne = value;
                RaisePropertyChanged("IsMinOne");
                SaveGlobalIsMinOne(isMinOne);
                GetPoTradeAccInfo();
            }
        }

        #endregion

        #region 委托持仓检查数量

        /// <summary>
        /// The general checks run first, and their result is kept. For a trade-enabled pattern with
        /// single data, a zero AvailableCloseVolume or UserDefVolume quantity is also rejected
        /// unless IsMinOne is set. Each failing check shows its own message.
        /// </summary>
        protected virtual bool ValidatePlaceOrder()
        {
            bool result = InternalValidatePlaceOrder();
            if (SelectPattern != null && SelectPattern.EnableTrade)
            {
                if (!IsMinOne && currentPlaceOrderRule.type == ETraderVolumeRule.AvailableCloseVolume && currentPlaceOrderRule.value <= 0
                    && SelectPattern.DataType == NativeRuleDataType.ERuleDT_SINGLE)
                {
                    result = false;
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("{0}", "下单数量不能为0手"));
                }
                if (!IsMinOne && currentPlaceOrderRule.type == ETraderVolumeRule.UserDefVolume
                    && SelectPattern.DataType == NativeRuleDataType.ERuleDT_SINGLE && SelectedPlaceOrderRuleValue <= 0)
                {
                    result = false;
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("{0}", "下单数量不能为0手"));
                }
            }
            return result;
        }

        /// <summary>
        /// A pattern that does not trade always passes. A null pattern goes through all the checks.
        /// The checks are, in order: at least one trade account loaded, at least one selected, and
        /// a non-zero AvailableCloseVolume value.
        /// </summary>
        protected bool InternalValidatePlaceOrder()
        {
            if (SelectPattern != null && !SelectPattern.EnableTrade)
            {
                return true;
            }
            if (!ValidateTradeAccLogin())
            {
                return false;
            }
            if (SelectedTradeAccounts.Count <= 0)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("{0}", "请先选取交易账户"));
                return false;
            }
            if (currentPlaceOrderRule.type == ETraderVolumeRule.AvailableCloseVolume && ClientUtils.EqualsZero(currentPlaceOrderRule.value))
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("{0}", "下单数量不能为0手"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// An empty TradeAccList is treated as not logged in. The trade login view is opened and
        /// validation fails.
        /// </summary>
        public bool ValidateTradeAccLogin()
        {
            if (TradeAccList.Count <= 0)
            {
                ServiceLocator.Current.GetInstance<IModuleService>().ShowTradeLogin();
                return false;
            }
            return true;
        }

        #endregion

        #region 持仓数量

        /// <summary>
        /// Each row's multiple is reloaded from the trade account configuration before the preview
        /// is recomputed.
        /// </summary>
        private void LoadMultiple()
        {
            foreach (var positionEntity in TradeAccPostionList)
            {
                positionEntity.MultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(positionEntity.TradeAcc);
            }
        }

        /// <summary>
        /// PlaceOrderAccountHelper receives this field by ref. If it assigns a new list, the setter
        /// is bypassed and no TradeAccPostionList notification is raised.
        /// </summary>
        protected BindingList<TradeAccPositionEntity> tradeAccPostionList;
        public BindingList<TradeAccPositionEntity> TradeAccPostionList
        {
            get { return tradeAccPostionList ?? (tradeAccPostionList = new BindingList<TradeAccPositionEntity>()); }
            set
            {
                tradeAccPostionList = value;
                RaisePropertyChanged("TradeAccPostionList");
            }
        }

        /// <summary>
        /// Sets the same check state on every row.
        /// </summary>
        internal virtual void CheckAllTradeAccOrder(bool isCheckedAll)
        {
            foreach (var positionEntity in TradeAccPostionList)
            {
                positionEntity.IsChecked = isCheckedAll;
            }
        }

        /// <summary>
        /// Leaves exactly the rows equal to the given entity checked, under the entity's Equals,
        /// and unchecks all others.
        /// </summary>
        internal virtual void CheckOneTradeAccOrder(TradeAccPositionEntity tradeAccPosition)
        {
            foreach (var positionEntity in TradeAccPostionList)
            {
                positionEntity.IsChecked = positionEntity.Equals(tradeAccPosition);
            }
        }

        #endregion





        #region 交易规则匹配
        /// <summary>
        /// This value is passed to every unit created by a mode run.
        /// </summary>
        private bool enableTradeRule;
        public bool EnableTradeRule
        {
            get { return enableTradeRule; }
            set
            {
                enableTradeRule = value;
                RaisePropertyChanged("EnableTradeRule");
            }
        }
        #endregion

        #region 模式运行
        //模式参数列表
        public ObservableCollection<CTacticsParameter> PatternParams
        {
            get;
            set;
        }= new ObservableCollection<CTacticsParameter>();


        private DelegateCommand modePlaceOrderCmd;
        public DelegateCommand ModePlaceOrderCmd
        {
            get { return modePlaceOrderCmd ?? (modePlaceOrderCmd = new DelegateCommand(ModePlaceOrderCmdExec)); }
        }

        /// <summary>
        /// A run needs a selected pattern, passing validation, and non-empty tactic settings. The
        /// settings are then copied with any invalid formulas collected, goods or checked rows are
        /// required when the pattern has a data source, and trading or high-frequency patterns need
        /// the user's confirmation. Only then does the run branch into a single unit, per-contract
        /// units or a batch unit.
        /// </summary>
        private void ModePlaceOrderCmdExec()
        {
            if (SelectPattern == null)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "请选择模式！");
                return;
            }

            if (!ValidatePlaceOrder())
            {
                return;
            }

            List<CTacticSetting> PatternTacticSettings = this.PatternTacticSettings;
            if (PatternTacticSettings == null || PatternTacticSettings.Count < 1)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "模式已失效，请选择其他模式或到模式生成器重新生成！");
                return;
            }

            StrategyKeyCollection list = new StrategyKeyCollection();
            // The tactic settings are replaced with fresh copies for the units. The helper adds
            // the key of every invalid or uncompiled formula to list, and a non-empty list stops
            // the run with those keys in the message.
            PatternTacticSettings = CKChartCopyHelper.Instance.GetNewTacticSettings(PatternTacticSettings, list, true);
            if(list.Count>0)
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, $"含有无效或未编译公式[{list}]，请选择其他模式或到模式生成器重新生成！");
                return;
            }

            if (SelectPattern.EnableDataSource)
            {
                //单合约
                if (SelectPattern.EnableTrade)
                {
                    // A trading pattern with a data source needs at least one checked row that has
                    // a contract code.
                    if (TradeAccPostionList.FindIndex(it => it.IsChecked && !string.IsNullOrWhiteSpace(it.CodeId.code)) < 0)
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "请选择商品！");
                        return;
                    }
                }
                else if (GoodsItems.Count == 0)   //多合约
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "请选择商品！");
                    return;
                }
            }

            // Trading and high-frequency patterns need confirmation in the auto-trade warning
            // view. Cancelling stops the run before any unit is created.
            if ((SelectPattern.EnableTrade || SelectPattern.EnableHighFreq)
                && !ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("模式确认", null))
            {
                return;
            }

            if (!SelectPattern.EnableDataSource)//无数据源则只创建一个单元
            {
                ModePlaceOrderCmdExecByNoGoods(PatternTacticSettings, SelectPattern.EnableTrade);
                return;
            }

            #region 多合约
            if (SelectPattern.EnableTrade)
            {
                // Distinct gives one entry per contract even when several checked accounts hold
                // the same contract. Their orders are grouped by code later.
                var codeIDs = TradeAccPostionList.Where(it => it.IsChecked)
                                 .Select(it => it.CodeId)
                                 .Distinct();
                if(codeIDs.Count()==0||codeIDs.Any(it=>string.IsNullOrWhiteSpace(it.code)))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "请选择商品！");
                    return;
                }
                ModePlaceOrderCmdExec(PatternTacticSettings, codeIDs, SelectPattern.EnableTrade);
                return;
            }
            // Without trading, the goods list supplies the contracts, and no account orders carry
            // a trade account.
            ModePlaceOrderCmdExec(PatternTacticSettings, GoodsItems.Select(c=>c.CodeID.ConvertToCodeID()), SelectPattern.EnableTrade);
            #endregion
        }

        /// <summary>
        /// 指定一个或者多个交易账户，无数据源，且只有一个交易单元
        /// </summary>
        private void ModePlaceOrderCmdExecByNoGoods(List<CTacticSetting> lsTactic, bool haveTradeAccount)
        {
            // One PlaceOrder is made per distinct selected account, with no order detail. With
            // UserDefVolume, the rule value is truncated to a whole lot, so 3.7 becomes 3; with
            // any other rule the quantity is 1.
            List<PlaceOrder> lst = new List<PlaceOrder>();
            if (haveTradeAccount)//带交易账户
            {
                Dictionary<NativeTradeAccountID, bool> tradeAccs = new Dictionary<NativeTradeAccountID, bool>();
                foreach (var tradeAcc in SelectedTradeAccounts)
                {
                    if (!tradeAccs.ContainsKey(tradeAcc))
                    {
                        tradeAccs.Add(tradeAcc, true);
                        lst.Add(new PlaceOrder
                        {
                            tradeAcc = tradeAcc,
                            detail = null,
                            quantity = SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume ? (long)SelectedPlaceOrderRuleValue : 1
                        });
                    }
                }
            }

            //创建数据范围：单交易品种
            SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);
            // The single unit gets no data range and an empty goods name. CreatePatternUnit
            // reports its error as a string and counts created units through the ref argument.
            var errMsg = string.Empty;
            int count = 0;

            errMsg =ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(new CreateUnitParams
                {
                    PatternItem = SelectPattern,
                    PatternSet = SelectPatternItem.PatternSet,
                    DataRange = null,
                    GoodsName = string.Empty,
                    Tactics = lsTactic,
                    AccountOrders = lst,
                    EnableTradeRule = EnableTradeRule,
                    IgnoreHistory = IsIgnoreHistory,
                    PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                    PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                }, ref count);

            // An error is shown but does not return. Units already counted are still saved below.
            if (!string.IsNullOrEmpty(errMsg))
            {
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, errMsg);
            }

            if (count > 0)
            {
                // Saving runs on a background task that is not awaited. The form closes only when
                // no error was reported.
                new Task(() => {
                    ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                }).Start();

                if (string.IsNullOrEmpty(errMsg))
                {
                    OnModelSuccess(SelectPattern, lsTactic);
                }
            }
        }

        /// <summary>
        /// The hosting form is closed only while the control is still alive. The finally block
        /// opens the pattern monitor even when the form is already gone or closing throws.
        /// </summary>
        private void OnModelSuccess(CPatternItem item, List<CTacticSetting> lsTactic)
        {
            try
            {
                if (control == null || !control.IsHandleCreated || control.IsDisposed)
                {
                    return;
                }
                this.control.FindForm().Close();
            }
            finally
            {
                if (IsShowSuccessGoto)
                {
                    ServiceLocator.Current.GetInstance<IModuleService>().ShowUserPatternMonitor();
                }
            }
        }


        /// <summary>
        /// 指定一个或者多个交易账户，且1:1的数据源与交易单元
        /// </summary>
        /// <param name="lsTactic"></param>
        /// <param name="codeIDs"></param>
        private void ModePlaceOrderCmdExec(List<CTacticSetting> lsTactic, IEnumerable<NativeCodeID> codeIDs, bool haveTradeAccount)
        {
            //校验代码与交易账户
            if (codeIDs.Count() == 0 || codeIDs.Any(it => string.IsNullOrWhiteSpace(it.code)))
            {
                // codeIDs can be a deferred LINQ query, as passed from ModePlaceOrderCmdExec, so
                // each Count, Any and foreach here enumerates it again.
                ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "请选择商品！");
                return;
            }

            //模式数据源的数据是叠加方式，不能配置手数类的参数
            if (haveTradeAccount && SelectPattern.DataType == NativeRuleDataType.ERuleDT_BATCH)
            {
                // A batch data source stacks all goods into one data set. A trading batch pattern
                // is therefore refused when any tactic parameter is a default volume or price
                // parameter.
                if(lsTactic.Exists(c=>c.Parameters.Exists(d => CPatternItem.IsDefaultVolumeParam(d.DataType, d.Name, ETraderVolumeRule.UserDefVolume))))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "模式数据源为叠加方式，不能含有手数类的参数！");
                    return;
                }
                if (lsTactic.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultPriceParam(d.DataType, d.Name))))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "模式数据源为叠加方式，不能含有价格类的参数！");
                    return;
                }
            }

            // When trading, one order is made per checked row that has a code, using that row's
            // account and quantity. Otherwise one account-less order with quantity 1 is made per
            // code.
            List<PlaceOrder> allOrders = new List<PlaceOrder>();
            if (haveTradeAccount)
            {
                foreach (TradeAccPositionEntity tradeAccPostionEntity in TradeAccPostionList)
                {
                    if (tradeAccPostionEntity.IsChecked && !string.IsNullOrWhiteSpace(tradeAccPostionEntity.CodeId.code))
                    {
                        allOrders.Add(new PlaceOrder
                        {
                            tradeAcc = tradeAccPostionEntity.TradeAcc,
                            detail = new PlaceOrderData { codeId = tradeAccPostionEntity.CodeId },
                            quantity = tradeAccPostionEntity.Quantity
                        });
                    }
                }
            }
            else
            {
                foreach(NativeCodeID codeID in codeIDs)
                {
                    if (!string.IsNullOrWhiteSpace(codeID.code))
                    {
                        allOrders.Add(new PlaceOrder
                        {
                            tradeAcc = null,
                            detail = new PlaceOrderData { codeId = codeID },
                            quantity = 1
                        });
                    }
                }
            }
            // Nothing is left to run, so the method returns without creating a data range or a
            // unit.
            if(allOrders.Count == 0)
            {
                return;
            }

            //创建数据范围：多交易品种
            SelectPatternItem.PatternSet.DataRangeSetting.SampleSettingToDataRange(true);
            var errMsg = string.Empty;

            // A batch pattern creates one unit for all orders, using the shared data range. An
            // error stops the run before OnModelSuccess, and this branch does not start the
            // background config save.
            if (SelectPattern.DataType == NativeRuleDataType.ERuleDT_BATCH)//叠加数据集
            {
                errMsg=ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnitWithBatchGoods(
                    new CreateUnitParams
                    {
                        PatternItem = SelectPattern,
                        PatternSet = SelectPatternItem.PatternSet,
                        DataRange = SelectPatternItem.PatternSet.DataRangeSetting,
                        Tactics = lsTactic,
                        AccountOrders = allOrders,
                        EnableTradeRule = EnableTradeRule,
                        IgnoreHistory = IsIgnoreHistory,
                        PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                        PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                    });

                if (!string.IsNullOrEmpty(errMsg))
                {
                    ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, errMsg);
                    return;
                }
                OnModelSuccess(SelectPattern, lsTactic);
                return;
            }
            // Otherwise each contract gets its own unit. Contracts whose contract property cannot
            // be loaded are skipped. count adds up across contracts through the ref argument, and
            // the first error ends the loop.
            int count = 0;
            List<PlaceOrder> alltrades = null;
            foreach (NativeCodeID codeID in codeIDs)
            {
                ContractPropertyEntity entity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeID.id, true, false);
                if (entity != null && !string.IsNullOrWhiteSpace(entity.CodeID.code))//未获得合约属性，则跳过
                {
                    // Only the orders for this contract go into its unit. For example, accounts A
                    // and B on contract X both land in X's unit.
                    alltrades = allOrders.Where(it => it.detail.codeId.Equals(codeID)).ToList();
                    // A copy of the pattern's data range is made so that setting this contract's
                    // GoodsKey does not change the shared setting used for the next contract.
                    DataRangeSetting dataRangeSetting = new DataRangeSetting(SelectPatternItem.PatternSet.DataRangeSetting);
                    dataRangeSetting.DataRange.GoodsKey = new ZenleTec.Services.Model.GoodsProperty.GoodsKey(entity.CodeID);
                    errMsg = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreatePatternUnit(new CreateUnitParams
                    {
                        PatternItem = SelectPattern,
                        PatternSet = SelectPatternItem.PatternSet,
                        DataRange = dataRangeSetting,
                        GoodsName = entity.StrSymbolName,
                        Tactics = lsTactic,
                        AccountOrders = alltrades,
                        EnableTradeRule = EnableTradeRule,
                        IgnoreHistory = IsIgnoreHistory,
                        PlaceOrderRuleType = SelectedPlaceOrderRuleType,
                        PlaceOrderRuleValue = SelectedPlaceOrderRuleValue
                    }, ref count);
                    if (!string.IsNullOrEmpty(errMsg))
                    {
                        ClientMessage.ShowMessage("模式运行", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, errMsg);
                        break;
                    }
                }
            }
            // Units created before an error are still saved. The success step runs only if the
            // last call reported no error.
            if (count > 0)
            {
                new Task(() => {
                    ServiceLocator.Current.GetInstance<IPatternTradeService>().SaveAllUnitConfigs();
                }).Start();

                if (string.IsNullOrEmpty(errMsg))
                {
                    OnModelSuccess(SelectPattern, lsTactic);
                }
            }
        }

        private bool selectedPatternDataSource = true;
        public bool SelectedPatternDataSource
        {
            get { return selectedPatternDataSource; }
            set
            {
                selectedPatternDataSource = value;
                RaisePropertyChanged("SelectedPatternDataSource");
            }
        }

        private bool selectedPatternTrade = true;
        /// <summary>
        /// UsePlaceOrderRuleSetting depends on this value, so its change is raised here as well.
        /// </summary>
        public bool SelectedPatternTrade
        {
            get { return selectedPatternTrade; }
            set
            {
                selectedPatternTrade = value;
                RaisePropertyChanged("SelectedPatternTrade");
                RaisePropertyChanged("UsePlaceOrderRuleSetting");
            }
        }
        private bool isShowAllPatternParam = false;
        /// <summary>
        /// Switching the flag rebuilds PatternParams, either with every parameter or only the
        /// required ones.
        /// </summary>
        public bool IsShowAllPatternParam
        {
            get { return isShowAllPatternParam; }
            set
            {
                isShowAllPatternParam = value;
                RaisePropertyChanged("IsShowAllPatternParam");
                RefreshPatternParams();
            }
        }

        private CPatternItem selectPattern;
        /// <summary>
        /// The privilege type is computed before and after the change, so the tooltip action learns
        /// whether account permissions need refreshing. A null pattern restores the default flags
        /// and clears the item. Otherwise the position table is rebuilt, and the creator item is
        /// looked up unless InitPattern is supplying it.
        /// </summary>
        public CPatternItem SelectPattern
        {
            get { return selectPattern; }
            set
            {
                var oldPrivilegeType = GetNativePrivilegeType();
                selectPattern = value;
                RaisePropertyChanged("SelectPatternDesc");
                var newPrivilegeType = GetNativePrivilegeType();
                SetPatternToolTipAction?.Invoke(value?.StrategyDesc, oldPrivilegeType != newPrivilegeType);
                if (value == null)
                {
                    SelectedPatternTrade = true;
                    SelectedPatternDataSource = true;
                    SelectPatternItem = null;
                    return;
                }
                SelectedPatternTrade = value.EnableTrade;
                SelectedPatternDataSource = value.EnableDataSource;
                SetTradeAccPositionList();//模式变化 展示持仓信息

                if (!m_bIniting)
                {
                    SelectPatternItem = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetStrategyItem(value, value.StrategyName, value.Author);
                }
            }
        }
        /// <summary>
        /// InitPattern sets this to true while it assigns the pattern and item it was given. The
        /// setters then skip their own lookups and refresh steps.
        /// </summary>
        private bool m_bIniting = false;
        
        public string SelectPatternDesc
        {
            get { return selectPattern?.StrategyName; }
        }

        private CPatternCreatorItem selectPatternItem;
        /// <summary>
        /// Outside InitPattern, a new item reloads the tactic settings, which can show dialogs
        /// through GetPatternTacticSettings. The parameter list, batch rule and volume are then
        /// refreshed. The max-trade-count notifications are raised in every case.
        /// </summary>
        public CPatternCreatorItem SelectPatternItem
        {
            get { return selectPatternItem; }
            set
            {
                selectPatternItem = value;

                if (!m_bIniting)
                {
                    PatternParams.Clear();

                    PatternTacticSettings = (value == null) ? null : GetPatternTacticSettings();

                    RefreshPatternParams();

                    RefreshBatchSelectRuleType();

                    RefreshVolume();
                }

                RaiseMaxTradeTimesChanged();
                RaisePropertyChanged("IsMaxTradeTimesVisible");
            }
        }

        /// <summary>
        /// The host receives the pattern's StrategyDesc, which is null when no pattern is selected,
        /// and whether the required privilege type changed.
        /// </summary>
        public Action<string, bool> SetPatternToolTipAction
        {
            get;set;
        }

        //止盈止损 强制设置最大成交次数
        public bool IsMaxTradeTimesVisible
        {
            // The field is shown only when the pattern set requires a maximum trade count.
            get { return SelectPatternItem != null && SelectPatternItem.PatternSet.MaxTradeCountIsMust; }
        }

        public int MaxTradeTimes
        {
            // Reads give -1 when no item is selected. Writes go straight into the pattern set, are
            // ignored without an item, and raise no notification.
            get { return SelectPatternItem != null ? SelectPatternItem.PatternSet.MaxTradeCount : -1; }
            set
            {
                if (SelectPatternItem != null)
                {
                    SelectPatternItem.PatternSet.MaxTradeCount = value;
                }
            }
        }

        public void RaiseMaxTradeTimesChanged()
        {
            RaisePropertyChanged("MaxTradeTimes");
        }

        /// <summary>
        /// Parameters are collected from every tactic. Unless all are shown, only required (IsMust)
        /// parameters are kept. Default hidden or volume parameters are always left out, since the
        /// volume comes from the order rule instead.
        /// </summary>
        private void RefreshPatternParams()
        {
            PatternParams.Clear();
            List<CTacticSetting> PatternTacticSettings = this.PatternTacticSettings;
            if (PatternTacticSettings == null)
            {
                return;
            }

            bool isShowAll = isShowAllPatternParam;
            foreach(CTacticSetting item in PatternTacticSettings)
            {
                foreach(var param in item.Parameters)
                {
                    if(!isShowAll)
                    {
                        if (!param.IsMust)
                        {
                            continue;
                        }
                    }

                    if(CPatternItem.IsDefaultHideOrVolumeParam(param, ETraderVolumeRule.UserDefVolume))
                    {
                        continue;
                    }

                    PatternParams.Add(param);
                }
            }
        }

        public List<CTacticSetting> PatternTacticSettings
        {
            get;set;
        }


        /// <summary>
        /// This is the callback from the pattern creator. A recreated pattern with the same
        /// StrategyName replaces the selection, and the setter then reloads its item and settings.
        /// </summary>
        private void OnPatternReCreated(CPatternItem item)
        {
            if (SelectPattern != null)
            {
                if (String.Compare(item.StrategyName, SelectPattern.StrategyName) == 0)
                {
                    SelectPattern = item;
                }
            }
        }

        /// <summary>
        /// It returns null when there is no item or the service reports an error. An out-of-date
        /// tactic that cannot be overridden only shows a notice. Otherwise the user is asked
        /// whether to open the pattern creator, with OnPatternReCreated as the callback.
        /// </summary>
        public List<CTacticSetting> GetPatternTacticSettings()
        {
            if (SelectPatternItem == null)
            {
                return null;
            }
            List<CTacticSetting> lsTactic;
            bool isTacticOutOfDate, isCanOverrideTactic;
            var errMsg = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetValidTacticSettings(SelectPatternItem, out lsTactic,out isTacticOutOfDate, out isCanOverrideTactic);
            if (!string.IsNullOrEmpty(errMsg))
            {
                if (isTacticOutOfDate && !isCanOverrideTactic)
                {
                    MessageBox.Show(errMsg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return null;
                }
                else if (MessageBox.Show($"{errMsg}，确定跳转到模式生成器重新生成？", "跳转确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternCreator(SelectPattern.StrategyName, SelectPattern.Author, true,OnPatternReCreated);
                }
                return null;
            }
            return lsTactic;
        }
        #endregion

        #region 下单结果列表
        /// <summary>
        /// 按选择的交易账户计算下单
        /// </summary>
        protected List<PlaceOrder> MultiOrderCal(PlaceOrderEntity poe)
        {
           // The order is split across every selected account, using the converted rule, the
           // per-account multiple flag and the minimum-one-lot flag.
           return TradeHelper.MultiOrderCal(SelectedTradeAccounts.ToList(), poe.PO.detail, 
               TransPlaceOrderRule(currentPlaceOrderRule), 
               UsePlaceOrderRuleSetting, 
               IsMinOne);
        }

        /// <summary>
        /// A new rule is returned, so currentPlaceOrderRule is never changed. UserDefRatio is
        /// entered as a percentage and becomes a fraction, so 50 becomes 0.5. Other rule types keep
        /// their value.
        /// </summary>
        protected PlaceOrderRule TransPlaceOrderRule(PlaceOrderRule placeOrderRule)
        {
            PlaceOrderRule newRule = new PlaceOrderRule { type = placeOrderRule.type };
            if (placeOrderRule.type == ETraderVolumeRule.UserDefRatio)
            {
                newRule.value = placeOrderRule.value / 100d;
            }
            else
            {
                newRule.value = placeOrderRule.value;
            }
            return newRule;
        }

        /// <summary>
        /// 模式运行，根据持仓列表计算出下单动作
        /// </summary>
        /// <returns>以数组返回</returns>
        private List<PlaceOrder> CalcModePlaceOrder()
        {
            // The preview list is cleared without a change notification. For each contract a
            // limit-price speculative order template is split per account. Each resulting order is
            // wrapped with a new client flag, its display price text, and a trigger offset from
            // the open or cover settings.
            RspPlaceOrderList.Clear();

            List<PlaceOrder> lstorderall = new List<PlaceOrder>();
            foreach (torsafen.NativeCodeID codeID in GetCodeIDs())
            {
                PlaceOrderEntity poe = new PlaceOrderEntity();
                poe.PO.detail.orderPriceType = torsafen.FutureBiz.OrderPriceType.OT_LIMIT;
                // The template offset is 0. The offset shown in the preview is set later, per
                // order, from the global trigger offsets.
                poe.PO.detail.offset = 0;
                poe.PO.detail.aimType = torsafen.FutureBiz.AimType.Speculate;
                poe.CodeId = codeID;
                poe.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                poe.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);
                poe.PO.detail.orderSource = "模式运行";
           
                var lstorderacc = MultiOrderCal(poe);
                
                lstorderall.AddRange(lstorderacc);
            }
            foreach (var order in lstorderall)
            {
                // Each previewed order gets its own GUID as its client order flag.
                order.clientOrderFlag = Guid.NewGuid().ToString();

                var newpoe = new PlaceOrderEntity(order);
                newpoe.ShowPlacePrice = "对手价";
                //开 平
                if (newpoe.PsType.IsOpen())
                {
                    newpoe.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerOffset;
                }
                else
                {
                    newpoe.Offset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.CoverTiggerOffset;
                }

                newpoe.SetPlaceOrderRule(TransPlaceOrderRule(currentPlaceOrderRule));
                newpoe.PO.detail.insertTime = ClientUtils.DateTimeToLongDate(DateTime.Now);

                RspPlaceOrderList.Add(newpoe);
            }

            return lstorderall;
        }

        private List<PlaceOrderEntity> rspPlaceOrderList;
        /// <summary>
        /// 模式计算下单动作响应列表,带priceTick与tradeAcc
        /// </summary>
        public List<PlaceOrderEntity> RspPlaceOrderList
        {
            // The list is created lazily. CalcModePlaceOrder clears and refills it in place, so
            // listeners see no replacement.
            get { return rspPlaceOrderList ?? (rspPlaceOrderList = new List<PlaceOrderEntity>()); }
            set
            {
                rspPlaceOrderList = value;
                RaisePropertyChanged("RspPlaceOrderList");
            }
        }
        #endregion

        #region  交易账户列表
        private ObservableCollection<POTradeAccInfo> poTradeAccInfoList;
        public ObservableCollection<POTradeAccInfo> POTradeAccInfoList
        {
            get { return poTradeAccInfoList ?? (poTradeAccInfoList = new ObservableCollection<POTradeAccInfo>()); }
            set
            {
                poTradeAccInfoList = value;
                RaisePropertyChanged("POTradeAccInfoList");
            }
        }

        #endregion

        #region 预计下单账户信息

        /// <summary>
        /// The value is also written to the global setting, and it is passed to every unit as
        /// IgnoreHistory.
        /// </summary>
        private bool isIgnoreHistory;
        public bool IsIgnoreHistory
        {
            get { return isIgnoreHistory; }
            set
            {
                isIgnoreHistory = value;
                RaisePropertyChanged("IsIgnoreHistory");
                SysGlobals.SetIsIgnoreHistorySetting(isIgnoreHistory);
            }
        }

        #endregion

        #region 快捷键

        #endregion

        #region 模式运行的交易账户持仓列表
        /// <summary>
        /// 根据持仓列表实时变化
        /// </summary>
        private void GetPOTradeAccInfoList()
        {
            // This needs a current tick, whose contract property prices every previewed order.
            // Orders without a TradeId are skipped. Market value is quantity × price × contract
            // unit × big point value, for example 2 × 3000 × 10 × 1 = 60000. With a margin rate of
            // 0.1 the margin is 6000, and on a 100000 balance the lever is 0.6 and the risk 0.06.
            if(CurrentTickEntity==null)
            {
                return;
            }

            POTradeAccInfoList.Clear();
            foreach (PlaceOrderEntity po in RspPlaceOrderList)
            {
                if (!String.IsNullOrEmpty(po.TradeId))
                {
                    POTradeAccInfo info = new POTradeAccInfo(po.PO.tradeAcc);
                    info.Direct = po.Direct;
                    info.PsType = po.PsType;
                    info.MultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(po.PO.tradeAcc);
                    SetQtyPOTradeAccInfo(ref info, po);

                    ContractPropertyEntity cont = CurrentTickEntity.GetContractProperty();
                    double balance = TradeHelper.GetBenchmarkBalance(po.PO.tradeAcc);
                    double price = TradeHelper.GetBenchmarkPrice(cont);

                    info.MarketValue = po.Quantity * price * cont.NContractUnit * cont.FBigPointValue;
                    info.Margin = info.MarketValue * cont.FMarginRate;

                    CapitalEntity cap = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(po.PO.tradeAcc);
                    if (cap != null)
                    {
                        // balance is a double, so a zero benchmark balance gives infinity or NaN
                        // here rather than an exception.
                        info.Lever = info.MarketValue / balance;
                        info.Risk = info.Margin / balance;
                        // Cover and CoverToday orders lower the projected margin and market value,
                        // and other orders raise them. For example, a capital margin of 20000 with
                        // a cover margin of 6000 projects 14000.
                        info.MarginTo = cap.Margin + info.Margin * ((info.PsType == torsafen.FutureBiz.PositionType.Cover || info.PsType == torsafen.FutureBiz.PositionType.CoverToday)
                                                                               ? -1
                                                                               : 1);
                        info.MarketValueTo = cap.TotalMarketValue + info.MarketValue * ((info.PsType == torsafen.FutureBiz.PositionType.Cover || info.PsType == torsafen.FutureBiz.PositionType.CoverToday)
                                                                               ? -1
                                                                               : 1);
                        info.LeverTo = info.MarketValueTo / balance;
                        info.RiskTo = (info.MarginTo + cap.FrozenMargin) / balance;

                    }

                    POTradeAccInfoList.Add(info);
                }
            }
            RaisePropertyChanged("POTradeAccInfoList");
        }

        /// <summary>
        /// Opening buys add to the long side and opening sells to the short side. Closing buys
        /// reduce shorts and closing sells reduce longs, so close quantities go to the opposite
        /// side.
        /// </summary>
        private void SetQtyPOTradeAccInfo(ref POTradeAccInfo poInfo, PlaceOrderEntity po)
        {
            if (poInfo.PsType.IsOpen())
            {
                if (poInfo.Direct.IsBuy())
                {
                    poInfo.QuantityBull = po.Quantity;
                }
                else
                {
                    poInfo.QuantityBear = po.Quantity;
                }
            }
            else
            {
                if (poInfo.Direct.IsBuy())
                {
                    poInfo.QuantityBear = po.Quantity;
                }
                else
                {
                    poInfo.QuantityBull = po.Quantity;
                }
            }


            // Closes subtract from the held position and opens add to it. For example, 5 longs
            // held with a closing sell of 3 projects 2 longs. A close of 8 would give -3, which is
            // clamped to 0 below.
            int sign = poInfo.PsType.IsClose() ? -1 : 1;

            PositionSizeEntity psEntity = DataManager.Instance.DataCenter.PsData.GetPositionSize(po.PO.tradeAcc, po.CodeId);
            if (psEntity != null)
            {
                poInfo.ToQuantityBull = psEntity.GetPositionSizeInfo().Long.total + poInfo.QuantityBull * sign;
                poInfo.ToQuantityBear = psEntity.GetPositionSizeInfo().Short.total + poInfo.QuantityBear * sign;
            }
            else
            {
                poInfo.ToQuantityBull = poInfo.QuantityBull * sign;
                poInfo.ToQuantityBear = poInfo.QuantityBear * sign;
            }

            poInfo.ToQuantityBull = poInfo.ToQuantityBull < 0 ? 0 : poInfo.ToQuantityBull;
            poInfo.ToQuantityBear = poInfo.ToQuantityBear < 0 ? 0 : poInfo.ToQuantityBear;
        }
        #endregion

        #region
        /// <summary>
        /// The settings file is saved only when the value actually changes.
        /// </summary>
        private void SaveGlobalIsMinOne(bool isMinOne)
        {
            if (SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne == isMinOne)
            {
                return;
            }
            SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne = isMinOne;
            SysGlobals.SaveSysTradeSettings();
        }

        /// <summary>
        /// The orders are computed first, because the account summary reads RspPlaceOrderList.
        /// </summary>
        private void GetPoTradeAccInfoCmdExeucte()
        {
            //计算下单手数
            CalcModePlaceOrder();
            //汇总报单信息
            GetPOTradeAccInfoList();
        }

        /// <summary>
        /// The full refresh runs in this order: reload the multiples, recompute the preview and
        /// summary, copy preview quantities into the rows, then let init volumes or position-based
        /// flags override those quantities.
        /// </summary>
        public void GetPoTradeAccInfo()
        {
            LoadMultiple();
            GetPoTradeAccInfoCmdExeucte();
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
        }
        #endregion

        #region 根据条件重新设置下单规则计算方式和值
        /// <summary>
        /// RefreshVolume sets this to true while it writes SelectedPlaceOrderRuleValue, so that
        /// setter keeps the CalWithPositionFlag just chosen.
        /// </summary>
        public bool CalWithPositionFlagChanging
        {
            get;
            set;
        }

        /// <summary>
        /// The converter takes the first selected account (the default ID when none is selected),
        /// the contract, the previous rule type and the current value, and converts the value to
        /// the new rule type. Writing the result back goes through the setter and recomputes the
        /// preview.
        /// </summary>
        private void ChangePlaceOrderRuleValue(TickDeepLevelEntity tickEntity)
        {
            NativeTradeAccountID tradeAccID = SelectedTradeAccounts.FirstOrDefault();

            orderRuleValueConverter.Init(tradeAccID, CurrentCPEntity, LastSelectedPlaceOrderRuleType, SelectedPlaceOrderRuleValue, UsePlaceOrderRuleSetting);
            orderRuleValueConverter.SelectedPlaceOrderRuleType = SelectedPlaceOrderRuleType;
            orderRuleValueConverter.ChangePlaceOrderRuleValue();
            SelectedPlaceOrderRuleValue = orderRuleValueConverter.SelectedPlaceOrderRuleValue;
        }

        /// <summary>
        /// This applies only to UserDefVolume with loaded tactic settings; otherwise the flag is
        /// cleared. The first matching side parameter chooses the source: Sell uses long
        /// availability, BuyToCover short availability, and Unlock the smaller of the two. The
        /// value comes from the first row, is at least 1, and is taken only when no init volumes
        /// were passed. For example, 0 available gives 1.
        /// </summary>
        public virtual void RefreshVolume()
        {
            if (SelectedPlaceOrderRuleType != ETraderVolumeRule.UserDefVolume || PatternTacticSettings == null)
            {
                CalWithPositionFlag = ECalWithPositionFlag.None;
                return;
            }
            CalWithPositionFlagChanging = true;
            bool calVolumeOnce = false;
            //获取模式参数
            if (PatternTacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name, false) 
            && CPatternItem.GetOrderSideFromValue(d.Value)==NativeOrderChangeMode.PC_Sell)))    
            {
                CalWithPositionFlag = ECalWithPositionFlag.Long;
                if (TradeAccPostionList.Count > 0 && InitVolumnList==null)
                {
                    SelectedPlaceOrderRuleValue = Math.Max(1, TradeAccPostionList[0].LongAvailablePosition);
                    calVolumeOnce = true;
                }
            }
            else if (PatternTacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name, false)
           && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.PC_BuyToCover)))
            {
                CalWithPositionFlag = ECalWithPositionFlag.Short;
                if (TradeAccPostionList.Count > 0 && InitVolumnList == null)
                {
                    SelectedPlaceOrderRuleValue = Math.Max(1, TradeAccPostionList[0].ShortAvailablePosition);
                    calVolumeOnce = true;
                }
            }
            else if (PatternTacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name, false)
           && CPatternItem.GetOrderSideFromValue(d.Value) == NativeOrderChangeMode.Unlock)))
            {
                CalWithPositionFlag = ECalWithPositionFlag.Min;
                if (TradeAccPostionList.Count > 0 && InitVolumnList == null)
                {
                    SelectedPlaceOrderRuleValue = Math.Max(1, Math.Min(TradeAccPostionList[0].LongAvailablePosition, TradeAccPostionList[0].ShortAvailablePosition));
                    calVolumeOnce = true;
                }
            }
            else
            {
                CalWithPositionFlag = ECalWithPositionFlag.None;
            }
            // With no position-based value, a positive quantity in the first row becomes the rule
            // value. Otherwise the current value is kept.
            if (!calVolumeOnce)
            {
                SelectedPlaceOrderRuleValue = TradeAccPostionList.Count>0 && TradeAccPostionList[0].Quantity>0 ? TradeAccPostionList[0].Quantity :  SelectedPlaceOrderRuleValue;
            }
            CalWithPositionFlagChanging = false;
        }

        /// <summary>
        /// CheckResetTradeAccPostionList reads this to choose which availability sets each row's
        /// quantity. Rule type and value edits reset it to None.
        /// </summary>
        public ECalWithPositionFlag CalWithPositionFlag
        {
            get;set;
        }

        //检查下单数值概念发生了变化，则重新修改合约持仓表格
        private void CheckResetTradeAccPostionList()
        {
            // For each row, a matching init volume (same account and goods) wins, then the
            // position-based flag. thenushes marks the rows whose quantity was left alone.
            // Multiples apply only when UsePlaceOrderRuleSetting is on, and only rows set here are
            // scaled and rounded. For example, 3 available × 1.5 goes to RegularLots(4.5,
            // IsMinOne).
            bool thenushes = false;
            foreach (var tradeAccPostionEntity in TradeAccPostionList)
            {
                thenushes = false;

                var initVolume = InitVolumnList?.FirstOrDefault(c => c.AccountId.Equals(tradeAccPostionEntity.TradeAcc) && c.Goods.Equals(tradeAccPostionEntity.CodeId));
                if (initVolume != null)
                {
                    tradeAccPostionEntity.Quantity = initVolume.Volume;
                }
                else if (CalWithPositionFlag == ECalWithPositionFlag.Long)
                {
                    tradeAccPostionEntity.Quantity = tradeAccPostionEntity.LongAvailablePosition;
                }
                else if (CalWithPositionFlag == ECalWithPositionFlag.Short)
                {
                    tradeAccPostionEntity.Quantity = tradeAccPostionEntity.ShortAvailablePosition;
                }
                else if(CalWithPositionFlag == ECalWithPositionFlag.Min)
                {
                    tradeAccPostionEntity.Quantity = Math.Min(tradeAccPostionEntity.LongAvailablePosition, tradeAccPostionEntity.ShortAvailablePosition);
                }
                else
                {
                    thenushes = true;//计算方式没有影响
                }
                tradeAccPostionEntity.MultipleValue = this.UsePlaceOrderRuleSetting? DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccPostionEntity.TradeAcc):1;

                if (!thenushes && UsePlaceOrderRuleSetting)
                {
                    tradeAccPostionEntity.Quantity = (long)TradeHelper.RegularLots(tradeAccPostionEntity.Quantity * tradeAccPostionEntity.MultipleValue, IsMinOne);
                }
            }
        }

        #endregion

        #region

        /// <summary>
        /// This applies only to batch patterns. The rule type and value come from the first batch
        /// parameter in the tactic settings, and Unknown leaves the rule alone. The value is
        /// written after the type, so the conversion done by the type setter does not replace it.
        /// </summary>
        protected virtual void RefreshBatchSelectRuleType()
        {
            if (SelectPattern == null || SelectPattern.DataType != NativeRuleDataType.ERuleDT_BATCH)
            {
                return;
            }

            List<CTacticSetting> PatternTacticSettings = this.PatternTacticSettings;
            if (PatternTacticSettings == null || PatternTacticSettings.Count < 1)
            {
                return;
            }
            double placeOrderRuleValue = 1;
            //批量数（内部设置的参数）
            ETraderVolumeRule placeOrderRuleType = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetFirstBatchDataType(false, PatternTacticSettings, ref placeOrderRuleValue);
            if (placeOrderRuleType == ETraderVolumeRule.Unknown)
            {
                return;
            }
            if (SelectedPlaceOrderRuleType != placeOrderRuleType)
            {
                SelectedPlaceOrderRuleType = placeOrderRuleType;
            }
            SelectedPlaceOrderRuleValue = placeOrderRuleValue;
        }

        #endregion

        #region 模式传参

        //模式信息，由模式菜单设置
        public void InitPattern(ModelInitPatternParams initParams)
        {
            // Each params object is applied only once, through its Inited flag. m_bIniting makes
            // the setters keep the supplied item and settings instead of looking them up. The
            // refresh steps normally done by the SelectPatternItem setter are then run here by
            // hand.
            if (initParams == null || initParams.Inited)
            {
                return;
            }
            
            
            initParams.Inited = true;
            m_bIniting = true ;
            SelectPattern = initParams.PatternItem;
            SelectPatternItem = initParams.PatternCreatorItem;
            PatternParams.Clear();
            PatternTacticSettings = initParams.TacticSettings;

            RefreshPatternParams();

            RefreshBatchSelectRuleType();

            RefreshVolume();

            m_bIniting = false;
        }

        /// <summary>
        /// The given list is bound to the view, but the selection is recomputed from TradeAccList
        /// through the view.
        /// </summary>
        public void RefreshAccountsOnPatternChanged(BindingList<TradeAccountEntity> tradeAccList)
        {
            ResetOrderPanePermission();
            if (view != null)
            {
                var placeOrderCommonView = view as IBasePlaceOrderCommonView;
                if (placeOrderCommonView != null)
                {
                    placeOrderCommonView.BindTradeAccounts(tradeAccList);
                }
            }
            SetSelectedTradeAccount();
        }

        /// <summary>
        /// Only futures codes that are not already present are added. The preview is recalculated
        /// before the position table is rebuilt. On init, the first row's contract becomes
        /// CurrentCPEntity through its setter, which broadcasts a ganged code message.
        /// </summary>
        public void AddCodeIDs(List<NativeCodeID> codeIDs, bool isInit=false)
        {
            if (codeIDs == null)
            {
                return;
            }
            foreach (var codeID in codeIDs)
            {
                if (codeID.IsFutureContract())
                {
                    if (!FutureCodeIDList.Contains(codeID))
                    {
                        FutureCodeIDList.Add(codeID);
                    }
                }
            }
            
            CalcModePlaceOrder();
            SetTradeAccPositionList();
            if (isInit)
            {
                TradeAccPositionEntity firstEntity = TradeAccPostionList.FirstOrDefault();
                if (firstEntity != null)
                {
                    CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(firstEntity.CodeId.id, true, false);
                }
            }
        }

        //初始化合约
        public void InitCodeIDs(List<NativeCodeID> codeIDs)
        {
            // Clearing first makes the given codes the whole list, and the init flag then selects
            // the first row's contract.
            FutureCodeIDList?.Clear();
            AddCodeIDs(codeIDs,true);
        }
        /// <summary>
        /// When this removal empties a previously filled list, the current code is blanked.
        /// GetCodeIDs then no longer falls back to the removed contract.
        /// </summary>
        public void RemoveCodeIDs(List<NativeCodeID> codeIDs)
        {
            if (codeIDs == null)
            {
                return;
            }
            foreach (var codeID in codeIDs)
            {
                FutureCodeIDList?.Remove(codeID);
            }
            if (FutureCodeIDList != null && codeIDs.Count > 0 && FutureCodeIDList.Count == 0)
            {
                currentCodeId.code = string.Empty;
            }
            SetTradeAccPositionList();
        }

        /// <summary>
        /// Both values are written into the global place-order settings and saved to disk.
        /// </summary>
        protected virtual void SaveLastPlaceOrderRule(ETraderVolumeRule placeOrderRuleType, double placeOrderRuleValue)
        {
            SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType = placeOrderRuleType;
            SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleValue = placeOrderRuleValue;
            SysGlobals.SaveSysTradeSettings();
        }

        /// <summary>
        /// Permissions are refreshed first, so the rebuilt table covers every loaded account and
        /// contract, priced from the current tick.
        /// </summary>
        private void UpdateLoginedTradeAccountVersion()
        {
            foreach (var tradeAcc in TradeAccList)
            {
                SetTradeAccPermission(tradeAcc);
            }
            UpdatePlaceOrderPosition(TradeAccList, CurrentTickEntity);//按本单元的交易账户产生全持仓表格
        }
        /// <summary>
        /// The table is built for all given accounts and contracts, passing no position list and
        /// false for the helper's last flag.
        /// </summary>
        private void UpdatePlaceOrderPosition(IList<TradeAccountEntity> tradeAccList, TickDeepLevelEntity tickDeepLevelEntity)
        {
            var codeIDs = GetCodeIDs();
            PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, tradeAccList, codeIDs, null, false);
            TradeHelper.UpdateTradeAccPositionEntity(TradeAccPostionList, tickDeepLevelEntity);
        }
        #endregion

        /// <summary>
        /// This is true when any tactic has a default side parameter whose value is a close side.
        /// SetTradeAccPositionList uses it together with UserDefVolume when building rows.
        /// </summary>
        public bool IsCoverMode
        {
            get
            {
                if (PatternTacticSettings != null)
                {
                    return PatternTacticSettings.Exists(c => c.Parameters.Exists(d => CPatternItem.IsDefaultSideParam(d.DataType, d.Name, false) && CPatternItem.IsCloseSide(d.Value)));
                }
                return false;
            }
        }

        /// <summary>
        /// The flag is cleared and the position list shown before the rule setting is re-evaluated.
        /// The table is then rebuilt for all accounts, and the accounts are bound with permissions
        /// applied.
        /// </summary>
        public void LoadTradeAccList(PlaceOrderPane placeOrderPane)
        {
            CalWithPositionFlag = ECalWithPositionFlag.None;
            ((IBasePlaceOrderCommonView)placeOrderView).ShowAccPositionList(true);
            ResetEnablePlaceOrderRuleSetting();
            UpdateLoginedTradeAccountVersion();
            BindTradeAccountsOnUI();
        }

        /// <summary>
        /// SetPlaceOrderPane runs before placeOrderView and control are set, so the pane starts
        /// from the saved rule state before any view-specific work.
        /// </summary>
        public FutureModeOrderViewModel(IPlaceOrderView view)
              : base(view)
        {
            SetPlaceOrderPane();
            placeOrderView = view;
            control = view as Control;
        }

        /// <summary>
        /// A second call does nothing. This removes the three handlers added in InitOnLoad, drops
        /// the market data subscription of the shown contract, and clears the outward delegates so
        /// holders are released.
        /// </summary>
        public override void Cleanup()
        {
            if (IsCleaned)
            {
                return;
            }
            base.Cleanup();
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            placeOrderView = null ;
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged -= PsData_PositionSizeDataChanged;

            //取消展示合约的行情订阅 
            SubscribeHelper.UnSubscribeMarketData(CurrentCodeId.id);

            CodeIDChanged = null;
			CodeCategoryChanged = null;
        }

        /// <summary>
        /// Handlers are attached before the data load, so events during loading are already
        /// received. They stay inert until the control has a handle.
        /// </summary>
        public override void InitOnLoad()
        {
            base.InitOnLoad();
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged += PsData_PositionSizeDataChanged;

            InitLoadData();
        }

        /// <summary>
        /// All work is queued onto the UI thread. Account messages set which accounts are checked.
        /// Code messages are taken only while unlocked, are ignored for expired contracts, raise
        /// CodeCategoryChanged on a category mismatch, and must be in a multi-contract list when
        /// one is set. The contract is applied without broadcasting back.
        /// </summary>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            base.ReceiveGangedMsg(gangedMsg);
            if (control == null || !control.IsHandleCreated || control.IsDisposed)
            {
                return;
            }

            control.BeginInvoke(new Action(() =>
            {
                if (gangedMsg.GangedType == GangedType.TradeAccount)
                {
                    SetTradeAccounts(gangedMsg.TradeAccounts);
                    return;
                }
                if (gangedMsg.GangedType == GangedType.CodeID && UnlockContractProperty)
                {
                    if (gangedMsg.ContractCodeId.IsExpiredContract())
                    {
                        return;
                    }
                    if ((IsStock && !gangedMsg.ContractCodeId.IsStockContract()) || (!IsStock && gangedMsg.ContractCodeId.IsStockContract()))
                    {
                        CodeCategoryChanged?.Invoke(gangedMsg.ContractCodeId);
                        return;
                    }
                    if (FutureCodeIDList.Count > 1 && !FutureCodeIDList.Contains(gangedMsg.ContractCodeId))
                    {
                        return;
                    }
                    ContractPropertyEntity contractProperty = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(gangedMsg.ContractCodeId.id, true, false);
                    SetCPEntity(contractProperty, false);
                }
            }));
        }

        /// <summary>
        /// LastSelectedPlaceOrderRuleType is seeded first so later conversions have a previous
        /// type. The position list is then loaded, followed by settings and initial data.
        /// </summary>
        protected virtual void InitLoadData()
        {
            LastSelectedPlaceOrderRuleType = SelectedPlaceOrderRuleType;
            positionSizeList = DataManager.Instance.DataCenter.PsData.GetPositionList();
            LoadSettings();
            LoadInitData();
        }

        /// <summary>
        /// With the RuleNumber setting, the configured rule is used; otherwise the last-used rule
        /// is. The type is set before the value so the converted value from the type change is then
        /// replaced by the saved one.
        /// </summary>
        private void LoadSettings()
        {
            IsIgnoreHistory = SysGlobals.GlSysSettings.SysTradeSettings.IsIgnoreHistory;
            UsePlaceOrderRuleSetting = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.UseAccountUserDefMultiple;
            if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderNumberType == EPlaceOrderNumberType.RuleNumber)
            {
                SelectedPlaceOrderRuleType = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleType;
                SelectedPlaceOrderRuleValue = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleValue;
            }
            else
            {
                SelectedPlaceOrderRuleType = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType;
                SelectedPlaceOrderRuleValue = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleValue;
            }
            IsMinOne = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne;
            RefreshVolume();
        }

        /// <summary>
        /// The base ganged message supplies the starting accounts and contract. Setting
        /// CurrentCPEntity broadcasts the contract and must come before the accounts are loaded,
        /// bound and shown in the table.
        /// </summary>
        private void LoadInitData()
        {
            GangedMsg gangedMsg = base.GetGangedMsg();
            InitTradeAccountList = gangedMsg.TradeAccounts;
            CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(gangedMsg.ContractCodeId.id, true, false);
            LoadTradeAccData();
            BindTradeAccounts();
            SetTradeAccPositionList();
            RefreshVolume();
        }

        /// <summary>
        /// Accounts are sorted by TradeId, stock accounts are left out, and each one is cloned, so
        /// check and enabled states here do not affect other panes.
        /// </summary>
        private void LoadTradeAccData()
        {
            var tradeAccounts = new ObservableCollection<TradeAccountEntity>(DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList().OrderBy(item => item.TradeId).ToList());
            TradeAccList.Clear();
            foreach (var tradeAcc in tradeAccounts)
            {
                if (!tradeAcc.IsStockAccount)
                {
                    TradeAccList.Add((TradeAccountEntity)tradeAcc.Clone());
                }
            }
        }

        /// <summary>
        /// Account additions and removals are handed to the view, with a flag telling it whether
        /// the account was removed.
        /// </summary>
        protected void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            if (view != null)
            {
                var placeOrderCommonView = view as IBasePlaceOrderCommonView;
                if (placeOrderCommonView != null)
                {
                    placeOrderCommonView.UpdateTradeAccountData(e.TradeAccountEntity, e.Action == DataCollectionChangedAction.Remove);
                }
            }
        }

        //子类重写  显示下单面板
        virtual protected void SetTradeAccPositionList()
        {
            // Positions passed in through InitPositionSizeList build the rows directly, until live
            // data is used. Otherwise rows are built for every account and contract, with the
            // cover-mode flag for UserDefVolume. Positions, the preview, quantities and
            // position-based overrides then follow in that order.
            if(InitPositionSizeList != null)
            {
            //ini未更新行情刷新持仓列表 
            PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, InitPositionSizeList);
            }
            else
            {
            IList<NativeCodeID> codeIDs = GetCodeIDs();
            PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, tradeAccList, codeIDs,
             positionSizeList,
             SelectedPlaceOrderRuleType == ETraderVolumeRule.UserDefVolume && IsCoverMode);
            }
            //更改持仓信息
            TradeHelper.SetTradeAccPosition(TradeAccPostionList, positionSizeList);
            GetPoTradeAccInfoCmdExeucte();
            //刷新报单数量
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
        }

        //提供手动改变账户（检查）
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            // The incoming account is cloned and checked by default. A known account is either
            // removed, or replaced with its check state kept. An unknown non-stock account gets
            // permissions and is added. The list is then re-sorted into a new BindingList, rebound
            // and reselected.
            bool foundflag = false;
            TradeAccountEntity newtradeAccountEntity = (TradeAccountEntity)tradeAccountEntity.Clone();
            newtradeAccountEntity.IsChecked = true;
            for (int i = 0; i < TradeAccList.Count; i++)
            {
                if (TradeAccList[i].Equals(tradeAccountEntity))
                {
                    foundflag = true;

                    if (isRomove)
                    {
                        TradeAccList.Remove(TradeAccList[i]);
                        break;
                    }

                    newtradeAccountEntity.IsChecked = TradeAccList[i].IsChecked;
                    TradeAccList[i] = newtradeAccountEntity;
                    break;
                }
            }
            if(!foundflag&&!newtradeAccountEntity.IsStockAccount)
            {
                SetTradeAccPermission(newtradeAccountEntity);
                TradeAccList.Add(newtradeAccountEntity);
            }
            TradeAccList = new BindingList<TradeAccountEntity>(TradeAccList.OrderBy(it => it.TradeId).ToList());
            if (view != null)
            {
                var placeOrderCommonView = view as IBasePlaceOrderCommonView;
                if (placeOrderCommonView != null)
                {
                    placeOrderCommonView.BindTradeAccounts(TradeAccList);
                }
            }
            SetSelectedTradeAccount();
        }

        /// <summary>
        /// 所有合约品种列表
        /// </summary>
        /// <returns></returns>
        public IList<NativeCodeID> GetCodeIDs()
        {
            // This returns FutureCodeIDList itself, not a copy. When that list exists but is empty
            // and a current code is set, the current code is added to it, so later calls see a
            // one-entry list.
            IList<NativeCodeID> codeIDs = FutureCodeIDList; 

            if (codeIDs == null || codeIDs.Count == 0)
            {
                if (codeIDs == null)
                {
                    codeIDs = new List<NativeCodeID>();
                }
                if (!string.IsNullOrEmpty(CurrentCodeId.code))
                {
                    codeIDs.Add(CurrentCodeId);
                }
            }

            return codeIDs;
        }

    }
}
