/*
 * Holds a contract's trade aim as an EAimType that defaults to Speculate, with a copy constructor
 * and CopyFrom to duplicate it.
 */
using DevExpress.Mvvm;
using System.Xml.Serialization;
using System.Linq.Expressions;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 合约交易目的设置
    /// </summary>
    public class GoodsTradeAimSetting : BindableBase
    {
        public GoodsTradeAimSetting()
        {
            AimType = EAimType.Speculate;
        }

        public GoodsTradeAimSetting(GoodsTradeAimSetting src)
        {
            this.AimType = src.AimType;
        }
       
        /// <summary>
        /// 交易目的
        /// </summary>
        [XmlAttribute]
        public EAimType AimType
        {
            get { return GetProperty(() => AimType); }
            set { SetProperty(() => AimType, value); }
        }
        
        /// <summary>
        /// Assigns through the bindable property, so bindings are notified when the aim actually
        /// changes.
        /// </summary>
        public void CopyFrom(GoodsTradeAimSetting src)
        {
            this.AimType = src.AimType;
        }
    }
}
