/*
 * Function category: None 0, Chart 1, WorkSpace 2, Formular 3.
 */
namespace ZenleTec.Modules.Entities.WorkSpace
{
    public enum EFuncCategory
    {
        None = 0,
        Chart = 1,
        WorkSpace = 2,
        Formular = 3
    }
}
