using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviVik.Modules.Services.Futures;
using LanroVik.Forms;
using Xunit;

namespace Tests.BelriViaCore
{
    /// <summary>TBMarket's main form (041 TBMarket.View.MainForm, loaded from the program beside the tests): its tool band at a size change.</summary>
    public class ToolBandFoldTests
    {
        [Fact]
        public void ButtonsPastTheWindowFoldUnderTheDropDown()
        {
            using (var form = Tests.DalnoTiaApp.NavBandTests.MainForm("TBMarket.exe", "TBMarket.View.MainForm"))
            {
                var more = form.CaptionButtons.OfType<CustomCaptionButton>().Single(b => b.Key == "barDropDownButton");
                var menu = (ContextMenuStrip)more.Tag;
                string[] MenuAt(int width)
                {
                    // The start size on the 1400 x 900 screen is 1120 px wide; the band is laid out over 1434 px.
                    form.ClientSize = new Size(width, 720);
                    form.GetType().BaseType.BaseType.GetMethod("AdjustMainMenu", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                    Assert.True(more.Bounds.Right <= width);
                    return menu.Items.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "-" : i.Text).ToArray();
                }

                Assert.Equal(new[] { "快速下单", "模式运行", "-", "系统设置", "数据中心", "-", "手机绑定" }, MenuAt(1120));
                Assert.Empty(MenuAt(1500));
            }
            DataManager.Instance.OnReqNativeSystemEvent = null;
        }
    }
}
