/*
 * Chooses whether messages are kept by number of days or by number of entries.
 */
using System.ComponentModel;

namespace BriviVik.Modules.Model
{
    public enum MsgSaveType
    {
        [Description("按天数保存")]
        ByTime,
        [Description("按条数保存")]
        ByNumber
    }
}
