/*
 * Creates a token-named directory inside a randomly named folder under the temp path, and deletes
 * the token directory on Dispose.
 */
using System.IO;

namespace BriviVik.Common
{
    public class StorageGenerator : System.IDisposable
    {
        private readonly string dir;
        public StorageGenerator(string token)
        {
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), token);
            System.IO.IOExtensions.EnsureDirectoryExists(dir);
        }

        /// <summary>
        /// Only builds the path and creates its parent directories; the file itself is not created.
        /// </summary>
        public string AddFile(string fileName)
        {
            var path = Path.Combine(dir, fileName);
            System.IO.IOExtensions.EnsureDirectoryExists(Path.GetDirectoryName(path));
            return path;
        }

        public void Dispose()
        {
            System.IO.IOExtensions.EnsureDirectoryDeleted(dir);
        }
    }
}
