/*
 * Gives grid views two checks: whether a custom summary event is at the final total step, and
 * whether a mouse click should open a row context menu.
 */
namespace DevExpress.XtraGrid.Views.Grid
{
    using System.Windows.Forms;
    using Data;
    using ViewInfo;

    public static class GridViewSummaryExtensions
    {
        /// <summary>
        /// 由于CustomSummary每次改变子行时都会执行，所以只好判断此时处于执行总计的步骤时去执行方法内容。
        /// 否则会造成不受控制的执行，导致UI卡顿。
        /// </summary>
        public static bool ShouldShowSummary(this CustomSummaryEventArgs e)
        {
            return e.IsTotalSummary && e.SummaryProcess == CustomSummaryProcess.Finalize;
        }

        public static bool ShouldShowContextMenu(this GridView gv, MouseEventArgs e, out GridHitInfo hi)
        {
            // Only a single right click passes. In that early case hi is null, but once a hit test
            // has run it is set even when false is returned.
            if (e.Button != MouseButtons.Right || e.Clicks != 1)
            {
                hi = null;
                return false;
            }
            hi = gv.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
            // True for data rows and for the new-item rows at the top or bottom.
            return hi.InRow || hi.HitTest == GridHitTest.TopNewRow || hi.HitTest == GridHitTest.BottomNewRow;
        }
    }
}
