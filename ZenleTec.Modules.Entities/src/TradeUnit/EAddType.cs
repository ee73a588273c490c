/*
 * Add mode: overwrite 0, accumulate 1, delete 2.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum EAddType
    {
        Cover = 0,//覆盖添加
        Add = 1,//累加
        Delete = 2,
    }
}
