/*
 * Wraps one group key and a weight for binding in a settings grid, with a display name that joins
 * group and unit and a weight that never takes a negative value.
 */
using DevExpress.Mvvm;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Forms;
using LanroVik;
using torsafen;
using BriviVik.Common.Common;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    public class WeightSettingInfo : BindableBase
    {
        private NativeGroupKey m_GroupKey;
        public WeightSettingInfo(NativeGroupKey groupKey, double dValue)
        {
            m_GroupKey = groupKey;
            Weight = dValue;
        }

        public NativeGroupKey GetGroupKey()
        {
            return m_GroupKey;
        }

        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(m_GroupKey.group_name))
                {
                    return string.Format("{0}_{1}", m_GroupKey.group_name, m_GroupKey.unit_name);
                }
                return m_GroupKey.unit_name;
            }
        }

        public double Weight
        {
            get { return GetProperty(() => Weight); }
            // Negative values are dropped and the last valid weight is kept, e.g. setting -1 after
            // 2 leaves 2.
            set
            {
                if (value < 0.0)
                {
                    return;
                }
                SetProperty(() => Weight, value);
            }

        }
    }

}
