/*
 * Holds one imported per-code amount and turns the output amount into a whole volume: callers set
 * CalcMarket and UnitMarket, then call CalcVolume.
 */
using System;
using torsafen;

namespace BriviVik.Modules.Entities
{
    /// <summary> 导入数据项 </summary>
    public class TradeCustomImportDataItem
    {
        public TradeCustomImportDataItem()
        {
        }

        public TradeCustomImportDataItem(NativeCodeID codeid, double value)
        {
            CodeID = codeid;
            Value = value;
        }

        // 标的ID
        public NativeCodeID CodeID { get; set; }

        // 浮动盈亏
        public double Value { get; set; }

        // 浮动盈亏绝对值，仅输出成交类型string使用
        public double AbsValue
        {
            get { return Math.Abs(Value); }
        }

        // 计价单位
        public double UnitMarket { get; set; }

        // 输出到文本框的值
        public double CalcMarket { get; set; }

        // 输出到文本框值的绝对值
        public double AbsMarket
        {
            get { return Math.Abs(CalcMarket); }
        }

        // 交易量
        public long Volume { get; set; }

        // 计算交易量
        public void CalcVolume()
        {
            // Divides CalcMarket by UnitMarket and converts with Convert.ToInt64, which rounds
            // half to even: 2500 / 1000 = 2.5 gives 2, while 3500 / 1000 = 3.5 gives 4. A
            // UnitMarket of zero or less fails IsValid and yields 0 instead of dividing.
            if (IsValid())
                Volume = Convert.ToInt64(CalcMarket / UnitMarket);
            else
                Volume = 0;
        }

        public bool IsValid()
        {
            return UnitMarket > 0;
        }
    }
}
