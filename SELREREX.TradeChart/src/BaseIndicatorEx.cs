using System;
using System.Collections.Generic;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// Base of the indicators the chart calculates itself (TradeChart.AddIndicatorEx): parameters,
    /// source fields and the swing-point helpers they share.
    /// </summary>
    public abstract class BaseIndicatorEx
    {
        public TradeChart Graph { get; set; }
        public IndicatorType IndType { get; protected set; }
        public string IndName { get; protected set; }
        public string IndDesc { get; protected set; }
        public List<IndicatorPeriod> IndPeriod { get; } = new List<IndicatorPeriod>();
        /// <summary>
        /// 数据源名称 → 数据列名
        /// </summary>
        public Dictionary<string, string> SourceDic { get; } = new Dictionary<string, string>();
        protected string[] fields;

        public abstract void SetParam(string[] fields, string[] source, double[] periods, int divID, int layerId);
        public abstract bool Contains(object obj);
        public abstract double[] Get(int r);
        public abstract List<BaseShape> GetShapeList();
        public abstract void Remove();
        public abstract bool Set(int r);
        public abstract void Calc();

        /// <summary>
        /// The bar rightStrength bars back from currentBar is a swing high when its value is above
        /// the leftStrength bars before it and not below the rightStrength bars after it. Returns
        /// that value, or -1.
        /// </summary>
        protected double SwingHigh(string field, int currentBar, int leftStrength, int rightStrength, int occur)
        {
            return Swing(field, currentBar, leftStrength, rightStrength, 1);
        }

        /// <summary>
        /// Mirror of SwingHigh for lows.
        /// </summary>
        protected double SwingLow(string field, int currentBar, int leftStrength, int rightStrength, int occur)
        {
            return Swing(field, currentBar, leftStrength, rightStrength, -1);
        }

        private double Swing(string field, int currentBar, int leftStrength, int rightStrength, int sign)
        {
            int pivot = currentBar - rightStrength;
            if (pivot - leftStrength < 0 || currentBar >= Graph.DataSource.Default.RowCount)
                return -1;
            double pivotValue = GetValue(field, pivot);
            if (double.IsNaN(pivotValue))
                return -1;
            for (int i = pivot - leftStrength; i <= currentBar; i++)
            {
                if (i == pivot)
                    continue;
                double v = GetValue(field, i);
                if (double.IsNaN(v))
                    return -1;
                double diff = sign * (pivotValue - v);
                if (i < pivot ? diff <= 0 : diff < 0)
                    return -1;
            }
            return pivotValue;
        }

        private double GetValue(string field, int index)
        {
            var row = Graph.DataSource.Default.GetRow(index);
            if (row == null || !row.ContainsKey(field) || row[field] == null)
                return double.NaN;
            return Convert.ToDouble(row[field]);
        }
    }
}
