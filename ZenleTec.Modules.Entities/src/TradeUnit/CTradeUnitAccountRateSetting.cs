/*
 * Describes one account row of a personal-follow unit: the account, its rate and selection, start
 * and permission flags, and the unit and goods it applies to. When bBaseAccount marks the virtual
 * account row, the display getters return fixed text or an empty string instead of reading
 * AccountID. For other rows those getters dereference AccountID directly. Selection is gated by
 * EnableAlgo, and negative rates are rejected. The copy constructor copies every field, while
 * CopyUnitInfo copies only the unit-related ones.
 */
using System.Xml.Serialization;
using DevExpress.Mvvm;
using ZenleTec.Services.Model.TradeAccount;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 个人跟随操作单元，账户设置
    /// </summary>
    public class CTradeUnitAccountRateSetting : UnitNameBaseModel
    {
        /// <summary>
        /// EnableAlgo starts false, so Selected cannot be turned on until EnableAlgo is set.
        /// </summary>
        public CTradeUnitAccountRateSetting()
        {
            Rate = 1;
            EnableAuto = true;
        }

        /// <summary>
        /// EnableAlgo is assigned before Selected, because the Selected setter ignores values while
        /// EnableAlgo is false. AccountID is shared by reference rather than copied.
        /// </summary>
        public CTradeUnitAccountRateSetting(CTradeUnitAccountRateSetting src) : base(src)
        {
            IsStarted = src.IsStarted;
            EnableAuto = src.EnableAuto;
            EnableAlgo = src.EnableAlgo;
            Selected = src.Selected;
            AccountID = src.AccountID;
            bBaseAccount = src.bBaseAccount;
            nTradeUnitID = src.nTradeUnitID;
            ExchangeID = src.ExchangeID;
            GoodsCode = src.GoodsCode;
            GoodsName = src.GoodsName;
            Strategy = src.Strategy;
            Rate = src.Rate;
            HaveGoodsStartAlgo = src.HaveGoodsStartAlgo;
        }

        [XmlElement]
        public InvestorAccountID AccountID { get; set; }
        [XmlAttribute]
        public bool Selected
        {
            get { return GetProperty(() => Selected); }
            set
            {
                // Writes are silently dropped when the row is not checkable. For example, with
                // EnableAlgo false, setting Selected to true leaves it false and raises no
                // notification.
                if(!EnableChecked) return;
                SetProperty(() => Selected, value);
            }
        }

     

        [XmlAttribute]
        public bool bBaseAccount { get; set; }

        /// <summary>
        /// 账户是否可以选中
        /// </summary>
        [XmlIgnore]
        public bool EnableChecked
        {
            get
            {
                return EnableAlgo;
            }
        }

        /// <summary>
        /// 允许托管，允许自动
        /// </summary>
        [XmlIgnore]
        public bool EnableAuto { get; set; }
        /// <summary>
        /// 允许托管,允许程序化
        /// </summary>
        [XmlIgnore]
        public bool EnableAlgo { get; set; }
        /// <summary>
        /// 是否已启动
        /// </summary>
        [XmlIgnore]
        public bool IsStarted { get; set; }

        [XmlIgnore]
        public string strStarted
        {
            get
            {
                // The virtual account has no started state, so its cell is blank.
                if(bBaseAccount)return "";
                if (IsStarted)
                    return "  √";
                else
                    return "  ×";
            }
        }
        [XmlIgnore]
        public string strAccountDesc
        {
            get
            {
                if(bBaseAccount) return "虚拟账户";
                // Rows that are not virtual need a non-null AccountID here, unlike
                // strAccountLogined, which checks for null.
                return AccountID.Desc;
            }
        }
        [XmlIgnore]
        public string strAccountLogined
        {
            get
            {
                if (bBaseAccount) return "";
                if (AccountID == null) return "  ×";
                if (AccountID.bLogined)
                    return "  √";
                else
                    return "  ×";
            }
        }
        [XmlIgnore]
        public bool SelectedVisibile
        {
            get
            {
                // Hides the selection checkbox on the virtual account row.
                if (bBaseAccount) return false;
                return true;
            }
        }

        [XmlAttribute]
        public int nTradeUnitID { get; set; }
        [XmlIgnore]
        public bool HaveGoodsStartAlgo { get; set; }
        [XmlAttribute]
        public string ExchangeID { get; set; }
        [XmlAttribute]
        public string GoodsCode { get; set; }
        [XmlAttribute]
        public string GoodsName { get; set; }
        [XmlAttribute]
        public string BrokeName
        {
            get
            {
                // The virtual account has no broker; other rows need AccountID and its BrokeID to
                // be non-null.
                if (bBaseAccount) return string.Empty;
                return AccountID.BrokeID.Name;
            }
        }
        /// <summary>
        /// 资金账户ID
        /// </summary>
        [XmlAttribute]
        public string AccountCode
        {
            get
            {
                if(bBaseAccount)return "虚拟账户";
                return AccountID.Code;
            }
        }
        /// <summary>
        /// 资金账户别名
        /// </summary>
        [XmlAttribute]
        public string AccountName
        {
            get
            {
                if (bBaseAccount) return string.Empty;
                return AccountID.Name;
            }
        }
        [XmlAttribute]
        public string Strategy { get; set; }

        [XmlAttribute]
        public double Rate
        {
            get { return GetProperty(()=>Rate); }
            set
            {
                // Negative values are ignored and keep the previous rate, for example -0.5; zero
                // is accepted.
                if (value < 0) return;
                SetProperty(()=>Rate, value);
            }
        }

        /// <summary>
        /// Retargets the row to another unit's name, goods and strategy while keeping its account,
        /// selection, rate and started state.
        /// </summary>
        public void CopyUnitInfo(CTradeUnitAccountRateSetting src)
        {
            CopyNameFrom(src);
            nTradeUnitID = src.nTradeUnitID;
            ExchangeID = src.ExchangeID;
            GoodsCode = src.GoodsCode;
            GoodsName = src.GoodsName;
            Strategy = src.Strategy;
            HaveGoodsStartAlgo = src.HaveGoodsStartAlgo;
        }
    }
}
