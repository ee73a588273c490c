/*
 * Edits the data range, chart data and trade settings of a stock-selection group entry, then
 * writes them back. Reset must be called first, either with a group setting or with a list of
 * quotes, because Apply2Model works on whichever one it stored. When FirstRowVisible is true,
 * Apply2Model turns the chosen quote types into quotes: the group setting takes the first type if
 * it has none, and every other type becomes a new quote added to its Quotes. Every target quote
 * then gets its own copy of the edited settings.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views
{
  [Export(typeof(StockSelectSettingViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class StockSelectSettingViewModel : DocumentModuleViewModel
  {
    /// <summary>
    /// Set by Reset(model, isAppend). It is the target in first-row mode and the base for numbering
    /// new quotes.
    /// </summary>
    private StockSelectGroupSetting m_model;
    /// <summary>
    /// Set by Reset(list) and updated in place when FirstRowVisible is false.
    /// </summary>
    private List<StockSelectGroupQuote> m_quotes;
    public DataRangeSettingViewModel DataRangeSettingViewModel { get; set; }

    public DataRangeSetting DataRangeSetting { get; set; }

    public KChartGoodsDataSetting KChartGoodsDataSetting { get; set; }

    public GoodsTradeSetting GoodsTradeSetting { get; set; }
    public CTradeUnitTradeSetting UnitTradeSetting { get; set; }
    public bool IsBatchLayer { get; set; }
    public IList<KeyValuePair<System.Enum, string>> ServiceCharges => NormalCommon.ToList(typeof(ETradeServiceCharge));
    public IList<KeyValuePair<System.Enum, string>> ServiceDirections => NormalCommon.ToList(typeof(ETradeServiceDirection));
    public IList<KeyValuePair<System.Enum, string>> SlipPointTypes => NormalCommon.ToList(typeof(ETradeSlipPoint));
    public List<QuotesType> QuoteTypes { get; private set; } = new List<QuotesType>();

    /// <summary>
    /// Rebuilt by each first-row Apply2Model call. It holds the group setting if that took the
    /// first type, plus the new quotes.
    /// </summary>
    public List<StockSelectGroupQuote> ResultQuotes = new List<StockSelectGroupQuote>();
    [ImportingConstructor]
    public StockSelectSettingViewModel(DataRangeSettingViewModel dataRangeSettingViewModel)
    {
      this.DataRangeSettingViewModel = dataRangeSettingViewModel;
      // Starting with an empty list makes QuoteTypeDesc show its placeholder text.
      this.SetQuoteTypes(null);
    }
    public bool EnableGoodsTradeSetting
    {
      get => GetProperty(() => EnableGoodsTradeSetting);
      set => SetProperty(() => EnableGoodsTradeSetting, value);
    }

    public bool UseCategoryTradeSetting
    {
      // Only EnableGoodsTradeSetting is stored, so these two flags can never disagree.
      get => !EnableGoodsTradeSetting;
      set => EnableGoodsTradeSetting = !value;
    }
    public bool EnableGroup { get; set; }

    public bool FirstRowVisible { get; set; }

    public string GroupName
    {
      get => GetProperty(() => GroupName);
      set => SetProperty(() => GroupName, value);
    }

    public string QuoteTypeDesc
    {
      get => GetProperty(() => QuoteTypeDesc);
      set => SetProperty(() => QuoteTypeDesc, value);
    }
    /// <summary>
    /// Replaces the selection and builds its label from TitleWithParent, so two types titled A and
    /// B give "[A,B]".
    /// </summary>
    public void SetQuoteTypes(List<QuotesType> quotes)
    {
      this.QuoteTypes.Clear();
      if (quotes == null || quotes.Count == 0)
      {
        this.QuoteTypeDesc = "双击修改";
      }
      else
      {
        this.QuoteTypes.AddRange(quotes);
        string titles = string.Join(",", quotes.Select(c => c.TitleWithParent));
        this.QuoteTypeDesc = "[" + titles + "]";
      }
    }
    public void Reset(StockSelectGroupSetting model, bool isAppend)
    {
      this.FirstRowVisible = true;
      // When appending, the group name is not written back by Apply2Model.
      this.EnableGroup = !isAppend;
      this.m_model = model;
      this.GroupName = model.GroupName;

      initSettings(model);
    }
    public void Reset(List<StockSelectGroupQuote> quotes)
    {
      this.m_quotes = quotes;
      // Sorts the caller's list in place, so the quote with the lowest QuoteSeq seeds the editor.
      // An empty list throws at First().
      quotes.Sort((a, b) => a.QuoteSeq.CompareTo(b.QuoteSeq));
      initSettings(quotes.First());
    }
    /// <summary>
    /// Copies the trade settings so that edits do not reach the quote before Apply2Model.
    /// </summary>
    private void initSettings(StockSelectGroupQuote quote)
    {
      this.UseCategoryTradeSetting = quote.UseCategoryTradeSetting;
      this.DataRangeSettingViewModel.Init(quote.DataRangeSetting, quote.KChartGoodsDataSetting);
      this.GoodsTradeSetting = new GoodsTradeSetting(quote.GoodsTradeSetting);
      this.UnitTradeSetting = new CTradeUnitTradeSetting(quote.UnitTradeSetting);
    }
    public void Apply2Model()
    {
      var quotes = this.m_quotes;
      if (this.FirstRowVisible)
      {
        this.ResultQuotes.Clear();
        // Works on a copy so that RemoveAt leaves QuoteTypes intact.
        var list = this.QuoteTypes.ToList();
        if (this.EnableGroup)
        {
          this.m_model.GroupName = this.GroupName;
        }

        if (list.Count > 0)
        {
          // The group setting takes the first type only when it has none. Otherwise every selected
          // type becomes a new quote.
          if (this.m_model.QuotesType == null)
          {
            this.m_model.QuotesType = list[0];
            list.RemoveAt(0);
            this.ResultQuotes.Add(this.m_model);
          }

          foreach (var q in list)
          {
            // QuoteSeq is read before each Add. With one existing quote, the new quotes get 3,
            // then 4.
            StockSelectGroupQuote sq = new StockSelectGroupQuote
            {
              QuotesType = q,
              ImageDelete = m_model.ImageDelete,
              QuoteSeq = m_model.Quotes.Count + 2
            };
            this.m_model.Quotes.Add(sq);
            this.ResultQuotes.Add(sq);
          }

          // If the group setting already had a type, the settings below go only to the new quotes.
          quotes = this.ResultQuotes;
        }
        else
        {
          // With no types selected, only the group setting is updated.
          quotes = new List<StockSelectGroupQuote>
          {
            m_model
          };
        }
      }
      // Called before RangeType and the sample values are read in the loop.
      this.DataRangeSettingViewModel.DataRangeSetting.SampleSettingToDataRange(true);

      foreach (var q in quotes)
      {
        q.UseCategoryTradeSetting = UseCategoryTradeSetting;
        // A sample-size range stores a bar count and clears the dates. Other ranges store
        // formatted dates and a zero bar count.
        if (this.DataRangeSettingViewModel.DataRangeSetting.RangeType == torsafen.NativeDataRangeType.SAMPLESIZE)
        {
          q.BeginDate = string.Empty;
          q.EndDate = string.Empty;
          q.BarVolume = (int) this.DataRangeSettingViewModel.DataRangeSetting.SampleValue;
        }
        else
        {
          q.BeginDate = CyvaNix.Common.NormalCommon.DateTimeToDateFormatString(this.DataRangeSettingViewModel.DataRangeSetting.SampleStartDate, true);
          q.EndDate = CyvaNix.Common.NormalCommon.DateTimeToDateFormatString(this.DataRangeSettingViewModel.DataRangeSetting.SampleEndDate, true);
          q.BarVolume = 0;
        }
        // Each quote gets fresh copies, so quotes share no settings objects with each other or
        // with this view model.
        q.DataRangeSetting = new DataRangeSetting(this.DataRangeSettingViewModel.DataRangeSetting);
        q.KChartGoodsDataSetting = new KChartGoodsDataSetting(this.DataRangeSettingViewModel.KChartGoodsDataSetting);
        q.GoodsTradeSetting = new GoodsTradeSetting(this.GoodsTradeSetting);
        q.UnitTradeSetting = new CTradeUnitTradeSetting(this.UnitTradeSetting);
        // Called last, after every field it may depend on has been set.
        q.RaiseTermStr();
      }
    }
  }
}
