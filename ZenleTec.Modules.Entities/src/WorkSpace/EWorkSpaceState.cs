/*
 * Edit state of a workspace; None, at zero, is the default value.
 */
namespace ZenleTec.Modules.Entities.WorkSpace
{
    public enum EWorkSpaceState
    {
        None = 0,
        New = 1,
        Editing = 2,
    }
}
