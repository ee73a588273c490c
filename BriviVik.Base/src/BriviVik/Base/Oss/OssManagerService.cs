// Stand-in for the object listing and deleting of the cloud store (see OssUploadService.cs): the
// objects are the files under the OssStoreDir folder, a key prefix is a folder there.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BriviVik.Base.Oss
{
    public class OssManagerService : OssServiceBase
    {
        public OssManagerService(AccessToken token) : base(token) { }

        /// <summary>
        /// The names of the objects under the prefix, relative to it; none when nothing is stored there.
        /// </summary>
        public List<string> QueryOssFileList(string prefix)
        {
            var dir = ObjectPath(prefix);
            if (!Directory.Exists(dir)) return new List<string>();
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(dir.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/'))
                .ToList();
        }

        /// <summary>
        /// True when none of the objects is left; a key that is not stored counts as deleted.
        /// </summary>
        public bool DeleteOssFileList(List<string> keys)
        {
            try
            {
                foreach (var key in keys)
                {
                    ObjectPath(key).EnsureFileDeleted();
                }
            }
            catch (IOException)
            {
                return false;
            }
            return keys.All(k => !File.Exists(ObjectPath(k)));
        }
    }
}
