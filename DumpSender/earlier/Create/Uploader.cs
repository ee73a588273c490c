/*
 * Holds a file path and returns an already completed task from Run.
 */
using System.Threading.Tasks;

namespace DumpSender.Create
{
    class Uploader
    {
        private readonly string filePath;

        public Uploader(string filePath)
        {
            this.filePath = filePath;
        }

        public Task Run()
        {
            return TaskEx.CompletedTask;
        }
    }
}
