/*
 * Moves a SuperChart's K-line chart forward or back through a list of total items, one page at a
 * time, and tracks the pointer so each turn knows where the current page starts and ends. PageDown
 * and PageUp compute a signed offset. Offset passes it to NavigateCodeId and updates the pointers.
 * Neither turn acts while IsTurning reports that the chart layer is not yet created.
 */
using System;
using ZenleTec.Modules.Entities.Tactic;
using BriviVik.Modules.Common.Interface;
using BriviVik.Modules.Model.Templates;
using ZenleTec.Services;
using BriviVik.Common;
using System.Windows.Forms;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public class DefaultSuperChartPageTurnPolicy : IPageTurnPolicy
    {
        private readonly SuperChart superChart;
        private readonly Int32 total;
        private readonly Int32 position;
        private readonly Int32 pageMaxCount;
        private Int32 currentPointer;

        private KChartGraphUserControl kChartGraphUserControl
        {
            get { return superChart.KLineChartInstance; }
        }

        public DefaultSuperChartPageTurnPolicy(SuperChart superChart, int total, int pointer, int position, int pageMaxCount)
        {
            this.superChart = superChart;

            this.total = total;
            this.position = position;
            this.pageMaxCount = pageMaxCount;

            currentPointer = pointer;
        }

        #region IPageTurnPolicy 成员

        /// <summary>
        /// Holds the pointer from before the last Offset, so a turn in the opposite direction goes
        /// back to it. Example: at 20, a PageUp of -10 leaves lastPointer 20 and current 10, so the
        /// next PageDown moves +10 back to 20.
        /// </summary>
        Int32? lastPointer;

        public void PageDown()
        {
            if (IsTurning) return;

            Offset(GetPageDownPointerOffset());
        }

        public void PageUp()
        {
            if (IsTurning) return;
            Offset(GetPageUpPointerOffset());
        }

        public Boolean IsTurning
        {
            get { return !kChartGraphUserControl.ViewModel.LayerCreated; }
        }

        #endregion

        private Int32 GetPageDownPointerOffset()
        {
            //判断当前位置是否明显落后于预计位置。如果是则以预计位置为起始点翻页。
            if (lastPointer != null && lastPointer > currentPointer) return lastPointer.Value - currentPointer;
            // This is the last item of the current page. Example: current 12, position 2 and page
            // 10 give 19. With total 50 the offset is 10; with total 25 it is 25-1-19 = 5, which
            // lands on the last item.
            var pagePointer = currentPointer - position + pageMaxCount - 1;
            if (pagePointer >= total) return 0;
            if (pagePointer + pageMaxCount >= total) return total - 1 - pagePointer;
            return pageMaxCount;
        }

        private void Offset(int offset)
        {
            if (offset == 0) return;
            kChartGraphUserControl.NavigateCodeId(offset);
            lastPointer = currentPointer;
            currentPointer += offset;
        }

        private Int32 GetPageUpPointerOffset()
        {
            //判断当前位置是否明显落后于预计位置。如果是则以预计位置为起始点翻页。
            if (lastPointer != null && lastPointer < currentPointer) return lastPointer.Value - currentPointer;
            // This is the first item of the page. Example: current 7 and position 2 give 5, which
            // is less than a page, so the offset is -5 and the pointer lands at 2.
            var pagePointer = currentPointer - position;
            if (pagePointer - pageMaxCount < 0) return -pagePointer;
            return -pageMaxCount;
        }
    }


}
