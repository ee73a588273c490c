/*
 * Base for chart shapes bound to a TradeChart through RenderContext and to a ChartDiv looked up by
 * DivID. It holds the data column name (ShapeID), selection state and display settings. It also
 * defines the hit-test and drawing methods that subclasses implement, plus ClearData for the
 * shape's columns. LayerID and DivTitleHeight read through to the div when one is found.
 */
using BriviVik.Entities.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
    public abstract class BaseShape
	{
	    public long ShapeIndex { get; set; }

        /// <summary>
        /// Sorts by descending SelectOrder, so the shape with the highest selection serial comes
        /// first.
        /// </summary>
        public class ShapeOrderCompare:IComparer<BaseShape>
        {
            public int Compare(BaseShape x, BaseShape y)
            {
                return y.SelectOrder.CompareTo(x.SelectOrder);
            }
        }
        public TradeChart RenderContext { get; set; }
		public string ShapeID { get; set; }
        /// <summary>
        /// -1 until assigned; GetChartDiv passes it straight to RenderContext.
        /// </summary>
        public int DivID { get; set; } = -1;
        private int layerID = -1;
		
	    /// <summary>
	    /// The getter prefers the div's layer. The setter always stores the value locally and also
	    /// pushes it to the div when one exists, so a value set before the div is reachable is kept
	    /// only locally.
	    /// </summary>
	    public int LayerID
	    {
	        get
	        {
	            var chartDiv = GetChartDiv();
	            if (chartDiv != null)
	            {
	                return chartDiv.LayerID;
	            }
	            return layerID;
	        }
	        set
	        {
	            layerID = value;
	            var chartDiv = GetChartDiv();
	            if (chartDiv != null)
	            {
	                chartDiv.LayerID = layerID;
	            }
	        }
	    }

	    public string GroupID { get; set; }
		/// <summary>
		/// 动态增加的属性
		/// </summary>
		public int Seq { get; set; }
		public long DataID { get; set; }
        public bool CanDelete { get; set; } = true;
        public bool CanMove { get; set; } = true;
 
        public bool IsSelected { get; set; }
        public int ZOrder { get; set; }
		public int MaxRecord { get; set; }
		public int MinRecord { get; set; }
		public ShapeType ShapeType { get; set; }
		public bool IsSimleSelected { get; set; }
		public int SelectedBarIndex { get; set; }
        public int Digit { get; set; } = 2;
		/// <summary>
		/// Disposed in the finalizer rather than through IDisposable.
		/// </summary>
		private Brush selBrush = new SolidBrush(GdiHelper.ForeColor);
		public virtual Brush SelBrush
		{
			get { return selBrush; }
		}

		/// <summary>
		/// -1 until HitSelectShape in a subclass assigns a serial number.
		/// </summary>
		public int SelectOrder { get; set; } = -1;
		/// <summary>
		/// 当画图形时存放额外列的名称
		/// 在删除图形的时候一并删除这些列，例如舆情分析，ZGKW在保存时分成两个列，一个存ID，一个存值。
		/// 在删除图形的时候一并删除这两个列
		/// </summary>
		public List<string> ExtraFiled { get; set; }
		public bool ShowAxesLabels { get; set; }

	    public bool DisplayTitle { get; set; } = true;

	    /// <summary>
	    /// 0 when no div is found.
	    /// </summary>
	    public int DivTitleHeight
	    {
	        get
	        {
	            var div = GetChartDiv();
	            if (div != null)
	            {
	                return div.TitleHeight;
	            }
	            return 0;
	        }
	    }

	    public bool IsVisible { get; set; } = true;
	    public bool HasZeroLine { get; set; }
        public string Title { get; set; } = "";
        public bool IsCalcMaxMin { get; set; } = true;

		public OverriedCoordinateInfo OcInfo { get; set; }


		public event ShapeMouseDoubleClickDelegate DoubleClick;

        public Color Color { get; set; } = GdiHelper.ForeColor;
		/// <summary>
		/// 显示图例时用到的标签
		/// </summary>
	    public string LabelFlag { get; set; } = "Shape.LabelFlag." + CommonUtils.GetGuid();

	    /// <summary>
		/// legend 图例信息
		/// </summary>
		public LegendItem Legend { get; set; } = new LegendItem();
        public bool ShowLegend { get; set; } = true;


        public BaseShape()
		{
		    // Each instance takes a serial number at construction.
		    this.ShapeIndex = CommonUtils.SerialNumber;
		}

        ~BaseShape()
		{
			if (selBrush != null)
			{
				selBrush.Dispose();
				selBrush = null;
			}
			
		}

		public ChartDiv GetChartDiv()
		{
		    // Returns null when RenderContext is not set.
		    return RenderContext?.GetChartDiv(DivID);
		}

		#region 方法
		public abstract bool HitSelectShape(ChartDiv chartDiv, int curIndex, int mpY);

		/// <summary>
		/// Does nothing without a data source. isRemoveColumn drops the ShapeID column and each
		/// ExtraFiled column; otherwise only their data is cleared.
		/// </summary>
		public virtual void ClearData(bool isRemoveColumn = false)
		{
			if (RenderContext.DataSource == null || RenderContext.DataSource.Default == null) return;
			if (isRemoveColumn)
				RenderContext.DataSource.Default.RemoveColumn(ShapeID);
			else
				RenderContext.DataSource.Default.ClearColumnData(ShapeID);
			if (ExtraFiled != null && ExtraFiled.Count > 0)
			{
				foreach (var extraField in ExtraFiled)
				{
					if (isRemoveColumn)
						RenderContext.DataSource.Default.RemoveColumn(extraField);
					else
						RenderContext.DataSource.Default.ClearColumnData(extraField);
				}
			}
		}

		/// <summary>
		/// 绘制图形
		/// </summary>
		public abstract void DrawShape(Graphics g, ChartDiv div);

		public abstract void DrawSampleShape(Graphics g, ChartDiv div);


	    /// <summary>
	    /// Does nothing when no handler is attached.
	    /// </summary>
	    public void RaiseDoubbleClick(ShapeMouseDoubleClickEventArgs e)
	    {
	        DoubleClick?.Invoke(this, e);
	    }
		#endregion
		/// <summary>
		/// Empty hooks; subclasses override the ones they need.
		/// </summary>
		public virtual void OnMouseDown(MouseEventArgs e) { }
		public virtual void OnMouseMove(MouseEventArgs e) { }
		public virtual void OnMouseUp(MouseEventArgs e) { }
		public virtual void OnMouseWheel(MouseEventArgs e) { }
		public virtual void OnSizeChange(EventArgs e) { }
        
	}
}
