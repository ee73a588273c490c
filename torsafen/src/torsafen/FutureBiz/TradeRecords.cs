using System;
using System.Collections.Generic;

namespace torsafen.FutureBiz
{
    /// <summary>
    /// Order request of one account: what to trade (detail) and how many (quantity).
    /// clientOrderFlag is the caller's own key for the request.
    /// </summary>
    public class PlaceOrder
    {
        public NativeTradeAccountID tradeAcc;
        public PlaceOrderData detail;
        public long quantity;
        public string clientOrderFlag;
        // bit flags set by the order panes: 1 = algorithm order, 2 = trade-rule checks
        public int orderType;
        // algorithm template as JSON, sent with an algorithm order
        public string algorithmTradeDatas;
    }

    /// <summary>
    /// Contract, side, price and price type of an order request.
    /// </summary>
    public class PlaceOrderData
    {
        public NativeCodeID codeId;
        public int appointFillVolume;
        public Direct direct;
        public PositionType psType;
        public double price;
        public long insertTime;
        public OrderPriceType orderPriceType;
        public string orderSource;
        public int offset;
        public AimType aimType;
        public NativeInstructionType instructionType;
        public List<NativeCodeID> fillCodeIds = new List<NativeCodeID>();
    }

    /// <summary>
    /// An order as the trade center keeps it after the request was accepted.
    /// </summary>
    public class Order
    {
        public NativeTradeAccountID tradeAcc;
        public NativeCodeID codeId;
        public string orderNo;
        public string localOrderNo;
        public OrderStatus status;
        public PlaceOrderData detail;
        public long quantity;
        public long fillAmount;
        /// <summary>The average price of its fills.</summary>
        public double fillPrice;

        /// <summary>The order is no longer live: filled or cancelled.</summary>
        public bool IsFinish()
        {
            return status == OrderStatus.Filled || status == OrderStatus.Cancelled || status == OrderStatus.PartiallyCancelled || status == OrderStatus.SysCancelled;
        }
    }

    /// <summary>
    /// One fill of an order.
    /// </summary>
    public class Trade
    {
        public NativeTradeAccountID tradeAcc;
        public NativeCodeID codeId;
        public string tradeNo;
        public string orderSysID;
        public string userOrderLocalID;
        public Direct direct;
        public PositionType psType;
        public AimType aimType;
        public Direct directType;
        public string orederSource;
        public double price;
        public double tradePrice;
        public double theoryPrice;
        public long volume;
        public long tradeVolume;
        public long fillAmount;
        public double commissionCharge;
        public string tradeDate;
        public DateTime tradeTime;
    }

    /// <summary>
    /// Volumes of one side of a position.
    /// </summary>
    public class PositionSize
    {
        public long total;
        public long today;
        public long availablePosition;
        public long coverPosition;
        public double avgPrice;
    }

    /// <summary>
    /// Long and short position of one account in one contract.
    /// </summary>
    public class PositionSizeRecord
    {
        public NativeTradeAccountID tradeAcc;
        public NativeCodeID codeId;
        public PositionSize Long = new PositionSize();
        public PositionSize Short = new PositionSize();
    }

    /// <summary>
    /// Position of one account held for one source (unit or strategy that opened it).
    /// </summary>
    public class NativeSourcePosition
    {
        public string createSource;
        public PositionSizeRecord record = new PositionSizeRecord();
    }

    /// <summary>
    /// How the price of an order is set: type of rule, offset in ticks and the given price.
    /// </summary>
    public class ImplementRule
    {
        public ImplementRuleType type;
        public double offset;
        public double value;
    }

    /// <summary>
    /// Request to cancel the order with localOrderNo.
    /// </summary>
    public class CancelOrder
    {
        public NativeTradeAccountID tradeAcc;
        public NativeCodeID codeId;
        public string localOrderNo;
        public string cancelSource;
    }

    /// <summary>
    /// Reply to a cancel request that failed.
    /// </summary>
    public class CancelOrderRsp
    {
        public NativeTradeAccountID tradeAcc;
        public string sysOrderId;
        public NativeCodeID codeId;
        public string localOrderNo;
    }

    /// <summary>
    /// Request to pay back cash borrowed on margin.
    /// </summary>
    public class PlaceCrashReturn
    {
        public NativeTradeAccountID tradeAcc;
        public double amount;
    }

    /// <summary>
    /// Request to pay back securities borrowed on margin.
    /// </summary>
    public class PlaceSecurityReturn
    {
        public NativeTradeAccountID tradeAcc;
        public NativeCodeID codeId;
        public long quantity;
    }

    /// <summary>
    /// Bank card bound to a trading account.
    /// </summary>
    public class BankCardClr
    {
        public string BankID;
        public string BankBrchID;
        public string BankAccount;
        public string BankName;
        public string AccountName;
    }

    /// <summary>
    /// Bank accounts registered for a trading account.
    /// </summary>
    public class AccountregisterFieldClr
    {
        public List<BankCardClr> bankCards = new List<BankCardClr>();
        public string AccountID;
        public string BankAccount;
        public string BankBranchID;
        public string BankID;
        public string BrokerBranchID;
        public string BrokerID;
        public string CurrencyID;
    }

    /// <summary>
    /// Transfer records returned by ReqQryTransferSerial.
    /// </summary>
    public class NotifyTransferSerialFieldClr
    {
        public List<TransferFieldClr> transfers = new List<TransferFieldClr>();
        public string BankAccount;
        public string PlateSerial;
    }
}

namespace torsafen
{
    /// <summary>
    /// Capital of one trading account.
    /// </summary>
    public class Capital
    {
        public NativeTradeAccountID tradeAcccount;
        public double balance;
        public double available;
        public double margin;
        public double commission;
        public double positionProfit;
        public double closeProfit;
        /// <summary>The latest equity: balance with the open positions' profit.</summary>
        public double futureBalance;
        /// <summary>The trading day, yyyyMMdd.</summary>
        public int tradingDay;
        /// <summary>The balance the trading day began with, and the money deposited and withdrawn in it.</summary>
        public double preBalance;
        public double deposit;
        public double withdraw;
        /// <summary>The positions' market value, it over the balance, and the margin over the balance.</summary>
        public double totalMarketValue;
        public double totalLever;
        public double risk;
    }
}
