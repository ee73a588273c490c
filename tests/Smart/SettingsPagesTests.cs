using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Views.Setting.BaseSettings;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Interfaces;

namespace Tests.Smart
{
    /// <summary>系统设置's pages as its page list creates them (CommonHelper.CreateInstance of the page's ModuleItem).</summary>
    [Collection("ServiceLocator")]
    public class SettingsPagesTests
    {
        public SettingsPagesTests()
        {
            // The signed-in user, whose folder holds the pages' settings, and the settings sign-in loads.
            SysGlobals.CurrentUser = SysGlobals.CurrentUser ?? new UserEntity { UserName = "demo" };
            SysGlobals.LoadAndInitGeneralSettings();
        }

        private static Control Find(Control page, string name)
        {
            return page.Controls.Find(name, true).Single();
        }

        private static System.Collections.Generic.IEnumerable<Control> GetAll(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(GetAll(x)));
        }

        [Fact]
        public void KLinePageSavesTheGlobalPageSettingsOnOk()
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(KLinePageSettingViewModel).Assembly));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var page = (KLinePageSettingUC)CommonHelper.CreateInstance(ModuleItemConstant.KLineSettings, new object[0]);
            page.ViewModel.Model.CoordinateSetting.AxisWidth = 91;

            GetAll(page).OfType<Button>().Single(b => b.Text == "确定").PerformClick();

            Assert.Equal(91, Serializer.XmlDeserializerFromFile<PageSettingModel>(SystemConfig.KlinePageSettingFile).CoordinateSetting.AxisWidth);
        }

        [Fact]
        public void PermissionPageOpensWithTheAccountSelected()
        {
            DataManager.Instance.Init(false);
            var page = CommonHelper.CreateInstance(ModuleItemConstant.PermissionSettings, new object[0]) as Control;

            Assert.Equal("880001", ((ComboBox)Find(page, "cobTradeAccList")).Text);
        }

        // The lock box and the idle time box are bound to the same plain settings object through a BindingSource.
        [Fact]
        public void TickingTheSoftwareLockEnablesItsIdleTime()
        {
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.EnableSafePassword = false;
            var page = new GenericSettingUC();
            var form = new Form();
            form.Controls.Add(page);
            form.Show();

            ((CheckBox)Find(page, "chkEnableSoftLock")).Checked = true;

            Assert.True(Find(page, "numWaitTime").Enabled);
            form.Dispose();
        }

        // 分时设置: an option changed and then 关闭 is kept in the saved file.
        [Fact]
        public void TimeSalePageSavesItsOptionsOnClose()
        {
            SysGlobals.LoadSysTradeSettings();
            bool fix = SysGlobals.GlSysSettings.SysTradeSettings.IsFixCoordinate;
            var page = (Control)CommonHelper.CreateInstance(ModuleItemConstant.TimeSaleSettings, new object[0]);
            var form = new Form();
            form.Controls.Add(page);
            form.Show();

            ((CheckBox)Find(page, "chkFix")).Checked = !fix;
            ((Button)Find(page, "btnCancel")).PerformClick();
            form.Close();

            Assert.Equal(!fix, Serializer.XmlDeserializerFromFile<TradeSettings>(SystemConfig.SysTradeSettingsFile).IsFixCoordinate);
            form.Dispose();
        }

        // 通用设置: an option changed and then 取消 leaves the settings as they were, in memory and in the saved file.
        [Fact]
        public void CancelDiscardsTheGeneralSettingsEdited()
        {
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.EnableSafePassword = false;
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsAutoCompileAll = true;
            SysGlobals.SaveSysGeneralSettings();
            var page = new GenericSettingUC();
            var form = new Form();
            form.Controls.Add(page);
            form.Show();

            ((CheckBox)Find(page, "chkIsAutoCompileAll")).Checked = false;
            ((Button)Find(page, "btnCancel")).PerformClick();
            form.Close();

            Assert.True(SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsAutoCompileAll);
            Assert.True(Serializer.XmlDeserializerFromFile<GeneralSettings>(SystemConfig.SysGeneralSettinsFile).IsAutoCompileAll);
            form.Dispose();
        }
    }
}
