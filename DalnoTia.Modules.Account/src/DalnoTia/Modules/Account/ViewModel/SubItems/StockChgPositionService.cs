/*
 * Works out stock share changes for one long position and builds the matching buy or sell orders.
 * The constructor reads the lot size and step for stock contracts. Each Calc override turns a
 * percent of the available long position, a market value or a raw count into a signed share count
 * and rounds it with AdjustVolumn. It then passes that count by reference to a CreateOrder method,
 * which rounds to lot rules, picks buy-open or sell-cover, splits the volume across the selected
 * accounts and stores the orders through AddPlaceOrder. FormatQuantity then publishes the signed,
 * rounded count as Quantity and TotalVolumn.
 */
using System;
using System.Collections.Generic;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Trader.Model;
using torsafen.FutureBiz;

namespace DalnoTia.Modules.Account.ViewModel.SubItems
{
    class StockChgPositionService : BaseChgPositionService
    {
        #region Propertys
        /// <summary>
        /// Lot rules passed to TradeHelper.RoundQuantity; both stay 1 unless the contract is a
        /// stock with property data.
        /// </summary>
        public Int32 IncrementalShares { get; set; } = 1;
        public Int32 BaseShares { get; set; } = 1;
        #endregion

        public StockChgPositionService(EPositionOperater ePositionOperater, PositionSizeEntity positionSizeEntity)
            :base(ePositionOperater, positionSizeEntity)
        {
            Int32 incrementalShares = 1;
            Int32 baseShares = 1;
            var info = positionSizeEntity.CodeID.GetContractPropertyEntity();
            // Non-stock or unknown contracts keep the defaults and leave QunantityUnitDesc unset.
            if (info != null && info.CodeID.IsStockContract())
            {
                incrementalShares = info.NativeCodeProperty.incrementalShares;
                baseShares = info.NativeCodeProperty.baseShares;
           
                this.QunantityUnitDesc = torsafen.CNativeEnumConvert.ConvertToDescription(info.NativeCodeProperty.unitType);
            }

            IncrementalShares = incrementalShares;
            BaseShares = baseShares;
        }

        /// <summary>
        /// Available long shares of the original position. The percent and market-value
        /// calculations build no orders when it is zero, and sells are capped by it.
        /// </summary>
        public Int64 LongTotal
        {
            get
            {
                return this.Orignal.LongAvailablePosition;
            }
        }

        #region CalcFuncs
        /// <summary>
        /// Percent of available shares, e.g. 1000 held and 25 gives 250.0, then AdjustVolumn makes
        /// it an int before buy rounding. A negative percent gives a negative count, which
        /// CreateOrderByAddPosition turns into a sell.
        /// </summary>
        protected override void CalcByAddPositionPercent(double chgvalue)
        {
            var longChgIntValue = 0;
            if (LongTotal != 0)
            {
                Double lp = LongTotal * chgvalue / 100f;
                longChgIntValue = this.HandleVolumn(lp);
                CreateOrderByAddPosition(ref longChgIntValue);
            }
            FormatQuantity(longChgIntValue);
        }
        /// <summary>
        /// 如果调整量为负数，则按照最小最小步长和最小量进行增仓
        /// </summary>
        private int BuyRoundQuantity(int qty)
        {
            if(qty< 0)
            {
                // Round the magnitude and restore the sign, so -250 rounds exactly like 250.
                qty = -DalnoTia.Modules.Trader.Common.TradeHelper.RoundQuantity(Math.Abs(qty), this.BaseShares, this.IncrementalShares);
            }
            else
            {
                qty = DalnoTia.Modules.Trader.Common.TradeHelper.RoundQuantity(qty, this.BaseShares, this.IncrementalShares);
            }

            return qty;
        }

        /// <summary>
        /// Counts below the available position are lot-rounded. Anything at or above it becomes
        /// exactly LongTotal without rounding, e.g. 350 held and 400 asked sells 350, so an odd
        /// remainder can be sold in full.
        /// </summary>
        private int SellRoundQuantity(int qty)
        {
            if (qty < LongTotal)
            { 
                qty = DalnoTia.Modules.Trader.Common.TradeHelper.RoundQuantity(qty, this.BaseShares, this.IncrementalShares);
            }
            else
            {
                qty = (int)LongTotal;
            }
            return qty;
        }

        /// <summary>
        /// Same percent formula as adding, but a positive count sells and a negative one buys.
        /// </summary>
        protected override void CalcBySubPositionPercent(double chgvalue)
        {
            var longChgIntValue = 0;
            if (LongTotal != 0)
            {
                Double lp = LongTotal * chgvalue / 100f;
                longChgIntValue = this.HandleVolumn(lp);
                CreateOrderBySubPosition(ref longChgIntValue);
            }
            FormatQuantity(longChgIntValue);
        }

        /// <summary>
        /// Same percent formula again; CreateOrderByBackhandPercent sells positive and buys
        /// negative counts, like the sub-position path.
        /// </summary>
        protected override void CalcByBackhandPercent(double chgvalue)
        {
            var longChgIntValue = 0;
            if (LongTotal != 0)
            {
                Double lp = LongTotal * chgvalue / 100f;
                longChgIntValue = this.HandleVolumn(lp);
                CreateOrderByBackhandPercent(ref longChgIntValue);
            }
            FormatQuantity(longChgIntValue);
        }

        /// <summary>
        /// The measure is a money amount, so the position operation picks the direction. Backhand
        /// shares the sub-position handler, and composite or any unlisted operation leaves Quantity
        /// and the orders unchanged.
        /// </summary>
        protected override void CalcByMarketValue(double chgvalue)
        {
            switch (PositionOperater)
            {
                case EPositionOperater.EPositionOperater_AddPositionPercent:
                    HandlePositionToByAdd(AdjustIntent.MarketValue, chgvalue);
                    break;
                case EPositionOperater.EPositionOperater_SubPositionPercent:
                    HandlePositionToBySub(AdjustIntent.MarketValue, chgvalue);
                    break;
                case EPositionOperater.EPositionOperater_BackhandPercent:
                    HandlePositionToBySub(AdjustIntent.MarketValue, chgvalue);
                    break;
                case EPositionOperater.EPositionOperater_Composite:
                    break;
            }
        }

        /// <summary>
        /// Non-positive amounts show 0 without building orders. Shares are the amount over price
        /// times contract value, e.g. 50,000 at price 10 and contract value 1 gives 5,000 before
        /// rounding; a zero price unit yields 0.
        /// </summary>
        private void HandlePositionToByAdd(AdjustIntent adjustIntent, double chgvalue)
        {
            if (chgvalue <= 0)
            {
                this.FormatQuantity(0);
                return;
            }
            var longChgIntValue = 0;
            if (LongTotal != 0)
            {
                var priceUnit = Orignal.LastPrice * ContractValue;
                var fixedQuantity = priceUnit != 0 ? chgvalue / priceUnit : 0;
                longChgIntValue = HandleVolumn(fixedQuantity);

                this.CreateOrderByAddPosition(ref longChgIntValue);
            }
            FormatQuantity(longChgIntValue);
        }

        /// <summary>
        /// Mirror of HandlePositionToByAdd that sells the computed shares through
        /// CreateOrderBySubPosition, which caps them at LongTotal.
        /// </summary>
        private void HandlePositionToBySub(AdjustIntent adjustIntent, double chgvalue)
        {
            if (chgvalue <= 0)
            {
                this.FormatQuantity(0);
                return;
            }

            var longChgIntValue = 0;
            if (LongTotal != 0)
            {
                var priceUnit = Orignal.LastPrice * ContractValue;
                var fixedQuantity = priceUnit != 0 ? chgvalue / priceUnit : 0;
                longChgIntValue = HandleVolumn(fixedQuantity);

                this.CreateOrderBySubPosition(ref longChgIntValue);
            }
            FormatQuantity(longChgIntValue);
        }
        /// <summary>
        /// The value is already a share count, so it only goes through AdjustVolumn; with no
        /// available position it stays 0 before dispatch. Composite and exercise build no orders
        /// but still publish the rounded count.
        /// </summary>
        protected override void CalcByQuantity(double chgvalue)
        {
            var longChgIntValue = 0;
            if (LongTotal != 0)
            {
                longChgIntValue = AdjustVolumn(chgvalue);
            }

            switch (PositionOperater)
            {
                case EPositionOperater.EPositionOperater_AddPositionPercent:
                    this.CreateOrderByAddPosition(ref longChgIntValue);
                    break;
                case EPositionOperater.EPositionOperater_SubPositionPercent:
                    this.CreateOrderBySubPosition(ref longChgIntValue);
                    break;
                case EPositionOperater.EPositionOperater_BackhandPercent:
                    this.CreateOrderByBackhandPercent(ref longChgIntValue);
                    break;
                case EPositionOperater.EPositionOperater_Composite:
                    break;
                case EPositionOperater.EPositionOperater_Exercise:
                    break;
            }

            this.FormatQuantity(longChgIntValue);
        }
        #endregion

        /// <summary>
        /// On an add, a negative count means sell: the magnitude gets the sell cap and rounding,
        /// and the sign is put back for display. A positive count is buy-rounded. If that gives 0
        /// the method returns before AddPlaceOrder, so the stored list is not replaced.
        /// </summary>
        private void CreateOrderByAddPosition(ref int qty)
        {
            if(qty < 0)
            {
                var tmpQty = Math.Abs(qty);
                tmpQty = this.SellRoundQuantity(tmpQty);
                qty = -tmpQty;
                this.AddPlaceOrder(this.SellStockOrder(tmpQty));
            }
            else
            {
                qty = this.BuyRoundQuantity(qty);
                if (qty == 0)
                {
                    return;
                }

                this.AddPlaceOrder(this.BuyStockOrder(qty));
            }
        }

        /// <summary>
        /// Reverse of the add path: a negative count buys back its rounded magnitude, and a
        /// positive one sells up to LongTotal. With no available position a zero count stays 0,
        /// SellStockOrder returns an empty list, and the stored orders are cleared.
        /// </summary>
        private void CreateOrderBySubPosition(ref int qty)
        {
            if(qty < 0)
            {
                qty = this.BuyRoundQuantity(qty);
                if (qty == 0)
                {
                    return;
                }
                this.AddPlaceOrder(this.BuyStockOrder(Math.Abs(qty)));
            }
            else
            {
                qty = this.SellRoundQuantity(qty);
                this.AddPlaceOrder(this.SellStockOrder(qty));
            }
        }

        /// <summary>
        /// Same branches and rounding as CreateOrderBySubPosition.
        /// </summary>
        private void CreateOrderByBackhandPercent(ref int qty)
        {
            if (qty < 0)
            {
                qty = this.BuyRoundQuantity(qty);
                if (qty == 0)
                {
                    return;
                }

                this.AddPlaceOrder(this.BuyStockOrder(Math.Abs(qty)));
            }
            else
            {
                qty = this.SellRoundQuantity(qty);
                this.AddPlaceOrder(this.SellStockOrder(qty));

            }

        }

        private int HandleVolumn(double volumn)
        {
            return AdjustVolumn(volumn);
        }

        /// <summary>
        /// Setting value 1 floors, and any other value rounds with Math.Round's default to-even
        /// midpoint rule. E.g. 249.6 gives 249 or 250, 2.5 rounds to 2, and -2.3 floors to -3.
        /// </summary>
        private int AdjustVolumn(double volumn)
        {
            int result = 0;
            var size = (int)SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType;
            switch (size)
            {
                case 1: //向下取整
                    result = (int)Math.Floor(volumn);
                    break;
                case 0: //四舍五入
                default:
                    result = (int)Math.Round(volumn);
                    break;
            }
            return result;
        }

        /// <summary>
        /// TotalVolumn keeps the sign, so a sell on an add shows as e.g. -250.
        /// </summary>
        protected void FormatQuantity(Int32 longChgIntValue)
        {
            if (longChgIntValue == 0)
            {
                Quantity = "0";
            }
            else
            {
                Quantity = String.Format("{0}", longChgIntValue);
            }

            TotalVolumn = longChgIntValue;
        }

        /// <summary>
        /// Builds buy-open orders for qty shares. MultiOrderCal splits the template across
        /// SelectedTradeAccountList under a user-defined volume rule, honouring the IsMinOne
        /// setting. Each resulting order gets a fresh GUID as its client flag, and a zero qty gives
        /// an empty list.
        /// </summary>
        protected List<PlaceOrder> BuyStockOrder(int qty)
        {
            var placeOrderList = new List<PlaceOrder>();
            if (qty != 0)
            {
                PlaceOrderData placeOrderData = CreatePlaceOrderData(Direct.Buy, PositionType.Open, this.PoEntity.PO.detail);
                var rule = new PlaceOrderRule() { type = ETraderVolumeRule.UserDefVolume, value = qty };
                var placeOrderDataArr = DalnoTia.Modules.Trader.Common.TradeHelper.MultiOrderCal(SelectedTradeAccountList, placeOrderData, rule, false
                    , SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne);
                placeOrderDataArr.ForEach(c =>
                {
                    c.clientOrderFlag = Guid.NewGuid().ToString();
                });
                placeOrderList.AddRange(placeOrderDataArr);
            }

            return placeOrderList;
        }

        /// <summary>
        /// Same as BuyStockOrder, but the orders sell to cover.
        /// </summary>
        protected List<PlaceOrder> SellStockOrder(Int32 qty)
        {
            var placeOrderList = new List<PlaceOrder>();
            if (qty != 0)
            {
                PlaceOrderData placeOrderData = CreatePlaceOrderData(Direct.Sell, PositionType.Cover, this.PoEntity.PO.detail);

                var rule = new PlaceOrderRule() { type = ETraderVolumeRule.UserDefVolume, value = qty };
                var placeOrderDataArr = DalnoTia.Modules.Trader.Common.TradeHelper.MultiOrderCal(SelectedTradeAccountList, placeOrderData, rule, false
                    , SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne);
                placeOrderDataArr.ForEach(c => {
                    c.clientOrderFlag = Guid.NewGuid().ToString();
                });
                placeOrderList.AddRange(placeOrderDataArr);
            }

            return placeOrderList;
        }

        /// <summary>
        /// Copies the code and pricing fields from the template detail and sets direction and
        /// position type. The source label comes from GetPlaceOrderSource, not from the template's
        /// own orderSource. insertTime is the current local time.
        /// </summary>
        private PlaceOrderData CreatePlaceOrderData(Direct direct, PositionType positionType, PlaceOrderData orderData)
        {
            return new PlaceOrderData()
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
                orderSource = this.GetPlaceOrderSource(),
                insertTime = CyvaNix.Common.ClientUtils.DateTimeToLongDate(DateTime.Now)
            };
        }
    }
}
