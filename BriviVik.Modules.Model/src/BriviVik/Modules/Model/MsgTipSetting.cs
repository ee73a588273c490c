/*
 * Bindable message tip options: save type, retention by days and by count, tooltip on or off,
 * tooltip display time and page size. The first four properties raise change notifications through
 * BindableBase. DisplayTime and PageMsgCount change silently.
 */
using DevExpress.Mvvm;
using torsafen;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 消息提醒设置
    /// </summary>
    public class MsgTipSetting:BindableBase
    {
        private MsgSaveType saveType;
        /// <summary>
        /// 保存类型
        /// </summary>
        public MsgSaveType SaveType
        {
            get { return saveType; }
            set
            {
                saveType = value;
                RaisePropertyChanged(() => SaveType);
            }
        }

        /// <summary>
        /// New settings keep 30 days and 30 entries; nothing here checks that these values are
        /// positive.
        /// </summary>
        private int saveDays = 30;
        /// <summary>
        /// 保存天数
        /// </summary>
        public int SaveDays
        {
            get { return saveDays; }
            set
            {
                saveDays = value;
                RaisePropertyChanged(() => SaveDays);
            }
        }

        private int saveNumber = 30;
        /// <summary>
        /// 保存条数
        /// </summary>
        public int SaveNumber
        {
            get { return saveNumber; }
            set
            {
                saveNumber = value;
                RaisePropertyChanged(() => SaveNumber);
            }
        }

        /// <summary>
        /// The message tooltip is on by default.
        /// </summary>
        private bool isMsgTooltip = true;
        /// <summary>
        /// 消息气泡提醒
        /// </summary>
        public bool IsMsgTooltip
        {
            get { return isMsgTooltip; }
            set
            {
                isMsgTooltip = value;
                RaisePropertyChanged(() => IsMsgTooltip);
            }
        }

        /// <summary>
        /// Defaults to 10. The setter raises no PropertyChanged, so a bound view does not refresh
        /// when code changes this value.
        /// </summary>
        private double displayTime = 10;
        /// <summary>
        /// 展示时间
        /// </summary>
        public double DisplayTime
        {
            get { return displayTime; }
            set
            {
                displayTime = value;
            }
        }

        /// <summary>
        /// Defaults to 200 messages per page, and like DisplayTime it changes without notification.
        /// </summary>
        private long pageMsgCount = 200;
        /// <summary>
        /// 每页显示信息数量
        /// </summary>
        public long PageMsgCount
        {
            get { return pageMsgCount; }
            set
            {
                pageMsgCount = value;
            }
        }
    }
}
