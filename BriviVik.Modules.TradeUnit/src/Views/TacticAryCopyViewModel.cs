using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 公式参数复制: 源单元各公式的参数(勾选要复制的), 与目标单元(勾选要写入的).
    /// AllowDifferent 时参数按名称写入目标单元的所有公式, 否则只写入同代码的公式.
    /// </summary>
    public class TacticAryCopyViewModel : BindableBase
    {
        public TacticAryCopyViewModel(CTacticSetting[] tactics, TradeUnitModel[] units)
        {
            Parameters = new BindingList<CTacticsParameterSelect>(tactics.SelectMany(t => t.Parameters.Select(p => new CTacticsParameterSelect(t.Master.Code, false, p))).ToList());
            Units = new BindingList<TradeUnitSelect>(units.Select(u => new TradeUnitSelect(u)).ToList());
        }

        public BindingList<CTacticsParameterSelect> Parameters { get; }

        public BindingList<TradeUnitSelect> Units { get; }

        public bool AllowDifferent { get; set; }

        public List<CTacticsParameterSelect> GetTacticParams()
        {
            return Parameters.Where(p => p.bSelected).ToList();
        }

        public List<TradeUnitModel> GetUnitsSelects()
        {
            return Units.Where(u => u.Selected).Select(u => u.Unit).ToList();
        }

        public class TradeUnitSelect
        {
            public TradeUnitSelect(TradeUnitModel unit) { Unit = unit; }

            public bool Selected { get; set; }

            public string Name => Unit.ShowName;

            [Browsable(false)]
            public TradeUnitModel Unit { get; }
        }
    }
}
