/*
 * Tactic manager pages: functions (0) and formulas (1).
 */
namespace ZenleTec.Modules.Entities.Tactic
{
    public enum ETacticManagerPageType
    {
        Func,
        Formual
    }
}
