/*
 * Enumerations that describe position adjustments: the intent behind an adjustment, whether it
 * adds, reduces or adjusts, how positions are grouped, which side is affected, and a font step for
 * the position table.
 */
using DevExpress.XtraGrid.Columns;

namespace DalnoTia.Modules.Trader.Model
{
    public enum AdjustIntent
    {
        Unknown,
        Capital,
        Risk,
        MarketValue,
        MarketNetLong,
        MarketNetShort,
        Lever,
        NetPosition,
        IntentNum,
        Custom
    }

    public enum AdjustModelType
    {
        PositionAdd,
        PositionReduce,
        PositionAdjust
    }

    public enum AdjustPositionType
    {
        PerAccount,
        CodeIdType,
        AllAccount,
        Unknown
    }

    public enum EAdjustPositionFlag
    {
        All,
        Net,
        Long,
        Short
    }

    /// <summary>
    /// 持仓列表字体
    /// </summary>
    internal enum ETableSize
    {
        /// <summary>
        /// Steps relative to NormalSize at zero, five in each direction.
        /// </summary>
        SmallSize5 = -5,
        SmallSize4 = -4,
        SmallSize3 = -3,
        SmallSize2 = -2,
        SmallSize1 = -1,
        NormalSize = 0,
        BigSize1 = 1,
        BigSize2 = 2,
        BigSize3 = 3,
        BigSize4 = 4,
        BigSize5 = 5
    }

}
