/*
 * Represents one binding between a trade unit and an investor account: whether the account is
 * selected and the capital rate applied to it. Both values are bindable and default to unselected
 * and a rate of 1, and ResetValue restores those defaults. Desc, Key and the login mark are
 * derived from AccountID on each read and are excluded from XML.
 */
using System.Xml.Serialization;
using DevExpress.Mvvm;
using ZenleTec.Services.Model.TradeAccount;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 账户绑定关系
    /// </summary>
    public class CTradeUnitAccountBinding:BindableBase
    {
        public CTradeUnitAccountBinding()
        {
            Selected = false;
            Rate = 1;
        }
        public CTradeUnitAccountBinding(InvestorAccountID accountID)
            : this()
        {
            AccountID = accountID;
        }

        /// <summary>
        /// Builds a new InvestorAccountID from src's instead of sharing the reference, and sets
        /// every field directly without chaining to this().
        /// </summary>
        public CTradeUnitAccountBinding(CTradeUnitAccountBinding src)
        {
            AccountID = new InvestorAccountID (src.AccountID);
            Selected = src.Selected;
            Rate = src.Rate;
        }

        /// <summary>
        /// Copies only the user choices; AccountID is left as is, so the binding keeps pointing at
        /// its own account.
        /// </summary>
        public void CopyFrom(CTradeUnitAccountBinding src)
        {
            Selected = src.Selected;
            Rate = src.Rate;
        }

        public void ResetValue()
        {
            Selected = false;
            Rate = 1;
        }
        /// <summary>
        /// 账户信息
        /// </summary>
        [XmlElement]
        public InvestorAccountID AccountID { get; set; }

        [XmlIgnore]
        public string Desc
        {
            get { return AccountID?.Desc; }
        }

        [XmlIgnore]
        public string Key
        {
            get { return AccountID?.Key; }
        }

        [XmlIgnore]
        public string strAccountLogined
        {
            get
            {
                // A missing account shows the same mark as one that is not logged in.
                if (AccountID == null) return "  ×";
                if (AccountID.bLogined)
                    return "  √";
                else
                    return "  ×";
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        [XmlAttribute]
        public bool Selected
        {
            get { return GetProperty(() => Selected); }
            set
            {
                SetProperty(() => Selected, value);
            }
        }

        /// <summary>
        /// 资金倍率
        /// </summary>
        [XmlAttribute]
        public double Rate
        {
            get { return GetProperty(()=>Rate); }
            set { SetProperty(()=>Rate, value); }
        }
    }
}
