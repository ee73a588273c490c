/*
 * Handles quote channel callbacks. Each error or status change is shown to the user as a
 * quote-connection prompt, and each status change also updates the data center's server data and
 * plays a connect or disconnect sound.
 */
using torsafen;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Sound;

namespace BriviVik.Modules.Services
{
     public class QuoteStatusService : CNativeQuoteStatusSpi
     {
          private DataCenter dataCenter;
          public int SpiID;

          public QuoteStatusService(DataCenter dataCenter)
          {
               this.dataCenter = dataCenter;
          }

          public void onError(string quoteChannelName, NativeError error)
          {
               // Only the error note is shown; the channel name is not part of the message.
               ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_QUOTE_CONNECT, ENotifyMsgLevel.Prompt, error.note);
          }

          public void onStatus(NativeQuoteChannel quoteChannel, NativeError error)
          {
               // The message joins the channel name and the status description with a comma.
               string msg = quoteChannel.name + "," + CNativeEnumConvert.ConvertToDescription(quoteChannel.status);
               ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_QUOTE_CONNECT, ENotifyMsgLevel.Prompt, msg);
               // Only kConnect counts as connected; every other status value goes to
               // OnDisconnected.
               if (quoteChannel.status == NativeServerStatus.kConnect)
               {
                    this.OnConnected(quoteChannel, error);
               }
               else
               {
                    this.OnDisconnected(quoteChannel, error);
               }
          }

          public void OnConnected(NativeQuoteChannel quoteChannel, NativeError error)
          {
               // Server data is updated before the sound plays; OnDisconnected keeps the same
               // order.
               this.dataCenter.ServerData.Connected(quoteChannel, error);
               SoundHelper.PlaySound(SoundIDs.Quote_Connect);
          }

          public void OnDisconnected(NativeQuoteChannel quoteChannel, NativeError error)
          {
               this.dataCenter.ServerData.Disconnected(quoteChannel, error);
               SoundHelper.PlaySound(SoundIDs.Quote_DisConnect);
          }
     }
}
