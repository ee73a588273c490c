/*
 * Holds one unit's weight settings for optimisation: either a fixed weight or, when EnableRange is
 * set, a Min–Max range, with Min defaulting to 10 and Max to 100. RangeDesc shows whichever of the
 * two is active.
 */
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using BriviVik.Common;
using DevExpress.XtraEditors;
using CyvaNix.Common;
using BriviVik.Common.Common;
using System.ComponentModel.Composition;
using torsafen;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    public class WeightOptimizeInfo : BindableBase
    {
        public WeightOptimizeInfo(NativeGroupKey groupKey, double dValue)
        {
            GroupKey = groupKey;
            Weight = dValue;
            Min = 10;
            Max = 100;
        }
        public NativeGroupKey GroupKey { get; set; }
        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(GroupKey.group_name))
                {
                    return string.Format("{0}_{1}", GroupKey.group_name, GroupKey.unit_name);
                }
                return GroupKey.unit_name;
            }
        }
        public double Weight { get; set; }

        public bool EnableRange { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        /// <summary>
        /// Three decimals, e.g. a weight of 0.5 gives "0.500" and a range of 10 to 100 gives
        /// "10.000--100.000".
        /// </summary>
        public string RangeDesc
        {
            get
            {
                if (!EnableRange)
                {
                    return Weight.ToString("N3");
                }
                return string.Format("{0:N3}--{1:N3}", Min, Max);
            }
        }

        /// <summary>
        /// Copies the range from another row when it is enabled, otherwise its weight, and keeps
        /// this row's other values. Only RangeDesc raises a change notification, since these are
        /// plain auto-properties.
        /// </summary>
        public void CopyRangeData(WeightOptimizeInfo rht)
        {
            EnableRange = rht.EnableRange;
            if (rht.EnableRange)
            {
                Min = rht.Min;
                Max = rht.Max;
            }
            else
            {
                Weight = rht.Weight;
            }
            RaisePropertyChanged("RangeDesc");
        }
    }
}
