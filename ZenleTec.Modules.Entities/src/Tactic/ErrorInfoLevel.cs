/*
 * Message severity levels with labels: error 0, warning 1, exception 2.
 */
using System;
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
   public enum ErrorInfoLevel
    {
        [EnumDescription("错误")]
        Error = 0,
        [EnumDescription("警告")]
        Warning = 1,
        [EnumDescription("异常")]
        Exception = 2
    }
}
