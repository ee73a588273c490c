/*
 * Groups the chart shapes that make up one indicator, records which chart divs it has placed them
 * on, and removes or empties them again. The two Init overloads look a plot up by name in the
 * graph's ShapeManager and build a new shape only when none exists; each new shape gets its layer
 * and group and is stored in ShapeList under its plot name. AddIndicatorShape registers shapes the
 * caller has already built, keyed by ShapeID. Graph must be set first, or Init returns null and
 * Remove and ClearData do nothing. Remove deletes the shapes and drops divs left empty, while
 * ClearData keeps the shapes and clears only their data.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
    public class Indicator
    {
        /// <summary>
        /// Owning chart, supplying DicChartDiv, ShapeManager and the Add/Delete calls; while it is
        /// null every method that needs it bails out early.
        /// </summary>
        TradeChart graph = null;
        public TradeChart Graph
        {
            get { return graph; }
            set { graph = value; }
        }
        string code = "";
        public string ID { get; private set; }
        public string Code
        {
            get { return code; }
            private set { code = value; }
        }
        string name = "";
        public string Name
        {
            get { return name; }
            private set { name = value; }
        }
        string indDesc = "";
        public string IndDesc
        {
            get { return indDesc; }
            set { indDesc = value; }
        }
        /// <summary>
        /// The constructor stores the caller's dictionary reference, so later changes made through
        /// either reference are seen by both.
        /// </summary>
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        public Dictionary<string, string> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
        //指标图形列表, string类型是plotName, BaseShape是图形对象
        Dictionary<string, BaseShape> shapeList = new Dictionary<string, BaseShape>();
        public Dictionary<string, BaseShape> ShapeList
        {
            get { return shapeList; }
            private set { shapeList = value; }
        }
        /// <summary>
        /// The public field and the DiveIDList property expose the same list of div ids; AddDivID
        /// keeps it free of duplicates, and UpdateDivID replaces it wholesale.
        /// </summary>
        public List<int> diveIDList = new List<int>();
        public List<int> DiveIDList
        {
            get { return diveIDList; }
            set { diveIDList = value; }
        }
        /// <summary>
        /// Extra div id, default -1, that Remove checks on its own after the ids in DiveIDList.
        /// </summary>
        int divID1 = -1;
        public int DivID1
        {
            get { return divID1; }
            set { divID1 = value; }
        }
        public MarkStyle Icon { get; set; }
        /// <summary>
        /// Taken from CommonUtils.SerialNumber once, at construction.
        /// </summary>
        public int SerialID { get; private set; }

        /// <summary>
        /// Kept as a field rather than a property, so ResetTitleRectangle can set its members in
        /// place on the stored struct.
        /// </summary>
        public Rectangle TitleRectangle = new Rectangle();

        public Indicator(string id, string code, string name, Dictionary<string, string> parameters)
        {
            ID = id;
            Code = code;
            Name = name;
            Parameters = parameters;

            SerialID = CommonUtils.SerialNumber;
        }

        /// <summary>
        /// Returns null when Graph is unset or divId is not a key of DicChartDiv. The div is
        /// recorded before the lookup, so it is tracked even when the shape already exists. An
        /// existing shape is returned unchanged and is not added to ShapeList; an unrecognised
        /// plotType yields null.
        /// </summary>
        public BaseShape Init(string plotName, string displayName, string plotType, int divId, int layerId, string groupID, bool showAxesLabels = true)
        {
            if (Graph == null)
            {
                return null;
            }
            if (!Graph.DicChartDiv.ContainsKey(divId))
            {
                return null;
            }
            AddDivID(divId);

            BaseShape shape = null;
            ChartDiv div = Graph.DicChartDiv[divId];

            // Lookup is by plot name across the whole graph, not only within the target div.
            shape = Graph.ShapeManager.GetShape(plotName);
            if (shape == null)
            {
                switch (plotType)
                {
                    case "Numeric":
                        shape = Graph.AddLine(plotName, div.DivID);
                        if (shape != null)
                        {
                            shape.ShowAxesLabels = showAxesLabels;
                        }

                        LineShape ls = shape as LineShape;
                        if (ls != null)
                        {
                            ls.Title = displayName;
                        }
                        break;

                    // These three plot types all become a mark shape, with IsCalcMaxMin turned
                    // off.
                    case "Bool":
                    case "String":
                    case "Commentary":
                        shape = Graph.AddExtMarkShape(plotName, displayName, div.DivID);
                        shape.IsCalcMaxMin = false;
                        break;
                }

                if (shape != null)
                {
                    shape.LayerID = layerId;

                    shape.GroupID = groupID;

                    // Removing first replaces a stale entry under the same name; Dictionary.Add
                    // would throw on a duplicate key.
                    if (ShapeList.ContainsKey(plotName))
                    {
                        ShapeList.Remove(plotName);
                    }
                    ShapeList.Add(plotName, shape);
                }
            }

            // A non-empty title rectangle is zeroed whenever shapes may have changed, so it no
            // longer holds its old bounds.
            if (!TitleRectangle.IsEmpty)
            {
                ResetTitleRectangle();
            }

            return shape;
        }

        /// <summary>
        /// Returns null, not an empty result, when Graph is unset or the div is unknown, so callers
        /// must check for null before reading Shape or IsExist. IsExist is true only when a shape
        /// with this plot name was already in the graph; in that case it is returned as is and not
        /// added to ShapeList.
        /// </summary>
        public Common.InitShapeRet Init(string plotName, string displayName, EPlotItemType plotItemType, int divId, int layerId, string groupID, bool showAxesLabels = true)
        {
            Common.InitShapeRet ret = new Common.InitShapeRet();

            if (Graph == null)
            {
                return null;
            }
            if (!Graph.DicChartDiv.ContainsKey(divId))
            {
                return null;
            }
            AddDivID(divId);

            ChartDiv div = Graph.DicChartDiv[divId];

            BaseShape shape = Graph.ShapeManager.GetShape(plotName);
            if (shape == null)
            {
                bool isMain = false;
                // Checked before the new shape is added, so only the first shape placed in an
                // empty div counts as main, and its ZOrder is copied to div.MainZorder below.
                if (Graph.ShapeManager.GetShapes(div.DivID).Count == 0)
                {
                    isMain = true;
                }

                switch (plotItemType)
                {
                    case EPlotItemType.PlotType_Line:
                        shape = Graph.AddLine(plotName, div.DivID);
                        if (shape != null)
                        {
                            shape.ShowAxesLabels = showAxesLabels;
                        }

                        LineShape ls = shape as LineShape;
                        if (ls != null)
                        {
                            ls.Title = displayName;
                        }
                        break;

                    // A bar plot is a LineShape switched to LineType.Bar with IsDrawZero set.
                    case EPlotItemType.PlotType_Bar:
                        shape = Graph.AddLine(plotName, div.DivID);
                        if (shape != null)
                        {
                            shape.ShowAxesLabels = showAxesLabels;
                        }

                        LineShape bls = shape as LineShape;
                        if (bls != null)
                        {
                            bls.Title = displayName;
                            bls.LineType = LineType.Bar;
                            bls.IsDrawZero = true;
                        }
                        break;

                    // The four series names join plotName, the price word and layerId; for
                    // plotName "K" and layerId 2 they are "KOPEN2", "KCLOSE2", "KHIGH2" and
                    // "KLOW2". The div is flagged as main even if it already held other shapes.
                    case EPlotItemType.PlotType_Kline:
                        string open = plotName + "OPEN" + layerId;
                        string close = plotName + "CLOSE" + layerId;
                        string high = plotName + "HIGH" + layerId;
                        string low = plotName + "LOW" + layerId;

                        div.IsMain = true;

                        shape = Graph.AddCandle(plotName, open, high, low, close, div.DivID);
                        if (shape != null)
                        {
                            shape.ShowAxesLabels = showAxesLabels;
                        }

                        CandleShape cs = shape as CandleShape;
                        if (cs != null)
                        {
                            cs.Title = displayName;
                        }
                        break;

                    case EPlotItemType.PlotType_String:
                    case EPlotItemType.PlotType_Icon:
                    case EPlotItemType.PlotType_Button:
                        // The mark shape is created with an empty display name, and the title is
                        // set on it afterwards.
                        shape = Graph.AddExtMarkShape(plotName, "", div.DivID);
                        (shape as ExtensionMarkShape).Title = displayName;
                        break;

                    case EPlotItemType.PlotType_Table:
                        // A table turns off the grid of its whole div and is made immovable.
                        shape = Graph.AddTable(plotName, div.DivID);
                        div.ShowGrid = false;
                        TableShape ts = shape as TableShape;
                        if (ts != null)
                        {
                            ts.Title = displayName;
                            ts.CanMove = false;
                        }
                        break;
                }

                if (shape != null)
                {
                    shape.LayerID = layerId;

                    shape.GroupID = groupID;

                    if (ShapeList.ContainsKey(plotName))
                    {
                        ShapeList.Remove(plotName);
                    }
                    ShapeList.Add(plotName, shape);

                    if (isMain)
                    {
                        div.MainZorder = shape.ZOrder;
                    }
                }
            }
            else
            {
                ret.IsExist = true;
            }

            ret.Shape = shape;

            if (!TitleRectangle.IsEmpty)
            {
                ResetTitleRectangle();
            }

            return ret;
        }

        /// <summary>
        /// 主要是扩展类用，添加传入的Shape
        /// 主要属性使用方法调用者设置
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="layerId"></param>
        /// <param name="groupID"></param>
        public void AddIndicatorShape(BaseShape shape, int layerId, string groupID)
        {
            // Unlike Init, the entry is keyed by shape.ShapeID, and any earlier entry under that
            // id is replaced. The shape is not added to the graph or its div here.
            if (shape == null)
            {
                return;
            }

            shape.LayerID = layerId;
            shape.GroupID = groupID;
            if (ShapeList.ContainsKey(shape.ShapeID))
            {
                ShapeList.Remove(shape.ShapeID);
            }
            ShapeList.Add(shape.ShapeID, shape);

            if (!TitleRectangle.IsEmpty)
            {
                ResetTitleRectangle();
            }
        }
        public void ResetTitleRectangle()
        {
            // Zeroing all four members makes IsEmpty true, so the Init and AddIndicatorShape
            // checks skip this until the rectangle is set again.
            TitleRectangle.X = 0;
            TitleRectangle.Y = 0;
            TitleRectangle.Width = 0;
            TitleRectangle.Height = 0;
        }

        public bool ContainDivID(int diveID)
        {
            return DiveIDList.Contains(diveID);
        }
        /// <summary>
        /// Adds a div id only if it is absent, so repeated Init calls on one div leave a single
        /// entry.
        /// </summary>
        public void AddDivID(int divID)
        {
            if (!ContainDivID(divID))
            {
                DiveIDList.Add(divID);
            }
        }
        /// <summary>
        /// Discards every tracked div and keeps at most the one given; -1 leaves the list empty.
        /// </summary>
        public void UpdateDivID(int divID)
        {
            DiveIDList.Clear();

            if (divID != -1)
            {
                //子图号从0开始
                DiveIDList.Add(divID);
            }
        }
        /// <summary>
        ///  移除指标，要这个函数可以删除shape
        /// </summary>
        public void Remove()
        {
            if (Graph == null)
            {
                return;
            }
            // Every shape this indicator tracks is deleted from the graph, including ones added
            // through AddIndicatorShape.
            foreach (BaseShape shape in ShapeList.Values)
            {
                Graph.DeleteShape(shape);
            }

            foreach (int divId in DiveIDList)
            {
                // A tracked div is dropped only once no shapes remain in it, since other
                // indicators may still draw there; the remaining div heights are then readjusted.
                if (Graph.DicChartDiv.ContainsKey(divId) && Graph.ShapeManager.GetShapes(divId).Count == 0)
                {
                    Graph.DicChartDiv.Remove(divId);
                    CommonUtils.AdjustAllDivHeight(Graph);
                }
            }

            if (Graph.DicChartDiv.ContainsKey(DivID1) && Graph.ShapeManager.GetShapes(DivID1).Count == 0)
            {
                Graph.DicChartDiv.Remove(DivID1);
                CommonUtils.AdjustAllDivHeight(Graph);
            }

            // ShapeList is emptied, but DiveIDList and DivID1 keep their values.
            ShapeList.Clear();

            //防止有些shape被一些函数隐藏了
            foreach (ChartDiv div in Graph.DicChartDiv.Values.ToList())
            {
                if (Graph.ShapeManager.GetShapes(div.DivID).Count == 0)
                {
                    Graph.RemoveChartDiv(div.DivID);
                }
            }
        }
        /// <summary>
        /// 清除数据，要这个函数shape还在
        /// </summary>
        public void ClearData()
        {
            if (Graph == null)
            {
                return;
            }

            // Each shape's data is cleared with ClearData(false), while the shape stays both in
            // the graph and in ShapeList.
            foreach (BaseShape shape in ShapeList.Values)
            {
                shape.ClearData(false);
            }
        }
    }
}
