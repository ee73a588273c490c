/*
 * Defines the shared base for chart drawings. Each plot keeps its anchor points as PlotMark pairs
 * of an x-scale value and a price, and converts them to pixels through its Graph whenever it is
 * drawn, hit-tested or moved. A host calls InitPlot at a mouse point, then JudgeSelect, StartMove
 * and Moving while dragging. StartMove snapshots the anchors into BeginMoveValue so Moving can
 * offset from them. DrawPlotToImage paints the plot in CurColor and, while Selected, adds handle
 * circles through DrawSelectedState; PlotZOrderCompare sorts plots by ZOrder, and OnDeleted raises
 * PlotDeleted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SELREREX.TradeChart
{

    public abstract class PlotBase
    {
        public event PlotDeletedDelegate PlotDeleted;

        public enum PlotState
        {
            /// <summary>
            /// 已经初始化
            /// </summary>
            Inited = 0,
            /// <summary>
            ///  正在编辑状态
            /// </summary>
            IsEditing = 1,
            /// <summary>
            /// 已经编辑完成
            /// </summary>
            Done = 2
        };
        /// <summary>
        /// Radius in pixels of the handle circles that DrawSelectedState draws around each anchor.
        /// </summary>
        protected int R = 6;    
        public string Desc { get; set; } = "";
        public string PlotName { get; set; } = "";
        public int HitWidth { get; set; } = 10;
        public Color LineColor { get; set; } = GdiHelper.Red;
        public Color? SelectedColor { get; set; } = Color.FromArgb(220, 220, 10);
        public int LineWidth { get; set; } = 1;
        public EPlotType LineType { get; set; } = EPlotType.Trend;
        /// <summary>
        /// Anchor points in plot order. Key is a value of Graph.XScaleField for a row and Value is
        /// the price, so anchors stay on their bars when the view scrolls or rescales.
        /// </summary>
        public List<PlotMark> PointList { get; set; } = new List<PlotMark>();
        public List<PlotMark> BeginMoveValue { get; set; } = new List<PlotMark>();    //BeginMove时，锁定的坐标点
        public bool IsVisible { get; set; } = true;
        /// <summary>
        /// Key into Graph.DicChartDiv. It must name an existing div before any drawing or moving,
        /// because those methods index the dictionary with it directly.
        /// </summary>
        public int OwnedDivID { get; set; } = -1;          //图区ID   
        public bool IsEndByLeftButton { get; set; } = true;
        public PlotBase()
        {

        }
        public TradeChart Graph
        {
            get;
            set;
        }

        /// <summary>
        /// Color used for painting. It is LineColor normally; when Selected, it is SelectedColor if
        /// set, otherwise the result of CommonUtils.RevertColor on LineColor. Setting SelectedColor
        /// to null switches to that fallback.
        /// </summary>
        public Color CurColor
        {
            get
            {
                if (Selected)
                {
                    if (this.SelectedColor != null)
                        return this.SelectedColor.Value;
                    else
                        return CommonUtils.RevertColor(this.LineColor);
                }
                else
                {
                    return LineColor;
                }
            }
        }

        public float[] LineStyle
        {
            get;
            set;
        }

        public PlotMark CurrentPlotMark
        {
            get;
            set;
        }

        public Point BeginMovePoint
        {
            get;
            set;
        }

        public Point? BeginStorePoint
        {
            get;
            set;
        }
        /// <summary>
        /// BeginMove操作类型： 0-TrendMove; 1-PointMove
        /// </summary>
        public int ActionType
        {
            get;
            set;
        }

        public bool Selected
        {
            get;
            set;
        }

        public bool IsLocked
        {
            get;
            set;
        }
        
        public int ZOrder
        {
            get;
            set;
        }

        public PlotState State
        {
            get;
            set;
        }

        public bool CanIndicator
        {
            get;
            set;
        }
        /// <summary>
        ///判断鼠标是否位于画线上面
        /// </summary>
        /// <returns></returns>
        public abstract bool JudgeSelect();
        /// <summary>
        /// 起始移动
        /// </summary>
        public abstract void StartMove();
        /// <summary>
        /// 正在移动
        /// </summary>
        public abstract void Moving();

        public virtual  bool IsMoveFromChart()
        {
            return false;
        }

        /// <summary>
        /// Orders plots by ascending ZOrder, so after List.Sort lower values come first.
        /// </summary>
        public class PlotZOrderCompare : IComparer<PlotBase>
        {
            public int Compare(PlotBase x, PlotBase y)
            {
                return x.ZOrder.CompareTo(y.ZOrder);
            }
        }

        /// <summary>
        /// 画线时的初始化
        /// </summary>
        /// <returns></returns>
        public abstract bool InitPlot(Point mp);

        public virtual void DrawSelectedState(Graphics g, Color curColor)
        {
            // Each anchor is mapped to pixels local to its div. The record index is the 1-based
            // result of GetRecordByXValue minus 1, and the left area width, div top and title
            // height are subtracted, matching the frame that DrawPlot implementations use.
            PointF[] pfa = new PointF[this.PointList.Count];
            ChartDiv cd = Graph.DicChartDiv[this.OwnedDivID];
            for (int i = 0; i < PointList.Count; i++)
            {
                PlotMark pm = PointList[i];
                float y = Graph.GetY(OwnedDivID, pm.Value) - cd.DisplayRectangle.Y - cd.TitleHeight;
                int recordIndex = Graph.GetRecordByXValue(pm.Key) - 1;
                float x = Graph.GetX(recordIndex) - Graph.ChartLeftAreaWidth;
                pfa[i] = new PointF(x, y);
            }

            using (Pen pen = new Pen(curColor))
            {
                for (int i = 0; i < pfa.Length; i++)
                {
                    PointF p = pfa[i];
                    // Circles start R pixels up and left of each anchor; with LineWidth 1 the box
                    // is 2R wide, so the circle is centered on the anchor.
                    g.DrawEllipse(pen, p.X - R, p.Y - R, LineWidth * 2 * R, LineWidth * 2 * R);
                }
            }
        }

        /// <summary>
        /// Paints the plot first so the selection handles land on top of it.
        /// </summary>
        public void DrawPlotToImage(Graphics g)
        {
            DrawPlot(g, this.PointList, this.CurColor);
            if (Selected)
            {
                DrawSelectedState(g, this.CurColor);
            }
        }

        public abstract void DrawPlot(Graphics g, List<PlotMark> pList,Color curColor);

        /// <summary>
        /// Raises PlotDeleted with this plot; nothing happens when no handler is attached.
        /// </summary>
        public virtual void OnDeleted()
        {
            if (this.PlotDeleted != null)
                this.PlotDeleted(this);
        }

        /// <summary>
        /// One anchor: Index is its position in the plot, Key is an x-scale value that
        /// GetRecordByXValue turns back into a record, and Value is the y-axis price.
        /// </summary>
        public class PlotMark
        {
            public PlotMark(int index, double key, double value)
            {
                Index = index;
                Key = key;
                Value = value;
            }

            public int Index { get; set; }
            public double Key { get; set; }
            public double Value { get; set; }
        }
    }
}
