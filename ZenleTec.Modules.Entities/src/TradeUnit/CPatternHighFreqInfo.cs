/*
 * Holds the data and view-model classes behind pattern trading units. These cover XML-serializable
 * high-frequency records, parsers that turn a list of named plot entries into row/column/data
 * records or events, grid paging state, loading a report PDF from a shared folder as Base64 text,
 * a parameter bundle, profit summary rows and a base model for a unit's goods. Most properties go
 * through the DevExpress BindableBase property store, whose SetProperty raises PropertyChanged
 * only when the value differs, so bound views refresh on assignment. The static parsers return
 * null rather than partly filled objects. PatternBaseModel shares state with the PatternUnitModel
 * it wraps by writing that unit's IsSampleRangeSetting flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using torsafen;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// A notifying record of one high-frequency entry whose string properties all serialize as XML
    /// attributes. Every property except InfoKey goes through the base class store, so assigning a
    /// different value raises PropertyChanged for bound views.
    /// </summary>
    public class CPatternHighFreqInfo : BindableBase
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild instances, which is
        /// why this empty one sits beside the keyed one.
        /// </summary>
        public CPatternHighFreqInfo()
        {
        }

        public CPatternHighFreqInfo(string key)
        {
            this.InfoKey = key;
        }
        
        /// <summary>
        /// InfoKey is a plain auto-property: unlike the others it raises no change notification, so
        /// a view bound to it won't refresh when it is reassigned.
        /// </summary>
        [XmlAttribute]
        public string InfoKey { get; set; }

        [XmlAttribute]
        public string Source
        {
            get { return GetProperty(() => Source); }
            set { SetProperty(() => Source, value); }
        }

        [XmlAttribute]
        public string Account
        {
            get { return GetProperty(() => Account); }
            set { SetProperty(() => Account, value); }
        }

        [XmlAttribute]
        public string StrTime
        {
            get { return GetProperty(() => StrTime); }
            set { SetProperty(() => StrTime, value); }
        }

        [XmlAttribute]
        public string GoodsCode
        {
            get { return GetProperty(() => GoodsCode); }
            set { SetProperty(() => GoodsCode, value); }
        }

        [XmlAttribute]
        public string Details
        {
            get { return GetProperty(() => Details); }
            set { SetProperty(() => Details, value); }
        }

        [XmlAttribute]
        public string StrStatus
        {
            get { return GetProperty(() => StrStatus); }
            set { SetProperty(() => StrStatus, value); }
        }

        [XmlAttribute]
        public string StrTradeDate
        {
            get { return GetProperty(() => StrTradeDate); }
            set { SetProperty(() => StrTradeDate, value); }
        }

        [XmlAttribute]
        public string StrEventName
        {
            get { return GetProperty(() => StrEventName); }
            set { SetProperty(() => StrEventName, value); }
        }

    }

    /// <summary>
    /// Row, column and data triple pulled from a list of named plot entries and tagged with a
    /// caller-supplied ID; it has no change notification.
    /// </summary>
    public class PatternHighFreqInfo
    {
        public int ID { set; get; }
        public string Row { set; get; }
        public string Col { set; get; }
        public string Data { set; get; }

        /// <summary>
        /// Looks up entries by exact name, takes the first match when a name repeats, and returns
        /// null instead of a partial object when any required entry is absent. Passing a null list
        /// throws from FirstOrDefault.
        /// </summary>
        public static PatternHighFreqInfo GetInfo(int id, List<NativeTBPlotData> info)
        {
            NativeTBPlotData r = info.FirstOrDefault(c => "change-row".Equals(c.name));
            // The as-cast turns a missing entry or non-string content into null, so one test
            // rejects absence, wrong type and empty text alike.
            if (string.IsNullOrEmpty(r?.content as string))
            {
                return null;
            }
            NativeTBPlotData col = info.FirstOrDefault(c => "change-col".Equals(c.name));
            if (string.IsNullOrEmpty(col?.content as string))
            {
                return null;
            }
            NativeTBPlotData d = info.FirstOrDefault(c => "change-data".Equals(c.name));
            // Data is held to a weaker rule than row and column: any string passes, empty
            // included. For example, content "" under change-data still yields an object with Data
            // = "", while "" under change-row returns null.
            if (!(d?.content is string))
            {
                return null;
            }
            return new PatternHighFreqInfo() { ID=id, Row=(string)r.content, Col=(string)col.content, Data=(string)d.content };
        }

    }

    /// <summary>
    /// Event record read from the same kind of named entry list, with Key supplied by the caller
    /// instead of read from the list.
    /// </summary>
    public class PatternHighFreqEvent
    {
        public int ID { set; get; }
        public string Row { set; get; }
        public string Event { set; get; } //$_event_name_$
        public string Key { set; get; }
        public string Value { set; get; }

        /// <summary>
        /// Uses the same first-match lookup as GetInfo, but here all three entries (change-row,
        /// $_event_name_$ and data) must hold non-empty strings. Any missing, non-string or empty
        /// one makes the method return null.
        /// </summary>
        public static PatternHighFreqEvent GetEvent(int id, string key, List<NativeTBPlotData> info)
        {
            NativeTBPlotData r = info.FirstOrDefault(c => "change-row".Equals(c.name));
            if (string.IsNullOrEmpty(r?.content as string))
            {
                return null;
            }
            NativeTBPlotData e = info.FirstOrDefault(c => "$_event_name_$".Equals(c.name));
            if (string.IsNullOrEmpty(e?.content as string))
            {
                return null;
            }

            NativeTBPlotData d = info.FirstOrDefault(c => "data".Equals(c.name));
            if (string.IsNullOrEmpty(d?.content as string))
            {
                return null;
            }
            return new PatternHighFreqEvent() { ID = id, Row = (string)r.content, Event = (string)e.content, Key=key, Value= (string)d.content };
        }

    }

    /// <summary>
    /// Plain log line holder with no change notification; all three values are kept as text.
    /// </summary>
    public class PatternLogItem
    {
        public string CreateTime { get; set; }
        public string OpSource { get; set; }
        public string Content { get; set; }
    }

    /// <summary>
    /// Paging state for a bound grid. Each count setter ignores an unchanged value and otherwise
    /// notifies its own name and DisplayText, because the summary text is computed from all four
    /// counts and has no setter of its own.
    /// </summary>
    public class PageDataInfo:BindableBase
    {
        private int totalPage;
        /// <summary>
        /// 总页数
        /// </summary>
        public int TotalPage
        {
            set
            {
                if (totalPage == value)
                {
                    return;
                }
                totalPage = value;
                this.RaisePropertyChanged("TotalPage");
                this.RaisePropertyChanged("DisplayText");
            }
            get
            {
                return totalPage;
            }
        }

        private int currentPage;
        /// <summary>
        /// 当前页
        /// </summary>
        public int CurrentPage
        {
            set
            {
                if (currentPage == value)
                {
                    return;
                }
                currentPage = value;
                this.RaisePropertyChanged("CurrentPage");
                this.RaisePropertyChanged("DisplayText");
            }
            get
            {
                return currentPage;
            }
        }

        private int totalRow;
        /// <summary>
        /// 总行数
        /// </summary>
        public int TotalRow
        {
            set
            {
                if (totalRow == value)
                {
                    return;
                }
                totalRow = value;
                this.RaisePropertyChanged("TotalRow");
                this.RaisePropertyChanged("DisplayText");
            }
            get
            {
                return totalRow;
            }
        }

        private int rowCountPerPage;
        /// <summary>
        /// 每页的行数
        /// </summary>
        public int RowCountPerPage
        {
            set
            {
                if (rowCountPerPage == value)
                {
                    return;
                }
                rowCountPerPage = value;
                this.RaisePropertyChanged("RowCountPerPage");
                this.RaisePropertyChanged("DisplayText");
            }
            get
            {
                return rowCountPerPage;
            }
        }

        public string DisplayText
        {
            get
            {
                // Example: CurrentPage 2, TotalPage 5, TotalRow 95 and RowCountPerPage 20 give
                // "2/5页, 共95行, 每页20行". Nothing here derives TotalPage from the row counts, so the
                // caller must keep the four values consistent.
                return string.Format("{0}/{1}页, 共{2}行, 每页{3}行", CurrentPage, TotalPage, TotalRow, RowCountPerPage);
            }
        }

        /// <summary>
        /// Plain flag with no change notification.
        /// </summary>
        public bool IsLoaded { get; set; }

        /// <summary>
        /// 第一页是否可用
        /// </summary>
        public bool FirstPageEnable
        {
            // The four enable getters ignore their backing fields and compute from CurrentPage and
            // TotalPage; the field only decides whether an assignment raises a notification.
            // Changing CurrentPage does not notify these names, so a view sees new enable states
            // only after a caller assigns them. Example: page 1 of 3 gives first and previous
            // false, last and next true; page 3 of 3 gives the reverse.
            get
            {
                return this.CurrentPage > 1;
            }
            set
            {
                // The check compares against the stored field, not the computed getter, so
                // assigning a value equal to the getter's result can still raise a notification.
                if (firstPageEnable == value)
                {
                    return;
                }

                firstPageEnable = value;
                this.RaisePropertyChanged("FirstPageEnable");
            }
        }
        private bool firstPageEnable;

        /// <summary>
        /// 最后一页是否可用
        /// </summary>
        public bool LastPageEnable
        {
            get
            {
                // With TotalPage 0 and CurrentPage 0, last and next are false, and first and
                // previous are false too because the page is not above 1.
                return this.CurrentPage < this.TotalPage;
            }
            set
            {
                if (lastPageEnable == value)
                {
                    return;
                }

                lastPageEnable = value;
                this.RaisePropertyChanged("LastPageEnable");
            }
        }
        private bool lastPageEnable;

        /// <summary>
        /// 上一页是否可用
        /// </summary>
        public bool PrePageEnable
        {
            get
            {
                return this.CurrentPage > 1;
            }
            set
            {
                if (prePageEnable == value)
                {
                    return;
                }

                prePageEnable = value;
                this.RaisePropertyChanged("PrePageEnable");
            }
        }
        private bool prePageEnable;

        /// <summary>
        /// 下一页是否可用
        /// </summary>
        public bool NextPageEnable
        {
            get
            {
                return this.CurrentPage < TotalPage;
            }
            set
            {
                if (nextPageEnable == value)
                {
                    return;
                }

                nextPageEnable = value;
                this.RaisePropertyChanged("NextPageEnable");

            }
        }
        private bool nextPageEnable;
    }

    /// <summary>
    /// Tracks one report request. The constructor picks the starting message,
    /// ReadProgramOrderInfoFromFolder tries to load a PDF from PatternReportSharedPath, and
    /// IsFinished, IsInfoGeted and ErrorMsg carry the outcome back to the caller.
    /// </summary>
    public class PatternReportInfo
    {
        public PatternReportInfo(bool enableZipData)
        {
            EnableZipData = enableZipData;
            // Only one of RunningInfo or ErrorMsg is set here and the other stays null. With zip
            // data disabled, the object starts in the error state saying the report cannot be
            // generated again.
            if (enableZipData)
            {
                RunningInfo = "开始报告生成...";
            }
            else
            {
                ErrorMsg = "不能重复生成报告";
            }
        }

        public bool IsFinished { set; get; }

        public string RunningInfo { set; get; }

        public bool IsDetailOpened { set; get; }

        public string PatternReportSharedPath { set; get; }

        public bool IsInfoGeted { set; get; }

        public string ErrorMsg { set; get; }

        public bool EnableZipData { get; set; }

        public string ReportBase64Data { set; get; }

        /// <summary>
        /// 从共享文件夹取报告: 取其中最新的PDF文件; 取到返回true
        /// </summary>
        public bool ReadProgramOrderInfoFromFolder()
        {
            // PatternReportSharedPath must be assigned before this call; a null, empty or missing
            // folder returns false without touching any other property.
            if (string.IsNullOrEmpty(PatternReportSharedPath) || !System.IO.Directory.Exists(PatternReportSharedPath))
            {
                return false;
            }
            // Only the top folder is searched (GetFiles without a SearchOption) and the file with
            // the latest write time wins; ties fall to whatever order GetFiles returned.
            var pdf = new System.IO.DirectoryInfo(PatternReportSharedPath).GetFiles("*.pdf").OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
            if (pdf == null)
            {
                return false;
            }
            // A property can't be passed by ref, so ErrorMsg goes through a local. On a successful
            // read the helper leaves it untouched and any earlier message survives.
            string strError = ErrorMsg;
            ReportBase64Data = GetReportBase64DataFromFile(pdf.FullName, ref strError);
            ErrorMsg = strError;
            // IsFinished mirrors success only. A failed read leaves IsFinished false and sets the
            // error text, so the caller decides whether to fall back to ReadProgramOrderInfo.
            IsInfoGeted = !string.IsNullOrEmpty(ReportBase64Data);
            IsFinished = IsInfoGeted;
            return IsInfoGeted;
        }

        /// <summary>
        /// 获取报告数据(供移动端): 共享文件夹中没有报告时调用; 此处没有可取报告的服务, 记下错误并结束
        /// </summary>
        public void ReadProgramOrderInfo()
        {
            ErrorMsg = "未取到报告数据";
            IsFinished = true;
        }

        /// <summary>
        /// Reads the whole file into memory and returns it Base64-encoded, which grows the size by
        /// a third: a 3,000-byte PDF becomes a 4,000-character string. Any exception, such as a
        /// missing file under FileMode.Open, is logged, reported through strError and turned into
        /// an empty string, which callers treat as failure.
        /// </summary>
        public static string GetReportBase64DataFromFile(string pdfPath, ref string strError)
        {
            try
            {
                System.IO.FileStream stream = new System.IO.FileStream(pdfPath, System.IO.FileMode.Open);

                byte[] by = new byte[stream.Length];
                stream.Read(by, 0, by.Length);
                stream.Close();
                return Convert.ToBase64String(by);
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Info("PDF文件读取出错" + ex.Message);
                strError = "PDF文件读取出错";
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Bundle of parameters for sending either a single pattern item or a whole unit; IsPatternItem
    /// selects which of the two CurrentItem exposes.
    /// </summary>
    public class CPatternHighFreqParamSetting
    {
        public bool IsUnitParamSend { set; get; }

        public bool IsPatternItem { set; get; }

        public PatternUnitModel PatternUnit { set; get; }
        public CPatternItem PatternItem { set; get; }
        public CPatternCreatorItem PatternSet { set; get; }

        public List<CTacticSetting> TacticSettings { set; get; }
        public List<CTacticsParameter> Parameters { set; get; }

        /// <summary>
        /// Returns PatternItem when IsPatternItem is true, otherwise PatternUnit, typed as object
        /// so callers must cast. The unselected property is ignored even if set, and either one may
        /// be null.
        /// </summary>
        public object CurrentItem
        {
            get
            {
                if (IsPatternItem)
                {
                    return PatternItem;
                }
                return PatternUnit;
            }
        }
    }    

    /// <summary>
    /// Query settings for the tactic summary charts, defaulting to the last year up to now with the
    /// query button enabled.
    /// </summary>
    public class TacticSummaryModel : BindableBase
    {
        public TacticSummaryModel()
        {
            // EndDate is set first because StartDate is derived from it, so both share one reading
            // of DateTime.Now. Example: EndDate at 10:00 on 29 February gives StartDate at 10:00
            // on 28 February a year earlier, because AddYears clamps to the last valid day.
            EndDate = DateTime.Now;
            StartDate = EndDate.AddYears(-1);
            LoadStatusDesc = string.Empty;
            IsQueryEnable = true;       //战法管理  图表汇总---界面“查询”按钮控制
        }

        public DateTime StartDate
        {
            get { return GetProperty(() => StartDate); }
            set { SetProperty(() => StartDate, value); }
        }

        public DateTime EndDate
        {
            get { return GetProperty(() => EndDate); }
            set { SetProperty(() => EndDate, value); }
        }

        public string LoadStatusDesc
        {
            get { return GetProperty(() => LoadStatusDesc); }
            set { SetProperty(() => LoadStatusDesc, value); }
        }

        public bool IsQueryEnable
        {
            get { return GetProperty(() => IsQueryEnable); }
            set { SetProperty(() => IsQueryEnable, value); }
        }

    }

    /// <summary>
    /// One row of the profit summary, built from a NativeProfitData snapshot; the parameterless
    /// constructor leaves every value at its default.
    /// </summary>
    public class TacticSummaryItemModel : BindableBase
    {
        public TacticSummaryItemModel()
        {

        }

        public TacticSummaryItemModel(string workSpace, string unit, string goods, string formulaDesc, string account, NativeProfitData data, double dRate, double dEquity)
        {
            this.WorkSpace = workSpace;
            this.UnitName = unit;
            this.GoodsCode = goods;
            this.FormularDesc = formulaDesc;

            //权益字段
            this.TradeAccount = account;
            this.Rate = dRate;
            this.Equity = dEquity;

            this.MaxRetreat = data.dMaxDrawDown;
            // nTime is passed to a shared helper that turns it into display text; the row keeps
            // only that string, not the raw time.
            this.BarEndTime = CyvaNix.Common.NormalCommon.UnixMillTimeToSecFormatString(data.nTime, true);
            this.BarClose = data.dPrice;
            // Money figures are multiplied by the exchange rate dRate so that rows share one
            // scale, while MaxRetreat and BarClose are copied unscaled. Example: dTodayProfit 150
            // with dRate 7 gives DayProfit 1050, while dPrice 3.2 stays 3.2.
            this.PositionProfit = data.dPositionProfit * dRate;
            this.DayProfit = data.dTodayProfit * dRate;
            this.WeekProfit = data.dWeekProfit * dRate;
            this.MonthProfit = data.dMonthProfit * dRate;
            this.TotalProfit = data.dTotalProfit * dRate;

        }

        public string WorkSpace
        {
            get { return GetProperty(() => WorkSpace); }
            set { SetProperty(() => WorkSpace, value); }
        }

        public string TradeAccount
        {
            get { return GetProperty(() => TradeAccount); }
            set { SetProperty(() => TradeAccount, value); }
        }

        public string UnitName
        {
            get { return GetProperty(() => UnitName); }
            set { SetProperty(() => UnitName, value); }
        }
        public string GoodsCode
        {
            get { return GetProperty(() => GoodsCode); }
            set { SetProperty(() => GoodsCode, value); }
        }
        public string FormularDesc
        {
            get { return GetProperty(() => FormularDesc); }
            set { SetProperty(() => FormularDesc, value); }
        }

        /// <summary>
        /// Equity and Rate are plain auto-properties, so unlike the other columns they raise no
        /// change notification after construction.
        /// </summary>
        public double Equity { set; get; } //权益

        public double Rate { set; get; } //汇率

        public double PositionProfit
        {
            get { return GetProperty(() => PositionProfit); }
            set { SetProperty(() => PositionProfit, value); }
        }

        public double DayProfit
        {
            get { return GetProperty(() => DayProfit); }
            set { SetProperty(() => DayProfit, value); }
        }

        public double WeekProfit
        {
            get { return GetProperty(() => WeekProfit); }
            set { SetProperty(() => WeekProfit, value); }
        }

        public double MonthProfit
        {
            get { return GetProperty(() => MonthProfit); }
            set { SetProperty(() => MonthProfit, value); }
        }

        public double TotalProfit
        {
            get { return GetProperty(() => TotalProfit); }
            set { SetProperty(() => TotalProfit, value); }
        }

        public double MaxRetreat
        {
            get { return GetProperty(() => MaxRetreat); }
            set { SetProperty(() => MaxRetreat, value); }
        }

        public string BarEndTime
        {
            get { return GetProperty(() => BarEndTime); }
            set { SetProperty(() => BarEndTime, value); }
        }

        public double BarClose
        {
            get { return GetProperty(() => BarClose); }
            set { SetProperty(() => BarClose, value); }
        }

    }

    /// <summary>
    /// XML-serializable pair of dates; XmlSerializer writes DateTime attributes in the xsd:dateTime
    /// text form.
    /// </summary>
    public class TacticSummaryAttribute
    {
        [XmlAttribute]
        public DateTime StartDate { get; set; }

        [XmlAttribute]
        public DateTime EndDate { get; set; }
    }

    /// <summary>
    /// Base view model for one goods line of a pattern unit. It keeps the unit it was built for in
    /// DataObject, whose private setter means the reference can't be swapped after construction,
    /// and mirrors range, position and progress values for binding.
    /// </summary>
    public class PatternBaseModel : BindableBase
    {
        /// <summary>
        /// Starts as true; plain property with no change notification.
        /// </summary>
        public bool IsLoadedLogFile { get; set; } = true;

        public PatternBaseModel(PatternUnitModel PatternUnit)
        {
            this.DataObject = PatternUnit;
            this.GoodsPostionStatus = EPatternUnitGoodsPostionStatus.None;
            this.Source = eTradeGoodsSource.User;
        }

        /// <summary>
        /// With bSetting true and a unit present, this marks the unit itself as having a custom
        /// sample range, which IsSampleRangeSetting reads back. The range fields are copied in
        /// every case and UpdateTime is reset to 0, so passing false copies the values without
        /// flagging the unit.
        /// </summary>
        public void SetRangeShowValues(DataRangeShowValue showValue,bool bSetting=true)
        {
            if (this.DataObject!=null && bSetting)                //修改区间带修改按钮
            {
                this.DataObject.IsSampleRangeSetting = true;
            }

            this.BarCount = showValue.BarCount;
            this.BeginTime = showValue.BeginTime;
            this.EndTime = showValue.EndTime;
            this.UpdateTime = 0;
        }

        public PatternUnitModel DataObject { private set; get; }

        public bool IsSampleRangeSetting
        {
            get
            {
                // Returns false when there is no unit, so a null DataObject reads as no custom
                // range.
                return (this.DataObject != null)
                    && this.DataObject.IsSampleRangeSetting;
            }
        }

        public eTradeGoodsSource Source
        {
            get { return GetProperty(() => Source); }
            set { SetProperty(() => Source, value); }
        }
        
        public bool Expand
        {
            get { return GetProperty(() => Expand); }
            set { SetProperty(() => Expand, value); }
        }

        public int GoodsID
        {
            get { return GetProperty(() => GoodsID); }
            set { SetProperty(() => GoodsID, value); }
        }

        public string GoodsCode
        {
            get { return GetProperty(() => GoodsCode); }
            set { SetProperty(() => GoodsCode, value); }
        }

        /// <summary>
        /// CodeId, DigitFormat and GoodsMultiple are plain auto-properties without change
        /// notification.
        /// </summary>
        public long CodeId { get; set; }

        public EPatternUnitGoodsPostionStatus GoodsPostionStatus
        {
            get { return GetProperty(() => GoodsPostionStatus); }
            set { SetProperty(() => GoodsPostionStatus, value); }
        }

        public string GoodsAbbr
        {
            get { return GetProperty(() => GoodsAbbr); }
            set { SetProperty(() => GoodsAbbr, value); }
        }

        public string GoodsCodeType
        {
            get { return GetProperty(() => GoodsCodeType); }
            set { SetProperty(() => GoodsCodeType, value); }
        }

        public string DigitFormat { get; set; }

        public double GoodsMultiple { get; set; }

        /// <summary>
        /// Empty here; it is virtual so a derived model can recompute StatusEx.
        /// </summary>
        public virtual void RefreshStatusEx()
        {
            
        }

        public string StatusEx
        {
            get { return GetProperty(() => StatusEx); }
            set { SetProperty(() => StatusEx, value); }
        }

        public string TermDesc
        {
            get { return GetProperty(() => TermDesc); }
            set { SetProperty(() => TermDesc, value); }
        }

        public string EnableAlgoDesc
        {
            get { return GetProperty(() => EnableAlgoDesc); }
            set { SetProperty(() => EnableAlgoDesc, value); }
        }
        
        public double ChangeCPercent
        {
            get { return GetProperty(() => ChangeCPercent); }
            set { SetProperty(() => ChangeCPercent, value); }
        }

        #region 与品种销售相关的字段
        public long PositionLong
        {
            get { return GetProperty(() => PositionLong); }
            set { SetProperty(() => PositionLong, value); }
        }

        public long PositionShort
        {
            get { return GetProperty(() => PositionShort); }
            set { SetProperty(() => PositionShort, value); }
        }

        /// <summary>
        /// Derived on each read and never notified, so a view bound to PositionNet refreshes only
        /// if something raises its name. Example: PositionLong 5 and PositionShort 2 give 3; 0 and
        /// 4 give -4.
        /// </summary>
        public long PositionNet
        {
            get { return PositionLong - PositionShort; }
        }

        public double DBaseAccountTotalLong
        {
            get { return GetProperty(() => DBaseAccountTotalLong); }
            set { SetProperty(() => DBaseAccountTotalLong, value); }
        }

        public double DBaseAccountTotalShort
        {
            get {  return GetProperty(() => DBaseAccountTotalShort);}
            set { SetProperty(() => DBaseAccountTotalShort, value); }
        }

        public double BaseAccountRatio
        {
            get { return GetProperty(()=>BaseAccountRatio); }
            set { SetProperty(() => BaseAccountRatio, value); }
        }

        public int BarCount
        {
            get { return GetProperty(() => BarCount);}
            set { SetProperty(() => BarCount, value); }
        }

        public string Progress
        {
            get { return GetProperty(() => Progress);}
            set { SetProperty(() => Progress, value); }
        }

        public double KlineReqProgress
        {
            get { return GetProperty(() => KlineReqProgress); }
            set { SetProperty(() => KlineReqProgress, value); }
        }
        
        public long UpdateTime
        {
            get { return GetProperty(() => UpdateTime); }
            set { SetProperty(() => UpdateTime, value); }
        }

        public long BeginTime
        {
            get { return GetProperty(() => BeginTime); }
            set { SetProperty(() => BeginTime, value); }
        }

        public long EndTime
        {
            get { return GetProperty(() => EndTime); }
            set { SetProperty(() => EndTime, value); }
        }

        private int? goodsCount;
        public int? GoodsCount
        {
            get { return goodsCount; }
            set
            {
                // Lifted int? equality treats two nulls as equal and null versus 0 as different,
                // so clearing a count from 0 to null still notifies.
                if (goodsCount == value)
                {
                    return;
                }
                goodsCount = value;
                RaisePropertiesChanged("GoodsCount");
            }
        }

        public int? GoodsExCount
        {
            // Always 0, whatever the other values hold.
            get { return 0; }
        }

        public string RangeDesc
        {
            get { return GetProperty(() => RangeDesc); }
            set { SetProperty(() => RangeDesc, value);}
        }

        public double LastPrice
        {
            get { return GetProperty(()=>LastPrice); }
            set { SetProperty(() => LastPrice, value); }
        }

        #endregion
    }
}
