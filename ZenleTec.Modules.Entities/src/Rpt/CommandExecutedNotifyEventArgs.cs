/*
 * Event arguments that name the executed CommandType and carry any extra object in ExtInfo; the
 * parameterless constructor leaves CommandType at its default value.
 */
using System;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CommandExecutedNotifyEventArgs : EventArgs
    {
        public CommandExecutedNotifyEventArgs()
        {
        }

        public CommandExecutedNotifyEventArgs(CommandType commandType)
        {
            CommandType = commandType;
        }

        public CommandType CommandType { get; set; }

        public object ExtInfo { get; set; }
    }
}
