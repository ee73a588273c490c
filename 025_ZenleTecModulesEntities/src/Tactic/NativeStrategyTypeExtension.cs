using torsafen;

namespace ZenleTec.Modules.Entities.Tactic
{
    public static class NativeStrategyTypeExtension
    {
        /// <summary>
        /// 函凳
        /// </summary>
        /// <param name="nativeStrategyType"></param>
        /// <returns></returns>
        public static bool IsFunc(this NativeStrategyType nativeStrategyType)
        {
            // Only these four types count as functions; any other value, including the formula
            // types, returns false.
            return nativeStrategyType == NativeStrategyType.NST_INDEX_FUNC ||
                nativeStrategyType == NativeStrategyType.NST_FORCE_STG_FUNC ||
                nativeStrategyType == NativeStrategyType.NST_FST_FUNC ||
                nativeStrategyType == NativeStrategyType.NST_STG_FUNC;
        }

        /// <summary>
        /// 公式
        /// </summary>
        /// <param name="nativeStrategyType"></param>
        /// <returns></returns>
        public static bool IsFormular(this NativeStrategyType nativeStrategyType)
        {
            // Only these four types count as formulas; a type is never both a function and a
            // formula, but may be neither.
            return nativeStrategyType == NativeStrategyType.NST_INDEX_FORM ||
                nativeStrategyType == NativeStrategyType.NST_FORCE_STG_FORM ||
                nativeStrategyType == NativeStrategyType.NST_FST_FORM ||
                nativeStrategyType == NativeStrategyType.NST_STG_FORM;
        }
    }
}
