/*
 * Wraps single operations on a native trade solution object as command objects that implement
 * ITradeSolutionAction. Each action stores its constructor arguments and makes its native call or
 * calls only when Do runs. Most actions convert their settings models into native structures
 * inside Do; ChangeFormerRightsAction converts in its constructor instead. Actions that take
 * success and failure callbacks invoke at most one of them, chosen by a boolean result or by
 * comparing a NativeError code to EN_OK. BatchInsertInstrumentAction reuses the static converters
 * on SetLayerMappingAction, SetDelegateAction and SetAlgoSettingAction, so one insert call carries
 * mapping, price-offset and algo settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviVik.Modules.KChart.Services
{
    #region InsertInstrumentAction

    /// <summary>
    /// 添加图层
    /// </summary>
    public class InsertInstrumentAction : ITradeSolutionAction
    {
        /// <summary>
        /// Either callback may be null; Do checks each one before invoking it. The goods model is
        /// only read when Do runs, not here.
        /// </summary>
        public InsertInstrumentAction(torsafen.CNativeTradeSolution nativeTradeSolution,  ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel tradeGoodsModel, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.GoodsModel = tradeGoodsModel;
            this.ActionAfterSuceessful = actionAfterSuceessful;
            this.ActionAfterFailure = actionAfterFailure;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel GoodsModel { get; private set; }
        private Action ActionAfterSuceessful { get; set; }
        private Action ActionAfterFailure { get; set; }

        /// <summary>
        /// Converts the model's data range and trade setting and inserts one layer. The result is
        /// reduced to a single choice: the success callback or the failure callback.
        /// </summary>
        public void Do()
        {
            // The data range is converted together with the model's KChartGoodsDataSetting, using
            // the same false/true flags as every other data-range conversion in this file.
            // LayerIndex goes in as the third argument. Only err_info.no is inspected afterwards.
            torsafen.NativeError err_info = NativeTradeSolution.InsertInstrument(GoodsModel.GoodsSetting.DataRangeSetting.DataRange.
                                    ConverToNative(GoodsModel.GoodsSetting.KChartGoodsDataSetting, false, true),
                                    GoodsModel.GoodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting(), GoodsModel.LayerIndex);
            // Success means exactly EN_OK. Any other error code leads to the failure callback. If
            // a conversion above throws, neither callback runs.
            if (err_info.no == torsafen.NativeErrCode.EN_OK)
            {
                if (null != ActionAfterSuceessful) { ActionAfterSuceessful(); };
            }
            else
            {
                if (null != ActionAfterFailure) { ActionAfterFailure(); };
            }
        }
    }

    /// <summary>
    /// 插入组合
    /// </summary>
    public class BatchInsertInstrumentAction : ITradeSolutionAction
    {
        /// <summary>
        /// Takes no callbacks, so a batch insert reports failure only through the log in Do.
        /// </summary>
        public BatchInsertInstrumentAction(torsafen.CNativeTradeSolution nativeTradeSolution, List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> listTradeGoodsModel)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.ListTradeGoodsModel = listTradeGoodsModel;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> ListTradeGoodsModel { get; private set; }
        private Action ActionAfterSuceessful { get; set; }
        private Action ActionAfterFailure { get; set; }
        /// <summary>
        /// Builds parallel per-model lists and sends the whole batch in one native call, together
        /// with mapping, price-offset and algo settings taken from the same models.
        /// </summary>
        public void Do()
        {
            // The three lists are filled in the same loop, so index i in each refers to
            // ListTradeGoodsModel[i]. For example, two models with LayerIndex 0 and 1 give
            // listLayerIndex [0, 1] and listDataRange [r0, r1], in that order.
            int count = ListTradeGoodsModel.Count;
            var listDataRange = new List<torsafen.NativeDataRange>(count);
            var listInstrumentTradeSetting = new List<torsafen.NativeInstrumentTradeSetting>(count);
            var listLayerIndex = new List<int>(count);

            foreach (var item in ListTradeGoodsModel)
            {
                listDataRange.Add(item.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(item.GoodsSetting.KChartGoodsDataSetting, false, true));
                listInstrumentTradeSetting.Add(item.GoodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting());
                listLayerIndex.Add(item.LayerIndex);
            }

            // The three converters key their entries by each model's ID, while listLayerIndex
            // holds LayerIndex. Mapping and price offsets are passed as arrays and the algo
            // settings as the list the converter returns. An empty model list still makes the
            // native call, with empty collections.
            torsafen.NativeError err_info = NativeTradeSolution.InsertInstrument(listDataRange, listInstrumentTradeSetting, listLayerIndex,
                                                                                   SetLayerMappingAction.ConvertLayerMappingInfos(ListTradeGoodsModel).ToArray(),
                                                                                   SetDelegateAction.ConvertAutoTradeDelegateSettingInfos(ListTradeGoodsModel).ToArray(),
                                                                                   SetAlgoSettingAction.ConvertAutoTradeAlgoSettingInfos(ListTradeGoodsModel));

            // A non-OK result is only logged at info level. Do returns normally either way, and
            // nothing records the outcome on this object.
            if (err_info.no != torsafen.NativeErrCode.EN_OK)
            {
                CyvaNix.Log.Logger.Info("BatchInsertInstrumentAction Failure, Please Close KChart!");
            }
        }
    }
    #endregion InsertInstrumentAction

    #region ChangeInstrumentAction

    /// <summary>
    /// 改变商品
    /// </summary>
    public class ChangeInstrumentAction : ITradeSolutionAction
    {
        /// <summary>
        /// layerId selects an existing layer. The data range setting and the goods data setting are
        /// kept separate here and combined only in Do.
        /// </summary>
        public ChangeInstrumentAction(torsafen.CNativeTradeSolution nativeTradeSolution, int layerId, ZenleTec.Modules.Entities.TradeUnit.DataRangeSetting dataRangeSetting,
                                      ZenleTec.Services.Model.GoodsProperty.KChartGoodsDataSetting datasetting, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.LayerId = layerId;
            this.DataRange = dataRangeSetting;
            this.DataSetting = datasetting;
            this.ActionAfterSuceessful = actionAfterSuceessful;
            this.ActionAfterFailure = actionAfterFailure;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public int LayerId { get; private set; }
        public ZenleTec.Modules.Entities.TradeUnit.DataRangeSetting DataRange { get; private set; }
        public ZenleTec.Services.Model.GoodsProperty.KChartGoodsDataSetting DataSetting { get; private set; }
        private Action ActionAfterSuceessful { get; set; }
        private Action ActionAfterFailure { get; set; }
        /// <summary>
        /// Applies a new data range to one layer in place, unlike SwitchInstrumentAction, which
        /// replaces the layer with new trade and delegate settings.
        /// </summary>
        public void Do()
        {
            // Only the converted data range is sent. The boolean returned by SetDataRange decides
            // which callback runs.
            bool result = NativeTradeSolution.SetDataRange(LayerId, DataRange.DataRange.ConverToNative(DataSetting, false, true));
            if (result)
            {
                if (null != ActionAfterSuceessful) { ActionAfterSuceessful(); };
            }
            else
            {
                if (null != ActionAfterFailure) { ActionAfterFailure(); };
            }
        }
    }
    /// <summary>
    /// 刷新数
    /// </summary>
    public class RefreshChartAction : ITradeSolutionAction
    {
        /// <summary>
        /// refreshRange is already a native value, so no conversion is needed before the call.
        /// </summary>
        public RefreshChartAction(torsafen.CNativeTradeSolution nativeTradeSolution, int layerId, torsafen.NativeRefreshRange refreshRange)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.LayerId = layerId;
            this.RefreshRange = refreshRange;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public int LayerId { get; private set; }
        public torsafen.NativeRefreshRange RefreshRange { get; private set; }

        /// <summary>
        /// Requests a data refresh for one layer. No result is inspected and no callbacks exist.
        /// </summary>
        public void Do()
        {
            NativeTradeSolution.ReFreshData(this.LayerId, this.RefreshRange);            
        }
    }

    /// <summary>
    /// 使策略重统计
    /// </summary>
    public class ReRunStrategyAction : ITradeSolutionAction
    {
        public ReRunStrategyAction(torsafen.CNativeTradeSolution nativeTradeSolution)
        {
            this.NativeTradeSolution = nativeTradeSolution;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }

        /// <summary>
        /// ReRun takes no layer or strategy argument; it is issued once for the whole native
        /// solution.
        /// </summary>
        public void Do()
        {
            NativeTradeSolution.ReRun();
        }
    }
    #endregion ChangeInstrumentAction

    #region DeleteInstrumentAction

    /// <summary>
    /// 删除图层
    /// </summary>
    public class DeleteInstrumentAction : ITradeSolutionAction
    {
        /// <summary>
        /// layerId is the only input; the DataRange property below is not set by this constructor.
        /// </summary>
        public DeleteInstrumentAction(torsafen.CNativeTradeSolution nativeTradeSolution, int layerId, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.LayerId = layerId;
            this.ActionAfterSuceessful = actionAfterSuceessful;
            this.ActionAfterFailure = actionAfterFailure;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public int LayerId { get; private set; }
        public ZenleTec.Modules.Entities.TradeUnit.DataRangeSetting DataRange { get; private set; }
        private Action ActionAfterSuceessful { get; set; }
        private Action ActionAfterFailure { get; set; }
        public void Do()
        {
            // The single id is wrapped in a one-element list so the same list-based
            // RemoveInstrument used by DeleteInstrumentListAction serves here. The returned
            // boolean selects the callback.
            bool result = NativeTradeSolution.RemoveInstrument(new List<int> { LayerId });
            if (result)
            {
                if (null != ActionAfterSuceessful) { ActionAfterSuceessful(); };
            }
            else
            {
                if (null != ActionAfterFailure) { ActionAfterFailure(); };
            }
        }
    }
    #endregion DeleteInstrumentAction

    #region ChangeInstrumentTradeSettingAction

    /// <summary>
    /// 改变商品交易设置
    /// </summary>
    public class ChangeInstrumentTradeSettingAction : ITradeSolutionAction
    {
        /// <summary>
        /// The trade setting is stored unconverted; ConvertToNativeInstrumentTradeSetting runs in
        /// Do.
        /// </summary>
        public ChangeInstrumentTradeSettingAction(torsafen.CNativeTradeSolution nativeTradeSolution, int layerId, ZenleTec.Modules.Entities.TradeUnit.GoodsTradeSetting goodsTradeSetting, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.LayerId = layerId;
            this.GoodsTrade = goodsTradeSetting;
            this.ActionAfterSuceessful = actionAfterSuceessful;
            this.ActionAfterFailure = actionAfterFailure;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public int LayerId { get; private set; }
        public ZenleTec.Modules.Entities.TradeUnit.GoodsTradeSetting GoodsTrade { get; private set; }
        private Action ActionAfterSuceessful { get; set; }
        private Action ActionAfterFailure { get; set; }
        /// <summary>
        /// Replaces only the trade setting of one layer. The data range and other layer settings
        /// are not sent.
        /// </summary>
        public void Do()
        {
            bool result = NativeTradeSolution.SetInstrumentTradeSetting(LayerId, GoodsTrade.ConvertToNativeInstrumentTradeSetting());
            if (result)
            {
                if (null != ActionAfterSuceessful) { ActionAfterSuceessful(); };
            }
            else
            {
                if (null != ActionAfterFailure) { ActionAfterFailure(); };
            }
        }
    }
    #endregion ChangeInstrumentTradeSettingAction

    #region SwitchInstrumentAction
    /// <summary>
    /// 切换商品（删除图层，插入新图层）
    /// </summary>
    public class SwitchInstrumentAction : ITradeSolutionAction
    {
        /// <summary>
        /// Carries every setting a replacement layer needs: data range, goods data setting, trade
        /// setting and delegate setting, plus the optional callbacks.
        /// </summary>
        public SwitchInstrumentAction(torsafen.CNativeTradeSolution nativeTradeSolution, int layerId, ZenleTec.Modules.Entities.TradeUnit.DataRangeSetting dataRangeSetting, ZenleTec.Services.Model.GoodsProperty.KChartGoodsDataSetting datasetting,
                                      ZenleTec.Modules.Entities.TradeUnit.GoodsTradeSetting goodsTradeSetting,ZenleTec.Modules.Entities.TradeUnit.GoodsDelegateSetting goodsDelegateSetting ,Action actionAfterSuceessful, Action actionAfterFailure)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.LayerId = layerId;
            this.DataRange = dataRangeSetting;
            this.DataSetting = datasetting;
            this.GoodsTrade = goodsTradeSetting;
            this.GoodsDelegate = goodsDelegateSetting;
            this.ActionAfterSuceessful = actionAfterSuceessful;
            this.ActionAfterFailure = actionAfterFailure;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public int LayerId { get; private set; }
        public ZenleTec.Modules.Entities.TradeUnit.DataRangeSetting DataRange { get; private set; }
        public ZenleTec.Services.Model.GoodsProperty.KChartGoodsDataSetting DataSetting { get; private set; }
        public ZenleTec.Modules.Entities.TradeUnit.GoodsTradeSetting GoodsTrade { get; private set; }
        public ZenleTec.Modules.Entities.TradeUnit.GoodsDelegateSetting GoodsDelegate { get; private set; }
        private Action ActionAfterSuceessful { get; set; }
        private Action ActionAfterFailure { get; set; }
        /// <summary>
        /// Replaces the instrument on one layer in a single native call that receives all converted
        /// settings at once.
        /// </summary>
        public void Do()
        {
            // All three conversions run before SwitchInstrument is called. If any of them throws,
            // the native call is not reached and neither callback runs.
            torsafen.NativeError err_info = NativeTradeSolution.SwitchInstrument(LayerId, DataRange.DataRange.ConverToNative(DataSetting,false,true),
                                                                                    GoodsTrade.ConvertToNativeInstrumentTradeSetting(),
                                                                                    GoodsDelegate.ConvertToNative());
            // As with InsertInstrumentAction, only EN_OK counts as success.
            if (err_info.no == torsafen.NativeErrCode.EN_OK)
            {
                if (null != ActionAfterSuceessful) { ActionAfterSuceessful(); };
            }
            else
            {
                if (null != ActionAfterFailure) { ActionAfterFailure(); };
            }
        }
    }
    #endregion SwitchInstrumentAction

    #region ChangeFormerRightsAction

    /// <summary>
    /// 更改复权
    /// </summary>
    public class ChangeFormerRightsAction : ITradeSolutionAction
    {
        /// <summary>
        /// Unlike the other actions, conversion happens here, so the native data ranges reflect the
        /// goods settings as they were at construction, not when Do runs.
        /// </summary>
        public ChangeFormerRightsAction(torsafen.CNativeTradeSolution nativeTradeSolution, List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> listTradeGoods)
        {
            this.NativeTradeSolution = nativeTradeSolution;

            // Both lists are sized to listTradeGoods.Count and filled in one loop, so they always
            // have equal length and matching order.
            this.ListLayerID = new List<int>(listTradeGoods.Count);
            this.ListDataRange = new List<torsafen.NativeDataRange>(listTradeGoods.Count);

            foreach (var goods in listTradeGoods)
            {
                // The layer id is the model's ID, not its LayerIndex. For example, goods with ID 3
                // and 5 give ListLayerID [3, 5] and ListDataRange [d3, d5].
                this.ListLayerID.Add(goods.ID);
                this.ListDataRange.Add(goods.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(goods.GoodsSetting.KChartGoodsDataSetting,false,true));
            }
        }

        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public List<int> ListLayerID { get; private set; }
        public List<torsafen.NativeDataRange> ListDataRange { get; private set; }

        public void Do()
        {
            // Each layer is updated independently. A failed SetDataRange on one layer is logged
            // with its layer id and the native range's flag, and the loop continues with the next
            // pair.
            for (int i = 0; i < ListLayerID.Count; i++)
            {
                bool result = NativeTradeSolution.SetDataRange(ListLayerID[i], ListDataRange[i]);
                if (!result)
                {
                    CyvaNix.Log.Logger.Info(string.Format("ChangeFormerRightsAction Failure, LayerID:{0}, Flag:{1}",ListLayerID[i],ListDataRange[i].flag));
                }
            }
        }
    }
    #endregion ChangeFormerRightsAction

    #region ClearInstrumentListAction

    /// <summary>
    /// 清空所有图层
    /// </summary>
    public class ClearInstrumentListAction : ITradeSolutionAction
    {
        /// <summary>
        /// Takes no layer ids; Do removes all instruments in one call.
        /// </summary>
        public ClearInstrumentListAction(torsafen.CNativeTradeSolution nativeTradeSolution, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.ActionAfterSuceessful = actionAfterSuceessful;
            this.ActionAfterFailure = actionAfterFailure;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        private Action ActionAfterSuceessful { get; set; }
        private Action ActionAfterFailure { get; set; }
        public void Do()
        {
            // RemoveAllInstrument needs no list, so the outcome is a single boolean for the whole
            // clear.
            bool result = NativeTradeSolution.RemoveAllInstrument();
            if (result)
            {
                if (null != ActionAfterSuceessful) { ActionAfterSuceessful(); };
            }
            else
            {
                if (null != ActionAfterFailure) { ActionAfterFailure(); };
            }
        }
    }

    /// <summary>
    /// 删除多个图层
    /// </summary>
    public class DeleteInstrumentListAction : ITradeSolutionAction
    {
        /// <summary>
        /// The list is stored as given and passed straight to RemoveInstrument in Do, so its
        /// contents at Do time are what gets removed.
        /// </summary>
        public DeleteInstrumentListAction(torsafen.CNativeTradeSolution nativeTradeSolution, List<int> listLayerId, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.LayerIdList = listLayerId;
            this.ActionAfterSuceessful = actionAfterSuceessful;
            this.ActionAfterFailure = actionAfterFailure;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public List<int> LayerIdList { get; private set; }
        private Action ActionAfterSuceessful { get; set; }
        private Action ActionAfterFailure { get; set; }
        public void Do()
        {
            // One native call removes every listed layer, and its single boolean selects the
            // callback.
            bool result = NativeTradeSolution.RemoveInstrument(LayerIdList);
            if (result)
            {
                if (null != ActionAfterSuceessful) { ActionAfterSuceessful(); };
            }
            else
            {
                if (null != ActionAfterFailure) { ActionAfterFailure(); };
            }
        }
    }
    #endregion ClearInstrumentListAction

    #region InsertStrategyListAction

    /// <summary>
    /// 添加策略
    /// </summary>
    public class InsertStrategyListAction : ITradeSolutionAction
    {
        /// <summary>
        /// Each CTacticSetting becomes one native strategy info in Do; nothing is converted here.
        /// </summary>
        public InsertStrategyListAction(torsafen.CNativeTradeSolution nativeTradeSolution, List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> tacticSettingList, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.TacticSettingList = tacticSettingList;
            this.ActionAfterSuceessful = actionAfterSuceessful;
            this.ActionAfterFailure = actionAfterFailure;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> TacticSettingList { get; private set; }
        private Action ActionAfterSuceessful { get; set; }
        private Action ActionAfterFailure { get; set; }
        public void Do()
        {
            // Builds one NativeStrategyInfo per tactic, in list order, before any insert is
            // attempted.
            List<torsafen.NativeStrategyInfo> listNativeStrategyInfo = new List<torsafen.NativeStrategyInfo>();
            foreach (var tacticSetting in TacticSettingList)
            {
                List<torsafen.NativeStrategyParam> listParams = new List<torsafen.NativeStrategyParam>();

                // Parameters are converted one by one with ConvertToDPR, keeping their original
                // order in listParams.
                foreach (var item in tacticSetting.Parameters)
                {
                    listParams.Add(item.ConvertToDPR());
                }

                // name comes from Master.Code and nMaxBarBack from Master.MaxBarBack. dllPath is
                // resolved through ServiceLocator.Current for each tactic, so an
                // ITacticManagerService must be registered before Do runs; otherwise GetInstance
                // throws before any insert happens.
                listNativeStrategyInfo.Add(new torsafen.NativeStrategyInfo()
                {
                    bShouldRunning = tacticSetting.Enabled,
                    name = tacticSetting.Master.Code,
                    author = tacticSetting.Master.Author,
                    dllPath = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>().GetFormulaDllPath(tacticSetting.Master),
                    @params = listParams,
                    nMaxBarBack = tacticSetting.Master.MaxBarBack
                });
            }
            // Every tactic is inserted; the result is true only when all inserts succeed. The
            // success or failure callback runs once, not once per tactic.
            bool isSuccess = listNativeStrategyInfo.Aggregate(true, (ok, info) => NativeTradeSolution.InsertStrategy(info) && ok);
            // With an empty TacticSettingList, Aggregate returns its seed true, so the success
            // callback runs even though nothing was inserted.
            if (isSuccess)
            {
                if (null != ActionAfterSuceessful) { ActionAfterSuceessful(); };
            }
            else
            {
                if (null != ActionAfterFailure) { ActionAfterFailure(); };
            }
        }
    }

    /// <summary>
    /// 删除策略
    /// </summary>
    public class DeleteStrategyListAction : ITradeSolutionAction
    {
        /// <summary>
        /// The name is passed directly to RemoveStrategy. InsertStrategyListAction fills the native
        /// name field from Master.Code.
        /// </summary>
        public DeleteStrategyListAction(torsafen.CNativeTradeSolution nativeTradeSolution, string name, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.Name = name;
            this.ActionAfterSuceessful = actionAfterSuceessful;
            this.ActionAfterFailure = actionAfterFailure;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public string Name { get; private set; }
        private Action ActionAfterSuceessful { get; set; }
        private Action ActionAfterFailure { get; set; }
        /// <summary>
        /// Removes one strategy by name; the boolean result selects the callback.
        /// </summary>
        public void Do()
        {
            bool isSuccess = NativeTradeSolution.RemoveStrategy(Name);
            if (isSuccess)
            {
                if (null != ActionAfterSuceessful) { ActionAfterSuceessful(); };
            }
            else
            {
                if (null != ActionAfterFailure) { ActionAfterFailure(); };
            }
        }
    }
    #endregion InsertStrategyListAction

    #region ClearStrategyListAction

    /// <summary>
    /// 清空策略
    /// </summary>
    public class ClearStrategyListAction : ITradeSolutionAction
    {
        /// <summary>
        /// Takes no names; Do deletes every strategy in one call.
        /// </summary>
        public ClearStrategyListAction(torsafen.CNativeTradeSolution nativeTradeSolution, Action actionAfterSuceessful, Action actionAfterFailure)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.ActionAfterSuceessful = actionAfterSuceessful;
            this.ActionAfterFailure = actionAfterFailure;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        private Action ActionAfterSuceessful { get; set; }
        private Action ActionAfterFailure { get; set; }
        public void Do()
        {
            // DeleteAllStrategy returns one boolean for the whole clear, which selects the
            // callback.
            bool isSuccess = NativeTradeSolution.DeleteAllStrategy();
            if (isSuccess)
            {
                if (null != ActionAfterSuceessful) { ActionAfterSuceessful(); };
            }
            else
            {
                if (null != ActionAfterFailure) { ActionAfterFailure(); };
            }
        }
    }
    #endregion ClearStrategyListAction

    #region PauseStrategyAction

    /// <summary>
    /// 暂停策略
    /// </summary>
    public class PauseStrategyAction : ITradeSolutionAction
    {
        public PauseStrategyAction(torsafen.CNativeTradeSolution nativeTradeSolution)
        {
            this.NativeTradeSolution = nativeTradeSolution;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        /// <summary>
        /// Pauses strategies of the whole solution; no result is checked and no callbacks exist.
        /// </summary>
        public void Do()
        {
            NativeTradeSolution.PauseStrategy();
        }
    }
    #endregion PauseStrategyAction

    #region StartStrategyAction

    /// <summary>
    /// 启动策略
    /// </summary>
    public class StartStrategyAction : ITradeSolutionAction
    {
        public StartStrategyAction(torsafen.CNativeTradeSolution nativeTradeSolution)
        {
            this.NativeTradeSolution = nativeTradeSolution;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        /// <summary>
        /// Starts strategies of the whole solution; like PauseStrategyAction, it checks no result.
        /// </summary>
        public void Do()
        {
            NativeTradeSolution.StartStrategy();
        }
    }
    #endregion StartStrategyAction

    #region SetChartTradeSettingAction

    /// <summary>
    /// 设置解决方案的交易设置
    /// </summary>
    public class SetChartTradeSettingAction : ITradeSolutionAction
    {
        public SetChartTradeSettingAction(torsafen.CNativeTradeSolution nativeTradeSolution,ZenleTec.Modules.Entities.TradeUnit.CTacticTradeSetting tacticTradeSetting)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.TacticTradeSetting = tacticTradeSetting;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public ZenleTec.Modules.Entities.TradeUnit.CTacticTradeSetting TacticTradeSetting { get; private set; }
        /// <summary>
        /// Pushes the solution-wide strategy trade setting to the native object.
        /// </summary>
        public void Do()
        {
            // Runs before the conversion, so any change it makes to TacticTradeSetting is included
            // in the value ConvertToNativeStrategyTradeSetting produces.
            TacticTradeSetting.CheckSetFirstStartTime();
            // The cast gives the null argument the type EnableBatchSettingModel, which picks the
            // overload that takes that parameter type.
            NativeTradeSolution.SetTradeSetting(TacticTradeSetting.ConvertToNativeStrategyTradeSetting((ZenleTec.Modules.Entities.TradeUnit.EnableBatchSettingModel)null));
        }
    }
    #endregion SetChartTradeSettingAction

    #region SetAlgoSettingAction

    /// <summary>
    /// 设置解决方案算法
    /// </summary>
    public class SetAlgoSettingAction : ITradeSolutionAction
    {
        public SetAlgoSettingAction(torsafen.CNativeTradeSolution nativeTradeSolution, List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> lsGoodsModels)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.GoodsModels = lsGoodsModels;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> GoodsModels { get; private set; }
        /// <summary>
        /// Sends the algo settings for every stored goods model in one call, using the same
        /// converter as the batch insert.
        /// </summary>
        public void Do()
        {
            NativeTradeSolution.SetAlgoSetting(ConvertAutoTradeAlgoSettingInfos(GoodsModels));
        }
        /// <summary>
        /// Produces one native entry per goods model, in list order, keyed by the model's ID
        /// through codeSeq. An empty model list yields an empty list.
        /// </summary>
        public static List<torsafen.NativeAutoTradeAlgoSettingInfo> ConvertAutoTradeAlgoSettingInfos(List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> lsGoodsModels)
        {
            var listAutoTradeAlgoSettings = new List<torsafen.NativeAutoTradeAlgoSettingInfo>();
            foreach (var goodsModel in lsGoodsModels)
            {
                var algoSetting = new torsafen.NativeAutoTradeAlgoSettingInfo();
                algoSetting.codeSeq =  goodsModel.ID;
                // startFlag copies EnableAlgo in both branches below, so an entry can be flagged
                // to start while its algo type is NONE.
                algoSetting.startFlag = goodsModel.GoodsSetting.AlgoTradeSetting.EnableAlgo;
                // A model whose algo setting has not been initialised gets ALGO_TYPE_NONE and null
                // parameters, whatever its template holds.
                if( !goodsModel.GoodsSetting.AlgoTradeSetting.HaveInited)
                {
                    algoSetting.algoType = torsafen.NativeAlgoType.ALGO_TYPE_NONE;
                    algoSetting.algoParams = null;
                }
                else
                {
                    // Every initialised model gets the same algo type. Its template is converted
                    // to the API model and serialised to a JSON string with Json.NET for the
                    // native side.
                    algoSetting.algoType = torsafen.NativeAlgoType.ALGO_TYPE_PRIO_TO_BUY_AT_CROSS_PRICE;
                    algoSetting.algoParams = Newtonsoft.Json.JsonConvert.SerializeObject(goodsModel.GoodsSetting.AlgoTradeSetting.Template.ConvertToApi());;
                }

                listAutoTradeAlgoSettings.Add(algoSetting);
            }

            return listAutoTradeAlgoSettings;
        }
    }
    #endregion SetAlgoSettingAction

    #region SetAutoStatuAction

    /// <summary>
    /// 设置解决方案自动运行状态
    /// </summary>
    public class SetAutoStatuAction : ITradeSolutionAction
    {
        public SetAutoStatuAction(torsafen.CNativeTradeSolution nativeTradeSolution, bool bAuto, bool bManual)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.EnableAuto = bAuto;
            this.ByManual = bManual;
        }

        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public bool EnableAuto { get; private set; }
        public bool ByManual { get; private set; }
        /// <summary>
        /// Passes both flags unchanged; how the native side combines auto and manual is decided
        /// there.
        /// </summary>
        public void Do()
        {
            NativeTradeSolution.SetAutoStrategyTradeStatus(EnableAuto, ByManual);
        }
    }
    #endregion SetAutoStatuAction

    #region SetIgnoreSingleAction

    /// <summary>
    /// 设置解决方案的忽略信号设置
    /// </summary>
    public class SetIgnoreSingleAction : ITradeSolutionAction
    {
        public SetIgnoreSingleAction(torsafen.CNativeTradeSolution nativeTradeSolution, ZenleTec.Modules.Entities.TradeUnit.CProgramTradeIgnoreSetting setting)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.IgnoreSetting = setting;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public ZenleTec.Modules.Entities.TradeUnit.CProgramTradeIgnoreSetting IgnoreSetting { get; private set; }
        /// <summary>
        /// The ignore setting is converted on each Do, so the native call receives the setting's
        /// state at that moment.
        /// </summary>
        public void Do()
        {
            NativeTradeSolution.SetIgnoreSingle(IgnoreSetting.ConvertToNative());
        }
    }
    #endregion SetIgnoreSingleAction

    #region SetLayerMappingAction

    /// <summary>
    /// 设置解决方案图层映射
    /// </summary>
    public class SetLayerMappingAction : ITradeSolutionAction
    {
        public SetLayerMappingAction(torsafen.CNativeTradeSolution nativeTradeSolution, List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> lsGoodsModels)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.GoodsModels = lsGoodsModels;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> GoodsModels { get; private set; }
        /// <summary>
        /// The converted mapping list is turned into an array because SetLayerMapping takes an
        /// array.
        /// </summary>
        public void Do()
        {
            NativeTradeSolution.SetLayerMapping(ConvertLayerMappingInfos(GoodsModels).ToArray());
        }

        /// <summary>
        /// Maps each model to its mapping info, keyed by the model's ID and keeping list order.
        /// BatchInsertInstrumentAction uses the same method.
        /// </summary>
        public static List<torsafen.NativeLayerMappingInfo> ConvertLayerMappingInfos(List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> lsGoodsModels)
        {
            return lsGoodsModels.Select(c =>
            {
                return c.GoodsSetting.MappingSetting.ConvertToNativeInfo(c.ID);
            }).ToList();
        }
    }
    #endregion SetLayerMappingAction

    #region SetDelegateAction

    /// <summary>
    /// 设置解决方案委托属性
    /// </summary>
    public class SetDelegateAction : ITradeSolutionAction
    {
        public SetDelegateAction(torsafen.CNativeTradeSolution nativeTradeSolution, List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> lsGoodsModels)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.GoodsModels = lsGoodsModels;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> GoodsModels { get; private set; }
        /// <summary>
        /// Sends the price-offset entries, one per goods model, as an array.
        /// </summary>
        public void Do()
        {
            NativeTradeSolution.SetPriceOffset(ConvertAutoTradeDelegateSettingInfos(GoodsModels).ToArray());
        }

        /// <summary>
        /// Each entry pairs a model's ID, used as layerId, with its converted delegate setting.
        /// Order follows lsGoodsModels.
        /// </summary>
        public static List<torsafen.NativeOrderPriceOffset> ConvertAutoTradeDelegateSettingInfos(List<ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel> lsGoodsModels)
        {
            var listResult = new List<torsafen.NativeOrderPriceOffset>();
            foreach (var goodsmodel in lsGoodsModels)
            {
                var item = new torsafen.NativeOrderPriceOffset();
                item.layerId = goodsmodel.ID;
                item.entrustmentDeviation = goodsmodel.GoodsSetting.DelegateSetting.ConvertToNative();

                listResult.Add(item);
            }
            return listResult;
        }
    }
    #endregion SetDelegateAction

    #region SetOrderConfirmAction

    /// <summary>
    /// 设置解决方案下单执行
    /// </summary>
    public class SetOrderConfirmAction : ITradeSolutionAction
    {
        public SetOrderConfirmAction(torsafen.CNativeTradeSolution nativeTradeSolution, bool bShouldConfirm)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.ShouldConfirm = bShouldConfirm;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public bool ShouldConfirm { get; private set; }
        /// <summary>
        /// Passes the confirmation flag straight through; no result is checked.
        /// </summary>
        public void Do()
        {
            NativeTradeSolution.setOrderConfirm(ShouldConfirm);
        }
    }
    #endregion SetOrderConfirmAction

    #region SetStrategyShowDialogAction

    /// <summary>
    /// 设置解决方案策略展示
    /// </summary>
    public class SetStrategyShowDialogAction : ITradeSolutionAction
    {
        public SetStrategyShowDialogAction(torsafen.CNativeTradeSolution nativeTradeSolution, bool bShowDialog)
        {
            this.NativeTradeSolution = nativeTradeSolution;
            this.StrategyShowDialog = bShowDialog;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public bool StrategyShowDialog { get; private set; }
        /// <summary>
        /// Passes the show-dialog flag straight through; no result is checked.
        /// </summary>
        public void Do()
        {
            NativeTradeSolution.setShowDialogEnable(StrategyShowDialog);
        }
    }
    #endregion SetStrategyShowDialogAction

    #region SetTradeAccountBindingAction

    /// <summary>
    /// 设置解决方案帐户绑定
    /// </summary>
    public class SetTradeAccountBindingAction : ITradeSolutionAction
    {
        /// <summary>
        /// The binding list is stored as given; Do both reads and updates its items.
        /// </summary>
        public SetTradeAccountBindingAction(torsafen.CNativeTradeSolution nativeTradeSolution, List<ZenleTec.Modules.Entities.TradeUnit.CTradeUnitAccountBinding> settings)
        {
            NativeTradeSolution = nativeTradeSolution;
            AccountBinds = settings;
        }
        public torsafen.CNativeTradeSolution NativeTradeSolution { get; private set; }
        public List<ZenleTec.Modules.Entities.TradeUnit.CTradeUnitAccountBinding> AccountBinds { get; private set; }
        /// <summary>
        /// Sends only the selected account bindings, after refreshing their account indexes from
        /// the currently logged-in accounts.
        /// </summary>
        public void Do()
        {
            List<torsafen.NativeTradeAccountBindingInfo> dprbind = new List<torsafen.NativeTradeAccountBindingInfo>();
            // The logged-in accounts are read on every Do, so the refreshed indexes reflect the
            // login state at that moment.
            var accountInfo = ZenleTec.Services.Trade.TradeService.Instance.ReadDTLoginedInvestorAccounts();
            foreach (var item in AccountBinds)
            {
                // For an account that is currently logged in, Index and AccountIndex are written
                // back onto the stored binding's AccountID in place. A binding whose account is
                // not logged in keeps its previous index values and is still sent if Selected.
                if (accountInfo.ContainsKey(item.AccountID.Key))
                {
                    var value = accountInfo[item.AccountID.Key];
                    item.AccountID.Index = value.Index;
                    item.AccountID.AccountIndex = value.AccountIndex;
                }
                // Only selected bindings are sent. For example, three bindings with only the
                // second selected produce a one-element array carrying that account's native id
                // and Rate.
                if (item.Selected)
                {
                    dprbind.Add(new torsafen.NativeTradeAccountBindingInfo()
                    {
                        id = item.AccountID.ConverToNativeInvestorAccountID(),
                        rate = item.Rate
                    });
                }
            }
            // If no binding is selected, an empty array is sent.
            this.NativeTradeSolution.SetTradeAccountBinding(dprbind.ToArray());
        }
    }
    #endregion SetTradeAccountBindingAction
}
