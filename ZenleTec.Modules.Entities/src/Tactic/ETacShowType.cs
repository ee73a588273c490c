/*
 * ShowType codes: None 0, Default 1, Specific 2.
 */
namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// 表现类型
    /// </summary>
    public enum ETacShowType
    {
        ShowType_None = 0,
        ShowType_Default = 1,
        ShowType_Specific = 2
    }

}
