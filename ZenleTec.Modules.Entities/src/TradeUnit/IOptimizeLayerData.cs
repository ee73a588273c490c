/*
 * Data of an optimize layer: ids, code, range text, bar count and a read-only source, with the
 * range set from begin and end times.
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    public interface IOptimizeLayerData
    {
        string TaskID { get; set; }
        string RefID { get; set; }
        string Code { get; set; }
        string DataRangeDesc { get; set; }
        int BarCount { get; set; }
        eTradeGoodsSource Source { get; }
        void SetDataRangeBeginEnd(long beginTime, long endTime);
    }
}
