/*
 * Adds a name-based equality test for NativeGroupKey that matches the workspace, group and unit
 * names in turn.
 */
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public static class NativeGroupKeyEx
    {
        public static bool IsEquals(this NativeGroupKey left, NativeGroupKey right)
        {
            if (null == right) return false;
            if (left == right) return true;
            // string.Compare is culture-sensitive and treats two null names as equal, so fields
            // that are null on both sides still match.
            return (string.Compare(left.workspace_name, right.workspace_name) == 0) &&
                   (string.Compare(left.group_name, right.group_name) == 0) &&
                   (string.Compare(left.unit_name, right.unit_name) == 0);
        }
    }
}
