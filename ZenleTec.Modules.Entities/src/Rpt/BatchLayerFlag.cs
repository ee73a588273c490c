/*
 * Batch-add modes with fixed codes 0 to 6; the first five carry description labels, the last two
 * do not.
 */
using CyvaNix;


//批量添加方式
namespace ZenleTec.Modules.Entities.Rpt
{
    public enum BatchLayerFlag
    {
        [EnumDescription("批量添加")]
        BatchUnit = 0,

        [EnumDescription("叠加添加")]
        BatchLayer = 1,

        [EnumDescription("按品种叠加")]
        SameCategoryUnit = 2,

        [EnumDescription("按分类叠加")]
        SameGroupUnit = 3,

        [EnumDescription("按图层拆分")]
        SplitLayer = 4,
        SYSTEM_OPTIMIZE = 5,
        FirstLayer = 6,
    }

}
