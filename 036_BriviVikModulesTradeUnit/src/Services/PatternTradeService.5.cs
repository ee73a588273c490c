using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Services
{
    [Export(typeof(IPatternTradeService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class PatternTradeService : IPatternTradeService, IDisposable
    {
    }

    class PatternUnitKeyManager
    {
        private ConcurrentDictionary<int, PatternUnitMapping> idDic = new ConcurrentDictionary<int, PatternUnitMapping>();
        private Dictionary<string, PatternUnitMapping> fileNameDic = new Dictionary<string, PatternUnitMapping>();

        public PatternUnitMapping this[int id]
        {
            // Throws KeyNotFoundException when the id is absent; TryGet is the lookup that
            // tolerates a miss.
            get { return this.idDic[id]; }
            set
            {
                lock (this.idDic)
                {
                    idDic[id] = value;
                    this.IsChange = true;
                }

                // The file-name index keeps the last mapping assigned for a name, so two ids
                // sharing one file name leave only the later one reachable by name.
                fileNameDic[value.Main.FileName] = value;
            }
        }

        public bool TryGet(int id, out PatternUnitMapping mapping) => idDic.TryGetValue(id, out mapping);

        public bool ContainsKey(int id)
        {
            return idDic.ContainsKey(id);
        }

        public bool ContainFileName(string filename)
        {
            return fileNameDic.ContainsKey(filename);
        }

        public bool Remove(int id)
        {
            lock (idDic)
            {
                // The flag is set even when the id is absent and nothing is removed.
                IsChange = true;

                return idDic.TryRemove(id, out PatternUnitMapping result);
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so later changes to the registry do not alter the
        /// list.
        /// </summary>
        public List<int> Keys { get { lock (idDic) { return idDic.Keys.ToList(); } } }

        public List<PatternUnitMapping> Values { get { lock (idDic) { return idDic.Values.ToList(); } } }

        public int Count { get { return idDic.Count; } }

        /// <summary>
        /// Set by every assignment and removal; nothing in this class clears it.
        /// </summary>
        public bool IsChange { get; set; }
    }
}
