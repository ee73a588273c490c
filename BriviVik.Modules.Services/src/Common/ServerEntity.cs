using torsafen;

namespace BriviVik.Modules.Services.Common
{
    /// <summary>
    /// 行情服务器列表中的一行，包装一个行情通道
    /// </summary>
    public class ServerEntity
    {
        private NativeQuoteChannel quoteChannel;

        public ServerEntity(NativeQuoteChannel quoteChannel)
        {
            this.quoteChannel = quoteChannel;
        }

        public string ServerName => quoteChannel.name;
        public NativeServiceType ServerType => quoteChannel.serviceType;
        public bool IsUserChannel => quoteChannel.isUserChannel;
        public NativeServerStatus Status => quoteChannel.status;

        public NativeQuoteChannel GetQuoteServer()
        {
            return quoteChannel;
        }

        /// <summary>
        /// 修改后的行情通道替换本行所包装的通道
        /// </summary>
        public void SetDirectLinkQuoteServer(NativeQuoteChannel quoteChannel)
        {
            this.quoteChannel = quoteChannel;
        }
    }
}
