/*
 * Condition function kinds, numbered 0 to 5 by declaration order.
 */
namespace ZenleTec.Modules.Entities.StrategyCreator
{
    public enum EConditionFunctionType
    {
        Number,
        DrawLine,
        Strategy,
        NoLineStrategy,
        Function,
        SysFunction
    }
}
