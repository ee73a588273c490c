/*
 * Whether an export includes source code: with it 0, without 1.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    public enum ETacticExportType
    {
        [EnumDescription("有源码导出")]
        Export_Content = 0,
        [EnumDescription("无源码导出")]
        Export_WithoutContent = 1,
    }
}
