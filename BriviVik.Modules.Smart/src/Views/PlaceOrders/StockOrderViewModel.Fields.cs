using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using torsafen;
using torsafen.FutureBiz;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    // Fields read and written by the other StockOrderViewModel pieces.
    public partial class StockOrderViewModel
    {
        public Action<NativeCodeID> CodeIDChanged;
        /// <summary>
        /// The stock order view the constructor was given (the base keeps it as an IUserControl).
        /// </summary>
        protected new BriviVik.Modules.Smart.Interface.IStockOrderView view;
        protected Control control;
        protected bool isAmountWan;
        protected ETraderVolumeRule LastSelectedPlaceOrderRuleType;
        private ETraderVolumeRule selectedPlaceOrderRuleType = ETraderVolumeRule.UserDefVolume;
        private int selectedPlaceOrderRuleDigit;
        private EStockRatioType selectedStockRatioType;
        private GoodsAlgorithmTradeSetting m_AlgoSetting;
        private ContractPropertyEntity currentCPEntity;
        private BindingList<TradeAccPositionEntity> stockTradeAccPostionList;
        private int m_lastOrderColorFlag = 0;
        private bool m_PoTradeAccInfoGetting = false;
        private object stockPriceTypes;
        protected List<TraderVolumeRuleItem> stockOrderRules;
        private PlaceOrderPriceType selectedPlaceOrderPriceTypeTrigger;
        private TiggerLastPriceType selectedTiggerLastPriceType;
        private long? defOrderNum;
        private string selectedTradeInfo;
        private bool? isAllChecked;
        private bool enableTemplate;
        private bool isEnableHighFreq = false;
        private bool isShowOrderDialog;
        private bool isJump2Order;
        private bool isReleased;
        private bool useTriggerSetting;
        private bool useTriggerAssistantSetting;
        private bool triggerOffsetEnable;
        private int tiggerOffsetMin = 1;
        private bool priceOffsetEnable = true;
        private bool poPyVisible = false;
        private bool poPriceVisible = true;
        private double poEntityPrice;
        private int normOffset;
        private DelegateCommand checkTradeAccountCmd;
        private DelegateCommand<bool?> checkAllTradeAccountCmd;
        private DelegateCommand showAccountTradeSettingsCmd;
        private DelegateCommand templateSettingCommand;
        private DelegateCommand highFreqSettingCommand;
        private DelegateCommand changeTriggerOrderOffsetCmd;
        private DelegateCommand convertSharesCmd;
        private DelegateCommand sendStockOrderCmd;
        private DelegateCommand<Direct> stockOrderCmd;
        private DelegateCommand<string> stockReturnOrderCmd;
        private DelegateCommand<string> selectPlaceOrderPriceCmd;

        /// <summary>
        /// The position row of the given account; without one, the checked row, else the first.
        /// </summary>
        private TradeAccPositionEntity GetSelectOrFirstTradeAccPositionEntity(NativeTradeAccountID tradeAccountID)
        {
            if (tradeAccountID != null)
            {
                return StockTradeAccPostionList.FirstOrDefault(it => tradeAccountID.Equals(it.TradeAcc));
            }
            return StockTradeAccPostionList.FirstOrDefault(it => it.IsChecked) ?? StockTradeAccPostionList.FirstOrDefault();
        }
    }
}
