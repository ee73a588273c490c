namespace SELREREX.TradeChart.Common
{
    /// <summary>
    /// Result of Indicator.Init: the shape and whether it already existed.
    /// </summary>
    public class InitShapeRet
    {
        public BaseShape Shape { get; set; }
        public bool IsExist { get; set; }
        public string ColorFlag { get; set; }
        public string StyleFlag { get; set; }
        public string LocatorFlag { get; set; }
    }
}
