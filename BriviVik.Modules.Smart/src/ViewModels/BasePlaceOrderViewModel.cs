using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using CyvaNix.Common;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;

namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// Order-entry view model between BasePlaceOrderCommon and the trade panes: the trade
    /// accounts, the order sizing rule, the price type and the confirm/send switches.
    /// </summary>
    public class BasePlaceOrderViewModel : BasePlaceOrderCommon
    {
        public BasePlaceOrderViewModel(IBasePlaceOrderCommonView view)
            : base(view)
        {
        }

        public override void InitOnLoad()
        {
            base.InitOnLoad();
            isJump2Order = SysGlobals.GlSysSettings.SysTradeSettings.IsJump2Order;
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
        }

        public override void Cleanup()
        {
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            Jump2OrderAction = null;
            base.Cleanup();
        }

        #region 交易账户
        protected BindingList<TradeAccountEntity> tradeAccList = new BindingList<TradeAccountEntity>();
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
        public BindingList<NativeTradeAccountID> SelectedTradeAccounts { get; } = new BindingList<NativeTradeAccountID>();

        //交易账户持仓列表
        protected BindingList<TradeAccPositionEntity> tradeAccPostionList = new BindingList<TradeAccPositionEntity>();
        public BindingList<TradeAccPositionEntity> TradeAccPostionList
        {
            get { return tradeAccPostionList; }
            set
            {
                tradeAccPostionList = value;
                RaisePropertyChanged("TradeAccPostionList");
            }
        }

        private string selectedTradeInfo;
        public string SelectedTradeInfo
        {
            get { return selectedTradeInfo; }
            set
            {
                selectedTradeInfo = value;
                (view as IBasePlaceOrderCommonView)?.UpdateDisplayText();
            }
        }

        public void BindTradeAccounts()
        {
            ResetOrderPanePermission();
            (view as IBasePlaceOrderCommonView)?.BindTradeAccounts(TradeAccList);
            SetSelectedTradeAccount();
        }

        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (tradeAccounts == null)
            {
                return;
            }
            SetTradeAccounts(tradeAccounts.Select(it => it.GetTradeAccount()).ToList());
        }

        /// <summary>
        /// Checks exactly the accounts given and unchecks the others. Returns false, without
        /// rebinding, when there is nothing to match against.
        /// </summary>
        public bool SetTradeAccounts(IEnumerable<NativeTradeAccountID> tradeAccIDs)
        {
            if (tradeAccIDs == null || TradeAccList.Count == 0)
            {
                return false;
            }
            foreach (var tradeAcc in TradeAccList)
            {
                tradeAcc.IsChecked = tradeAccIDs.Any(id => id.Equals(tradeAcc.GetTradeAccount()));
            }
            BindTradeAccounts();
            return true;
        }

        /// <summary>
        /// 是否可以加入本下单窗口的交易账户
        /// </summary>
        protected virtual bool CanAddTradeAccount(TradeAccountEntity accountEntity)
        {
            return true;
        }

        //提供手动改变账户（检查）
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            bool foundflag = false;
            // The clone starts checked. An existing entry keeps its own checked state.
            TradeAccountEntity newtradeAccountEntity = (TradeAccountEntity)tradeAccountEntity.Clone();
            newtradeAccountEntity.IsChecked = true;
            for (int i = 0; i < TradeAccList.Count; i++)
            {
                if (TradeAccList[i].Equals(tradeAccountEntity))
                {
                    foundflag = true;
                    if (isRomove)
                    {
                        TradeAccList.RemoveAt(i);
                        break;
                    }
                    newtradeAccountEntity.IsChecked = TradeAccList[i].IsChecked;
                    TradeAccList[i] = newtradeAccountEntity;
                    break;
                }
            }
            if (!foundflag && !isRomove && CanAddTradeAccount(newtradeAccountEntity))
            {
                SetTradeAccPermission(newtradeAccountEntity);
                TradeAccList.Add(newtradeAccountEntity);
            }
            SetSelectedTradeAccount();
        }

        protected void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            (view as IBasePlaceOrderCommonView)?.UpdateTradeAccountData(e.TradeAccountEntity, e.Action == DataCollectionChangedAction.Remove);
        }

        private DelegateCommand checkTradeAccountCmd;
        /// <summary>
        /// 选择交易账户
        /// </summary>
        public DelegateCommand CheckTradeAccountCmd
        {
            get { return checkTradeAccountCmd ?? (checkTradeAccountCmd = new DelegateCommand(CheckTradeAccountCmdExecute)); }
        }

        protected virtual void CheckTradeAccountCmdExecute()
        {
            SetSelectedTradeAccount();
        }

        //根据复选框的情况更新选择的交易账户：只算既勾选又可用的账户
        protected override void SetSelectedTradeAccount()
        {
            SelectedTradeAccounts.Clear();
            var list = (view as IBasePlaceOrderCommonView)?.GetSelectedTradeAccount(TradeAccList);
            var selected = list == null ? new List<TradeAccountEntity>() : list.Where(it => it.IsChecked && it.IsEnabled).ToList();
            foreach (var tradeAcc in selected)
            {
                SelectedTradeAccounts.Add(tradeAcc.GetTradeAccount());
            }
            int count = selected.Count;
            SelectedTradeInfo = count == 0 ? "请选取账户" : (count > 1 ? string.Format("多账户 ({0})", count) : string.Format("账户：{0}", selected[0].TradeId));
            SetTradeAccPositionList();
        }

        //自定义倍数
        private DelegateCommand showAccountTradeSettingsCmd;
        public DelegateCommand ShowAccountTradeSettingsCmd
        {
            get { return showAccountTradeSettingsCmd ?? (showAccountTradeSettingsCmd = new DelegateCommand(ShowAccountTradeSettingsCmdExecute)); }
        }

        private void ShowAccountTradeSettingsCmdExecute()
        {
            (view as IBasePlaceOrderCommonView)?.ShowAccountUserDefMultiple();
            SetTradeAccPositionList();
        }
        #endregion

        #region 下单数量规则
        protected PlaceOrderRule currentPlaceOrderRule = new PlaceOrderRule { type = ETraderVolumeRule.UserDefVolume, value = 1 };

        protected ETraderVolumeRule LastSelectedPlaceOrderRuleType;

        protected List<TraderVolumeRuleItem> placeOrderRuleTypes;

        private ETraderVolumeRule selectedPlaceOrderRuleType = ETraderVolumeRule.UserDefVolume;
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
                // The previous type is kept so the value can be converted from the old rule.
                LastSelectedPlaceOrderRuleType = selectedPlaceOrderRuleType;
                selectedPlaceOrderRuleType = value;
                RaisePropertyChanged("SelectedPlaceOrderRuleType");
                RaisePropertyChanged("Unit");
                CalWithPositionFlag = ZenleTec.Modules.Entities.StrategyCreator.ECalWithPositionFlag.None;
                SetSelectedPlaceOrderRuleType(selectedPlaceOrderRuleType);
                RefreshVolume();
            }
        }

        private double selectedplaceOrderRuleValue = 1;
        public double SelectedPlaceOrderRuleValue
        {
            get { return selectedplaceOrderRuleValue; }
            set
            {
                // NaN or infinity from the editor is stored as 0.
                selectedplaceOrderRuleValue = double.IsNaN(value) || double.IsInfinity(value) ? 0 : value;
                RaisePropertyChanged("SelectedPlaceOrderRuleValue");
                // Direct edits drop the position-based volume mode; RefreshVolume keeps it.
                if (!CalWithPositionFlagChanging)
                {
                    CalWithPositionFlag = ZenleTec.Modules.Entities.StrategyCreator.ECalWithPositionFlag.None;
                }
                SetSelectedPlaceOrderRuleValue(selectedplaceOrderRuleValue);
            }
        }

        private int selectedPlaceOrderRuleDigit;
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

        /// <summary>
        /// 数量单位
        /// </summary>
        public virtual string Unit
        {
            get { return CommonHelper.GetStockOrderRuleTypeToUnit(SelectedPlaceOrderRuleType, false); }
        }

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

        public virtual string OrderRuleInfo
        {
            get { return string.Empty; }
        }

        protected virtual void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
        {
        }

        protected virtual void SetSelectedPlaceOrderRuleValue(double selectedplaceOrderRuleValue)
        {
        }

        /// <summary>
        /// The ratio rule is entered as a percentage and passed on as a fraction (25 becomes
        /// 0.25). All other rule types keep their value.
        /// </summary>
        protected PlaceOrderRule TransPlaceOrderRule(PlaceOrderRule placeOrderRule)
        {
            PlaceOrderRule newRule = new PlaceOrderRule { type = placeOrderRule.type, value = placeOrderRule.value };
            if (placeOrderRule.type == ETraderVolumeRule.UserDefRatio)
            {
                newRule.value = placeOrderRule.value / 100d;
            }
            return newRule;
        }
        #endregion

        #region 价格
        private PlaceOrderPriceType openPlaceOrderPriceType = PlaceOrderPriceType.OpponentPrice;
        /// <summary>
        /// 开仓价格类型
        /// </summary>
        public PlaceOrderPriceType OpenPlaceOrderPriceType
        {
            get { return openPlaceOrderPriceType; }
            set
            {
                openPlaceOrderPriceType = value;
                RaisePropertyChanged("OpenPlaceOrderPriceType");
                SetOpenPlaceOrderPriceType(openPlaceOrderPriceType);
            }
        }

        protected virtual void SetOpenPlaceOrderPriceType(PlaceOrderPriceType openPlaceOrderPriceType)
        {
        }

        private bool priceOffsetVisible = true;
        public bool PriceOffsetVisible
        {
            get { return priceOffsetVisible; }
            set
            {
                priceOffsetVisible = value;
                RaisePropertyChanged("PriceOffsetVisible");
            }
        }
        #endregion

        #region 下单
        public bool IsRefresh { get; set; }

        public bool IsMulGoods { get; set; }

        private bool isShowOrderDialog;
        public bool IsShowOrderDialog
        {
            get { return isShowOrderDialog; }
            set
            {
                isShowOrderDialog = value;
                RaisePropertyChanged("IsShowOrderDialog");
                SysGlobals.SetIsShowOrderDialogSetting(value);
            }
        }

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

        private bool isJump2Order;
        /// <summary>
        /// 下单成功后是否跳转到委托列表
        /// </summary>
        public bool IsJump2Order
        {
            get { return isJump2Order; }
            set
            {
                isJump2Order = value;
                RaisePropertyChanged("IsJump2Order");
                SysGlobals.SetIsJump2OrderSetting(value);
            }
        }

        public Action Jump2OrderAction { get; set; }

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

        /// <summary>
        /// Checks shared by every pane: an account must be selected and a volume rule must not
        /// ask for zero lots.
        /// </summary>
        protected virtual bool ValidatePlaceOrder()
        {
            if (SelectedTradeAccounts.Count <= 0)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "请先选取交易账户");
                return false;
            }
            if (PlaceOrderRuleTypeList.IsVolume(currentPlaceOrderRule.type) && currentPlaceOrderRule.value <= 0)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "下单数量不能为0手");
                return false;
            }
            return true;
        }

        private DelegateCommand sendPlaceOrderCmd;
        /// <summary>
        /// 确认单发送
        /// </summary>
        public DelegateCommand SendPlaceOrderCmd
        {
            get { return sendPlaceOrderCmd ?? (sendPlaceOrderCmd = new DelegateCommand(SendPlaceOrderCmdExecute)); }
        }

        protected virtual void SendPlaceOrderCmdExecute()
        {
        }
        #endregion
    }
}
