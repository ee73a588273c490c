/*
 * Holds per-account trade unit settings: the investor account, its list of rate settings, whether
 * it is the base account, and runtime-only switches for automatic and algorithmic trading. The
 * display properties depend on bBaseAccount: the base account gets a fixed label, no login mark
 * and a hidden selector.
 */
using System.Collections.Generic;
using ZenleTec.Services.Model.TradeAccount;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public class AlgoTradeModel
    {
        public AlgoTradeModel() { }
    }


    public class CAccountTradeUnitSetting
    {
        public CAccountTradeUnitSetting()
        {
            // Only RateSettings is created here; AccountID stays null until set.
            RateSettings = new List<CRateTradeUnitSetting>();
        }

        /// <summary>
        /// Copy constructor: rate settings are copied one by one, while AccountID is shared with
        /// the source and bBaseAccount is copied.
        /// </summary>
        public CAccountTradeUnitSetting(CAccountTradeUnitSetting src)
        {
            EnableAuto = src.EnableAuto;
            EnableAlgo = src.EnableAlgo;
            Selected = src.Selected;

            AccountID = src.AccountID;
            bBaseAccount = src.bBaseAccount;

            RateSettings = new List<CRateTradeUnitSetting>();
            foreach (CRateTradeUnitSetting rate in src.RateSettings)
            {
                RateSettings.Add(new CRateTradeUnitSetting(rate));
            }
        }

        [System.Xml.Serialization.XmlElement]
        public InvestorAccountID AccountID { get; set; }  

        [System.Xml.Serialization.XmlAttribute]
        public bool Selected { get; set; }

        /// <summary>
        /// It has no XML attribute, so XmlSerializer writes it as a child element by default.
        /// </summary>
        public List<CRateTradeUnitSetting> RateSettings { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool bBaseAccount { get; set; }
                        
        [System.Xml.Serialization.XmlIgnore]
        public bool EnableChecked {
            get
            {
                // True only when both switches are on; both are XmlIgnore, so a freshly loaded
                // setting reads false.
                return EnableAuto && EnableAlgo;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool EnableAuto { get; set; }

        /// <summary>
        /// 是否使能算法的自动交易
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool EnableAlgo { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string strAccountDesc
        {
            get
            {
                // Non-base accounts read AccountID.Desc with no null check, so AccountID must be
                // set for them.
                if (!bBaseAccount)
                {
                    return AccountID.Desc;
                }
                return "基准账户";
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string strAccountLogined
        {
            get
            {                               
                if (!bBaseAccount)
                {
                    // A missing account is shown as not logged in; both mark strings keep two
                    // leading spaces.
                    if (AccountID == null || AccountID.bLogined == false)
                    {
                        return "  ×";
                    }
                    else
                    {
                        return "  √";
                    }
                }
                return "";
            }            
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool SelectedVisibile
        {
            get
            {
                // The selector shows for every account except the base account.
                if (!bBaseAccount)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }

}
