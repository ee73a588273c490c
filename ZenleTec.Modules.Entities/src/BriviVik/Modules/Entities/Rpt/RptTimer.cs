/*
 * Keeps the settings for timed report output and the accounts it covers. The option model stores
 * each value through the DevExpress property store, so a changed value raises a property-changed
 * notice, and it can be copied value by value. The account setting holds a list of account entries
 * that serializes as an Accounts element with one A element per entry.
 */
using System;
using DevExpress.Mvvm;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace BriviVik.Modules.Entities.Rpt
{
    /// <summary>
    /// 定时报表选项设置
    /// </summary>
    public class RptTimerOptionModel : ViewModelBase
    {
        public RptTimerOptionModel()
        {
            // Defaults: the range starts at today's midnight, StartTime is the current moment,
            // Term is 1, both paths are empty and EnableRptTime stays false.
            this.RangeStart = DateTime.Now.Date;
            this.StartTime = DateTime.Now;
            this.Term = 1;
            this.SavePath = string.Empty;
            this.XLSPath = string.Empty;
        }

        public RptTimerOptionModel(RptTimerOptionModel src)
        {
            // The copy constructor goes through CopyFrom, so a null source throws
            // NullReferenceException.
            this.CopyFrom(src);
        }

        public void CopyFrom(RptTimerOptionModel src)
        {
            // All six values are assigned through the property setters, so each value that changes
            // raises its notice.
            this.EnableRptTime = src.EnableRptTime;
            this.RangeStart = src.RangeStart;
            this.SavePath = src.SavePath;
            this.XLSPath = src.XLSPath;
            this.StartTime = src.StartTime;
            this.Term = src.Term;
        }

        /// <summary>
        /// 是否启用
        /// </summary>
        [XmlAttribute]
        public bool EnableRptTime
        {
            get { return GetProperty(() => EnableRptTime); }
            set { SetProperty(() => EnableRptTime, value); }
        }

        /// <summary>
        /// 统计开始日期
        /// </summary>
        [XmlAttribute]
        public DateTime StartTime
        {
            get { return GetProperty(() => StartTime); }
            set { SetProperty(() => StartTime, value); }
        }

        /// <summary>
        /// 统计周期
        /// </summary>
        [XmlAttribute]
        public int Term
        {
            get { return GetProperty(() => Term); }
            set { SetProperty(() => Term, value); }
        }

        /// <summary>
        /// 模板地址
        /// </summary>
        [XmlAttribute]
        public string XLSPath
        {
            get { return GetProperty(() => XLSPath); }
            set { SetProperty(() => XLSPath, value); }
        }

        /// <summary>
        /// 保存报表地址
        /// </summary>
        [XmlAttribute]
        public string SavePath
        {
            get { return GetProperty(() => SavePath); }
            set { SetProperty(() => SavePath, value); }
        }

        /// <summary>
        /// 统计区间起始值
        /// </summary>
        [XmlAttribute]
        public DateTime RangeStart
        {
            get { return GetProperty(() => RangeStart); }
            set { SetProperty(() => RangeStart, value); }
        }
    }

    /// <summary>
    /// 定时报表报表账户项
    /// </summary>
    public class RptTimerAccountModel : ViewModelBase
    { 
        public RptTimerAccountModel()
        {
        }

        /// <summary>
        /// TradeUserId starts as a copy of UserId. These two are plain auto-properties, so unlike
        /// the option model they raise no change notice.
        /// </summary>
        public RptTimerAccountModel(string userid)
        {
            this.UserId = userid;
            this.TradeUserId = this.UserId;
        }
        /// <summary>
        /// 账户
        /// </summary>
        [XmlAttribute]
        public string UserId { get; set; }

        /// <summary>
        ///交易账号
        /// </summary>
        [XmlAttribute]
        public string TradeUserId { get; set; }
    }

    /// <summary>
    /// 定时报表账户设置
    /// </summary>
    public class RptTimerAccountSetting
    {
        public RptTimerAccountSetting()
        {
        }

        /// <summary>
        /// Builds each copied entry from UserId alone, so the copy's TradeUserId always equals its
        /// UserId. An entry with UserId a and TradeUserId b is copied as a and a. A null source or
        /// a null entry throws.
        /// </summary>
        public RptTimerAccountSetting(RptTimerAccountSetting src)
        {
            foreach (var acc in src.AccountList)
            {
                this.AccountList.Add(new RptTimerAccountModel(acc.UserId));
            }
        }

        [XmlArray("Accounts")]
        [XmlArrayItem("A")]
        public List<RptTimerAccountModel> AccountList { get; set; } = new List<RptTimerAccountModel>();
    }
}
