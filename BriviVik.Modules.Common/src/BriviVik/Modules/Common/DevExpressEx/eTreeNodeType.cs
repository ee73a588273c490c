/*
 * Marks a tree node as a parent (0) or a child (1).
 */
namespace BriviVik.Modules.Common.DevExpressEx
{
    public enum eTreeNodeType
    {
        TreeNodeType_Parent = 0,
        TreeNodeType_Child = 1,
    }
}
