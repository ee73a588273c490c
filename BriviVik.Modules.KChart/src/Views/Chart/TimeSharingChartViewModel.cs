/*
 * Drives an intraday (time-sharing) chart for one contract and sits between the chart view, the
 * market data center and a trade chart service that runs indicator strategies. A change of
 * contract, day count, intraday type or quote flag goes through UnSubscribeTimeSale and then
 * SubscribeTimeSale. Unsubscribing clears cached chart data and removes the instrument.
 * Subscribing builds a NativeTimeSalesReq from ShowDays, NavigateTime, BeginTime and the display
 * settings. The init response comes back through OnTimeSalesInit, which builds a minute-by-minute
 * x-axis, hands it to the view through a delegate and registers the instrument for indicators;
 * ticks then flow through OnTimeSales. Indicator output is polled from the trade solution's Spi by
 * RefreshStrategyData and routed by strategy code through indicatorInfoDic.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Mvvm;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Entities;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services.Model;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Entities.Tactic;
using BriviVik.Modules.KChart.Models;
using CyvaNix;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public class TimeSharingChartViewModel : BaseGangedViewModel, ITimeSales
    {
        /// <summary>
        /// Bit values OR-ed onto the integer value of QuoteFlagType in GetTimeSalesReq to form
        /// NativeTimeSalesReq.flag; each is a distinct power of two, so combinations do not
        /// overlap.
        /// </summary>
        private const int FLAG_SUB_ALLCODE = 1;
        private const int FLAG_SUB_ONECODE = 2;
        private const int FLAG_UPDATE = 8;
        private const int FLAG_DATAIMPORT_HISTORY = 32;
        private const int FLAG_ABSOLUTE_TIME = 1048576;

        /// <summary>
        /// Target of chart clears and code changes; ClearData and the ganged-message paths check it
        /// for null before use.
        /// </summary>
        private ITimeSharingChart view;

        /// <summary>
        /// 最新行情数据
        /// </summary>
        public IList<TickDeepLevelModel> QuotesList;

        /// <summary>
        /// Backing field for CurCodeID; the setter never stores a value with an empty code.
        /// </summary>
        private NativeCodeID curCodeID;

        /// <summary>
        /// Run by the Reset(TimeSalesService) callback, which ignores its argument.
        /// </summary>
        public Action ResetAction;

        /// <summary>
        /// Receives the response's center price and the axis built by CalcTimeAxi once per init
        /// response; the tick delegate below is never called with a null list.
        /// </summary>
        public Action<double, List<TimeAxiData>> OnTimeSalesInitAction;
        public Action<List<NativeTimeSale>> OnTimeSalesAction;

        /// <summary>
        /// Created on first use by the TradeChartService property; tradeSolutionService reads this
        /// field directly, so it yields null until that property has been touched.
        /// </summary>
        private TradeChartService tradeChartService;

        /// <summary>
        /// Indicator delegates: update gets the registered info paired with its plot, clear gets
        /// every registered info, delete gets one info looked up by code.
        /// </summary>
        public Action<CIndicatorInfo, StrategyPlot> UpdateIndicatorAction;
        public Action<List<CIndicatorInfo>> ClearIndicatorDataAction;
        public Action<CIndicatorInfo> DeleteIndicatorDataAction;

        /// <summary>
        /// 分时图服务
        /// </summary>
        public TimeSalesService TimeSalesService { get; private set; }

        /// <summary>
        /// 定位时间
        /// </summary>
        public DateTime? NavigateTime { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? BeginDate { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// 是否实时模式
        /// </summary>
        public bool IsRspRealTime { get; private set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public long? BeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public long? EndTime { get; set; }

        public String DateCaption { get; set; }

        /// <summary>
        /// 是否历史数据
        /// </summary>
        public bool IsHistory { get; private set; }

        /// <summary>
        /// 中心值
        /// </summary>
        public double CenterPrice { get; private set; }

        /// <summary>
        /// 最新成交行情
        /// </summary>
        public NativeTimeSale LastTimeSale { get; set; }

        /// <summary>
        /// 当前合约昨结算价格
        /// </summary>
        public double? PreClose { get; set; }

        /// <summary>
        /// ARGB integer of the state colour; ClearData puts it back to transparent on every
        /// unsubscribe.
        /// </summary>
        public int StateColor { get; set; } = Color.Transparent.ToArgb();

        /// <summary>
        /// 栏位拖动的时候缓存数据
        /// </summary>
        public ConcurrentDictionary<double, NativeTimeSale> ListKline { get; set; } = new ConcurrentDictionary<double, NativeTimeSale>();

        /// <summary>
        /// 是否无行情
        /// </summary>
        public bool NoQuotesList
        {
            get
            {
                // True when the list is null or empty: a null list makes the Any call null, the
                // negation stays null, and the coalesce turns it into true.
                return !QuotesList?.Any() ?? true;
            }
        }

        /// <summary>
        /// 序列号（1/10）  1：当前合约编号 10：总合约+1: 备用合约  备用合约序列号为零
        /// </summary>
        public string CodeIDSeq
        {
            get
            {
                // Empty string when there is no list or no entry for the current contract.
                if (QuotesList == null)
                {
                    return string.Empty;
                }
                // Matches on the entry's contract id, so the number shown is the entry's own
                // Index, not its position in the list.
                var it = QuotesList.FirstOrDefault(x =>
                {
                    return x.TickEntity.CodeID.Equals(CurCodeID);
                });
                if (it == null)
                {
                    return string.Empty;
                }
                // For example an entry with Index 3 in a list of 10 yields "3/10".
                return $"{it.Index}/{QuotesList.Count}";
            }
        }

        /// <summary>
        /// 1日分时图[0]、2日分时图[1]、5日分时图[2]
        /// </summary>
        public IntradayEnum SelectedIntradayType { get; set; }

        /// <summary>
        /// 0不显示持仓量 1全部显示 2实时显示
        /// </summary>
        public EShowVolumeType ShowVolumeType { get; set; }

        /// <summary>
        /// 0原始 1除权 2后复权
        /// </summary>
        public NativeQuoteFlagType QuoteFlagType { get; set; }

        /// <summary>
        /// 是否使用标记设置中的值
        /// </summary>
        public bool IsUseWsSettings { get; set; }

        /// <summary>
        /// 合约编码ID
        /// </summary>
        public NativeCodeID CurCodeID
        {
            get
            {
                return curCodeID;
            }
            set
            {
                // An empty code falls back to CommonHelper.GetPreCodeID and is not broadcast; only
                // a real code is sent to ganged views.
                if (string.IsNullOrEmpty(value.code))
                {
                    curCodeID = CommonHelper.GetPreCodeID();
                }
                else
                {
                    curCodeID = value;
                    base.SendCodeId(curCodeID);
                }
                // Runs in both branches, so the tick entity and the tooltip text follow whichever
                // code was stored.
                TickEntity = curCodeID.GetTickDeepLevelEntity();
                CodeIdtip = $"{curCodeID.code}  {TickEntity?.StrSymbolName}";
            }
        }

        /// <summary>
        /// 行情显示种类
        /// </summary>
        public QuotesType QuotesType { get; set; }

        /// <summary>
        /// 合约属性实体
        /// </summary>
        public TickDeepLevelEntity TickEntity { get; private set; }

        /// <summary>
        /// 合约号+编码
        /// </summary>
        public string CodeIdtip { get; set; }

        /// <summary>
        /// 显示多少个交易日天数
        /// </summary>
        private int showDays = 1;

        /// <summary>
        /// Raised with null args by ChangeCodeIDExecute after the new contract has been subscribed.
        /// </summary>
        public event EventHandler CodeIDChanged;

        /// <summary>
        /// Raised at the end of CalcTimeAxi, after BeginDate, EndDate and NavigateTime have been
        /// updated.
        /// </summary>
        public event EventHandler DateChanged;

        /// <summary>
        /// 显示多少个交易日天数
        /// </summary>
        public int ShowDays
        {
            get
            {
                return showDays;
            }

            set
            {
                // Zero or negative input becomes 1. GetTimeAxiType uses 30 * ShowDays as a
                // modulus, so a zero here would make it divide by zero.
                showDays = value <= 0 ? 1 : value;
            }
        }

        /// <summary>
        /// 窗口高度
        /// </summary>
        public double ChartHeight = 20 * Win32Helper.ScaleY;

        /// <summary>
        /// Passed to ModuleItem.IsSuperAuth to decide whether FLAG_ABSOLUTE_TIME is added to
        /// requests.
        /// </summary>
        public NativeImportSetting ModuleImportSetting { get; set; }

        /// <summary>
        /// Indicator infos keyed by code; filled by the InsertStrategyes callback and read when
        /// plots or delete and clear notifications arrive.
        /// </summary>
        private Dictionary<string, CIndicatorInfo> indicatorInfoDic = new Dictionary<string, CIndicatorInfo>();

        public TimeSharingChartViewModel(ITimeSharingChart view) : base(view)
        {
            this.view = view;
            // Keeps TickEntity current from deep-level pushes; Cleanup detaches this handler.
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;
        }

        public override void Cleanup()
        {
            try
            {
                // Makes repeated calls a no-op.
                if (IsCleaned)
                {
                    return;
                }
                // Detaches the feed first so no tick update lands while the subscription is torn
                // down.
                DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
                UnSubscribeTimeSale(CurCodeID);
                TimeSalesService?.UnregisterSpi();
                TradeChartService?.Dispose();
                base.Cleanup();
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so a partial cleanup does not throw to the
                // caller.
                CyvaNix.Log.Logger.Error(ex.ToString());
            }
        }

        private void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            UpdateTickEntity(e.TickEntitys);
        }

        private void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
            // In history mode the entity loaded for the displayed day is kept rather than replaced
            // by live data.
            if(tickEntitys == null || IsHistory)
            {
                return;
            }
            foreach (var item in tickEntitys)
            {
                // Takes the first entry matching the current contract and ignores the rest of the
                // batch.
                if (item.CodeID.Equals(CurCodeID))
                {
                    TickEntity = item;
                    return;
                }
            }
        }

        /// <summary>
        /// 初始化时间数据
        /// </summary>
        public void InitData()
        {
            try
            {
                // An empty code is only logged; SubscribeTimeSale then returns early, so no
                // request is sent.
                if (string.IsNullOrEmpty(CurCodeID.code))
                {
                    CyvaNix.Log.Logger.Info("初始化分时图时，读取合约属性出错！");
                }
                ReSubscribeTimeSale();
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error(ex.ToString());
            }
        }

        public void ShowDaysChart(int days)
        {
            // Clearing the navigation time makes the request use no base time and ask for the
            // latest ShowDays days.
            NavigateTime = null;
            ShowDays = days;
            ReSubscribeTimeSale();
        }

        /// <summary>
        /// 按照时间转坐标
        /// </summary>
        /// <param name="timeSalesPeriods"></param>
        /// <returns></returns>
        private List<TimeAxiData> CalcTimeAxi(List<NativeTimeSalesPeriod> timeSalesPeriods)
        {
            // Emits one TimeAxiData per minute of each trading period, day by day, marking lines,
            // fixed points and day joins.
            List<TimeAxiData> vecTimeAxis = new List<TimeAxiData>();
            // Without contract properties the axis is empty and BeginDate, NavigateTime and
            // DateChanged are left untouched.
            if (TickEntity == null)
                return vecTimeAxis;

            // Only the first day gets the extra pre-open point from AddPoolTradeAxi.
            bool bFirst = true;
            //需要进行修正的时间
            DateTime _allStart = DateTime.MinValue;
            // Bounds of the whole response: the first begin of the first day and the last end of
            // the last day; both stay MinValue when the first day has no periods.
            DateTime _allDayEnd = DateTime.MinValue;

            if (timeSalesPeriods != null)
            {
                if (timeSalesPeriods.FirstOrDefault()?.periods?.Count > 0)
                {
                    _allStart = timeSalesPeriods.First().periods.FirstOrDefault().begin.UnixMillTimeToDateTime();
                    _allDayEnd = timeSalesPeriods.Last().periods.LastOrDefault().end.UnixMillTimeToDateTime();
                }
            }

            // A null list is treated as empty from here on.
            timeSalesPeriods = timeSalesPeriods ?? new List<NativeTimeSalesPeriod>();
            foreach (var item in timeSalesPeriods)
            {
                List<TimeAxiData> vecDayAxis = new List<TimeAxiData>();
                foreach (var pr in item.periods)
                {
                    if (pr != null)
                    {
                        DateTime beginTime = pr.begin.UnixMillTimeToDateTime();
                        DateTime endTime = pr.end.UnixMillTimeToDateTime();
                        // The end minute is skipped except when it equals the overall last end. A
                        // lone period from 09:00 to 10:15 yields 09:00 through 10:15, 76 points,
                        // while an earlier period ending at 10:15 stops at 10:14.
                        for (DateTime currTime = beginTime; currTime < endTime || currTime == _allDayEnd; currTime = currTime.AddMinutes(1))
                        {
                            TimeAxiData tad = new TimeAxiData();
                            tad.AxiTime = currTime;
                            // The line style depends on this minute, the period end and the
                            // overall bounds; see GetTimeAxiType.
                            tad.TimeAxiType = GetTimeAxiType(currTime, endTime, _allStart, _allDayEnd);

                            //开始和结束强制线段展示
                            if (currTime == _allStart || currTime == _allDayEnd)
                            {
                                // The first and last minutes of the whole response are forced to
                                // show regardless of their line type.
                                tad.IsFixDisplay = true;
                            }

                            vecDayAxis.Add(tad);
                        }
                    }
                }

                if (bFirst)
                {
                    // Only live data gets the extra point one minute before the first trading
                    // minute.
                    if (!IsHistory)
                    {
                        AddPoolTradeAxi(vecDayAxis, ETimeAxiType.TIMEAXI_NORMAL, ref vecTimeAxis);
                    }
                    bFirst = false;
                }

                // With more than one day, the first minute of every day, the first day included,
                // is marked as a day join.
                if (timeSalesPeriods.Count > 1)
                {
                    //设置交易日交接
                    SetDayEndTimeAxiType(vecDayAxis);
                }

                vecTimeAxis.AddRange(vecDayAxis);
            }
            if (timeSalesPeriods.Count > 0)
            {
                // Dates come from the tradingDate of the first and last days, not from the period
                // times.
                BeginDate = CyvaNix.Common.NormalCommon.GetDateFromNDate(timeSalesPeriods.First().tradingDate);
                EndDate = CyvaNix.Common.NormalCommon.GetDateFromNDate(timeSalesPeriods.Last().tradingDate);
            }

            // Outside real-time mode, later Refresh calls stay on the shown day; in real-time mode
            // they go back to the latest day.
            NavigateTime = IsRspRealTime ? null : BeginDate;

            DateChanged?.Invoke(this, null);
            return vecTimeAxis;
        }

        /// <summary>
        /// 计算时间坐标类型
        /// </summary>
        /// <param name="currTime">当前时间坐标</param>
        /// <param name="endTime">结束时间坐标</param>
        ///<param name="allStart">所有天开始时间坐标</param>
        ///<param name="allDayEnd">所有天结束时间天结束时间坐标</param>
        /// <returns>坐标类型</returns>
        public ETimeAxiType GetTimeAxiType(DateTime currTime, DateTime endTime, DateTime allStart, DateTime allDayEnd)
        {
            // Only single-day charts get grid lines. A period's end minute stays plain unless it
            // is the overall last minute.
            ETimeAxiType eType = ETimeAxiType.TIMEAXI_NORMAL;
            //大于1日或当前时间未为所有天结束时间 
            if (ShowDays > 1 || (currTime == endTime && currTime != allDayEnd))
            {
                return eType;
            }

            // Half-hour index of the day, for example 10:00 gives 20 and 10:30 gives 21.
            int hourNew = currTime.Hour * 2 + currTime.Minute / 30;
            // ShowDays is 1 here because larger values returned above, so minutes 0 and 30
            // qualify. 10:00 gives SOLID (even index), 10:30 gives DASHED (odd index), 10:15 stays
            // NORMAL.
            if ((currTime.Minute % (30 * ShowDays)) == 0)
            {
                if (hourNew % (2 * ShowDays) == 0)
                {
                    eType = ETimeAxiType.TIMEAXI_SOLID;
                }
                else
                {
                    eType = ETimeAxiType.TIMEAXI_DASHED;
                }
            }
            return eType;
        }

        /// <summary>
        /// 添加"池"交易坐标,用于在x轴上特殊处理显示
        /// </summary>
        /// <param name="dayAxis"></param>
        /// <param name="nAxiType"></param>
        /// <param name="vecTimeAxis"></param>
        private void AddPoolTradeAxi(List<TimeAxiData> dayAxis, ETimeAxiType nAxiType,ref List<TimeAxiData> vecTimeAxis)
        {
            // Adds nothing for a day with no minutes; otherwise adds one point a minute before the
            // day's first minute.
            if (dayAxis.Count > 0)
            {
                DateTime firstTime = dayAxis[0].AxiTime;
                DateTime tempTime = firstTime.AddMinutes(-1);
                TimeAxiData tad = new TimeAxiData
                {
                    AxiTime = tempTime,
                    TimeAxiType = nAxiType
                };
                vecTimeAxis.Add(tad);
            }
        }

        /// <summary>
        /// 设置交易日交接处理的特殊类型，用于画交易日交界的特殊线条
        /// </summary>
        /// <param name="dayAxis"></param>
        private void SetDayEndTimeAxiType(List<TimeAxiData> dayAxis)
        {
            // Only the day's first entry is changed; an empty day is left as is.
            if (dayAxis.Count > 0)
            {
                dayAxis.First().TimeAxiType = ETimeAxiType.TIMEAXI_DAYENDS;
            }
        }

        /// <summary>
        /// 切换显示类型
        /// </summary>
        /// <param name="intradayType"></param>
        public void ChangeIntradayType(IntradayEnum intradayType)
        {
            // Resubscribes so the new type reaches the request flag.
            SelectedIntradayType = intradayType;
            ReSubscribeTimeSale();
        }

        /// <summary>
        /// 复权类型
        /// </summary>
        /// <param name="quoteFlagType"></param>
        public void ChangeQuoteFlagType(NativeQuoteFlagType quoteFlagType)
        {
            // Resubscribes; the quote flag is the base value of the request flag.
            QuoteFlagType = quoteFlagType;
            ReSubscribeTimeSale();
        }

        private NativeTimeSalesCenterType GetCenterType()
        {
            // Any setting other than the three listed keeps the previous-settlement default.
            NativeTimeSalesCenterType centerType = NativeTimeSalesCenterType.TSCV_PreSettle;
            switch(SysGlobals.GlSysSettings.SysTradeSettings.CenterValueType)
            {
                case CenterValueTypeEnum.CLOSEPRICE:
                    centerType = NativeTimeSalesCenterType.TSCV_Preclose;
                    break;
                case CenterValueTypeEnum.OPENPRICE:
                    centerType = NativeTimeSalesCenterType.TSCV_Open;
                    break;
                case CenterValueTypeEnum.SETTLEPRICE:
                    centerType = NativeTimeSalesCenterType.TSCV_PreSettle;
                    break;
            }
            return centerType;
        }

        private void SubscribeTimeSale(NativeCodeID codeID, bool isRefresh = false)
        {
            // Multi-day charts cannot be anchored on a date, so navigation is dropped.
            if (ShowDays > 1)
            {
                NavigateTime = null;
            }
            // A missing navigation time becomes MinValue, meaning no base time, with an offset of
            // 0.
            SubscribeTimeSale(codeID, NavigateTime.HasValue ? NavigateTime.Value : DateTime.MinValue, 0, isRefresh);
        }

        private void SubscribeTimeSale(NativeCodeID codeID, DateTime baseTime, int nOffsetDays, bool isRefresh = false)
        {
            // Nothing is requested or created for an empty code.
            if (string.IsNullOrEmpty(codeID.code))
            {
                return;
            }
            // The service is created and its Spi registered once, then reused by every later
            // subscription.
            InitTimeSalesService();
            NativeTimeSalesReq tsReq = GetTimeSalesReq();
            // The request goes out under the service's SpiID, so its responses come back to this
            // instance through ITimeSales.
            DataManager.Instance.MarketDataCenter.subscribeTimeSales(TimeSalesService.SpiID, tsReq);
            SubscribeHelper.SubscribeMarketData(codeID.id);

            void InitTimeSalesService()
            {
                if (TimeSalesService == null)
                {
                    TimeSalesService = new TimeSalesService(this);
                    TimeSalesService.RegisterSpi();
                }
            }

            NativeTimeSalesReq GetTimeSalesReq()
            {
                // A backward step with no explicit time is anchored on the begin of the data now
                // shown; if that is unknown too, no base time is used.
                if (nOffsetDays < 0 && baseTime == DateTime.MinValue)
                {
                    if (BeginTime.HasValue)
                    {
                        baseTime = BeginTime.Value.UnixMillTimeToDateTime();
                    }
                }
                bool hasBaseTime = baseTime != DateTime.MinValue;
                // Multi-day is treated as history. A single day is history only when the base plus
                // offset falls before today, for example yesterday with offset 0, or today with
                // offset -1.
                IsHistory = ShowDays > 1 || (hasBaseTime && (baseTime.AddDays(nOffsetDays) < DateTime.Today));
                // The history-import bit is added only for single-day history.
                int flag = IsHistory && ShowDays == 1 ? (int)QuoteFlagType | FLAG_DATAIMPORT_HISTORY : (int)QuoteFlagType;
                if (ModuleItem.IsSuperAuth(ModuleImportSetting))
                {
                    flag |= FLAG_ABSOLUTE_TIME;
                }
                if (isRefresh)
                {
                    flag |= FLAG_UPDATE;
                }
                // ALL adds FLAG_SUB_ONECODE and DAY adds FLAG_SUB_ALLCODE; other values add
                // neither.
                if (SelectedIntradayType == IntradayEnum.ALL)
                {
                    flag |= FLAG_SUB_ONECODE;
                }
                else if (SelectedIntradayType == IntradayEnum.DAY)
                {
                    flag |= FLAG_SUB_ALLCODE;
                }
                NativeTimeSalesReq tsReq = new NativeTimeSalesReq
                {
                    codeid = codeID,
                    flag = flag,
                    centerType = GetCenterType()
                };
                // With a base time the offset is sent as is, and may be zero or negative; without
                // one, long.MaxValue asks for the latest ShowDays days.
                if (hasBaseTime)
                {
                    tsReq.baseTime = CyvaNix.Common.NormalCommon.GetNDateFromDateTime(baseTime);
                    tsReq.days = nOffsetDays;
                }
                else
                {
                    tsReq.baseTime = long.MaxValue;
                    tsReq.days = ShowDays;
                }
                return tsReq;
            }
        }

        /// <summary>
        /// 取消订阅
        /// </summary>
        public void UnSubscribeTimeSale(NativeCodeID codeID)
        {
            // Order matters: the feed is stopped before the cached view data is cleared, then
            // market data and the indicator instrument for this code are released.
            TimeSalesService?.Unsubscribe();
            ClearData();
            SubscribeHelper.UnSubscribeMarketData(codeID.id);
            DeleteInstrument(codeID);
        }

        private void ReSubscribeTimeSale()
        {
            // Uses CurCodeID for both steps, and never sets the update flag.
            UnSubscribeTimeSale(CurCodeID);
            SubscribeTimeSale(CurCodeID);
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearData()
        {
            // Resets every value the next response rebuilds: view data, cached bars, last tick,
            // previous close and state colour.
            view?.ClearChartData();
            ListKline.Clear();
            LastTimeSale = null;
            PreClose = null;
            StateColor = Color.Transparent.ToArgb();
        }

        public void Refresh()
        {
            // Keeps NavigateTime and sets FLAG_UPDATE, whereas Reset drops NavigateTime and sends
            // a plain request.
            Refresh(true);
        }

        /// <summary>
        /// 重置，参考主力合约
        /// </summary>
        public void Reset()
        {
            CyvaNix.Log.Logger.Info($"{nameof(TimeSharingChartViewModel)}.{nameof(Reset)} {GetHashCode()} {CurCodeID.code} {ShowDays}");

            NavigateTime = null;
            Refresh(false);
        }

        private void Refresh(bool isRefresh)
        {
            // Reloads contract properties before resubscribing so CalcTimeAxi sees them.
            TickEntity = curCodeID.GetTickDeepLevelEntity();
            UnSubscribeTimeSale(CurCodeID);
            SubscribeTimeSale(CurCodeID, isRefresh);
        }

        public void NavigateTimeSaleByTime(int day, DateTime? navigateTime)
        {
            // A blank code means nothing is subscribed or requested.
            if (string.IsNullOrWhiteSpace(CurCodeID.code))
            {
                return;
            }
            const int ONE_DAY = 1;
            // Navigation works on one day only, so any multi-day view is collapsed first.
            ShowDays = ONE_DAY;
            UnSubscribeTimeSale(CurCodeID);
            // The day argument is the offset from the given time. With no time and a day of 0 or
            // more, the latest day is requested.
            SubscribeTimeSale(CurCodeID, navigateTime.HasValue ? navigateTime.Value : DateTime.MinValue, day, false);
        }

        #region K线同步

        public void SendKlineCodeId(NativeCodeID codeId)
        {
            // The shared control travels as Extra so receivers can ignore messages that came from
            // themselves.
            object shareUc = view != null ? view.GetShareUc() : null;
            base.SendCodeId(codeId, true, shareUc);
        }

        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            if (gangedMsg.GangedType == GangedType.CodeID)
            {
                if (!string.IsNullOrEmpty(gangedMsg.ContractCodeId.code))
                {
                    // Ignores messages for the current contract, messages whose Extra is this
                    // view's own shared control, and any message while the view is in K-line mode.
                    if (!gangedMsg.ContractCodeId.Equals(CurCodeID) && view != null && !ReferenceEquals(view.GetShareUc(), gangedMsg.Extra) && !view.GetIsKline())
                    {
                        view.ChangeCode(gangedMsg.ContractCodeId);
                    }
                }
            }
        }

        #endregion K线同步

        /// <summary>
        /// 根据合约切换图表
        /// </summary>
        /// <param name="codeID"></param>
        public void ChangeCodeIDExecute(NativeCodeID codeID)
        {
            // Same contract: nothing is resubscribed and no event is raised.
            if (codeID.Equals(CurCodeID))
            {
                return;
            }
            // The old code must be released before CurCodeID is replaced, since unsubscribing uses
            // the id passed in.
            UnSubscribeTimeSale(CurCodeID);
            CurCodeID = codeID;
            SubscribeTimeSale(CurCodeID);
            CodeIDChanged?.Invoke(this, null);
        }

        public void OnTimeSalesInit(NativeTimeSalesRsp rsp)
        {
            // These are stored before CalcTimeAxi and InsertInstrument run, since both read
            // IsRspRealTime and BeginTime.
            IsRspRealTime = rsp.isRealTimeMode();
            CenterPrice = rsp.centerPrice;
            // Bounds are the first begin of the first day and the last end of the last day, or
            // null when missing.
            BeginTime = rsp.periods?.FirstOrDefault()?.periods?.FirstOrDefault()?.begin;
            EndTime = rsp.periods?.LastOrDefault()?.periods?.LastOrDefault()?.end;
            OnTimeSalesInitAction?.Invoke(rsp.centerPrice, CalcTimeAxi(rsp.periods));
            // Registered only after the axis is built, so the indicator range matches the dates
            // just received.
            InsertInstrument(CurCodeID);
        }

        public void OnTimeSales(List<NativeTimeSale> timeSaleDatas)
        {
            if (timeSaleDatas == null)
            {
                return;
            }
            OnTimeSalesAction?.Invoke(timeSaleDatas);
        }

        public void Reset(TimeSalesService callback)
        {
            ResetAction?.Invoke();
        }

        private TradeChartService TradeChartService
        {
            get
            {
                // Created on first access and then reused; Cleanup disposes it.
                return tradeChartService == null ? (tradeChartService = new TradeChartService()) : tradeChartService;
            }
        }

        private ITradeSolutionService tradeSolutionService { 
            get
            {
                // Reads the field, not the property, so it is null until TradeChartService has
                // been used.
                return tradeChartService?.TradeSolutionService;
            } 
        }

        public void DeleteInstrument(NativeCodeID codeID)
        {
            // Accessing the property creates the service if needed, so this also runs before any
            // instrument was inserted.
            TradeChartService.DeleteInstrument(codeID);
        }

        public void InsertInstrument(NativeCodeID codeID)
        {
            var dataRangeSetting = GetDataRangeSetting();
            SwitchInstrument(codeID, dataRangeSetting);

            DataRangeSetting GetDataRangeSetting()
            {
                // The range starts at the response begin time, or today at midnight when none is
                // known.
                var beginDate = BeginTime != null ? BeginTime.Value.UnixMillTimeToDateTime() : DateTime.Today;
                // Real-time mode sends 0 as the end; otherwise the end is ShowDays days after the
                // begin, for example 09:00 plus 1 day gives 09:00 on the next day.
                long endTime = IsRspRealTime ? 0 : beginDate.AddDays(ShowDays).DateTimeToTimett();
                long beginTime = beginDate.DateTimeToTimett();
                var setting = new DataRangeSetting()
                {
                    DataRange = new DataRange
                    {
                        GoodsKey = new GoodsKey(codeID),
                        Term = ETerm.Minitus,
                        RangeType = NativeDataRangeType.BEGINEND,
                        RangeUnit = endTime,
                        RangeValue = beginTime
                    }
                };
                setting.SampleSettingFromDataRange(); //从DataRange中采样获得数据获得规则的非流动区间
                return setting;
            }
        }

        private void SwitchInstrument(NativeCodeID codeID, DataRangeSetting dataRangeSetting)
        {
            // Only QUOTEFLAG_NONE maps to None; every other quote flag maps to Pre.
            var rehabilitationType = QuoteFlagType == NativeQuoteFlagType.QUOTEFLAG_NONE ? EFormerRights.None : EFormerRights.Pre;
            TradeChartService.SwitchInstrument(codeID, dataRangeSetting, rehabilitationType);
        }

        private void SwitchInstrument()
        {
            // Does nothing unless both bounds of the current response are known; unlike
            // InsertInstrument, it takes the end from EndTime.
            if (BeginTime != null)
            {
                if (EndTime != null)
                {
                    var begin = BeginTime.Value.UnixMillTimeToDateTime();
                    var end = EndTime.Value.UnixMillTimeToDateTime();
                    var setting = new DataRangeSetting()
                    {
                        DataRange = new DataRange
                        {
                            GoodsKey = new GoodsKey(CurCodeID),
                            Term = ETerm.Minitus,
                            RangeType = NativeDataRangeType.BEGINEND,
                            RangeUnit = IsRspRealTime ? 0 : end.DateTimeToTimett(),
                            RangeValue = begin.DateTimeToTimett()
                        }
                    };//把1分钟数据作为基础周期数据产生
                    setting.SampleSettingFromDataRange(); //从DataRange中采样获得数据获得规则的非流动区间
                    SwitchInstrument(CurCodeID, setting);
                }
            }
        }

        /// <summary>
        /// 设置指标
        /// </summary>
        public void SwitchStrategy(string code)
        {
            // An unknown formula code leaves the current strategies untouched.
            if (!ChartHelper.GetFormular(code, out CFuncModel m))
            {
                return;
            }
            SwitchInstrument();
            // Clears every strategy first, so this path leaves a single active strategy; the
            // callback records its info for later plot routing.
            ClearStrategyes();
            TradeChartService.InsertStrategyes(new List<CTacticSetting> { new CTacticSetting(m, true) }, AddOrUpdateIndicatorInfo);
        }

        /// <summary>
        /// 移除指标
        /// </summary>
        public void DeleteStrategy(string code)
        {
            // The callback removes the view's data for this code; the dictionary entry stays.
            tradeSolutionService.DeleteStrategy(code, () => DeleteIndicatorData(code), null);
        }

        /// <summary>
        /// 清除所有指标
        /// </summary>
        public void ClearStrategyes()
        {
            // The callback deletes view data for every registered code.
            tradeSolutionService.ClearStrategyes(() => DeleteIndicatorData(), null);
        }

        public void RefreshStrategyData()
        {
            // Nothing is popped until the trade chart service is ready.
            if (!TradeChartService.IsReady)
            {
                return;
            }
            // Handles at most one queued event per call; the caller is expected to poll
            // repeatedly.
            eTradeSolutionSpiEventType solutionSpiEventType = tradeSolutionService.Spi.PopEventType();
            if (solutionSpiEventType == eTradeSolutionSpiEventType.None)
            {
                return;
            }
            switch (solutionSpiEventType)
            {
                case eTradeSolutionSpiEventType.UpdateHistoryKLineData:
                    RefreshHistoryKLineData();
                    break;

                case eTradeSolutionSpiEventType.ClearStrategyData:
                    ClearIndicatorData();
                    break;

                case eTradeSolutionSpiEventType.PlotItem:
                    RefreshStrategyIndicator();
                    break;
            }
        }

        private void RefreshHistoryKLineData()
        {
            // Handles one queued bar update per call; an empty queue is ignored.
            if (!tradeSolutionService.Spi.KLineDataQueue.TryDequeue(out LayerKLineData layerKLineData))
            {
                return;
            }
            // Echoes the layer's sequence back to the Spi under the layer id.
            int set_id = (int)layerKLineData.ID;
            tradeSolutionService.Spi.UpdateLayerDataSeq(set_id, layerKLineData.Seq);
        }

        private void RefreshStrategyIndicator()
        {
            List<StrategyPlot> strategyPlots = tradeSolutionService.Spi.ReadPlotList();
            if (strategyPlots == null || strategyPlots.Count == 0)
            {
                return;
            }
            foreach (var item in strategyPlots)
            {
                // Skips plots with no layers and plots whose strategy name has no registered info.
                if (item.LayerPlotList.Count == 0)
                {
                    continue;
                }
                var indicatorInfo = ReadIndicatorInfo(item.StrategyName);
                if (indicatorInfo == null)
                {
                    continue;
                }
                UpdateIndicatorAction.Invoke(indicatorInfo, item);
            }
        }

        private CIndicatorInfo ReadIndicatorInfo(string code)
        {
            // Null for unknown codes, so callers can skip them.
            return indicatorInfoDic.ContainsKey(code) ? indicatorInfoDic[code] : null;
        }

        private void AddOrUpdateIndicatorInfo(CIndicatorInfo indicatorInfo)
        {
            // A repeated code overwrites the earlier info.
            indicatorInfoDic[indicatorInfo.Code] = indicatorInfo;
        }

        public IEnumerable<string> GetStrategys()
        {
            List<NativeStrategyInfo> strategyInfos = new List<NativeStrategyInfo>();
            // Names are returned only when the call reports success and a list comes back;
            // otherwise the result is empty.
            bool succeeded = tradeSolutionService.TradeSolution.GetStrategySetting(ref strategyInfos);
            if (succeeded && strategyInfos != null)
            {
                return strategyInfos.Select(x => x.name);
            }
            return Enumerable.Empty<string>();
        }

        private void ClearIndicatorData()
        {
            // Passes a snapshot list, so the dictionary is not exposed to the delegate.
            ClearIndicatorDataAction?.Invoke(indicatorInfoDic.Values.ToList());
        }

        private void DeleteIndicatorData(string code)
        {
            // Without a delegate or a registered info for the code, nothing happens.
            if (DeleteIndicatorDataAction == null)
            {
                return;
            }
            CIndicatorInfo indicatorInfo = ReadIndicatorInfo(code);
            if (indicatorInfo != null)
            {
                DeleteIndicatorDataAction.Invoke(indicatorInfo);
            }
        }

        private void DeleteIndicatorData()
        {
            // Enumerating the keys is valid because DeleteIndicatorData only reads the dictionary.
            foreach (string code in indicatorInfoDic.Keys)
            {
                DeleteIndicatorData(code);
            }
        }
    }
}
