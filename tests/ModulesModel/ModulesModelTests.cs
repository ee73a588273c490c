using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.ModulesModel
{
    public class ModulesModelTests
    {
        // Settings dictionaries are written to XML and read back on the next start.
        [Fact]
        public void SerializableDictionaryRoundTripsThroughXml()
        {
            var src = new SerializableDictionary<string, int> { { "IF", 1 }, { "rb", 10 } };
            var serializer = new XmlSerializer(typeof(SerializableDictionary<string, int>));
            var writer = new StringWriter();
            serializer.Serialize(writer, src);

            var read = (SerializableDictionary<string, int>)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal(2, read.Count);
            Assert.Equal(1, read["IF"]);
            Assert.Equal(10, read["rb"]);
        }

        // Combined orders fold a side-specific rule into the base rule of its group.
        [Fact]
        public void VolumeRulesFoldIntoTheirBaseRule()
        {
            Assert.Equal(ETraderVolumeRule.UnderWeightByPercent, PlaceOrderRuleTypeList.GetFutureVolumeRuleBy2(ETraderVolumeRule.AvailableCloseLong));
            Assert.Equal(ETraderVolumeRule.AdjustAcc, PlaceOrderRuleTypeList.GetFutureVolumeRuleBy2(ETraderVolumeRule.AdjustAccByRisk));
            Assert.Equal(ETraderVolumeRule.Adjust, PlaceOrderRuleTypeList.GetStockVolumeRuleBy2(ETraderVolumeRule.AdjustByLever));
            Assert.Equal(ETraderVolumeRule.Lever, PlaceOrderRuleTypeList.GetStockVolumeRuleBy2(ETraderVolumeRule.Lever));
        }

        // The value box takes decimals for levers and ratios, whole lots for volumes.
        [Fact]
        public void RuleTypeDecidesInputDecimals()
        {
            Assert.Equal(2, ETraderVolumeRule.Lever.Digit());
            Assert.Equal(2, ETraderVolumeRule.FixedCapitalRatio.Digit());
            Assert.Equal(0, ETraderVolumeRule.UserDefVolume.Digit());
            Assert.True(ETraderVolumeRule.FixedCapitalRatio.IsRatio());
        }

        // Rules are handed to the engine by name; a rule the engine lacks becomes a plain volume.
        [Fact]
        public void RulesConvertToEngineRulesByName()
        {
            Assert.Equal(PlaceOrderRuleType.Lever, ETraderVolumeRule.Lever.ConvertToNativeRuleType());
            Assert.Equal(PlaceOrderRuleType.UserDefVolume, ETraderVolumeRule.AdjustAcc.ConvertToNativeRuleType());
            Assert.Equal(ETraderVolumeRule.FixedAmount, PlaceOrderRuleType.FixedAmount.ConvertToTraderVolumeRule());
        }

        // Each preset list marks exactly one default choice.
        [Fact]
        public void EachPresetListHasOneDefault()
        {
            foreach (ETraderVolumeRuleType ruleType in Enum.GetValues(typeof(ETraderVolumeRuleType)))
            {
                Assert.Equal(1, ruleType.TypeDescArray(false).Count(t => t.Item3));
                Assert.Equal(1, ruleType.TypeDescArray(true).Count(t => t.Item3));
            }
        }

        // Price type choices show each type once; the specified price leads when offered.
        [Fact]
        public void PriceTypeListsOfferEachTypeOnce()
        {
            Array[] lists =
            {
                PlaceOrderPriceTypeList.GetValues(), PlaceOrderPriceTypeList.GetSystemPriceTypes(), PlaceOrderPriceTypeList.GetPoPriceTypes(),
                PlaceOrderPriceTypeList.GetPoPriceTypesEx(), PlaceOrderPriceTypeList.GetTriggerPoPriceTypes(), PlaceOrderPriceTypeList.GetModeTriggerPriceTypes(),
                PlaceOrderPriceTypeList.GetOpPriceType(), PlaceOrderPriceTypeList.GetStockOrderPriceTypes(),
            };
            foreach (Array list in lists)
            {
                var types = list.Cast<PlaceOrderPriceType>().ToList();
                Assert.Equal(types.Count, types.Distinct().Count());
            }
            Assert.Equal(PlaceOrderPriceType.AppointPrice, PlaceOrderPriceTypeList.GetPoPriceTypes(true).GetValue(0));
            Assert.DoesNotContain(PlaceOrderPriceType.AppointPrice, PlaceOrderPriceTypeList.GetPoPriceTypes(false).Cast<PlaceOrderPriceType>());
        }

        // A linked contract list edited after it was sent still differs from the copy kept as
        // the last message, so the new list is sent.
        [Fact]
        public void EditedContractListDiffersFromTheKeptCopy()
        {
            var msg = new GangedMsg(new System.Collections.ObjectModel.ObservableCollection<GroupID>()) { GangedType = GangedType.CodeIDList };
            msg.ContractCodeIds.Add(new torsafen.NativeCodeID("rb2510", torsafen.NativeExchange.SHFE, 1));
            var last = (GangedMsg)msg.Clone();
            msg.ContractCodeIds.Add(new torsafen.NativeCodeID("cu2510", torsafen.NativeExchange.SHFE, 2));
            Assert.True(last.IsAllowSendGangedMsg(msg));
        }

        // A board keyed in a pick run's results is found again through an equal board: one with
        // its ID but another title, or a group of the same titles under a parent set up otherwise.
        [Fact]
        public void EqualBoardsFindOneDictionaryEntry()
        {
            var results = new System.Collections.Generic.Dictionary<QuotesType, int>
            {
                { new QuotesType { Type = EQuotesType.Custom, CustomQuotesID = "7", Title = "银行", ParentID = new QuotesType { Title = "自选" } }, 1 },
                { new QuotesType { Type = EQuotesType.Custom, Title = "自选", ParentID = new QuotesType { Title = "自定义", ParentID = new QuotesType { Title = "所有板块" } } }, 2 },
            };

            Assert.True(results.ContainsKey(new QuotesType { Type = EQuotesType.Custom, CustomQuotesID = "7", Title = "银行股", ParentID = new QuotesType { Title = "自选" } }));
            Assert.True(results.ContainsKey(new QuotesType { Type = EQuotesType.Custom, Title = "自选", ParentID = new QuotesType { Title = "自定义" } }));
        }
    }
}
