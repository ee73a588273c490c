/*
 * Two interfaces: a bound model with an ImageDelete byte array and a Seq integer, and a pattern
 * item holding its line items.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.StrategyCreator
{

    public interface IBindModel
    {
        byte[] ImageDelete { get; set; }
        int Seq { get; set; }
    }

    /// <summary>
    /// 策略样式
    /// </summary>
    public interface IStrategyPatternItem
    {
        List<CStrategyCreatorLineItem> LineItems { get; set; }
    }
}
