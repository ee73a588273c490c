/*
 * Five font size steps, from the largest at value 0 down to the smallest at value 4.
 */
using System;
using System.ComponentModel;

namespace BriviVik.Modules.Model
{
    [Serializable]
    public enum TBFontSize
    {
        [Description("最大")]
        Maximum,
        [Description("较大大")]
        More,
        [Description("中")]
        Middle,
        [Description("较小")]
        Less,
        [Description("最小")]
        Minimum,
    }
}
