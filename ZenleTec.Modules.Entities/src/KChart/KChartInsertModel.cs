/*
 * Declares the enums and a value struct used around chart order entry, lot and leverage
 * calculation, and template insertion; most members carry EnumDescriptionAttribute text.
 * EKChartCopyFlag is a bit-flag set, while the other enums are single choices.
 */
using System;
using tbnative = torsafen;
using CyvaNix;

namespace ZenleTec.Modules.Entities.KChart
{
    public enum ESaleType
    {
        [EnumDescriptionAttribute("买入")]
        Buy = 0,
        [EnumDescriptionAttribute("卖出")]
        Sell = 1,

    }

    /// <summary>
    /// The fields are public fields of a struct, so assigning a GoodsInfo copies all three values.
    /// </summary>
    public struct GoodsInfo
    {
        public string goodsInfo;
        public double multiple;
        public double price;
    }

    public enum ECalculationMode
    {
        [EnumDescriptionAttribute("由杠杆率计算手数")]
        LeverageToLots = 0,
        [EnumDescriptionAttribute("由手数计算杠杆率")]
        LotsToLeverage = 1,
    }

    /// <summary>
    /// 算法应用模板插入类型
    /// </summary>
    public enum ETacticInsertFlag
    {
        [EnumDescriptionAttribute("清空原有公式应用并应用模板")]
        ClearOld,
        [EnumDescriptionAttribute("仅删除模板中不存在的公式应用")]
        Delete_NotExist,
        [EnumDescriptionAttribute("插入公式应用(相同公式应用替换)")]
        Insert_SwapSame,
        [EnumDescriptionAttribute("插入公式应用(相同公式应用仅替换显示选项)")]
        Insert_SwapSameShowModel,
        [EnumDescriptionAttribute("仅插入新公式应用(相同公式应用过滤)")]
        Insert_OnlyNew,
        /// <summary>
        /// These two members have no description and take the implicit values 5 and 6, after
        /// Insert_OnlyNew at 4; adding a member above them shifts both.
        /// </summary>
        tifNone,
        tifTactic
    }

    /// <summary>
    /// All is KChart | Tactics, so testing a flag with HasFlag(All) needs both bits set.
    /// </summary>
    [Flags]
    public enum EKChartCopyFlag
    {
        None = 0,
        [EnumDescriptionAttribute("数据源模板")]
        KChart = 0x1,
        [EnumDescriptionAttribute("公式应用模板")]
        Tactics = 0x2,
        [EnumDescriptionAttribute("数据源和公式应用模板")]
        All = 0x3,
    }
}
