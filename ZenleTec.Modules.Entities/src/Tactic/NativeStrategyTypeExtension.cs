/*
 * Extension tests that sort native strategy types into functions and formulas; each checks four
 * enum values, the two sets share none, and a type in neither set gives false for both.
 */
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
            return nativeStrategyType == NativeStrategyType.EStrategyType_EmbedFunction ||
                nativeStrategyType == NativeStrategyType.EStrategyType_MyLanguageFunction ||
                nativeStrategyType == NativeStrategyType.EStrategyType_UserEventFunction ||
                nativeStrategyType == NativeStrategyType.EStrategyType_UserFunction;
        }

        /// <summary>
        /// 公式
        /// </summary>
        /// <param name="nativeStrategyType"></param>
        /// <returns></returns>
        public static bool IsFormular(this NativeStrategyType nativeStrategyType)
        {
            // The formula set pairs with the function set above: embedded, language, user-event
            // and user kinds.
            return nativeStrategyType == NativeStrategyType.EStrategyType_EmbedFormula ||
                nativeStrategyType == NativeStrategyType.EStrategyType_MyLanguageStrategy ||
                nativeStrategyType == NativeStrategyType.EStrategyType_UserEventFormula ||
                nativeStrategyType == NativeStrategyType.EStrategyType_UserFormula;
        }
    }
}
