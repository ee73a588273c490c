/*
 * Bit flags for which account kinds to show; Stock|Future is 3.
 */
namespace BriviVik.Modules.Entities
{
    using System;

    [Flags]
    public enum EShowTradeAccountMode
    {
        Stock = 0x1,
        Future = 0x2,
    }
}
