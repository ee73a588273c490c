using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using BriviVik.Common;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using ZenleTec.Modules.Interfaces;
using LanroVik.Forms;
using Microsoft.Practices.ServiceLocation;
using Xunit;

namespace Tests.DalnoTiaApp
{
    /// <summary>The quant program's main form (003 DalnoTia.View.MainForm, loaded from the program beside the tests).</summary>
    public class NavBandTests
    {
        /// <summary>A program's main form, made after what the program sets up first: its type and version, its settings.</summary>
        internal static CustomBorderForm MainForm(string program, string typeName)
        {
            DefineHelper.Instance.InitAppType(ImageConsts.BrokerInfo.GetDefaultPlatformType(), ImageConsts.BrokerInfo.GetDefaultVersionType(), "");
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            var container = new CompositionContainer(new TypeCatalog(typeof(BriviVik.Common.StockUnit.MarkSymbolService), typeof(ZenleTec.Modules.Sys.Services.SysSettingService)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var type = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program)).GetType(typeName);
            var form = (BelriVia.Core.View.Base.MainFormBase)Activator.CreateInstance(type);
            // The program exits when its main form closes; the tests go on, so the form's view model leaves the data
            // centre's events when the form is disposed, as no later fill may invoke on a form that is gone.
            form.Disposed += (s, e) => form.ViewModel?.Cleanup();
            return form;
        }

        [Fact]
        public void NavBandFitsTheStartSize()
        {
            using (var form = MainForm("DalnoTia.exe", "DalnoTia.View.MainForm"))
            {
                var band = form.CaptionButtons.OfType<CustomCaptionButton>().Where(b => b.UseLocation && b.AlignmentLeft).ToList();
                Assert.Contains(band, b => b.Text == "商城");
                // The start size on the 1400 x 900 screen the programs are run on is 80 % of it: 1120 px wide.
                Assert.All(band, b => Assert.True(b.Location.X + b.Size.Width <= 1120, b.Text));
            }
            // The form took the data manager's system events; they go to no disposed form in later tests.
            DataManager.Instance.OnReqNativeSystemEvent = null;
        }
    }
}
