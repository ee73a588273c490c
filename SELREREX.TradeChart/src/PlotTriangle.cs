/*
 * Implements a triangle made of three marks that share one chart division. InitPlot stacks all
 * three marks on the clicked record and value. StartMove sets ActionType (1..3 for a vertex, 0 for
 * the whole shape) and snapshots the marks into BeginMoveValue. Moving then rewrites PointList
 * from the crosshair: vertex drags follow the hovered point directly, and whole-shape drags add
 * the record and value offset measured from the drag start to the snapshot. JudgeSelect accepts
 * clicks near a vertex or along an edge, and DrawPlot draws the edges plus square handles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace SELREREX.TradeChart
{
    public class PlotTriangle : PlotBase
    {
        /// <summary>
        /// Sets the plot kind and its display text.
        /// </summary>
        public PlotTriangle()
        {
            base.LineType = EPlotType.Triangle;
            this.Desc = "三角形";

        }

        public override bool JudgeSelect()
        {

            // A non-empty list is expected to hold three marks, because every later step indexes
            // 0..2.
            if( PointList.Count == 0 )
            {
                return false;
            }

            ChartDiv cd = Graph.DicChartDiv[this.OwnedDivID];
            float y1 = Graph.GetY( this.OwnedDivID, PointList[0].Value, null, null );
            float y2 = Graph.GetY( this.OwnedDivID, PointList[1].Value, null, null );
            float y3 = Graph.GetY( this.OwnedDivID, PointList[2].Value, null, null );

            // The -1 matches the index offset between GetRecordByXValue and GetX used throughout
            // the chart plots.
            int key1Idx = Graph.GetRecordByXValue( PointList[0].Key ) - 1;
            int key2Idx = Graph.GetRecordByXValue( PointList[1].Key ) - 1;
            int key3Idx = Graph.GetRecordByXValue( PointList[2].Key ) - 1;

            float x1 = Graph.GetX( key1Idx );
            float x2 = Graph.GetX( key2Idx );
            float x3 = Graph.GetX( key3Idx );
            Point mp = Graph.GetCrossHairPoint();
            // Each vertex has a square hit area of half-width 2.5 line widths. With LineWidth 2
            // that is plus or minus 5 px, the same size as the handle DrawPlot paints. Vertex 1 is
            // tested first, so it wins when vertices overlap.
            if( ( mp.X >= x1 - LineWidth * 2.5 ) && ( mp.X <= x1 + LineWidth * 2.5 ) && ( mp.Y >= y1 - LineWidth * 2.5 ) && ( mp.Y <= y1 + LineWidth * 2.5 ) )
            {
                return true;
            }
            else if( ( mp.X >= x2 - LineWidth * 2.5 ) && ( mp.X <= x2 + LineWidth * 2.5 ) && ( mp.Y >= y2 - LineWidth * 2.5 ) && ( mp.Y <= y2 + LineWidth * 2.5 ) )
            {
                return true;
            }
            else if( ( mp.X >= x3 - LineWidth * 2.5 ) && ( mp.X <= x3 + LineWidth * 2.5 ) && ( mp.Y >= y3 - LineWidth * 2.5 ) && ( mp.Y <= y3 + LineWidth * 2.5 ) )
            {
                return true;
            }

            // Edge test for vertex 1 to vertex 2. The crosshair must lie in the edge's bounding
            // box widened by 2 px. Then its y must be within 5% of the line's y at that x, so a
            // line y of 200 counts from 190 to 210, and the tolerance grows with distance from the
            // top.
            double[] kb = CommonUtils.GetLineParam( x1, y1, x2, y2 );
            float minX = x1 <= x2 ? x1 : x2;
            float minY = y1 <= y2 ? y1 : y2;
            float maxX = x1 > x2 ? x1 : x2;
            float maxY = y1 > y2 ? y1 : y2;
            if( ( ( mp.X >= minX - 2 && mp.X <= maxX + 2 ) && ( mp.Y >= minY - 2 && mp.Y <= maxY + 2 ) ) )
            {
                // When GetLineParam gives no slope-intercept pair, being inside the bounding box
                // is enough for a hit.
                if( kb != null )
                {
                    if( mp.Y / ( mp.X * kb[0] + kb[1] ) >= 0.95 && mp.Y / ( mp.X * kb[0] + kb[1] ) <= 1.05 )
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            // Edge test for vertex 1 to vertex 3. Here the bounding box is widened by 2.5 line
            // widths and not a fixed 2 px, and the same 5% ratio check follows.
            kb = CommonUtils.GetLineParam( x1, y1, x3, y3 );
            minX = x1 <= x3 ? x1 : x3;
            minY = y1 <= y3 ? y1 : y3;
            maxX = x1 > x3 ? x1 : x3;
            maxY = y1 > y3 ? y1 : y3;
            if( mp.X >= minX - LineWidth * 2.5 && mp.X <= maxX + LineWidth * 2.5 && mp.Y >= minY - LineWidth * 2.5 && mp.Y <= maxY + LineWidth * 2.5 )
            {
                if( kb != null )
                {
                    if( mp.Y / ( mp.X * kb[0] + kb[1] ) >= 0.95 && mp.Y / ( mp.X * kb[0] + kb[1] ) <= 1.05 )
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            // Edge test for vertex 2 to vertex 3, with the same margin and ratio rules as the
            // previous edge.
            kb = CommonUtils.GetLineParam( x2, y2, x3, y3 );
            minX = x2 <= x3 ? x2 : x3;
            minY = y2 <= y3 ? y2 : y3;
            maxX = x2 > x3 ? x2 : x3;
            maxY = y2 > y3 ? y2 : y3;
            if( mp.X >= minX - LineWidth * 2.5 && mp.X <= maxX + LineWidth * 2.5 && mp.Y >= minY - LineWidth * 2.5 && mp.Y <= maxY + LineWidth * 2.5 )
            {
                if( kb != null )
                {
                    if( mp.Y / ( mp.X * kb[0] + kb[1] ) >= 0.95 && mp.Y / ( mp.X * kb[0] + kb[1] ) <= 1.05 )
                    {
                        return true;
                    }
                }
                else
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
            // BeginMovePoint is fixed for the whole drag, because Moving measures whole-shape
            // offsets from this point to the current crosshair.
            Point mp = Graph.GetCrossHairPoint();
            BeginMovePoint = mp;
            ActionType = 0;
            ChartDiv cd = Graph.DicChartDiv[this.OwnedDivID];
            float y1 = Graph.GetY( this.OwnedDivID, PointList[0].Value, null, null );
            float y2 = Graph.GetY( this.OwnedDivID, PointList[1].Value, null, null );
            float y3 = Graph.GetY( this.OwnedDivID, PointList[2].Value, null, null );

            int key1Idx = Graph.GetRecordByXValue( PointList[0].Key ) - 1;
            int key2Idx = Graph.GetRecordByXValue( PointList[1].Key ) - 1;
            int key3Idx = Graph.GetRecordByXValue( PointList[2].Key ) - 1;

            float x1 = Graph.GetX( key1Idx );
            float x2 = Graph.GetX( key2Idx );
            float x3 = Graph.GetX( key3Idx );

            // Vertex hit areas mirror JudgeSelect. The first vertex whose square contains the
            // crosshair is picked, otherwise the shape is moved as a whole with a hand cursor.
            if( ( mp.X >= x1 - LineWidth * 2.5 ) && ( mp.X <= x1 + LineWidth * 2.5 ) && ( mp.Y >= y1 - LineWidth * 2.5 ) && ( mp.Y <= y1 + LineWidth * 2.5 ) )
            {
                Graph.Cursor = Cursors.SizeWE;
                ActionType = 1;
            }
            else if( ( mp.X >= x2 - LineWidth * 2.5 ) && ( mp.X <= x2 + LineWidth * 2.5 ) && ( mp.Y >= y2 - LineWidth * 2.5 ) && ( mp.Y <= y2 + LineWidth * 2.5 ) )
            {
                Graph.Cursor = Cursors.SizeWE;
                ActionType = 2;
            }
            else if( ( mp.X >= x3 - LineWidth * 2.5 ) && ( mp.X <= x3 + LineWidth * 2.5 ) && ( mp.Y >= y3 - LineWidth * 2.5 ) && ( mp.Y <= y3 + LineWidth * 2.5 ) )
            {
                Graph.Cursor = Cursors.SizeWE;
                ActionType = 3;
            }
            else
            {
                Graph.Cursor = Cursors.Hand;
                ActionType = 0;
            }
            // The snapshot keeps the marks as they were at drag start. Moving rebuilds PointList
            // from it, so offsets do not pile up over successive mouse events.
            BeginMoveValue.Clear();
            BeginMoveValue.Add( PointList[0] );
            BeginMoveValue.Add( PointList[1] );
            BeginMoveValue.Add( PointList[2] );
        }

        public override void Moving()
        {
            if( PointList.Count == 0 )
            {
                return;
            }
            Point mp = Graph.GetCrossHairPoint();
            ChartDiv cd = Graph.DicChartDiv[this.OwnedDivID];
            // Outside the plot band (above the title or over the x scale) the move is ignored. The
            // start point is kept, so the next valid call still measures from the drag start.
            if( mp.Y < cd.DisplayRectangle.Y + cd.TitleHeight || mp.Y > cd.DisplayRectangle.Bottom - cd.XScale.Height )
            {
                return;
            }
            int pos = Graph.GetMouseOverIndex();
            // Vertex drags take the value under the mouse directly, not an offset.
            double movePos = Graph.GetMouseOverValue();
            if( pos < 0 )
            {
                pos = 0;
            }
            if( pos > Graph.LastVisibleRecord - 1 )
            {
                pos = Graph.LastVisibleRecord - 1;
            }
            switch( ActionType )
            {
                case 0:
                    // Same pixel-to-value conversion as the trend line. Example: 20 px down in a
                    // 200 px workspace spanning 90..110 gives -2. The offset is measured from the
                    // original start point, so the total shift is applied to the snapshot each
                    // call.
                    double offsetY = mp.Y - this.BeginMovePoint.Y;
                    double maxV = Graph.DicChartDiv[this.OwnedDivID].GetMaxValue( 0 );
                    double minV = Graph.DicChartDiv[this.OwnedDivID].GetMinValue( 0 );
                    double absOffsetV = offsetY / Graph.GetWorkSpaceY( this.OwnedDivID, null ) * ( minV - maxV );
                    int posBeginMove = Graph.GetIndexByPoint( BeginMovePoint );
                    int posCurrent = Graph.GetIndexByPoint( mp );
                    int key1Idx = Graph.GetRecordByXValue( BeginMoveValue[0].Key ) + ( posCurrent - posBeginMove ) - 1;
                    int key2Idx = Graph.GetRecordByXValue( BeginMoveValue[1].Key ) + ( posCurrent - posBeginMove ) - 1;
                    int key3Idx = Graph.GetRecordByXValue( BeginMoveValue[2].Key ) + ( posCurrent - posBeginMove ) - 1;
                    // Whole-shape keys are clamped to 0..RowCount-1, the full data range. Vertex
                    // drags use the clamped hovered pos instead.
                    if( key1Idx < 0 )
                    {
                        key1Idx = 0;
                    }
                    else if( key1Idx > Graph.DataSource.Default.RowCount - 1 )
                    {
                        key1Idx = Graph.DataSource.Default.RowCount - 1;
                    }
                    if( key2Idx < 0 )
                    {
                        key2Idx = 0;
                    }
                    else if( key2Idx > Graph.DataSource.Default.RowCount - 1 )
                    {
                        key2Idx = Graph.DataSource.Default.RowCount - 1;
                    }
                    if( key3Idx < 0 )
                    {
                        key3Idx = 0;
                    }
                    else if( key3Idx > Graph.DataSource.Default.RowCount - 1 )
                    {
                        key3Idx = Graph.DataSource.Default.RowCount - 1;
                    }
                    // New PlotMark objects replace the list entries, keeping their ids 0..2.
                    PointList[0] = new PlotMark( 0, Convert.ToDouble( Graph.DataSource.Default.GetRow( key1Idx )[Graph.XScaleField] ), BeginMoveValue[0].Value + absOffsetV );
                    PointList[1] = new PlotMark( 1, Convert.ToDouble( Graph.DataSource.Default.GetRow( key2Idx )[Graph.XScaleField] ), BeginMoveValue[1].Value + absOffsetV );
                    PointList[2] = new PlotMark( 2, Convert.ToDouble( Graph.DataSource.Default.GetRow( key3Idx )[Graph.XScaleField] ), BeginMoveValue[2].Value + absOffsetV );
                    break;
                case 1:
                    // Only the dragged vertex is replaced; the other two marks keep their
                    // positions.
                    PointList[0] = new PlotMark( 0, Convert.ToDouble( Graph.DataSource.Default.GetRow( pos )[Graph.XScaleField] ), movePos );
                    break;
                case 2:
                    PointList[1] = new PlotMark( 1, Convert.ToDouble( Graph.DataSource.Default.GetRow( pos )[Graph.XScaleField] ), movePos );
                    break;
                case 3:
                    PointList[2] = new PlotMark( 2, Convert.ToDouble( Graph.DataSource.Default.GetRow( pos )[Graph.XScaleField] ), movePos );
                    break;
            }
        }

        public override bool InitPlot( Point mp )
        {
            if (Graph.DataSource.Default.RowCount > 0)
            {
                // All three marks start at one point, so the triangle is degenerate until its
                // vertices are dragged apart. DrawPlot shows handles in that state.
                int pos = Graph.GetIndexByPoint( mp );
                double val = Graph.GetValueByPoint( mp );
                double key = Convert.ToDouble( Graph.DataSource.Default.GetRow( pos )[Graph.XScaleField] );
                PointList.Clear();
                PointList.Add( new PlotMark( 0, key, val ) );
                PointList.Add( new PlotMark( 1, key, val ) );
                PointList.Add( new PlotMark( 2, key, val ) );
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
            // Converts the values to the division's local drawing coordinates by removing the
            // division top and title height, and the x positions by removing the left area width.
            float y1 = Graph.GetY( this.OwnedDivID, pList[0].Value, null, null ) - cd.DisplayRectangle.Y - cd.TitleHeight;
            float y2 = Graph.GetY( this.OwnedDivID, pList[1].Value, null, null ) - cd.DisplayRectangle.Y - cd.TitleHeight;
            float y3 = Graph.GetY( this.OwnedDivID, pList[2].Value, null, null ) - cd.DisplayRectangle.Y - cd.TitleHeight;

            int key1Idx = Graph.GetRecordByXValue( pList[0].Key ) - 1;
            int key2Idx = Graph.GetRecordByXValue( pList[1].Key ) - 1;
            int key3Idx = Graph.GetRecordByXValue( pList[2].Key ) - 1;

            float x1 = Graph.GetX( key1Idx ) - Graph.ChartLeftAreaWidth;
            float x2 = Graph.GetX( key2Idx ) - Graph.ChartLeftAreaWidth;
            float x3 = Graph.GetX( key3Idx ) - Graph.ChartLeftAreaWidth;
            Brush br = new SolidBrush( curColor );
            Pen pr = new Pen( br );
            pr.Width = ( float )LineWidth;
            if( LineStyle != null )
            {
                pr.DashPattern = LineStyle;
            }
            // Draws all three edges; there is no fill.
            g.DrawLine( pr, x1, y1, x2, y2 );
            g.DrawLine( pr, x1, y1, x3, y3 );
            g.DrawLine( pr, x2, y2, x3, y3 );


            // Handles appear when the plot is selected or when all three vertices coincide, so a
            // just-created triangle is still visible. Each square is 5 line widths wide, centred
            // on its vertex.
            if( this.Selected || ( x1 == x2 && x2 == x3 ) && ( y1 == y2 && y2 == y3 ) )
            {
                g.FillRectangle( br, new RectangleF( x1 - LineWidth * 2.5f, y1 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5 ) );
                g.FillRectangle( br, new RectangleF( x2 - LineWidth * 2.5f, y2 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5 ) );
                g.FillRectangle( br, new RectangleF( x3 - LineWidth * 2.5f, y3 - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5 ) );
            }

            pr.Dispose();
            br.Dispose();
        }
    }
}
