using CyvaNix.Common;
using torsafen;

namespace System
{
    /// <summary>
    /// Message-box alerts raised from any view or model; each is also logged by ClientMessage.
    /// </summary>
    public static class AlertExtensions
    {
        public static void AlertError(this object sender, string message)
        {
            ClientMessage.Error("错误", ENotifyMsgType.G_MSG_MESSAGE_BOX, message);
        }

        public static void AlertInfo(this object sender, string message)
        {
            ClientMessage.Info("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, message);
        }
    }
}
