/*
 * CServiceFactory.CreateService returns one shared CTradeServiceClr under a lock. That object
 * creates its trade center, quote agent, adjust-position and mobile-service wrappers on first
 * request and returns the same instance afterwards. The lock is held only inside CreateService,
 * and neither Instatnce nor the Get methods take a lock.
 */
using System;


using brivivik;
using StandardLayouts;

namespace torsafen
{
    partial class CTradeServiceClr : ITradeServiceClr
    {
        public CTradeServiceClr() { 
            m_pTradeCenterClr = null;
            m_quoteAgent = null;
            m_pAdjustPosition = null;
            m_pMobileService = null;
        }

        static CTradeServiceClr m_pInstance;
        /// <summary>
        /// The method name is spelled Instatnce, and callers must use that spelling. It keeps its
        /// own static instance apart from the factory's field.
        /// </summary>
        public static CTradeServiceClr Instatnce()
        {
            if (m_pInstance == null)
            {
                m_pInstance = new CTradeServiceClr();
            }
            return m_pInstance;
        }

        /// <summary>
        /// Each getter returns its field typed as the interface. Once the field is set it is never
        /// replaced, so every caller shares one wrapper.
        /// </summary>
        public ITradeCenterClr GetTradeCenter()
        {
            if (m_pTradeCenterClr == null)
            {
                m_pTradeCenterClr = new CTradeCenterWrapper();
            }
            return m_pTradeCenterClr;
        }

        public IQuoteAgentClr GetQuoteAgent()
        {
            if (m_quoteAgent == null)
            {
                m_quoteAgent = new CNativeQuoteAgent();
            }
            return m_quoteAgent;
        }

        public IAdjustPositionClr GetAdjustPosition()
        {
            if (m_pAdjustPosition == null)
            {
                m_pAdjustPosition = new CAdjustPositionWrapper();
            }
            return m_pAdjustPosition;
        }

        public IMobileServiceClr GetMobileService()
        {
            if (m_pMobileService == null)
            {
                m_pMobileService = new MobileServiceWrapper();
            }
            return m_pMobileService;
        }

        ITradeCenterClr m_pTradeCenterClr;
        IQuoteAgentClr m_quoteAgent;
        IAdjustPositionClr m_pAdjustPosition;
        IMobileServiceClr m_pMobileService;
    }

    public class CServiceFactory
    {
        /// <summary>
        /// 单例的通信服务对象
        /// </summary>
        public static ITradeServiceClr CreateService()
        {
            // The lock target is a private static object, so outside code cannot take the same
            // lock.
            lock (m_mutex)
            {
                if (m_pService == null)
                {
                    m_pService = CTradeServiceClr.Instatnce();
                }
                return m_pService;
            }
        }

        private static Object m_mutex = new Object();
        private static ITradeServiceClr m_pService = null;
    }
}
