/*
 * Turns the currently selected positions into a list of adjustment (cover or reverse) orders, lets
 * the user choose the price type, offset and algorithm or trade-rule options, and sends the
 * orders. Almost every pricing setter calls AdjustAction, which rebuilds RspPlaceOrderList from
 * SelectedPositionSizes and fires the RefreshdOrderList callback so the grid can redraw. InitData
 * must run before sending so the selection exists. SendCmd validates and either shows the
 * confirmation dialog through the view or sends at once. Sending checks per-account permissions
 * first, then builds an implement rule and submits the orders on a background task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Sys;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Model;
using ZenleTec.Modules.Trade.Services;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart
{
    public class PositionPlaceOrderViewModel : BasePlaceOrderCommon
    {
        /// <summary>
        /// Same view object the base class receives; used to show and hide the confirmation dialog.
        /// </summary>
        private IBasePlaceOrderCommonView view;

        /// <summary>
        /// 调仓单列表刷新回调
        /// </summary>
        public Action RefreshdOrderList;

        #region 调仓参数
        /// <summary>
        /// 多空选择(为空时多空均选中)
        /// </summary>
        public bool? IsLongCheck { get; set; }

        /// <summary>
        /// 是否反向开仓
        /// 有持仓时, 有效
        /// </summary>
        public bool IsCover { get; set; }

        /// <summary>
        /// 发单价格类型
        /// </summary>
        private PlaceOrderPriceType priceType = PlaceOrderPriceType.OpponentPrice;

        /// <summary>
        /// Used by SetOrderPrice for each order and changed on its own, apart from
        /// SelectedPlaceOrderPriceType; setting it does not recompute the orders.
        /// </summary>
        public PlaceOrderPriceType PriceType
        {
            get { return priceType; }
            set
            {
                priceType = value;
                RaisePropertyChanged("PriceType");
            }
        }


        private bool isShowOrderDialog = false; //是否显示调仓单确认界面标识

        /// <summary>
        /// 显示调仓单确认界面标识
        /// </summary>
        public bool IsShowOrderDialog
        {
            get { return isShowOrderDialog; }
            set
            {
                isShowOrderDialog = value;
                RaisePropertyChanged("IsShowOrderDialog");

                // Also stored in the global settings, so the choice outlives this view model.
                SysGlobals.SetIsShowOrderDialogSetting(value);
            }
        }

        private bool isJump2Order = false; //是否跳转到报单查询标识

        /// <summary>
        /// 跳转到报单查询标识
        /// </summary>
        public bool IsJump2Order
        {
            get { return isJump2Order; }
            set
            {
                isJump2Order = value;
                RaisePropertyChanged("IsJump2Order");

                // Stored globally as well; PlaceAdjustOrder reads it after submission to decide
                // whether to open the account pages.
                SysGlobals.SetIsJump2OrderSetting(value);
            }
        }

        /// <summary>
        /// 启用交易规则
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

        /// <summary>
        /// 设置算法交易
        /// </summary>
        private GoodsAlgorithmTradeSetting m_AlgoSetting;

        /// <summary>
        /// 启用算法交易
        /// </summary>
        private bool isEnableTemplate;

        public bool EnableTemplate
        {
            get { return isEnableTemplate; }
            set
            {
                // If any selected account lacks the algorithm-trading permission, the value is not
                // stored, and raising PropertyChanged makes bound controls read back the unchanged
                // value.
                if (CheckTradeAccountRight(value))
                {
                    RaisePropertyChanged("EnableTemplate");
                    return;
                }

                if (value == isEnableTemplate)
                    return;

                isEnableTemplate = value;
                RaisePropertyChanged("EnableTemplate");

                if (m_AlgoSetting != null)
                    m_AlgoSetting.EnableAlgo = value;
            }
        }

        //检查算法交易权限
        private bool CheckTradeAccountRight(bool enableTemplate)
        {
            // Only turning the feature on is checked; turning it off always passes.
            if (enableTemplate)
            {
                var list = new List<string>();
                foreach (var position in this.SelectedPositionSizes)
                {
                    var TradeAcc = position.GetTradeAccountID();
                    if (!TradeHelper.GetTradeAccPermissionStatus(position.GetTradeAccountID(),
                        torsafen.NativePrivilegeType.PTA_ALGOTRADE))
                    {
                        // All accounts without the permission are collected so one message can
                        // list them, separated by semicolons.
                        list.Add(TradeAcc.tradeId);
                    }
                }
                if (list.Count > 0)
                {
                    ClientMessage.ShowMessage("错误",
                        torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        torsafen.ENotifyMsgLevel.Error,
                        string.Format("启用算法交易失败, 以下帐户没有权限: {0}",
                            string.Join(";", list)));
                    // Returning true means the check failed, the opposite of a success flag.
                    return true;
                }
            }
            return false;
        }

        //检查高频交易权限
        private bool CheckTradeAccountHighFreqRight(bool enable)
        {
            // Checks the same privilege as CheckTradeAccountRight and returns true when at least
            // one selected account lacks it.
            if (enable)
            {
                var list = new List<string>();
                foreach (var position in this.SelectedPositionSizes)
                {
                    var TradeAcc = position.GetTradeAccountID();
                    if (!TradeHelper.GetTradeAccPermissionStatus(position.GetTradeAccountID(),
                        torsafen.NativePrivilegeType.PTA_ALGOTRADE))
                    {
                        list.Add(TradeAcc.tradeId);
                    }
                }
                if (list.Count > 0)
                {
                    ClientMessage.ShowMessage("错误",
                        torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        torsafen.ENotifyMsgLevel.Error,
                        string.Format("启用算法交易失败, 以下帐户没有权限: {0}",
                            string.Join(";", list)));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set by InitData; AdjustAction treats null as no selection and leaves just a placeholder
        /// row.
        /// </summary>
        private List<PositionSizeEntity> selectedPositionSizes;

        /// <summary>
        /// 当前选中的持仓
        /// </summary>
        public List<PositionSizeEntity> SelectedPositionSizes
        {
            get { return selectedPositionSizes; }
            set { selectedPositionSizes = value; }
        }

        /// <summary>
        /// Decides whether the price-type list offers a manual price; InitData sets it to true only
        /// when all selected positions share one contract.
        /// </summary>
        private bool withAppointPrice = true;//指定价 

        /// <summary>
        /// 发单类型
        /// </summary>
        private object poPriceTypes;

        public object PoPriceTypes
        {
            get
            {
                // Built once and cached until InitData clears it; each entry pairs an enum value
                // with its Description attribute text, so every listed value is expected to carry
                // that attribute.
                if (poPriceTypes == null)
                    poPriceTypes = (
                                from value in PlaceOrderPriceTypeList.GetPoPriceTypes(withAppointPrice).Cast<PlaceOrderPriceType>()
                                let fieldInfo = value.GetType().GetField(value.ToString())
                                let attris = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), true)
                                select new
                                {
                                    Key = (attris[0] as DescriptionAttribute).Description,
                                    Value = value
                                }).ToList();
                return poPriceTypes;
            }
        }

        private PlaceOrderPriceType selectedPlaceOrderPriceType;

        /// <summary>
        /// 发单类型
        /// </summary>
        public PlaceOrderPriceType SelectedPlaceOrderPriceType
        {
            get
            {
                // The getter has a side effect: each read sets the price input visible only for
                // AppointPrice.
                PoPriceVisible = selectedPlaceOrderPriceType == PlaceOrderPriceType.AppointPrice;

                return selectedPlaceOrderPriceType;
            }
            set
            {
                if (value == selectedPlaceOrderPriceType)
                    return;

                selectedPlaceOrderPriceType = value;
                RaisePropertyChanged("SelectedPlaceOrderPriceType");

                // Opponent, last and resting prices show the offset editor; all other types show
                // the price input instead.
                if (value == PlaceOrderPriceType.OpponentPrice ||
                    value == PlaceOrderPriceType.LastPrice ||
                    value == PlaceOrderPriceType.RestingPrice)
                {
                    PoPyVisible = true;
                    PoPriceVisible = false;
                }
                else
                {
                    PoPyVisible = false;
                    PoPriceVisible = true;
                }

                // Market and the listed other-side types hide the price field entirely.
                if (value == PlaceOrderPriceType.MarketPrice ||
                    value == PlaceOrderPriceType.OtFutrFiveLevelToCancel ||
                    value == PlaceOrderPriceType.PriceTypeOtherSide3 ||
                    value == PlaceOrderPriceType.PriceTypeOtherSide5 ||
                    value == PlaceOrderPriceType.PriceTypeOtherSide10)
                    PoPriceHidden = true;
                else
                    PoPriceHidden = false;

                // Reading the property here runs the getter, which resets PoPriceVisible to true
                // only for AppointPrice, so for other types it ends up false even after the else
                // branch above set it true.
                if (SelectedPlaceOrderPriceType != PlaceOrderPriceType.MarketPrice)
                    PriceOffsetEnable = true;
                else
                    PriceOffsetEnable = false;

                // Rebuilds the order list so the new price type appears in the Show price column
                // and the offsets at once.
                AdjustAction();
            }
        }

        private bool poPriceHidden = true;

        /// <summary>
        /// 发单控制-价格显示
        /// </summary>
        public bool PoPriceHidden
        {
            get { return poPriceHidden; }
            set
            {
                if (value == poPriceHidden) return;
                poPriceHidden = value;

                RaisePropertyChanged("PoPriceHidden");
            }
        }


        private bool priceOffsetEnable = true;
        /// <summary>
        /// 发单控制-价格显示
        /// </summary>
        public bool PriceOffsetEnable
        {
            get
            {
                return priceOffsetEnable;
            }
            set
            {
                priceOffsetEnable = value;
                RaisePropertyChanged("PriceOffsetEnable");
            }
        }


        private bool poPriceVisible = true;

        /// <summary>
        /// 发单控制-输入框
        /// </summary>
        public bool PoPriceVisible
        {
            get { return poPriceVisible; }
            set
            {
                if (value == poPriceVisible) return;
                poPriceVisible = value;

                RaisePropertyChanged("PoPriceVisible");
            }
        }

        /// <summary>
        /// 发单控制-挂单价格变动
        /// </summary>
        private double poEntityPrice;

        public double PoEntityPrice
        {
            get { return poEntityPrice; }
            set
            {
                poEntityPrice = value;
                RaisePropertyChanged("PoEntityPrice");
                // Recomputes so a manually entered price shows up in the rows right away when
                // AppointPrice is selected.
                AdjustAction();
            }
        }

        /// <summary>
        /// 基础价变动
        /// </summary>
        private int normOffset;

        public int NormOffset
        {
            get { return normOffset; }
            set
            {
                normOffset = value;
                RaisePropertyChanged("NormOffset");
                // Every offset change rebuilds the order list; rows whose type is not AppointPrice
                // show this offset.
                AdjustAction();
            }
        }

        private bool poPyVisible;

        /// <summary>
        /// 发单控制-基础价
        /// </summary>
        public bool PoPyVisible
        {

            get { return poPyVisible; }
            set
            {
                if (value == poPyVisible) return;
                poPyVisible = value;

                RaisePropertyChanged("PoPyVisible");
            }
        }

        private int decDigits = 2;
        public int DecDigits
        {
            get
            {
                // Precision comes from the first selected position's contract; if none is found,
                // the last value read is kept, starting at 2.
                var curPositionSizeEntity = this.SelectedPositionSizes.FirstOrDefault();
                if (curPositionSizeEntity != null)
                {
                    var ctPropertyEntity = DataManager.Instance.DataCenter.ContractPropertyData
                        .GetContractPropertyEntity(curPositionSizeEntity.CodeID.id, true, false);
                    if (ctPropertyEntity != null)
                    {
                        decDigits = ctPropertyEntity.DecDigits;
                    }
                }

                return decDigits;
            }
        }

        //最小变动价位
        public double PriceTick
        {
            get
            {
                // One price tick is 10 to the power of minus DecDigits; for example 2 digits give
                // 0.01 and 0 digits give 1.
                return Math.Pow(10, -1 * DecDigits);
            }
        }
        #endregion

        public PositionPlaceOrderViewModel(IBasePlaceOrderCommonView view) : base(view)
        {
            this.view = view;
            m_AlgoSetting = new GoodsAlgorithmTradeSetting();
            
            var sysSettingService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ISysSettingService>();
            m_AlgoSetting.UpdateTemplateSetting(sysSettingService.SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate);

            // Goes through the setter, so unless OpponentPrice is already the current value, the
            // visibility flags are set and AdjustAction runs with no selection, which leaves one
            // placeholder row.
            SelectedPlaceOrderPriceType = PlaceOrderPriceType.OpponentPrice;
        }

        #region 初始数据
        public void InitData(List<PositionSizeEntity> positionSizes)
        {
            this.SelectedPositionSizes = positionSizes;
            var firstPositionInfo = SelectedPositionSizes.FirstOrDefault();
            if (firstPositionInfo != null)
            {
                // Written to the field rather than the property so no recompute happens here;
                // NormOffset below triggers it once.
                poEntityPrice = firstPositionInfo.LastPrice;
            }

            // Two selected positions on different contracts cannot share one manual price, so
            // AppointPrice is dropped from the list; a single contract or an empty selection keeps
            // it.
            withAppointPrice = SelectedPositionSizes.Select(it => it.CodeID).Distinct().Count() <= 1;
            // Clearing the cache makes PoPriceTypes rebuild with the new withAppointPrice value on
            // its next read.
            poPriceTypes = null;

            //基础价
            NormOffset = SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AdjustOffset;
            // These setters write the values back into the global settings as well.
            IsShowOrderDialog = SysGlobals.GlSysSettings.SysTradeSettings.IsShowOrderPromptBox;
            IsJump2Order = SysGlobals.GlSysSettings.SysTradeSettings.IsJump2Order;
        }
        #endregion

        #region 页面动作

        //固定指定订单来源
        public bool IsFixedOrderSource { get; set; } = false;

        private DelegateCommand sendCmd;

        /// <summary>
        /// 发单按钮命令
        /// </summary>
        public DelegateCommand SendCmd
        {
            get
            {
                return sendCmd ?? (sendCmd = new DelegateCommand(SendCmdExecute));
            }
        }

        /// <summary>
        /// 发送调仓命令
        /// </summary>
        private void SendCmdExecute()
        {
            // Recomputes first so the validation and the dialog see orders built from the latest
            // settings.
            var tmpPoList = AdjustAction();

            var isSuccess = ValidatePlaceOrder();
            if (!isSuccess) return;

            // Every row gets the same source label, which SendPlaceOrderCmdExecute later maps to
            // the position-order permission check.
            foreach (var entity in RspPlaceOrderList)
            {
                entity.UseAssistant = false;
                entity.OrderSource = "交易师";
            }

            IsFixedOrderSource = true;
            UpdateConfirmPoSummaries();

            if (IsShowOrderDialog)
            {
                // With the dialog on, sending is left to the dialog; an OK result only closes it
                // here.
                var ret = view.ShowConfirmPlaceOrder(this, PlaceOrderPane.AccPosition);
                if (ret == true)
                {
                    view.HideConfirmPlaceOrder();
                    return;
                }
            }
            else
            {
                // Without the dialog, orders go out at once, still subject to the permission
                // check.
                SendPlaceOrderCmdExecute();
            }
        }

        public DelegateCommand SendAdjustPlaceOrderCmd
        {
            get
            {
                return sendAdjustPlaceOrderCmd ?? (sendAdjustPlaceOrderCmd = new DelegateCommand(SendPlaceOrderCmdExecute));
            }
        }

        private DelegateCommand sendAdjustPlaceOrderCmd;

        /// <summary>
        /// 发送命令
        /// </summary>
        public void SendPlaceOrderCmdExecute()
        {
            var rspPlaceOrderList = new List<torsafen.FutureBiz.PlaceOrder>();

            var noPermTrdAccountList = new Dictionary<torsafen.NativeTradeAccountID, string>();

            foreach (var entity in RspPlaceOrderList)
            {
                // Rows the user unchecked are skipped, so neither their permission nor their order
                // counts.
                if (!entity.IsChecked) continue;
                //常用-普通下单-正向开仓
                if (string.Compare(entity.OrderSource, "普通下单") == 0 || string.Compare(entity.OrderSource, "交易师") == 0)
                {
                    var ret = TradeHelper.GetTradeAccPermissionStatus(entity.PO.tradeAcc,
                        torsafen.NativePrivilegeType.PTA_POSORDER);
                    if (!ret)
                    {
                        // Keyed by account, so an account with several orders appears once in the
                        // warning.
                        noPermTrdAccountList[entity.PO.tradeAcc] = entity.TradeId;
                        continue;
                    }
                }
                else if (string.Compare(entity.OrderSource, "调仓") == 0)
                {
                    var ret = TradeHelper.GetTradeAccPermissionStatus(entity.PO.tradeAcc,
                        torsafen.NativePrivilegeType.PTA_CONTRACTTRANSFER);
                    if (!ret)
                    {
                        noPermTrdAccountList[entity.PO.tradeAcc] = entity.TradeId;
                        continue;
                    }
                }
                rspPlaceOrderList.Add(entity.PO);
            }
            if (noPermTrdAccountList.Count > 0)
            {
                ClientMessage.ShowMessage("提示",
                    torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    torsafen.ENotifyMsgLevel.Warning,
                    "帐户:" + string.Join(",", noPermTrdAccountList.Values.ToArray()) + "没有权限!");

                // One account without permission blocks the whole batch and nothing is sent.
                return;
            }

            PlaceAdjustOrder(rspPlaceOrderList);
            // Hides the dialog even when sending ran with no dialog shown, which does nothing in
            // that case.
            view.HideConfirmPlaceOrder();
        }

        //发单校验
        protected bool ValidatePlaceOrder()
        {
            var canPlaceOrder = true;
            foreach (var poEntity in RspPlaceOrderList)
            {
                // Stops at the first row with quantity zero or less, so only one warning is shown
                // however many rows fail.
                if (poEntity.Quantity <= 0)
                {
                    canPlaceOrder = false;
                    ClientMessage.ShowMessage("提示", 
                        torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        torsafen.ENotifyMsgLevel.Warning, 
                        string.Format("{0}", "下单数量不能为0手"));
                    break;
                }
            }

            if (EnableTemplate)
            {
                // Validation also switches the algorithm flag on so the template check below and
                // sending use an enabled setting.
                if (m_AlgoSetting != null)
                    m_AlgoSetting.EnableAlgo = true;

                bool ret = CAlgorithmTradeHelper.Instance.ValidatingSendOrderAlgoTemplate(m_AlgoSetting.Template);
                if (!ret)
                {
                    canPlaceOrder = false;
                    ClientMessage.ShowMessage("提示", 
                        torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        torsafen.ENotifyMsgLevel.Warning, "请设置品种的算法交易模板");
                }
            }

            // The quantity and template checks both run, so both warnings may appear for one
            // click.
            return canPlaceOrder;
        }

        #endregion

        #region 计算调仓
        private List<torsafen.FutureBiz.PlaceOrder> AdjustAction()
        {
            List<torsafen.FutureBiz.PlaceOrder> adjustOrders = null;
            // With no selection, the list keeps whatever rows it has and gets one empty
            // placeholder if it is empty, so the grid never ends up with zero rows.
            if (this.SelectedPositionSizes == null)
            {
                if (RspPlaceOrderList.Count == 0)
                {
                    RspPlaceOrderList.Add(new PlaceOrderEntity());
                }
                return adjustOrders;
            }

            foreach (var position in this.SelectedPositionSizes)
            {
                // Null ticks both sides, true only long, false only short.
                position.LongChecked = IsLongCheck == null || IsLongCheck == true;
                position.ShortChecked = IsLongCheck == null || IsLongCheck == false;
            }

            // The calculation receives a new list holding the same position objects, not
            // SelectedPositionSizes itself.
            var sourceList = new List<PositionSizeEntity>();
            foreach (var entity in this.SelectedPositionSizes)
            {
                sourceList.Add(entity);
            }

            // The last argument is the negation of IsCover, so it is false for cover calculations
            // and true for reverse ones.
            var param = TradeHelper.GetAdjustParamList(sourceList, true, !IsCover);

            if (IsCover)
                adjustOrders = DataManager.Instance.AdjustPositionClr.ComputeOrderForCover(param);
            else
                adjustOrders = DataManager.Instance.AdjustPositionClr.ComputeOrderForReverse(param);

            // The list is replaced as a whole on each recompute, so per-row edits such as
            // IsChecked do not survive a settings change.
            RspPlaceOrderList.Clear();
            foreach (var po in adjustOrders)
            {
                if (IsFixedOrderSource)
                {
                    po.detail.orderSource = "交易师";
                }
                po.detail.codeId.GetTickDeepLevelEntity();
                // Sets the order type and, for opponent price, the book price from PriceType,
                // while the displayed text below follows SelectedPlaceOrderPriceType.
                SetOrderPrice(po, this.PriceType);

                var poEntity = new PlaceOrderEntity(po);
                // A manual price is shown as the formatted number with offset 0; every other type
                // shows its type name together with NormOffset.
                if (selectedPlaceOrderPriceType == PlaceOrderPriceType.AppointPrice)
                {
                    //手动定价
                    poEntity.ShowPlacePrice = CommonHelper.FormatNumberString(PoEntityPrice, poEntity.CodeId);
                    poEntity.Offset = 0;
                }
                else
                {
                    poEntity.ShowPlacePrice = CommonHelper.GetPriceTypeString(selectedPlaceOrderPriceType);
                    poEntity.Offset = NormOffset;
                }

                RspPlaceOrderList.Add(poEntity);
            }

            // Keeps one empty row when the calculation yields no orders.
            if (RspPlaceOrderList.Count == 0)
            {
                RspPlaceOrderList.Add(new PlaceOrderEntity());
            }

            if (RefreshdOrderList != null)
                RefreshdOrderList();

            return adjustOrders;
        }

        /// <summary>
        /// 设置发单方式(市价单,最新价)
        /// </summary>
        /// <param name="po"></param>
        /// <param name="priceType"></param>
        private void SetOrderPrice(torsafen.FutureBiz.PlaceOrder po, PlaceOrderPriceType priceType)
        {
            // Only MarketPrice gives a market order; every other type is sent as a limit order.
            po.detail.orderPriceType = (priceType == PlaceOrderPriceType.MarketPrice)
                ? torsafen.FutureBiz.OrderPriceType.OT_FUTR_MARKET
                : torsafen.FutureBiz.OrderPriceType.OT_LIMIT;

            var tickEntity = po.detail.codeId.GetTickDeepLevelEntity();
            // Without tick data the order keeps whatever price the calculation gave it.
            if (tickEntity == null)
                return;
            if (priceType == PlaceOrderPriceType.OpponentPrice)
            {
                //最新价
                po.detail.price = po.detail.direct.IsBuy() ? tickEntity.Ask0 : tickEntity.Bid0;
            }
        }

        //获取指定规则类型
        protected virtual torsafen.FutureBiz.ImplementRule GetOpenImplementRule()
        {
            // The offset starts as NormOffset; manual and market prices reset it to 0 below, so
            // the offset only applies to the book-based types.
            var implementRule = new torsafen.FutureBiz.ImplementRule { offset = NormOffset };

            // Types not listed here, such as the other-side levels, keep the rule's default type
            // and NormOffset.
            switch (SelectedPlaceOrderPriceType)
            {
                case PlaceOrderPriceType.AppointPrice:
                    implementRule.type = torsafen.FutureBiz.ImplementRuleType.AppointPrice;
                    implementRule.value = PoEntityPrice;
                    implementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.MarketPrice:
                    implementRule.type = torsafen.FutureBiz.ImplementRuleType.MarketPrice;
                    implementRule.offset = 0;
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    implementRule.type = torsafen.FutureBiz.ImplementRuleType.LastPrice;
                    break;
                case PlaceOrderPriceType.LastPrice:
                    implementRule.type = torsafen.FutureBiz.ImplementRuleType.OpponentPrice;
                    break;
                case PlaceOrderPriceType.RestingPrice:
                    implementRule.type = torsafen.FutureBiz.ImplementRuleType.OpponentPrice;
                    break;
            }
            return implementRule;
        }

        /// <summary>
        /// 自动调仓发单
        /// </summary>
        /// <param name="poList"></param>
        private void PlaceAdjustOrder(List<torsafen.FutureBiz.PlaceOrder> poList)
        {
            // Null ends the send quietly; an empty list still reaches the request below.
            if (poList == null)
                return;

            //算法交易参数设置
            foreach (var po in poList)
            {
                if (EnableTemplate)
                {
                    // Order type is a bit field: 1 marks algorithm trading and 2 marks trade
                    // rules, so enabling both gives 1 | 2 = 3.
                    const int orderTypeAlgo = 1;//CommandOrderType.CCommandFlagAlgorithmEnabled

                    m_AlgoSetting.EnableAlgo = true;
                    // The same template JSON is attached to every order in the batch.
                    var jsonData = ObjectToJsonStringHelper.ObjectToString(m_AlgoSetting.Template.ConvertToApi()); //算法交易模板转化为json串

                    //启用算法交易
                    po.orderType = orderTypeAlgo;
                    po.algorithmTradeDatas = jsonData;
                }
                else//停止使用模版
                {
                    // Resets both fields so an order without the algorithm carries no template
                    // data.
                    po.orderType = 0;
                    po.algorithmTradeDatas = null;
                }
                //调整交易规则订单类型
                if (EnableTradeRule)
                {
                    //位操作才准确 CCommandFlagTradeRuleEnabled
                    po.orderType |= 2;
                }
            }


            // The request runs off the UI thread, so the send command returns before the server
            // answers.
            Task.Run(() =>
            {
                //持仓轧差指定发单方式,会取消(OrderPriceType)报单中的其他指定发单方式
                var implementRule = GetOpenImplementRule();
                var ret = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList, implementRule);
                if (!ret.Succcess)
                {
                    ClientMessage.ShowMessage(string.Empty,
                        torsafen.ENotifyMsgType.G_MSG_TRADE_NOTIFY,
                        torsafen.ENotifyMsgLevel.Error,
                        string.Format("调仓失败: {0}", ret.errMsg));
                }

                // The list is stored in order data even when the request failed.
                DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);

                if (IsJump2Order)
                {
                    // The page switch is marshalled back to the main form's thread and skipped
                    // when there is no main form.
                    AppHelper.MainForm?.Invoke(new Action(() =>
                    {
                        Microsoft.Practices.ServiceLocation.ServiceLocator.Current
                            .GetInstance<IModuleService>().ShowAccountPages();
                    }));
                }
            });
        }
        #endregion
    }
}
