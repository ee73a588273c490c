using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace DumpSender
{
    static class ProcessExtensions
    {
        /// <summary>
        /// The folder the program runs from.
        /// </summary>
        public static readonly string Root = AppDomain.CurrentDomain.BaseDirectory.TrimEndDirectorySeperator();

        /// <summary>
        /// The key is a process id, or an executable path or name (the -pid "pid;dcExe" form).
        /// </summary>
        public static bool TryLookupProcess(string procKey, out Process process)
        {
            process = null;
            try
            {
                process = int.TryParse(procKey, out var pid)
                    ? Process.GetProcessById(pid)
                    : Process.GetProcessesByName(Path.GetFileNameWithoutExtension(procKey)).FirstOrDefault();
            }
            catch (ArgumentException)
            {
            }

            return process != null;
        }
    }
}
