/*
 * Runs a strategy-research document around one StrategyResearchModel, which the constructor seeds
 * with optimize-thread settings from the global program-trade settings. It hands that model and
 * the research service to a single data view model and takes K-line open requests back through a
 * callback. Per-unit summary files are keyed by workspace name and can be deleted, renamed or
 * copied to a new name. MigrateGoodsTradeSetting resets finished units and overwrites goods
 * settings with category defaults. Closing deletes unkept summaries, removes the model from the
 * service, closes the data view model and drops the reference to it.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.TradeUnit.Services;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;
using IDocumentService = ZenleTec.Modules.Interfaces.IDocumentService;

namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(StrategyResearchViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class StrategyResearchViewModel : DocumentModuleViewModel
    {
        [ImportingConstructor]
        public StrategyResearchViewModel(IDocumentService documentservice,
                                                 IStrategyResearchService researchService, 
                                                 StrategyResearchDataViewModel dataViewModel)
        {
            this.ResearchService = researchService;
            this.StrategyResearchModel = new StrategyResearchModel();
            // The thread setting is filled in before DataViewModel.Init, so the data view model
            // starts with the global values.
            this.StrategyResearchModel.OptimizeThreadSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.OptimizeThreadSetting);
            this.Caption = documentservice.GenericDocumentName(typeof(StrategyResearchViewModel));
            this.DataViewModel = dataViewModel; 
          
            this.DataViewModel.Init(this.ResearchService, this.StrategyResearchModel);

            // The cast selects the List<ResearchUnitModel> action, so the data view model can ask
            // this view model to open K-line charts.
            this.DataViewModel.SyncKLineAction = (Action<List<ResearchUnitModel>>)OnSyncKLine;
            this.CloseWinCommand = new DelegateCommand(CloseWin_Executed);
        }


        public IStrategyResearchService ResearchService { get; private set; }
        public StrategyResearchModel StrategyResearchModel { get; private set; }
        public DelegateCommand CloseWinCommand { get; set; }
      

        #region property
        /// <summary>
        /// WorkspaceIsChanged, IsSaveWorkspace and ModuleImportSetting keep no state of their own;
        /// each one forwards to the model.
        /// </summary>
        public bool WorkspaceIsChanged
        {
            get { return this.StrategyResearchModel.WorkspaceIsChanged; }
            set
            {
                this.StrategyResearchModel.WorkspaceIsChanged = value; 
            }
        }

        public bool IsSaveWorkspace
        {
            get { return this.StrategyResearchModel.IsSaveWorkspace; }
            set
            {
                this.StrategyResearchModel.IsSaveWorkspace = value; 
            }
        }

        public StrategyResearchDataViewModel DataViewModel { get; private set; }

        #endregion


        public NativeImportSetting ModuleImportSetting
        {
            get { return this.StrategyResearchModel.ModuleImportSetting; ; }
            set
            {
                this.StrategyResearchModel.ModuleImportSetting = value;
            }
        }

        /// <summary>
        ///  品种配置迁移
        /// </summary>
        /// <param name="strategyResearchModel"></param>
        public void MigrateGoodsTradeSetting(StrategyResearchModel strategyResearchModel)
        {
            // The workspace name comes from the model passed in, not from this view model's own
            // WorkSpaceName as in the summary-file methods below.
            string workspaceName = StrategyResearchActionManager.ReadWorkSpaceName(strategyResearchModel);

            IGoodsSettingService goodsSettingService = ServiceLocator.Current.GetInstance<IGoodsSettingService>();
            // 迁移
            foreach (ResearchUnitModel model in strategyResearchModel.Units)
            {
                // Only finished units lose their summary file and are set back to Prepare; units
                // in other states keep their files.
                if (model.UnitStatus==EResearchUnitStatus.Finished)
                {
                    // 把完成状态都删除
                    this.ResearchService.DeleteSummaryFile(workspaceName, model);
                    model.UnitStatus = EResearchUnitStatus.Prepare;
                    
                }


                if (model.Main!=null)
                {
                    ResearchGoodsModel goodsModel = model.Main;

                    // Category settings are looked up by the goods key from the data range.
                    CategoryTradeSetting ct = goodsSettingService.GetCategoryTradeAndDelegateSetting(goodsModel.GoodsSetting.DataRangeSetting.DataRange.GoodsKey);
                    if (ct==null)
                    {
                        CyvaNix.Log.Logger.Warn("StrategyResearch.MigrateGoodsTradeSetting GetCategoryTradeAndDelegateSetting(" + goodsModel.Code + ") is NULL");
                        // This continue belongs to the units loop, so a missing category for the
                        // main goods also skips all of that unit's Childs.
                        continue;
                    }
                    goodsModel.GoodsSetting.TradeSetting.CopyFrom(ct.DefaultTradeSetting, true, true, true);
                    goodsModel.GoodsSetting.DelegateSetting.CopyFrom(ct.DefaultDelegateSetting);
                }

                foreach (ResearchGoodsModel goodsModel in model.Childs)
                {
                    CategoryTradeSetting ct = goodsSettingService.GetCategoryTradeAndDelegateSetting(goodsModel.GoodsSetting.DataRangeSetting.DataRange.GoodsKey);
                    if (ct == null)
                    {
                        CyvaNix.Log.Logger.Warn("StrategyResearch.MigrateGoodsTradeSetting GetCategoryTradeAndDelegateSetting(" + goodsModel.Code + ") is NULL");
                        // Here continue skips only this child, and the remaining children are
                        // still migrated.
                        continue;
                    }
                    goodsModel.GoodsSetting.TradeSetting.CopyFrom(ct.DefaultTradeSetting, true, true, true);
                    goodsModel.GoodsSetting.DelegateSetting.CopyFrom(ct.DefaultDelegateSetting);
                }
            }



        }


        /// <summary>
        /// 加载任务
        /// </summary>
        /// <param name="stockUnitModel"></param>
        public void LoadResearchUnits(StrategyResearchModel stockUnitModel)
        {
            // Only the name and the thread settings are copied, and IsCreateConfig is set. The
            // unit data itself goes to the data view model as the incoming model.
            this.StrategyResearchModel.WorkSpaceName = stockUnitModel.WorkSpaceName;
            this.StrategyResearchModel.OptimizeThreadSetting.CopyFrom(stockUnitModel.OptimizeThreadSetting);
            this.StrategyResearchModel.IsCreateConfig = true;

            DataViewModel.LoadResearchUnits(stockUnitModel);

        }

        public void LoadKChartFormConfig()
        {
        }

        /// <summary>
        /// 清除一些任务的优化结果
        /// </summary>
        public void ClearSummaryFile()
        {
            // A null workspace name is passed on as an empty string, and every unit's summary file
            // is deleted whatever its status.
            string workspaceName = StrategyResearchModel.WorkSpaceName ?? string.Empty;

            foreach (var item in StrategyResearchModel.Units)
            {
                this.ResearchService.DeleteSummaryFile(workspaceName, item);
            }
        }

        /// <summary>
        /// Each unit's summary file is renamed from the current workspace name to the new one; the
        /// model's WorkSpaceName itself is not changed here.
        /// </summary>
        public void MoveSummaryFile(string newWorkSpaceName)
        {
            string workspaceName = StrategyResearchModel.WorkSpaceName ?? string.Empty;

            foreach (var item in StrategyResearchModel.Units)
            {
                this.ResearchService.ChangeSummaryFileName(workspaceName, newWorkSpaceName, item);
            }
        }

        public void CopySummaryFile(string newWorkSpaceName)
        {
            string workspaceName = StrategyResearchModel.WorkSpaceName ?? string.Empty;

            foreach (var item in StrategyResearchModel.Units)
            {
                this.ResearchService.CopySummaryFileName(workspaceName, newWorkSpaceName, item);
            }
        }

        void OnSyncKLine(List<ResearchUnitModel> listmodel)
        {
            IModuleService moduleService=  ServiceLocator.Current.GetInstance<IModuleService>();

            int count = 0;
            foreach (var model in listmodel)
            {
                // Post-increment means the first OneTimeOpenKChartLimit units open. With a limit
                // of 3, units at count 0, 1 and 2 open, the fourth finds 3 >= 3, shows the message
                // and returns, and later units are skipped. With a limit of 0, no chart opens.
                if (count++ >= moduleService.OneTimeOpenKChartLimit)
                {
                    this.MessageBoxService.ShowMessage(string.Format("一次性只能同时打开{0}个K线!", moduleService.OneTimeOpenKChartLimit), "提示", MessageButton.OK, (MessageIcon)4);
                    return;
                }

                var modle = model.ConvertToTradeUnit(false);

                moduleService.ShowKChartUserControl(modle, ZenleTec.Services.Model.GoodsProperty.eTradeQuoteType.ByGoodsSetting, true);
            }
        }

        void CloseWin_Executed()
        {
            string workspaceName = StrategyResearchModel.WorkSpaceName ?? string.Empty;

            foreach (var item in StrategyResearchModel.Units)
            {
                // Units flagged IsSaveOptimizeTaskID keep their summary files when the window
                // closes.
                if (!item.IsSaveOptimizeTaskID)
                {
                    this.ResearchService.DeleteSummaryFile(workspaceName, item);
                }
            }


            this.ResearchService.Remove(StrategyResearchModel);
            this.DataViewModel.Close();
            // DataViewModel is null after this, so LoadResearchUnits must not be called once the
            // window has closed.
            this.DataViewModel = null;
        }
    }
}
