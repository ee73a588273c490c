/*
 * Connects the high-frequency main view model to the agency detail view model: Init shares the
 * main model's TradeUint with the detail model and subscribes to its focus changes, and each
 * change rebinds the detail rows and then refits the columns, which depends on the new row count.
 */
using System;
using BriviVik.Modules.Common.ViewModels;
using System.ComponentModel.Composition;

namespace BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels
{
    /// <summary>
    /// 高频算法代理单元设置
    /// </summary>
    [Export(typeof(PatternHighFreqAlgoAgentConstituteViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PatternHighFreqAlgoAgentConstituteViewModel : BaseDocumentGangedViewModel
    {
        //高频算法代理的高频交易
        public PatternHighFreqAgencyDetailViewModel AgencyDeUcViewModel { get; set; }

        //高频算法代理的高频交易
        public PatternHighFreqMainViewModel MainUcViewModel { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="agencyDeUcViewModel"></param>
        /// <param name="mainUcViewModel"></param>
        public void Init(PatternHighFreqAgencyDetailViewModel agencyDeUcViewModel, PatternHighFreqMainViewModel mainUcViewModel)
        {
            // Each call to Init adds another subscription, so calling it twice would handle every
            // focus change twice.
            AgencyDeUcViewModel = agencyDeUcViewModel;
            MainUcViewModel = mainUcViewModel;
            // Both view models hold the same TradeUint object, so SendEventItem on the detail side
            // sees the unit focused in the main view.
            AgencyDeUcViewModel.TradeUint = MainUcViewModel.TradeUint;
            //委托订阅事件
            MainUcViewModel.FocusedPatternUnitChanged += new EventHandler<PatternHighFreqAgencyDetailEventArgs>(MainUcViewModel_FocusedPatternUnitChanged);
        }

        /// <summary>
        /// 改变关注的交易单元
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MainUcViewModel_FocusedPatternUnitChanged(object sender, PatternHighFreqAgencyDetailEventArgs e)
        {
            //绑定高频交易数据
            AgencyDeUcViewModel.BindDataHighFreqInfos(e.CurrentUnit, e.BCheckChanged);
            //设置高频交易快速自适应
            AgencyDeUcViewModel.BestFitColumnsHighFreqInfosCount();
        }
    }
}
