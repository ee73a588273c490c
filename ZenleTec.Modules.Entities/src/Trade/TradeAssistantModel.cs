/*
 * Holds two view-side types for the trade assistant. TradeAssistantModel keeps the open and close
 * option sets and raises change notifications through DevExpress BindableBase for the running
 * flag, the save-enable flag and a start/stop caption derived from the running flag.
 * COrderDynicDates holds a quote snapshot for one goods and formats prices with a decimal count
 * set through nDecDigits.
 */
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.Trade
{
    public class TradeAssistantModel : BindableBase
    {
        /// <summary>
        /// The two setting objects are fixed for the model's lifetime because their setters are
        /// private; callers change their contents, for example with CopyFrom.
        /// </summary>
        public TradeAssistantModel() { OpenSetting = new CTradeAssistantSetting();
            CloseSetting = new CTradeAssistantSetting();
        }

        public CTradeAssistantSetting OpenSetting { get; private set; }
        public CTradeAssistantSetting CloseSetting { get; private set; }
        /// <summary>
        /// Computed from TradeAssistantOpened and never stored, so its change notice has to come
        /// from that flag's setter.
        /// </summary>
        public string StartOrStopText
        {
            get
            {
                if (!TradeAssistantOpened)
                {
                    return "启动监控(&R)";
                }
                return "关闭监控(&P)";
            }
        } 
        public bool TradeAssistantOpened
        {
            get { return GetProperty(() => TradeAssistantOpened); }
            set
            {
                // SetProperty stores the value in BindableBase and notifies only when it changed,
                // but the caption notice below is raised on every set.
                SetProperty(() => TradeAssistantOpened, value);
                RaisePropertyChanged("StartOrStopText");
            }
        }

        public bool EnableSaveConfig
        {
            get { return GetProperty(()=>this.EnableSaveConfig); }
            set
            {
                SetProperty(() => EnableSaveConfig, value);
            }
        }
        /// <summary>
        /// A plain auto-property: unlike the two above, changes to it raise no notification.
        /// </summary>
        public bool FormLoaded { get; set; }
    }


    public class COrderDynicDates
    {
        private int m_nDecDigits;
        /// <summary>
        /// Each instance has its own NumberFormatInfo, so setting digits on one quote does not
        /// affect others. A new NumberFormatInfo starts at 2 decimal digits, which applies until
        /// nDecDigits is first set even though nDecDigits reads 0 before then.
        /// </summary>
        private System.Globalization.NumberFormatInfo m_provider = new System.Globalization.NumberFormatInfo();
        public COrderDynicDates()
        {
            GoodsKey = new ZenleTec.Services.Model.GoodsProperty.GoodsKey();
            PostionDesc = "持仓:0";
            CreateDesc = "可开:0";
        }
        /// <summary>
        /// Copying nDecDigits goes through its setter, so this instance's own format provider picks
        /// up the digit count; GoodsKey is copied into a new key.
        /// </summary>
        public void CopyFrom(COrderDynicDates src)
        {
            GoodsKey = new ZenleTec.Services.Model.GoodsProperty.GoodsKey(src.GoodsKey);
            LastPrice = src.LastPrice;

            BuyerPrice1 = src.BuyerPrice1;

            BuyerQuantity1 = src.BuyerQuantity1;

            LimitDownPrice = src.LimitDownPrice;

            LimitUpPrice = src.LimitUpPrice;

            SellerPrice1 = src.SellerPrice1;

            SellerQuantity1 = src.SellerQuantity1;
            PostionDesc = src.PostionDesc;
            CreateDesc = src.CreateDesc;
            nDecDigits = src.nDecDigits;
        }

        [System.Xml.Serialization.XmlIgnore]
        public ZenleTec.Services.Model.GoodsProperty.GoodsKey GoodsKey { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public string PostionDesc { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public string CreateDesc { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public double BuyerPrice1 { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public double SellerPrice1 { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public double LastPrice { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int BuyerQuantity1 { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public int SellerQuantity1 { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public double LimitUpPrice { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public double LimitDownPrice { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string strLimitUpPriceDesc
        {
            get
            {
                // "F" uses the provider's NumberDecimalDigits, so with nDecDigits at 3, 4125.5
                // prints as 4125.500.
                return LimitUpPrice.ToString("F", m_provider);                
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public string strLimitDownPriceDesc
        {
            get
            {
                return LimitDownPrice.ToString("F", m_provider);
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public string BuyerPriceQuantity
        {
            get
            {
                // The buy price is formatted as a double like the others; with digits
                // set to 2, 3.5 and quantity 10 give "3.50/10".
                return BuyerPrice1.ToString("F", m_provider) + "/" + BuyerQuantity1;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public string SellerPriceQuantity
        {
            get
            {
                return SellerPrice1.ToString("F", m_provider) + "/" + SellerQuantity1;
            }
        }
        public int nDecDigits
        {
            get
            {
                return m_nDecDigits;
            }
            // This setter is the only place the provider is updated, and NumberFormatInfo rejects
            // values outside 0..99 with an exception. This is also the only property in the type
            // not marked XmlIgnore.
            set
            {
                m_nDecDigits = value;
                m_provider.NumberDecimalDigits = m_nDecDigits;
            }
        }
    }
}
