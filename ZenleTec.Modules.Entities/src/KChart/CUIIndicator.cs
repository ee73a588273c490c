/*
 * A bindable UI row for one named plot value at a layer index and deal time. Each property stores
 * through DevExpress BindableBase, so assigning a different value raises PropertyChanged for bound
 * views. The value and its type are kept as strings, beside a double locator and an int color.
 */
using DevExpress.Mvvm;
using System;

namespace ZenleTec.Modules.Entities.KChart
{
    /// <summary>
    /// 界面显示模型
    /// </summary>
    public class CUIIndicator:BindableBase
    {
        public Int64 LayerIndex
        {
            get { return GetProperty(() => LayerIndex); }
            set { SetProperty(() => LayerIndex, value); }
        }

        public DateTime DealTime
        {
            get { return GetProperty(() => DealTime); }
            set { SetProperty(() => DealTime, value); }
        }

        public string PlotName
        {
            get { return GetProperty(() => PlotName); }
            set { SetProperty(() => PlotName, value); }
        }

        public string DataType
        {
            get { return GetProperty(() => DataType); }
            set { SetProperty(() => DataType, value); }
        }

        public string DataValue
        {
            get { return GetProperty(() => DataValue); }
            set { SetProperty(() => DataValue, value); }
        }

        public double Locator
        {
            get { return GetProperty(() => Locator); }
            set { SetProperty(() => Locator, value); }
        }

        /// <summary>
        /// Kept as a plain int; no conversion to a color type happens here.
        /// </summary>
        public int Color
        {
            get { return GetProperty(() => Color); }
            set { SetProperty(() => Color, value); }
        }
    }
}
