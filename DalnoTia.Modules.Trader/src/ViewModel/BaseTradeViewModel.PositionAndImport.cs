/*
 * Keeps the trade window's per-account position table in step with position-size events,
 * adjust-position settings and imported quantity or order data. Position events are marshalled
 * onto the UI control's thread, where the cached positionSizeList is merged and then pushed into
 * TradeAccPostionList. Both import methods follow one sequence: clear codes, set the contract
 * entity from the first item, add codes, then recompute positions and quantities before raising
 * the order color change. Changes to adjust-position parameters re-run account info and, when that
 * returns true, refresh quantities and the order and cover enabled flags.
 */
#undef TEST
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Mvvm;
using torsafen;

using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;

using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Services;

namespace DalnoTia.Modules.Trader.ViewModel
{
    /// <summary>
    /// 交易窗口基础的ViewModel
    /// </summary>
    public partial class BaseTradeViewModel : BasePlaceOrderViewModel
    {
        #region CallBack
        /// <summary>
        /// PositionSize数据改变事件
        /// </summary>
        private void PsData_PositionSizeDataChanged(object sender, PositionSizeDataArgs e)
        {
            // Events can arrive before the control's handle exists or after it is disposed, and
            // BeginInvoke would throw then, so the update is dropped.
            if (control == null || !control.IsHandleCreated || control.IsDisposed)
            {
                return;
            }
            // BeginInvoke queues the merge on the UI thread without blocking the event source, so
            // positionSizeList and the bound list are only changed on that thread.
            control.BeginInvoke(new Action(() =>
            {
                // The last argument is true only for a Remove action, so the changed entries are
                // treated as removals rather than updates.
                TradeHelper.RefreshPositionData(positionSizeList, e.ChangedPSEList, e.Action == DataCollectionChangedAction.Remove);
                // In multi-goods mode the account positions are set from the whole list; otherwise
                // the overload also receives CurrentCodeId.
                if (IsMulGoods)
                {
                    TradeHelper.SetTradeAccPosition(TradeAccPostionList, positionSizeList);
                }
                else
                {
                    TradeHelper.SetTradeAccPosition(TradeAccPostionList, CurrentCodeId, positionSizeList);
                }

            }));
        }

        
        private void AdjustPositionParams_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these adjust-position property names trigger a recompute; any other property
            // change is ignored.
            if (e.PropertyName == "AdjustPositionType" || e.PropertyName == "AdjustModelType" || e.PropertyName == "AddOffset" || e.PropertyName == "AddOffsetType" || e.PropertyName == "ReduceOffset" || e.PropertyName == "ReduceOffsetType" || e.PropertyName == "AdjustIntentOffset")
            {
                // Quantities and the EnableOrder and EnableCover flags are refreshed only when the
                // account info command returns true.
                if (GetPoTradeAccInfoCmdExeucte())
                {
                    TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
                    this.RaisePropertyChanged("EnableOrder");
                    this.RaisePropertyChanged("EnableCover");
                }
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// 导入自定义数量, 仅对应类型手柄在交易窗口调用
        /// </summary>
        /// <param name="data"></param>
        public void ImportCustomData(TradeCustomImportData data)
        {
            // With no data given, the import is built from the current code list, taken from
            // stocks or futures depending on IsStock.
            if (data == null)
            {
                data = TradeHelper.GetCodesImportData(IsStock ? StockCodeIDList.ToList() : FutureCodeIDList.ToList());
            }
            ClearCodeAndInfos();
            // The first item sets the contract entity, so data.Items must be non-empty; First
            // throws on an empty sequence.
            SetCPEntity(data.Items.First().CodeID.GetContractPropertyEntity(), true, true);
            AddCodeIDs(data.Items.Select(c => c.CodeID).ToList(), false, false);
            m_CustomImportData = data;
            // Unlike the property handler, the result is not checked here, and quantities are set
            // whichever way it returns.
            GetPoTradeAccInfoCmdExeucte();
            if (PlaceOrderRuleTypeList.IsAdjustCustom(SelectedPlaceOrderRuleType))
            {
                // Under an adjust-custom rule the position list is rebuilt from RspPlaceOrderList,
                // passed by ref, before held positions are merged in.
                PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, RspPlaceOrderList, true);
                TradeHelper.SetTradeAccPosition(TradeAccPostionList, positionSizeList);
            }
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
            RaiseOrderColorChanged();
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        public void ImportOrderData(TradeOrderImportData data)
        {
            // The flag is raised for the whole rebuild and cleared again at the end of the method.
            OrderListLocking = true;
            // The rule type is forced to Custom before the table is rebuilt.
            SelectedPlaceOrderRuleType = ETraderVolumeRule.Custom;
            ClearCodeAndInfos();
            SetCPEntity(data.Items.First().CodeID.GetContractPropertyEntity(), true, true);
            // The import data is stored before AddCodeIDs runs, whose last argument is true here.
            m_OrderImportData = data;
            // Distinct adds each code once even when several order rows share it; for example,
            // three rows over two codes add two codes.
            AddCodeIDs(data.Items.Select(c => c.CodeID).Distinct().ToList(), false, true);
            if (PlaceOrderRuleTypeList.IsAdjustCustom(SelectedPlaceOrderRuleType))
            {
                PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, RspPlaceOrderList, true);
                TradeHelper.SetTradeAccPosition(TradeAccPostionList, positionSizeList);
            }
            TradeHelper.SetTradeAccPositionQuantity(TradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();

            // ToList takes a snapshot first, because removing from the list while the Where query
            // still enumerates it would throw; accounts left with zero quantity are dropped.
            foreach (var item in TradeAccPostionList.Where(c => c.Quantity == 0).ToList())
            { 
                TradeAccPostionList.Remove(item);
            }
            RaiseOrderColorChanged();
            OrderListLocking = false;
        }

        /// <summary>
        /// 设置下单规则Model
        /// </summary>
        private void SetOrderRuleValueConverterForEntity(TradeAccPositionEntity firstAccPos, long quantity)
        {
            // The converter is created once and then re-initialised on each call.
            if (orderRuleValueConverterForInfo == null)
            {
                orderRuleValueConverterForInfo = new OrderRuleValueConverter();
            }
            NativeTradeAccountID tradeAccountID = firstAccPos.TradeAcc;
            // The converter is always set to the UserDefVolume rule, using the first position's
            // account and the given quantity.
            this.orderRuleValueConverterForInfo.Init(tradeAccountID, this.CurrentCPEntity, ETraderVolumeRule.UserDefVolume, quantity, base.UsePlaceOrderRuleSetting);
            return;
        }
        #endregion
    }
}
