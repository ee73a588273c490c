using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Insert;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Insert;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // 添加商品 as the strategy pages open it: 指定商品, m2509 and IF2507 through 我的键盘 and 日线, then 确定, returns
        // them with that period; 取消 returns nothing.
        [Fact]
        public void AppendSubDialogReturnsPickedGoodsOnOkAndNothingOnCancel()
        {
            StartProgramTradeService();
            BriviVik.Modules.Services.Futures.DataManager.Instance.Init(false);
            ServiceLocator.Current.GetInstance<IInsertGoodsService>().InitData();
            var service = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var keyboard = ServiceLocator.Current.GetInstance<InsertGoodsViewModel>();
            string answer = "btOK";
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
            ScreenGoodsAppendSubModel picked = service.ShowGoodsAppendSubView();
            answer = "btCancel";
            ScreenGoodsAppendSubModel cancelled = service.ShowGoodsAppendSubView();
            dialogTimer.Stop();

            Assert.Equal(EScreenGoodsAppendSubType.DesignGoods, picked?.AppendSubType);
            Assert.Equal("m2509;IF2507", picked.DesignGoodsStr);
            Assert.Equal("Day1", string.Join(",", picked.SelectTerms.Select(t => t.Term.ToString() + t.NValue)));
            Assert.Null(cancelled);
        }
    }
}
