/*
 * Bindable message filter options built on DevExpress BindableBase. The filter string and the
 * write-log flag raise change notifications. MsgFilterKeys is a dictionary that starts empty and
 * stays out of XML serialization.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 消息过滤设置
    /// </summary>
    public class MsgFilterSetting : BindableBase
    {
        private string msgFilterStr = string.Empty;
        /// <summary>
        /// 消息过滤字符串
        /// </summary>
        public string MsgFilterStr
        {
            get { return msgFilterStr; }
            set
            {
                msgFilterStr = value;
                // The expression form of RaisePropertyChanged takes the property name from the
                // lambda, so renaming the property keeps the notification correct.
                RaisePropertyChanged(() => MsgFilterStr);
            }
        }

        private bool isWriteLog;
        /// <summary>
        /// 是否写日志
        /// </summary>
        public bool IsWriteLog
        {
            get { return isWriteLog; }
            set
            {
                isWriteLog = value;
                RaisePropertyChanged(() => IsWriteLog);
            }
        }

        /// <summary>
        /// Both the property and its public backing field carry XmlIgnore. Without it on either
        /// one, XmlSerializer would try to handle a Dictionary, which it cannot serialize.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> MsgFilterKeys
        {
            get { return msgFilterKeys; }
            set { msgFilterKeys = value; }
        }
        [XmlIgnore]
        public Dictionary<string, string> msgFilterKeys = new Dictionary<string, string>();
    }
}
