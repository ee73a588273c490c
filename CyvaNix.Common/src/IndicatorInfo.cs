/*
 * Carries one status or notification message between senders and messenger subscribers: its kind,
 * text, title, level, terminal and id. Every property except the overlay flag can be changed after
 * construction.
 */
using System;
using torsafen;

namespace CyvaNix.Common
{
    /// <summary>
    /// 状态及消息提示信息
    /// </summary>
    public class IndicatorInfo
    {
        public EIndicatorStatus StatusType { get; set; }

        public string Title { get; set; }

        public string StatusInfo { get; set; }

        public bool IsShowOverlay { get; private set; }

        public ENotifyMsgType MsgType { get; set; }

        public ENotifyMsgLevel MsgLevel { get; set; }

        /// <summary>
        /// No constructor sets this, so it stays DateTime.MinValue unless a caller assigns it.
        /// </summary>
        public DateTime MsgTime { get; set; }

        public int TerminalType { get; set; }

        public ENotifyMsgId MsgId { get; set; }

        /// <summary>
        /// Defaults to an empty, common-level system notice of the window-tool kind.
        /// </summary>
        public IndicatorInfo()
            : this(EIndicatorStatus.WindowTool, string.Empty, ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Commonly)
        {
        }

        public IndicatorInfo(EIndicatorStatus statusType, string statusInfo, ENotifyMsgType msgtype, ENotifyMsgLevel msglevel,
            string title = "", bool isShowOverlay = true, int terminalType = 1, ENotifyMsgId id = ENotifyMsgId.G_MSG_ID_DEFAULT)
        {
            StatusType = statusType;
            StatusInfo = statusInfo;
            MsgType = msgtype;
            MsgLevel = msglevel;
            Title = title;
            IsShowOverlay = isShowOverlay;
            TerminalType = terminalType;
            MsgId = id;
        }
    }
}
