/*
 * Describes one quote data source for a stock-selection group: its quote type, data range and
 * term, chart and trade settings, date window, bar count and run status. The default constructor
 * starts with a daily term, expanded display, category trade settings on and QuoteSeq 1. The copy
 * constructor and CopyData rebuild the nested settings through their own copy constructors, so
 * edits to a copy leave the source's settings alone. QuotesType, StatuInfo and ImageDelete are
 * assigned by reference instead. Run status flows from the shared StatuInfo into the bindable
 * RunStatu through CheckStatuInfo.
 */
using DevExpress.Mvvm;
using System;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// Mutable status holder. Copies made by the copy constructor or CopyData point at the same
    /// instance, so a status set through one is visible to all of them.
    /// </summary>
    public class StockSelectGroupQuoteStatuInfo
    {
        public string Statu { get; set; }
    }

    public class StockSelectGroupQuote : BindableBase
    {
        public StockSelectGroupQuote()
        {
            Expand = true;
            DataRangeSetting = new DataRangeSetting();
            DataRangeSetting.DataRange.Term = ETerm.Day;
            KChartGoodsDataSetting = new KChartGoodsDataSetting();
            GoodsTradeSetting = new GoodsTradeSetting();
            UseCategoryTradeSetting = true;
            UnitTradeSetting = new CTradeUnitTradeSetting();
            QuoteSeq = 1;
        }

        public StockSelectGroupQuote(StockSelectGroupQuote src)
        {
            Expand = src.Expand;
            ImageDelete = src.ImageDelete;
            QuoteSeq = src.QuoteSeq;
            QuotesType = src.QuotesType;
            DataRangeSetting = new DataRangeSetting(src.DataRangeSetting);
            KChartGoodsDataSetting = new KChartGoodsDataSetting(src.KChartGoodsDataSetting);
            GoodsTradeSetting = new GoodsTradeSetting(src.GoodsTradeSetting);
            UseCategoryTradeSetting = src.UseCategoryTradeSetting;
            UnitTradeSetting = new CTradeUnitTradeSetting(src.UnitTradeSetting);
            BeginDate = src.BeginDate;
            EndDate = src.EndDate;
            BarVolume = src.BarVolume;
            StatuInfo = src.StatuInfo;
        }


        /// <summary>
        /// Unlike the copy constructor, this keeps the object's own Expand, ImageDelete and
        /// QuoteSeq and replaces only the data settings.
        /// </summary>
        public void CopyData(StockSelectGroupQuote src)
        {
            QuotesType = src.QuotesType;
            DataRangeSetting = new DataRangeSetting(src.DataRangeSetting);
            KChartGoodsDataSetting = new KChartGoodsDataSetting(src.KChartGoodsDataSetting);
            GoodsTradeSetting = new GoodsTradeSetting(src.GoodsTradeSetting);
            UseCategoryTradeSetting = src.UseCategoryTradeSetting;
            UnitTradeSetting = new CTradeUnitTradeSetting(src.UnitTradeSetting);
            BeginDate = src.BeginDate;
            EndDate = src.EndDate;
            BarVolume = src.BarVolume;
            StatuInfo = src.StatuInfo;
            // DataRangeSetting is a plain property that raises nothing when it is replaced, so the
            // change to Term must be raised by hand here.
            RaiseTermStr();
        }


        [XmlAttribute]
        public bool Expand
        {
            get { return GetProperty(() => Expand); }
            set { SetProperty(() => Expand, value); }
        }


        [XmlIgnore]
        public Byte[] ImageDelete { get; set; }



        [XmlAttribute]
        public int QuoteSeq
        {
            get { return GetProperty(() => QuoteSeq); }
            set { SetProperty(() => QuoteSeq, value); }
        }

        public QuotesType QuotesType
        {
            get { return GetProperty(() => QuotesType); }
            // Name is computed from QuotesType, so its change is announced too. A null QuotesType
            // gives a null Name.
            set { SetProperty(() => QuotesType, value); RaisePropertyChanged(nameof(Name)); }
        }


        [XmlIgnore]
        public string Name { get { return QuotesType?.TitleWithParent; } }


        [XmlElement]
        public DataRangeSetting DataRangeSetting { get; set; }

        /// <summary>
        /// Reads through DataRangeSetting.DataRange, so both must be non-null. Both constructors
        /// set them.
        /// </summary>
        [XmlIgnore]
        public string Term { get { return DataRangeSetting.DataRange.TermDesc; } }

        public void RaiseTermStr()
        {
            RaisePropertyChanged(nameof(Term));
        }

        [XmlElement]
        public KChartGoodsDataSetting KChartGoodsDataSetting { get; set; }


        [XmlElement]
        public GoodsTradeSetting GoodsTradeSetting { get; set; }


        [XmlAttribute]
        public bool UseCategoryTradeSetting { get; set; }


        [XmlElement]
        public CTradeUnitTradeSetting UnitTradeSetting { get; set; }


        [XmlIgnore] 
        public string RunStatu { get { return GetProperty(() => RunStatu); } set { SetProperty(() => RunStatu, value); } }


        [XmlIgnore]
        public StockSelectGroupQuoteStatuInfo StatuInfo { get; set; }


        /// <summary>
        /// Copies StatuInfo.Statu into RunStatu only when string.Compare finds them different. A
        /// null StatuInfo yields null, which sets RunStatu to null unless it is already null.
        /// </summary>
        public void CheckStatuInfo()
        {
            if (string.Compare(RunStatu, StatuInfo?.Statu) != 0)
            {
                RunStatu = StatuInfo?.Statu;
            }
        }


        [XmlAttribute]
        public string BeginDate { get { return GetProperty(() => BeginDate); } set { SetProperty(() => BeginDate, value); } }


        [XmlAttribute]
        public string EndDate { get { return GetProperty(() => EndDate); } set { SetProperty(() => EndDate, value); } }


        [XmlAttribute]
        public int BarVolume { get { return GetProperty(() => BarVolume); } set { SetProperty(() => BarVolume, value); } }

        [XmlIgnore]
        public string RunDir { get; set; }
    }
}
