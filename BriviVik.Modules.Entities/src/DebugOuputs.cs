using torsafen;

namespace BriviVik.Modules
{
    /// <summary>
    /// 日志输出用：把市场类型、交易通道和交易地址写成简短可读的文字
    /// </summary>
    public static class DebugOuputs
    {
        public static string ConvertToString(NativeMarketType marketType)
        {
            return marketType.ToString();
        }

        public static string GetSimpleInfo(TradeChannel channel)
        {
            return channel == null ? "null" : string.Format("{0} {1}({2}) 端口:{3}", channel.id, channel.borker, channel.brokerId, channel.port);
        }

        public static string GetSimpleInfo(Server server)
        {
            return server == null ? "null" : string.Format("{0} {1}", server.ip, server.line);
        }
    }
}
