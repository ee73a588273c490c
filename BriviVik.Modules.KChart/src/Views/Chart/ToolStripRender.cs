using System.Drawing;
using System.Windows.Forms;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// 控制台工具栏的平面绘制：底色取工具栏的 BackColor，不画系统边框
    /// </summary>
    public class ToolStripRender : ToolStripProfessionalRenderer
    {
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(e.ToolStrip.BackColor))
            {
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
