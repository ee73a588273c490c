/*
 * Grades 0 to 10 where each value equals its number; the labels hold space-padded Chinese
 * numerals, and None's label is a single space.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Rpt
{
    public enum DefaultTemlateGrade
    {
        [EnumDescription(" ")]
        None = 0,
        [EnumDescription("   一")]
        One = 1,
        [EnumDescription("   二")]
        Two = 2,
        [EnumDescription("   三")]
        Three = 3,
        [EnumDescription("   四")]
        Four = 4,
        [EnumDescription("   五")]
        Five = 5,
        [EnumDescription("   六")]
        Six= 6,
        [EnumDescription("   七")]
        Senven = 7,
        [EnumDescription("   八")]
        Eight = 8,
        [EnumDescription("   九")]
        Nine = 9,
        [EnumDescription("   十")]
        Ten = 10,
    }
}
