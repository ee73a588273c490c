using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.TradeUnit.Views;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using Xunit;

namespace Tests.TradeUnit
{
    public class PlainViewModelPanelTests
    {
        private static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        private static T Row<T>(Control root, string caption) where T : Control
        {
            var table = All(root).OfType<TableLayoutPanel>().First(t => t.Controls.OfType<Label>().Any(l => l.Text == caption));
            var label = table.Controls.OfType<Label>().First(l => l.Text == caption);
            return (T)table.GetControlFromPosition(1, table.GetRow(label));
        }

        [Fact]
        public void NewUnitPeriod_ChosenInItsCombo_ReachesTheRangeAndShowsItsDescription()
        {
            var vm = new DataRangeSettingViewModel();
            using (var form = new Form())
            {
                var panel = new PlainViewModelPanel { Dock = DockStyle.Fill, SelectedObject = vm };
                form.Controls.Add(panel);
                form.Show();

                var term = Row<ComboBox>(panel, "Term");
                term.SelectedItem = term.Items.Cast<object>().First(c => c.ToString() == "日");

                Assert.Equal(ETerm.Day, vm.DataRangeSetting.DataRange.Term);
                Assert.Equal("1日", Row<TextBox>(panel, "TermDesc").Text);
            }
        }

        [Fact]
        public void TradeRulePrice_ChosenFromItsOptionList_ReachesTheViewModel()
        {
            BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings ?? new BriviVik.Modules.Model.Settings.TradeSettings();
            var vm = new AddTradeRuleViewModel();
            vm.LoadSetting(null, new List<CTacticSetting>(), EStrategyCreatorMarketType.Future);
            using (var form = new Form { Width = 700, Height = 500 })
            {
                var panel = new PlainViewModelPanel { Dock = DockStyle.Fill, SelectedObject = vm };
                form.Controls.Add(panel);
                form.Show();

                Row<ComboBox>(panel, "PriceType").SelectedIndex = 1;

                Assert.Equal(vm.PriceTypeList[1].Key, vm.PriceType);
            }
        }

        [Fact]
        public void FormulaList_RowChosenInGrid_IsWhatTheMoveUpButtonMoves()
        {
            var vm = new TacticsOnCreateUnitViewModel();
            vm.Tactics.Add(new StockFormularModel(new CTacticSetting()) { Group = "A" });
            vm.Tactics.Add(new StockFormularModel(new CTacticSetting()) { Group = "B" });
            using (var form = new Form { Width = 700, Height = 500 })
            {
                var panel = new PlainViewModelPanel { Dock = DockStyle.Fill, SelectedObject = vm };
                form.Controls.Add(panel);
                form.Show();

                var grid = All(panel).OfType<DataGridView>().Single();
                grid.ClearSelection();
                grid.Rows[1].Selected = true;
                All(panel).OfType<Button>().First(b => b.Text == "MoveUp").PerformClick();

                Assert.Equal("B", vm.Tactics[0].Group);
                Assert.Same(vm.Tactics[0], vm.CurrentTactic);
            }
        }

        [Fact]
        public void AccountAppend_AccountsInitAfterTheDialogIsBuilt_AreListedWhenItShows()
        {
            using (var form = new Form { Width = 700, Height = 500 })
            {
                var uc = new TradeUnitAccountAppendUC { Dock = DockStyle.Fill };
                uc.ViewModel.Init(new List<CTradeUnitAccountBinding> { new CTradeUnitAccountBinding(new InvestorAccountID()) });
                form.Controls.Add(uc);
                form.Show();

                Assert.Equal(1, All(uc).OfType<DataGridView>().Single().RowCount);
            }
        }

        private class DialogOf : TradeUnitDialogUC
        {
            public DialogOf(object viewModel) { m_Grid.SelectedObject = viewModel; }
        }

        // The radar's set-operation dialog: OK runs the caller's check, which keeps the dialog open
        // while the expression is empty, and closes it with OK once one is typed.
        [Fact]
        public void ModifyLogical_OkWithAnEmptyExpression_KeepsTheDialogOpen()
        {
            var vm = new ScreenGoodsModifyLogicalViewModel();
            vm.OkAction = x => { if (string.IsNullOrEmpty(vm.Content)) x.Cancel = true; };
            using (var form = new Form { Width = 600, Height = 500 })
            {
                form.Controls.Add(new DialogOf(vm) { Dock = DockStyle.Fill });
                form.Show();
                var ok = All(form).OfType<Button>().First(b => b.Text == "确定");

                ok.PerformClick();
                Assert.True(form.Visible);
                Assert.False(vm.IsResultOk);

                vm.Content = "A+B";
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.True(vm.IsResultOk);
            }
        }

        [Fact]
        public void PatternCreator_ExportIsOfferedOnlyWhileAPatternRowIsChosen()
        {
            using (var uc = new PatternCreatorUC { BindingContext = new BindingContext() })
            {
                var export = All(uc).OfType<Button>().First(b => b.Text == "导出");
                Assert.False(export.Enabled);

                uc.ViewModel.AddPatternItem(new CPatternItem(new CPatternSet { StrategyName = "P1" }));
                var grid = All(uc).OfType<DataGridView>().First(g => g.Columns.Cast<DataGridViewColumn>().Any(c => c.HeaderText == "形态"));
                ((BindingSource)grid.DataSource).ResetBindings(false);
                grid.Rows[0].Selected = true;

                Assert.True(export.Enabled);
            }
        }
    }
}
