/*
 * Bridges native rule-import conflict callbacks to ConflictFunc, tagging each one with an
 * EImportSpiMode, and keeps the last answer so IsCancel can report a not-cover reply.
 */
using System;
using System.Collections.Generic;
using torsafen;
using CyvaNix;

namespace ZenleTec.Services.Model.NativeSpi
{
    public enum EImportSpiMode
    {
        /// <summary>
        /// 公式导入
        /// </summary>
        ImportSpiMode_Cover = 0,
        /// <summary>
        /// 公式定制
        /// </summary>
        ImportSpiMode_NoSight,
    }

    /// <summary>
    /// 规则导入回调接口
    /// </summary>
    public class RuleImportSpi : CNativeRuleImportSpi
    {
        public Func<EImportSpiMode,List<string>, NativeRuleCoverType> ConflictFunc { get; set; }

        /// <summary>
        /// Starts as unknown. When ConflictFunc is null, the conflict callbacks return this field
        /// unchanged, so the previous answer is given again until ResetLastCoverType is called.
        /// </summary>
        private NativeRuleCoverType m_LastCoverType = NativeRuleCoverType.ECover_UnKnown;

        public bool IsCancel
        {
            get { return m_LastCoverType == NativeRuleCoverType.ECover_NotCover; }
        }

        public void ResetLastCoverType()
        {
            m_LastCoverType = NativeRuleCoverType.ECover_UnKnown;
        }

        public override NativeRuleCoverType onConflict(List<string> tip)
        {
            if (ConflictFunc != null)
                m_LastCoverType = ConflictFunc(EImportSpiMode.ImportSpiMode_Cover,tip);
            return m_LastCoverType;
        }

        /// <summary>
        /// Same as onConflict, except that ImportSpiMode_NoSight is passed to ConflictFunc.
        /// </summary>
        public override NativeRuleCoverType onConflictNoSight(List<string> tip)
        {
            if(ConflictFunc!=null)
                m_LastCoverType= ConflictFunc(EImportSpiMode.ImportSpiMode_NoSight, tip);
            return m_LastCoverType;
        }
    }
}
