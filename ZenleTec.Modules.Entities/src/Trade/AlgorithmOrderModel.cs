/*
 * Turns native algorithm-order records and their child order records into display rows for the
 * algorithm trading grids, and supplies comparers that sort those rows by a chosen column.
 * CAlgorithmTradeOriginalOrder copies one torsafen.NativeAlgoOrder and derives its side, fill
 * rate, average fill price and start time text. Its SpliteOrders list starts empty;
 * CAlgorithmTradeSplitedOrder rows are built separately from torsafen.NativeOrderRecord, and each
 * derives its cancelled quantity and slippage. Each comparer is built from a grid column number
 * and a direction, maps the number onto a sort-column enum, and compares one field of the two
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Model.AccountRecord;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.Trade
{
    /// <summary>
    /// One row of the algorithm order grid, built once from a native algorithm order; every value
    /// is copied or derived in the constructor, so a later change to the native order shows only in
    /// a newly built row.
    /// </summary>
    public class CAlgorithmTradeOriginalOrder
    {
        /// <summary>
        /// 算法单序号，主键，int64
        /// </summary>
        public long Seq { get; set; }

        /// <summary>
        /// 表格里显示的真实序号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 算法单序号，废弃不用
        /// </summary>
        public int nSeq { get; set; }

        /// <summary>
        /// 资金账户ID
        /// </summary>
        public InvestorAccountID Account { get; set; }
        /// <summary>
        /// Read on every call rather than stored, so it follows any later replacement of Account;
        /// the account column sort compares this text.
        /// </summary>
        public string strAccountID
        {
            get { return Account.Desc; }
        }

        /// <summary>
        /// 行情品种ID
        /// </summary>
        public GoodsKey GoodsKey { get; set; }
        /// <summary>
        /// Goods code text, used both for display and for the goods column sort.
        /// </summary>
        public string strGoodsCode
        {
            get { return GoodsKey.Goods; }
        }

        /// <summary>
        /// 买卖方向
        /// </summary>
        public EBuySellMode eBuyOrSell { get; set; }

        /// <summary>
        /// 开平方向 0-开仓, 1-平仓, 2-平今, 3-平昨
        /// </summary>
        public torsafen.NativeCloseFlag eEntryOrExit { get; set; }

        /// <summary>
        /// 算法单运行状态
        /// </summary>
        public torsafen.NativeAlgoStatus eRunState { get; set; }

        /// <summary>
        /// 算法单的运行速度
        /// </summary>
        public torsafen.NativeAlgoSpeed eAccelerateExtend { get; set; }

        /// <summary>
        /// 总委托数量
        /// </summary>
        public long TotalNum { get; set; }

        /// <summary>
        /// 已完成数量
        /// </summary>
        public long FinishedNum { get; set; }

        /// <summary>
        /// 已完成比例
        /// </summary>
        public double dFinishedRate { get; set; }

        /// <summary>
        /// 平均成交价格
        /// </summary>
        public double dAveragePrice { get; set; }

        /// <summary>
        /// 委托价格
        /// </summary>
        public double dOrderPrice { get; set; }

        /// <summary>
        /// 启动时间
        /// </summary>
        public string tStartTime { get; set; }

        /// <summary>
        /// 运行信息
        /// </summary>
        public string strRunningInfos { get; set; }

        /// <summary>
        /// 委托延时，这个废弃不用
        /// </summary>
        public long nDelaySec { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string strComments { get; set; }

        /// <summary>
        /// 算法单详细状态
        /// </summary>
        public torsafen.NativeAlgoDetailStatus algoDetailStatus { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool bCheckState { get; set; }

        /// <summary>
        /// 拆分单列表
        /// </summary>
        public List<CAlgorithmTradeSplitedOrder> SpliteOrders { get; set; }

        /// <summary>
        /// 算法交易单参数信息（json格式字符串）
        /// </summary>
        public string AlgoParams { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="src"></param>
        public CAlgorithmTradeOriginalOrder(int index, torsafen.NativeAlgoOrder src)
        {
            // Seq comes from the native order's own index, while Index is the row number passed in
            // by the caller; the Index column sort uses the latter.
            Seq = src.index;
            Index = index;
            Account = new InvestorAccountID(src.id);
            GoodsKey = new GoodsKey(src.codeId);
            // Only S_SELL maps to Sell; every other native side value is shown as Buy.
            eBuyOrSell = src.side == torsafen.NativeSide.S_SELL ? EBuySellMode.Sell : EBuySellMode.Buy;
            eEntryOrExit = src.combOffsetFlag;
            eRunState = src.status;
            eAccelerateExtend = src.speed;
            TotalNum = src.volume;
            FinishedNum = src.fillVolume;
            // A percentage: 30 filled out of 120 total gives 30 / 120 * 100 = 25.0. Both counts
            // are cast to double first so the division keeps its fraction.
            dFinishedRate = (double)FinishedNum / (double)TotalNum * 100.0;
            // The filled amount is divided by the contract multiplier and then by the filled
            // quantity to give a per-unit price, e.g. 120000 / 10 / 3 = 4000; a zero multiplier or
            // no fills gives 0 instead.
            dAveragePrice = NormalCommon.IsZero(src.volumeMultiple) || FinishedNum == 0 ? 0 :
                            (src.fillAmount / src.volumeMultiple / FinishedNum);
            dOrderPrice = src.price;
            // The native creation time is in Unix milliseconds and is kept as formatted text, so
            // sorting by start time compares strings.
            tStartTime = NormalCommon.UnixMillTimeToSecFormatString(src.createTimestamp);
            strRunningInfos = src.note;
            // The comments column shows the name taken from the order's creating source.
            strComments = src.createSrcId.name;
            bCheckState = false;
            // Starts empty; nothing in these classes adds child orders to it.
            SpliteOrders = new List<CAlgorithmTradeSplitedOrder>();

            algoDetailStatus = src.detailStatus;
            AlgoParams = src.algoParams;
        }
    }

    /// <summary>
    /// 算法成交单按指定列排序的算法类（内部索引用）
    /// </summary>
    public class CAlgorithmTradeOriginalOrderComparer : IComparer<CAlgorithmTradeOriginalOrder>
    {
        /// <summary>
        /// 算法交易单表格中指定的表头排序列序号（0开始）
        /// </summary>
        EOriginalSortedColumn eSortingColumn;

        /// <summary>
        /// 算法交易单表格中的表头排序方向（true : 升序; flase: 降序）
        /// </summary>
        bool bSortingDirection;

        /// <summary>
        /// 构造方法
        /// </summary>
        public CAlgorithmTradeOriginalOrderComparer(int columnIndex, bool direction)
        {
            // Enum arithmetic on the underlying value: columnIndex 1 selects Index, 2 selects the
            // member after it, and so on. A value that matches no case in Compare leaves every
            // pair comparing as equal.
            eSortingColumn = EOriginalSortedColumn.Index + columnIndex - 1;
            bSortingDirection = direction;
        }

        /// <summary>
        /// 重写IComparer中的Compare函数
        /// </summary>
        public int Compare(CAlgorithmTradeOriginalOrder x, CAlgorithmTradeOriginalOrder y)
        {
            int ret = 0;
            // Null rows sort before non-null ones, and these early returns skip the direction flip
            // below, so nulls come first in both ascending and descending order.
            if (null == x)
            {
                ret = ((null == y) ? 0 : -1);
                return ret;
            }
            if (null == y)
            {
                return ret = 1;
            }

            // Only the selected column is compared and there is no tie-breaker, so rows that are
            // equal in that column end up in whatever order the sort routine leaves them.
            switch (eSortingColumn)
            {
                case EOriginalSortedColumn.Index:
                    ret = x.Index.CompareTo(y.Index);
                    break;
                case EOriginalSortedColumn.Account:
                    ret = x.strAccountID.CompareTo(y.strAccountID);
                    break;
                case EOriginalSortedColumn.Goods:
                    ret = x.strGoodsCode.CompareTo(y.strGoodsCode);
                    break;
                case EOriginalSortedColumn.BuySell:
                    ret = x.eBuyOrSell.CompareTo(y.eBuyOrSell);
                    break;
                case EOriginalSortedColumn.EntryExit:
                    ret = x.eEntryOrExit.CompareTo(y.eEntryOrExit);
                    break;
                case EOriginalSortedColumn.Status:
                    ret = x.eRunState.CompareTo(y.eRunState);
                    break;
                case EOriginalSortedColumn.Speed:
                    ret = x.eAccelerateExtend.CompareTo(y.eAccelerateExtend);
                    break;
                case EOriginalSortedColumn.Amount:
                    ret = x.TotalNum.CompareTo(y.TotalNum);
                    break;
                case EOriginalSortedColumn.FinAmount:
                    ret = x.FinishedNum.CompareTo(y.FinishedNum);
                    break;
                case EOriginalSortedColumn.FinRate:
                    ret = x.dFinishedRate.CompareTo(y.dFinishedRate);
                    break;
                case EOriginalSortedColumn.AvgPrice:
                    ret = x.dAveragePrice.CompareTo(y.dAveragePrice);
                    break;
                case EOriginalSortedColumn.OrderPrice:
                    ret = x.dOrderPrice.CompareTo(y.dOrderPrice);
                    break;
                case EOriginalSortedColumn.StartTime:
                    ret = x.tStartTime.CompareTo(y.tStartTime);
                    break;
                case EOriginalSortedColumn.RunInfos:
                    ret = x.strRunningInfos.CompareTo(y.strRunningInfos);
                    break;
                case EOriginalSortedColumn.Comments:
                    ret = x.strComments.CompareTo(y.strComments);
                    break;
            }

            // Negating turns ascending into descending: a result of -1 for x before y becomes 1.
            if (!bSortingDirection)
                ret = -ret;

            return ret;
        }
    }

    /// <summary>
    /// One child order row of an algorithm order, built from a native order record; the cancelled
    /// quantity, slippage and cancelled flag are derived once here.
    /// </summary>
    public class CAlgorithmTradeSplitedOrder
    {
        /// <summary>
        /// 拆分委托序号（按照自然增长顺序的表格序列号）
        /// </summary>
        public int SubIndex { get; set; }

        /// <summary>
        /// 拆分委托序号（历史拆分委托的流水编号）
        /// </summary>
        public long Seq { get; set; }

        /// <summary>
        /// 算法单序号
        /// </summary>
        public long MSeq { get; set; }

        /// <summary>
        /// 合同编号
        /// </summary>
        public string strContractID { get; set; }

        /// <summary>
        /// 拆分委托的运行状态
        /// </summary>
        public torsafen.NativeOrderStatus eRunState { get; set; }

        /// <summary>
        /// 拆分委托报错信息
        /// </summary>
        public string strErrorMsg { get; set; }

        /// <summary>
        /// 委托手数
        /// </summary>
        public long OrderNum { get; set; }

        /// <summary>
        /// 实际委托价格
        /// </summary>
        public double dPrice { get; set; }

        /// <summary>
        ///  计算价格
        /// </summary>
        public double dOPrice { get; set; }

        /// <summary>
        /// 委托成交里面显示的委托时间
        /// </summary>
        public string tOrderTime { get; set; }

        /// <summary>
        /// 已成交手数
        /// </summary>
        public long SucceedNum { get; set; }

        /// <summary>
        /// 已成交均价
        /// </summary>
        public double dSucceedPrice { get; set; }

        /// <summary>
        /// 已撤销手数
        /// </summary>
        public long CancelNum { get; set; }

        /// <summary>
        /// 委托成交里面显示的撤销时间
        /// </summary>
        public string tCancelTime { get; set; }

        /// <summary>
        /// 滑移价
        /// </summary>
        public double dSlidePrice { get; set; }

        /// <summary>
        /// 开平方向 0-开仓, 1-平仓, 2-平今, 3-平昨
        /// </summary>
        public torsafen.NativeCloseFlag eEntryOrExit { get; set; }

        /// <summary>
        /// 结束状态（是否已撤单）
        /// </summary>
        public bool bCanceled { get; set; }

        /// <summary>
        /// 拆分委托备注信息
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="subIndex"></param>
        /// <param name="src"></param>
        public CAlgorithmTradeSplitedOrder(int subIndex, torsafen.NativeOrderRecord src)
        {
            SubIndex = subIndex;
            // Seq is the native order index, while SubIndex is the row number passed in by the
            // caller.
            Seq = src.OrderIndex;
            strContractID = src.ExchOrderID;
            eRunState = src.status;
            OrderNum = src.volume;
            dPrice = src.price;
            dOPrice = src.theoryPrice;
            tOrderTime = NormalCommon.UnixMillTimeToSecFormatString(src.OrderTimestamp);
            SucceedNum = src.TradeVolume;
            dSucceedPrice = src.TradeAvgPrice;

            Note = src.OrderDetails;

            // Only the two cancelled states count the unfilled remainder as cancelled: 10 ordered
            // with 4 filled before cancellation gives CancelNum 6. Every other state, including a
            // partly filled live order, gives 0.
            if (eRunState == torsafen.NativeOrderStatus.OS_CANCELED ||
                eRunState == torsafen.NativeOrderStatus.OS_CANCELED_FILL)
            {
                CancelNum = OrderNum - SucceedNum;
            }
            else
            {
                CancelNum = 0;
            }
            tCancelTime = NormalCommon.UnixMillTimeToSecFormatString(src.CancelTradeTimeStamp);
            dSlidePrice = 0;

            // Slippage is computed only when the theoretical price is positive; otherwise it stays
            // 0. Its sign is chosen so that a positive value means a fill better than the computed
            // price. A buy computed at 100.5 and filled at 100.2 gives 0.3, and a sell computed at
            // 100.5 and filled at 100.8 also gives 0.3.
            if (src.theoryPrice > 0)
            {
                if (torsafen.CNativeEnumConvert.IsBuySide(src.side))
                {
                    dSlidePrice = dOPrice - src.TradeAvgPrice;
                }
                else
                {
                    dSlidePrice = src.TradeAvgPrice - dOPrice;
                }
            }

            eEntryOrExit = src.CloseFlag;

            // Uses the same test as CancelNum above, so bCanceled is true exactly when CancelNum
            // was taken from the unfilled remainder.
            bCanceled = (src.status == torsafen.NativeOrderStatus.OS_CANCELED ||
                src.status == torsafen.NativeOrderStatus.OS_CANCELED_FILL) ? true : false;
        }
    }

    /// <summary>
    /// 算法拆分单按指定列排序的算法类（内部索引用）
    /// </summary>
    public class CAlgorithmSplitedOrderComparer : IComparer<CAlgorithmTradeSplitedOrder>
    {
        /// <summary>
        /// 拆分单表格中指定的表头排序列序号（0开始）
        /// </summary>
        ESplitedSortedColumn eSortingColumn;

        /// <summary>
        /// 拆分单表格中的表头排序方向（true : 升序; flase: 降序）
        /// </summary>
        bool bSortingDirection;

        /// <summary>
        /// 构造方法
        /// </summary>
        public CAlgorithmSplitedOrderComparer(int columnIndex, bool direction)
        {
            // No offset here, unlike the algorithm order comparer: columnIndex 0 selects SubIndex,
            // 1 selects the next member, and so on.
            eSortingColumn = ESplitedSortedColumn.SubIndex + columnIndex;
            bSortingDirection = direction;
        }

        /// <summary>
        /// 重写IComparer中的Compare函数
        /// </summary>
        public int Compare(CAlgorithmTradeSplitedOrder x, CAlgorithmTradeSplitedOrder y)
        {
            // Nulls sort first, but here the null result still goes through the direction flip
            // below, so in descending order nulls come last.
            int ret = 0;
            if (null == x)
                ret = ((null == y) ? 0 : -1);
            else if (null == y)
                ret = 1;
            else
            {
                switch (eSortingColumn)
                {
                    case ESplitedSortedColumn.SubIndex:
                        ret = x.SubIndex.CompareTo(y.SubIndex);
                        break;
                    case ESplitedSortedColumn.ContractID:
                        ret = x.strContractID.CompareTo(y.strContractID);
                        break;
                    case ESplitedSortedColumn.RunState:
                        ret = x.eRunState.CompareTo(y.eRunState);
                        break;
                    case ESplitedSortedColumn.OrderNum:
                        ret = x.OrderNum.CompareTo(y.OrderNum);
                        break;
                    case ESplitedSortedColumn.OrderPrice:
                        ret = x.dPrice.CompareTo(y.dPrice);
                        break;
                    case ESplitedSortedColumn.OrderTime:
                        ret = x.tOrderTime.CompareTo(y.tOrderTime);
                        break;
                    case ESplitedSortedColumn.TradedNum:
                        ret = x.SucceedNum.CompareTo(y.SucceedNum);
                        break;
                    case ESplitedSortedColumn.TradedPrice:
                        ret = x.dSucceedPrice.CompareTo(y.dSucceedPrice);
                        break;
                    case ESplitedSortedColumn.CanceledNum:
                        ret = x.CancelNum.CompareTo(y.CancelNum);
                        break;
                    case ESplitedSortedColumn.CancelTime:
                        ret = x.tCancelTime.CompareTo(y.tCancelTime);
                        break;
                    case ESplitedSortedColumn.SlidedPrice:
                        ret = x.dSlidePrice.CompareTo(y.dSlidePrice);
                        break;
                    case ESplitedSortedColumn.EntryOrExit:
                        ret = x.eEntryOrExit.CompareTo(y.eEntryOrExit);
                        break;
                    case ESplitedSortedColumn.Note:
                        ret = x.Note.CompareTo(y.Note);
                        break;
                }
            }

            // 自然序号相同的下面根据合同号进行排序
            if (ret == 0 && null != x && null != y)
            {
                ret = x.strContractID.CompareTo(y.strContractID);
            }

            if (!bSortingDirection)
                ret = -ret;

            return ret;
        }
    }
}
