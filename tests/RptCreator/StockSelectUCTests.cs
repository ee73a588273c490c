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

        // A left click on a grid cell as Mono gives it: down, up and click.
        private static void Click(DataGridView cells, int column, int row, int clicks)
        {
            Rectangle cell = cells.GetCellDisplayRectangle(column, row, false);
            var press = new MouseEventArgs(MouseButtons.Left, clicks, cell.X + 5, cell.Y + 5, 0);
            foreach (var step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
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
    }
}
