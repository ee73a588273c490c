using BriviVik.Modules.Common.ViewModel.Common;

namespace BriviVik.Modules.Common.View.Common
{
    // The unit and units rename dialogs of the trade-unit and report modules: the view model is edited in the
    // property sheet of TradeUnitDialogUC.

    public class UnitRenameUC : TradeUnitDialogUC
    {
        public UnitRenameUC(bool isHighFreq) { m_Grid.SelectedObject = ControlModel; }
        public UnitRenameViewModel ControlModel { get; } = new UnitRenameViewModel();
    }

    public class UnitsRenameFixUC : TradeUnitDialogUC
    {
        public UnitsRenameFixUC(bool isHighFreq) { m_Grid.SelectedObject = ControlModel; }
        public UnitsRenameFixViewModel ControlModel { get; } = new UnitsRenameFixViewModel();
    }
}
