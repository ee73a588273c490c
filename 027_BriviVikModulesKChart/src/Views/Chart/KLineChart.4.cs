using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Enums;
using System.Drawing;

using torsafen;
using BriviVik.Entities.Enums;
using BriviVik.Entities;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using Newtonsoft.Json.Linq;
using CyvaNix.Common;
using BriviVik.Modules.KChart.Models;
using BriviVik.Common;
using BriviVik.Modules.KChart.Interface;
using BriviVik.Common.Quote;
using ZenleTec.Services.Model;
using BriviVik.Common.CustomQuote;
using GoodsProperty = ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public partial class KLineChart : UserControl, ITheme, IKLineChart
    {
        #region 方法
        private void CommonKlineChart_KeyPress(object sender, KeyPressEventArgs e, SELREREX.TradeChart.TradeChart tradeChart)
        {
            if (ViewModel != null && ViewModel.ViewAction != null && ViewModel.ViewAction.View != null)
            {
                ViewModel.ViewAction.View.KChartGraphUserControl_KeyPress(sender, e);
            }
        }

        private void DealDetails_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            KLineChart_KeyDown(sender, new KeyEventArgs(e.KeyData));
        }

        private void KLineChart_KeyDown(object sender, KeyEventArgs e)
        {
            CommonKlineChart_KeyDown(sender, e, this.tradeChart);
        }

        private void KLineChart_KeyPress(object sender, KeyPressEventArgs e)
        {
            CommonKlineChart_KeyPress(sender, e, this.tradeChart);
        }

        public void DelFromCustomQuote()
        {
            if (ViewModel.QuotesType != null && !string.IsNullOrEmpty(ViewModel.QuotesType.CustomQuotesID))
            {
                if (MessageBox.Show("是否从自选行情【" + ViewModel.QuotesType.FullTitle + "】中删除合约？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    List<NativeCodeID> CodeIds = new List<NativeCodeID>() { ViewModel.CurCodeID };
                    CustomQuoteHelper.DeleteCustomQuoteGroup(ViewModel.QuotesType.CustomQuotesID, CodeIds);
                }
            }
        }
        public CKLineGraph CreateMasterGraph(int layerid, int seq, NativeCodeID goods, GoodsProperty.ETerm term, int tvalue, int digits)
        {
            var kLineGraph = new CKLineGraph(this, layerid, seq, goods, term, tvalue, digits);
            // The new master graph becomes current and the change event fires before the graph is
            // added to cKLineGraphList or its div exists. Handlers therefore cannot yet find it by
            // layer id.
            CurrentKLineGraph = kLineGraph;
            FireKineGraphChanged();
            cKLineGraphList.Add(kLineGraph);
            // The master candle always goes into div 0, matching the divId 0 passed to
            // InitKLineChart below. Child graphs instead use the id the chart assigns to their new
            // div.
            ChartDiv div = tradeChart.AddChartDiv(0, true, 100);
            div.LayerID = layerid;
            div.TitleHeight = 0;
            div.MaxRegionStatistics = 1;
            // The graph must already be in cKLineGraphList here, because InitKLineChart looks it
            // up by layer id to apply the candle style. Adding it after this call would leave the
            // default candle colours.
            InitKLineChart(0, layerid, seq, goods, term, tvalue);
            if (this.dealDetails != null)
            {
                this.dealDetails.ViewModel.ChangeCodeIDExecute(goods, false);
            }
            return kLineGraph;
        }

        public void FireKineGraphChanged()
        {
            // Raises KineGraphChanged only when the current graph differs by reference from the
            // last one raised. Repeated calls with the same graph are no-ops, and a change to null
            // is raised once.
            if (CurrentKLineGraph == lastKLineGraph)
            {
                return;
            }
            KineGraphChanged?.Invoke(this, CurrentKLineGraph);

            // lastKLineGraph is updated only after the handlers run, so a handler that sets
            // CurrentKLineGraph and fires again is compared against the old value.
            lastKLineGraph = CurrentKLineGraph;
        }

        public void FireIndicatorGraphChanged()
        {
            // Same rule as FireKineGraphChanged: IndicatorGraphChanged is raised only when
            // CurrentIndicatorGraph has changed by reference since the last raise.
            if (CurrentIndicatorGraph == lastIndicatorGraph)
            {
                return;
            }
            IndicatorGraphChanged?.Invoke(this, CurrentIndicatorGraph);

            lastIndicatorGraph = CurrentIndicatorGraph;
        }

        public CKLineGraph CreateChildGraph(int layerid, int seq, NativeCodeID goods, GoodsProperty.ETerm term, int tvalue, int digits)
        {
            var kLineGraph = new CKLineGraph(this, layerid, seq, goods, term, tvalue, digits);
            cKLineGraphList.Add(kLineGraph);
            ChartDiv div = tradeChart.AddChartDiv(-1, true, 100);
            div.LayerID = layerid;
            div.MaxRegionStatistics = 1;
            InitKLineChart(div.DivID, layerid, seq, goods, term, tvalue);
            return kLineGraph;
        }

        public void SetChildGraphSeq(int layerid, int seq)
        {

        }

        public CIndicatorGraph CreateMastorIndicator(CIndicatorInfo indicator)
        {
            var indGraph = new CIndicatorGraph(this, indicator);
            cIndicatorGraphList.Add(indGraph);
            AddIndicators(indGraph);
            return indGraph;
        }

        public CIndicatorGraph CreateChildIndicator(CIndicatorInfo indicator)
        {
            var indGraph = new CIndicatorGraph(this, indicator);
            cIndicatorGraphList.Add(indGraph);
            AddIndicators(indGraph);
            return indGraph;
        }

        public CSignalGraph CreateSignalGraph()
        {
            return new CSignalGraph(this);
        }

        public void DeleteChildGraph(CKLineGraph graph)
        {
            cKLineGraphList.Remove(graph);
            // After removal, the first remaining graph becomes current. This is null when the list
            // is empty, and FireKineGraphChanged then raises the event with null.
            CurrentKLineGraph = cKLineGraphList.FirstOrDefault();
            FireKineGraphChanged();
            // Shapes are deleted by layer before ClearData, so ClearData's GetShape lookups by
            // "KLINE{layerId}" usually find nothing and only the remaining steps, such as region
            // statistics, take effect.
            tradeChart.DeleteShapeByLayerID(graph.LayerId);
            ClearData(graph);
            tradeChart.RefreshGraph();
        }

        public CKLineGraph GetKlineGraphByLayerId(int layerId)
        {
            CKLineGraph tempGraph = null;
            if (cKLineGraphList != null)
            {
                tempGraph = cKLineGraphList.Where(it => it.LayerId == layerId).FirstOrDefault();
            }
            return tempGraph;
        }

        public void DeleteChildIndicator(CIndicatorGraph graph)
        {
            DeleteIndicatorData(graph);
        }

        public void DeleteMastorIndicator(CIndicatorGraph graph)
        {
            DeleteIndicatorData(graph);
        }

        private string GetCodeNameWithMark(object codeId)
        {
            string text = string.Empty;
            // Only a boxed long is treated as a contract id. Any other type, or null, yields an
            // empty string. A contract with no property entity still yields the mark star alone.
            if (codeId is long lValue)
            {
                var contractPropertyEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(lValue, true, false);
                string strStar = CodeMarkHelper.GetMarkStarStr(lValue);
                text = $"{contractPropertyEntity?.StrSymbolName}{strStar}";

            }
            return text;
        }

      

        /// <summary>
        /// Toggles buttonRight's visibility before showing or hiding the chart. When the button is
        /// already visible it is hidden and shown again at once, so it ends up visible as before.
        /// Only tradeChart's visibility follows isShow.
        /// </summary>
        void ShowKlineChart(bool isShow)
        {
            if (this.buttonRight.Visible)
            {
                this.buttonRight.Visible = false;
                this.buttonRight.Visible = true;
            }

            this.tradeChart.Visible = isShow;
        }

        /// <summary>
        /// Sets up one candle layer. Field names are suffixed with the layer id ("OPEN3", "CLOSE3"
        /// for layer 3) and the shape is named "KLINE{layerId}". Other methods rebuild this name to
        /// find the shape, so the format must stay in sync.
        /// </summary>
        void InitKLineChart(int divId, int layerId, int seq, NativeCodeID goods, GoodsProperty.ETerm term, int nValue)
        {
            void SetChartPeriodInfo()
            {
                var info = new LayerPeriodInfo(layerId);
                info.PeriodType = GetChartPeriodType(term);
                info.PeriodNum = nValue;
                var list = ChartHelper.GetVecSessions(goods, 0);
                // Trading hours are set only when the contract has sessions. The span runs from
                // the first session's begin to the last session's end, and the period info is
                // still set without them.
                if (list.Count > 0)
                {
                    info.BeginDealTime = list.FirstOrDefault().SessionBegin;
                    info.EndDealTime = list.LastOrDefault().SessionEnd;
                    info.TimeOffset = goods.GetLocalTimeOffset();
                }
                tradeChart.SetPeriodInfo(info);
            }

            SetChartPeriodInfo();

            // Only the layer with seq 0 updates MasterKLineTitle.
            if (seq == 0)
            {
                MasterKLineTitle = $"{goods.code} {GetTermDescription(term, nValue)}";
            }
            tradeChart.SetXScaleField("日期", XScaleType.Date);

            var name = $"KLINE{layerId}";
            var candleShape = tradeChart.AddCandle(name, "OPEN" + layerId, "HIGH" + layerId,
                "LOW" + layerId, "CLOSE" + layerId, divId);

            if (candleShape != null)
            {
                // The DicChartDiv indexer is used without a key check. A divId not yet registered
                // in the chart throws here if the indexer is a standard Dictionary.
                ChartDiv div = this.tradeChart.DicChartDiv[divId];
                if (div != null)
                {
                    div.MainZorder = candleShape.ZOrder;
                }
                // Open interest, volume and turnover ride along as extra fields with the same
                // layer suffix, so they line up with the candle's own rows.
                candleShape.ExtraFiled = new List<string>() { "OPENINT" + layerId, "VOL" + layerId, "TURNOVER" + layerId };

                // 分笔线类型处理
                if (term == GoodsProperty.ETerm.Tick)
                {
                    // Tick data is drawn American style. User candle colours are applied only to
                    // non-tick layers, and SetStyle also skips tick graphs.
                    candleShape.CandleStyle = CandleStyle.American;
                }
                else
                {
                    candleShape.CandleStyle = CandleStyle.Standard;
                    var graph = GetKlineGraphByLayerId(layerId);
                    if (graph != null)
                    {
                        ChartHelper.SetCandleStyle(candleShape, graph.KLineType, graph.UpColor, graph.DownColor, graph.UDcolor, graph.DDcolor);
                    }
                }

                // The SEQ title shows ViewModel.CodeIDSeq only when this layer's contract is the
                // view model's current contract. Any other layer, or a missing ViewModel, gets an
                // empty caption.
                var fpriceStr = ViewModel != null && ViewModel.CurCodeID.Equals(goods) ? ViewModel.CodeIDSeq : string.Empty;
                candleShape.ShowAxesLabels = true;
                candleShape.Titles = new List<TitleStruct>()
                {
                     new TitleStruct()
                      {
                           TitleCaption = goods.code,
                           TitleColor = Color.White,
                           DisplayField = EDisplayField.Code
                      },
                     new TitleStruct()
                      {
                           TitleColor = Color.White,
                           DisplayField = EDisplayField.CodeName,
                           GetTitleValue = GetCodeNameWithMark,
                      },
                      new TitleStruct()
                      {
                           TitleCaption = fpriceStr,
                           TitleColor = Color.White,
                           DisplayField = EDisplayField.CodeSeq
                      },
                     new TitleStruct()
                      {
                          TitleCaption = "板.",
                          Image = BriviVik.Common.Resources.class_16,
                          TitleColor = Color.White,
                          DisplayField = EDisplayField.CodeType
                      },
                     new TitleStruct()
                      {
                          TitleCaption = GetTermDescription(term, nValue),
                          TitleColor = Color.FromArgb(255, 0, 255, 255),
                          DisplayField = EDisplayField.TimeType
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "",
                          TitleField = "日期",
                          FieldIsVal = true,
                          TitleColor = Color.FromArgb(255, 255, 255, 0),
                          DisplayField = EDisplayField.TimeType
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "C=",
                          TitleField = candleShape.CloseField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Close
                      },
                      new TitleStruct()
                      {
                          DisplayField = EDisplayField.Close
                      },
                        new TitleStruct()
                      {
                          DisplayField = EDisplayField.Price
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "O=",
                          TitleField = candleShape.OpenField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Open
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "H=",
                          TitleField = candleShape.HighField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.High
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "L=",
                          TitleField = candleShape.LowField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Low
                      }
                };
                candleShape.CanDelete = false;
                candleShape.LayerID = layerId;
                candleShape.DataID = goods.id;
                candleShape.Seq = seq;
                ChartDiv divTemp = this.tradeChart.DicChartDiv[divId];
                if (divTemp != null)
                {
                    divTemp.IsMain = true;
                    var cpEntity = goods.GetContractPropertyEntity();
                    if (cpEntity != null)
                    {
                        divTemp.Precision = cpEntity.DecDigits;
                    }
                    var tickEntity = goods.GetTickDeepLevelEntity();
                    if (tickEntity != null)
                    {
                        // Both y-axes take the previous close as the percent base, so percentage
                        // coordinates are measured against yesterday's close.
                        divTemp.LeftYScale.PercentBaseValue = divTemp.RightYScale.PercentBaseValue = tickEntity.PreClosePrice;
                    }
                }
            }

            this.xScaleFormat = GetTermFormatString(term);
            // Only the first div whose x-axis is visible gets the new date format.
            foreach (var it in tradeChart.DicChartDiv.Values)
            {
                if (it.XScale.Visible)
                {
                    it.XScale.Format = xScaleFormat;
                    break;
                }
            }
            // candleShape may be null here when AddCandle failed, and it is passed on as is.
            ShowHighLowInfo(layerId, divId, candleShape);
            if (KLineInited != null)
            {
                KLineInited();
            }
        }

        /// <summary>
        /// Candle drawn as part of an indicator. Field names are suffixed with the shape name
        /// rather than a layer id, so "OPEN" + shapeName must match the indicator's data columns.
        /// </summary>
        void InitKLineChart(int divId, string shapeName, int layerId, string groupID, SELREREX.TradeChart.Indicator ind)
        {
            string candleName = shapeName;
            var candleShape = tradeChart.AddCandle(candleName, "OPEN" + candleName, "HIGH" + candleName,
                "LOW" + candleName, "CLOSE" + candleName, divId);
            candleShape.CanDelete = false;
            candleShape.Titles = new List<TitleStruct>()
                      {
                          new TitleStruct()
                      {
                          TitleCaption = "C=",
                          TitleField = candleShape.CloseField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Close
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "O=",
                          TitleField = candleShape.OpenField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Open
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "H=",
                          TitleField = candleShape.HighField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.High
                      },
                      new TitleStruct()
                      {
                          TitleCaption = "L=",
                          TitleField = candleShape.LowField,
                          FieldIsVal = true,
                          DisplayField = EDisplayField.Low
                      }
                      };
            var cKLineGraph = GetKlineGraphByLayerId(layerId);
            if (cKLineGraph != null)
            {
                ChartHelper.SetCandleStyle(candleShape, cKLineGraph.KLineType, cKLineGraph.UpColor, cKLineGraph.DownColor, cKLineGraph.UDcolor, cKLineGraph.DDcolor);
            }
            // ind may be null, in which case the candle is created but is not attached to any
            // indicator.
            ind?.AddDivID(divId);
            ind?.AddIndicatorShape(candleShape, layerId, groupID);
        }

        string GetTermFormatString(GoodsProperty.ETerm term)
        {
            // Day and any unlisted period fall back to a date-only format. Minute and hour share a
            // format without seconds.
            string format = "yyyy-MM-dd";
            switch (term)
            {
                case GoodsProperty.ETerm.Tick:
                    format = "HH:mm:ss.fff";
                    break;

                case GoodsProperty.ETerm.Seconds:
                    format = "yyyy-MM-dd HH:mm:ss";
                    break;

                case GoodsProperty.ETerm.Minitus:
                case GoodsProperty.ETerm.Hour:
                    format = "yyyy-MM-dd HH:mm";
                    break;

                default:
                    break;
            }
            return format;
        }

        EPeriodType GetChartPeriodType(GoodsProperty.ETerm term)
        {
            // Second bars map to Minute and tick maps to Second. Hour and any unlisted period fall
            // back to Day.
            EPeriodType type = EPeriodType.ptDays;
            switch (term)
            {
                case GoodsProperty.ETerm.Tick:
                    type = EPeriodType.Second;
                    break;

                case GoodsProperty.ETerm.Seconds:
                case GoodsProperty.ETerm.Minitus:
                    type = EPeriodType.ptMinutes;
                    break;

                case GoodsProperty.ETerm.Day:
                    type = EPeriodType.ptDays;
                    break;

                case GoodsProperty.ETerm.Week:
                    type = EPeriodType.ptWeeks;
                    break;

                case GoodsProperty.ETerm.TERM_CROSS:
                    type = EPeriodType.CrossDay;
                    break;

                default:
                    break;
            }
            return type;
        }

        public void SetCoordinateType(ECoordinateType corDinateType, bool isLeft = true)
        {
            if (isLeft)
            {
                PageSettingModel.CoordinateSetting.LeftCoordinateType = corDinateType;
                this.tradeChart.LeftCoordinateType = corDinateType;
                // A None coordinate type collapses the axis to zero width, and any other type uses
                // the configured AxisWidth. The setting is stored in PageSettingModel as well as
                // applied to the chart.
                this.tradeChart.LeftYScaleWidth = PageSettingModel.CoordinateSetting.LeftCoordinateType == ECoordinateType.Disable ? 0 : PageSettingModel.CoordinateSetting.AxisWidth;
            }
            else
            {
                PageSettingModel.CoordinateSetting.RightCoordinateType = corDinateType;
                this.tradeChart.RightCoordinateType = corDinateType;
                this.tradeChart.RightYScaleWidth = PageSettingModel.CoordinateSetting.RightCoordinateType == ECoordinateType.Disable ? 0 : PageSettingModel.CoordinateSetting.AxisWidth;
            }
            this.tradeChart.RefreshGraph();
        }

        /// <summary>
        /// 设置账户持仓线
        /// </summary>
        private void SetAccountPositionSizeLabel(ChartDiv chartDiv, PositionSizeEntity ps, int layerId, bool isDelete = false)
        {
            if (ps == null || ps.GetPositionSizeInfo().tradeAcc == null || chartDiv == null)
            {
                return;
            }

            bool isdelLong = false;
            bool isdelShort = false;
            NativeTradeAccountID singleAccId = ps.GetPositionSizeInfo().tradeAcc;
            // Label keys combine the layer and the trading account id, so each account gets its
            // own long and short lines on each layer. The same keys must be rebuilt for updates
            // and removal.
            string labelLongKey = $"KLINE{layerId}{singleAccId.tradeId}-OpenLong";
            string labelLongText = $"#{singleAccId.tradeId} Buy {ps.LongTotal}";
            string labelShortKey = $"KLINE{layerId}{singleAccId.tradeId}-OpenShort";
            string labelShortText = $"#{singleAccId.tradeId} Sell {ps.ShortTotal}";

            // Creates the label dictionary on first use, so it is never null after this point.
            if (chartDiv.AxesLabels == null)
                chartDiv.AxesLabels = new Dictionary<string, TitleStruct>();

            if (isDelete)
            {
                isdelLong = true;
                isdelShort = true;
            }
            else
            {
                // A side with a zero or negative total is removed rather than drawn, and isDelete
                // removes both sides.
                isdelLong = ps.LongTotal <= 0;
                isdelShort = ps.ShortTotal <= 0;
            }

            if (isdelLong)
            {
                chartDiv.AxesLabels.Remove(labelLongKey);
            }
            else if (chartDiv.AxesLabels.ContainsKey(labelLongKey))
            {
                // Existing labels are updated in place. Because a struct-like TitleStruct would be
                // copied here, this relies on TitleStruct being a reference type.
                TitleStruct labelData = chartDiv.AxesLabels[labelLongKey];
                // Both long and short lines are placed at the same ps.AvgPrice.
                labelData.TitleField = ps.AvgPrice.ToString();
                labelData.LabelAnnotate = labelLongText;
            }
            else
            {
                TitleStruct labelData = new TitleStruct()
                {
                    StyleField = ELineTextField.LABEL_LONG,
                    ShowLabelLine = true,
                    LabelAnnotate = labelLongText,
                    TitleField = ps.AvgPrice.ToString(),
                };

                chartDiv.AxesLabels.Add(labelLongKey, labelData);
            }

            if (isdelShort)
            {
                chartDiv.AxesLabels.Remove(labelShortKey);
            }
            else if (chartDiv.AxesLabels.ContainsKey(labelShortKey))
            {
                TitleStruct labelData = chartDiv.AxesLabels[labelShortKey];
                labelData.TitleField = ps.AvgPrice.ToString();
                labelData.LabelAnnotate = labelShortText;
            }
            else
            {
                TitleStruct labelData = new TitleStruct()
                {
                    StyleField = ELineTextField.LABEL_SHORT,
                    ShowLabelLine = true,
                    LabelAnnotate = labelShortText,
                    TitleField = ps.AvgPrice.ToString(),
                };
                chartDiv.AxesLabels.Add(labelShortKey, labelData);
            }
        }

        private void SetAccountPositionSizeLabel()
        {
            // Collects positions of every trading account for every contract on the chart, then
            // draws them. With no graphs or no accounts, existing labels are left untouched.
            if (cKLineGraphList == null || cKLineGraphList.Count <= 0)
                return;

            //获取所有交易账户
            List<TradeAccountEntity> tradeAccList = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();
            if (tradeAccList == null || tradeAccList.Count <= 0) return;

            List<NativeTradeAccountID> allAccIdList = tradeAccList.Select(it => it.GetTradeAccount()).ToList();
            List<NativeCodeID> codeIdList = cKLineGraphList.Select(it => it.GoodsCode).ToList();
            List<PositionSizeEntity> pseList = DataManager.Instance.DataCenter.PsData.GetPositionSizeList(allAccIdList, codeIdList);

            SetAccountPositionSizeLabel(pseList);
        }


        /// <summary>
        /// 删除账户持仓线
        /// </summary>
        /// <param name="pseList"></param>
        public void SetAccountPositionSizeLabel(List<PositionSizeEntity> pseList, bool isDelete = false)
        {
            if (cKLineGraphList == null || cKLineGraphList.Count <= 0 || pseList == null)
                return;

            foreach (PositionSizeEntity ps in pseList)
            {
                // Positions are matched to layers by the contract's id. One position can label
                // several layers that show the same contract.
                var layerList = cKLineGraphList.Where(it => it.GoodsCode.id == ps.CodeID.id).Select(it => it.LayerId);
                foreach (int layerId in layerList)
                {
                    ChartDiv chartDiv = tradeChart.GetCandleDivByLayer(layerId);
                    SetAccountPositionSizeLabel(chartDiv, ps, layerId, isDelete);
                }
            }
        }


        /// <summary>
        /// 获取周期描述
        /// </summary>
        /// <param name="term"></param>
        /// <returns></returns>
        private string GetTermDescription(GoodsProperty.ETerm term, int nValue)
        {
            // Non-tick periods include the count, for example 5 with a minute description gives
            // "5…线". Tick shows only the description.
            if (term != GoodsProperty.ETerm.Tick)
                return $"{nValue}{term.GetDesciption()}线";
            else
                return term.GetDesciption();
        }


        /// <summary>
        /// 对K线图进行操作
        /// </summary>
        /// <param name="klineGraph"></param>
        public void ChangeGraph(CKLineGraph klineGraph)
        {
            var candlename = $"KLINE{klineGraph.LayerId}";
            var candle = tradeChart.GetDivByShapeID(candlename);
            // Reuses the div that held the old candle, falling back to div 0 when the shape is not
            // found.
            var divId = candle != null ? candle.DivID : 0;

            var shape = tradeChart.GetShape(candlename);
            tradeChart.DeleteShape(shape);
            // All period info is cleared, not just this layer's, before InitKLineChart sets it
            // again for this layer.
            tradeChart.ClearPeriodInfo();

            InitKLineChart(divId, klineGraph.LayerId, klineGraph.Seq, klineGraph.GoodsCode, klineGraph.Term, klineGraph.TermValue);

            ChangeDetailCodeID(klineGraph.GoodsCode);

            isMasterKLineDataInited = true;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearData(CKLineGraph klineGraph)
        {
            if (tradeChart == null) return;
            tradeChart.ResetChartDivYScaleRangleType();
            string candlename = $"KLINE{klineGraph.LayerId}";
            var candleShape = tradeChart.GetShape(candlename);
            candleShape?.ClearData(false);

            ClearZigZagShape(klineGraph.LayerId);

            string plotDsName = $"INDICATOR{klineGraph.LayerId}PlotDs";
            var indicatorShape = tradeChart.GetShape(plotDsName);
            indicatorShape?.ClearData(false);

            DeleteRegionSatistics();
        }

        public void ClearData(CSignalGraph signalGraph)
        {
            if (tradeChart == null) return;
            tradeChart.DeleteShape(ShapeType.Trend);
            tradeChart.RefreshGraph();
        }

        public void ClearZigZagShape(int layerId)
        {
            string zgzagName = $"DynamicZigZag{layerId}";
            var shape = tradeChart.GetShape(zgzagName);
            shape?.ClearData(false);
        }

        public void SetStyle(CKLineGraph klineGraph, ZenleTec.Modules.Entities.TradeUnit.EKLineType klinestyle, Color upcolor, Color downcolor, Color udcolor, Color ddcolor)
        {
            if (klineGraph.Term == GoodsProperty.ETerm.Tick)
            {
                return;
            }
            var div = tradeChart.GetCandleDivByLayer(klineGraph.LayerId);
            if (div != null)
            {
                List<SELREREX.TradeChart.BaseShape> shapes = tradeChart.ShapeManager.GetShapes(div.DivID);
                foreach (var item in shapes)
                {
                    if (item is SELREREX.TradeChart.CandleShape candleShape)
                    {
                        ChartHelper.SetCandleStyle(candleShape, klinestyle, upcolor, downcolor, udcolor, ddcolor);
                    }
                }
            }
            tradeChart.RefreshGraph();
        }

        public void ClearData(CIndicatorGraph cIndicatorGraph)
        {
            if (tradeChart == null) return;
            tradeChart.ClearIndicatorData(cIndicatorGraph.Indicatorinfo.Code);
            // Rows left empty after the indicator's data is removed are dropped, and the cross
            // index is reset afterwards so the crosshair does not point past the remaining rows.
            tradeChart.DataSource.Default.ClearNullRowData();
            cIndicatorGraph.IsCleared = true;
            tradeChart.ResetCrossIndex();
        }

        // 指标
        internal void DeleteIndicatorData(CIndicatorGraph cIndicatorGraph)
        {
            // The graph is removed from the list before its chart indicator is deleted.
            // RefreshData is then run for the removed graph.
            cIndicatorGraphList.Remove(cIndicatorGraph);
            tradeChart.DeleteIndicator(cIndicatorGraph.Indicatorinfo.Code);
            DeleteTBIndicatorData(cIndicatorGraph);
        }

        // 指标
        internal void DeleteTBIndicatorData(CIndicatorGraph cIndicatorGraph)
        {
            RefreshData(cIndicatorGraph);
        }
        #endregion
    }

}
