/*
 * Edits the display name of one trade mode in a dialog. The constructor loads the current name for
 * the given mode id from TradeMode. The command stores the edited name and reads it back, so the
 * bound field shows what TradeMode kept. It then saves the whole mode list and closes the dialog
 * with a true result.
 */
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Smart.Model;
using BriviVik.Modules.Common.ViewModels;

namespace BriviVik.Modules.Smart.ViewModels
{
    public class TradeModeManageViewModel : ViewModelCore
    {
        private ModeSettingIDs tradeModeId;
        private string modeName;
        private DelegateCommand addOrUpdateModeCmd;

        public string ModeName
        {
            get { return modeName; }
            set
            {
                modeName = value;
                RaisePropertyChanged("ModeName");
            }
        }

        public DelegateCommand AddOrUpdateModeCmd => addOrUpdateModeCmd ?? (addOrUpdateModeCmd = new DelegateCommand(AddOrUpdateModeCmdExecute));

        public TradeModeManageViewModel(ModeSettingIDs tradeModeId)
        {
            this.tradeModeId = tradeModeId;
            ModeName = TradeMode.GetModeName(tradeModeId);
        }

        void AddOrUpdateModeCmdExecute()
        {
            TradeMode.SetModeName(tradeModeId, ModeName);
            ModeName = TradeMode.GetModeName(tradeModeId);
            TradeMode.SaveTradeModeList();
            OnClosingRequest(new Modules.Common.DialogEventArgs(true));
        }
    }
}
