/*
 * Chooses when a quote index is calculated: manually, on load or on a timer.
 */
using System;
using CyvaNix;

namespace BriviVik.Modules.Model.Quote
{
    [Serializable]
    public enum EQuoteIndexCalcType
    {
        [EnumDescription("手动")]
        Manual,
        [EnumDescription("加载")]
        OnLoaded,
        [EnumDescription("定时")]
        OnTimer,
    }
}
