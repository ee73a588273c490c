/*
 * Holds the state of an order-entry window: the current contract code, the contract entity shown
 * in the input box, and the price-type and trigger settings that are written into the two pending
 * orders PoEntity and TriggerPoEntity. A code change moves through CurrentCPEntity or SetCPEntity,
 * which filter the entity by InputGoodsType, then through SetCodeId, which updates the multi-goods
 * code lists, switches the market-data subscription and notifies CodeIDChanged. Adding, removing
 * or resetting custom and imported items keeps RspPlaceOrderList, TradeAccPostionList and the
 * stock or future code list in step with each other. Many setters then recompute derived flags
 * such as OrderColor, PoPriceHidden or OrderPriceText. PoEntity and TriggerPoEntity must be
 * assigned before the price-type, price and direction setters run, because those setters write
 * straight into them.
 */
namespace DalnoTia.Modules.Trader.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using torsafen;
    using torsafen.FutureBiz;
    using LanroVik;
    using BriviVik.Common;
    using BriviVik.Modules.Entities;
    using BriviVik.Modules.Model;
    using BriviVik.Modules.Services;
    using DalnoTia.Modules.Trader.Common;
    using DalnoTia.Modules.Trader.Services;

    public partial class BaseTradeViewModel : BasePlaceOrderViewModel
    {
        #region 成员变量

        /// <summary>
        /// 保存下单窗口接口，用于直接main周期
        /// </summary>
        protected DalnoTia.Modules.Trader.Interface.IPlaceOrderView placeOrderView;

        /// <summary>
        /// 保存下单界面，用于直接调用对应的函数
        /// </summary>
        protected System.Windows.Forms.Control control;
        #endregion

        /// <summary>
        /// 品种分类已经变动的事件
        /// </summary>
        public Action<torsafen.NativeCodeID> CodeCategoryChanged { get; set; }
        /// <summary>
        /// 商品输入框类型
        /// </summary>
        public EInputGoodsType InputGoodsType { get; set; }

        /// <summary>
        /// 是否是普通菜单栏方式的下单窗口
        /// </summary>
        public bool IsCommonPlaceOrder = false;

        /// <summary>
        /// 是否是期指菜单栏方式的下单窗口
        /// </summary>
        protected bool PlaceOrderWizardFlag = false;

        /// <summary>
        /// 品种变动通知
        /// </summary>
        public Action<torsafen.NativeCodeID> CodeIDChanged;

        /// <summary>
        /// The setter goes through SetCodeId with the linked notification turned on. Assigning a
        /// value equal to the current code does nothing.
        /// </summary>
        public torsafen.NativeCodeID CurrentCodeId
        {
            get => currentCodeId;
            set
            {
                SetCodeId(value, true);
            }
        }

        #region 当前品种委托方向标志状态

        public System.Drawing.Color OrderColor
        {
            get
            {
                // The getter recomputes the flag itself, so the colour is correct even if
                // RaiseOrderColorChanged was never called. Because this updates
                // m_lastOrderColorFlag, a RaiseOrderColorChanged that follows finds no change and
                // raises nothing.
                checkOrderColorFlagChange();

                // Flag 0 (no sell side) and flag 1 (sell side only) each map to a fixed RGB
                // colour. Flag 2 (both buy and sell orders) falls through to Blue.
                switch (m_lastOrderColorFlag)
                {
                    case 0:
                        return System.Drawing.Color.FromArgb(200, 61, 61);
                    case 1:
                        return System.Drawing.Color.FromArgb(43, 177, 99);
                    default:
                        return System.Drawing.Color.Blue;
                }
            }
        }
        /// <summary>
        /// Raises the OrderColor notification only when the recomputed flag differs from the last
        /// stored one, so repeated calls with unchanged orders stay silent.
        /// </summary>
        public void RaiseOrderColorChanged()
        {
            if (checkOrderColorFlagChange())
            {
                RaisePropertyChanged("OrderColor");
            }
        }

        /// <summary>
        /// Derives the colour flag and returns true only if it changed. With no response orders,
        /// the single PoEntity decides: sell gives 1, otherwise 0. With response orders, any sell
        /// gives 1, or 2 if a buy also exists, and buys only give 0. For example, one buy and one
        /// sell order give 2.
        /// </summary>
        private bool checkOrderColorFlagChange()
        {
            int orderColorFlag = 0;

            // An empty response list means nothing is queued yet, so the direction typed into the
            // main order is used instead.
            if (RspPlaceOrderList.IsNullOrEmpty())
            {
                if (null != PoEntity && PoEntity.Direct.IsSell())
                {
                    orderColorFlag = 1;
                }
            }
            else
            {
                if (RspPlaceOrderList.Any(c => c.Direct.IsSell()))
                {
                    orderColorFlag = RspPlaceOrderList.Any(c => c.Direct.IsBuy()) ? 2 : 1;
                }
            }

            if (m_lastOrderColorFlag == orderColorFlag)
            {
                return false;
            }
            m_lastOrderColorFlag = orderColorFlag;
            return true;
        }
        #endregion

        /// <summary>
        /// Last flag computed by checkOrderColorFlagChange. It starts at 0, so the first check
        /// raises nothing if it also finds 0.
        /// </summary>
        private int m_lastOrderColorFlag = 0;

        #region 输入框
        /// <summary>
        /// 输入框代码，可用于二次控制
        /// </summary>
        /// <param name="codeID"></param>
        /// <param name="ignoreCode">是否强制品种不计算策略（强制计算）</param>
        private void SetCodeId(NativeCodeID codeID,bool sendgangedmsg, bool ignoreCode = false)
        {
            // Equal codes return at once, which avoids an unsubscribe and resubscribe to the same
            // market data.
            if (codeID.Equals(currentCodeId))
            {
                return;
            }
            // The multi-goods lists are updated before currentCodeId changes, so they see the new
            // code while the old one is still current.
            SetCodeIDs(codeID, ignoreCode);
            // The old id is unsubscribed before currentCodeId is overwritten. After that line its
            // value is no longer available.
            SubscribeHelper.UnSubscribeMarketData(currentCodeId.id);
            if (string.IsNullOrEmpty(codeID.code))
            {
                // An empty code is replaced by the system default code, so currentCodeId is not
                // left with an empty code here.
                currentCodeId = SysGlobals.GetDefaultCodeID(false, true);
            }
            else
            {
                currentCodeId = codeID;
            }

            RaisePropertyChanged("CurrentCodeId");
            SetContractCode(currentCodeId, sendgangedmsg, ignoreCode);
            // The subscription is opened for the stored code. When the default was substituted,
            // that is the default's id.
            SubscribeHelper.SubscribeMarketData(currentCodeId.id);

            IsRefresh = true;
            //品种变动
            CodeIDChanged?.Invoke(codeID);
        }

        /// <summary>
        /// Applies only in multi-goods mode with a non-blank code. A futures contract goes to
        /// FutureCodeIDList and anything else to StockCodeIDList.
        /// </summary>
        private void SetCodeIDs(NativeCodeID codeID, bool ignoreCode = false)
        {
            if (!this.IsMulGoods || string.IsNullOrWhiteSpace(codeID.code))
            {
                return;
            }

            //期货，期权，期指组合期权(按类别来判断)
            bool isReplaced = false;
            if (codeID.IsFutureContract())
            {
                // The list is replaced only when it holds 0 or 1 entries. It then holds just the
                // new code, and lists with 2 or more entries are left as they are. If the list is
                // null, the lifted comparison null < 2 is false, so nothing happens.
                if (FutureCodeIDList?.Count < 2)
                {
                    FutureCodeIDList.Clear();
                    FutureCodeIDList.Add(codeID);
                    isReplaced = true;
                }
            }
            else
            {
                if (StockCodeIDList?.Count < 2)
                {
                    StockCodeIDList.Clear();
                    StockCodeIDList.Add(codeID);
                    isReplaced = true;
                }
            }

            this.RaisePropertyChanged("OrderTypeDesc");
            this.RaisePropertyChanged("MulGoodsDesc");

            // The account position list is rebuilt only when a list was actually replaced and
            // neither the caller nor the selected rule type asks to ignore the code.
            if (isReplaced && !ignoreCode && !PlaceOrderRuleTypeList.IsIgnoreCode(SelectedPlaceOrderRuleType))
            {
                this.SetTradeAccPositionList();
            }
        }

        /// <summary>
        /// 删除指定的品种
        /// </summary>
        /// <param name="codeIDs"></param>
        /// <param name="setPosList"></param>
        public void RemoveCodeIDs(List<NativeCodeID> codeIDs, bool setPosList = true)
        {
            if (null == codeIDs)
            {
                return;
            }

            // The list is chosen by the window's stock mode, not by each removed code's own
            // category.
            var target = this.IsStock ? StockCodeIDList : FutureCodeIDList;

            foreach (var item in codeIDs)
            {
                target?.Remove(item);
            }

            // Runs only when the call removed at least one code and emptied the list. The window
            // is then reset to an empty contract: the tick cache is cleared and currentCodeId.code
            // is set to empty directly. This skips SetCodeId, so no unsubscribe happens and
            // CodeIDChanged is not invoked.
            if (null != target && codeIDs.Count > 0 && target.Count == 0)
            {
                SetCPEntity(GetEmptyCodeExtity(), false);
                CurrentTickEntity = null;
                currentCodeId.code = string.Empty;
                this.IsRefresh = true;
            }

            this.RaisePropertyChanged("OrderTypeDesc");
            this.RaisePropertyChanged("MulGoodsDesc");

            // A caller that rebuilds positions itself passes false, which also skips the colour
            // refresh.
            if (setPosList && !PlaceOrderRuleTypeList.IsIgnoreCode(SelectedPlaceOrderRuleType))
            {
                this.SetTradeAccPositionList();
                RaiseOrderColorChanged();
            }
        }

        /// <summary>
        /// 清空代码及相关的信息
        /// </summary>
        public void ClearCodeAndInfos()
        {
            // Clears the code list for the current mode along with all queued orders and position
            // rows. Like RemoveCodeIDs, it blanks the code directly instead of going through
            // SetCodeId.
            var target = this.IsStock ? StockCodeIDList : FutureCodeIDList;
            target?.Clear();
            RspPlaceOrderList.Clear();
            TradeAccPostionList.Clear();

            SetCPEntity(GetEmptyCodeExtity(), false);
            CurrentTickEntity = null;
            currentCodeId.code = string.Empty;

            this.RaisePropertyChanged("OrderTypeDesc");
            this.RaisePropertyChanged("MulGoodsDesc");
            RaiseOrderColorChanged();
            this.IsRefresh = true;
        }
        /// <summary>
        /// 获取用于清除下单，委托判断的CodeInfo
        /// </summary>
        /// <returns></returns>
        public ContractPropertyEntity GetEmptyCodeExtity()
        {
            // The result has code set to a single space, id 0 and category "-". Other fields come
            // from CurrentCodeId.
            var codeID = CurrentCodeId;
            codeID.code = " ";
            codeID.id = 0;
            return new ContractPropertyEntity(codeID) { CategoryName = "-" };
        }

        /// <summary>
        /// 手动添加，批量导入品种
        /// </summary>
        /// <param name="infos"></param>
        public void AddCustomInfos(List<TraderAddCustomInfo> infos)
        {
            // Duplicate codes among the infos are collapsed with Distinct before they are added.
            AddCodeIDs(infos.Select(c => c.CodeID).Distinct().ToList());
            // Existing orders for the same account and code pair are dropped first, so
            // re-importing a pair replaces its order instead of adding a second one.
            RspPlaceOrderList.RemoveAll(c => infos.Exists(d => d.AccountID.Equals(c.PO.tradeAcc) && d.CodeID.Equals(c.CodeId)));
            //根据指定的列表，创建下单列表
            var poList = TradeHelper.GetAccCustomPoListByInfos(this.positionSizeList, !PlaceOrderRuleTypeList.IsAdjustAcc(SelectedPlaceOrderRuleType), infos);
            var list = AddPlaceOrder2RspOrders(poList, SelectedPlaceOrderPriceType, false);

            // The row count is saved before reading so that only rows appended by this call get
            // initial positions. For example, with 3 rows before and 5 after, GetRange(3, 2)
            // covers the two new rows.
            var oldAccPostionCount = tradeAccPostionList.Count;
            // The ref field tradeAccPostionList is passed, so the helper can add rows to the same
            // collection the TradeAccPostionList property exposes. Its result is the set of rows
            // whose quantities are set below.
            var tempList = PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, list, false);

            if (TradeAccPostionList.Count > oldAccPostionCount)
            {
                TradeHelper.SetTradeAccPosition(TradeAccPostionList.ToList().GetRange(oldAccPostionCount, TradeAccPostionList.Count - oldAccPostionCount), 
                    this.positionSizeList);
            }

            TradeHelper.SetTradeAccPositionQuantity(tempList, list);

            RaiseOrderColorChanged();

        }

        /// <summary>
        /// 移除指定的下单列表
        /// </summary>
        /// <param name="items"></param>
        public void RemoveCustomItems(List<TradeAccPositionEntity> items)
        {
            // Each item removes the orders that match both its account and its code.
            items.ForEach(item =>
            {
                RspPlaceOrderList.RemoveAll(c => item.TradeAcc.Equals(c.PO.tradeAcc) && item.CodeId.Equals(c.CodeId));
            });

            // Collects the codes that no longer have any remaining order, so a code still used by
            // another account stays in the code list.
            var newCodeIDs = items.Where(c => !RspPlaceOrderList.Exists(d => c.CodeId.Equals(d.CodeId)))
                                        .Select(c => c.CodeId)
                                        .Distinct()
                                        .ToList();
            if (!newCodeIDs.IsEmpty())
            {
                // setPosList is false because the rows are removed directly below. If this empties
                // the code list, the current contract is reset as in RemoveCodeIDs.
                RemoveCodeIDs(newCodeIDs, false);
            }

            // The row removals run inside one BatchUpdate scope on the collection.
            using (TradeAccPostionList.BatchUpdate())
            {
                items.ForEach(item =>
                {
                    TradeAccPostionList.Remove(item);
                });
            }

            RaiseOrderColorChanged();
        }
        #endregion

        #region 导入
        /// <summary>
        /// Discards all queued orders and rows, then rebuilds positions with
        /// SetTradeAccPositionList. Rows are read back from the order list only for the custom
        /// adjust rule type. Quantities and the reset check run in every mode.
        /// </summary>
        public void ResetImportInfos()
        {
            RspPlaceOrderList.Clear();
            TradeAccPostionList.Clear();
            this.SetTradeAccPositionList();

            if (PlaceOrderRuleTypeList.IsAdjustCustom(SelectedPlaceOrderRuleType))
            {
                PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, RspPlaceOrderList, true);
                TradeHelper.SetTradeAccPosition(TradeAccPostionList, this.positionSizeList);
            }

            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();

            RaiseOrderColorChanged();

        }
        #endregion
        /// <summary>
        /// The getter never returns null. When the field is null, for example after SetCPEntity
        /// rejected a contract, it is replaced by a new empty entity.
        /// </summary>
        public ContractPropertyEntity CurrentCPEntity
        {
            get
            {
                currentCPEntity = currentCPEntity ?? new ContractPropertyEntity();
                return currentCPEntity;
            }
            set
            {
                // The setter always sends the linked notification and never forces strategy
                // calculation.
                SetCPEntity(value, true);
            }
        }

        /// <summary>
        /// 输入框代码，可用于二次控制
        /// </summary>
        /// <param name="contractProperty"></param>
        /// <param name="ignoreCode">是否强制品种不计算策略（强制计算）</param>
        public void SetCPEntity(ContractPropertyEntity contractProperty, bool sendgangedmsg, bool ignoreCode = false)
        {
            // Stock mode keeps only stock contracts, and future mode rejects stock contracts. A
            // rejected entity leaves currentCPEntity null. Any InputGoodsType value not listed
            // leaves the field unchanged.
            switch (InputGoodsType)
            {
                case EInputGoodsType.None:
                    currentCPEntity = contractProperty;
                    break;
                case EInputGoodsType.Future:
                    if (contractProperty != null && contractProperty.CodeID.IsStockContract())
                    {
                        currentCPEntity = null;
                    }
                    else
                    {
                        currentCPEntity = contractProperty;
                    }
                    break;
                case EInputGoodsType.Stock:
                    if (contractProperty != null && contractProperty.CodeID.IsStockContract())
                    {
                        currentCPEntity = contractProperty;
                    }
                    else
                    {
                        currentCPEntity = null;
                    }
                    break;
            }
            RaisePropertyChanged("CurrentCPEntity");
            // Stops after the notification when there is no entity, its code is blank or it
            // already matches the current code. Share settings then keep their previous values.
            if (null == currentCPEntity
                || string.IsNullOrWhiteSpace(currentCPEntity.Code)
                || currentCPEntity.CodeID.Equals(CurrentCodeId))
            {
                return;
            }
            SetCodeId(currentCPEntity.CodeID, sendgangedmsg, ignoreCode);
            //数量步值，基数
            int increShare = 1, baseShare = 1;
            // Share step and base are read from the contract only in stock mode for a stock
            // contract. Otherwise both stay 1, and QunantityUnitDesc keeps its previous text.
            if (IsStock && CurrentCPEntity != null && CurrentCPEntity.CodeID.IsStockContract())
            {
                increShare = CurrentCPEntity.NativeCodeProperty.incrementalShares;
                baseShare = CurrentCPEntity.NativeCodeProperty.baseShares;
                QunantityUnitDesc = CurrentCPEntity.NativeCodeProperty.unitType.ConvertToDescription();
            }


            IncrementalShares = increShare;
            BaseShares = baseShare;
            //设置步值，基数（转换为decimal强制类型）
            SelectedPlaceOrderNumIncrement = (decimal)baseShare;
        }
        #region 深度行情

        /// <summary>
        /// 获取当前行情缓存
        /// </summary>
        public TickDeepLevelEntity CurrentTickEntity { get; set; }
        /// <summary>
        /// 获取当前品种的证券信息
        /// </summary>
        public string CodeInfo
        {
            // Formats its text from CurrentTickEntity, so it depends on the tick cache and not on
            // CurrentCodeId.
            get { return BriviVik.Modules.Smart.Common.PlaceOrderHelper.GetCodeIDInfo(this.CurrentTickEntity); }
        }
        #endregion
        public bool IsStock
        {
            get { return InputGoodsType == EInputGoodsType.Stock; }
        }

        /// <summary>
        /// 触发行情
        /// </summary>
        public int TiggerOffsetMin
        {
            // Starts at 1. Equal values raise no notification.
            get => tiggerOffsetMin;
            set
            {
                if (value == tiggerOffsetMin)
                {
                    return;
                }
                tiggerOffsetMin = value;
                this.RaisePropertyChanged();
            }
        }

        private int tiggerOffsetMin = 1;

        #region 业务界面
        /// <summary>
        /// 解锁合约属性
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
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 展示开始
        /// </summary>
        public bool PoPriceVisible
        {
            get { return poPriceVisible; }
            set
            {
                if (value == poPriceVisible)
                {
                    return;
                }
                poPriceVisible = value;
                this.RaisePropertyChanged();
                // PoPriceHidden is also announced on each change, so bindings on the pair are
                // refreshed together.
                this.RaisePropertyChanged("PoPriceHidden");
            }
        }

        /// <summary>
        /// 是否展示对价文本框
        /// </summary>
        public bool PoPyVisible
        {
            get { return poPyVisible; }
            set
            {
                if (value == poPyVisible)
                {
                    return;
                }
                poPyVisible = value;
                this.RaisePropertyChanged("PoPyVisible");
            }
        }
        /// <summary>
        /// 展示开始
        /// </summary>
        public virtual bool PoPriceHidden
        {
            get { return poPriceHidden; }
            set
            {
                if (value == poPriceHidden)
                {
                    return;
                }
                poPriceHidden = value;
                this.RaisePropertyChanged();
                // PoPriceEnabled is computed as the negation of PoPriceHidden, so its notification
                // is raised here.
                this.RaisePropertyChanged("PoPriceEnabled");
            }
        }
        /// <summary>
        /// 展示开始
        /// </summary>
        public bool PoPriceEnabled
        {
            get { return !PoPriceHidden; }
        }
        /// <summary>
        /// 报价文本框是否使能
        /// </summary>
        public bool PriceOffsetEnable
        {
            get { return priceOffsetEnable; }
            set
            {
                if (value == priceOffsetEnable)
                {
                    return;
                }
                priceOffsetEnable = value;
                this.RaisePropertyChanged("PriceOffsetEnable");
            }
        }

        public DevExpress.Mvvm.DelegateCommand TemplateSettingCommand
        {
            // The command is created on first access and then cached.
            get { return templateSettingCommand ?? (templateSettingCommand = new DevExpress.Mvvm.DelegateCommand(TemplateSettingCmdExecute)); }
        }
        public DevExpress.Mvvm.DelegateCommand HighFreqSettingCommand
        {
            get { return highFreqSettingCommand ?? (highFreqSettingCommand = new DevExpress.Mvvm.DelegateCommand(HighFreqSettingCmdExecute)); }
        }

        public PlaceOrderPriceType SelectedPlaceOrderPriceType
        {
            get
            {
                // Every read sets PoPriceVisible to whether the type is AppointPrice. This
                // overrides any visibility chosen earlier.
                PoPriceVisible = selectedPlaceOrderPriceType == PlaceOrderPriceType.AppointPrice;
                return selectedPlaceOrderPriceType;
            }
            set
            {
                if (value == selectedPlaceOrderPriceType)
                {
                    return;
                }
                // The field is stored before SetSelectedPlaceOrderPriceType runs, because that
                // method reads the field to build the order price type.
                selectedPlaceOrderPriceType = value;
                RaisePropertyChanged();

                SetSelectedPlaceOrderPriceType(value);
            
                SetNormlOffset();

                //最优(5)五档价格类似，对手价
                if (value == PlaceOrderPriceType.OpponentPrice
                    || value == PlaceOrderPriceType.OtFutrOneLevelToCancel ||value == PlaceOrderPriceType.OtFutrFiveLevelToCancel)
                {
                    PoPyVisible = true;
                    PoPriceVisible = false;
                }
                else
                {
                    PoPyVisible = false;
                    PoPriceVisible = true;
                }

                // Reading the property runs its getter, which sets PoPriceVisible again to whether
                // the type is AppointPrice. After this setter, price-box visibility therefore
                // depends only on that test.
                if (SelectedPlaceOrderPriceType != PlaceOrderPriceType.CloseOutPr)
                {
                    PriceOffsetEnable = true;
                }
                else
                {
                    PriceOffsetEnable = false;
                }
                SetPoPriceHidden();
                IsRefresh = true;
                RaisePropertyChanged("OrderPriceText");

                void SetPoPriceHidden()
                {
                    // The four UseSystem types and CloseOutPr hide the price box. Every other type
                    // shows it, which also updates PoPriceEnabled.
                    if (value == PlaceOrderPriceType.UseSystem10
                        || value == PlaceOrderPriceType.CloseOutPr
                        || value == PlaceOrderPriceType.UseSystem9
                        || value == PlaceOrderPriceType.UseSystem7
                        || value == PlaceOrderPriceType.UseSystem8
                        )
                    {
                        PoPriceHidden = true;
                    }
                    else
                    {
                        PoPriceHidden = false;
                    }

                }
            }
        }
        /// <summary>
        /// For the opponent-like types the signed offset is appended. NormOffset 3 gives the text
        /// plus " +3", -2 gives " -2", and 0 leaves only a trailing space.
        /// </summary>
        public string OrderPriceText
        {
            get
            {
                var text = CommonHelper.GetPriceTypeString(this.SelectedPlaceOrderPriceType);

                if(SelectedPlaceOrderPriceType == PlaceOrderPriceType.OpponentPrice 
                    || SelectedPlaceOrderPriceType == PlaceOrderPriceType.OtFutrOneLevelToCancel
                    ||SelectedPlaceOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToCancel)
                {
                    text = text + " " + (NormOffset == 0 ? string.Empty
                        : NormOffset > 0 ? string.Format("+{0}", NormOffset) : string.Format("{0}", NormOffset));
                }
                return text;
            }
        }
        /// <summary>
        /// By default, choosing AppointPrice resets the entered price first. The order price type
        /// is then written into PoEntity, which must not be null.
        /// </summary>
        void SetSelectedPlaceOrderPriceType(PlaceOrderPriceType value,bool requireResetPrice = true)
        {
            if (requireResetPrice && value == PlaceOrderPriceType.AppointPrice)
            {
                ResetPoEntityPrice();
            }
            PoEntity.PO.detail.orderPriceType = GetOrderPriceType(selectedPlaceOrderPriceType);
            IsShowPriceOffset(SelectedPlaceOrderPriceType);
        }

        public PlaceOrderPriceType SelectedPlaceOrderPriceTypeTrigger
        {
            get
            { return selectedPlaceOrderPriceTypeTrigger; }
            set
            {
                if (value == selectedPlaceOrderPriceTypeTrigger)
                {
                    return;
                }

                selectedPlaceOrderPriceTypeTrigger = value;
                RaisePropertyChanged();

                // CloseOutPr maps to the instant-fill-to-cancel order type. Every other trigger
                // price type becomes a limit order.
                TriggerPoEntity.PO.detail.orderPriceType = selectedPlaceOrderPriceTypeTrigger == PlaceOrderPriceType.CloseOutPr ? OrderPriceType.OT_STK_INSTANT_FILLED_TO_CANCEL : OrderPriceType.OT_LIMIT;
                //自定义时展示输入框
                TriggerPoPriceVisible = value == PlaceOrderPriceType.AppointPrice;
                //自定义时，偏移设置不可用
                TriggerOffsetEnable = !(value == PlaceOrderPriceType.AppointPrice || value == PlaceOrderPriceType.CloseOutPr);

                SetTriggerShowPriceText();
            }
        }

        /// <summary>
        /// The trigger price type starts as the one-level cancel type, not AppointPrice.
        /// </summary>
        private PlaceOrderPriceType selectedPlaceOrderPriceTypeTrigger = PlaceOrderPriceType.OtFutrOneLevelToCancel;
        /// <summary>
        /// 自定义报价可见性
        /// </summary>
        public bool TriggerPoPriceVisible
        {
            get { return triggerPoPriceVisible; }
            set
            {
                // There is no equality check, so every assignment raises a notification.
                triggerPoPriceVisible = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 误差可用性
        /// </summary>
        public bool TriggerOffsetEnable
        {
            get { return triggerOffsetEnable; }
            set
            {
                triggerOffsetEnable = value;
                RaisePropertyChanged();
                // Disabling the offset immediately runs the trigger offset command, so the trigger
                // order is recalculated whenever the offset becomes unavailable.
                if (!value)
                {
                    this.ChangeTriggerOrderOffsetCmdExecute();
                }
            }
        }

        public bool TriggerPriceOffsetVisible
        {
            get { return triggerPriceOffsetVisible; }
            set
            {
                triggerPriceOffsetVisible = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 报价数据
        /// </summary>
        public double PoEntityPrice
        {
            get { return poEntityPrice; }
            set
            {
                // Equal values return early. Otherwise the price is copied into PoEntity's order
                // detail and the shown price text is rebuilt.
                if (poEntityPrice == value)
                {
                    return;
                }
                poEntityPrice = value;
                this.RaisePropertyChanged("PoEntityPrice");
                this.PoEntity.PO.detail.price = this.poEntityPrice;
                SetShowPriceText();
            }
        }

        /// <summary>
        /// 挂单价差
        /// </summary>
        public int NormOffset
        {
            get { return normOffset; }
            set
            {
                // There is no equality check, so each assignment rebuilds both the trigger and the
                // main price texts.
                normOffset = value;
                this.RaisePropertyChanged();
                SetTriggerShowPriceText();
                SetShowPriceText();
            }
        }

        /// <summary>
        /// 本策略单报价数据
        /// </summary>
        public string TriggerPoEntityPrice
        {
            get { return triggerPoEntityPrice; }
            set
            {
                triggerPoEntityPrice = value;
                this.RaisePropertyChanged("TriggerPoEntityPrice");
                double price;
                // The string is parsed as a double. If parsing fails, price stays 0, and that 0 is
                // written to the trigger order.
                double.TryParse(value, out price);
                this.TriggerPoEntity.PO.detail.price = price;
            }
        }

        /// <summary>
        /// 模板单参数设置
        /// </summary>
        public bool EnableTemplate
        {
            get { return isEnableTemplate; }
            set
            {
                // When the account check returns true, only a notification is raised, so a bound
                // control re-reads the unchanged value and drops the user's toggle.
                if (CheckTradeAccountRight(value))
                {
                    this.RaisePropertyChanged();
                    return;
                }
                if (value == isEnableTemplate)
                {
                    return;
                }
                isEnableTemplate = value;
                this.RaisePropertyChanged();
                if (null != m_AlgoSetting)
                {
                    m_AlgoSetting.EnableAlgo = value;
                }
                // Template and high-frequency modes exclude each other. The nested setter stops at
                // its equality check once the other flag is already false, so the calls do not
                // loop.
                if (value)
                {
                    EnableHighFreq = false;
                }
            }
        }

        private bool isEnableTemplate = false;
        /// <summary>
        /// 高频单参数设置
        /// </summary>
        public bool EnableHighFreq
        {
            get { return isEnableHighFreq; }
            set
            {
                // Uses the same check-then-return pattern as EnableTemplate, with its own account
                // check.
                if (CheckTradeAccountHighFreqRight(value))
                {
                    this.RaisePropertyChanged();
                    return;
                }
                if (value == isEnableHighFreq)
                {
                    return;
                }
                isEnableHighFreq = value;
                this.RaisePropertyChanged();
                if (value)
                {
                    //切换到高频策略
                    EnableTemplate = false;
                }
            }
        }

        private bool isEnableHighFreq = false;

        /// <summary>
        /// 高频参数设置
        /// </summary>
        public ZenleTec.Modules.Entities.TradeUnit.CPatternHighFreqParamSetting HighFreqParamSetting { get; set; }
        /// <summary>
        /// 交易规则单参数设置
        /// </summary>
        public bool EnableTradeRule
        {
            get { return enableTradeRule; }
            set
            {
                enableTradeRule = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 本策略单委托单
        /// </summary>
        public PlaceOrderEntity PoEntity
        {
            get { return poEntity; }
            set
            {
                poEntity = value;
                this.RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 策略单委托单
        /// </summary>
        public PlaceOrderEntity TriggerPoEntity
        {
            get { return triggerPoEntity; }
            set
            {
                triggerPoEntity = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 买卖方向
        /// </summary>
        public Direct TriggerDirect
        {
            get { return triggerDirect; }
            set
            {
                if (value == triggerDirect)
                {
                    return;
                }
                triggerDirect = value;
                this.RaisePropertyChanged();
                // The new direction is copied into the trigger order before its offset is
                // recalculated.
                TriggerPoEntity.Direct = value;
                ChangeTriggerOrderOffsetCmdExecute();
            }
        }
        /// <summary>
        /// 计算
        /// </summary>
        public bool Calc
        {
            get { return calcText; }
            set
            {
                calcText = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 偏差
        /// </summary>
        public bool Deviation
        {
            get { return deviationText; }
            set
            {
                deviationText = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// IsMin=1
        /// </summary>
        public bool IsMinOne
        {
            get { return isMinOne; }
            set
            {
                // There is no equality check, so each assignment saves the global setting and
                // queries trade account info again.
                isMinOne = value;
                this.RaisePropertyChanged();
                //设置账户查询的极速模式，并刷新
                SaveGlobalIsMinOne(isMinOne);
                this.GetPoTradeAccInfo();
            }
        }

        /// <summary>
        /// 调仓参数设置
        /// </summary>
        public DalnoTia.Modules.Trader.Model.AdjustPositionPara AdjustPositionParams
        {
            get
            {
                // Created on first read through SetAdjustPositionPara, so the change handler is
                // attached to the new instance too.
                if (null == adjustPositionParams)
                {
                    SetAdjustPositionPara(new DalnoTia.Modules.Trader.Model.AdjustPositionPara());
                }
                return adjustPositionParams;
            }
            set
            {
                SetAdjustPositionPara(value);
            }
        }
        public void SetAdjustPositionPara(DalnoTia.Modules.Trader.Model.AdjustPositionPara adjustPositionParams)
        {
            // A null argument is ignored, so the previous parameters are kept and no notification
            // is raised.
            if (null != adjustPositionParams)
            {
                this.adjustPositionParams = adjustPositionParams;
                this.adjustPositionParams.PropertyChanged += AdjustPositionParams_PropertyChanged;
                RaisePropertyChanged("AdjustPositionParams");
            }
        }

        /// <summary>
        /// 指令类型：FOK FAK
        /// </summary>
        public NativeInstructionType InstructionType
        {
            get { return instructionType; }
            set
            {
                // Every assignment raises InstructionType, IsFok and IsFak together, since the two
                // flags are derived from it.
                instructionType = value;
                RaiseInstructionType();
            }
        }
        void RaiseInstructionType()
        {
            RaisePropertyChanged("InstructionType");
            RaisePropertyChanged("IsFok");
            RaisePropertyChanged("IsFak");
        }
        /// <summary>
        /// 指令类型IsFok：FOK 
        /// </summary>
        public bool IsFok
        {
            get { return this.InstructionType == NativeInstructionType.OIT_FOK; }
            set
            {
                // Clearing this flag always resets the type to OIT_None, even if FAK was active at
                // the time.
                if (value)
                {
                    this.InstructionType = NativeInstructionType.OIT_FOK;
                }
                else
                {
                    this.InstructionType = NativeInstructionType.OIT_None;
                }
            }
        }

        /// <summary>
        /// 指令类型IsFak：FAK 
        /// </summary>
        public bool IsFak
        {
            get { return this.InstructionType == NativeInstructionType.OIT_FAK_Any; }
            set
            {
                // Clearing this flag also sets OIT_None, which clears an active FOK. The two flags
                // behave like a pair of exclusive options.
                if (value)
                {
                    this.InstructionType = NativeInstructionType.OIT_FAK_Any;
                }
                else
                {
                    this.InstructionType = NativeInstructionType.OIT_None;
                }
            }
        }

        NativeInstructionType instructionType = NativeInstructionType.OIT_None;
        private bool m_PoTradeAccInfoGetting = false;

        public BriviVik.Modules.Model.TiggerLastPriceType SelectedTiggerLastPriceType
        {
            // There is no equality check. Each assignment recomputes the trigger minimum and then
            // the trigger price text.
            get => this.selectedTiggerLastPriceType; set
            {
                this.selectedTiggerLastPriceType = value;
                this.RaisePropertyChanged();
                SetTiggerMin();
                SetTriggerShowPriceText();
            }
        }


        #region 下单命令
        /// <summary>
        /// When present, its EnableAlgo is kept equal to EnableTemplate by that property's setter.
        /// </summary>
        private ZenleTec.Modules.Entities.TradeUnit.GoodsAlgorithmTradeSetting m_AlgoSetting;

        /// <summary>
        /// The command is created on first access and then cached.
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand ChangeOrderOffsetCmd { get { return changeOrderOffsetCmd ?? (changeOrderOffsetCmd = new DevExpress.Mvvm.DelegateCommand(ChangeOrderOffsetCmdExecute)); } }
        #endregion

        #region  变量
        private BriviVik.Modules.Entities.ContractPropertyEntity currentCPEntity;

        private bool poPyVisible = false;
        private bool priceOffsetEnable = true;
        private DevExpress.Mvvm.DelegateCommand templateSettingCommand;
        private DevExpress.Mvvm.DelegateCommand highFreqSettingCommand;
        private PlaceOrderPriceType selectedPlaceOrderPriceType;
        private TiggerLastPriceType selectedTiggerLastPriceType;
        private bool enableTradeRule;
        private bool triggerOffsetEnable;
        private double poEntityPrice;
        private int normOffset;
        private bool isMinOne;
        private DalnoTia.Modules.Trader.Model.AdjustPositionPara adjustPositionParams;
        private DevExpress.Mvvm.DelegateCommand changeOrderOffsetCmd;

        private DevExpress.Mvvm.DelegateCommand changeTriggerOrderOffsetCmd;
        private DevExpress.Mvvm.DelegateCommand<string> selectPlaceOrderPriceCmd;
        private DevExpress.Mvvm.DelegateCommand setPsTypeCmd;
        private DevExpress.Mvvm.DelegateCommand setPsTrigggerTypeCmd;
        private DevExpress.Mvvm.DelegateCommand<string> placeOrderCmd;
        private DevExpress.Mvvm.DelegateCommand sendAdjustPlaceOrderCmd;
        private DevExpress.Mvvm.DelegateCommand modePlaceOrderCmd;
        private DevExpress.Mvvm.DelegateCommand saveTradeAccDefMultipleCmd;
        private DevExpress.Mvvm.DelegateCommand deviationCmd;
        private DevExpress.Mvvm.DelegateCommand calculateCmd;
        private DevExpress.Mvvm.DelegateCommand addOffsetTypeCmd;
        private DevExpress.Mvvm.DelegateCommand reduceOffsetTypeCmd;
        private DevExpress.Mvvm.DelegateCommand adjustPlaceOrderCmd;
        private DevExpress.Mvvm.DelegateCommand setSystemSettingCmd;
        private DevExpress.Mvvm.DelegateCommand adjustToIntentChangedCmd;
        private DalnoTia.Modules.Trader.Common.OrderRuleValueConverter orderRuleValueConverterForInfo;
        #endregion
        #endregion

    }
}
