/*
 * Holds the ten on/off display switches for a K-line chart page as bindable properties. Each
 * setter stores the value and then raises PropertyChanged through BindableBase, so a bound view
 * refreshes; it raises the event even when the new value equals the old one. CopyFrom pushes
 * another instance's values into this one through those setters, so this object and any bindings
 * to it stay in place, while Clone returns a separate object. No field has an initializer, so a
 * plain new instance has every switch off; the usual starting values come from
 * PageSettingModel.GetDefPageSettingGeneral.
 */
using DevExpress.Mvvm;
using System;

namespace ZenleTec.Modules.Entities.KChart
{
    /// <summary>
    /// K线图基本设置
    /// </summary>
    public class PageSettingGeneral : BindableBase, ICloneable
    {
        /// <summary>
        /// 是否显示价格网格线
        /// </summary>
        private bool showPriceGridLine;
        /// <summary>
        /// 是否显示价格网格线
        /// </summary>
        public bool ShowPriceGridLine
        {
            get { return showPriceGridLine; }
            set
            {
                showPriceGridLine = value;
                // The lambda form names the property for the notification, so renaming
                // ShowPriceGridLine is checked by the compiler instead of leaving a stale string.
                RaisePropertyChanged(() => ShowPriceGridLine);
            }
        }

        /// <summary>
        /// 是否显示百分比基线
        /// </summary>
        private bool showPercentBase;
        /// <summary>
        /// 是否显示百分比基线
        /// </summary>
        public bool ShowPercentBase
        {
            get { return showPercentBase; }
            set
            {
                showPercentBase = value;
                RaisePropertyChanged(() => ShowPercentBase);
            }
        }
        /// <summary>
        /// 是否显示时间网格线
        /// </summary>
        private bool showTimeGridLine;
        /// <summary>
        /// 是否显示时间网格线
        /// </summary>
        public bool ShowTimeGridLine
        {
            get { return showTimeGridLine; }
            set
            {
                showTimeGridLine = value;
                RaisePropertyChanged(() => ShowTimeGridLine);
            }
        }
        /// <summary>
        /// 是否显示分割线
        /// </summary>
        private bool showSplitLine;
        /// <summary>
        /// 是否显示分割线
        /// </summary>
        public bool ShowSplitLine
        {
            get { return showSplitLine; }
            set
            {
                showSplitLine = value;
                RaisePropertyChanged(() => ShowSplitLine);
            }
        }

        /// <summary>
        /// 是否显示剪刀线
        /// </summary>
        private bool showCloseLine;
        /// <summary>
        /// 是否显示剪刀线
        /// </summary>
        public bool ShowCloseLine
        {
            get { return showCloseLine; }
            set
            {
                showCloseLine = value;
                RaisePropertyChanged(() => ShowCloseLine);
            }
        }
        /// <summary>
        /// 是否显示多开线
        /// </summary>
        private bool showOpenLongLine;
        /// <summary>
        /// 是否显示多开线
        /// </summary>
        public bool ShowOpenLongLine
        {
            get { return showOpenLongLine; }
            set
            {
                showOpenLongLine = value;
                RaisePropertyChanged(() => ShowOpenLongLine);
            }
        }

        /// <summary>
        /// 是否显示空开线
        /// </summary>
        private bool showOpenShortLine;
        /// <summary>
        /// 是否显示空开线
        /// </summary>
        public bool ShowOpenShortLine
        {
            get { return showOpenShortLine; }
            set
            {
                showOpenShortLine = value;
                RaisePropertyChanged(() => ShowOpenShortLine);
            }
        }
        /// <summary>
        /// 是否显示水平滚动条
        /// </summary>
        private bool showHScrollBar;
        /// <summary>
        /// 是否显示水平滚动条
        /// </summary>
        public bool ShowHScrollBar
        {
            get { return showHScrollBar; }
            set
            {
                showHScrollBar = value;
                RaisePropertyChanged(() => ShowHScrollBar);
            }
        }
        /// <summary>
        /// 是否显示最高最低点标志
        /// </summary>
        private bool showHighLowFlag;
        /// <summary>
        /// 是否显示最高最低点标志
        /// </summary>
        public bool ShowHighLowFlag
        {
            get { return showHighLowFlag; }
            set
            {
                showHighLowFlag = value;
                RaisePropertyChanged(() => ShowHighLowFlag);
            }
        }
        /// <summary>
        /// 是否显示策略参数值
        /// </summary>
        private bool showStrategyParamsValue;
        /// <summary>
        /// 是否显示策略参数值
        /// </summary>
        public bool ShowStrategyParamsValue
        {
            get { return showStrategyParamsValue; }
            set
            {
                showStrategyParamsValue = value;
                RaisePropertyChanged(() => ShowStrategyParamsValue);
            }
        }

        /// <summary>
        /// Copies through the public setters, so each of the ten properties raises its own
        /// PropertyChanged on this instance. A null initGeneral throws NullReferenceException at
        /// the first read. Calling this keeps the current instance, which matters when views are
        /// already bound to it rather than to a replacement object.
        /// </summary>
        public void CopyFrom(PageSettingGeneral initGeneral)
        {
            ShowPriceGridLine = initGeneral.ShowPriceGridLine;
            ShowTimeGridLine = initGeneral.ShowTimeGridLine;
            ShowPercentBase = initGeneral.ShowPercentBase;
            ShowSplitLine = initGeneral.ShowSplitLine;
            ShowCloseLine = initGeneral.ShowCloseLine;
            ShowOpenLongLine = initGeneral.ShowOpenLongLine;
            ShowOpenShortLine = initGeneral.ShowOpenShortLine;
            ShowHScrollBar = initGeneral.ShowHScrollBar;
            ShowHighLowFlag = initGeneral.ShowHighLowFlag;
            ShowStrategyParamsValue = initGeneral.ShowStrategyParamsValue;
        }
        /// <summary>
        /// MemberwiseClone is enough because every setting is a bool, so the copy holds its own
        /// values and later changes to one object's switches do not reach the other. No
        /// PropertyChanged is raised while copying, since the setters are bypassed.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
