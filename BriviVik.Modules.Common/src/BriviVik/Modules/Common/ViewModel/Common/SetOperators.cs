/*
 * Set operations for merging blocks. None is 0 with an empty Description, Union is 1, and the rest
 * follow in order.
 */
using System.ComponentModel;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    public enum SetOperators
    {
        [Description("")]
        None = 0,
        [Description("并集")]
        Union = 1,
        [Description("交集")]
        Intersect,
        [Description("差集")]
        Diff,
        [Description("补集")]
        InverseIntersect,
        [Description("逆集")]
        InverseDiff,
    }
}
