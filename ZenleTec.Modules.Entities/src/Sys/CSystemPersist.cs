/*
 * Holds persistence settings: Enabled defaults to true, Interval to 3000 and PersistTradeInfoSecs
 * to 60. CopyFrom copies all three values; Interval carries no unit in this class.
 */
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Trade;
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.Sys
{
    public class CSystemPersist 
    {
        public CSystemPersist()
        {
            this.Enabled = true;
            this.Interval = 3000;

            this.PersistTradeInfoSecs = 60;
        }

        public bool Enabled { get; set; }

        public int Interval { get; set; }

        //交易信息存取间隔 秒
        public int PersistTradeInfoSecs { get; set; }

        public void CopyFrom(CSystemPersist src)
        {
            this.Enabled = src.Enabled;
            this.Interval = src.Interval;
            this.PersistTradeInfoSecs = src.PersistTradeInfoSecs;
        }
    }
}
