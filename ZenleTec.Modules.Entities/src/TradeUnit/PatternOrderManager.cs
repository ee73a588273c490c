/*
 * Keeps a unit's pattern trade records in one list that holds both planned and actual orders. The
 * list is kept sorted by time, and within the same time planned records come before actual ones.
 * Every method that reads or changes the list locks on the list itself. AppendOrder inserts a
 * record and, for an actual order, first removes the earlier record with the same Index. GetOrders
 * turns the list into two parallel lists for display. IsChanged is raised by changes and cleared
 * by GetOrders, so it tells whether anything changed since the last read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 模式交易记录管理
    /// </summary>
    public class CPatternOrderManager
    {
        public CPatternOrderManager()
        {
            Orders = new List<CPatternOrder>();
        }

        /// <summary>
        /// The source list is locked while it is copied. The new list holds the same CPatternOrder
        /// objects, and IsChanged is not copied.
        /// </summary>
        public CPatternOrderManager(CPatternOrderManager src)
        {
            lock (src.Orders)
            {
                Orders = new List<CPatternOrder>(src.Orders);
            }
        }

        /// <summary>
        /// Replaces this manager's list with a new list holding the source's records. Only the
        /// source list is locked here.
        /// </summary>
        public void CopyFrom(CPatternOrderManager src)
        {
            lock (src.Orders)
            {
                Orders = new List<CPatternOrder>(src.Orders);
            }
        }

        /// <summary>
        /// 记录列表
        /// </summary>
        [XmlArray("Orders")]
        [XmlArrayItem("OrderItem")]
        public List<CPatternOrder> Orders { get; set; }

        /// <summary>
        /// 是否发了改变
        /// </summary>
        [XmlIgnore]
        public bool IsChanged { get; set; }

        /// <summary>
        /// 获取交易记录
        /// </summary>
        /// <param name="inventOrders"></param>
        /// <param name="actualOrders"></param>
        public void GetOrders(out List<CPatternOrder> inventOrders, out List<CPatternOrder> actualOrders)
        {
            // Both lists always have the same length. Row i pairs a planned order with the actual
            // order that follows it, and null marks the missing side.
            inventOrders = new List<CPatternOrder>();
            actualOrders = new List<CPatternOrder>();

            // Index of the last row added, or -1 while no row exists.
            int lastindex = -1;

            lock (Orders)
            {
                // Reading the orders counts as taking in the changes, so the flag is cleared under
                // the same lock.
                IsChanged = false;
                foreach (var order in Orders)
                {
                    if (order.IsActual)
                    {
                        // An actual order fills the empty actual slot of the last row. Trace with
                        // planned A, then actual B, then actual C: A makes row 0 as (A, null), B
                        // fills it as (A, B), and C finds that slot taken, so it opens row 1 as
                        // (null, C).
                        if (lastindex >= 0 && actualOrders[lastindex] == null)
                        {
                            actualOrders[lastindex] = order;
                        }
                        else
                        {
                            lastindex++;
                            inventOrders.Add(null);
                            actualOrders.Add(order);
                        }
                    }
                    else
                    {
                        lastindex++;
                        inventOrders.Add(order);
                        actualOrders.Add(null);
                    }
                }
            }
        }

        /// <summary>
        /// 新增交易记录
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isActual"></param>
        public void AppendOrder(NativeOrderRecord data, bool isActual)
        {
            CPatternOrder order = new CPatternOrder(data, isActual);
            lock (Orders)
            {
                //实际交易先取消相同的委托
                if (isActual)
                {
                    // Only actual records carry an Index (the constructor sets it only for them),
                    // so only the first earlier actual record with this Index is removed. The new
                    // record is then placed by its own time, not at the old position.
                    int findindex = Orders.FindIndex(c => c.IsActual &&c.Index ==order.Index);
                    if (findindex >= 0)
                        Orders.RemoveAt(findindex);
                }
                //用时间排序
                int repaintindex = Orders.FindIndex(c => c.Time > order.Time
                || (c.Time == order.Time && c.ActualFlag > order.ActualFlag));
                // The record goes before the first one that is later in time, or that has the same
                // time and is actual while the new one is planned. Example: the list holds
                // planned@100 and actual@100, and a new planned@100 arrives. The match is
                // actual@100 at index 1, giving planned, new planned, actual. If nothing matches,
                // the record is appended at the end.
                if (repaintindex >= 0)
                    Orders.Insert(repaintindex, order);
                else
                    Orders.Add(order);

                // Raised on every append, whether or not a record was removed first.
                IsChanged = true;
            }
        }

        /// <summary>
        /// 清除交易记录
        /// </summary>
        public void ClearOrders()
        {
            lock (Orders)
            {
                // Clearing an empty list does not raise IsChanged.
                if (Orders.Count > 0)
                {
                    Orders.Clear();
                    IsChanged = true;
                }
            }
        }
    }

    /// <summary>
    /// 模式交易记录
    /// </summary>
    public class CPatternOrder
    {
        /// <summary>
        /// GoodsKey is given an empty goods code so that GoodsCode can read it on an object built
        /// with no arguments.
        /// </summary>
        public CPatternOrder()
        {
            GoodsKey = new GoodsKey() { Goods = string.Empty };
        }

        /// <summary>
        /// Leaves GoodsKey unset; only the constructor that reads a NativeOrderRecord goes on to
        /// set it.
        /// </summary>
        public CPatternOrder(bool isActual)
        {
            IsActual = isActual;
        }

        public CPatternOrder(NativeOrderRecord data, bool isActual) : this(isActual)
        {
            // Account is null when the record has no InvestorAccountID.
            Account = data.InvestorAccountID?.UserCode;
            Time = data.OrderTimestamp;
            GoodsKey = new GoodsKey(data.CodeID);
            Side = data.side;
            CloseFlag = data.CloseFlag;
            Price = data.price;
            Volume = data.volume;
            Details = data.OrderDetails;

            // Exchange-side fields are copied only for actual orders. Planned orders keep 0, null
            // or the enum default for Index, ExchID, Status, TradeVolume, TradeAvgPrice and
            // LastTradeTime.
            if (isActual)
            {
                Index = data.OrderIndex;
                ExchID = data.ExchOrderID;
                Status = data.status;
                TradeVolume = data.TradeVolume;
                TradeAvgPrice = data.TradeAvgPrice;
                LastTradeTime = data.LastTradeTimeStamp;
            }
        }

        /// <summary>
        /// 实际交易
        /// </summary>
        [XmlAttribute]
        public bool IsActual { get; set; }

        /// <summary>
        /// Numeric form of IsActual (1 or 0), used when AppendOrder orders records that share the
        /// same time.
        /// </summary>
        [XmlIgnore]
        public int ActualFlag { get { return IsActual ? 1 : 0; } }

        /// <summary>
        /// 账号
        /// </summary>
        [XmlAttribute]
        public string Account { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        [XmlAttribute]
        public long Time { get; set; }
        [XmlIgnore]
        public string StrTime
        {
            get
            {
                // Each display property returns an empty string while Time is 0 or below, so such
                // a record shows blank cells.
                if (Time <= 0) return string.Empty;
                return CyvaNix.Common.NormalCommon.UnixMillTimeToMillSecFormatString(Time, true);
            }
        }

        /// <summary>
        /// 商品标识符
        /// </summary>
        [XmlElement]
        public GoodsKey GoodsKey { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        [XmlIgnore]
        public string GoodsCode
        {
            get
            {
                return GoodsKey.Goods;
            }
        }

        /// <summary>
        /// 买卖方向
        /// </summary>
        [XmlAttribute]
        public NativeSide Side { get; set; }
        [XmlIgnore]
        public string StrSide
        {
            get
            {
                // Blanks the side when Time is 0 or below, not when Side has some special value.
                if (Time <= 0) return string.Empty;
                return CNativeEnumConvert.ConvertToDescription(Side);
            }
        }

        /// <summary>
        /// 开平仓标志
        /// </summary>
        [XmlAttribute]
        public NativeCloseFlag CloseFlag { get; set; }
        [XmlIgnore]
        public string StrClose
        {
            get
            {
                if (Time <= 0) return string.Empty;
                return CNativeEnumConvert.ConvertToDescription(CloseFlag);
            }
        }

        /// <summary>
        /// 交易详情
        /// </summary>
        [XmlAttribute]
        public string Details { get; set; }

        /// <summary>
        /// 交易数量
        /// </summary>
        [XmlAttribute]
        public long Volume { get; set; }
        [XmlIgnore]
        public string StrVolume
        {
            get
            {
                if (Time <= 0) return string.Empty;
                return Volume.ToString();
            }
        }

        /// <summary>
        /// 交易价格
        /// </summary>
        [XmlAttribute]
        public double Price { get; set; }
        [XmlIgnore]
        public string StrPrice
        {
            get
            {
                if (Time <= 0) return string.Empty;
                // The standard "N" format adds group separators and, by default, two decimals; for
                // example 1234.5 shows as "1,234.50" under an en-US culture.
                return Price.ToString("N");
            }
        }

        /// <summary>
        /// 成交成功
        /// </summary>
        [XmlAttribute]
        public long TradeVolume { get; set; }
        [XmlIgnore]
        public string StrTradeVolume
        {
            get
            {
                if (Time <= 0) return string.Empty;
                return TradeVolume.ToString();
            }
        }

        /// <summary>
        /// 平均成交价
        /// </summary>
        [XmlAttribute]
        public double TradeAvgPrice { get; set; }
        [XmlIgnore]
        public string StrTradeAvgPrice
        {
            get
            {
                if (Time <= 0) return string.Empty;
                return TradeAvgPrice.ToString("N");
            }
        }
        
        /// <summary>
        /// 最近交易时间
        /// </summary>
        [XmlAttribute]
        public long LastTradeTime { get; set; }
        [XmlIgnore]
        public string StrLastTradeTime
        {
            get
            {
                // Unlike the other display properties, this one checks LastTradeTime rather than
                // Time, so a timed order that has no trade yet still shows blank here.
                if (LastTradeTime <= 0) return string.Empty;
                return CyvaNix.Common.NormalCommon.UnixMillTimeToMillSecFormatString(LastTradeTime, true);
            }
        }

        /// <summary>
        /// 交易编号
        /// </summary>
        [XmlAttribute]
        public long Index { get; set; }

        /// <summary>
        /// 交易所委托标识
        /// </summary>
        [XmlAttribute]
        public string ExchID { get; set; }

        /// <summary>
        /// 委托状态
        /// </summary>
        [XmlAttribute]
        public NativeOrderStatus Status { get; set; }
        [XmlIgnore]
        public string StrStatus
        {
            get
            {
                if (Time <= 0) return string.Empty;
                return CNativeEnumConvert.ConvertToDescription(Status);
            }
        }
    }

}
