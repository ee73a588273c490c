/*
 * Holds two shared tasks that are already finished, one with the result true and one with false.
 */
namespace System.Threading.Tasks
{
    public static class TaskEx
    {
        public static readonly Task CompletedTask = Task.FromResult(true);
        public static readonly Task FalseCompletedTask = Task.FromResult(false);
    }
}
