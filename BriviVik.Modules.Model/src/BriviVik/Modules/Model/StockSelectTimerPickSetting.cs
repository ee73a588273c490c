/*
 * Schedules repeated picks from an enable flag, a start time and an interval in minutes.
 * ResetRunTime sets NextRunTime to the first slot at or after now. IsTimeOver is then checked
 * repeatedly; it returns true once per due slot and moves NextRunTime past now. NextRunTime is
 * neither saved nor copied, so ResetRunTime should run after loading or copying and before
 * IsTimeOver.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Tactic;
using DevExpress.Mvvm;

namespace BriviVik.Modules.Model
{
    public class StockSelectTimerPickSetting : BindableBase
    {
        public StockSelectTimerPickSetting()
        {
            TermMin = 60;
        }

        public StockSelectTimerPickSetting(StockSelectTimerPickSetting src)
        {
            EnableTime = src.EnableTime;
            StartTime = src.StartTime;
            TermMin = src.TermMin;
        }


        public void CopyFrom(StockSelectTimerPickSetting src)
        {
            EnableTime = src.EnableTime;
            StartTime = src.StartTime;
            TermMin = src.TermMin;
        }



        [XmlAttribute]
        public bool EnableTime
        {
            get { return GetProperty(() => EnableTime); }
            set { SetProperty(() => EnableTime, value); }
        }


        [XmlElement]
        public DateTime StartTime
        {
            get { return GetProperty(() => StartTime); }
            set { SetProperty(() => StartTime, value); }
        }


        [XmlAttribute]
        public int TermMin
        {
            get { return GetProperty(() => TermMin); }
            set { SetProperty(() => TermMin, value); }
        }


        [XmlIgnore]
        public DateTime NextRunTime { get; set; }


        public bool IsTimeOver()
        {
            if (!EnableTime)
            {
                return false;
            }
            DateTime dt = DateTime.Now;
            if (dt < NextRunTime)
            {
                return false;
            }

            // Intervals below 1 are treated as 1, and missed slots collapse into one. Example:
            // TermMin 60, NextRunTime 10:00 and now 12:30 step through 11:00 and 12:00 to 13:00
            // and return true once.
            do
            {
                NextRunTime = NextRunTime.AddMinutes(Math.Max(1, TermMin));

            } while (dt >= NextRunTime);
            return true;
        }


        public void ResetRunTime()
        {
            DateTime dtNow = DateTime.Now;
            DateTime dt = StartTime;

            if (dt < dtNow)
            {
                int nMinILen = Math.Max(1, TermMin);

                // Start times 10 or more days back are moved to today at the same time of day, so
                // the stepping loop stays short. Example: 09:15 fifteen days ago, now 14:40 and
                // TermMin 60 give 15:15 today. A future StartTime is used unchanged.
                if ((dtNow - dt).Days >= 10)
                {
                    DateTime dtBase = DateTime.Today;
                    dtBase = dtBase.AddHours(dt.Hour);
                    dtBase = dtBase.AddMinutes(dt.Minute);
                    dt = dtBase.AddSeconds(dt.Second);
                }


                while (dt < dtNow)
                {
                    dt = dt.AddMinutes(nMinILen);
                }
            }
            NextRunTime = dt;
        }
    }
}
