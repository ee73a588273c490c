/*
 * Paging contract: whether a turn is possible, page up and down, and whether a turn is in
 * progress.
 */
namespace BriviVik.Modules.Common.Interface
{
    public interface ICanPageTurn
    {
        bool CanTurn { get; }
        void PageUp();
        void PageDown();
        bool IsTurning { get; }
    }
}
