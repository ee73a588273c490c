using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace DumpSender.Create
{
    class NfxRuntimeSniffer
    {
        readonly Process process;

        /// <summary>
        /// clr.dll marks the runtime, so only processes that loaded it report components.
        /// </summary>
        const string CLR = "clr.dll";
        const string SOS = "sos.dll";
        const string LocatePoint = "clr.dll";

        static readonly string[] Components = {
        CLR, SOS,"mscordacwks.dll",
        "mscordbi.dll",
        "mscoree.tlb",
        "mscoreei.dll",
        "mscoreeis.dll",
        "mscorlib.dll",
        "mscorlib.tlb",
        "mscorpe.dll",
        "mscorpehost.dll",
        "mscorrc.dll",
        "mscorsecimpl.dll",
        "mscorsn.dll",
        "mscorsvc.dll"
        };

        public NfxRuntimeSniffer(Process process)
        {
            this.process = process;
        }

        public Task<IEnumerable<string>> GetAsync()
        {
            if (!TryGetRuntimePath(out var runtimePath)) return Task.FromResult(Enumerable.Empty<string>());

            // Lists only component files that exist in the loaded clr.dll's directory, never the
            // whole folder.
            return Task.FromResult(Components.Select(x => Path.Combine(runtimePath, x)).Where(x => File.Exists(x)).ToArray().AsEnumerable());
        }

        bool TryGetRuntimePath(out string runtimePath)
        {
            // Reading Modules can throw for processes that cannot be accessed, such as ones of a
            // different bitness.
            var modules = process.Modules.OfType<ProcessModule>().Where(x => string.Equals(x.ModuleName, CLR, StringComparison.OrdinalIgnoreCase)).ToArray();
            if (modules.IsEmpty())
            {
                runtimePath = string.Empty;
                return false;
            }

            // When several modules match, the first one decides the directory.
            runtimePath = Path.GetDirectoryName(modules[0].FileName);
            return true;
        }
    }
}
