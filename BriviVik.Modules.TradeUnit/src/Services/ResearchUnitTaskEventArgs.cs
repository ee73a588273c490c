using ZenleTec.Modules.Entities.StrategyResearch;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 交易单元研究单元任务事件参数
    /// </summary>
    public class ResearchUnitTaskEventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="researchModel">交易研究室交易单元</param>
        /// <param name="researchUnitModel">交易单元研究单元交易对象</param>
        public ResearchUnitTaskEventArgs(
            StrategyResearchModel researchModel,
            ResearchUnitModel researchUnitModel
            )
        {
            Owner = researchModel;
            DataObject = researchUnitModel;
            // SyncInfo is a separate model built from the data object with false passed, used for
            // syncing optimize results so DataObject is not written during the sync.
            SyncInfo = new ResearchUnitModel(researchUnitModel, false);
        }

        /// <summary>
        /// 交易研究室交易单元
        /// </summary>
        public StrategyResearchModel Owner { get; set; }

        /// <summary>
        /// 交易单元研究单元交易对象
        /// </summary>
        public ResearchUnitModel DataObject { get; private set; }


        /// <summary>
        /// 交易单元研究单元交易对象(临时对象，仅同步优化结果使用)
        /// </summary>
        public ResearchUnitModel SyncInfo { get; private set; }

        /// <summary>
        /// 获取或设置是否取消操作
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// 获取或设置是否可以取消操作
        /// </summary>
        public bool CanCancel { get; set; }

        /// <summary>
        /// 获取或设置操作是否完成
        /// </summary>
        public bool Finished { get; set; }
    }
}
