// Stand-in for the cloud object store that TBOssService.dll reaches (a server, not here): the store
// is the folder that the appSetting "OssStoreDir" names on this machine, and an object key is a
// path under that folder. The token is kept but not read.
using System;
using System.Configuration;
using System.IO;

namespace BriviVik.Base.Oss
{
    public static class OssTransInfoExtensions
    {
        public static OssTransInfo Create(this string localFilePath, string ossObjectKey, string checkpointDir)
        {
            return new OssTransInfo
            {
                localFilePath = localFilePath,
                ossObjectKey = ossObjectKey,
                checkpointfilePath = checkpointDir,
            };
        }
    }

    public abstract class OssServiceBase : IDisposable
    {
        public const string StoreDirSetting = "OssStoreDir";

        private readonly string storeDir;
        private volatile bool enabled;

        protected OssServiceBase(AccessToken token)
        {
            var dir = ConfigurationManager.AppSettings[StoreDirSetting];
            if (token == null || string.IsNullOrWhiteSpace(dir)) throw new CreateServiceFailedException();
            AccessToken = token;
            storeDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dir);
        }

        public AccessToken AccessToken { get; }

        public void Start() => enabled = true;

        /// <summary>
        /// A task still running returns false at its next block.
        /// </summary>
        public void Stop() => enabled = false;

        protected OssTransTask CreateTask(string from, string to) => new OssTransTask(from, to, () => enabled);

        protected string ObjectPath(string ossObjectKey) => Path.Combine(storeDir, ossObjectKey.Replace('/', Path.DirectorySeparatorChar));

        public void Dispose() => Stop();
    }

    public class OssUploadService : OssServiceBase
    {
        public OssUploadService(AccessToken token) : base(token) { }

        public OssTransTask CreateUploadTask(OssTransInfo info) => CreateTask(info.localFilePath, ObjectPath(info.ossObjectKey));
    }

    public class OssDownloadService : OssServiceBase
    {
        public OssDownloadService(AccessToken token) : base(token) { }

        public OssTransTask CreateDownloadTask(OssTransInfo info) => CreateTask(ObjectPath(info.ossObjectKey), info.localFilePath);
    }

    /// <summary>
    /// Copies one file block by block; ProgressChanged carries the part done so far (0..1).
    /// </summary>
    public class OssTransTask : IDisposable
    {
        private readonly string from;
        private readonly string to;
        private readonly Func<bool> running;

        internal OssTransTask(string from, string to, Func<bool> running)
        {
            this.from = from;
            this.to = to;
            this.running = running;
        }

        public event EventHandler<double> ProgressChanged;

        /// <summary>
        /// False when the service was stopped or the copy failed; a partial target is removed.
        /// </summary>
        public bool Run()
        {
            bool ok;
            try
            {
                ok = Copy();
            }
            catch (IOException)
            {
                ok = false;
            }
            catch (UnauthorizedAccessException)
            {
                ok = false;
            }

            if (!ok) to.EnsureFileDeleted();
            return ok;
        }

        private bool Copy()
        {
            Path.GetDirectoryName(to).EnsureDirectoryExists();
            using (var src = File.OpenRead(from))
            using (var dst = File.Create(to))
            {
                var buffer = new byte[81920];
                long done = 0;
                int bytesRead;
                do
                {
                    if (!running()) return false;
                    bytesRead = src.Read(buffer, 0, buffer.Length);
                    dst.Write(buffer, 0, bytesRead);
                    done += bytesRead;
                    ProgressChanged?.Invoke(this, src.Length == 0 ? 1.0 : done * 1.0 / src.Length);
                } while (bytesRead > 0);
            }
            return true;
        }

        public void Dispose()
        {
        }
    }
}
