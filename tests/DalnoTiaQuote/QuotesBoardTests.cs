using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Quote.View.Group;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace Tests.DalnoTiaQuote
{
    /// <summary>
    /// The quote board of the 行情报价 page (ModuleItem QuotesGroup) over the engine stand-in's contracts and ticks.
    /// </summary>
    public class QuotesBoardTests
    {
        static QuotesBoardTests()
        {
            // Once per process, as the sign-in does.
            DataManager.Instance.Init(false);
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
        }

        [Fact]
        public void BoardListsTheContractsAndTheirPricesMoveWithTheTicks()
        {
            // Built as the page that 行情 → 期货行情 opens (FormPage(QuotesGroup).AddModulePane) builds its board.
            var group = (QuotesGroup)FormHelper.CreateBaseUserControl(ModuleItemConstant.QuotesGroup).ModuleContent;
            var rows = group.Quotes.QuotesUC.ViewModel.QuotesList;
            Assert.Equal(new[] { "rb2510", "m2509", "IF2507" }, rows.Take(3).Select(r => r.TickEntity.Code).ToArray());

            using (var form = new Form())
            {
                form.Controls.Add(group);
                form.Show();
                var rebar = rows[0].TickEntity;
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return rebar.Last != 0; }, 20000));
                double first = rebar.Last;
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return rebar.Last != first; }, 20000));
                // The grid reads the template's "TickEntity.*" fields of each row.
                var view = (GridView)((GridControl)group.Quotes.QuotesUC.Controls[0]).MainView;
                Assert.Equal("rb2510", view.GetRowCellDisplayText(0, "TickEntity.Code"));
                form.Close();
            }
            // Closing releases the board's subscription.
            Assert.True(group.Quotes.QuotesUC.ViewModel == null || group.Quotes.QuotesUC.ViewModel.IsCleaned);
        }

        [Fact]
        public void AddedAsAComponentTheBoardIsBuiltWithItsModuleItemsParameter()
        {
            // 添加组件 lists the modules of PlatformLimitedModules; its first is 报价 with the parameter true.
            var item = PlatformLimitedModules.GetCommonAllowedModules().First();
            var pane = FormHelper.CreateBaseUserControl(item);
            Assert.True(((Quotes)pane.ModuleContent).DisableFilterQuotesTypes);
            pane.Cleanup();
        }

        [Fact]
        public void ClosingOneBoardKeepsTheOtherBoardsQuotesMoving()
        {
            var forms = Enumerable.Range(0, 2).Select(i => new Form()).ToArray();
            var boards = forms.Select(f => (QuotesGroup)FormHelper.CreateBaseUserControl(ModuleItemConstant.QuotesGroup).ModuleContent).ToArray();
            for (int i = 0; i < 2; i++)
            {
                forms[i].Controls.Add(boards[i]);
                forms[i].Show();
            }
            // The first board's close releases its own subscription only; the contracts the second shows stay subscribed.
            forms[0].Close();
            var rebar = boards[1].Quotes.QuotesUC.ViewModel.QuotesList[0].TickEntity;
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return rebar.Last != 0; }, 20000));
            double last = rebar.Last;
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return rebar.Last != last; }, 20000));
            forms[1].Close();
        }

        // The board's first row is the linked windows' contract as soon as its rows bind: 交易 → 交易师 opened before any
        // row is clicked takes the page's ganged code (013 BaseMainForm.BarButtonTraderOrder_Click).
        [Fact]
        public void BoardSendsItsFirstRowToItsPageWhenItsRowsBind()
        {
            // As FormPage's constructor makes itself the current page before its modules are built.
            SysGlobals.CurrentPageCode = 4801;
            var pane = FormHelper.CreateBaseUserControl(ModuleItemConstant.QuotesGroup);
            var codes = new BriviVik.Modules.Common.ViewModels.BaseGangedViewModel().GetGangedMsg(SysGlobals.CurrentPageCode).GetCodeIDList();
            Assert.Equal("rb2510", codes.Single().code);
            pane.Cleanup();
        }

        // A floating component docked back into the page lays the page out again and so moves the board to another parent: the
        // clicked row stays the board's and the page's contract (the grid went back to its first row as it re-bound).
        [Fact]
        public void ClickedRowStaysThePagesContractWhenTheBoardMovesToAnotherParent()
        {
            SysGlobals.CurrentPageCode = 4802;
            var pane = FormHelper.CreateBaseUserControl(ModuleItemConstant.QuotesGroup);
            var view = (GridView)((GridControl)((QuotesGroup)pane.ModuleContent).Quotes.QuotesUC.Controls[0]).MainView;
            var form = new Form();
            form.Controls.Add(pane);
            form.Show();
            view.FocusedRowHandle = 1;
            var holder = new Panel { Dock = DockStyle.Fill };
            form.Controls.Add(holder);
            holder.Controls.Add(pane);
            Application.DoEvents();
            var codes = new BriviVik.Modules.Common.ViewModels.BaseGangedViewModel().GetGangedMsg(SysGlobals.CurrentPageCode).GetCodeIDList();
            Assert.Equal(new[] { 1, 1 }, new[] { view.FocusedRowHandle, codes.Count });
            Assert.Equal("m2509", codes[0].code);
            form.Close();
        }
    }
}
