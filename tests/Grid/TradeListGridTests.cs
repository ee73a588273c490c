using System;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.View.DataList;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Mvvm;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.Grid
{
    public class TradeListGridTests
    {
        private static TradeEntity Fill(string account, string code, long id, long volume, int minute)
        {
            var trade = new Trade
            {
                tradeAcc = new NativeTradeAccountID { tradeId = account },
                codeId = new NativeCodeID(code, NativeExchange.SHFE, id),
                tradeNo = code + minute, tradeVolume = volume, tradePrice = 3500 + minute, tradeTime = new DateTime(2026, 12, 1, 9, minute, 0),
            };
            return new TradeEntity(trade, null) { CodeSymbolName = code };
        }

        // A left click as the mouse gives it: down, up and click at a point of the cell.
        private static void Click(DataGridView grid, Rectangle cell)
        {
            var press = new MouseEventArgs(MouseButtons.Left, 1, cell.X + 5, cell.Y + 5, 0);
            foreach (var step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(Control).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { press });
            Application.DoEvents();
        }

        // The live fill list shows the data centre's fills (other tests' fills too) newest first, a header click sorts them by that
        // column, and a click on a row sends that row's contract to the linked panels.
        [Fact]
        public void FillsShowSortByHeaderClickAndARowClickSendsItsContract()
        {
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new GeneralSettings { EnableGangedMsg = true };
            SysGlobals.GlSysSettings.SysFacadeSettings = new FacadeSettings();
            SysGlobals.GlSysSettings.SysTradeSettings = new TradeSettings();
            // Fills of other tests' orders reach the data centre on its next pass (up to 5 s): the list is shown once they are in.
            int settled;
            do
            {
                settled = DataManager.Instance.DataCenter.TradeData.GetTradeEntityList().Count;
                Thread.Sleep(6000);
            }
            while (DataManager.Instance.DataCenter.TradeData.GetTradeEntityList().Count != settled);
            DataManager.Instance.DataCenter.TradeData.AddTadeBatch(new[] { Fill("A1", "rb2501", 9101, 2, 1), Fill("A1", "cu2502", 9102, 3, 5), Fill("B2", "al2503", 9103, 1, 3) });

            var sent = new List<string>();
            Messenger.Default.Register<GangedMsg>(sent, MessageIDs.GangedGroup, m => sent.Add(m.ContractCodeId.code));
            TradeLayoutService.Instance.Init();
            var list = new TradeList { Dock = DockStyle.Fill };
            var form = new Form { Size = new Size(900, 900) };
            form.Controls.Add(list);
            form.Show();
            Application.DoEvents();

            var gridControl = list.Controls.OfType<GridControl>().Single();
            var view = (GridView)gridControl.MainView;
            var cells = gridControl.Controls.OfType<DataGridView>().Single();
            Func<string, int> column = caption => cells.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == caption).Index;
            Func<string[]> shown = () => Enumerable.Range(0, cells.RowCount).Select(r => (string)cells[column("商品名称"), r].FormattedValue).ToArray();
            var mine = new[] { "rb2501", "cu2502", "al2503" };
            Assert.Equal(new[] { "cu2502", "al2503", "rb2501" }, shown().Where(mine.Contains));

            Click(cells, cells.GetCellDisplayRectangle(column("数量"), -1, false));
            Assert.Equal(new[] { "al2503", "rb2501", "cu2502" }, shown().Where(mine.Contains));

            int row = Array.IndexOf(shown(), "rb2501");
            // Other tests' fills come first: the window shows them all, and the user scrolls the row into view before
            // clicking it (with no pass of the message loop in between, where a late fill would reload the list and move the row).
            cells.FirstDisplayedScrollingRowIndex = row;
            Click(cells, cells.GetCellDisplayRectangle(column("成交价"), row, false));
            Assert.Equal(row, view.FocusedRowHandle);
            Assert.Equal(new[] { "rb2501" }, sent);
            Messenger.Default.Unregister<GangedMsg>(sent);
            form.Close();
        }
    }
}
