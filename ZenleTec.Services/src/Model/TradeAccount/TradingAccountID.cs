/*
 * Models broker, channel and account identities that move between native structs and
 * XML-serialized settings. Each class has constructors from the native struct and from another
 * instance, plus a Conver… method that builds the native struct back. Equality is based on numeric
 * ids only: ID for BrokeID and ChannelID, Index for TradingAccountID, and Index with AccountIndex
 * for InvestorAccountID. AccountInfo combines a TradingAccountID with the login options read from
 * a NativeAccountChannel.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using torsafen;

namespace ZenleTec.Services.Model.TradeAccount
{
    /// <summary>
    /// Two BrokeID objects with the same ID are equal even when their names differ, and GetHashCode
    /// also uses only ID, so hashing agrees with Equals.
    /// </summary>
    public class BrokeID
    {
        public BrokeID()
        { }

        public BrokeID(BrokeID src)
        {
            ID = src.ID;
            Name = src.Name;
        }

        public BrokeID(NativeBrokerCode src)
        {
            ID = src.id;
            Name = src.name;
        }

        [XmlAttribute]
        public uint ID { get; set; }
        [XmlAttribute]
        public string Name { get; set; }

        public override bool Equals(object obj)
        {
            return obj is BrokeID && (obj as BrokeID).ID == this.ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public NativeBrokerCode ConverToNativeBroker()
        {
            return new NativeBrokerCode()
            {
                id = ID,
                name = Name
            };
        }
    }

    public class ChannelID
    {
        public ChannelID()
        { }

        public ChannelID(ChannelID src)
        {
            ID = src.ID;
            Name = src.Name;
        }

        public ChannelID(NativeChannelID src)
        {
            ID = src.id;
            Name = src.name;
        }

        [XmlAttribute]
        public uint ID { get; set; }
        /// <summary>
        /// Name is not serialized, so a ChannelID read back from XML has a null Name until it is
        /// filled in again.
        /// </summary>
        [XmlIgnore]
        public string Name { get; set; }

        public override bool Equals(object obj)
        {
            return obj is ChannelID && (obj as ChannelID).ID == this.ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public NativeChannelID ConverToNativeChannel()
        {
            return new NativeChannelID()
            {
                id = ID,
                name = Name
            };
        }
    }

    /// <summary>
    /// The default constructor creates an empty BrokeID so that Desc and Key can read BrokeID
    /// without a null check.
    /// </summary>
    public class TradingAccountID
    {
        public TradingAccountID()
        {
            BrokeID = new BrokeID();
        }

        public TradingAccountID(NativeAccountID accountID)
        {
            BrokeID = new BrokeID(accountID.BrokerCode);
            Index = accountID.index;
            Code = accountID.UserCode;
            Name = accountID.UserName;
        }

        public TradingAccountID(TradingAccountID src)
        {
            BrokeID = new BrokeID(src.BrokeID);
            Index = src.Index;
            Code = src.Code;
            Name = src.Name;
        }

        [XmlIgnore]
        public string Desc
        {
            // For example, Code "1001" with broker name "Alpha" gives "1001(Alpha)".
            get { return string.Format("{0}({1})", Code, BrokeID.Name); }
        }

        [XmlIgnore]
        public string Key
        {
            // For example, Code "1001" with broker ID 5 gives "1001_5".
            get { return string.Format("{0}_{1}", Code, BrokeID.ID); }
        }

        [XmlElement]
        public BrokeID BrokeID { get; set; }
        /// <summary>
        /// Index is not written to XML; it is only set from a native account or copied from another
        /// instance.
        /// </summary>
        [XmlIgnore]
        public int Index { get; set; }
        [XmlAttribute]
        public string Code { get; set; }
        [XmlIgnore]
        public string Name { get; set; }

        /// <summary>
        /// Two accounts with the same Index are equal whatever their Code or broker.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is TradingAccountID && (obj as TradingAccountID).Index == this.Index;
        }

        public override int GetHashCode()
        {
            return Index.GetHashCode();
        }

        public NativeAccountID ConverToNativeProxyAccountID()
        {
            return new NativeAccountID()
            {
                BrokerCode = this.BrokeID.ConverToNativeBroker(),
                index = this.Index,
                UserName = this.Name,
                UserCode = this.Code,
            };
        }
    }

    public class InvestorAccountID : IComparable
    {
        /// <summary>
        /// Index and AccountIndex start at -1, and PayType starts as "Y", the prepaid code in
        /// GetDescription.
        /// </summary>
        public InvestorAccountID()
        {
            BrokeID = new BrokeID();
            MoneyMark = 0;
            Index = -1;
            AccountIndex = -1;
            PayType = "Y";
        }

        public InvestorAccountID(NativeInvestorAccountID accountID)
        {
            BrokeID = new BrokeID(accountID.BrokerCode);
            Index = accountID.index;
            Code = accountID.UserCode;
            Name = accountID.UserName;
            PayType = accountID.payType;
            MoneyMark = accountID.MoneyMark;
            Hedge = accountID.Hedge;
            MarketType = accountID.MarketType;
            AccountIndex = accountID.AccountIndex;
        }

        public InvestorAccountID(InvestorAccountID src)
        {
            BrokeID = new BrokeID(src.BrokeID);
            Index = src.Index;
            Code = src.Code;
            Name = src.Name;
            PayType = src.PayType;
            MoneyMark = src.MoneyMark;
            Hedge = src.Hedge;
            MarketType = src.MarketType;
            AccountIndex = src.AccountIndex;
        }

        [XmlIgnore]
        public string Desc
        {
            get { return string.Format("{0}({1})", Code, BrokeID.Name); }
        }

        public static string GetNativeAccountDesc(NativeInvestorAccountID account)
        {
            // Uses the same "code(broker name)" format as Desc, but reads the native struct
            // directly.
            return string.Format("{0}({1})", account.UserCode, account.BrokerCode.name);
        }
        [XmlIgnore]
        public string AccountWithBrokeID
        {
            get { return string.Format("{0}@{1}", Code, BrokeID.ID); }
        }

        [XmlIgnore]
        public string Key
        {
            // Includes the MoneyMark description, so one account code with different money marks
            // produces different keys.
            get { return string.Format("{0}_{1}_{2}", Code, BrokeID.ID, MoneyMarkDesc); }
        }

        public static string GetNativeAccountKey(NativeInvestorAccountID account)
        {
            // Uses the same format as Key, so a native account can be matched to a stored
            // InvestorAccountID by key.
            return string.Format("{0}_{1}_{2}", account.UserCode, account.BrokerCode.id, torsafen.CNativeEnumConvert.ConvertToDescription(account.MoneyMark));
        }

        [XmlElement]
        public BrokeID BrokeID { get; set; }
        [XmlAttribute]
        public int Index { get; set; }

        /// <summary>
        /// Read-only, so XmlSerializer, which writes only public read/write properties, leaves it
        /// out.
        /// </summary>
        public string BrokeIDName
        {
            get { return BrokeID.Name; }
        }

        [XmlIgnore]
        public bool bLogined { get; set; }
        [XmlAttribute]
        public int AccountIndex { get; set; }
        [XmlAttribute]
        public string Code { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string PayType { get; set; }
        /// <summary>
        /// Maps the pay-type codes "Y", "N" and "H" to their labels.
        /// </summary>
        public string GetDescription()
        { 
            string payTypeDes = string.Empty;
            switch (this.PayType)
            {
                case "Y":
                    payTypeDes = "预付费";
                    break;
                case "N":
                    payTypeDes = "代收费";
                    break;
                case "H":
                    payTypeDes = "后收费";
                    break;
                // Any other code is returned unchanged; a null PayType also lands here, so the
                // result is null.
                default:
                    payTypeDes = PayType;
                    break;
            }
            return payTypeDes;
        }
        [XmlAttribute]
        public NativeMoneyMark MoneyMark { get; set; }
        [XmlIgnore]
        public string MoneyMarkDesc
        {
            get { return CNativeEnumConvert.ConvertToDescription(MoneyMark); }
        }
        [XmlAttribute]
        public NativeHedgeFlag Hedge { get; set; }
        [XmlAttribute]
        public NativeMarketType MarketType { get; set; }
        [XmlAttribute]
        public string UserName { get; set; }

        /// <summary>
        /// Sorts by Desc with culture-sensitive string.Compare. Any argument that is not an
        /// InvestorAccountID, null included, throws ArgumentException.
        /// </summary>
        public int CompareTo(object right)
        {
            if (!(right is InvestorAccountID))
            {
                throw new ArgumentException("InvestorAccountID Type is Need");
            }
            InvestorAccountID rightInvestor = right as InvestorAccountID;

            return string.Compare(Desc, rightInvestor.Desc);
        }
        /// <summary>
        /// 使用index和userProx.hashCode确定唯一账户
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public bool EqualID(NativeTradeAccountID account)
        {
            // Matches the mapping that ConverToNativeTradeAccountID writes: Index becomes hashCode
            // and AccountIndex becomes userId.hashCode, so a converted account always matches its
            // source.
            return this.Index == account.hashCode && this.AccountIndex == account.userId.hashCode;
        }

        /// <summary>
        /// 使用userProx.hashCode确定唯一账户
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public bool EqualID(torsafen.NativeInterLoginId account)
        {
            // Compares AccountIndex alone, so different Index values still match here.
            return this.AccountIndex == account.hashCode;
        }

        public override bool Equals(object obj)
        {
            if (obj is InvestorAccountID)
            {
                InvestorAccountID otherID = obj as InvestorAccountID;
                // Both Index and AccountIndex must match; Code, broker and the other fields are
                // ignored.
                return otherID.Index == this.Index && otherID.AccountIndex == this.AccountIndex;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The hash comes from the same two fields Equals uses; for example, Index 3 and
            // AccountIndex 7 hash the string "3_7".
            return string.Format("{0}_{1}", this.Index, this.AccountIndex).GetHashCode();
        }

        public NativeInvestorAccountID ConverToNativeInvestorAccountID()
        {
            return new NativeInvestorAccountID()
            {
                BrokerCode = this.BrokeID.ConverToNativeBroker(),
                index = this.Index,
                UserName = this.Name,
                UserCode = this.Code,
                MoneyMark = this.MoneyMark,
                Hedge = this.Hedge,
                MarketType = this.MarketType,
                AccountIndex = this.AccountIndex,
                payType = this.PayType
            };
        }

        /// <summary>
        /// Code is used both as tradeId and as the login id; broker and names are not carried over.
        /// </summary>
        public NativeTradeAccountID ConverToNativeTradeAccountID()
        {
            return new NativeTradeAccountID()
            {
                hashCode = Index,
                tradeId = Code,
                marketType = MarketType,
                userId = new NativeInterLoginId()
                {
                    id = Code,
                    hashCode = AccountIndex
                }
            };
        }

        public NativeAccountID ConverToNativeProxyAccountID()
        {
            return new NativeAccountID()
            {
                BrokerCode = this.BrokeID.ConverToNativeBroker(),
                index = this.Index,
                UserName = this.Name,
                UserCode = this.Code,
            };
        }
    }

    public class AccountInfo
    {
        public AccountInfo()
        {
            // The default constructor starts with an empty account and an empty channel list;
            // ActiveChannel stays null.
            AccountID = new TradingAccountID();
            Channels = new List<ChannelID>();
        }

        public AccountInfo(NativeAccountChannel info)
        {
            AccountID = new TradingAccountID(info.id);

            // The native channel info fills no channels here, so the list starts empty.
            Channels = new List<ChannelID>();
            Password = info.password;
            IsSavePwd = info.isSavePassword;
            IsAutoLogin = info.isAutoLogin;
            ProductInfo = info.UserProductInfo;
            // Without endpoint info, ClientIP and ClientMAC stay null.
            if (info.ep != null)
            {
                ClientIP = info.ep.ClientIP;
                ClientMAC = info.ep.ClientMAC;
            }
        }

        public TradingAccountID AccountID { get; set; }
        public List<ChannelID> Channels { get; set; }
        public ChannelID ActiveChannel { get; set; }

        public string Password { get; set; }
        public bool IsSavePwd { get; set; }
        public bool IsAutoLogin { get; set; }

        public string ProductInfo { get; set; }
        public string ClientIP { get; set; }
        public string ClientMAC { get; set; }
    }
}
