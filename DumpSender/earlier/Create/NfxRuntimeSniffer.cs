/*
 * Finds the .NET Framework runtime directory a running process uses by locating its loaded clr.dll
 * module. It then reports, as full paths, which files from a fixed list of runtime components
 * exist in that directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace DumpSender.Create
{
    /// <summary>
    /// .Net Framework Runtime探测器
    /// </summary>
    class NfxRuntimeSniffer
    {
        private readonly Process process;

        public NfxRuntimeSniffer(Process process)
        {
            this.process = process;
        }

        /// <summary>
        /// 关键组件
        /// </summary>
        static readonly string[] Components = new[] {
            CLR,SOS,
            "mscordacwks.dll","mscordbi.dll","mscoree.tlb","mscoreei.dll","mscoreeis.dll","mscorlib.dll",
            "mscorlib.tlb","mscorpe.dll","mscorpehost.dll","mscorrc.dll","mscorsecimpl.dll","mscorsn.dll","mscorsvc.dll"
        };

        const string CLR = "clr.dll";
        const string SOS = "sos.dll";
        const string LocatePoint = "clr.dll";

        public Task<IEnumerable<string>> GetAsync()
        {
            if (!TryGetRuntimePath(out var rp)) return Task.FromResult(Enumerable.Empty<string>());
            // The work runs synchronously and is wrapped in a completed task, and listed names not
            // present in that directory are left out.
            return Task.FromResult(Components.Select(x => Path.Combine(rp, x)).Where(x => File.Exists(x)).ToArray().AsEnumerable());
        }

        private bool TryGetRuntimePath(out string rp)
        {
            var ms = process.Modules.OfType<ProcessModule>().Where(x => string.Equals(x.ModuleName, LocatePoint, StringComparison.OrdinalIgnoreCase)).ToArray();
            if (ms.IsEmpty())
            {
                rp = string.Empty;
                return false;
            }
            // If several modules match, only the first one's directory is used.
            rp = Path.GetDirectoryName(ms[0].FileName);
            return true;
        }
    }
}
