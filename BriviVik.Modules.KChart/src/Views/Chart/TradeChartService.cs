/*
 * Connects a chart to a trade solution service in which the chart holds one layer. The service is
 * resolved lazily from the composition container on first use of TradeSolutionService, and the
 * export is kept so Dispose can release it. The first SwitchInstrument allocates a layer and
 * inserts a master instrument. Later calls switch the instrument on that same layer until
 * DeleteInstrument or Dispose sets the layer index back to -1. InsertStrategyes turns enabled
 * tactics into indicator descriptions and hands them to the caller.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using BriviVik.Common;
using BriviVik.Modules.KChart.Models;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.KChart.Views.Chart
{
    internal class TradeChartService : IDisposable
    {
        private ITradeSolutionService _tradeSolutionService;

        public ITradeSolutionService TradeSolutionService
        {
            get
            {
                if (_tradeSolutionService == null)
                {
                    _container = ServiceLocator.Current.GetInstance<CompositionContainer>();
                    _tradeSolutionSrvExport = _container.GetExport<ITradeSolutionService>();
                    _tradeSolutionService = _tradeSolutionSrvExport.Value;
                }
                return _tradeSolutionService;
            }
        }
        /// <summary>
        /// False until a service has been resolved and a layer allocated. DeleteInstrument does
        /// nothing while this is false.
        /// </summary>
        public bool IsReady => _tradeSolutionService != null && _layerIndex >= 0;

        private Lazy<ITradeSolutionService> _tradeSolutionSrvExport;
        private CompositionContainer _container;
        /// <summary>
        /// -1 means no layer is held, and SwitchInstrument treats any negative value as a signal to
        /// allocate a new one.
        /// </summary>
        private int _layerIndex = -1;
        private GoodsDelegateSetting _delegateSetting = new GoodsDelegateSetting();
        public Action AfterSuceessfulAction;
        public Action AfterFailureAction;
        public TradeChartService()
        {
        }
        public void DeleteInstrument(torsafen.NativeCodeID codeID)
        {
            if (!IsReady)
                return;

            // The layer index is cleared only inside the first callback passed to the service, so
            // IsReady stays true until that callback runs.
            _tradeSolutionService.DeleteInstrument(_layerIndex, () =>
            {
                _layerIndex = -1;
            }, () =>
            {
            });
        }
        public void SwitchInstrument(torsafen.NativeCodeID codeID, DataRangeSetting dataRange, EFormerRights eFormerRights)
        {
            var goodsDataSetting = new KChartGoodsDataSetting()
            {
                eFormerRights = eFormerRights
            };
            var goodsTradeSetting = new GoodsTradeSetting(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting);
            // A negative index means no layer yet, so a new index is obtained and the instrument
            // is inserted as that layer's master. Otherwise the held layer is reused, and the
            // success and failure actions are passed on. Both paths go through the property, which
            // resolves the service if needed.
            if (_layerIndex < 0)
            {
                _layerIndex = TradeSolutionService.GetNewLayerIndex();
                TradeSolutionService.InsertMasterInstrument(dataRange, goodsDataSetting, goodsTradeSetting, _layerIndex);
            }
            else
                TradeSolutionService.SwitchInstrument(_layerIndex, dataRange, goodsDataSetting, goodsTradeSetting, _delegateSetting, AfterSuceessfulAction, AfterFailureAction);
        }

        public void InsertStrategyes(List<CTacticSetting> lsNewTactics, Action<CIndicatorInfo> addOrUpdateIndicatorInfo)
        {
            if (!KChartGraphUserControlModel.CheckShowPromotion(lsNewTactics))
                return;

            // Uses the field directly, so the service must already have been resolved, for example
            // by SwitchInstrument.
            _tradeSolutionService.InsertStrategyes(lsNewTactics, () =>
            {
                foreach (var tactic in lsNewTactics)
                {
                    // Only enabled tactics produce an indicator. Each one copies the master's
                    // display and code settings plus the tactic's lines, symbols, deal and named
                    // parameters, and is then handed to the callback, which may be null.
                    if (tactic.Enabled)
                    {
                        var indicatorInfo = new CIndicatorInfo
                        {
                            ShowMode = tactic.Master.ShowMode,
                            ScaleMode = tactic.Master.ScaleMode,
                            HasSignal = tactic.Master.IsHasTradeFunc,
                            IsSightLess = tactic.Master.IsSightLess,
                            IsCodeCanEdit = tactic.Master.IsCodeCanEdit,
                            Code = tactic.Master.Code,
                            Name = tactic.Master.Name,
                            Lines = tactic.Lines,
                            Symbles = tactic.Symbles.ToList(),
                            Deal = tactic.Deal
                        };
                        foreach (var parameter in tactic.Parameters)
                            indicatorInfo.ParamString.Add(parameter.Name, parameter.Value);

                        addOrUpdateIndicatorInfo?.Invoke(indicatorInfo);
                    }
                }
            }, null);
        }

        public void Dispose()
        {
            _layerIndex = -1;
            // Clearing the references makes the property resolve a fresh export on its next
            // access.
            if (_tradeSolutionService != null)
            {
                _tradeSolutionService.RemoveAllIntrument();
                _container.ReleaseExport<ITradeSolutionService>(_tradeSolutionSrvExport);
                _tradeSolutionSrvExport = null;
                _container = null;
                _tradeSolutionService = null;
            }
        }
    }
}
