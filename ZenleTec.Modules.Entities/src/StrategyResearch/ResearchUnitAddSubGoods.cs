/*
 * Pairs a research unit model with a list of goods settings to be added to it.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
    public class ResearchUnitAddSubGoods
    {
        /// <summary>
        /// Leaves both properties null; only the model constructor creates the empty list.
        /// </summary>
        public ResearchUnitAddSubGoods()
        {
            
        }
        public ResearchUnitAddSubGoods(ResearchUnitModel model)
        {
            this.UnitModel = model;
            this.AddGoodsList = new List<GoodsSettingModel>();
        }
      
        public ResearchUnitModel UnitModel { get; set; }

        public List<GoodsSettingModel> AddGoodsList { get; set; }

    }
}
