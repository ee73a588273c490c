/*
 * Mouse event kinds with explicit values: down 0, up 1, move 2.
 */
namespace SELREREX.TradeChart.Common
{
   /// <summary>
    /// 鼠标事件的发生类型。
    /// </summary>
   public enum MouseEventType
   {
       MouseDown = 0,
       MouseUp = 1,
       MouseMove = 2,
   }
}
