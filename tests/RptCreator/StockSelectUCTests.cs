using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Rpt.Views;

namespace Tests.RptCreator
{
    [Collection("ServiceLocator")]
    public class StockSelectUCTests
    {
        // 策略选股 as the program shows it, with two conditions.
        private static StockSelectUC ShownWithTwoConditions()
        {
            BriviVik.Common.SysGlobals.LoadInitSysSettings();
            BriviVik.Common.SysGlobals.LoadSysSettings();
            var container = new CompositionContainer(new AggregateCatalog(new[] { "BriviVik.Modules.Rpt.Creator", "BriviVik.Modules.Rpt", "BriviVik.Modules.Common", "ZenleTec.Modules.Services", "BriviVik.Modules.Tactic" }.Select(c => new AssemblyCatalog(Assembly.Load(c)))));
            container.ComposeExportedValue<BriviVik.Common.Interface.IModuleService>(new global::CalvaVia.Services.CModuleService());
            container.ComposeExportedValue<BriviVik.Common.Interface.IAppService>(new Tests.BelriViaCore.LoginViewModelTests.NoFormsApp());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var view = new StockSelectUC { Dock = DockStyle.Fill };
            var form = new Form { Size = new Size(1200, 800) };
            form.Controls.Add(view);
            form.Show();
            Application.DoEvents();
            view.ControlModel.AddCondition();
            view.ControlModel.AddCondition();
            Application.DoEvents();
            return view;
        }

        private static DataGridView Cells(StockSelectUC view, string grid)
        {
            return ((GridControl)typeof(StockSelectUC).GetField(grid, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).Controls.OfType<DataGridView>().Single();
        }

        // The mouse on a grid cell as Mono gives it: down, up and then a click, or a double click for the second of two.
        private static void Click(DataGridView cells, int column, int row, int clicks)
        {
            Rectangle cell = cells.GetCellDisplayRectangle(column, row, false);
            var press = new MouseEventArgs(MouseButtons.Left, clicks, cell.X + 5, cell.Y + 5, 0);
            foreach (var step in new[] { "OnMouseDown", "OnMouseUp", clicks == 1 ? "OnMouseClick" : "OnMouseDoubleClick" })
                typeof(Control).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cells, new object[] { press });
            Application.DoEvents();
        }

        // 策略选股: a left click on the delete icon of the last of two conditions removes that condition and its part of
        // the pick expression.
        [Fact]
        public void DeleteIconOfTheLastConditionRemovesIt()
        {
            var view = ShownWithTwoConditions();
            var cells = Cells(view, "gcConditions");

            Click(cells, 0, 1, 1);

            Assert.Equal(1, view.ControlModel.CurrentGroup.ConditionSettings.Single().Seq);
            Assert.Equal(1, cells.RowCount);
            // 选股表达式 shows the expression of the condition left.
            var expression = (TextBox)typeof(StockSelectUC).GetField("tbPickBDS", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            Assert.Equal(view.ControlModel.CurrentGroup.SelectStockExpression, expression.Text);
            view.FindForm().Dispose();
        }

        // 另存方案 lists the plan in the plan pane's 自定义方案, across the pane; after a restart a double click on it opens it
        // again.
        [Fact]
        public void SavedPlanIsListedAcrossThePaneAndOpensOnADoubleClickAfterARestart()
        {
            var saved = ShownWithTwoConditions();
            string name = "plan" + System.DateTime.Now.Ticks;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "请输入方案名称(重名覆盖)");
                if (dialog == null) return;
                timer.Stop();
                dialog.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<TextBox>()).First().Text = name;
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
            ((Button)typeof(StockSelectUC).GetField("btCsPlanSaveAs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(saved)).PerformClick();
            saved.FindForm().Dispose();

            var view = ShownWithTwoConditions();
            view.ControlModel.RemoveCondition(view.ControlModel.CurrentGroup.ConditionSettings.Take(1).ToList());
            ((DevExpress.XtraTab.XtraTabControl)typeof(StockSelectUC).GetField("tcPlans", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).SelectedTabPageIndex = 1;
            Application.DoEvents();
            var plans = Cells(view, "gcCustomPlan");
            var pane = (Control)typeof(StockSelectUC).GetField("tlpPlans", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            int row = plans.Rows.Cast<DataGridViewRow>().Single(r => name.Equals(r.Cells[r.Cells.Count - 1].FormattedValue)).Index;
            Assert.True(plans.Width > pane.Width / 2 && pane.RectangleToScreen(pane.ClientRectangle).Contains(plans.RectangleToScreen(plans.ClientRectangle)), plans.Width + " in " + pane.Width);

            Click(plans, 1, row, 1);
            Click(plans, 1, row, 2);

            Assert.Equal(2, view.ControlModel.CurrentGroup.ConditionSettings.Count);
            view.FindForm().Dispose();
        }
    }
}
