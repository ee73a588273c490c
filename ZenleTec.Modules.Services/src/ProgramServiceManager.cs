/*
 * Process-wide registry of program trade services keyed by a sequence string, plus a list of
 * services that are closing. IsEmpty returns true only when both are empty, so a closing service
 * still counts as present until RemoveClosingService is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace ZenleTec.Modules.Services
{
    public class ProgramServiceManager
    {
        /// <summary>
        /// Raised on each successful RegisterService and never lowered.
        /// </summary>
        public static int ProgramTradeServiceID = 1;

        public Dictionary<string, IProgramTradeService> ProgramTradeServiceDic = new Dictionary<string, IProgramTradeService>();

        private List<IProgramTradeService> m_lsClosingService = new List<IProgramTradeService>();

        private static ProgramServiceManager m_Instance = new ProgramServiceManager();
        public static ProgramServiceManager Instance
        {
            get
            {
                return m_Instance;
            }
        }

        public bool RegisterService(string seq, IProgramTradeService programTS)
        {
            if (ProgramTradeServiceDic.ContainsKey(seq))
            {
                return false;
            }
            
            ProgramTradeServiceDic.Add(seq, programTS);

            ProgramTradeServiceID++;

            return true;
        }

        public void UnRegisterService(string seq)
        {
            ProgramTradeServiceDic.Remove(seq);
        }

        public bool IsEmpty()
        {
            if (ProgramTradeServiceDic.Count > 0)
            {
                return false;
            }

            // The lock covers the closing list only.
            lock (m_lsClosingService)
            {
                return m_lsClosingService.Count < 1;
            }
        }

        public void AddClosingService(IProgramTradeService service)
        {
            lock (m_lsClosingService)
            {
                m_lsClosingService.Add(service);
            }
        }

        public void RemoveClosingService(IProgramTradeService service)
        {
            lock (m_lsClosingService)
            {
                // Removes one matching entry by the list's equality rule, so a service added twice
                // needs two removals.
                m_lsClosingService.Remove(service);
            }
        }
    }
}
