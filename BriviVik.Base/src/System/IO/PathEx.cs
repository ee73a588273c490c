using System.Collections.Generic;

namespace System.IO
{
    public static class PathEx
    {
        /// <summary>
        /// The names along a path from its end: "C:\app\logs\a.log" gives a.log, logs, app, C:\.
        /// </summary>
        public static IEnumerable<string> GetReverseDirectoryNames(string path)
        {
            for (var p = path.TrimEndDirectorySeperator(); !string.IsNullOrEmpty(p); p = Path.GetDirectoryName(p))
            {
                var name = Path.GetFileName(p);
                yield return string.IsNullOrEmpty(name) ? p : name;
            }
        }
    }
}
