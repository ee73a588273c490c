/*
 * A FlowLayoutPanel that turns on double buffering, user painting and redraw-on-resize when it is
 * constructed.
 */
using System.Windows.Forms;
namespace LanroVik
{
    public class FlowLayoutPanelEX : FlowLayoutPanel
    {
        public FlowLayoutPanelEX()
        {
            this.DoubleBuffered = true;   //双缓冲
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);  //所有绘图在缓冲区进行
        }
    }
}
