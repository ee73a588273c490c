/*
 * Holds one client message record (user, type, level, time, content and terminal type) as
 * properties on an ObservableEntity base. Every setter except TerminalType's stores the value and
 * then calls RaisePropertyChanged with its own property name. None of them compares against the
 * old value, so assigning the same value again still reports a change.
 */
using System;

using BriviVik.Modules.Entities.Utils;

namespace BriviVik.Modules.Entities
{
    public class ClientMsgEntity : ObservableEntity
    {
        private long id;
        /// <summary>
        /// native用户编号
        /// </summary>
        private string userName;
        /// <summary>
        /// 消息类型，1预警类消息，2操作类消息
        /// </summary>
        private int? msgType;
        /// <summary>
        /// 消息类型描述
        /// </summary>
        private string msgTypeText;
        /// <summary>
        /// 消息级别
        /// -2 紧急事件警告 快讯
        ///-1 一级提示 红色 危险预警 
        ///0 二级提示  黄色 小心 
        ///1 准备突破 白色 告知 
        ///2 三级提示 绿色 正常 
        ///3 四级提示 蓝色 机会来临
        /// </summary>
        private int? msgLevel;
        /// <summary>
        /// 消息时间
        /// </summary>
        private DateTime? msgTime;
        /// <summary>
        /// 消息内容
        /// </summary>
        private string msgContent;
        /// <summary>
        /// Plain int, unlike the nullable message fields, so it reads 0 until assigned.
        /// </summary>
        private int terminalType;

        public long ID
        {
            get { return id; }
            set
            {
                id = value;
                RaisePropertyChanged("ID");
            }
        }

        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                RaisePropertyChanged("UserName");
            }
        }


        /// <summary>
        /// Null means no type was given; the field comment lists 1 and 2, but the setter accepts
        /// any int.
        /// </summary>
        public int? MsgType
        {
            get { return msgType; }
            set
            {
                msgType = value;
                RaisePropertyChanged("MsgType");
            }
        }


        public string MsgTypeText
        {
            get { return msgTypeText; }
            set
            {
                msgTypeText = value;
                RaisePropertyChanged("MsgTypeText");
            }
        }


        /// <summary>
        /// Null stands for no level; any int is stored as given, so a value outside the -2 to 3
        /// range listed on the field is kept unchanged.
        /// </summary>
        public int? MsgLevel
        {
            get { return msgLevel; }
            set
            {
                msgLevel = value;
                RaisePropertyChanged("MsgLevel");
            }
        }


        public DateTime? MsgTime
        {
            get { return msgTime; }
            set
            {
                msgTime = value;
                RaisePropertyChanged("MsgTime");
            }
        }


        public string MsgContent
        {
            get { return msgContent; }
            set
            {
                msgContent = value;
                RaisePropertyChanged("MsgContent");
            }
        }


        /// <summary>
        /// The setter only stores the value and calls no RaisePropertyChanged, so changing
        /// TerminalType produces no notification through the base class.
        /// </summary>
        public int TerminalType
        {
            get { return terminalType; }
            set
            {
                terminalType= value;
            }
        }
    }
}
