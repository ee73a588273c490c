/*
 * Ten marks numbered 1 to 10, each labelled through EnumDescription with its own number. No member
 * has value 0, so a default-initialized field holds an unnamed value.
 */
namespace BriviVik.Modules.Entities
{
    using CyvaNix;

    public enum ECodeMarkID
    {
        [EnumDescription("标记1")]
        Mark1 = 1,

        [EnumDescription("标记2")]
        Mark2 = 2,

        [EnumDescription("标记3")]
        Mark3 = 3,

        [EnumDescription("标记4")]
        Mark4 = 4,

        [EnumDescription("标记5")]
        Mark5 = 5,

        [EnumDescription("标记6")]
        Mark6 = 6,

        [EnumDescription("标记7")]
        Mark7 = 7,

        [EnumDescription("标记8")]
        Mark8 = 8,

        [EnumDescription("标记9")]
        Mark9 = 9,

        [EnumDescription("标记10")]
        Mark10 = 10
    }
}
