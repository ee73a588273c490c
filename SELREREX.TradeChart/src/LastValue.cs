/*
 * Mutable per-field record that CTable.SetLastValue updates in place.
 */
namespace SELREREX.TradeChart {
  /// <summary>
  /// 最后更新值
  /// </summary>
  public class LastValue {
    public string field;
    public double lastTime;
    public int index;
    public object value;
  }
}
