using System;
using System.ComponentModel;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Trader.View.Handicap;
using DalnoTia.Modules.Trader.ViewModel.Handicap;
using torsafen;
using torsafen.FutureBiz;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Interfaces;
using HandicapEntity = DalnoTia.Modules.Trader.Model.HandicapEntity;

namespace Tests.DalnoTiaTrader
{
    [Collection("ServiceLocator")]
    public class HandicapPositionTests
    {
        // 盘口下单 on rb2510 with 2 lots long at an average half a tick between two of the ladder's rows: its 持仓 shows
        // them in one row (the upper one, as the ladder's half-open rows take it).
        [Fact]
        public void AHalfTickAveragePositionShowsInOneRow()
        {
            var form = OpenLadder(out var uc);
            var rebar = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID("rb2510.SHFE");
            uc.CurCodeID = rebar;
            SubscribeHelper.SubscribeMarketData(rebar.id);
            var rows = (BindingList<HandicapEntity>)typeof(HandicapViewModel).GetProperty("HandicapList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(uc.ViewModel.HandicapVM);
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return rows.Count > 2 && rows[1].Price > 0; }, 20000));
            var account = new NativeTradeAccountID { tradeId = "880052" };
            double average = Math.Round(rows[rows.Count / 2].Price) + 0.5;
            var position = new[] { new PositionSizeRecord { tradeAcc = account, codeId = rebar,
                Long = new PositionSize { total = 2, availablePosition = 2, avgPrice = average } } };
            DataManager.Instance.DataCenter.PsData.AddPositionSizes(position);
            // Only this account ticked (earlier tests' signed-in account may hold rebar too).
            uc.ViewModel.SelectedTradeAccounts.Clear();
            uc.ViewModel.SelectedTradeAccounts.Add(account);

            uc.ViewModel.SetHandicapPositionSizeNum();

            SubscribeHelper.UnSubscribeMarketData(rebar.id);
            form.Close();
            // The account's position is not left to the tests that sum every position.
            DataManager.Instance.DataCenter.PsData.DelPositionSize(position);
            var row = Assert.Single(rows, r => r.LongAvailablePosition > 0);
            Assert.Equal(2, row.LongAvailablePosition);
            Assert.Equal(average + 0.5, Math.Round(row.Price));
        }

        // An account signed in (交易登录) while 盘口下单 is open reaches its ladder, whose 持仓 and 挂单 show that account's.
        [Fact]
        public void AnAccountSignedInWhileTheLadderIsOpenIsSelected()
        {
            CAuthenticationWrapper.GrantedPrivileges.Add(NativePrivilegeType.PTA_QUICKORDER);
            var form = OpenLadder(out var uc);
            var account = new NativeTradeAccountID { tradeId = "880053" };

            DataManager.Instance.DataCenter.TradeAccountData.AddTradeAccount(account);

            bool selected = SpinWait.SpinUntil(() => { Application.DoEvents(); return uc.ViewModel.SelectedTradeAccounts.Contains(account); }, 20000);
            DataManager.Instance.DataCenter.TradeAccountData.DeleteTradeAccount(account);
            form.Close();
            Assert.True(selected);
        }

        // 盘口下单's pane in a form, over the data centre, the settings and the settings service the pane asks for (as
        // the programs' bootstrappers compose it).
        private static Form OpenLadder(out HandicapOrderUC uc)
        {
            DataManager.Instance.Init(false);
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            SysGlobals.LoadSysSettings();
            var container = new CompositionContainer(new AssemblyCatalog(typeof(ZenleTec.Modules.Sys.Services.SysSettingService).Assembly));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            uc = new HandicapOrderUC { Dock = DockStyle.Fill };
            var form = new Form { Height = 700 };
            form.Controls.Add(uc);
            form.Show();
            return form;
        }
    }
}
