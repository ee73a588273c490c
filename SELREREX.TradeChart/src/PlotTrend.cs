/*
 * Implements a two-point trend line on one chart division: it is created at the hovered record,
 * then hit-tested, dragged and drawn. InitPlot puts both marks on the same record. GetParam turns
 * the two marks into a screen-space slope and intercept, and JudgeSelect, StartMove and DrawPlot
 * all branch on whether that pair exists. StartMove must run before Moving, because it records the
 * drag start point and sets ActionType (0 moves the whole line, 1 or 2 moves one endpoint) and
 * CurrentPlotMark, which Moving reads. A sloped line is drawn across the full workspace width, and
 * a line whose marks share one x is drawn vertically.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace SELREREX.TradeChart
{
    public class PlotTrend : PlotBase
    {
        /// <summary>
        /// Sets the plot kind, its display text and the CanIndicator flag.
        /// </summary>
        public PlotTrend()
        {
            base.LineType = EPlotType.Trend;
            this.Desc = "趋势线";
            base.CanIndicator = true;
        }

        public override bool InitPlot( Point mp )
        {
            // With no rows there is no record to attach a key to, so creation fails and returns
            // false.
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int idx = Graph.GetMouseOverIndex();
                // Only a hovered record inside 0..LastVisibleRecord-1 can anchor the line, so the
                // row lookups below stay in range.
                if (( idx < 0 ) || ( idx > Graph.LastVisibleRecord - 1 ))
                {
                    return false;
                }
                // Both endpoints start on the same record, so GetParam returns null until one end
                // is dragged away, and the fresh line behaves as a vertical line.
                int idx1 = idx;
                int idx2 = idx;
                if (idx2 <= Graph.LastVisibleRecord - 1)
                {
                    double key1 = Convert.ToDouble( Graph.DataSource.Default.GetRow( idx1 )[Graph.XScaleField] );
                    double key2 = Convert.ToDouble( Graph.DataSource.Default.GetRow( idx2 )[Graph.XScaleField] );

                    PointList.Clear();
                    double val1 = Graph.GetValueByPoint( mp );
                    // Mark 1 becomes CurrentPlotMark and is also the second list entry, so later
                    // endpoint edits go through this shared object.
                    this.CurrentPlotMark = new PlotMark( 1, key2, val1 );
                    PointList.Add( new PlotMark( 0, key1, val1 ) );
                    PointList.Add( CurrentPlotMark );
                    State = PlotState.Inited;
                    return true;
                }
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
            double[] param = GetParam();
            // Without a slope (both marks on one x), a hit is any crosshair x within 5 line widths
            // of that column. Otherwise the test is the vertical gap mp.Y - (k*mp.X + b); with
            // LineWidth 1 it must lie within -5..5 pixels.
            if( param == null )
            {
                int idx = Graph.GetRecordByXValue( PointList[0].Key ) - 1;
                float x1 = Graph.GetX( idx );
                if( mp.X >= x1 - this.LineWidth * 5 && mp.X <= x1 + this.LineWidth * 5 )
                {
                    return true;
                }
                
            }
            else
            {
                //y=kx+b
                if( ( mp.Y - param[0] * mp.X - param[1] ) >= this.LineWidth * -5 && ( mp.Y - param[0] * mp.X - param[1] ) <= this.LineWidth * 5 )
                {
                    return true;
                }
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
            BeginMovePoint = mp;
            ActionType = 0;

            // GetRecordByXValue is offset by one against GetX's index, hence the -1 here and in
            // every later lookup.
            int key1Idx = Graph.GetRecordByXValue( PointList[0].Key ) - 1;
            int key2Idx = Graph.GetRecordByXValue( PointList[1].Key ) - 1;

            float x1 = Graph.GetX( key1Idx );
            float x2 = Graph.GetX( key2Idx );
            float yy1 = Graph.GetY( this.OwnedDivID, PointList[0].Value, null, null );
            float yy2 = Graph.GetY( this.OwnedDivID, PointList[1].Value, null, null );

            // On a sloped line the endpoints are told apart by x alone. On a vertical line both
            // share one x, so the y of each mark decides which one is grabbed.
            if( this.GetParam() != null )
            {
                if( mp.X >= x1 - LineWidth * R && mp.X <= x1 + LineWidth * R )
                {
                    ActionType = 1;
                    this.CurrentPlotMark = PointList[0];
                    
                }
                else if( mp.X >= x2 - LineWidth * R && mp.X <= x2 + LineWidth * R )
                {
                    ActionType = 2;
                    this.CurrentPlotMark = this.PointList[1];
                    
                }
            }
            else
            {
                if( mp.Y >= yy1 - LineWidth * R && mp.Y <= yy1 + LineWidth * R )
                {
                    ActionType = 1;
                    this.CurrentPlotMark = this.PointList[0];
                }
                else if( mp.Y >= yy2 - LineWidth * R && mp.Y <= yy2 + LineWidth * R )
                {
                    ActionType = 2;
                    this.CurrentPlotMark = this.PointList[1];
                }
            }
            // Grabbing no endpoint leaves ActionType 0 (whole-line move, four-way cursor).
            // Grabbing an endpoint shows a horizontal resize cursor.
            if( this.ActionType == 0 )
            {
                Graph.Cursor = Cursors.SizeAll;
            }
            else
            {
                Graph.Cursor = Cursors.SizeWE;
            }
            State = PlotState.IsEditing;
        }

        public override void Moving()
        {
            if( PointList.Count == 0 )
            {
                return;
            }
            int pos = Graph.GetMouseOverIndex();
            Point mp = Graph.GetCrossHairPoint();
            ChartDiv cd = Graph.DicChartDiv[this.OwnedDivID];
            // When the crosshair is above the title band or over the x scale, the start point is
            // still moved to it, so re-entering the plot area does not apply the skipped distance
            // as one jump.
            if( mp.Y < cd.DisplayRectangle.Y + cd.TitleHeight || mp.Y > cd.DisplayRectangle.Bottom - cd.XScale.Height )
            {
                BeginMovePoint = mp;
                return;
            }
            // The hovered index is clamped to 0..LastVisibleRecord-1 so GetRow(pos) in the
            // endpoint branch reads a visible row.
            if( pos < 0 )
            {
                pos = 0;
            }
            if( pos > Graph.LastVisibleRecord - 1 )
            {
                pos = Graph.LastVisibleRecord - 1;
            }

            if( ActionType == 0 )
            {
                // A pixel offset becomes a value offset through the division's value range.
                // Example: workspace 200 px high, max 110, min 90, dragged down 20 px gives
                // 20/200*(90-110) = -2, so moving down lowers the value.
                double offsetY = mp.Y - this.BeginMovePoint.Y;
                double maxV = Graph.DicChartDiv[this.OwnedDivID].GetMaxValue( 0 );
                double minV = Graph.DicChartDiv[this.OwnedDivID].GetMinValue( 0 );
                double absOffsetV = offsetY / Graph.GetWorkSpaceY( this.OwnedDivID, null ) * ( minV - maxV );
                int posBeginMove = Graph.GetIndexByPoint( BeginMovePoint );
                int posCurrent = Graph.GetIndexByPoint( mp );
                // Both marks move by the same number of records as the crosshair moved since the
                // last call, and each result is clamped to the visible range.
                int key1Idx = Graph.GetRecordByXValue( PointList[0].Key ) + ( posCurrent - posBeginMove ) - 1;
                int key2Idx = Graph.GetRecordByXValue( PointList[1].Key ) + ( posCurrent - posBeginMove ) - 1;
                if( key1Idx < 0 )
                {
                    key1Idx = 0;
                }
                else if( key1Idx > Graph.LastVisibleRecord - 1 )
                {
                    key1Idx = Graph.LastVisibleRecord - 1;
                }
                if( key2Idx < 0 )
                {
                    key2Idx = 0;
                }
                else if( key2Idx > Graph.LastVisibleRecord - 1 )
                {
                    key2Idx = Graph.LastVisibleRecord - 1;
                }
                PointList[0] = new PlotMark( 0, Convert.ToDouble( Graph.DataSource.Default.GetRow( key1Idx )[Graph.XScaleField] ), PointList[0].Value + absOffsetV );
                PointList[1] = new PlotMark( 1, Convert.ToDouble( Graph.DataSource.Default.GetRow( key2Idx )[Graph.XScaleField] ), PointList[1].Value + absOffsetV );
            }
            else if(this.CurrentPlotMark!= null)
            {
                // Edits CurrentPlotMark in place. That object is one of the PointList entries, so
                // the line follows the hovered record and value.
                CurrentPlotMark.Key = Convert.ToDouble( Graph.DataSource.Default.GetRow( pos )[Graph.XScaleField] );
                CurrentPlotMark.Value = Graph.GetMouseOverValue();
            }
            // Resetting the start point makes each call apply only the movement since the previous
            // call.
            BeginMovePoint = mp;
        }

        public double[] GetParam()
        {
            return GetParam( PointList );
        }

        /// <summary>
        /// Needs at least two marks when the list is not empty. The result is in control pixel
        /// coordinates. Example: points (100,50) and (200,150) give k = 1, b = -50. When both marks
        /// map to the same x it returns null and does not divide by zero.
        /// </summary>
        public double[] GetParam( List<PlotMark> pList )
        {
            if( pList.Count == 0 )
            {
                return null;
            }
            float y1 = Graph.GetY( this.OwnedDivID, pList[0].Value, null, null );
            float y2 = Graph.GetY( this.OwnedDivID, pList[1].Value, null, null );

            int key1Idx = Graph.GetRecordByXValue( pList[0].Key ) - 1;
            int key2Idx = Graph.GetRecordByXValue( pList[1].Key ) - 1;

            float x1 = Graph.GetX( key1Idx );
            float x2 = Graph.GetX( key2Idx );
            double k = 0;

            // k is computed in float arithmetic from the pixel differences before it is widened to
            // double.
            if( x2 - x1 != 0 )
            {
                k = ( y2 - y1 ) / ( x2 - x1 );
                double b = y1 - k * x1;
                //y=kx+b//
                return new double[] { k, b };
            }
            
            return null;
        }

        public override void DrawPlot( Graphics g, List<PlotMark> pList, Color curColor )
        {
            if( pList.Count == 0 )
            {
                return;
            }
            // Coordinates are shifted by ChartLeftAreaWidth and, in the sloped case, by the
            // division top plus title height, because the Graphics origin here is the division's
            // drawing area.
            ChartDiv cd = Graph.DicChartDiv[this.OwnedDivID];
            int key1Idx = Graph.GetRecordByXValue( pList[0].Key ) - 1;
            int key2Idx = Graph.GetRecordByXValue( pList[1].Key ) - 1;

            float x1 = Graph.GetX( key1Idx ) - Graph.ChartLeftAreaWidth;
            float x2 = Graph.GetX( key2Idx ) - Graph.ChartLeftAreaWidth;

            float y1 = 0;
            // The default segment runs from the top of the workspace to its full height, giving a
            // vertical line at the marks' x.
            float y2 = ( int )Graph.GetWorkSpaceY( cd.DivID, null );

            Brush br = new SolidBrush( curColor );
            Pen pr = new Pen( br );
            pr.Width = ( float )LineWidth;
            if( LineStyle != null )
            {
                pr.DashPattern = LineStyle;
            }
            double[] p = GetParam( pList );
            double k = 0;
            double b = 0;
            // With a slope, the line is evaluated at the left and right edges of the workspace, so
            // the trend extends across the whole chart width and not just between the two marks.
            if( p != null )
            {
                k = p[0];
                b = p[1];
                float xx1 = Graph.ChartLeftAreaWidth;
                float yy1 = ( float )( xx1 * k + b );
                float xx2 = Graph.ChartLeftAreaWidth + Graph.GetWorkSpaceX();
                float yy2 = ( float )( xx2 * k + b );

                x1 = xx1 - Graph.ChartLeftAreaWidth;
                y1 = yy1 - cd.DisplayRectangle.Y - cd.TitleHeight;
                x2 = xx2 - Graph.ChartLeftAreaWidth;
                y2 = yy2 - cd.DisplayRectangle.Y - cd.TitleHeight;
            }
            g.DrawLine( pr, x1, y1, x2, y2 );

            // The pen and brush are created on every draw, so they are disposed here.
            pr.Dispose();
            br.Dispose();
        }
    }
}
