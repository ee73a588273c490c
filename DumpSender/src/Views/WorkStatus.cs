/*
 * The three work states a view reports: not working, working, cancelling.
 */
namespace DumpSender.Views
{
    internal enum WorkStatus
    {
        NotWorking,
        Working,
        Cancelling
    }
}
