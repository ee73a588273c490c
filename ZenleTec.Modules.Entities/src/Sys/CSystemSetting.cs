/*
 * Gathers the top-level system settings: the algo center settings, two auto-login and two
 * auto-logout times with their enable flags, a history refresh range, the basic-data refresh
 * setting and a task limit. The constructor creates every nested object, which lets CopyFrom copy
 * into those objects in place through each child's own CopyFrom instead of replacing them. All the
 * times come from StrToDateTime and share one fixed date.
 */
using System;
using ZenleTec.Modules.Entities.Trade;
using DevExpress.Mvvm;
using BriviVik.Common;
using System.Xml.Serialization;
using System.Windows;


namespace ZenleTec.Modules.Entities.Sys
{
    //系统设置
    public class CSystemSetting 
    {
        /// <summary>
        /// Because all four times share one date, Logout2 at 02:33 compares as earlier than Login2
        /// at 20:40. Ordering them by full DateTime does not show a session that runs past
        /// midnight.
        /// </summary>
        public CSystemSetting()
        {
            AlgoCenterSetting = new CAlgoCenterSetting();
            Login1 = CSystemSetting.StrToDateTime("08:40:00");
            Logout1 = CSystemSetting.StrToDateTime("15:30:00");
            Login2 = CSystemSetting.StrToDateTime("20:40:00");
            Logout2 = CSystemSetting.StrToDateTime("02:33:00");
            DataRefreshRange = new RefreshRange();
            BasicDataRefreshSetting = new CBasicDataRefreshSetting();
        }

        /// <summary>
        /// This instance's AlgoCenterSetting, DataRefreshRange and BasicDataRefreshSetting must be
        /// non-null, which the constructor ensures. The nested objects therefore keep their
        /// identity, and only their contents change.
        /// </summary>
        public void CopyFrom(CSystemSetting src)
        {
            this.EnableIgnoreAllAuto = src.EnableIgnoreAllAuto;
            this.AlgoCenterSetting.CopyFrom(src.AlgoCenterSetting);
            this.EnableLogin1 = src.EnableLogin1;
            this.Login1 = src.Login1;
            this.EnableLogin2 = src.EnableLogin2;
            this.Login2 = src.Login2;
            this.EnableLogout1 = src.EnableLogout1;
            this.Logout1 = src.Logout1;
            this.EnableLogout2 = src.EnableLogout2;
            this.Logout2 = src.Logout2;
            this.DataRefreshRange.CopyFrom(src.DataRefreshRange);
            BasicDataRefreshSetting.CopyFrom(src.BasicDataRefreshSetting);
            this.TimeOptimizeMaxRunTasks = src.TimeOptimizeMaxRunTasks;
        }

        //或略自动交易全局开关（忽略所有自动交易全局开关后例如算法,打开关闭，都不受影响）
        public bool EnableIgnoreAllAuto { set; get; }

        //时段最大执行任务数量(时间排序，撤单失败延后发),0不限制
        [XmlAttribute]
        public int TimeOptimizeMaxRunTasks { get; set; }

        /// <summary>
        /// With no name given, the element uses the property name AlgoCenterSetting.
        /// </summary>
        [XmlElement]
        public CAlgoCenterSetting AlgoCenterSetting { get; set; }

        //客户端启用自动登录1
        public bool EnableLogin1 { set; get; }
        //登录时间1
        public DateTime Login1 { get; set; }

        //客户端启用自动登录2
        public bool EnableLogin2 { set; get; }
        //登录时间2
        public DateTime Login2 { get; set; }

        //客户端启用自动登出1
        public bool EnableLogout1 { set; get; }
        //登出时间1
        public DateTime Logout1 { get; set; }

        //客户端启用自动登出2
        public bool EnableLogout2 { set; get; }
        //登出时间2
        public DateTime Logout2 { get; set; }

        /// <summary>
        /// The XML element is named RefreshRange, not DataRefreshRange, so renaming the property
        /// does not change the file format.
        /// </summary>
        [XmlElement("RefreshRange")]
        public RefreshRange DataRefreshRange { get; set; }

        [XmlElement("BasicDataRefreshSetting")]
        public CBasicDataRefreshSetting BasicDataRefreshSetting { get; set; }

        //计算日期时间
        public static DateTime StrToDateTime(string baseStr)
        {
            // This is the same construction as CRiskManageSetting.StrToDateTime: "08:40:00" yields
            // the fixed date at 08:40. Unparseable text throws a FormatException.
            return Convert.ToDateTime("2014-01-01 " + baseStr);
        }
    }
}
