/*
 * Forwards native combination-optimization progress callbacks to OnProgressAction, and drops them
 * when no action is set.
 */
using System;
using torsafen;

namespace ZenleTec.Services.Model.NativeSpi
{
    /// <summary>
    /// 组合优化 SPI
    /// </summary>
    public class CombinationReportSpi : CNativeCombinationReportSpi
    {
        public CombinationReportSpi()
        {
            
        }

        /// <summary>
        /// 组合进度
        /// </summary>
        public Action<NativeCombineOptProgress> OnProgressAction { get; set; }
        #region Implementation of CNativeCombinationReportSpi

        /// <summary>
        /// The action runs synchronously on whatever thread calls this override.
        /// </summary>
        public override void onCombineOptProgress(NativeCombineOptProgress progress)
        {
            //在这里将消息汇报给上层程序
            if (OnProgressAction != null)
            {
                OnProgressAction(progress);
            }
        }
        #endregion

    }
}
