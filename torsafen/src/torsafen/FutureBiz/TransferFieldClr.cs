/*
 * Defines carriers for bank-broker transfers, transfer serial queries and account queries, plus a
 * CFMMC account token response and history deal and position records. The first three classes wrap
 * private fields in get/set properties that store and return values unchanged, with no validation,
 * trimming or null handling. The remaining classes expose public fields directly. None of the
 * classes has a constructor, so strings start null, numbers 0 and DateTime fields
 * DateTime.MinValue.
 */
using System;

namespace torsafen.FutureBiz
{
    /// <summary>
    /// Carries one transfer request: bank and broker identities with their branches, both account
    /// numbers with their passwords, the user, the currency and the amount.
    /// </summary>
    public class TransferFieldClr
    {
        private string m_BankID;
        private string m_BankBranchID;
        private string m_BrokerID;
        private string m_BrokerBranchID;
        private string m_BankAccount;
        private string m_BankPassWord;
        private string m_AccountID;
        /// <summary>
        /// The Password property reads and writes this field. The property and the field differ in
        /// the case of the letter W, so searches by name must allow for both spellings.
        /// </summary>
        private string m_PassWord;
        private string m_UserID;
        private string m_CurrencyID;
        /// <summary>
        /// Stays 0 until TradeAmount is set. The setter accepts any double, including negative
        /// values and NaN.
        /// </summary>
        private double m_TradeAmount;

        /// <summary>
        /// The setter stores the reference as given, so null or an empty string is kept as is.
        /// Every other property in these three classes works the same way.
        /// </summary>
        public string BankID
        {
            set
            {
                m_BankID = value;
            }
            get
            {
                return m_BankID;
            }
        }

        public string BankBranchID
        {
            set
            {
                m_BankBranchID = value;
            }
            get
            {
                return m_BankBranchID;
            }
        }

        public string BrokerID
        {
            set
            {
                m_BrokerID = value;
            }
            get
            {
                return m_BrokerID;
            }
        }

        public string BrokerBranchID
        {
            set
            {
                m_BrokerBranchID = value;
            }
            get
            {
                return m_BrokerBranchID;
            }
        }

        public string BankAccount
        {
            set
            {
                m_BankAccount = value;
            }
            get
            {
                return m_BankAccount;
            }
        }

        public string BankPassWord
        {
            set
            {
                m_BankPassWord = value;
            }
            get
            {
                return m_BankPassWord;
            }
        }

        public string AccountID
        {
            set
            {
                m_AccountID = value;
            }
            get
            {
                return m_AccountID;
            }
        }

        /// <summary>
        /// Backed by m_PassWord.
        /// </summary>
        public string Password
        {
            set
            {
                m_PassWord = value;
            }
            get
            {
                return m_PassWord;
            }
        }

        public string UserID
        {
            set
            {
                m_UserID = value;
            }
            get
            {
                return m_UserID;
            }
        }

        public string CurrencyID
        {
            set
            {
                m_CurrencyID = value;
            }
            get
            {
                return m_CurrencyID;
            }
        }

        public double TradeAmount
        {
            set
            {
                m_TradeAmount = value;
            }
            get
            {
                return m_TradeAmount;
            }
        }
    }

    /// <summary>
    /// Query key for transfer serials. The private fields use shorter names (m_Broker, m_Account,
    /// m_Bank, m_Currency) than the BrokerID, AccountID, BankID and CurrencyID properties that
    /// expose them.
    /// </summary>
    public class TransferSerialFieldClr
    {
        private string m_Broker;
        private string m_Account;
        private string m_Bank;
        private string m_Currency;

        public string BrokerID
        {
            set
            {
                m_Broker = value;
            }
            get
            {
                return m_Broker;
            }
        }

        public string AccountID
        {
            set
            {
                m_Account = value;
            }
            get
            {
                return m_Account;
            }
        }

        public string BankID
        {
            set
            {
                m_Bank = value;
            }
            get
            {
                return m_Bank;
            }
        }

        public string CurrencyID
        {
            set
            {
                m_Currency = value;
            }
            get
            {
                return m_Currency;
            }
        }
    }

    /// <summary>
    /// Has the same bank and broker fields as TransferFieldClr but no user, currency or amount.
    /// AccountID, BankID and BankBranchID map to m_Account, m_Bank and m_BankBranch, and Password
    /// maps to m_PassWord.
    /// </summary>
    public class NotifyQueryAccountFieldClr
    {
        private string m_Account;
        private string m_Bank;
        private string m_BankBranch;
        private string m_BrokerID;
        private string m_BrokerBranchID;
        private string m_BankAccount;
        private string m_BankPassWord;
        private string m_PassWord;

        public string AccountID
        {
            set
            {
                m_Account = value;
            }
            get
            {
                return m_Account;
            }
        }

        public string BankID
        {
            set
            {
                m_Bank = value;
            }
            get
            {
                return m_Bank;
            }
        }

        public string BankBranchID
        {
            set
            {
                m_BankBranch = value;
            }
            get
            {
                return m_BankBranch;
            }
        }

        public string BrokerID
        {
            set
            {
                m_BrokerID = value;
            }
            get
            {
                return m_BrokerID;
            }
        }

        public string BrokerBranchID
        {
            set
            {
                m_BrokerBranchID = value;
            }
            get
            {
                return m_BrokerBranchID;
            }
        }

        public string BankAccount
        {
            set
            {
                m_BankAccount = value;
            }
            get
            {
                return m_BankAccount;
            }
        }

        public string BankPassWord
        {
            set
            {
                m_BankPassWord = value;
            }
            get
            {
                return m_BankPassWord;
            }
        }

        public string Password
        {
            set
            {
                m_PassWord = value;
            }
            get
            {
                return m_PassWord;
            }
        }
    }

    /// <summary>
    /// Identifies the account both through tradeAcc and through the brokerID, participantID and
    /// accountID strings, and carries keyID alongside token.
    /// </summary>
    public class NativeCFMMCTradingAccountTokenRsp
    {
        public NativeTradeAccountID tradeAcc;
        public string brokerID;
        public string participantID;
        public string accountID;
        public int keyID;
        public string token;
    }

    /// <summary>
    /// One historical fill. insertDate and dealTime are separate values. turnOver and commission
    /// are stored rather than computed, so nothing here keeps turnOver equal to dealPrice times
    /// quantity.
    /// </summary>
    public class HistoryDeal
    {
        /// <summary>
        /// 完整合约
        /// </summary>
        public string code;
 
        /// <summary>
        /// 交易方向
        /// </summary>
        public Direct direct;
   
        /// <summary>
        /// 操作目的类型
        /// </summary>
        public AimType aimType;
      
        /// <summary>
        /// 持仓类型
        /// </summary>
        public PositionType psType;

        /// <summary>
        /// 计算出成交的日期时间
        /// </summary>
        public DateTime insertDate;

        /// <summary>
        /// 成交时间
        /// </summary>
        public DateTime dealTime;

        /// <summary>
        /// 成交编号
        /// </summary>
        public int dealId;

        /// <summary>
        /// 成交价格
        /// </summary>
        public double dealPrice;

        /// <summary>
        /// 成交数量
        /// </summary>
        public int quantity;

        /// <summary>
        /// 总成交金额
        /// </summary>
        public double turnOver;

        /// <summary>
        /// 手续费
        /// </summary>
        public double commission;

        /// <summary>
        /// 平本交易的浮动盈亏
        /// </summary>
        public double open_pl;

    }

    /// <summary>
    /// Holds only an average open price and realised profit. It names no contract, so whatever
    /// holds it must keep the link to the code.
    /// </summary>
    public class HistoryPosition
    {
        /// <summary>
        /// 平均开仓价
        /// </summary>
        public double avgPrice;

        /// <summary>
        /// 已平盈亏
        /// </summary>
        public double historyProfitLose;

    }
}
