using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using LanroVik;
using LanroVik.ExtendToolBar;
using Xunit;

namespace Tests.LanroVik
{
    public class ToolBarAndTabLabelTests
    {
        private static void Paint(Control control)
        {
            using (var bmp = new Bitmap(control.Width, control.Height))
            using (var g = Graphics.FromImage(bmp))
            {
                control.GetType().GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(control, new object[] { new PaintEventArgs(g, control.ClientRectangle) });
            }
        }

        [Fact]
        public void ScrollingAToolBarWithOnlyRightItemsKeepsItPaintable()
        {
            using (var bar = new TBToolBar { Width = 300, Height = 30 })
            {
                bar.RightItems.Add(new ButtonBarItem("设置"));
                var scroll = typeof(TBToolBar).GetMethod("ScrollBarItem", BindingFlags.Instance | BindingFlags.NonPublic);

                scroll.Invoke(bar, new object[] { 1 });
                scroll.Invoke(bar, new object[] { -1 });

                Assert.Equal(0, bar.BarItemOffset);
                Paint(bar);
            }
        }

        [Fact]
        public void AClickWhereARemovedPageWasSelectsNothing()
        {
            using (var tabs = new TabControl())
            using (var label = new TabLabel { Width = 40, Height = 400, TabControl = tabs })
            {
                tabs.TabPages.Add("行情");
                tabs.TabPages.Add("交易");
                tabs.TabPages.Add("资金");
                Paint(label);
                tabs.TabPages.RemoveAt(2);

                var mouseDown = typeof(TabLabel).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
                for (var y = 0; y < label.Height; y += 5)
                {
                    mouseDown.Invoke(label, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, y, 0) });
                }

                Assert.Equal(2, tabs.TabPages.Count);
            }
        }
    }
}
