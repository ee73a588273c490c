using CyvaNix;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 属性表中用户函数的返回值类型
    /// </summary>
    public enum ETacticsFuncRetType
    {
        [EnumDescription("布尔型")]
        Bool,
        [EnumDescription("整型")]
        Integer,
        [EnumDescription("数值型")]
        Numeric,
        [EnumDescription("字符串")]
        String,
    }
}
