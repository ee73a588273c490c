using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Interfaces;

namespace Tests.CalvaVia
{
    /// <summary>
    /// The client's module service (what the programs export as IModuleService) opens each module's
    /// view through the form framework: the ModuleItemConstant class name, CommonHelper.CreateInstance
    /// and FormHelper.ShowForm.
    /// </summary>
    public class ModuleServiceTests
    {
        /// <summary>
        /// The parts TBMarket's bootstrapper composes (its entry assembly is the test runner here)
        /// and the trade simulator's service, with the module service the program exports.
        /// </summary>
        private static IModuleService StartService()
        {
            var catalog = new AggregateCatalog(new TypeCatalog(typeof(Tests.BelriViaCore.LoginViewModelTests.NoFormsApp)));
            foreach (Type anchor in new[] { typeof(TBMarket.Modules.Bootstrapper.Bootstrapper), typeof(IAppConfigService), typeof(ZenleTec.Modules.Services.AppConfigService),
                typeof(ZenleTec.Modules.Sys.Services.SysSettingService), typeof(BriviVik.Modules.Services.DAL.IAuthCodePersister), typeof(ZenleTec.Modules.Tactic.Views.TacticViewModel),
                typeof(ZenleTec.Modules.Rpt.Views.OptimizeViewModel), typeof(BriviVik.Modules.TradeUnit.Views.ProgramTradeViewModel), typeof(ZenleTec.Modules.Insert.InsertGoodsViewModel),
                typeof(BriviVik.Modules.KChart.Views.KChartGoodsSettingViewModel), typeof(BriviVik.Modules.Common.ViewModels.GoodsDataRangeSettingViewModel),
                typeof(BriviVik.Common.StockUnit.MarkSymbolService), typeof(DalnoTia.Modules.Smart.Services.TradeAccountService),
                typeof(DalnoTia.Modules.Account.Service.TradeSimulatorService) })
            {
                catalog.Catalogs.Add(new AssemblyCatalog(anchor.Assembly));
            }
            var container = new CompositionContainer(catalog);
            container.ComposeExportedValue<IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            return ServiceLocator.Current.GetInstance<IModuleService>();
        }

        /// <summary>The open module window whose module content is a T, or null.</summary>
        private static T OpenModule<T>() where T : class
        {
            return Application.OpenForms.Cast<Form>().Select(f => (f.Tag as BaseUserControl)?.ModuleContent as T).FirstOrDefault(c => c != null);
        }

        [Fact]
        public void ShowMembersOpenTheirModuleViews()
        {
            IModuleService service = StartService();
            // The quote marks open as a dialog: its view is taken and the dialog closed once it waits.
            Control dialogView = null;
            EventHandler closeDialog = (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    dialogView = dialog.Controls.Cast<Control>().FirstOrDefault();
                    dialog.Close();
                }
            };
            Application.Idle += closeDialog;
            service.ShowQuotesMarks(new List<long> { 1001 });
            Application.Idle -= closeDialog;
            service.ShowTacticEditor(string.Empty, string.Empty, true);
            service.ShowRegistSimulator();

            Assert.IsType<BriviVik.Modules.Common.View.Common.QuotesMarks>(dialogView);
            Assert.NotNull(OpenModule<ZenleTec.Modules.Tactic.Views.TacticUC>());
            Assert.NotNull(OpenModule<DalnoTia.Modules.Account.View.Simulator.TradeSimulatorView>());
        }

        /// <summary>Sub-goods for a screen: each default goods once per chosen period, the default itself unchanged.</summary>
        [Fact]
        public void AppendSubGoodsTakeEachChosenPeriod()
        {
            var main = new ZenleTec.Modules.Entities.TradeUnit.GoodsSettingModel();
            var terms = new List<ZenleTec.Services.Model.GoodsProperty.DataRange>
            {
                new ZenleTec.Services.Model.GoodsProperty.DataRange { Term = ZenleTec.Services.Model.GoodsProperty.ETerm.Minitus, NValue = 5 },
                new ZenleTec.Services.Model.GoodsProperty.DataRange { Term = ZenleTec.Services.Model.GoodsProperty.ETerm.Day, NValue = 1 },
            };

            var subs = new global::CalvaVia.Services.CModuleService().GetAppendSubGoodsSettingModel(terms, new List<ZenleTec.Modules.Entities.TradeUnit.GoodsSettingModel> { main });

            Assert.Equal(new[] { "Minitus5", "Day1" }, subs.Select(c => c.DataRangeSetting.DataRange.Term.ToString() + c.DataRangeSetting.DataRange.NValue));
            Assert.Equal(ZenleTec.Services.Model.GoodsProperty.ETerm.Minitus, main.DataRangeSetting.DataRange.Term);
            Assert.Equal(1, main.DataRangeSetting.DataRange.NValue);
        }
    }
}
