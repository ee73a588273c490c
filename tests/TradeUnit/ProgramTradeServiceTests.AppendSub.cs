using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Insert;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // 添加商品 as the strategy pages open it: 指定商品, m2509 and IF2507 through 我的键盘 and 日线, then 确定, returns
        // them with that period; 取消 returns nothing.
        [Fact]
        public void AppendSubDialogReturnsPickedGoodsOnOkAndNothingOnCancel()
        {
            var service = StartWithGoodsKeyboard();
            ScreenGoodsAppendSubModel picked = null, cancelled = null;
            AnswerAppendSub("btOK", () => picked = service.ShowGoodsAppendSubView());
            AnswerAppendSub("btCancel", () => cancelled = service.ShowGoodsAppendSubView());

            Assert.Equal(EScreenGoodsAppendSubType.DesignGoods, picked?.AppendSubType);
            Assert.Equal("m2509;IF2507", picked.DesignGoodsStr);
            Assert.Equal("Day1", string.Join(",", picked.SelectTerms.Select(t => t.Term.ToString() + t.NValue)));
            Assert.Null(cancelled);
        }

        // 策略交易's 添加商品 on a unit of rb2510, answered 指定商品 m2509 and IF2507 with 日线: the unit holds the two
        // picks beside its rb2510 (not rb2510 again in their place).
        [Fact]
        public void ProgramTradeAppendSubAddsThePickedGoodsToTheSelectedUnit()
        {
            StartWithGoodsKeyboard();
            BriviVik.Common.SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new BriviVik.Modules.Model.Settings.GeneralSettings();
            var page = new BriviVik.Modules.TradeUnit.Views.TradeUnitView().ViewModel;
            var service = ZenleTec.Modules.Services.ProgramServiceManager.Instance.ProgramTradeServiceDic[page.ProgramTradeServiceID];
            TradeUnitModel unit = service.CreateTradeUnit("添加组", "副图单元");
            Assert.True(service.AppendTradeGoods(unit, new GoodsKey(new NativeCodeID("rb2510", NativeExchange.SHFE, 1001))).Succcess);
            page.SelectedTradeUnits.Add(service.TradeUnits.Single(c => c.DataObject == unit));

            AnswerAppendSub("btOK", () => page.AppendSubGoodsCommand.Execute(null));

            Assert.Equal(new[] { "rb2510", "m2509", "IF2507" }, unit.Goods.Select(g => g.GoodsSetting.GoodsKey.Goods).ToArray());
        }

        private static BriviVik.Common.Interface.IModuleService StartWithGoodsKeyboard()
        {
            StartProgramTradeService();
            BriviVik.Modules.Services.Futures.DataManager.Instance.Init(false);
            ServiceLocator.Current.GetInstance<IInsertGoodsService>().InitData();
            return ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
        }

        // Answers 添加商品 while open runs: 指定商品, m2509 and IF2507 through 我的键盘, 日线, then the button named answer.
        private static void AnswerAppendSub(string answer, System.Action open)
        {
            var keyboard = ServiceLocator.Current.GetInstance<InsertGoodsViewModel>();
            // The dialog and the keyboard it opens are modal: the user acts once each shows (Mono fires no timer
            // again inside its own tick, so each has its own).
            var dialogTimer = new Timer { Interval = 200 };
            var keyboardTimer = new Timer { Interval = 200 };
            dialogTimer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null || keyboardTimer.Enabled) return;
                Control[] ok = dialog.Controls.Find(answer, true);
                // Another dialog than 添加商品 is closed.
                if (ok.Length == 0) { dialog.Close(); return; }
                ((RadioButton)dialog.Controls.Find("rbDesignGoods", true)[0]).Checked = true;
                ((CheckBox)dialog.Controls.Find("chkTermD1", true)[0]).Checked = true;
                keyboardTimer.Start();
                ((Button)dialog.Controls.Find("btnAdd", true)[0]).PerformClick();
                keyboardTimer.Stop();
                ((Button)ok[0]).PerformClick();
            };
            keyboardTimer.Tick += (s, e) =>
            {
                var items = new ObservableCollection<object>();
                foreach (string code in new[] { "m2509", "IF2507" })
                {
                    keyboard.SearchGoods = code;
                    items.Add(keyboard.SelectedSearchItem);
                }
                if (items.Contains(null)) keyboard.CloseCommand.Execute(null);
                else keyboard.InsertGoods(items, false);
            };
            dialogTimer.Start();
            open();
            dialogTimer.Stop();
        }
    }
}
