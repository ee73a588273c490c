/*
 * Runs a goods-screening document built around one StockUnitModel, which the constructor creates
 * and hands, together with the screening service, to three child view models: unit, tactic group
 * and result. The unit child is given a callback to LoadStockUnits. LoadStockUnits copies chosen
 * settings from an incoming model into the shared model and then passes the incoming model to each
 * child in a fixed order. Closing the window clears callback links and removes the shared model
 * from the screening service.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;
using IDocumentService = ZenleTec.Modules.Interfaces.IDocumentService;

namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(ScreenGoodsViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScreenGoodsViewModel : DocumentModuleViewModel
    {
        IScreenGoodsService ScreenGoodsService;

        [ImportingConstructor]
        public ScreenGoodsViewModel(IDocumentService documentservice, 
                                    IScreenGoodsService screenService, 
                                    ScreenGoodsDataUnitViewModel unitViewModel,
                                    ScreenGoodsTacticGroupViewModel tacticViewModel,
                                    ScreenGoodsDataResultViewModel resultViewModel)
        {
            this.ScreenGoodsService = screenService;
            // The model has to exist before the Init calls below, because each child receives this
            // same instance.
            this.StockUnitModel = new StockUnitModel();
            this.Caption = documentservice.GenericDocumentName(typeof(ScreenGoodsViewModel));

            this.UnitViewModel = unitViewModel;
            this.UnitViewModel.Init(ScreenGoodsService, StockUnitModel);
            // The cast selects the Action<StockUnitModel> delegate, so invoking
            // LoadStockUnitsNotify on the unit child runs LoadStockUnits on this view model.
            this.UnitViewModel.LoadStockUnitsNotify = (Action<StockUnitModel>)LoadStockUnits;

            this.TacticViewModel = tacticViewModel;
            this.TacticViewModel.Init(ScreenGoodsService, StockUnitModel);

            this.ResultViewModel = resultViewModel;
            this.ResultViewModel.Init(ScreenGoodsService, StockUnitModel);

            this.CloseWinCommand = new DelegateCommand(CloseWin_Executed);
        }

        public StockUnitModel StockUnitModel { get; private set; }
        public DelegateCommand CloseWinCommand { get; set; }
      
        #region property
        /// <summary>
        /// WorkspaceIsChanged keeps no state of its own; it reads and writes the flag on the shared
        /// model.
        /// </summary>
        public bool WorkspaceIsChanged
        {
            get { return this.StockUnitModel.WorkspaceIsChanged; }
            set { this.StockUnitModel.WorkspaceIsChanged = value; } 
        }

        public ScreenGoodsDataUnitViewModel UnitViewModel { get; private set; }
        public ScreenGoodsTacticGroupViewModel TacticViewModel { get; private set; }
        
        public ScreenGoodsDataResultViewModel ResultViewModel { get; private set; }
        #endregion

        /// <summary>
        /// 加载任务
        /// </summary>
        /// <param name="stockUnitModel"></param>
        public void LoadStockUnits(StockUnitModel stockUnitModel)
        {
            // Values are assigned into the existing model instead of replacing it, so the instance
            // handed to the children in the constructor stays the same one.
            this.StockUnitModel.WorkSpaceName = stockUnitModel.WorkSpaceName;
            this.StockUnitModel.TacticTradeSetting = stockUnitModel.TacticTradeSetting;
            this.StockUnitModel.TimeScreenMode = stockUnitModel.TimeScreenMode;
            // DataSourceGroups is assigned as it is, unlike LogicalGroups below, which is rebuilt
            // entry by entry.
            this.StockUnitModel.DataSourceGroups = stockUnitModel.DataSourceGroups;
            // Only the name and operator of each logical group are copied, and they replace
            // the existing groups.
            StockUnitModel.LogicalGroups.Clear();
            foreach (var stockLogicalGroupModel in stockUnitModel.LogicalGroups)
            {
                StockUnitModel.LogicalGroups.Add(new StockLogicalGroupModel() { Name = stockLogicalGroupModel.Name ,Operator= stockLogicalGroupModel.Operator });
            }
            
            
            // The children receive the incoming model, not the shared one, in the order unit,
            // tactic, result.
            UnitViewModel.LoadStockUnits(stockUnitModel);
            TacticViewModel.LoadStockUnits(stockUnitModel);
            ResultViewModel.LoadStockUnits(stockUnitModel);
        }

        /// <summary>
        /// Both callback links are cleared first and the shared model is then removed from the
        /// service.
        /// </summary>
        void CloseWin_Executed()
        {
            this.StockUnitModel.ScreenResultAction = null;
            this.UnitViewModel.LoadStockUnitsNotify = null;

            ScreenGoodsService.Remove(StockUnitModel);
        }

        public void Refresh() 
        {
        }
    }
}
