/*
 * Holds an optional rectangle of X and Y values that describes what to clear. All four values null
 * means empty. X1 equal to 0 together with X2 equal to -1 means clear everything, whatever the Y
 * values are.
 */
namespace BriviVik.Modules.KChart.Plot
{
    public class DataClearInfo
    {
        /// <summary>
        /// Location X值，为0时与X2联合代表全部清除
        /// </summary>
        public double? X1 { get; set; }

        public double? Y1 { get; set; }

        /// <summary>
        /// Location X值，-1时与X1联合代表全部清除
        /// </summary>
        public double? X2 { get; set; }

        public double? Y2 { get; set; }
        
        /// <summary>
        /// 是否为空
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return !X1.HasValue && !Y1.HasValue && !X2.HasValue && !Y2.HasValue;
            }
        }

        public bool IsClearAll
        {
            get { return X1 == 0 && X2 == -1; }
        }

        /// <summary>
        /// Copies all four values as they are, nulls included, so the target ends up identical to
        /// the source.
        /// </summary>
        public void CopyFrom(DataClearInfo dataClearInfo)
        {
            X1 = dataClearInfo.X1;
            Y1 = dataClearInfo.Y1;
            X2 = dataClearInfo.X2;
            Y2 = dataClearInfo.Y2;
        }

        public void Clear()
        {
            X1 = null;
            Y1 = null;
            X2 = null;
            Y2 = null;
        }
    }
}
