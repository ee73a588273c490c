/*
 * Wraps a NativeKLineData bar: volume, open interest, prices and turnover are read live from
 * Orignal on each access, while time is a copy taken when the wrapper is built or re-pointed.
 */
using torsafen;

namespace ZenleTec.Modules.Entities.KChart
{
    public class KLineDataModel
    {
        /// <summary>
        /// Leaves time at 0, since there is no source bar to copy it from.
        /// </summary>
        public KLineDataModel()
        {
            Orignal = new NativeKLineData();
        }

        public KLineDataModel(NativeKLineData nativeKLineData)
        {
            Orignal = nativeKLineData;
            time = Orignal.Time;
        }

        /// <summary>
        /// 直接弹射数据模型代替分割构造临试方案
        /// </summary>
        /// <param name="nativeKLineData"></param>
        public void ChangeOrignal(NativeKLineData nativeKLineData)
        {
            // Sets time along with Orignal; assigning the Orignal property directly skips this and
            // leaves time holding the earlier bar's value.
            this.Orignal = nativeKLineData;
            time = Orignal.Time;
        }

        public NativeKLineData Orignal { get; set; }


        public double time { get; set; }

        /// <summary>
        /// 成交量
        /// </summary>
        public long vol { get { return Orignal.Vol; } }
        /// <summary>
        /// 持仓量
        /// </summary>
        public long openint { get { return Orignal.OpenInt; } }
        /// <summary>
        /// 收盘价
        /// </summary>
        public double close { get { return Orignal.ClosePrice; } }
        /// <summary>
        /// 开盘价
        /// </summary>
        public double open { get { return Orignal.OpenPrice; } }
        /// <summary>
        /// 最高价
        /// </summary>
        public double high { get { return Orignal.HighPrice; } }
        /// <summary>
        /// 最低价
        /// </summary>
        public double low { get { return Orignal.LowPrice; } }
        /// <summary>
        /// 成交额
        /// </summary>
        public double turnOver { get { return Orignal.TurnOver; } }

        /// <summary>
        /// Lets a NativeKLineData be used wherever a KLineDataModel is expected, building a new
        /// wrapper on each conversion.
        /// </summary>
        public static implicit operator KLineDataModel(NativeKLineData nativeKLineData)
        {
            return new KLineDataModel(nativeKLineData);
        }
    }
}
