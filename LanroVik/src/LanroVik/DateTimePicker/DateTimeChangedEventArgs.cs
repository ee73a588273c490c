/*
 * Carries one date-time change as a pair of values: the new one in TimeValue and the previous one
 * in OldTimeValue. The constructor sets both, and both stay writable afterwards.
 */
namespace LanroVik.DateTimePicker
{
    using System;

    public class DateTimeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The DateTime.Now initializers are always overwritten by the only constructor.
        /// </summary>
        private DateTime timeValue = DateTime.Now;
        private DateTime oldTimeValue = DateTime.Now;

        public DateTimeChangedEventArgs(DateTime newValue, DateTime oldValue)
        {
            this.timeValue = newValue;
            this.oldTimeValue = oldValue;
        }

        public DateTime TimeValue
        {
            get
            {
                return this.timeValue;
            }

            set
            {
                this.timeValue = value;
            }
        }

        public DateTime OldTimeValue
        {
            get
            {
                return this.oldTimeValue;
            }
            set
            {
                this.oldTimeValue = value;
            }
        }
    }
}
