/*
 * Holds the state of a position calculation for one contract: its key and name, contract
 * multiplier, price step and decimal digits, the prices, fund, calculation mode, leverage, lot
 * counts and side. The parameterless constructor gives zero prices. The other constructor and
 * ResetGoods fill the contract fields from a NativeCodeProperty and seed the prices from depth
 * market data. Only Num, Leverage and OrderNum raise PropertyChanged; the other properties change
 * silently, so a bound view sees them only when it reads them again.
 */
using System;
using System.ComponentModel;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.KChart
{
    public class PositionCalculation : INotifyPropertyChanged
    {
        public PositionCalculation()
        {
            NativeCodeID = new GoodsKey();
            GoodsName = string.Empty;
            GoodsMultiple = 0;
            double def;
            // The chained assignment sets EntryPrice, LoseWinPrice and the local def to 0, and
            // then Price copies def. Increment and DecDigits stay at 0.
            EntryPrice = LoseWinPrice = def = 0;
            Price = def;
            // Fund starts at 2000000 in both constructors, and ResetGoods leaves it unchanged.
            Fund = 2000000;
            CalculationMode = ECalculationMode.LeverageToLots;
            Leverage = def = 0;
            LotsOrLeverage = def;
            OrderNum = def = 0;
            Num = def;
            SaleType = ESaleType.Buy;
        }

        public PositionCalculation(GoodsKey codeId, NativeCodeProperty codeProperty, NativeDepthMarketData depthMarketData)
        {
            NativeCodeID = new GoodsKey(codeId);
            GoodsName = codeProperty.symbolName;
            // The multiplier is bigPointValue times contractUnit; for example, 10 and 5 give 50.
            GoodsMultiple = codeProperty.bigPointValue * codeProperty.contractUnit;
            // The price step is priceScale times minMove, converted to decimal; for example, 0.01
            // and 5 give 0.05.
            Increment = Convert.ToDecimal(codeProperty.priceScale * codeProperty.minMove);
            DecDigits = codeProperty.decDigits;
            double def;
            // The last price seeds EntryPrice, LoseWinPrice and Price. When NormalCommon.IsZero
            // reports last as zero within 1e-06, preClosePrice is used instead.
            EntryPrice = LoseWinPrice = def = NormalCommon.IsZero(depthMarketData.last, 1e-06) ? depthMarketData.preClosePrice : depthMarketData.last;
            Price = def;
            Fund = 2000000;
            CalculationMode = ECalculationMode.LeverageToLots;
            Leverage = def = 0;
            LotsOrLeverage = def;
            SaleType = ESaleType.Buy;
        }

        /// <summary>
        /// Switches to another contract while keeping Fund, CalculationMode, Leverage,
        /// LotsOrLeverage, SaleType, Num and OrderNum; only the contract fields and the three
        /// prices are replaced. No PropertyChanged is raised, since none of the properties set here
        /// notify.
        /// </summary>
        public void ResetGoods(GoodsKey codeId, NativeCodeProperty codeProperty, NativeDepthMarketData depthMarketData)
        {
            NativeCodeID = new GoodsKey(codeId);
            GoodsName = codeProperty.symbolName;
            GoodsMultiple = codeProperty.bigPointValue * codeProperty.contractUnit;
            Increment = Convert.ToDecimal(codeProperty.priceScale * codeProperty.minMove);
            DecDigits = codeProperty.decDigits;
            double def;
            EntryPrice = LoseWinPrice = def = NormalCommon.IsZero(depthMarketData.last, 1e-06) ? depthMarketData.preClosePrice : depthMarketData.last;
            Price = def;
        }

        public GoodsKey NativeCodeID { get; set; }

        public string GoodsName { get; set; }

        public string GoodsCode
        {
            // Gives the goods code followed by the name in brackets; for example, Goods ABC and
            // name Demo give "ABC(Demo)". NativeCodeID must be non-null.
            get { return string.Format("{0}({1})", NativeCodeID.Goods, GoodsName); }
        }

        public double profit { get; set; }

        public double Fund { get; set; }

        private double m_num;
        public double Num
        {
            get { return m_num; }
            set
            {
                m_num = value;
                OnNotifyPropertyChanged("Num");
            }
        }

        public double Price { get; set; }

        public ECalculationMode CalculationMode { get; set; }

        public double LotsOrLeverage { get; set; }

        private double m_leverage;
        public double Leverage
        {
            get { return m_leverage; }
            set
            {
                m_leverage = value;
                OnNotifyPropertyChanged("Leverage");
            }
        }

        public ESaleType SaleType { get; set; }

        private double m_orderNum;
        public double OrderNum
        {
            get { return m_orderNum; }
            set
            {
                m_orderNum = value;
                OnNotifyPropertyChanged("OrderNum");
            }
        }
        public double EntryPrice { get; set; }

        public double LoseWinPrice { get; set; }

        public double GoodsMultiple { get; set; }

        public decimal Increment { get; set; }

        public int DecDigits { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnNotifyPropertyChanged(string info)
        {
            // The handler is copied to a local before the null check, so an unsubscribe on another
            // thread between the check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
