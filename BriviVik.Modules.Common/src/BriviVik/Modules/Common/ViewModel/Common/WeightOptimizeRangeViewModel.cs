/*
 * Edits how a weight is applied: either as its original value or bounded by a min/max range. Init
 * loads an existing WeightOptimizeInfo, CheckParamOk validates the range, and GetResult builds a
 * new info from the current state. EnableOrignal and EnableRange are two views of one flag.
 */
using System.Linq;
using DevExpress.Mvvm;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    public class WeightOptimizeRangeViewModel : BindableBase
    {
        public WeightOptimizeRangeViewModel()
        {
            EnableRange = true;
            this.Min = 10;
            this.Max = 100;
        }

        public void Init(WeightOptimizeInfo info)
        {
            // Range mode is switched on here whatever the incoming info holds; only its weight,
            // min and max are copied.
            this.EnableRange = true;
            this.Orignal = info.Weight;
            this.Min = info.Min;
            this.Max = info.Max;
        }

        public WeightOptimizeInfo GetResult()
        {
            // The first constructor argument is passed as null, and the edited original weight is
            // passed as the second.
            return new WeightOptimizeInfo(null, this.Orignal)
            {
                EnableRange = this.EnableRange,
                Min = this.Min,
                Max = this.Max
            };
        }

        public string CheckParamOk()
        {
            // Only checked in range mode: Min 10 and Max 10 returns the message, Min 10 and Max
            // 100 returns an empty string, and a disabled range is never checked.
            if (EnableRange && this.Max <= this.Min)
            {
                return "最大值必须大于最小值！";
            }
            return string.Empty;
        }
        

        public bool EnableOrignal
        {
            get { return !this.EnableRange; }
            set
            {
                EnableRange = !value;
                // EnableRange is an auto-property with no notification of its own, so both names
                // are raised here to refresh both bindings.
                base.RaisePropertyChanged("EnableOrignal");
                base.RaisePropertyChanged("EnableRange");
            }
        }
        /// <summary>
        /// 使用区间
        /// </summary>
        public bool EnableRange { get; set; }


        /// <summary>
        /// 原始值
        /// </summary>
        public double Orignal
        {
            // GetProperty and SetProperty from BindableBase keep the value in the base class and
            // raise change notification when it is set.
            get { return this.GetProperty(() => this.Orignal); }
            set { this.SetProperty(() => this.Orignal, value); }
        }

        /// <summary>
        /// 最小值
        /// </summary>
        public double Min
        {
            get { return this.GetProperty(() => this.Min); }
            set { this.SetProperty(() => this.Min, value); }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        public double Max
        {
            get { return this.GetProperty(() => this.Max); }
            set { this.SetProperty(() => this.Max, value); }
        }
    }
}
