/*
 * Holds how a contract's orders are priced: whether a market-style offset is used, which price the
 * order starts from and how many ticks it goes beyond that price. Values arrive from the native
 * NativeEntrustmentDeviation through a constructor or CopyFrom, which apply the same type mapping,
 * and they leave through ConvertToNative. CheckChange compares two settings field by field. Every
 * property uses BindableBase storage, so each change raises a notice for bindings.
 */
using DevExpress.Mvvm;
using System.Xml.Serialization;
using System.Linq.Expressions;
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 合约交易委托设置
    /// </summary>
    public class GoodsDelegateSetting : BindableBase
    {
        /// <summary>
        /// Defaults: market offset on, opposite-side price, 10 ticks.
        /// </summary>
        public GoodsDelegateSetting()
        {
            EnableMarketPrice = true;
            OrderPriceType = EOrderPriceType.ORDER_PRICE_OPP;
            MarketStep = 10;
        }

        public GoodsDelegateSetting(GoodsDelegateSetting src)
        {
            this.EnableMarketPrice = src.EnableMarketPrice;
            // OrderPriceType is set to ORDER_PRICE_OPP here rather than read from src, so the copy
            // holds ORDER_PRICE_OPP whatever src held.
            this.OrderPriceType = EOrderPriceType.ORDER_PRICE_OPP;
            this.MarketStep = src.MarketStep;
        }

        public GoodsDelegateSetting(NativeEntrustmentDeviation nativeEntrustmentDeviation)
        {
            // EnableMarketPrice starts true, and only FROM_NULL or an unlisted type switches it
            // off; both of those cases also use ORDER_PRICE_OPP.
            EnableMarketPrice = true;
            switch (nativeEntrustmentDeviation.type)
            {
                case NativeEntrustmentDeviationType.FROM_NULL:
                    OrderPriceType = EOrderPriceType.ORDER_PRICE_OPP;
                    EnableMarketPrice = false;
                    break;
                case NativeEntrustmentDeviationType.FROM_BIDASK:
                    OrderPriceType = EOrderPriceType.ORDER_PRICE_OPP;
                    break;
                case NativeEntrustmentDeviationType.FROM_LASTPRICE:
                    OrderPriceType = EOrderPriceType.ORDER_PRICE_LATEST;
                    break;
                case NativeEntrustmentDeviationType.FROM_CODEPRICE:
                    OrderPriceType = EOrderPriceType.ORDER_PRICE_SPECIFY;
                    break;
                default:
                    EnableMarketPrice = false;
                    OrderPriceType = EOrderPriceType.ORDER_PRICE_OPP;
                    break;
            }
            // deviation is copied for every type, including FROM_NULL, so a disabled setting still
            // keeps its tick count.
            MarketStep = nativeEntrustmentDeviation.deviation;
        }

        /// <summary>
        /// Applies the same mapping as the native constructor to an existing instance, so bindings
        /// on this instance receive change notices.
        /// </summary>
        public void CopyFrom(NativeEntrustmentDeviation nativeEntrustmentDeviation)
        {
            this.EnableMarketPrice = true;
            switch (nativeEntrustmentDeviation.type)
            {
                case NativeEntrustmentDeviationType.FROM_NULL:
                    OrderPriceType = EOrderPriceType.ORDER_PRICE_OPP;
                    EnableMarketPrice = false;
                    break;
                case NativeEntrustmentDeviationType.FROM_BIDASK:
                    OrderPriceType = EOrderPriceType.ORDER_PRICE_OPP;
                    break;
                case NativeEntrustmentDeviationType.FROM_LASTPRICE:
                    OrderPriceType = EOrderPriceType.ORDER_PRICE_LATEST;
                    break;
                case NativeEntrustmentDeviationType.FROM_CODEPRICE:
                    OrderPriceType = EOrderPriceType.ORDER_PRICE_SPECIFY;
                    break;
                default:
                    EnableMarketPrice = false;
                    OrderPriceType = EOrderPriceType.ORDER_PRICE_OPP;
                    break;
            }
            MarketStep = nativeEntrustmentDeviation.deviation;
        }

        /// <summary>
        /// Returns true if any one of the three values differs and false only when all three match.
        /// Example: equal flags and price types with MarketStep 10 against 5 gives true.
        /// </summary>
        public bool CheckChange(GoodsDelegateSetting src)
        {
            if (this.EnableMarketPrice != src.EnableMarketPrice ||
               this.OrderPriceType != src.OrderPriceType ||
                this.MarketStep != src.MarketStep)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// As in the copy constructor, OrderPriceType becomes ORDER_PRICE_OPP instead of src's
        /// value.
        /// </summary>
        public void CopyFrom(GoodsDelegateSetting src)
        {
            this.EnableMarketPrice = src.EnableMarketPrice;
            this.OrderPriceType = EOrderPriceType.ORDER_PRICE_OPP;
            this.MarketStep = src.MarketStep;
        }

        /// <summary>
        /// 是否启用市价委托
        /// </summary>
        [XmlAttribute]
        public bool EnableMarketPrice
        {
            get { return GetProperty(() => EnableMarketPrice); }
            set { SetProperty(() => EnableMarketPrice, value); }
        }

        /// <summary>
        /// 委托价格选择方式
        /// </summary>
        [XmlAttribute]
        public EOrderPriceType OrderPriceType
        {
            get { return GetProperty(() => OrderPriceType); }
            set { SetProperty(() => OrderPriceType, value); }
        }
        /// <summary>
        /// 市价委托的超价Tick数量
        /// </summary>
        [XmlAttribute]
        public int MarketStep
        {
            get { return GetProperty(() => MarketStep); }
            set { SetProperty(() => MarketStep, value); }
        }

        /// <summary>
        /// Only EnableMarketPrice chooses the native type, and OrderPriceType is not sent. A
        /// setting read from FROM_LASTPRICE therefore converts back as FROM_BIDASK, and a disabled
        /// one as FROM_NULL. MarketStep is sent unchanged in every case.
        /// </summary>
        public NativeEntrustmentDeviation ConvertToNative()
        {
            NativeEntrustmentDeviation nativeEntrustmentDeviation = new NativeEntrustmentDeviation();
            if (EnableMarketPrice)
            {
                nativeEntrustmentDeviation.type = NativeEntrustmentDeviationType.FROM_BIDASK;
            }           
            else
            {
                nativeEntrustmentDeviation.type = NativeEntrustmentDeviationType.FROM_NULL;
            }
            
            nativeEntrustmentDeviation.deviation = MarketStep;
            return nativeEntrustmentDeviation;
        }
    }
}
