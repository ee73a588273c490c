/*
 * Process-wide registry of K-chart graph instances keyed by a sequence string, reached through the
 * static Instance.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.KChart;

namespace ZenleTec.Modules.Services
{
    public class KLineInstanceManager
    {
        /// <summary>
        /// Rises by one on each successful registration and is never lowered by UnRegisterService;
        /// registering a key that is already taken leaves it unchanged.
        /// </summary>
        public static int KLineInstanceID = 1;

        public Dictionary<string, IKChartGraphInstance> KLineInstanceDic = new Dictionary<string, IKChartGraphInstance>();

        private static KLineInstanceManager m_Instance = new KLineInstanceManager();
        public static KLineInstanceManager Instance
        {
            get
            {
                return m_Instance;
            }
        }

        public bool RegisterService(string seq, IKChartGraphInstance programTS)
        {
            if (KLineInstanceDic.ContainsKey(seq))
            {
                return false;
            }
            
            KLineInstanceDic.Add(seq, programTS);

            KLineInstanceID++;

            return true;
        }

        public void UnRegisterService(string seq)
        {
            // Removing a key that is not present does nothing.
            KLineInstanceDic.Remove(seq);
        }
    }
}
