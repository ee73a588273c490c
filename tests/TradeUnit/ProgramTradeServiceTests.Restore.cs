using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Modules.TradeUnit.Views;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // A 策略交易 page closed while it restores its saved settings, the restore having read them and waiting for
        // the page's lock: the restore ends, and the page counts as restored.
        [Fact]
        public void TradeUnitPageClosedWhileRestoringEndsTheRestore()
        {
            StartProgramTradeService();
            BriviVik.Common.SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new BriviVik.Modules.Model.Settings.GeneralSettings();
            var view = new TradeUnitView();
            var page = view.ViewModel;
            var form = new Form();
            form.Controls.Add(view);
            form.Show();
            string saved = view.GetWorkspaceSetting("工作区1");
            view.LoadWorkspaceSetting(saved);
            Wait(() => view.IsRestoredFromConfig);

            lock (page)
            {
                page.WorkspaceIsChanged = true;
                view.LoadWorkspaceSetting(saved);
                Wait(() => !page.WorkspaceIsChanged);
                Thread.Sleep(500);
                view.Cleanup();
            }
            Wait(() => view.IsRestoredFromConfig);

            form.Close();
            Assert.True(view.IsRestoredFromConfig);
        }

        // 策略交易 with 单元1 (rb2510 and m2509, today's profit 100) expanded and 单元2 (50): selecting 单元1's m2509
        // row, then 单元1, then 单元2 shows a footer today's profit of 150, 单元1 counted once.
        [Fact]
        public void SelectedUnitsFooterCountsAUnitOnceWithItsContractRow()
        {
            StartProgramTradeService();
            BriviVik.Common.SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new BriviVik.Modules.Model.Settings.GeneralSettings();
            var view = new TradeUnitView();
            var form = new Form();
            form.Controls.Add(view);
            form.Show();
            var service = ZenleTec.Modules.Services.ProgramServiceManager.Instance.ProgramTradeServiceDic[view.ViewModel.ProgramTradeServiceID];
            TradeUnitModel first = service.CreateTradeUnit("组", "单元1"), second = service.CreateTradeUnit("组", "单元2");
            service.AppendTradeGoods(first, new GoodsKey(new NativeCodeID("rb2510", NativeExchange.SHFE, 1001)));
            service.AppendTradeGoods(first, new GoodsKey(new NativeCodeID("m2509", NativeExchange.DCE, 1002)));
            var tree = (TreeList)view.Controls.Find("tlSpace", true)[0];
            Func<TradeUnitModel, TreeListNode> row = unit => tree.Nodes.Cast<TreeListNode>().FirstOrDefault(n => ((TradeTreeUnitModel)n.Tag).DataObject == unit);
            for (int i = 0; i < 100 && row(second) == null; i++) { Application.DoEvents(); Thread.Sleep(50); }
            row(first).Expanded = true;
            service.TradeUnits.Single(c => c.DataObject == first).TodayProfit = 100;
            service.TradeUnits.Single(c => c.DataObject == second).TodayProfit = 50;

            tree.Selection.Add(row(first).Nodes[0]);
            tree.Selection.Add(row(first));
            tree.Selection.Add(row(second));
            var footer = new CustomDrawFooterCellEventArgs(null, default(System.Drawing.Rectangle), new DevExpress.Utils.AppearanceObject(), tree.Columns["TodayProfit"], null);
            ((Delegate)typeof(TreeList).GetField("CustomDrawFooterCell", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tree)).DynamicInvoke(tree, footer);

            form.Close();
            Assert.Equal(150.ToString("N2"), footer.Text);
        }

        private static void Wait(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
        }
    }
}
