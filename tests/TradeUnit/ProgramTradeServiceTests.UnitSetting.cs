using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        private static IProgramTradeService StartProgramTradeService()
        {
            BriviVik.Common.SysGlobals.LoadInitSysSettings();
            BriviVik.Common.SysGlobals.LoadSysSettings();
            var container = new CompositionContainer(new AggregateCatalog(CatalogAssemblies.Select(c => new AssemblyCatalog(Assembly.Load(c)))));
            container.ComposeExportedValue<BriviVik.Common.Interface.IModuleService>(new global::CalvaVia.Services.CModuleService());
            container.ComposeExportedValue<BriviVik.Common.Interface.IAppService>(new Tests.BelriViaCore.LoginViewModelTests.NoFormsApp());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            return ServiceLocator.Current.GetInstance<IProgramTradeService>();
        }

        // 公式应用设置: the dialog's model comes from the container with its parameter list, and the engine
        // answers the unit's bar counts (none set: 0).
        [Fact]
        public void TacticSettingDialogOpensWithTheUnitsBarCounts()
        {
            var service = StartProgramTradeService();
            TradeUnitModel unit = service.CreateTradeUnit("设置组", "公式单元");

            var dialog = new BriviVik.Modules.KChart.Views.TacticSettingUC(false, false, false);

            Assert.NotNull(dialog.ViewModel.TacticParamItemsViewModel);
            Assert.Equal(0, service.GetSetedMaxBarsBack(unit.ID));
            Assert.Equal(0, service.GetExecuteMaxBarsBack(unit.ID));
        }

        // 策略单元设置: a new sample size for the unit's contract is accepted by the engine and kept by the unit.
        [Fact]
        public void BatchSettingChangesTheContractsSampleSize()
        {
            var service = StartProgramTradeService();
            TradeUnitModel unit = service.CreateTradeUnit("设置组", "单元设置");
            Assert.True(service.AppendTradeGoods(unit, new GoodsKey(new NativeCodeID("rb2510", NativeExchange.SHFE, 1001))).Succcess);
            var selected = new CTradeUnitSelectedGoods(unit);
            selected.SelectedGoodsIDList.Add(unit.Goods.Single().ID);
            GoodsSettingModel setting = unit.Goods.Single().GoodsSetting;
            setting.DataRangeSetting.DataRange.RangeValue = 500;

            NativeError err = service.BatchSetting(new List<CTradeUnitSelectedGoods> { selected }, new EnableBatchSettingModel { EnableRange = true }, setting, unit.ProgramTradeSetting);

            Assert.Equal(NativeErrCode.EN_OK, err.no);
            Assert.Equal(500, unit.Goods.Single().GoodsSetting.DataRangeSetting.DataRange.RangeValue);
        }

        // 定时优化设置: 关闭 takes the unit picked in the sheet's list off the list.
        [Fact]
        public void TimedOptimisationClosesThePickedUnit()
        {
            StartProgramTradeService();
            var sheet = new BriviVik.Modules.TradeUnit.Views.TradeUnitTimeSettingUC();
            sheet.ViewModel.TradeUnitTimeDatas.Add(new TradeUnitTimeData("unit-1"));
            using (var form = new System.Windows.Forms.Form())
            {
                form.Controls.Add(sheet);
                form.Show();
                var controls = Descendants(sheet).ToList();
                controls.OfType<System.Windows.Forms.DataGridView>().Single(g => g.RowCount == 1).Rows[0].Selected = true;
                controls.OfType<System.Windows.Forms.Button>().Single(b => b.Text == "CloseTradeUnit").PerformClick();
            }
            Assert.Empty(sheet.ViewModel.TradeUnitTimeDatas);
        }

        private static IEnumerable<System.Windows.Forms.Control> Descendants(System.Windows.Forms.Control parent)
        {
            return parent.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
