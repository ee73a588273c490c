/*
 * Describes a unit by its workspace, group and unit names, the tactic it runs and the goods it
 * trades. Only Seq raises change notifications through BindableBase; the other members are plain
 * properties. GetKey picks the key that matches an EGeneralEventItemType.
 */
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CGeneralEventUnitData : BindableBase
    {
        public int Seq
        {
            get { return GetProperty(() => Seq); }
            set { SetProperty(() => Seq, value); }
        }
        public string WorkSpace { get; set; }
        public string Group { get; set; }
        public string Unit { get; set; }

        public TradeFormularModel Tactic { get; set; }

        /// <summary>
        /// Strategy and StrategyKey both read through Tactic, so Tactic must be assigned before
        /// either is read.
        /// </summary>
        public string Strategy { get { return Tactic.Code; } }
        public string StrategyKey { get { return Tactic.TacticSetting.Master.Key; } }

        public string CreateSource { get; set; }
        public string Category { get; set; }
        public string Goods { get; set; }

        public string GoodsKey { get; set; }

        /// <summary>
        /// Strategy maps to StrategyKey, not to the tactic code. Any type that is not listed falls
        /// through to GoodsKey.
        /// </summary>
        public string GetKey(EGeneralEventItemType type)
        {
            switch (type)
            {
                case EGeneralEventItemType.WorkSpace: return WorkSpace;
                case EGeneralEventItemType.Group: return Group;
                case EGeneralEventItemType.Unit: return Unit;
                case EGeneralEventItemType.Strategy: return StrategyKey;
                case EGeneralEventItemType.Category: return Category;
                default: return GoodsKey;
            }
        }
    }

}
