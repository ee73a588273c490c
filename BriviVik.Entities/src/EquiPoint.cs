using System;

namespace BriviVik.Entities
{
    /// <summary>
    /// A sampled point on a drawn tool; IsUP is null when no price direction is set, so check
    /// HasValue before treating false as down.
    /// </summary>
    public class EquiPoint
    {
        /// <summary>
        /// 点序号
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Y 值
        /// </summary>
        public double YVal { get; set; }
        /// <summary>
        /// X 值
        /// </summary>
        public double XVal { get; set; }
        /// <summary>
        /// Percent is stored beside XVal and YVal; the shown code does not tie it to either value.
        /// </summary>
        public double Percent { get; set; }
        /// <summary>
        /// 是否分割点
        /// </summary>
        public bool IsEquiPoint { get; set; }
        /// <summary>
        /// 涨跌
        /// </summary>
        public bool? IsUP { get; set; }

    }
}
