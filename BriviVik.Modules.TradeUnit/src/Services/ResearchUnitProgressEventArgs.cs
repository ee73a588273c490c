using ZenleTec.Modules.Entities.StrategyResearch;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 策略实验室交易单元进度事件参数
    /// </summary>
    public class ResearchUnitProgressEventArgs : System.EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="researchUnit">交易研究室研究单元</param>
        /// <param name="actionGoodsItem">操作的品种项</param>
        public ResearchUnitProgressEventArgs(ResearchUnitModel researchUnit, ResearchUnitActionGoodsItem actionGoodsItem)
        {
            ResearchUnit = researchUnit;
            ActionGoodsItem = actionGoodsItem;
        }

        /// <summary>
        /// 交易单元研究单元交易对象
        /// </summary>
        public ResearchUnitModel ResearchUnit { get; set; }

        /// <summary>
        /// 当前进度操作的品种项对象
        /// </summary>
        public ResearchUnitActionGoodsItem ActionGoodsItem { get; private set; }

        /// <summary>
        /// 获取或设置是否取消操作
        /// </summary>
        public bool IsCancel { get; set; }

        /// <summary>
        /// 交易研究室研究单元操作接口
        /// </summary>
        public IResearchUnitAction ResearchUnitAction { get; set; }
    }
}
