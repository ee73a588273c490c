/*
 * Records how many times and when optimization results were applied to a trade unit, with the
 * position held before and a text of the parameters used. CTradeUnitTimeOptimizeApplyUnit adds the
 * unit's group, name, formula, goods and term details and an observable list of history rows, so a
 * tree can show one expandable row per unit with its records beneath. Only Expand raises change
 * notices; the other properties are plain.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.ObjectModel;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public class TradeUnitTimeOptimizeApplyHistory : BindableBase
    {
        public TradeUnitTimeOptimizeApplyHistory()
        {
            // By default there are no applications, LastTime is 1970-01-01, there is no position
            // and the text is empty.
            Times = 0;
            LastTime = new DateTime(1970, 1, 1);
            ParamDesc = string.Empty;
            PrePosition = 0;
        }

        public TradeUnitTimeOptimizeApplyHistory(uint times, DateTime time, long position, string desc)
        {
            LastTime = time;
            PrePosition = position;
            ParamDesc = desc;
            Times = times;
        }

        public TradeUnitTimeOptimizeApplyHistory(TradeUnitTimeOptimizeApplyHistory src)
        {
            // Copies the four record values but not ID.
            LastTime = src.LastTime;
            PrePosition = src.PrePosition;
            ParamDesc = src.ParamDesc;
            Times = src.Times;
        }

        public int ID { get; set; }

        public uint Times { get; set; }

        public string LastTimeDesc
        {
            get
            {
                // Formatted to seconds through NormalCommon on each read.
                return NormalCommon.DateTimeToSecFormatString(LastTime);
            }
        }
        
        public DateTime LastTime { get; set; }
        
        public long PrePosition { get; set; }

        public string ParamDesc {get;set;}
    }

    public class CTradeUnitTimeOptimizeApplyUnit:TradeUnitTimeOptimizeApplyHistory
    {
        public CTradeUnitTimeOptimizeApplyUnit(TradeUnitTimeData unit, TradeUnitTimeOptimizeApplyHistory item):base(item)
        {
            // The record values come from item. The unit fields and TotalTimes (taken from
            // unit.Times) come from unit. HistoryItems starts empty for the caller to fill, and
            // Seq stays 0.
            GroupName = unit.GroupName;
            UnitName = unit.UnitName;
            Formular = unit.Formular;
            GoodsCode = unit.GoodsCode;
            GoodsAbbr = unit.GoodsAbbr;
            TermDesc = unit.TermDesc;
            TotalTimes = unit.Times;

            HistoryItems = new ObservableCollection<TradeUnitTimeOptimizeApplyHistory>();
        }

        public bool Expand
        {
            // Raises change notices so a bound tree can expand or collapse the row.
            get { return GetProperty(() => Expand); }
            set { SetProperty(() => Expand, value); }
        }

        public int Seq { get; set; }
        
        public string GroupName { get; set; }

        public string UnitName { get; set; }

        public string Formular {get;set;}

        public string GoodsCode { get; set; }

        public string GoodsAbbr { get; set; }

        public string TermDesc { get; set; }

        public uint TotalTimes { get; set; }

        public ObservableCollection<TradeUnitTimeOptimizeApplyHistory> HistoryItems { get; set; }
    }

}
