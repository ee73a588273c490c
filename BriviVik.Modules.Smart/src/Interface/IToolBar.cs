/*
 * Contract holding an untyped toolbar object, which can be set by property or by method.
 */
namespace BriviVik.Modules.Smart.Interface
{
    public interface IToolBar
    {
        bool IsAddToolBar { get; }
        object ToolBar { get; set; }
        void SetToolBar(object toolBar);
    }
}
