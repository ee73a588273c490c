/*
 * Navigation action: go to line, select line, or select word.
 */
namespace ZenleTec.Modules.Entities.Tactic
{
    public enum EGotoLineType
    {
        GotoLine,
        SelectLine,
        SelectWord
    }
}
