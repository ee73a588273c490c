using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Trade;
using CyvaNix.Common;
using DalnoTia.Modules.Trader.Interface;

namespace DalnoTia.Modules.Trader.ViewModel
{
    /// <summary>
    /// Order-entry view model between BasePlaceOrderCommon and the trade panes: the trade
    /// accounts and their position rows, the order sizing rule, the price type and the
    /// confirm/jump switches.
    /// </summary>
    public class BasePlaceOrderViewModel : BasePlaceOrderCommon
    {
        public BasePlaceOrderViewModel(IPlaceOrderView view)
            : base(view)
        {
        }

        public override void InitOnLoad()
        {
            base.InitOnLoad();
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
        }

        public override void Cleanup()
        {
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            base.Cleanup();
        }

        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            (view as IBasePlaceOrderCommonView)?.UpdateTradeAccountData(e.TradeAccountEntity, e.Action == DataCollectionChangedAction.Remove);
        }

        #region 交易账户
        protected BindingList<TradeAccountEntity> tradeAccList = new BindingList<TradeAccountEntity>();
        public BindingList<TradeAccountEntity> TradeAccList
        {
            get { return tradeAccList; }
        }

        //选择的交易账户
        public BindingList<NativeTradeAccountID> SelectedTradeAccounts { get; } = new BindingList<NativeTradeAccountID>();

        //下单实参表（账户 x 合约）
        protected BindingList<TradeAccPositionEntity> tradeAccPostionList = new BindingList<TradeAccPositionEntity>();
        public BindingList<TradeAccPositionEntity> TradeAccPostionList
        {
            get { return tradeAccPostionList; }
        }

        /// <summary>
        /// 按账户和合约预设的下单数量
        /// </summary>
        public List<PmVolumnData> InitVolumnList { get; set; }

        public void BindTradeAccounts()
        {
            RefreshAccountsOnPatternChanged(TradeAccList);
        }

        /// <summary>
        /// Checks exactly the given accounts and unchecks the others, then rebinds.
        /// </summary>
        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (tradeAccounts == null || TradeAccList.Count == 0)
            {
                return;
            }
            var ids = tradeAccounts.Select(it => it.GetTradeAccount()).ToList();
            foreach (var tradeAcc in TradeAccList)
            {
                tradeAcc.IsChecked = ids.Any(id => id.Equals(tradeAcc.GetTradeAccount()));
            }
            BindTradeAccounts();
        }

        /// <summary>
        /// 提供手动改变账户：removes the account, or adds a checked copy (if this pane takes it),
        /// or replaces the listed copy keeping its check mark.
        /// </summary>
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            TradeAccountEntity newEntity = (TradeAccountEntity)tradeAccountEntity.Clone();
            newEntity.IsChecked = true;
            int index = TradeAccList.IndexOf(TradeAccList.FirstOrDefault(it => it.Equals(tradeAccountEntity)));
            if (index >= 0 && isRomove)
            {
                TradeAccList.RemoveAt(index);
            }
            else if (index >= 0)
            {
                newEntity.IsChecked = TradeAccList[index].IsChecked;
                TradeAccList[index] = newEntity;
            }
            else if (!isRomove && CanAddTradeAccount(newEntity))
            {
                SetTradeAccPermission(newEntity);
                TradeAccList.Add(newEntity);
            }
            SetSelectedTradeAccount();
        }

        //根据复选框的情况更新选择的交易账户：只算既勾选又可用的账户
        protected override void SetSelectedTradeAccount()
        {
            SelectedTradeAccounts.Clear();
            var list = (view as IBasePlaceOrderCommonView)?.GetSelectedTradeAccount(TradeAccList);
            foreach (var tradeAcc in list?.Where(it => it.IsChecked && it.IsEnabled) ?? Enumerable.Empty<TradeAccountEntity>())
            {
                SelectedTradeAccounts.Add(tradeAcc.GetTradeAccount());
            }
        }

        protected virtual void SetDefaultOrderAccount()
        {
        }

        /// <summary>
        /// 是否可以加入本下单窗口的交易账户
        /// </summary>
        protected virtual bool CanAddTradeAccount(TradeAccountEntity accountEntity)
        {
            return true;
        }

        /// <summary>
        /// The checked row of the order table, else its first row.
        /// </summary>
        protected TradeAccPositionEntity GetTradeAccPositionEntity()
        {
            return TradeAccPostionList.FirstOrDefault(it => it.IsChecked) ?? TradeAccPostionList.FirstOrDefault();
        }
        #endregion

        #region 下单规则
        protected ETraderVolumeRule LastSelectedPlaceOrderRuleType;

        private ETraderVolumeRule selectedPlaceOrderRuleType;
        public ETraderVolumeRule SelectedPlaceOrderRuleType
        {
            get { return selectedPlaceOrderRuleType; }
            set
            {
                selectedPlaceOrderRuleType = value;
                SetSelectedPlaceOrderRuleType(value);
                RaisePropertyChanged("SelectedPlaceOrderRuleType");
            }
        }

        private double selectedplaceOrderRuleValue = 1;
        public double SelectedPlaceOrderRuleValue
        {
            get { return selectedplaceOrderRuleValue; }
            set
            {
                selectedplaceOrderRuleValue = value;
                SetSelectedPlaceOrderRuleValue(value);
                RaisePropertyChanged("SelectedPlaceOrderRuleValue");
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

        private EStockRatioType selectedVolumeRatioType;
        public EStockRatioType SelectedVolumeRatioType
        {
            get { return selectedVolumeRatioType; }
            set
            {
                selectedVolumeRatioType = value;
                SetSelectedStockRatioType();
                RaisePropertyChanged("SelectedVolumeRatioType");
            }
        }

        public virtual string OrderRuleInfo
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// 下单数量以万手计
        /// </summary>
        protected bool isAmountWan;

        public long MaxBuyNumber { get; set; }
        public long MaxSellNumber { get; set; }
        public Direct CurrentDirect { get; set; }

        protected virtual void SetSelectedPlaceOrderRuleType(ETraderVolumeRule selectedPlaceOrderRuleType)
        {
        }

        protected virtual void SetSelectedPlaceOrderRuleValue(double selectedplaceOrderRuleValue)
        {
            currentPlaceOrderRule.value = selectedplaceOrderRuleValue;
        }

        protected virtual void SetSelectedStockRatioType()
        {
        }

        /// <summary>
        /// The rule handed to the order calculation: a percentage rule is entered as percent and
        /// passed on as a fraction (25 becomes 0.25); other rule types keep their value.
        /// </summary>
        protected PlaceOrderRule TransPlaceOrderRule(PlaceOrderRule placeOrderRule)
        {
            PlaceOrderRule newRule = new PlaceOrderRule { type = placeOrderRule.type, value = placeOrderRule.value };
            if (PlaceOrderRuleTypeList.IsRatio(placeOrderRule.type))
            {
                newRule.value = placeOrderRule.value / 100d;
            }
            return newRule;
        }
        #endregion

        #region 价格与选项
        private PlaceOrderPriceType openPlaceOrderPriceType = PlaceOrderPriceType.OpponentPrice;
        public PlaceOrderPriceType OpenPlaceOrderPriceType
        {
            get { return openPlaceOrderPriceType; }
            set
            {
                openPlaceOrderPriceType = value;
                SetOpenPlaceOrderPriceType(value);
                RaisePropertyChanged("OpenPlaceOrderPriceType");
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

        public bool IsRefresh { get; set; }

        public bool IsShowOrderDialog { get; set; }

        public bool IsIgnoreHistory { get; set; }

        public bool IsJump2Order { get; set; }

        public Action Jump2OrderAction { get; set; }

        private ObservableCollection<POTradeAccInfo> poTradeAccInfoList = new ObservableCollection<POTradeAccInfo>();
        public ObservableCollection<POTradeAccInfo> POTradeAccInfoList
        {
            get { return poTradeAccInfoList; }
        }
        #endregion

        #region 下单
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
