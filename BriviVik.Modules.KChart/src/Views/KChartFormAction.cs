/*
 * Manages the graph objects drawn on a KChartGraphUserControl's chart: one master K-line graph,
 * child K-line graphs keyed by layer id, strategy indicator graphs keyed by code, and signal and
 * commentary graphs created on first use. Every method that adds, removes or switches a layer
 * graph calls UpdateIndicatorLayerIndex afterwards. That pushes the current layer list, with the
 * master first, to the commentary graph in full and to each indicator graph filtered by that
 * strategy's per-layer display flags. Strategy deletion is sent to the view's UI thread when
 * needed. Close disposes all graphs and drops the view, so no other member may be used after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SELREREX.TradeChart;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.KChart.Plot;
using CyvaNix.Common;
using torsafen;
using ZenleTec.Modules.Entities.Trade;
using BriviVik.Entities.Enums;

namespace BriviVik.Modules.KChart.Views
{
    public class KChartFormAction : IKChartFormAction
    {
        #region 私有变量
        KChartGraphUserControl m_View;
        /// <summary>
        /// The wrapper object is never null; its Graph is null whenever no master is loaded, and
        /// Source stays at User until a master is inserted.
        /// </summary>
        private CKLineGraphInfo m_MasterKLineGraph = new CKLineGraphInfo() { Source = eTradeGoodsSource.User };
        /// <summary>
        /// Holds one child K-line graph per layer id; the master graph is never stored here.
        /// </summary>
        Dictionary<int, CKLineGraph> m_htChildKLineGraph = new Dictionary<int, CKLineGraph>();
        /// <summary>
        /// Indicator graphs keyed by strategy code; Dictionary.Add throws if a second strategy with
        /// the same code is inserted.
        /// </summary>
        Dictionary<string, CIndicatorGraphInfo> m_htIndicatorGraph = new Dictionary<string, CIndicatorGraphInfo>();
        CSignalGraph m_SignalGraph;
        CIndicatorGraph m_CommentaryGraph;
        #endregion
        #region 属性定义
        #region internal类型属性定义
        /// <summary>
        /// Master records whether the graph came from CreateMastorIndicator, which decides the
        /// matching delete call; DisplayDic holds per-layer visibility flags used by
        /// FilterTacticDisplayLayerIndex.
        /// </summary>
        public class CIndicatorGraphInfo
        {
            public bool Master { get; set; }
            public CIndicatorGraph Graph { get; set; }
            public Dictionary<long, bool> DisplayDic { get; set; }
        }
        public class CKLineGraphInfo
        {
            public CKLineGraph Graph { get; set; }
            public eTradeGoodsSource Source { get; set; }
        }
        #endregion
        #region 基础属性定义
        public KChartGraphUserControl View
        {
            get
            {
                return m_View;
            }
        }
        public CKLineGraph CurrentKLineGraph
        {
            get
            {
                return m_View.KLineChart.CurrentKLineGraph;
            }
        }
        public CIndicatorGraph CurrentIndicatorGraph
        {
            get
            {
                return m_View.KLineChart.CurrentIndicatorGraph;
            }
        }
        /// <summary>
        /// Created by the chart on first access and reused afterwards; Close disposes it only if it
        /// was created.
        /// </summary>
        public CSignalGraph SignalGraph
        {
            get
            {
                if (m_SignalGraph == null)
                {
                    m_SignalGraph = m_View.KLineChart.CreateSignalGraph();
                }
                return m_SignalGraph;
            }
        }
        /// <summary>
        /// Created on first access with an empty code and name and with the layers present at that
        /// moment; UpdateIndicatorLayerIndex keeps its layers current afterwards, and calling it
        /// also creates this graph if it does not yet exist.
        /// </summary>
        CIndicatorGraph CommentaryGraph
        {
            get
            {
                if (m_CommentaryGraph == null)
                {
                    CIndicatorInfo commInfo = new CIndicatorInfo() { Code = string.Empty, Name = string.Empty, LayerIndexList = ReadLayerIndexList() };
                    m_CommentaryGraph = m_View.KLineChart.CreateMastorIndicator(commInfo);
                }
                return m_CommentaryGraph;
            }
        }
        #endregion
        #endregion

        #region 公共函数定义
        public KChartFormAction(KChartGraphUserControl view)
        {
            m_View = view;
        }
        /// <summary>
        /// Creates the master graph directly without removing any existing master or refreshing
        /// indicator layers; SwitchMasterInstrument handles replacing a master.
        /// </summary>
        public void InsertMasterInstrument(int layerid, int seq, DataRangeSetting goods, int digits, eTradeGoodsSource tradeGoodsSource)
        {
            this.m_MasterKLineGraph.Source = tradeGoodsSource;
            m_MasterKLineGraph.Graph = m_View.KLineChart.CreateMasterGraph(layerid, seq, CLIConvertHelper.ConvertFrom(goods.DataRange.GoodsKey), goods.DataRange.Term, goods.DataRange.NValue, digits);
        }
        /// <summary>
        /// Returns the old master's layer id, or -1 if there was none. The old master is removed
        /// from the chart, the new one is created, and the old instrument is rebuilt as a child
        /// graph on its old layer from that graph's own settings. For example, with the master on
        /// layer 0, switching to layer 2 leaves a child on layer 0 and returns 0.
        /// </summary>
        public int SwitchMasterInstrument(int layerid, int seq, DataRangeSetting goods, int digits, eTradeGoodsSource tradeGoodsSource)
        {
            int oldLayerid = -1;
            var masterKLineGraph = m_MasterKLineGraph.Graph;
            if (masterKLineGraph != null)
            {
                //删除主图
                oldLayerid = masterKLineGraph.LayerId;
                m_View.KLineChart.DeleteChildGraph(masterKLineGraph);
                // The layer list is refreshed right away so indicators stop listing the removed
                // master layer before the new master exists.
                UpdateIndicatorLayerIndex();
            }

            //创建
            this.m_MasterKLineGraph.Source = tradeGoodsSource;
            m_MasterKLineGraph.Graph = m_View.KLineChart.CreateMasterGraph(layerid, seq, CLIConvertHelper.ConvertFrom(goods.DataRange.GoodsKey), goods.DataRange.Term, goods.DataRange.NValue, digits);
            if (masterKLineGraph != null)
            {
                var graph = m_View.KLineChart.CreateChildGraph(masterKLineGraph.LayerId, masterKLineGraph.Seq, masterKLineGraph.GoodsCode, masterKLineGraph.Term, masterKLineGraph.TermValue, masterKLineGraph.Digits);
                // Throws if the old master's layer already has a child graph registered.
                m_htChildKLineGraph.Add(masterKLineGraph.LayerId, graph);
                UpdateIndicatorLayerIndex();
                // Disposed only after its LayerId, Seq, GoodsCode, Term, TermValue and Digits have
                // been copied into the child graph.
                masterKLineGraph.Dispose();
                masterKLineGraph = null;
            }
            return oldLayerid;
        }
        public void InsertChildInstrument(int layerid, int seq, DataRangeSetting goods, int digits)
        {
            // A layer that already has a child graph is ignored, so the first instrument inserted
            // on a layer wins.
            if (m_htChildKLineGraph.ContainsKey(layerid))
            {
                return;
            }
            var graph = m_View.KLineChart.CreateChildGraph(layerid, seq, CLIConvertHelper.ConvertFrom(goods.DataRange.GoodsKey), goods.DataRange.Term, goods.DataRange.NValue, digits);
            m_htChildKLineGraph.Add(layerid, graph);
            UpdateIndicatorLayerIndex();
        }
        /// <summary>
        /// The master check runs first; a layer with neither a master nor a child graph is silently
        /// ignored.
        /// </summary>
        public void ChangeInstrument(int layerid, DataRangeSetting goods)
        {
            if (IsMasterKLineGraph(layerid))
            {
                m_MasterKLineGraph.Graph.ChangeGraph(CLIConvertHelper.ConvertFrom(goods.DataRange.GoodsKey), goods.DataRange.Term, goods.DataRange.NValue);
            }
            else
            {
                if (!m_htChildKLineGraph.ContainsKey(layerid))
                {
                    return;
                }
                m_htChildKLineGraph[layerid].ChangeGraph(CLIConvertHelper.ConvertFrom(goods.DataRange.GoodsKey), goods.DataRange.Term, goods.DataRange.NValue);
            }
        }
        public void SetKLineStyle(int layerid, GoodsLineSetting setting)
        {
            if (IsMasterKLineGraph(layerid))
            {
                // Colors are passed as negative body, positive body, negative shadow, then
                // positive shadow.
                m_MasterKLineGraph.Graph.SetStyle(setting.KLineType, setting.NagativeLineStyle.KLineColor, setting.PositiveLineStyle.KLineColor, setting.NShadowLineStyle.KLineColor,
                    setting.PShadowLineStyle.KLineColor);
            }
            else
            {
                if (!m_htChildKLineGraph.ContainsKey(layerid))
                {
                    return;
                }
                m_htChildKLineGraph[layerid].SetStyle(setting.KLineType, setting.NagativeLineStyle.KLineColor, setting.PositiveLineStyle.KLineColor, setting.NShadowLineStyle.KLineColor,
                    setting.PShadowLineStyle.KLineColor);
            }
        }

        /// <summary>
        /// 设置坐标轴类型
        /// </summary>
        /// <param name="corDinateType"></param>
        public void SetCoordinateType(ECoordinateType corDinateType, bool isLeft = true)
        {
            View.KLineChart.SetCoordinateType(corDinateType, isLeft);
        }
        /// <summary>
        /// False when no master is loaded, so no layer id, including -1, matches.
        /// </summary>
        bool IsMasterKLineGraph(int layerid)
        {
            return m_MasterKLineGraph.Graph != null && layerid == m_MasterKLineGraph.Graph.LayerId;
        }
        public void DeleteInstrument(int layerid)
        {
            if (IsMasterKLineGraph(layerid))
            {
                var masterGraph = m_MasterKLineGraph.Graph;
                // The field is cleared before UpdateIndicatorLayerIndex runs so ReadLayerIndexList
                // no longer reports the deleted master's layer.
                m_MasterKLineGraph.Graph = null;
                m_View.KLineChart.DeleteChildGraph(masterGraph);
                UpdateIndicatorLayerIndex();
                masterGraph.Dispose();
                return;
            }
            if (!m_htChildKLineGraph.ContainsKey(layerid))
            {
                return;
            }
            var graph = m_htChildKLineGraph[layerid];
            // Removed from the dictionary before the layer refresh for the same reason: the
            // refreshed list must not include this layer.
            m_htChildKLineGraph.Remove(layerid);
            m_View.KLineChart.DeleteChildGraph(graph);
            UpdateIndicatorLayerIndex();
        }
        /// <summary>
        /// Gives the master layer first, then the child layer ids in dictionary order; master 1
        /// with children 3 and 5 gives [1, 3, 5].
        /// </summary>
        List<int> ReadLayerIndexList()
        {
            var layerIndexList = m_htChildKLineGraph.Keys.ToList();
            if (m_MasterKLineGraph.Graph != null)
            {
                layerIndexList.Insert(0, m_MasterKLineGraph.Graph.LayerId);
            }
            return layerIndexList;
        }
        void UpdateIndicatorLayerIndex()
        {
            // The commentary graph gets every layer, while each strategy graph gets only the
            // layers its DisplayDic allows.
            var layerIndexList = ReadLayerIndexList();
            CommentaryGraph.UpdateLayerIndex(layerIndexList);
            foreach (var info in m_htIndicatorGraph.Values)
            {
                info.Graph.UpdateLayerIndex(FilterTacticDisplayLayerIndex(layerIndexList, info.DisplayDic));
            }
        }
        public void InsertStrategy(CTacticSetting tacticsetting)
        {
            // Disabled strategies are skipped with no graph and no callback.
            if (!tacticsetting.Enabled)
                return;
            var indicatorinfo = new CIndicatorInfo()
            {
                ShowMode = tacticsetting.Master.ShowMode,
                ScaleMode = tacticsetting.Master.ScaleMode,
                HasSignal = tacticsetting.Master.IsHasTradeFunc,
                IsSightLess = tacticsetting.Master.IsSightLess,
                IsCodeCanEdit = tacticsetting.Master.IsCodeCanEdit,
                Code = tacticsetting.Master.Code,
                Name = tacticsetting.Master.Name,
                Lines = tacticsetting.Lines,
                Symbles = tacticsetting.Symbles.ToList(),
                Deal = tacticsetting.Deal,
            };
            foreach (var line in tacticsetting.Parameters)
            {
                indicatorinfo.ParamString.Add(line.Name, line.Value);
            }
            var info = new CIndicatorGraphInfo() { Master = false, DisplayDic = tacticsetting.GoodsCollection.LayerShowDic };
            // The graph starts with only the layers this strategy is allowed to show.
            indicatorinfo.LayerIndexList = FilterTacticDisplayLayerIndex(ReadLayerIndexList(), info.DisplayDic);

            // Main show mode draws the strategy as a master indicator; every other mode creates a
            // child indicator.
            if (tacticsetting.Master.ShowMode == ETacticShowMode.Main)
            {
                info.Master = true;
                info.Graph = m_View.KLineChart.CreateMastorIndicator(indicatorinfo);
            }
            else
            {
                info.Graph = m_View.KLineChart.CreateChildIndicator(indicatorinfo);
            }
            // The view callback runs before the strategy is added to the dictionary.
            if (m_View.InsertStrategyAcion != null)
            {
                //增加交易线类型
                m_View.InsertStrategyAcion(indicatorinfo);
            }
            m_htIndicatorGraph.Add(indicatorinfo.Code, info);
        }
        /// <summary>
        /// 重新加载指标
        /// </summary>
        public void ReloadStrategy()
        {
            foreach (var info in m_htIndicatorGraph.Values)
            {
                if (info.Master)
                {
                    m_View.KLineChart.DeleteMastorIndicator(info.Graph);
                }
                else
                {
                    m_View.KLineChart.DeleteChildIndicator(info.Graph);
                }
            }
            foreach (var info in m_htIndicatorGraph.Values)
            {
                if (info.Master)
                {
                    info.Graph = m_View.KLineChart.CreateMastorIndicator(info.Graph.Indicatorinfo);
                }
                else
                {
                    info.Graph = m_View.KLineChart.CreateChildIndicator(info.Graph.Indicatorinfo);
                }
            }
        }
        /// <summary>
        /// Keeps a layer if it has no entry in the display dictionary or if its entry is true;
        /// layers [1, 3, 5] with {3: false, 5: true} give [1, 5].
        /// </summary>
        List<int> FilterTacticDisplayLayerIndex(List<int> layerIndexList, Dictionary<long, bool> layerDisplaySettingDic)
        {
            var rtnList = new List<int>();
            foreach (var layerIndex in layerIndexList)
            {
                if (!layerDisplaySettingDic.ContainsKey(layerIndex))
                {
                    rtnList.Add(layerIndex);
                    continue;
                }
                if (!layerDisplaySettingDic[layerIndex])
                {
                    continue;
                }
                rtnList.Add(layerIndex);
            }
            return rtnList;
        }
        /// <summary>
        /// Inserts each strategy in list order; disabled ones are skipped inside InsertStrategy.
        /// </summary>
        public void InsertStrategyes(List<CTacticSetting> lsTactics)
        {
            foreach (var tacticsetting in lsTactics)
            {
                InsertStrategy(tacticsetting);
            }
        }
        public void ClearStrategyes()
        {
            // The keys are copied first because DeleteStrategy removes entries from the dictionary
            // while the loop runs whenever it is already on the UI thread.
            foreach (var code in m_htIndicatorGraph.Keys.ToList())
            {
                DeleteStrategy(code);
            }
        }
        public void DeleteStrategy(string code)
        {
            if (!m_htIndicatorGraph.ContainsKey(code))
            {
                return;
            }
            // Off the UI thread, deletion is queued with BeginInvoke and done later, so the entry
            // is still present when this method returns.
            if (View.InvokeRequired)
            {
                View.BeginInvoke(new Action(() => InternalDeleteStrategy(code)));
            }
            else
            {
                InternalDeleteStrategy(code);
            }
        }
        void InternalDeleteStrategy(string code)
        {
            // The entry is removed before the chart delete and the view callback run; the callback
            // gets the removed graph's indicator info.
            var info = m_htIndicatorGraph[code];
            m_htIndicatorGraph.Remove(code);
            if (info.Master)
            {
                m_View.KLineChart.DeleteMastorIndicator(info.Graph);
            }
            else
            {
                m_View.KLineChart.DeleteChildIndicator(info.Graph);
            }
            if (m_View.DeleteStrategyAcion != null)
            {
                //清除交易线类型
                m_View.DeleteStrategyAcion(info.Graph.Indicatorinfo);
            }
        }
        /// <summary>
        /// Returns the master or child graph on the given layer, or null when that layer has
        /// neither.
        /// </summary>
        public CKLineGraph ReadKlineGraph(int layerid)
        {
            if (IsMasterKLineGraph(layerid))
            {
                return m_MasterKLineGraph.Graph;
            }
            if (m_htChildKLineGraph.ContainsKey(layerid))
            {
                return m_htChildKLineGraph[layerid];
            }
            return null;
        }
        public CIndicatorGraph ReadIndicatorGraph(string code)
        {
            if (!m_htIndicatorGraph.ContainsKey(code))
            {
                return null;
            }
            return m_htIndicatorGraph[code].Graph;
        }
        public CIndicatorGraph ReadCommentaryGraph()
        {
            return CommentaryGraph;
        }
        #region 清除数据
        /// <summary>
        /// Clears data for every strategy graph and then for the commentary graph, creating the
        /// commentary graph if it did not exist yet.
        /// </summary>
        public void ClearIndicatorData()
        {
            foreach (var info in m_htIndicatorGraph.Values)
            {
                info.Graph.ClearData();
            }
            CommentaryGraph.ClearData();
        }
        public void ClearKLineData()
        {
            if (m_MasterKLineGraph.Graph != null)
            {
                m_MasterKLineGraph.Graph.ClearData();
            }
            foreach (var graph in m_htChildKLineGraph.Values)
            {
                graph.ClearData();
            }
        }
        #endregion
        /// <summary>
        /// Reads the backing fields rather than the properties, so Close never creates the signal
        /// or commentary graph just to dispose it; m_View is then null, so any later call that uses
        /// the view fails.
        /// </summary>
        public void Close()
        {
            if (m_MasterKLineGraph.Graph != null)
            {
                m_MasterKLineGraph.Graph.Dispose();
                m_MasterKLineGraph.Graph = null;
            }
            foreach(var graph in m_htChildKLineGraph.Values)
            {
                graph.Dispose();
            }
            m_htChildKLineGraph.Clear();
            foreach(var info in m_htIndicatorGraph.Values)
            {
                info.Graph.Dispose();
            }
            m_htIndicatorGraph.Clear();
            if (m_SignalGraph != null)
            {
                m_SignalGraph.Dispose();
                m_SignalGraph = null;
            }
            if (m_CommentaryGraph != null)
            {
                m_CommentaryGraph.Dispose();
                m_CommentaryGraph = null;
            }
            m_View = null;
        }
        public PageSettingModel GetPageSettingsModel()
        {
            return m_View.KLineChart.PageSettingModel;
        }
        /// <summary>
        /// 自定义坐标范围设置
        /// </summary>
        public void SetCustomCoordinateRange(bool isCalc = false)
        {
            View.KLineChart.SetCustomCoordinateRange(isCalc);
        }
        public void ApplyPageSettings(PageSettingModel pageSettingModel)
        {
            m_View.KLineChart.ApplyPageSetting(pageSettingModel);
        }
        public void ApplyTermCheckStatus()
        {
            m_View.ApplyTermCheckStatus();
        }
        /// <summary>
        /// 设置联动状态
        /// </summary>
        public void SetCrossLock()
        {
            m_View.SetCrossLock();
        }
        public void UpdateAutoTradeStatus(NativeAutoTradeStatus autoTradeStatus)
        {
            m_View.KLineChart.UpdateAutoTradeStatus(autoTradeStatus);
        }
        public eTradeGoodsSource MasterKLineGraphSource
        {
            get { return m_MasterKLineGraph.Source; }
        }
        /// <summary>
        /// -1 means no master is loaded, the same value SwitchMasterInstrument returns when no
        /// master existed.
        /// </summary>
        public int MasterLineLayerId
        {
            get
            {
                if (m_MasterKLineGraph.Graph != null)
                {
                    return m_MasterKLineGraph.Graph.LayerId;
                }
                return -1;
            }
        }

        /// <summary>
        /// 更新所有策略的交易线类型
        /// </summary>
        /// <param name="formularList"></param>
        public void UpdateStrategySetting(List<TradeFormularModel> formularList)
        {
            if (formularList == null)
                return;
            PlotStyleCache plotStyles = m_View.KLineChart.TBPlotHelper.PlotCache.PlotStyles;
            foreach (var item in formularList)
            {
                foreach (var line in item.TacticSetting.Lines)
                {
                    string key = item.Code + "-" + line.Code;
                    TBPlotItemStyle newStyle = plotStyles.GetPlotStyle(key);
                    // Lines without a cached style keep their current settings.
                    if (newStyle == null)
                        continue;
                    // Only style fields that hold a value overwrite the line; an unset color,
                    // type, style or width leaves that field unchanged.
                    if (newStyle.Color.HasValue)
                        line.LineColor = newStyle.Color.Value;
                    if (newStyle.LineType.HasValue)
                        line.LineType = newStyle.LineType.Value;
                    if (newStyle.Style.HasValue)
                        line.LineStyle = newStyle.Style.Value;
                    if (newStyle.Width.HasValue)
                        line.LineWidth = newStyle.Width.Value;
                }
            }
        }
        #endregion
    }
}
