using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Insert;
using ZenleTec.Modules.Interfaces.Insert;

namespace Tests.SmallModules
{
    public class InsertGoodsSearchTests
    {
        private class Item : ISearchItem
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public string Group { get; set; }
            public string CNSpellName { get; set; }
            public string CNSpellGroup { get; set; }
            public string Time { get; set; }
            public bool IsEquals { get; set; }
        }

        // Hands the view model a fixed list, as InsertGoodsService does after InitData.
        private class Service : IInsertGoodsService
        {
            public List<ISearchItem> Items = new List<ISearchItem>();
            public void InitData() { }
            public string SearchCode { get; set; } = string.Empty;
            public ESearchType SearchType => ESearchType.ValidGoods;
            public void SetSearchType(ESearchType type = ESearchType.Goods) { }
            public void SetCustomStrategys(List<CFuncModel> lsStrategys) { }
            public bool IsHaveValidOrExpiredGoods() => true;
            public List<ISearchItem> GetAllSearchItems() => Items;
            public NativeCategoryID GetCategoryIDByCode(string code) => null;
            public List<string> GetAllCategories() => new List<string>();
            public Dictionary<string, NativeCategoryID> GetCategoryDT() => new Dictionary<string, NativeCategoryID>();
            public string SetInsertedItems(List<ISearchItem> items, bool useShift) => string.Empty;
            public void ClearInsertEventFuncs() { }
            public Action<object, InsertedEventArgs> InsertedAction { get; set; }
        }

        private static InsertGoodsViewModel Wizard()
        {
            var service = new Service();
            service.Items.Add(new Item { Code = "rb2405", Name = "螺纹钢2405", CNSpellName = "lwg2405", Group = "上期所", CNSpellGroup = "sqs" });
            service.Items.Add(new Item { Code = "ag2406", Name = "白银2406", CNSpellName = "by2406", Group = "上期所", CNSpellGroup = "sqs" });
            service.Items.Add(new Item { Code = "rb2410", Name = "螺纹钢2410", CNSpellName = "lwg2410", Group = "上期所", CNSpellGroup = "sqs" });
            var model = new InsertGoodsViewModel(service);
            model.Reset(false);
            return model;
        }

        [Fact]
        public void CodeSearchPutsTheExactCodeFirst()
        {
            var model = Wizard();
            model.SearchGoods = "rb2410";
            Assert.Equal("rb2410", model.ShowSearchItems.First().Code);
            Assert.DoesNotContain(model.ShowSearchItems, c => c.Code == "ag2406");
            Assert.Same(model.ShowSearchItems.First(), model.SelectedSearchItem);
        }

        [Fact]
        public void PinyinInitialsFindTheContractByName()
        {
            var model = Wizard();
            model.SearchGoods = "BY";
            Assert.Equal(new[] { "ag2406" }, model.ShowSearchItems.Select(c => c.Code).ToArray());
        }
    }
}
