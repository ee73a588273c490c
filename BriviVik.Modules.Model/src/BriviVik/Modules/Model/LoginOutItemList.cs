/*
 * Supplies the four login market choices, futures, stock, option then global, as a new array built
 * on every call.
 */
namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 交易设置里可选的登录市场，值与 torsafen.NativeMarketType 的编号一致。
    /// </summary>
    public class LoginOutItemList
    {
        public static torsafen.NativeMarketType[] GetValues()
        {
            return new[] { torsafen.NativeMarketType.CHNFutureMarket, torsafen.NativeMarketType.CHNStockMarket,
                torsafen.NativeMarketType.CHNOptionMarket, torsafen.NativeMarketType.GlobalMarket };
        }
    }
}
