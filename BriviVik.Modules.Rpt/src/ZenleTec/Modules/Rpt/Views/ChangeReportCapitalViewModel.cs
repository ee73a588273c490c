/*
 * Holds a capital amount scaled to units of ten thousand for editing: Init divides by 10000 into
 * Capital and GetCapital multiplies back, so Init(2500000) shows 250.
 */
using System.Windows;

namespace ZenleTec.Modules.Rpt.Views
{
    public class ChangeReportCapitalViewModel : DevExpress.Mvvm.BindableBase
    {
        #region Properties

        public ChangeReportCapitalViewModel()
        { }

        /// <summary>
        /// 结果数据，单位：万元
        /// </summary>
        public double Capital
        {
            get { return this.GetProperty(() => Capital); }
            set
            {
                // Negative values are dropped, leaving the previous value with no change
                // notification.
                if (value >= 0)
                {
                    this.SetProperty(() => Capital, value);
                }
            }
        }

        #endregion Properties

        #region Public Functions

        public void Init(double capital)
        {
            Capital = capital / 10000d;
        }

        public double GetCapital()
        {
            return Capital * 10000d;
        }

        #endregion Public Functions
    }
}
