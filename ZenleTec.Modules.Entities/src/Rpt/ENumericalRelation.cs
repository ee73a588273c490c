/*
 * Comparison operators with labels, numbered by position from None at 0 to LessOrEqual at 6;
 * None's label is a single space.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Rpt
{
    public enum ENumericalRelation
    {
        [EnumDescription(" ")]
        None,
        [EnumDescription("等于")]
        Equal,
        [EnumDescription("不等于")]
        NotEqual,
        [EnumDescription("大于")]
        Greater,
        [EnumDescription("大于或等于")]
        GreaterOrEqual,
        [EnumDescription("小于")]
        Less,
        [EnumDescription("小于或等于")]
        LessOrEqual,
    }
}
