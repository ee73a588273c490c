namespace SELREREX.TradeChart.Common
{
    /// <summary>
    /// 图元鼠标点击委托
    /// </summary>
    public delegate void ShapeMouseDoubleClickDelegate(object sender,ShapeMouseDoubleClickEventArgs e);
}
