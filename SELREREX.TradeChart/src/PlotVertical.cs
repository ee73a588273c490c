/*
 * Implements a vertical line anchored to one record on a chart division. InitPlot stores a single
 * mark built from the hovered record's key and the clicked value. JudgeSelect and DrawPlot use
 * only the key's x position, and the drawn line spans the full height of the division's workspace.
 * StartMove shows a hand cursor and snapshots the mark, and Moving snaps it to the hovered record,
 * clamped to the visible range.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace SELREREX.TradeChart
{
    public class PlotVertical : PlotBase
    {
        public PlotVertical()
        {
            // Sets the plot kind and its display text.
            base.LineType = EPlotType.Vertical;

            this.Desc = "垂直线";
        }

        public override bool InitPlot( Point mp )
        {
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int idx = Graph.GetMouseOverIndex();
                // Creation fails when the hovered record is outside 0..LastVisibleRecord-1, so
                // GetRow below reads a visible row.
                if (( idx < 0) ||( idx > Graph.LastVisibleRecord - 1 ))
                {
                    return false;
                }
                int idx1 = idx;
                ChartDiv cd = Graph.DicChartDiv[this.OwnedDivID];
                double key1 = Convert.ToDouble( Graph.DataSource.Default.GetRow( idx1 )[Graph.XScaleField] );

                PointList.Clear();
                // The value is stored with the mark, but drawing and hit-testing look only at the
                // key.
                double val1 = Graph.GetValueByPoint( mp );
                PointList.Add( new PlotMark( 0, key1, val1 ) );
                return true;
            }
            return false;
        }

        public override bool JudgeSelect()
        {
            if( PointList.Count == 0 )
            {
                return false;
            }
            Point mp = Graph.GetCrossHairPoint();
            // Only x matters: any crosshair y within 2.5 line widths of the line's column selects
            // it. With LineWidth 2 that is plus or minus 5 px.
            int idx = Graph.GetRecordByXValue( PointList[0].Key ) - 1;
            float x1 = Graph.GetX( idx );
            if( mp.X >= x1 - LineWidth * 2.5 && mp.X <= x1 + LineWidth * 2.5 )
            {
                return true;
            }
            return false;
        }

        public override void StartMove()
        {
            if (PointList.Count == 0)
            {
                return;
            }
            Point mp = Graph.GetCrossHairPoint();
            // The start point and snapshot are recorded, but Moving does not read them; it uses
            // the hovered record directly.
            BeginMovePoint = mp;
            ActionType = 0;
            Graph.Cursor = Cursors.Hand;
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
            // Over the title band or the x scale the move is ignored and the line stays on its
            // last record.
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
            // The line jumps to the hovered record's key. The stored value also follows the mouse,
            // although it does not change the drawing.
            PointList[0] = new PlotMark( 0, Convert.ToDouble( Graph.DataSource.Default.GetRow( pos )[Graph.XScaleField] ), movePos );

        }

        public override void DrawPlot( Graphics g, List<PlotMark> pList, Color curColor )
        {
            if( pList.Count == 0 )
            {
                return;
            }
            ChartDiv cd = Graph.DicChartDiv[this.OwnedDivID];
            int key1Idx = Graph.GetRecordByXValue( pList[0].Key ) - 1;

            // The x is shifted by ChartLeftAreaWidth into the division's local drawing
            // coordinates.
            float x1 = Graph.GetX( key1Idx ) - Graph.ChartLeftAreaWidth;

            Brush br = new SolidBrush( curColor ); 
            Pen pr = new Pen( br );
            pr.Width = ( float )LineWidth;
            if( LineStyle != null )
            {
                pr.DashPattern = LineStyle;
            }
            // Runs from the top of the workspace (y 0) to its full height, so the line always
            // spans the whole division.
            g.DrawLine( pr, x1, 0, x1, Graph.GetWorkSpaceY( this.OwnedDivID, null ) );

            pr.Dispose();
            br.Dispose();
        }
    }
}
