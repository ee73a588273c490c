/*
 * Owns a ProgramFilterService and three check-list models for group, code type and goods, and
 * copies each item list the service reports into the matching model. Init must be called before
 * any lists arrive. ManualClose unsubscribes, closes the service and sets it to null, so Init and
 * LoadConfig can't be used after it. LoadConfig loads the service's settings and then fills the
 * models from the saved lists without raising their OnFilter.
 */
using BriviVik.Modules.TradeUnit.Services;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views.TacticRunItems
{
    public class TacticGroupViewModel : DocumentModuleViewModel
    {
        public ProgramFilterService FilterService { get; private set; } = new ProgramFilterService();

        public NormalCheckViewModel GroupCheckModel { get; set; } = new NormalCheckViewModel();

        public NormalCheckViewModel CodeTypeCheckModel { get; set; } = new NormalCheckViewModel();

        public NormalCheckViewModel GoodsCheckModel { get; set; } = new NormalCheckViewModel();


        public TacticGroupViewModel()
        {   
        }

        public void Init(IProgramTradeService programTradeService)
        {
            FilterService.Init(programTradeService);

            FilterService.OnGroupCheckItemsChanged += FilterService_OnGroupCheckItemsChanged;
            FilterService.OnCodeTypeCheckItemsChanged += FilterService_OnCodeTypeCheckItemsChanged;
            FilterService.OnGoodsCheckItemsChanged += FilterService_OnGoodsCheckItemsChanged;
        }

        public void ManualClose()
        {
            FilterService.OnGroupCheckItemsChanged -= FilterService_OnGroupCheckItemsChanged;
            FilterService.OnCodeTypeCheckItemsChanged -= FilterService_OnCodeTypeCheckItemsChanged;
            FilterService.OnGoodsCheckItemsChanged -= FilterService_OnGoodsCheckItemsChanged;

            FilterService.Close();
            // From here on FilterService is null, so a later Init or LoadConfig would throw
            // NullReferenceException.
            FilterService = null;
        }

        private void FilterService_OnGroupCheckItemsChanged(object sender, CheckItemsChangeEventArgs e)
        {
            // Passing true makes a list pushed by the service raise the model's OnFilter.
            GroupCheckModel.SetDatas(e.CheckItems,true);
        }

        private void FilterService_OnCodeTypeCheckItemsChanged(object sender, CheckItemsChangeEventArgs e)
        {
            CodeTypeCheckModel.SetDatas(e.CheckItems, true);
        }

        private void FilterService_OnGoodsCheckItemsChanged(object sender, CheckItemsChangeEventArgs e)
        {
            GoodsCheckModel.SetDatas(e.CheckItems, true);
        }

        public void LoadConfig(TacticRunSerializer tacticRunSerializer)
        {
            // The service is given the saved settings first, then each model is filled with
            // fireSelect false, so loading raises no filter event.
            FilterService.LoadConfig(tacticRunSerializer);

            GroupCheckModel.SetDatas(tacticRunSerializer.GroupCheckItems, false);
            CodeTypeCheckModel.SetDatas(tacticRunSerializer.CodeTypeCheckItems, false);
            GoodsCheckModel.SetDatas(tacticRunSerializer.GoodsCheckItems, false);
        }
    }
}
