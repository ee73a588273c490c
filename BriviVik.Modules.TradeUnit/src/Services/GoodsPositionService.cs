/*
 * Keeps a trading-session window and, for each trade unit and goods code, a position status worked
 * out from last trade times. SetTradeQuoteTime moves the window only when a quote time reaches the
 * current end. It snaps the new window to a 21:00 begin and an 18:00 end, with weekend skips.
 * UpdatePositionInfo and DeletePositionInfo share two dictionaries: the latest trade time per code
 * across all units, and each unit's TradeUnitPostionInfo. A unit owns a code if its own time is
 * after the window begin; another unit owns it if only the global latest time is. Both methods
 * compare against TradeQuoteBeginUnixMillTime, which starts at zero, so the window should be set
 * before statuses are computed.
 */
using ZenleTec.Modules.Entities.TradeUnit;
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Interfaces.TradeUnit;
using BriviVik.Common; 

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// The export is shared, so every importer works with the same window and the same two
    /// dictionaries.
    /// </summary>
    [Export(typeof(IGoodsPositionService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class GoodsPositionService:IGoodsPositionService
    {
        /// <summary>
        /// Window bounds in Unix milliseconds. Both start at zero, so the first positive quote
        /// passes every guard in SetTradeQuoteTime and builds a window.
        /// </summary>
        public long TradeQuoteBeginUnixMillTime { get; private set; } 
        public long TradeQuoteEndUnixMillTime { get;private set; } 


        /// <summary>
        /// DateTime forms of the window. While a new window is computed, Begin briefly holds the
        /// converted quote time itself.
        /// </summary>
        public DateTime TradeQuoteBeginTime { get; private set; } 
        public DateTime TradeQuoteEndTime { get; private set; } 

        /// <summary>
        /// Highest quote time accepted so far. A quote equal to or older than it is dropped, even
        /// when the window did not move.
        /// </summary>
        private long LastQuoteTime { get; set; }
        /// <summary>
        /// Latest trade time per goods code across all trade units. It tells a unit whether some
        /// other unit traded the code inside the current window.
        /// </summary>
        Dictionary<long, long> htGoodsLastTradeTime = new Dictionary<long, long>();
        /// <summary>
        /// Position records per trade unit. UpdatePositionInfo creates them on first use and
        /// DeletePositionInfo removes them.
        /// </summary>
        Dictionary<int, TradeUnitPostionInfo> htTradeUnitPostion = new Dictionary<int, TradeUnitPostionInfo>();

        public void SetTradeQuoteTime(long quoteupdatetime)
        {
            // Quotes at or before the window begin, or no newer than the last accepted quote,
            // change nothing.
            if (quoteupdatetime <= TradeQuoteBeginUnixMillTime) {
                return;
            }

            if (quoteupdatetime <= LastQuoteTime)
            {
                return;
            }
            this.LastQuoteTime = quoteupdatetime;
            // Inside the current window only LastQuoteTime moves. Once a quote reaches the end, a
            // new window is built: a Friday 21:00:04 quote builds Friday 21:00 to Monday 18:00,
            // and later Saturday 01:00 or Monday 09:00 quotes then return here.
            if (quoteupdatetime < TradeQuoteEndUnixMillTime) {
                return;

            }
            TradeQuoteBeginTime = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(quoteupdatetime);


            // An evening quote (hour 18 or later) opens a session that begins at 21:00 that day
            // and settles at 18:00 on the next trading day.
            if (TradeQuoteBeginTime.Hour >= 18)
            {//如18-24点的时间.

                if (TradeQuoteBeginTime.DayOfWeek == DayOfWeek.Friday)
                {//周五
                    // Friday evening skips the weekend and settles on Monday.
                    TradeQuoteEndTime = TradeQuoteBeginTime.AddDays(3);//周一18点结算
                }
                else {
                    TradeQuoteEndTime = TradeQuoteBeginTime.AddDays(1);// 第二天18点结算
                }
                //小时以前，去掉小时以后的数据
                TradeQuoteEndTime = new DateTime(TradeQuoteEndTime.Year, TradeQuoteEndTime .Month, TradeQuoteEndTime.Day,18, 0, 0);


                //小时以前，去掉小时以后的数据
                TradeQuoteBeginTime = new DateTime(TradeQuoteBeginTime.Year, TradeQuoteBeginTime.Month, TradeQuoteBeginTime.Day, 21, 0, 0);
                
            }
            else
            {
                // Hours 1 and 2 belong to the session that began the previous evening. Hour 0
                // fails the Hour > 0 test and takes the daytime branch below.
                if (TradeQuoteBeginTime.Hour > 0 && TradeQuoteBeginTime.Hour < 3)
                { //如0-3点的时间
                    //结算时间：周五特殊处理
                    if (TradeQuoteBeginTime.DayOfWeek == DayOfWeek.Saturday)
                    {//周末结算
                        // An early-morning quote on Saturday settles on Monday, two days later.
                        TradeQuoteEndTime = TradeQuoteBeginTime.AddDays(2);//周一18点结算
                    }
                    else
                    {
                        // On other days an early-morning quote settles at 18:00 the same day.
                        TradeQuoteEndTime = TradeQuoteBeginTime;//当天18点结算
              
                    }
                    //小时以前，去掉小时以后的数据
                    TradeQuoteEndTime = new DateTime(TradeQuoteEndTime.Year, TradeQuoteEndTime.Month, TradeQuoteEndTime.Day, 18, 0, 0);

                    //昨天（排除周五）
                    TradeQuoteBeginTime = TradeQuoteBeginTime.AddDays(-1);
                    TradeQuoteBeginTime = new DateTime(TradeQuoteBeginTime.Year, TradeQuoteBeginTime.Month, TradeQuoteBeginTime.Day, 21, 0, 0);
                }
                else
                { //如3-18点的时间
                    //结算时间：周五特殊处理
                    TradeQuoteEndTime = new DateTime(TradeQuoteBeginTime.Year, TradeQuoteBeginTime.Month, TradeQuoteBeginTime.Day, 18, 0, 0);


                    //昨天（排除周五）
                    if (TradeQuoteBeginTime.DayOfWeek == DayOfWeek.Monday)
                    {
                        // On a Monday daytime quote the session began Friday at 21:00, three days
                        // back.
                        TradeQuoteBeginTime = TradeQuoteBeginTime.AddDays(-3);
                        TradeQuoteBeginTime = new DateTime(TradeQuoteBeginTime.Year, TradeQuoteBeginTime.Month, TradeQuoteBeginTime.Day, 21, 0, 0);
                    }
                    else
                    {
                        // On other daytime quotes the session began at 21:00 the previous day.
                        TradeQuoteBeginTime = TradeQuoteBeginTime.AddDays(-1);
                        TradeQuoteBeginTime = new DateTime(TradeQuoteBeginTime.Year, TradeQuoteBeginTime.Month, TradeQuoteBeginTime.Day, 21, 0, 0);
                    }

                }
            }
            

            //转换为long
            TradeQuoteBeginUnixMillTime = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(TradeQuoteBeginTime);
            // Both bounds are stored in milliseconds so they can be compared directly with the
            // trade times passed to the other methods.
            TradeQuoteEndUnixMillTime = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(TradeQuoteEndTime); 
        }
         

        /// <summary>
        /// Records that a unit traded a code at lastTradeTime and classifies that unit's position.
        /// It is CurrentUnitOwner if this time is after the window begin, else OtherUnitOwner if
        /// the code's global latest time is, else None. With begin B, unit A reporting B+5 becomes
        /// CurrentUnitOwner and raises the global time to B+5; unit B then reporting B-10 becomes
        /// OtherUnitOwner. Stored statuses of other units are not revisited here.
        /// </summary>
        public ETradeUnitGoodsPostionStatus UpdatePositionInfo(int tradeunitid, long codeid,long lastTradeTime) {


            long lastDayTime = 0;
            // The global time only rises here. A smaller lastTradeTime leaves it unchanged.
            if (htGoodsLastTradeTime.ContainsKey(codeid)) {
                lastDayTime = htGoodsLastTradeTime[codeid];
            }

            //更新
            if (lastDayTime < lastTradeTime) {
                lastDayTime = lastTradeTime;
            }
            htGoodsLastTradeTime[codeid] = lastDayTime;

            TradeUnitPostionInfo tradeUnitPostionInfo = null;
            if (htTradeUnitPostion.ContainsKey(tradeunitid))
            {
                tradeUnitPostionInfo = htTradeUnitPostion[tradeunitid];
            }
            else {
                // An unknown unit gets a new record keyed by its id.
                tradeUnitPostionInfo = new TradeUnitPostionInfo() { TradeUnitId =tradeunitid };
                htTradeUnitPostion.Add(tradeunitid, tradeUnitPostionInfo);
            }


            // The unit's own lastTradeTime, not the global maximum, decides CurrentUnitOwner.
            if (lastTradeTime  > TradeQuoteBeginUnixMillTime)
            {
                tradeUnitPostionInfo.UpdatePositionInfo(codeid,lastTradeTime , ETradeUnitGoodsPostionStatus.CurrentUnitOwner);
            }
            else if (lastDayTime > TradeQuoteBeginUnixMillTime)
            {
                tradeUnitPostionInfo.UpdatePositionInfo(codeid, lastTradeTime , ETradeUnitGoodsPostionStatus.OtherUnitOwner);
            }
            else {
                tradeUnitPostionInfo.UpdatePositionInfo(codeid,lastTradeTime , ETradeUnitGoodsPostionStatus.None);
            }
            // The status is read back from the unit's record rather than taken from the branch
            // above.
            return tradeUnitPostionInfo.ReadPostionStatus(codeid);
        }

        /// <summary>
        /// An unknown unit reports None, and no record is created for it.
        /// </summary>
        public ETradeUnitGoodsPostionStatus ReadPostionStatus(int tradeunitid, int codeid)
        {
            if (htTradeUnitPostion.ContainsKey(tradeunitid))
            {
                return htTradeUnitPostion[tradeunitid].ReadPostionStatus(codeid);


            }

            return ETradeUnitGoodsPostionStatus.None;
        }

        /// <summary>
        /// 删除交易单元
        /// </summary>
        /// <param name="tradeunitid"></param>
        public void DeletePositionInfo(int tradeunitid) {

            // Deleting an unknown unit does nothing.
            if(!htTradeUnitPostion.ContainsKey(tradeunitid))
                return;

            TradeUnitPostionInfo target = htTradeUnitPostion[tradeunitid];
            htTradeUnitPostion.Remove(tradeunitid);

            // The remaining units are copied to a list before the rebuild loops run.
            var others = htTradeUnitPostion.Values.ToList();
            foreach(var goodsinfo in target.ReadGoodsPositionList()) {
                // For each code the deleted unit held, the global latest time is rebuilt from the
                // remaining units only. A result of zero means none of them has a time, so the
                // code is dropped from the global map.
                long maxday = 0;
                //找其他交易单元中最晚的时间
                foreach (var other in others)
                {
                    var othertime = other.ReadLastTradeTime(goodsinfo.CodeId);
                    if (maxday < othertime)
                    {
                        maxday = othertime;
                    }
                }

                if (maxday > 0)
                {
                    //更新全局列表中的最新股票最后修改时间 
                    htGoodsLastTradeTime[goodsinfo.CodeId] = maxday;
                }
                else {
                    htGoodsLastTradeTime.Remove(goodsinfo.CodeId);
                }
               


                //更新所有单元中的此股票状态
                foreach (var item in others) {
                    if (item.ContainCodeId(goodsinfo.CodeId))
                    {
                        long otherTime = item.ReadLastTradeTime(goodsinfo.CodeId);

                        if (otherTime > TradeQuoteBeginUnixMillTime)
                        {
                            item.UpdatePositionInfo(goodsinfo.CodeId, otherTime, ETradeUnitGoodsPostionStatus.CurrentUnitOwner);
                        }
                        else if (maxday > TradeQuoteBeginUnixMillTime)
                        {
                            item.UpdatePositionInfo(goodsinfo.CodeId, otherTime, ETradeUnitGoodsPostionStatus.OtherUnitOwner);
                        }
                        else
                        {
                            item.UpdatePositionInfo(goodsinfo.CodeId, otherTime , ETradeUnitGoodsPostionStatus.None);
                        }

 
                    }
                }

                
            }
        }
    }

    /// <summary>
    /// Walks SetTradeQuoteTime through Friday evening, the weekend, Monday morning, Monday evening
    /// and Tuesday early morning. It returns at the first mismatch instead of reporting it.
    /// </summary>
    class GoodsPositionServericeTestor {
        public void Test() {

            GoodsPositionService service = new GoodsPositionService();
            long value = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(new DateTime(2019, 2, 15, 21, 00, 04));



            service.SetTradeQuoteTime(value);
            if (service.TradeQuoteBeginTime != new DateTime(2019, 2, 15, 21, 00, 00)) {
                return;

            }
            if (service.TradeQuoteEndTime != new DateTime(2019, 2, 18, 18, 00, 00))
            {
                return;

            }

            // Saturday 01:00 lies inside the Friday window, so both bounds must stay unchanged.
            value = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(new DateTime(2019, 2, 16, 01, 00, 04));
            service.SetTradeQuoteTime(value);
            if (service.TradeQuoteBeginTime != new DateTime(2019, 2, 15, 21, 00, 00))
            {
                return;

            }
            if (service.TradeQuoteEndTime != new DateTime(2019, 2, 18, 18, 00, 00))
            {
                return;

            }

            value = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(new DateTime(2019, 2, 18, 09, 00, 04));
            service.SetTradeQuoteTime(value);
            if (service.TradeQuoteBeginTime != new DateTime(2019, 2, 15, 21, 00, 00))
            {
                return;

            }
            if (service.TradeQuoteEndTime != new DateTime(2019, 2, 18, 18, 00, 00))
            {
                return;

            }

            // Monday 21:00:04 reaches the Monday 18:00 end and opens a window from Monday 21:00 to
            // Tuesday 18:00.
            value = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(new DateTime(2019, 2, 18, 21, 00, 04));
            service.SetTradeQuoteTime(value);
            if (service.TradeQuoteBeginTime != new DateTime(2019, 2, 18, 21, 00, 00))
            {
                return;

            }
            if (service.TradeQuoteEndTime != new DateTime(2019, 2, 19, 18, 00, 00))
            {
                return;

            }

            // Tuesday 01:00 lies inside the new window, so both bounds are kept.
            value = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(new DateTime(2019, 2, 19, 01, 00, 04));
            service.SetTradeQuoteTime(value);
            if (service.TradeQuoteBeginTime != new DateTime(2019, 2, 18, 21, 00, 00))
            {
                return;

            }
            if (service.TradeQuoteEndTime != new DateTime(2019, 2, 19, 18, 00, 00))
            {
                return;

            }


        }
    }
}
