/*
 * Download scope: all (0), one category (1) or goods (2).
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Sys
{
    public enum EDownloadDataCategory
    {
        All = 0,
        Category = 1,
        Goods = 2,
    }
}
