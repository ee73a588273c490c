/*
 * Places a single filled up-arrow mark at a record and value on one chart division. JudgeSelect
 * and DrawPlot both get the arrow's area from CommonUtils for a size of 10. JudgeSelect uses
 * control coordinates, while DrawPlot first shifts them into the division's local drawing area.
 * StartMove snapshots the mark, and Moving snaps it to the hovered record and value, clamped to
 * the visible range.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SELREREX.TradeChart
{
    public class PlotUpArrow : PlotBase
    {
        /// <summary>
        /// Sets the plot kind and its display text.
        /// </summary>
        public PlotUpArrow()
        {
            base.LineType = EPlotType.UpArrow;
            this.Desc = "标注↑";
        }

        public override bool JudgeSelect()
        {
            if( PointList.Count == 0 )
            {
                return false;
            }
            double val = PointList[0].Value;
            int key = Graph.GetRecordByXValue( PointList[0].Key ) - 1;
            float x = Graph.GetX( key );
            float y = Graph.GetY( this.OwnedDivID, val, null, null );

            // The hit area is the arrow's bounding rectangle from CommonUtils, not its exact
            // outline, so clicks in the rectangle's empty corners also select it.
            RectangleF rcMarkMain = CommonUtils.GetSignaleMarkScope( x, y, 10.0f, MarkStyle.UpArrow );
            Point mp = Graph.GetCrossHairPoint();
            if( rcMarkMain.Contains( mp ) )
            {
                return true;
            }
            return false;
        }

        public override void StartMove()
        {
            if( PointList.Count == 0 )
            {
                return;
            }
            Graph.Cursor = Cursors.Hand;

            // Keeps the mark as it was at drag start in BeginMoveValue. Moving itself only reads
            // the current crosshair.
            BeginMoveValue.Clear();
            BeginMoveValue.Add( PointList[0] );
        }

        public override void Moving()
        {
            if( PointList.Count == 0 )
            {
                return;
            }
            Point mp = Graph.GetCrossHairPoint();
            ChartDiv cd = Graph.DicChartDiv[this.OwnedDivID];
            // Positions over the title band or the x scale are ignored, so the mark keeps its last
            // valid spot.
            if( mp.Y < cd.DisplayRectangle.Y + cd.TitleHeight || mp.Y > cd.DisplayRectangle.Bottom - cd.XScale.Height )
            {
                return;
            }
            int pos = Graph.GetMouseOverIndex();
            double movePos = Graph.GetMouseOverValue();
            if( pos < 0 )
            {
                pos = 0;
            }
            if( pos > Graph.LastVisibleRecord - 1 )
            {
                pos = Graph.LastVisibleRecord - 1;
            }
            // The arrow jumps to the hovered record's key and the value under the mouse, not by an
            // offset from where the drag began.
            PointList[0] = new PlotMark( 0, Convert.ToDouble( Graph.DataSource.Default.GetRow( pos )[Graph.XScaleField] ), movePos );
        }

        public override bool InitPlot( Point mp )
        {
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int pos = Graph.GetIndexByPoint( mp );
                double val = Graph.GetValueByPoint( mp );
                double key = Convert.ToDouble( Graph.DataSource.Default.GetRow( pos )[Graph.XScaleField] );
                PointList.Clear();
                PointList.Add( new PlotMark( 0, key, val ) );
                return true;
            }
            return false;
        }

        public override void DrawPlot( Graphics g, List<PlotMark> pList, Color curColor )
        {
            if( pList.Count == 0 )
            {
                return;
            }
            ChartDiv cd = Graph.DicChartDiv[this.OwnedDivID];
            // Sets antialiasing on the shared Graphics object. The setting stays in effect for
            // anything drawn after this on the same object.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Brush br = new SolidBrush( curColor );
            Pen pr = new Pen( br );
            pr.Width = ( float )LineWidth;
            if( LineStyle != null )
            {
                pr.DashPattern = LineStyle;
            }
            double val = pList[0].Value;

            int key = Graph.GetRecordByXValue( pList[0].Key ) - 1;
            float x = Graph.GetX( key ) - Graph.ChartLeftAreaWidth;
            float y = Graph.GetY( this.OwnedDivID, val, null, null ) - cd.DisplayRectangle.Y - cd.TitleHeight;

            using( GraphicsPath path = CommonUtils.GetMarkShape( x, y, 10.0f, MarkStyle.UpArrow ) )
            {
                g.FillPath( br, path );
            }
            if( Selected )
            {
                RectangleF rc = CommonUtils.GetSignaleMarkScope( x, y, 10, MarkStyle.UpArrow );
                // The selection outline is one pixel wider on each side and one pixel taller than
                // the hit rectangle.
                g.DrawRectangle( pr, rc.X - 1, rc.Y, rc.Width + 2, rc.Height + 1 );
            }
            br.Dispose();
            pr.Dispose();
        }
    }
}
