/*
 * Data source link state with labels: Connect is 0, Break is 1.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Rpt
{
    public enum EDataSourceStatus
    {
        [EnumDescription("连接")]
        Connect = 0,
        [EnumDescription("断开")]
        Break = 1,
    }
}
