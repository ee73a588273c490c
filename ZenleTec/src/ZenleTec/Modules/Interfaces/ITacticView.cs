/*
 * Gives a view access to the tactic document model it displays.
 */
namespace ZenleTec.Modules.Interfaces
{
    public interface ITacticView
    {
        ITacticDocument DocumentModel { get; }
    }
}
