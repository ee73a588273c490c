/*
 * View model for an adjust-position dialog that works out futures orders to move positions between
 * trade accounts, lets the user confirm them and sends them. The caller first supplies accounts
 * through SetTradeAccounts, which keeps only accounts with the needed privilege, and positions
 * through SetPositionList. AdjustToIntentChangedCmd recalculates AdjustPositionParams, and the
 * prompt and adjust commands call CalcAdjustPositionOrder to build FutureBiz.PlaceOrder objects
 * and refill the inherited RspPlaceOrderList. Orders go straight to PlaceAdjustOrder or through a
 * confirmation view whose send command places only the checked entries. PlaceAdjustOrder runs on a
 * background task, builds OpenImplementRule from the selected price type and closes the dialog
 * when the trade center reports errCode 0.
 */
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using DevExpress.Mvvm;
using torsafen;
using FutureBiz = torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.DAL;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Common;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Model;
using BriviVik.Modules.Smart.ViewModel.Common;
using BriviVik.Modules.Smart.Views.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// 账户调仓视图Model
    /// </summary>
    public class AccountAdjustPositionViewModel : BasePlaceOrderCommon
    {
        /// <summary>
        /// 视图层接口
        /// </summary>
        private IAccountAdjustPosition view;

        protected List<NativeCodeID> selectedCodeIdList = new List<NativeCodeID>();

        /// <summary>
        /// 选定的账户
        /// </summary>
        protected List<NativeTradeAccountID> selectedTradeAccounts;

        /// <summary>
        /// 加仓选择的持仓
        /// </summary>
        protected List<PositionSizeEntity> selectedPositionList;

        /// <summary>
        /// 开仓方式
        /// </summary>
        protected FutureBiz.ImplementRule OpenImplementRule = new FutureBiz.ImplementRule
        {
            type = FutureBiz.ImplementRuleType.OpponentPrice, value = 0, offset = 0
        };

        /// <summary>
        /// Template order: limit price type, speculate aim and the dialog's fixed order source. Its
        /// Offset is the price offset read by SetOpenImplementRule and CalcAdjustPositionOrder.
        /// </summary>
        private PlaceOrderEntity poEntity = new PlaceOrderEntity
        {
            PO =
            {
                detail =
                {
                    orderPriceType = FutureBiz.OrderPriceType.OT_LIMIT,
                    orderSource = "账户调仓",
                    aimType = FutureBiz.AimType.Speculate
                }
            }
        };
        /// <summary>
        /// 下单对象
        /// </summary>
        public PlaceOrderEntity PoEntity
        {
            get { return poEntity; }
            set { poEntity = value; RaisePropertyChanged("PoEntity"); }
        }

        private AdjustPositionPara adjustPositionParams;
        /// <summary>
        /// 调仓参数信息
        /// </summary>
        public AdjustPositionPara AdjustPositionParams
        {
            // Created lazily with AllAccount, so the first read, or a read after null was
            // assigned, yields a fresh AllAccount parameter object.
            get { return adjustPositionParams ?? (adjustPositionParams = new AdjustPositionPara { AdjustPositionType = AdjustPositionType.AllAccount }); }
            set { adjustPositionParams = value; RaisePropertyChanged("AdjustPositionParams"); }
        }

        private PlaceOrderPriceType selectedPlaceOrderPriceType = PlaceOrderPriceType.OpponentPrice;
        /// <summary>
        /// 选择的报价类型
        /// </summary>
        public PlaceOrderPriceType SelectedPlaceOrderPriceType
        {
            get { return selectedPlaceOrderPriceType; }
            set
            {
                selectedPlaceOrderPriceType = value; RaisePropertyChanged("SelectedPlaceOrderPriceType");
                // Offset is disabled for these two types because SetOpenImplementRule and
                // CalcAdjustPositionOrder force the offset to 0 for market price, and
                // SetOpenImplementRule does the same for appointed price.
                if (value == PlaceOrderPriceType.AppointPrice || value == PlaceOrderPriceType.MarketPrice)
                {
                    PriceOffsetEnable = false;
                }
                else
                {
                    PriceOffsetEnable = true;
                }
            }
        }

        private bool priceOffsetEnable = true;
        /// <summary>
        /// 价格偏移量控件可用
        /// </summary>
        public bool PriceOffsetEnable
        {
            get { return priceOffsetEnable; }
            set { priceOffsetEnable = value; RaisePropertyChanged("PriceOffsetEnable"); }
        }

        private int poEntityOffset=0;
        /// <summary>
        /// 价格偏移
        /// </summary>
        public int PoEntityOffset
        {
            get { return poEntityOffset; }
            set { poEntityOffset = value; RaisePropertyChanged("PoEntityOffset"); }
        }


        private bool isShowOrderDialog;

        /// <summary>
        /// 下单弹出委托确认框(下单弹出提示框)
        /// </summary>
        public bool IsShowOrderDialog
        {
            get { return isShowOrderDialog; }
            set
            {
                isShowOrderDialog = value;
                RaisePropertyChanged("IsShowOrderDialog");
                // Every assignment also writes the value into the global trade settings, including
                // the one made in the constructor.
                SysGlobals.SetIsShowOrderDialogSetting(this.isShowOrderDialog);
            }
        }

        private ObservableCollection<MenuItemEntity> quoteMenus = new ObservableCollection<MenuItemEntity>();
        /// <summary>
        /// 品种一键下单菜单项
        /// </summary>
        public ObservableCollection<MenuItemEntity> QuoteMenus
        {
            get { return quoteMenus; }
            set { quoteMenus = value; }
        }

        private DelegateCommand showAccountTradeSettingsCmd;

        public DelegateCommand ShowAccountTradeSettingsCmd
        {
            get
            {
                return showAccountTradeSettingsCmd ??
                       (showAccountTradeSettingsCmd = new DelegateCommand(ShowAccountTradeSettingsCmdExecute));
            }
        }
        private DelegateCommand promptAdjustPlaceOrderCmd;

        public DelegateCommand PromptAdjustPlaceOrderCmd
        {
            get
            {
                return promptAdjustPlaceOrderCmd ??
                       (promptAdjustPlaceOrderCmd = new DelegateCommand(PromptAdjustPlaceOrderCmdExecute));
            }
        }
        private DelegateCommand adjustPlaceOrderCmd;

        public DelegateCommand AdjustPlaceOrderCmd
        {
            get
            {
                return adjustPlaceOrderCmd ??
                       (adjustPlaceOrderCmd = new DelegateCommand(AdjustPlaceOrderCmdExecute));
            }
        }
        private DelegateCommand sendAdjustPlaceOrderCmd;

        public DelegateCommand SendAdjustPlaceOrderCmd
        {
            get
            {
                return sendAdjustPlaceOrderCmd ??
                       (sendAdjustPlaceOrderCmd = new DelegateCommand(SendAdjustPlaceOrderCmdExecute));
            }
        }

        private DelegateCommand adjustToIntentChangedCmd;
        public DelegateCommand AdjustToIntentChangedCmd
        {
            get { return adjustToIntentChangedCmd ?? (adjustToIntentChangedCmd = new DelegateCommand(AdjustToIntentChangedCmdExecute)); }
        }

        /// <summary>
        /// 视图Model的构造函数
        /// </summary>
        /// <param name="view"></param>
        public AccountAdjustPositionViewModel(IAccountAdjustPosition view)
            : base(view)
        {
            this.view = view;
            // Starts from the saved trade setting. The setter writes the same value back to the
            // global settings.
            this.IsShowOrderDialog = SysGlobals.GlSysSettings.SysTradeSettings.IsShowOrderPromptBox;
        }

        /// <summary>
        /// 设置要调仓到的账户
        /// </summary>
        /// <param name="tradeAccounts"></param>
        public void SetTradeAccounts(List<NativeTradeAccountID> tradeAccounts)
        {
            // A null list keeps the previous selection, while an empty list clears it.
            if (tradeAccounts == null)
            {
                return;
            }
            if (selectedTradeAccounts == null)
            {
                selectedTradeAccounts = new List<NativeTradeAccountID>();
            }
            else
            {
                selectedTradeAccounts.Clear();
            }
            foreach (var tradeAccount in tradeAccounts)
            {
                // The privilege depends on the adjust type at the time of this call. It is not
                // checked again if the type changes later, so the type should be set before the
                // accounts.
                NativePrivilegeType privilegeType = AdjustPositionParams.AdjustPositionType == AdjustPositionType.CodeIdType ? NativePrivilegeType.PTA_CONTRACTTRANSFER : NativePrivilegeType.PTA_ACCOUNTTRANSFER;
                // Accounts without the privilege are dropped without notice.
                if (TradeHelper.GetTradeAccPermissionStatus(tradeAccount, privilegeType))
                {
                    selectedTradeAccounts.Add(tradeAccount);
                }
            }
        }

        /// <summary>
        /// 设置加仓选择的持仓
        /// </summary>
        /// <param name="positionList"></param>
        public void SetPositionList(List<PositionSizeEntity> positionList)
        {
            // Keeps the caller's list reference as given, which may be null.
            // CalcAdjustPositionOrder treats null as empty.
            selectedPositionList = positionList;
        }

        /// <summary>
        /// 从界面获取实现条件
        /// </summary>
        protected void SetOpenImplementRule()
        {
            // The value is always reset to 0 and the offset taken from PoEntity.Offset. Example:
            // OpponentPrice with Offset 2 gives type OpponentPrice, offset 2, while MarketPrice
            // with Offset 2 gives offset 0. A price type missing from the switch keeps the
            // previous rule type.
            OpenImplementRule.value = 0;
            OpenImplementRule.offset = PoEntity.Offset;
            switch (SelectedPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.MarketPrice:
                    OpenImplementRule.type = FutureBiz.ImplementRuleType.MarketPrice;
                    OpenImplementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    OpenImplementRule.type = FutureBiz.ImplementRuleType.OpponentPrice;
                    break;
                case PlaceOrderPriceType.LastPrice:
                    OpenImplementRule.type = FutureBiz.ImplementRuleType.LastPrice;
                    break;
                case PlaceOrderPriceType.AppointPrice:
                    OpenImplementRule.type = FutureBiz.ImplementRuleType.AppointPrice;
                    OpenImplementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.RestingPrice:
                    OpenImplementRule.type = FutureBiz.ImplementRuleType.RestingOrderPrice;
                    break;
            }
        }

        private void PlaceAdjustOrder(List<FutureBiz.PlaceOrder> poList)
        {
            if (poList == null)
            {
                return;
            }
            // All work below runs on a thread-pool task, so the command returns before the trade
            // center answers.
            Task.Run(() =>
            {
                // The rule is rebuilt here, inside the task, from the price type and offset as
                // they stand when the task runs.
                SetOpenImplementRule();
                for (int i = 0; i < poList.Count; i++)
                {
                    // Overwrites the source on every order, including ones taken from confirmation
                    // entries.
                    poList[i].detail.orderSource = "账户调仓";
                }
                var rtnResult = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, OpenImplementRule);
                if (rtnResult.errCode == 0)
                {
                    // Success asks the dialog to close with a true result.
                    this.OnClosingRequest(new BriviVik.Modules.Common.DialogEventArgs(true));
                }
                else
                {
                    ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_CONNECT, torsafen.ENotifyMsgLevel.Error, string.Format("调仓失败: {0}", rtnResult.errMsg));
                }
                // The list is recorded in order data whether or not the request succeeded.
                DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
            });
        }

        /// <summary>
        /// 计算调仓委托
        /// </summary>
        private List<FutureBiz.PlaceOrder> CalcAdjustPositionOrder()
        {
            // Stays null when GetPoList returns null on the all-account path, which then leads to
            // the null return below.
            List<FutureBiz.PlaceOrder> poList = null;
            var mPositionList = new List<PositionSizeEntity>();
            //根据账户调仓到合约时,根据选中的持仓列表计算下单单量
            if (AdjustPositionParams.AdjustPositionType == AdjustPositionType.CodeIdType)
            {
                mPositionList = selectedPositionList ?? new List<PositionSizeEntity>();
                var mCodeIDList = new List<NativeCodeID>();
                foreach (var mPosition in mPositionList)
                {
                    // Null entries are skipped here but stay in mPositionList, which is still
                    // passed whole to GetPoList.
                    if (mPosition != null)
                    {
                        mCodeIDList.Add(mPosition.CodeID);
                    }
                }
                // Removes duplicates so each contract is passed to GetPoList only once.
                var distinctCodeIDList = mCodeIDList.Distinct().ToList();
                poList = new List<FutureBiz.PlaceOrder>();
                foreach (var mNativeCodeId in distinctCodeIDList)
                {
                    foreach (var mPlaceOrder in TradeHelper.GetPoList(mPositionList, AdjustPositionParams, selectedTradeAccounts, mNativeCodeId))       
                    {
                        poList.Add(mPlaceOrder);
                    }
                }
            }
            else
            {
                // Every other adjust type works from all positions in the data center, not from
                // the selected ones.
                mPositionList = DataManager.Instance.DataCenter.PsData.GetPositionList();
                poList = TradeHelper.GetPoList(mPositionList, AdjustPositionParams, selectedTradeAccounts);
            }

            // Returning early leaves RspPlaceOrderList with its previous entries.
            if (poList == null || poList.Count == 0)
            {
                return null;
            }
            // Rebuilt in the same order as poList, so the confirmation view lists exactly the
            // orders just calculated.
            RspPlaceOrderList.Clear();
            foreach (var po in poList)
            {
                var mPlaceOrderEntity = new PlaceOrderEntity(po);
                // Each entry takes the template's offset, and market price sets it to 0.
                // AppointPrice and RestingPrice get no ShowPlacePrice text here.
                mPlaceOrderEntity.Offset = PoEntity.Offset;
                switch (SelectedPlaceOrderPriceType)
                {
                    case PlaceOrderPriceType.LastPrice:
                        mPlaceOrderEntity.ShowPlacePrice = "最新价";
                        break;
                    case PlaceOrderPriceType.OpponentPrice:
                        mPlaceOrderEntity.ShowPlacePrice = "对手价";
                        break;
                    case PlaceOrderPriceType.MarketPrice:
                        mPlaceOrderEntity.ShowPlacePrice = "市价";
                        mPlaceOrderEntity.Offset = 0;
                        break;
                }
                RspPlaceOrderList.Add(mPlaceOrderEntity);
            }
            return poList;
        }

        /// <summary>
        /// 显示账户交易设置窗口
        /// </summary>
        private void ShowAccountTradeSettingsCmdExecute()
        {
            ((IBasePlaceOrderCommonView)view).ShowAccountUserDefMultiple();
        }
        /// <summary>
        /// Runs the same calculation as AdjustPlaceOrderCmdExecute but opens the adjust prompt
        /// instead of placing orders, and returns without a message when there is nothing to place.
        /// </summary>
        protected void PromptAdjustPlaceOrderCmdExecute()
        {
            var poList = CalcAdjustPositionOrder();
            // Runs even when the calculation returned null, so summaries follow whatever
            // RspPlaceOrderList holds.
            UpdateConfirmPoSummaries();
            bool isNotZero = false;
            // Example: quantities [0, 0, 3] set isNotZero on the third order, while [0, 0] leave
            // it false and the method returns.
            if (poList != null && poList.Count > 0)
            {
                foreach (var po in poList)
                {
                    if (po.quantity != 0)
                    {
                        isNotZero = true;
                        break;
                    }
                }
            }
            if (poList == null || poList.Count < 1 || !isNotZero)
            {
                return;
            }
            this.view.ShowAdjustPlaceOrderPrompt();
        }

        /// <summary>
        /// 调仓执行命令
        /// </summary>
        private void AdjustPlaceOrderCmdExecute()
        {
            var poList = CalcAdjustPositionOrder();
            UpdateConfirmPoSummaries();
            bool isNotZero = false;
            if (poList != null && poList.Count > 0)
            {
                foreach (var po in poList)
                {
                    if (po.quantity != 0)
                    {
                        isNotZero = true;
                        break;
                    }
                }
            }
            // A null, empty or all-zero-quantity list shows an order-quantity error box and
            // nothing is placed.
            if (poList == null || poList.Count < 1 || !isNotZero)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, string.Format("下单失败: {0}", "下单数量错误"));
                return;
            }
            // With confirmation turned off, orders are sent at once. Otherwise the confirmation
            // view shows RspPlaceOrderList and SendAdjustPlaceOrderCmd places them later.
            if (!this.IsShowOrderDialog)
            {
                PlaceAdjustOrder(poList);
            }
            else
            {
                ((IBasePlaceOrderCommonView)view).ShowConfirmPlaceOrder(this,PlaceOrderPane.AdjustPosition);
            }
        }

        private void SendAdjustPlaceOrderCmdExecute()
        {
            // Built from the confirmation entries rather than by recalculating, so unchecked rows
            // are left out.
            var poList = new List<FutureBiz.PlaceOrder>();
            foreach (var po in RspPlaceOrderList)
            {
                if (po.IsChecked)
                {
                    poList.Add(po.PO);
                }
            }
            // The confirmation view is hidden right after the task starts, without waiting for the
            // trade center's answer.
            PlaceAdjustOrder(poList);
            ((IBasePlaceOrderCommonView)view).HideConfirmPlaceOrder();
        }

        private void AdjustToIntentChangedCmdExecute()
        {
            // AllAccount needs only the selected accounts. Every other type also needs the
            // selected positions and returns without change if none were set.
            if (AdjustPositionParams.AdjustPositionType == AdjustPositionType.AllAccount)
            {
                AdjustPositionParams.CalcAdjustPositionParam(selectedTradeAccounts);
            }
            else
            {
                if (selectedPositionList==null)
                {
                    return;
                }
                // Only the first selected position's contract is passed, and a default
                // NativeCodeID is used when the list is empty.
                var nativePositonId = new NativeCodeID();
                var position = selectedPositionList.FirstOrDefault();
                if (position != null)
                {
                    nativePositonId = position.CodeID;
                }
                AdjustPositionParams.CalcAdjustPositionParam(selectedTradeAccounts, selectedPositionList, nativePositonId);
            }
        }
    }
}
