/*
 * Exposes trading rules as a service: volume limits, risk limits, net position,
 * balance-after-limit, IOC and order speed. Each method passes its arguments straight to the
 * CNativeTradeRuleManager owned by the instance, keyed by a category string where one applies.
 * Each category-based Set method has a matching Clear method for the same category. The global
 * tactic setting goes to a static CNativeReportCombo call instead, so it does not depend on which
 * instance is used. Close and Dispose share one flag, so the shutdown path runs only once.
 */
using System;
using torsafen;

namespace ZenleTec.Services.TradeRule
{
    public class TradeRuleService : IDisposable
    {
        /// <summary>
        /// 是否释放
        /// </summary>
        private bool m_isDisposed = false;
                
        /// <summary>
        /// tbnative操作对象
        /// </summary>
        private CNativeTradeRuleManager m_NativeTradeRuleManager = new CNativeTradeRuleManager();

        /// <summary>
        /// This instance is built when the type is first used. The public constructor still allows
        /// separate instances, and each one gets its own manager object.
        /// </summary>
        private static TradeRuleService m_Instance = new TradeRuleService();

        /// <summary>
        /// 构造方法
        /// </summary>
        public TradeRuleService()
        {

        }

        /// <summary>
        /// 静态实例
        /// </summary>
        public static TradeRuleService Instance
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// 关闭服务
        /// </summary>
        public void Close()
        {
            if (m_isDisposed) return;

            // The flag is set before Release is called, so a second Close, or a Dispose after
            // Close, returns at the check above without releasing again.
            this.m_isDisposed = true;

            this.Release();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public string Init()
        {
            return string.Empty;
        }

        /// <summary>
        /// 释放
        /// </summary>
        /// <returns></returns>
        public string Release()
        {
            return string.Empty;
        }

        public void SetSingleVolumeLimit(string category, NativeVolumeLimitInfo info)
        {
            // The category is passed through unchanged. The native manager decides which
            // categories are accepted.
            m_NativeTradeRuleManager.SetSingleVolumeLimit(category, info);
        }
        public void ClearSingleVolumeLimit(string category)
        {
            m_NativeTradeRuleManager.ClearSingleVolumeLimit(category);
        }
        public void SetTotalVolumeLimit(string category, NativeVolumeLimitInfo info)
        {
            m_NativeTradeRuleManager.SetTotalVolumeLimit(category, info);
        }
        public void ClearTotalVolumeLimit(string category)
        {
            m_NativeTradeRuleManager.ClearTotalVolumeLimit(category);
        }

        public void SetRiskLimit(string category, NativeRiskLimitInfo info)
        {
            m_NativeTradeRuleManager.SetRiskLimit(category, info);
        }
        public void ClearRiskLimit(string category)
        {
            m_NativeTradeRuleManager.ClearRiskLimit(category);
        }

        public void SetNetPosition(string category, NativeClosePriority priority)
        {
            m_NativeTradeRuleManager.SetNetPosition(category, priority);
        }
        public void ClearNetPosition(string category)
        {
            m_NativeTradeRuleManager.ClearNetPosition(category);
        }

        public void SetBanlancePositionAfterLimit(string category, NativeBanlanceOpenRuleInfo info)
        {
            m_NativeTradeRuleManager.SetBanlancePositionAfterLimit(category, info);
        }
        public void ClearBanlancePositionAfterLimit(string category)
        {
            m_NativeTradeRuleManager.ClearBanlancePositionAfterLimit(category);
        }

        /// <summary>
        /// Unlike the category rules, the IOC flag and the speed limit take no category and have no
        /// Clear counterpart.
        /// </summary>
        public void SetIOCflag(bool ioc)
        {
            m_NativeTradeRuleManager.SetIOCflag(ioc);
        }

        public void SetSpeedLimit(bool limit,int limitSpeed)
        {
            m_NativeTradeRuleManager.SetSpeedLimit(limit, limitSpeed);
        }

        public void SetGlobalTacticTradeSetting(NativePerformanceAnalysisGlobalSetting stNativeGlobalSetting)
        {
            CNativeReportCombo.setGlobalSetting(stNativeGlobalSetting);
        }
        #region IDisposable Member

        public void Dispose()
        {
            // Dispose(bool) ignores its argument and only calls Close. Disposing after Close, or
            // disposing twice, therefore does nothing more.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            Close();
        }

        #endregion
    }
}
