/*
 * Data grouping levels: BigCategory 0, Exchange 1, Category 2, Goods 3.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Sys
{
   public enum EDataMode
    {
        BigCategory,
        Exchange,
        Category,
        Goods
    }
}
