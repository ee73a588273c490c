using System;
using System.ComponentModel.Composition.Hosting;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using LanroVik.Forms;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Interfaces;

namespace Tests.BelriViaCore
{
    /// <summary>TBMarket's main form (041 TBMarket.View.MainForm, loaded from the program beside the tests): its tool band at a size change.</summary>
    public class ToolBandFoldTests
    {
        [Fact]
        public void ButtonsPastTheWindowFoldUnderTheDropDown()
        {
            // What the program sets up before it makes its main form (as NavBandTests does for DalnoTia).
            DefineHelper.Instance.InitAppType(ImageConsts.BrokerInfo.GetDefaultPlatformType(), ImageConsts.BrokerInfo.GetDefaultVersionType(), "");
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            var container = new CompositionContainer(new TypeCatalog(typeof(BriviVik.Common.StockUnit.MarkSymbolService), typeof(ZenleTec.Modules.Sys.Services.SysSettingService)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var type = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TBMarket.exe")).GetType("TBMarket.View.MainForm");
            using (var form = (CustomBorderForm)Activator.CreateInstance(type))
            {
                var more = form.CaptionButtons.OfType<CustomCaptionButton>().Single(b => b.Key == "barDropDownButton");
                var menu = (ContextMenuStrip)more.Tag;
                string[] MenuAt(int width)
                {
                    // The start size on the 1400 x 900 screen is 1120 px wide; the band is laid out over 1434 px.
                    form.ClientSize = new Size(width, 720);
                    type.BaseType.BaseType.GetMethod("AdjustMainMenu", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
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
