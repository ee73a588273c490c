using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略单元上移下移: 在副本上调整次序, Apply 时按副本次序移动原集合并置 ResultOK.
    /// </summary>
    [Export(typeof(AdjustTradeUnitSeqViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AdjustTradeUnitSeqViewModel : BindableBase
    {
        private ObservableCollection<TradeTreeUnitModel> m_Source;

        public List<TradeTreeUnitModel> Units { get; private set; } = new List<TradeTreeUnitModel>();

        public bool ResultOK { get; private set; }

        public void Init(ObservableCollection<TradeTreeUnitModel> units)
        {
            m_Source = units;
            Units = new List<TradeTreeUnitModel>(units);
            ResultOK = false;
        }

        /// <summary>把 index 处的单元移到 target 处, 返回实际位置</summary>
        public int Move(int index, int target)
        {
            if (index < 0 || index >= Units.Count) return index;
            target = target < 0 ? 0 : (target >= Units.Count ? Units.Count - 1 : target);
            var unit = Units[index];
            Units.RemoveAt(index);
            Units.Insert(target, unit);
            return target;
        }

        public void Apply()
        {
            for (int i = 0; i < Units.Count; i++)
            {
                int old = m_Source.IndexOf(Units[i]);
                if (old != i) m_Source.Move(old, i);
            }
            ResultOK = true;
        }
    }
}
