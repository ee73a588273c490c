/*
 * Page up and down, plus a turning-in-progress flag; unlike ICanPageTurn, it has no CanTurn.
 */
namespace BriviVik.Modules.Common.Interface
{
    public interface IPageTurnPolicy
    {
        void PageUp();
        void PageDown();
        bool IsTurning { get; }
    }
}
