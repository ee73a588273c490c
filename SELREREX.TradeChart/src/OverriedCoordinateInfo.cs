namespace SELREREX.TradeChart
{
    /// <summary>
    /// 叠加指标的独立坐标：上/下边界按百分比或按值给出，Min/Max 为换算后的像素位置
    /// </summary>
    public class OverriedCoordinateInfo
    {
        public OverriedCoordinateType TopOcType { get; set; }
        public OverriedCoordinateType BottomOcType { get; set; }
        public float? MaringinTop { get; set; }
        public float? MaringinBottom { get; set; }
        public int? Min { get; set; }
        public int? Max { get; set; }
    }
}
