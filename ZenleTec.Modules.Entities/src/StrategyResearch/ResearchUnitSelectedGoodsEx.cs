/*
 * Turns a research unit's selection state into a list of drawing entries, with the main goods
 * first and then each selected child, and tags each entry with an index and a position.
 * SetSelected marks a goods model so that a later read includes it.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.StrategyCreator;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
    /// <summary>
    /// 绑定UI类，存放研判器行中品种绑定的UI对象
    /// </summary>

    public class ResearchUnitSelectedGoodsEx
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Researchunit"></param>
        public ResearchUnitSelectedGoodsEx(ResearchUnitModel Researchunit)
        {
            this.UnitModel = Researchunit;
        }
        /// <summary>
        /// 品种行类
        /// </summary>
        public ResearchUnitModel UnitModel { get; set; }
        public List<ResearchPositionGoodsModel> ReadSelectedGoodsList()
        {
            // 研判器UI绘图时，使用的绘图数据类集合
            List<ResearchPositionGoodsModel> SlidingCanvasGoodsList = new List<ResearchPositionGoodsModel>();
            // The main goods always gets Index 0 and is skipped when it is missing or unselected.
            if (this.UnitModel.Main!=null && this.UnitModel.Main.Selected)
            {
                // 生成主图绘图数据类
                SlidingCanvasGoodsList.Add(new ResearchPositionGoodsModel() { Index = 0, Orignal = UnitModel.Main, Position = 0 });
            }
            // Child indices start at 1 and count every child, selected or not, so gaps appear:
            // with child A unselected and child B selected, B gets Index 2.
            int childIndex = 0;
            foreach (ResearchGoodsModel item in this.UnitModel.Childs)
            {
                childIndex++;
                if (item.Selected)
                {
                    // 生成指标绘图数据类
                    SlidingCanvasGoodsList.Add(new ResearchPositionGoodsModel() { Index = childIndex, Orignal = item, Position = 0 });
                }
            }
            // 返回研判器绘图数据类集合实例
            return SlidingCanvasGoodsList;
        }
       // 设置选中的品种model
        public void SetSelected(ResearchGoodsModel ResearchGoodsModel)
        {
            // Only sets the flag; nothing goes into a list until ReadSelectedGoodsList runs.
            ResearchGoodsModel.Selected = true;
        }
    }

    public class ResearchPositionGoodsModel
    {
        /// <summary>
        /// 下标
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 品种信息
        /// </summary>
        public ResearchGoodsModel Orignal { get; set; }
        /// <summary>
        /// 位置
        /// </summary>
        public long Position { get; set; }
    } 
}
