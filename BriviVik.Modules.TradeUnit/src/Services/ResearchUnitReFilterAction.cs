/*
 * Re-applies a filter setting to an existing native optimizer and writes the filtered outcome back
 * into a research unit. The constructor hooks a status spi onto the optimizer, and Do starts the
 * re-filter. The result comes back through OnOptimizedReFilterResultDelegate, not as a return
 * value. That callback stores the result count and applies the best parameters to the last
 * optimize layer and the tactics. It marks the unit Finished and then unregisters the spi and
 * drops every reference, so an instance serves one re-filter.
 */
using System.Windows.Forms;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using ZenleTec.Services.Model.NativeSpi;
using BriviVik.Modules.Common;
using CyvaNix.Common;
using System.Linq;
using System.Threading.Tasks;
using ZenleTec.Modules.Entities.StockUnit;

namespace BriviVik.Modules.TradeUnit.Services
{
    public class ResearchUnitReFilterAction
    {
        ResearchUnitModel m_Unit;
        CNativeArgOptimize m_NativeArgOptimize;
        ArgOptimizeSpi argOptimizeSpi = new ArgOptimizeSpi();

        public ResearchUnitReFilterAction(ResearchUnitModel unit, CNativeArgOptimize nativeArgOptimize)
        {
            m_Unit = unit;
            // The delegate is set before registering the spi, so the spi has its handler in place
            // once the optimizer holds it.
            argOptimizeSpi.OptimizedReFilterResultDelegate = new ArgOptimizeSpi.RspOptimizedReFilterResultDelegate(OnOptimizedReFilterResultDelegate);
            nativeArgOptimize.registerStatusSpi(argOptimizeSpi);
            m_NativeArgOptimize = nativeArgOptimize;
        }

        public void Do(string filePath, NativeFilterSetting setting)
        {
            m_NativeArgOptimize.ResetFilterSetting(filePath, setting);
        }


        /// <summary>
        /// Unregisters the spi by passing null and clears the delegate and unit references. The
        /// null checks make a repeated call do nothing.
        /// </summary>
        void ReleaseArgOptimizeSpi()
        {
            if (m_NativeArgOptimize != null)
            {
                m_NativeArgOptimize.registerStatusSpi(null);
                m_NativeArgOptimize = null;
            }
            if (argOptimizeSpi != null)
            {
                argOptimizeSpi.OptimizedReFilterResultDelegate = null;
                argOptimizeSpi = null;
            }
            m_Unit = null;
        }

        void OnOptimizedReFilterResultDelegate(NativeOptimalParams result, long filterCount)
        {
            CyvaNix.Log.Logger.Info(string.Format("OnOptimizedReFilterResultDelegate:{0}", m_Unit.FileName));
            // The count is stored even when result is null, so the view reflects the new filter
            // either way.
            m_Unit.OptimizeViewInfo.ResultCount = filterCount;
            if (result != null)
            {//这里面涵盖的是当过滤参数修改之后,没有更优结果的情况,还是会更新为到目前为止的最优解.
                // Only the last optimize layer receives the parameters. With no layers, nothing is
                // applied, but the unit is still marked Finished.
                OptimizeLayer finalLayer = m_Unit.OptimizeSetting.OptimizeLayers.LastOrDefault();
                if (finalLayer != null)
                {
                    ClientHelper.UpdateLayerParameters(result.@params, finalLayer);
                    ClientHelper.ApplyLayerToTactics(finalLayer, m_Unit.Tactics);
                }
            }
            m_Unit.UnitStatus = EResearchUnitStatus.Finished;
            m_Unit.CallStatuChanged();
            // Release clears m_Unit, so it runs after the status update and notification. It runs
            // as a separate task rather than inline within this callback.
            new Task(() =>
            {
                ReleaseArgOptimizeSpi();
            }).Start();
        }
    }
}
