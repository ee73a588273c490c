/*
 * Position side used in a calculation: None, Long, Short or Min, 0 to 3.
 */
namespace ZenleTec.Modules.Entities.StrategyCreator
{
    public enum ECalWithPositionFlag
    {
        None = 0,
        Long = 1,
        Short = 2,
        Min = 3,

    }
}
