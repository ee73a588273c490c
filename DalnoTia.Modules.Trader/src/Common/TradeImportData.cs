using System.Collections.Generic;
using System.Linq;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Modules.Entities;

namespace DalnoTia.Modules.Trader.Common
{
    /// <summary>
    /// 交易师自定义导入数据（商品,数量/权重/市值）：TradeHelper.ImportTradeCustomFile reads it.
    /// </summary>
    public class TradeCustomImportData
    {
        public ETradeCustomImportFlag Flag { get; set; }

        public List<TradeCustomImportDataItem> Items { get; } = new List<TradeCustomImportDataItem>();

        /// <summary>
        /// The items whose unit market value is known (see TradeCustomImportDataItem.IsValid).
        /// </summary>
        public List<TradeCustomImportDataItem> ValidItems
        {
            get { return Items.Where(c => c.IsValid()).ToList(); }
        }

        /// <summary>
        /// 导入失败的提示，成功时为空
        /// </summary>
        public string Error { get; set; }
    }

    /// <summary>
    /// 交易师账户下单导入数据（账户,商品,方向,数量/杠杆/市值）：TradeHelper.ImportTradeOrderFile reads it.
    /// </summary>
    public class TradeOrderImportData
    {
        public ETradeOrderImportFlag Flag { get; set; }

        public List<TradeOrderImportDataItem> Items { get; } = new List<TradeOrderImportDataItem>();

        public string Error { get; set; }
    }

    /// <summary>
    /// 一行账户下单导入数据
    /// </summary>
    public class TradeOrderImportDataItem
    {
        public TradeOrderImportDataItem(string accCode, NativeCodeID codeId, double value)
        {
            AccCode = accCode;
            CodeID = codeId;
            Value = value;
        }

        // 交易账号
        public string AccCode { get; set; }

        public NativeCodeID CodeID { get; set; }

        // 数量、杠杆或市值
        public double Value { get; set; }

        public Direct Direct { get; set; }

        public PositionType PsType { get; set; }
    }

    /// <summary>
    /// 手动添加的自定义调仓条目：账户、合约与目标净持仓
    /// </summary>
    public class TraderAddCustomInfo
    {
        public NativeTradeAccountID AccountID { get; set; }

        public NativeCodeID CodeID { get; set; }

        public long DestNetPos { get; set; }
    }
}
