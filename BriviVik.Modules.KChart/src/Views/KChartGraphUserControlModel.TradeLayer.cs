using System.Linq;
using ZenleTec.Modules.Interfaces.KChart;

namespace BriviVik.Modules.KChart.Views
{
    public partial class KChartGraphUserControlModel : ITradeLayerService
    {
        public ITradeLayerService TradeLayerService => this;

        /// <summary>
        /// 策略参数变更后，按各策略当前的参数重新加载图层上的策略(与重新加载策略一样经视图动作队列清除后重新插入)
        /// </summary>
        public void UpdateLayerFormulars()
        {
            var lsTactics = this.TradeModel.ReadAllFormular().Select(c => c.TacticSetting).ToList();
            if (lsTactics.Count < 1)
            {
                return;
            }
            this.m_ViewActionQueue.Enqueue(() =>
            {
                this.ClearStrategyes(false);

                this.InsertStrategyes(lsTactics);

                this.WorkspaceIsChanged = true;
            });
        }
    }
}
