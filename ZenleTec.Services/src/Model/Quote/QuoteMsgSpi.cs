/*
 * Adapts native quote-status callbacks into a delegate. Both callbacks format the native error
 * with ErrorMsg and pass it to ErrorDelegate when one is set. onError has no channel object, so it
 * passes null as the channel and puts the channel name in front of the message.
 */
using torsafen;

namespace ZenleTec.Services.Model.Quote
{
    public class QuoteMsgSpi : CNativeQuoteStatusSpi
    {
        public RspErrorDelegate ErrorDelegate { get; set; }
        public RspStatusDelegate StatusDelegate { get; set; }

        public delegate void RspErrorDelegate(NativeQuoteChannel quoteChannel, string errMsg);
        public delegate void RspStatusDelegate(NativeQuoteChannel quoteChannel, string errMsg, NativeServerStatus serverStatus);

        #region CNativeQuoteStatusSpi 成员
        public void onStatus(NativeQuoteChannel quoteChannel, NativeError error)
        {
            if (ErrorDelegate != null)
            {
                ErrorDelegate(quoteChannel, ErrorMsg.GetFormatErrorMsg(error));
            }
        }

        public void onError(string quoteChannelName, NativeError error)
        {
            if (ErrorDelegate != null)
            {
                ErrorDelegate(null, quoteChannelName + " " + ErrorMsg.GetFormatErrorMsg(error));
            }
        }
        #endregion
    }
}
