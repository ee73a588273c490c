/*
 * Document view model with only an empty constructor; all its behaviour comes from
 * DocumentModuleViewModel.
 */
using DevExpress.Mvvm;
using BriviVik.Modules.TradeUnit.Services;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views.TacticRunItems
{
    public class TacticRunManagerViewModel : DocumentModuleViewModel
    {


        public TacticRunManagerViewModel()
        {

        }
    }
}
