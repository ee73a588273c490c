/*
 * Collects the goods chosen for one research unit and reports whether the unit's main goods is
 * among them.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.StrategyCreator;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
    public class ResearchUnitSelectedGoods
    {
        public ResearchUnitSelectedGoods(ResearchUnitModel Researchunit)
        {
            this.UnitModel = Researchunit;
            this.SelectedGoodsList = new List<ResearchGoodsModel>();
        }
        public ResearchUnitModel UnitModel { get; set; }
        public List<ResearchGoodsModel> SelectedGoodsList { get; private set; }

        public bool IsHaveSelectMain { 
            get {
                // Compares each entry with UnitModel.Main using ==, so UnitModel must be set;
                // Append does not touch SelectedMain, which is set separately.
                return this.SelectedGoodsList.Exists(c => c == this.UnitModel.Main);
            }
        }

        public void Append(ResearchGoodsModel ResearchGoodsModel)
        {
            this.SelectedGoodsList.Add(ResearchGoodsModel);
        }

        public ResearchGoodsModel SelectedMain { get; set; }
    }
}
