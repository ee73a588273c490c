/*
 * Abstract base for chart tooltip data, all bindable: the code the tooltip belongs to, the time
 * and its x position, date and time text, volume, open interest, percent change and change amount.
 * Every setter stores the value and notifies on each assignment, with no equality check.
 * Subclasses add their own price fields and implement ClearData to reset the values they show.
 */
using System;
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Model
{
    public abstract class TimeCodeTooltipBase : ObservableEntity
    {
        /// <summary>
        /// 提示信息所对应的期货代码
        /// </summary>
        private NativeCodeID codeID;

        /// <summary>
        /// 提示信息所对应的期货代码
        /// </summary>
        public NativeCodeID CodeID
        {
            get { return codeID; }
            set
            {
                codeID = value;
                RaisePropertyChanged("CodeID");
            }
        }


        /// <summary>
        /// Backed by isTime, declared at the end of the class, which starts true; a new tooltip
        /// counts as time-based until set otherwise.
        /// </summary>
        public bool IsTime
        {
            get { return isTime; }
            set
            {
                isTime = value;
                RaisePropertyChanged("IsTime");
            }
        }

        private DateTime time;

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time
        {
            get { return time; }
            set
            {
                time = value;
                RaisePropertyChanged("Time");
            }
        }

        private double x;
        /// <summary>
        /// 此时间值所对应的X值
        /// </summary>
        public double X
        {
            get { return x; }
            set
            {
                x = value;
                RaisePropertyChanged("X");
            }
        }

        /// <summary>
        /// 日期
        /// </summary>
        private string dateInfo;
        public string DateInfo
        {
            get { return dateInfo; }
            set
            {
                dateInfo = value;
                RaisePropertyChanged("DateInfo");
            }
        }

        /// <summary>
        /// 时间
        /// </summary>
        private string timeInfo;
        public string TimeInfo
        {
            get { return timeInfo; }
            set
            {
                timeInfo = value;
                RaisePropertyChanged("TimeInfo");
            }
        }

        /// <summary>
        /// 成交量
        /// </summary>
        private double volume;
        public double Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                RaisePropertyChanged("Volume");
            }
        }

        /// <summary>
        /// 持仓量
        /// </summary>
        private double openInt;
        public double OpenInt
        {
            get { return openInt; }
            set
            {
                openInt = value;
                RaisePropertyChanged("OpenInt");
            }
        }

        /// <summary>
        /// 涨幅
        /// </summary>
        private decimal fluctuation;
        /// <summary>
        /// Decimal rather than double, so Fluctuation and FluctuationSpread hold exact decimal
        /// values; subclasses reset them with 0.0M.
        /// </summary>
        public decimal Fluctuation
        {
            get { return fluctuation; }
            set
            {
                fluctuation = value;
                RaisePropertyChanged("Fluctuation");
            }
        }

        /// <summary>
        /// 涨跌
        /// </summary>
        private decimal fluctuationSpread;
        public decimal FluctuationSpread
        {
            get { return fluctuationSpread; }
            set
            {
                fluctuationSpread = value;
                RaisePropertyChanged("FluctuationSpread");
            }
        }

        private bool isTime = true;

        /// <summary>
        /// Each subclass decides which fields to reset; TimeSharingTooltipObject and TooltipObject
        /// both leave CodeID, IsTime and X untouched.
        /// </summary>
        public abstract void ClearData();
    }
}
