/*
 * Turns a position-adjustment request on a futures position into orders for its long and short
 * legs. Each Calc override turns the change value into one lot count per leg and rounds it using
 * the global adjust-order settings. The count is either a percentage of the leg total, a money
 * amount divided by the value of one contract, or a direct quantity. The private CreateOrderBy
 * methods then turn those counts into open or close-today orders, depending on the operator.
 * CreateOrder builds the orders for each leg through TradeHelper.MultiOrderCal over the selected
 * accounts, and FormatQuantity refreshes the Quantity text and TotalVolumn from the same counts.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace DalnoTia.Modules.Account.ViewModel.SubItems
{
    /// <summary>
    /// Futures variant of the base change-position service. In every calculation a leg whose total
    /// is zero stays at zero lots, so a one-sided position only produces orders from its own side's
    /// count.
    /// </summary>
    internal class FutureChgPositionService : BaseChgPositionService
    {
        /// <summary>
        /// Only forwards the operator and the position entity to the base; this class declares no
        /// fields of its own.
        /// </summary>
        public FutureChgPositionService(EPositionOperater ePositionOperater, PositionSizeEntity positionSizeEntity)
            :base(ePositionOperater, positionSizeEntity)
        {
           
        }

        /// <summary>
        /// 岸帮锅
        /// </summary>
        public long LongTotal
        {
            // Read from Orignal on each access, so every calculation uses the long total as it
            // stands when it runs.
            get { return Orignal.LongTotal; }
        }

        /// <summary>
        /// 倒帮锅
        /// </summary>
        public long ShortTotal
        {
            // Same read-through for the short side; a zero here makes every calculation leave the
            // short leg at zero lots.
            get { return Orignal.ShortTotal; }
        }

        /// <summary>
        /// 百分比
        /// </summary>
        /// <param name="chgvalue"></param>
        protected override void CalcByAddPositionPercent(double chgvalue)
        {
            // Each leg's lots are its total times chgvalue percent, rounded by HandleVolumn.
            // Example: LongTotal 7 at chgvalue 30 gives 2.1, which becomes 2 under either
            // rounding. ShortTotal 3 gives 0.9, which becomes 1 when IsMinOne is set; otherwise it
            // is 1 with Rounding and 0 with Rounddown.
            int _longChgIntValue = 0, _shortChgIntValue = 0;
            if (LongTotal != 0)
            {
                //修改为根据设置调整                   
                double _longChgValue = (LongTotal * chgvalue / 100);
                _longChgIntValue = HandleVolumn(_longChgValue);
            }
            if (ShortTotal != 0)
            {
                double _shortChgValue = (ShortTotal * chgvalue / 100);
                _shortChgIntValue = HandleVolumn(_shortChgValue);
            }

            // Non-negative counts open positions (buy on the long leg, sell on the short leg). A
            // negative count on either leg switches both legs to close-today orders by absolute
            // value.
            this.CreateOrderByAddPosition(_longChgIntValue, _shortChgIntValue);

            FormatQuantity(_longChgIntValue, _shortChgIntValue);
        }

        /// <summary>
        /// 子项持仓比
        /// </summary>
        /// <param name="chgvalue"></param>
        protected override void CalcBySubPositionPercent(double chgvalue)
        {
            // Same percentage arithmetic as the add mode; only the mapping from counts to orders
            // differs.
            int _longChgIntValue = 0, _shortChgIntValue = 0;
            if (LongTotal != 0)
            {
                double _longChgValue = (LongTotal * chgvalue / 100);
                _longChgIntValue = HandleVolumn(_longChgValue);
            }
            if (ShortTotal != 0)
            {
                double _shortChgValue = (ShortTotal * chgvalue / 100);
                _shortChgIntValue = HandleVolumn(_shortChgValue);
            }

            // Non-negative counts close today's positions (sell on the long leg, buy on the short
            // leg). A negative count on either leg switches both legs to opening orders.
            this.CreateOrderBySubPosition(_longChgIntValue, _shortChgIntValue);

            FormatQuantity(_longChgIntValue, _shortChgIntValue);
        }

        /// <summary>
        /// 反手比
        /// </summary>
        /// <param name="chgvalue"></param>
        protected override void CalcByBackhandPercent(double chgvalue)
        {
            // Same percentage arithmetic again; CreateOrderByBackhandPercent then both closes each
            // leg's count and reopens it in the opposite direction.
            int _longChgIntValue = 0, _shortChgIntValue = 0;
            if (LongTotal != 0)
            {
                double _longChgValue = (LongTotal * chgvalue / 100);
                _longChgIntValue = HandleVolumn(_longChgValue);
            }
            if (ShortTotal != 0)
            {
                double _shortChgValue = (ShortTotal * chgvalue / 100);
                _shortChgIntValue = HandleVolumn(_shortChgValue);
            }

            this.CreateOrderByBackhandPercent(_longChgIntValue, _shortChgIntValue);

            this.FormatQuantity(_longChgIntValue, _shortChgIntValue);
        }

        /// <summary>
        /// 市值调整
        /// </summary>
        /// <param name="chgvalue"></param>
        protected override void CalcByMarketValue(double chgvalue)
        {
            // Dispatches on the operator, not on the calculation type; an operator outside the
            // three listed leaves Quantity and the pending orders as they were.
            switch (PositionOperater)
            {
                case EPositionOperater.EPositionOperater_AddPositionPercent:
                    HandlePositionToByAdd(Modules.Trader.Model.AdjustIntent.MarketValue, chgvalue);
                    break;
                case EPositionOperater.EPositionOperater_SubPositionPercent:
                    HandlePositionToBySub(Modules.Trader.Model.AdjustIntent.MarketValue, chgvalue);
                    break;
                case EPositionOperater.EPositionOperater_BackhandPercent:
                    HandlePositionToByBackhand(Modules.Trader.Model.AdjustIntent.MarketValue, chgvalue);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 市值调整--加仓
        /// </summary>
        /// <param name="adjustIntent"></param>
        /// <param name="chgvalue"></param>
        private void HandlePositionToByAdd(Modules.Trader.Model.AdjustIntent adjustIntent, double chgvalue)
        {
            // A non-positive amount or a zero contract value resets the display to 0 and empties
            // the pending orders. Checking the product here also keeps the division below from
            // dividing by zero.
            if (chgvalue <= 0d || Orignal.LastPrice * ContractValue == 0d)
            {
                FormatQuantity(0, 0);
                this.PlaceOrderList.Clear();
                return;
            }

            double _totalMoney = Orignal.LastPrice * ContractValue; //均为单腿值
            //市值不够时依然下1手
            int _longChgIntValue = 0, _shortChgIntValue = 0;
            // One lot costs LastPrice times ContractValue, so the amount is divided by that and
            // rounded. Example: 50000 at price 4000 and contract value 10 gives 1.25, so 1 lot.
            // 20000 gives 0.5, so 1 lot when IsMinOne is set; otherwise 0 under either rounding,
            // since Math.Round rounds a midpoint to even.
            int _value = HandleVolumn(chgvalue / _totalMoney);
            // The same lot count goes to every leg with a nonzero total; it is not split between
            // the legs.
            if (LongTotal != 0)
            {
                _longChgIntValue = _value;
            }
            if (ShortTotal != 0)
            {
                _shortChgIntValue = _value;
            }

            // Opens a buy on the long leg and a sell on the short leg. Because chgvalue is
            // positive here, the counts are never negative.
            List<torsafen.FutureBiz.PlaceOrder> _polist = this.CreateOrder(torsafen.FutureBiz.PositionType.Open, torsafen.FutureBiz.Direct.Buy, _longChgIntValue, torsafen.FutureBiz.Direct.Sell, _shortChgIntValue);
            //同腿改手数
            this.AddPlaceOrder(_polist);

            FormatQuantity(_longChgIntValue, _shortChgIntValue);
        }

        /// <summary>
        /// 市值调整--减仓
        /// </summary>
        /// <param name="adjustIntent"></param>
        private void HandlePositionToBySub(Modules.Trader.Model.AdjustIntent adjustIntent, double chgvalue)
        {
            if (chgvalue <= 0d || Orignal.LastPrice * ContractValue == 0d)
            {
                FormatQuantity(0, 0);
                this.PlaceOrderList.Clear();
                return;
            }

            double _totalMoney = Orignal.LastPrice * ContractValue;//均为单腿值
            //市值不够时依然下1手
            int _longChgIntValue = 0, _shortChgIntValue = 0;
            int _value = HandleVolumn(chgvalue / _totalMoney);
            if (LongTotal != 0)
            {
                _longChgIntValue = _value;
            }
            if (ShortTotal != 0)
            {
                _shortChgIntValue = _value;
            }

            // Closes today's positions: sells on the long leg and buys on the short leg, using the
            // same per-leg count as the add path.
            List<torsafen.FutureBiz.PlaceOrder> _polist = this.CreateOrder(torsafen.FutureBiz.PositionType.CoverToday, torsafen.FutureBiz.Direct.Sell, _longChgIntValue, torsafen.FutureBiz.Direct.Buy, _shortChgIntValue);
            //同腿改手数
            this.AddPlaceOrder(_polist);

            FormatQuantity(_longChgIntValue, _shortChgIntValue);
        }

        /// <summary>
        /// 市值调整--反手
        /// </summary>
        /// <param name="adjustIntent"></param>
        private void HandlePositionToByBackhand(Modules.Trader.Model.AdjustIntent adjustIntent, double chgvalue)
        {
            if (chgvalue <= 0d || Orignal.LastPrice * ContractValue == 0d)
            {
                FormatQuantity(0, 0);
                this.PlaceOrderList.Clear();
                return;
            }

            double _totalMoney = Orignal.LastPrice * ContractValue;//均为单腿值
            //市值不够时依然下1手
            int _longChgIntValue = 0, _shortChgIntValue = 0;
            int _value = HandleVolumn(chgvalue / _totalMoney);
            if (LongTotal != 0)
            {
                _longChgIntValue = _value;
            }
            if (ShortTotal != 0)
            {
                _shortChgIntValue = _value;
            }

            // Unlike the add and subtract paths, which call CreateOrder directly, this reuses the
            // backhand mapping, so each leg is closed and then reopened in reverse.
            this.CreateOrderByBackhandPercent(_longChgIntValue, _shortChgIntValue);

            FormatQuantity(_longChgIntValue, _shortChgIntValue);
        }

        /// <summary>
        /// 数量比
        /// </summary>
        /// <param name="chgvalue"></param>
        protected override void CalcByQuantity(double chgvalue)
        {
            // chgvalue is used as the lot count for each nonzero leg and is rounded by
            // AdjustVolumn only, so the IsMinOne minimum does not apply. Example: 2.6 gives 3 with
            // Rounding and 2 with Rounddown.
            int _longChgIntValue = 0, _shortChgIntValue = 0;
            if (LongTotal != 0)
            {
                _longChgIntValue = AdjustVolumn(chgvalue);
            }
            if (ShortTotal != 0)
            {
                _shortChgIntValue = AdjustVolumn(chgvalue);
            }
            // Here the display is refreshed before the orders are built, the reverse of the
            // percentage modes.
            FormatQuantity(_longChgIntValue, _shortChgIntValue);

            // Same operator dispatch as CalcByMarketValue. An unknown operator builds no orders,
            // but the display has already been updated.
            switch (PositionOperater)
            {
                case EPositionOperater.EPositionOperater_AddPositionPercent:
                    this.CreateOrderByAddPosition(_longChgIntValue, _shortChgIntValue);
                    break;
                case EPositionOperater.EPositionOperater_SubPositionPercent:
                    this.CreateOrderBySubPosition(_longChgIntValue, _shortChgIntValue);
                    break;
                case EPositionOperater.EPositionOperater_BackhandPercent:
                    this.CreateOrderByBackhandPercent(_longChgIntValue, _shortChgIntValue);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 开仓
        /// </summary>
        /// <param name="longChgIntValue"></param>
        /// <param name="shortChgIntValue"></param>
        private void CreateOrderByAddPosition(int longChgIntValue, int shortChgIntValue)
        {
            // A negative count on either leg turns the whole request into close-today orders by
            // absolute value. A negative long count with a positive short count therefore closes
            // both legs.
            if (longChgIntValue < 0 || shortChgIntValue < 0)
            {
                AddPlaceOrder(this.CreateOrder(torsafen.FutureBiz.PositionType.CoverToday, torsafen.FutureBiz.Direct.Sell, Math.Abs(longChgIntValue), torsafen.FutureBiz.Direct.Buy, Math.Abs(shortChgIntValue)));
            }
            else
            {
                AddPlaceOrder(this.CreateOrder(torsafen.FutureBiz.PositionType.Open, torsafen.FutureBiz.Direct.Buy, longChgIntValue, torsafen.FutureBiz.Direct.Sell, shortChgIntValue));
            }
        }

        /// <summary>
        /// 平仓
        /// </summary>
        /// <param name="longChgIntValue"></param>
        /// <param name="shortChgIntValue"></param>
        private void CreateOrderBySubPosition(int longChgIntValue, int shortChgIntValue)
        {
            // The mirror of the add mapping: a negative count on either leg turns both legs into
            // opening orders by absolute value; otherwise each leg is closed today.
            if (longChgIntValue < 0 || shortChgIntValue < 0)
            {
                AddPlaceOrder(this.CreateOrder(torsafen.FutureBiz.PositionType.Open, torsafen.FutureBiz.Direct.Buy, Math.Abs(longChgIntValue), torsafen.FutureBiz.Direct.Sell, Math.Abs(shortChgIntValue)));
            }
            else
            {
                AddPlaceOrder(this.CreateOrder(torsafen.FutureBiz.PositionType.CoverToday, torsafen.FutureBiz.Direct.Sell, longChgIntValue, torsafen.FutureBiz.Direct.Buy, shortChgIntValue));
            }
        }

        /// <summary>
        /// 反手比
        /// </summary>
        /// <param name="longChgIntValue"></param>
        /// <param name="shortChgIntValue"></param>
        private void CreateOrderByBackhandPercent(int longChgIntValue, int shortChgIntValue)
        {
            // Both halves go into one list, so AddPlaceOrder receives the close and the open
            // orders together in a single call.
            List<torsafen.FutureBiz.PlaceOrder> _list = new List<torsafen.FutureBiz.PlaceOrder>();
            if (longChgIntValue < 0 || shortChgIntValue < 0)
            {
                // For negative counts the sequence is reversed: opening orders by absolute value
                // come first, then close-today orders with the two counts swapped between the
                // directions.
                int _longValue = Math.Abs(longChgIntValue);
                int _shortValue = Math.Abs(shortChgIntValue);
                _list.AddRange(CreateOrder(torsafen.FutureBiz.PositionType.Open, torsafen.FutureBiz.Direct.Buy, _longValue, torsafen.FutureBiz.Direct.Sell, _shortValue));
                _list.AddRange(CreateOrder(torsafen.FutureBiz.PositionType.CoverToday, torsafen.FutureBiz.Direct.Sell, _shortValue, torsafen.FutureBiz.Direct.Buy, _longValue));
                AddPlaceOrder(_list);
            }
            else
            {
                // Close first: the long leg sells its count and the short leg buys its count. The
                // open call then swaps the counts, so the long count opens a sell and the short
                // count opens a buy. Example: long 2, short 0 gives a close-today sell of 2
                // followed by an open sell of 2.
                _list.AddRange(this.CreateOrder(torsafen.FutureBiz.PositionType.CoverToday, torsafen.FutureBiz.Direct.Sell, longChgIntValue, torsafen.FutureBiz.Direct.Buy, shortChgIntValue));
                _list.AddRange(this.CreateOrder(torsafen.FutureBiz.PositionType.Open, torsafen.FutureBiz.Direct.Buy, shortChgIntValue, torsafen.FutureBiz.Direct.Sell, longChgIntValue));
                AddPlaceOrder(_list);
            }
        }

        /// <summary>
        /// 按设置计算下单手数
        /// </summary>
        /// <param name="volumn"></param>
        /// <returns></returns>
        private int HandleVolumn(double volumn)
        {
            int longchgint = 0;

            // With IsMinOne set, any value from 0 up to but not including 1 becomes one lot, even
            // an exact 0 from a zero percentage. Negative values and values of 1 or more go
            // through AdjustVolumn.
            if (BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne)
            {
                if (volumn >= 0 && volumn < 1)
                {
                    longchgint = 1;
                }
                else
                {
                    longchgint = AdjustVolumn(volumn);
                }
            }
            else
            {
                longchgint = AdjustVolumn(volumn);
            }

            return longchgint;
        }

        /// <summary>
        /// 按设置计算下单手数
        /// </summary>
        /// <param name="volumn"></param>
        /// <returns></returns>
        private int AdjustVolumn(double volumn)
        {
            int longchgint = 0;

            // Rounddown uses Math.Floor, which moves negatives away from zero (-0.5 becomes -1).
            // Rounding and any other setting use Math.Round, which rounds midpoints to the even
            // integer (2.5 becomes 2, 3.5 becomes 4).
            switch (BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType)
            {
                case BriviVik.Modules.Model.AdjustCalType.Rounddown:
                    longchgint = (int)Math.Floor(volumn);
                    break;
                case BriviVik.Modules.Model.AdjustCalType.Rounding:
                default:
                    longchgint = (int)Math.Round(volumn);
                    break;
            }
            return longchgint;
        }

        /// <summary>
        /// 数量
        /// </summary>
        /// <param name="longChgIntValue"></param>
        /// <param name="shortChgIntValue"></param>
        protected void FormatQuantity(int longChgIntValue, int shortChgIntValue)
        {
            // Both counts zero shows a plain 0. Otherwise the text is the signed sum followed by
            // the two leg counts: long 3 and short 2 give "5 (3 - 2)", and long -3 and short 2
            // give "-1 (-3 - 2)".
            if (longChgIntValue == 0 && shortChgIntValue == 0)
            {
                Quantity = string.Format("{0}", 0);
            }
            else
            {
                Quantity = string.Format("{0} ({1} - {2})"
                    , longChgIntValue + shortChgIntValue
                    , longChgIntValue
                    , shortChgIntValue
                    );
            }

            // TotalVolumn adds absolute counts, so the second example gives 5 while its text sum
            // is -1.
            TotalVolumn = Math.Abs(longChgIntValue) + Math.Abs(shortChgIntValue);
        }

        /// <summary>
        /// 生成下单数据
        /// </summary>
        /// <param name="positionType"></param>
        /// <param name="longDirect"></param>
        /// <param name="longChgIntValue"></param>
        /// <param name="shortDirect"></param>
        /// <param name="shortChgIntValue"></param>
        /// <returns></returns>
        protected List<torsafen.FutureBiz.PlaceOrder> CreateOrder(torsafen.FutureBiz.PositionType positionType, torsafen.FutureBiz.Direct longDirect, int longChgIntValue, torsafen.FutureBiz.Direct shortDirect, int shortChgIntValue)
        {
            List<torsafen.FutureBiz.PlaceOrder> _list = new List<torsafen.FutureBiz.PlaceOrder>();

            // A zero count produces no order for that leg, so two zeros return an empty list.
            // Long-leg orders always come before short-leg orders in the result.
            if (longChgIntValue != 0)
            {
                // Each leg starts from the template order in PoEntity.PO.detail; only its
                // direction and position type are replaced with the caller's values.
                torsafen.FutureBiz.PlaceOrderData _longdata = this.CreatePlaceOrderData(longDirect, positionType, this.PoEntity.PO.detail);
                BriviVik.Modules.Entities.PlaceOrderRule _rule = new PlaceOrderRule()
                {
                    type = ETraderVolumeRule.UserDefVolume,
                    value = longChgIntValue
                };
                // MultiOrderCal receives the selected accounts, the leg's order data, a
                // user-defined volume rule carrying the lot count, and the IsMinOne flag. It
                // returns that leg's orders. Every caller here passes a non-negative count.
                List<torsafen.FutureBiz.PlaceOrder> _longList = Trader.Common.TradeHelper.MultiOrderCal(this.SelectedTradeAccountList, _longdata, _rule, false, BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne);

                // Each order gets a fresh GUID as its client flag, so no two orders from any call
                // share one.
                _longList.ForEach(p => p.clientOrderFlag = Guid.NewGuid().ToString());
                _list.AddRange(_longList);
            }

            if (shortChgIntValue != 0)
            {
                torsafen.FutureBiz.PlaceOrderData _sortdata = this.CreatePlaceOrderData(shortDirect, positionType, this.PoEntity.PO.detail);
                BriviVik.Modules.Entities.PlaceOrderRule _sortrule = new PlaceOrderRule()
                {
                    type = ETraderVolumeRule.UserDefVolume,
                    value = shortChgIntValue
                };
                // The short leg repeats the same steps with its own direction and count.
                List<torsafen.FutureBiz.PlaceOrder> _shortList = Trader.Common.TradeHelper.MultiOrderCal(this.SelectedTradeAccountList, _sortdata, _sortrule, false, BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne);

                _shortList.ForEach(p => p.clientOrderFlag = Guid.NewGuid().ToString());
                _list.AddRange(_shortList);
            }

            return _list;
        }


        /// <summary>
        /// 生成下单信息
        /// </summary>
        /// <param name="direct"></param>
        /// <param name="positionType"></param>
        /// <param name="orderData"></param>
        /// <returns></returns>
        private torsafen.FutureBiz.PlaceOrderData CreatePlaceOrderData(torsafen.FutureBiz.Direct direct, torsafen.FutureBiz.PositionType positionType, torsafen.FutureBiz.PlaceOrderData orderData)
        {
            // Copies code, aim, price type, instruction, fill volume, price and offset from the
            // template, and replaces direction and position type. orderSource comes from
            // GetPlaceOrderSource, and insertTime is taken from the local clock at the moment the
            // data is built.
            return new torsafen.FutureBiz.PlaceOrderData()
            {
                codeId = orderData.codeId,
                direct = direct,
                psType = positionType,
                aimType = orderData.aimType,
                orderPriceType = orderData.orderPriceType,
                instructionType = orderData.instructionType,
                appointFillVolume = orderData.appointFillVolume,
                price = orderData.price,
                offset = orderData.offset,
                orderSource = GetPlaceOrderSource(),
                insertTime = CyvaNix.Common.ClientUtils.DateTimeToLongDate(DateTime.Now)
            };
        }
    }
}
