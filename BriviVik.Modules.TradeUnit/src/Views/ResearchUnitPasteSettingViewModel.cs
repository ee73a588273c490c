/*
 * Holds an editable ResearchUnitPasteEnableModel in DataModel for a paste-settings dialog. Result
 * stays null until SetResult is called, and each call replaces it with a new model built from the
 * current DataModel.
 */
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(ResearchUnitPasteSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ResearchUnitPasteSettingViewModel : DocumentModuleViewModel
    {
        [ImportingConstructor]
        public ResearchUnitPasteSettingViewModel()
        {
            this.DataModel = new ResearchUnitPasteEnableModel();
        }

        /// <summary>
        /// 传回的结果
        /// </summary>
        public ResearchUnitPasteEnableModel Result { get; private set; }

        /// <summary>
        /// 输入数据类
        /// </summary>
        public ResearchUnitPasteEnableModel DataModel { get; set; }

        /// <summary>
        /// 设置返回值
        /// </summary>
        public void SetResult()
        {
            // Built with new from DataModel, so Result is always a different object from
            // DataModel.
            this.Result = new ResearchUnitPasteEnableModel(this.DataModel);
        }
    }
}
