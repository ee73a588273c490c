/*
 * Edits the trade settings of a StockSelectModel. Reset copies the model's category flag and
 * settings into this view model, and Apply2Model writes fresh copies back, so edits stay apart
 * from the model until they are applied. Reset must run before Apply2Model, which uses the stored
 * model.
 */
using System.Collections.Generic;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views
{
  public class StockSelectTradeSettingViewModel : DocumentModuleViewModel
  {
    private StockSelectModel m_dataModel;
    public GoodsTradeSetting GoodsTradeSetting { get; set; }

    public CTradeUnitTradeSetting UnitTradeSetting { get; set; }

    public IList<KeyValuePair<System.Enum, string>> SecurityCharges => NormalCommon.ToList(typeof(ETradeSimulatorMarginFlag));

    public IList<KeyValuePair<System.Enum, string>> ServiceCharges => NormalCommon.ToList(typeof(ETradeSimulatorCommissionFlag));
    public IList<KeyValuePair<System.Enum, string>> ServiceDirections => NormalCommon.ToList(typeof(ETradeServiceDirection));
    public IList<KeyValuePair<System.Enum, string>> SlipPointTypes => NormalCommon.ToList(typeof(ETradeSlipPoint));

    public StockSelectTradeSettingViewModel()
    {
    }

    public bool EnableGoodsTradeSetting
    {
      get => GetProperty(() => EnableGoodsTradeSetting);
      set => SetProperty(() => EnableGoodsTradeSetting, value);
    }

    /// <summary>
    /// This is the inverse of EnableGoodsTradeSetting, so the two flags always disagree.
    /// </summary>
    public bool UseCategoryTradeSetting
    {
      get => !EnableGoodsTradeSetting;
      set => EnableGoodsTradeSetting = !value;
    }
    public void Reset(StockSelectModel dataModel)
    {
      m_dataModel = dataModel;
      UseCategoryTradeSetting = dataModel.UseCategoryTradeSetting;
      // These are copies, so the model stays untouched until Apply2Model runs.
      GoodsTradeSetting = new GoodsTradeSetting(dataModel.GoodsTradeSetting);
      UnitTradeSetting = new CTradeUnitTradeSetting(dataModel.UnitTradeSetting);
    }
    /// <summary>
    /// Replaces the model's objects with new copies, so later edits here do not leak into the
    /// model.
    /// </summary>
    public void Apply2Model()
    {
      m_dataModel.UseCategoryTradeSetting = UseCategoryTradeSetting;
      m_dataModel.GoodsTradeSetting = new GoodsTradeSetting(GoodsTradeSetting);
      m_dataModel.UnitTradeSetting = new CTradeUnitTradeSetting(UnitTradeSetting);
    }
  }
}
