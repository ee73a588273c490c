using System.Collections.Generic;
using CyvaNix.Common;
using DevExpress.Mvvm;
using torsafen;
using Xunit;

namespace Tests.Mvvm
{
    [Collection("Messenger")]
    public class ClientMessageTests
    {
        // The busy indicator listens through ClientMessage with the ShowBusyIndicator token: it gets the
        // status sends, not the untokened ShowMessage, and nothing once unregistered.
        [Fact]
        public void StatusInfoReachesTokenRecipientOnlyUntilUnregistered()
        {
            Messenger.Default = new Messenger(true, ActionReferenceType.WeakReference);
            var recipient = new object();
            var received = new List<IndicatorInfo>();
            ClientMessage.RegisterStatusInfo<IndicatorInfo>(recipient, received.Add);

            ClientMessage.ShowMessage("title", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "plain");
            ClientMessage.HiddenStatusInfo();
            Messenger.Default.Unregister<IndicatorInfo>(recipient, MessageIDs.ShowBusyIndicator);
            ClientMessage.HiddenStatusInfo();

            Assert.Single(received);
            Assert.Equal(EIndicatorStatus.BusyHide, received[0].StatusType);
            System.GC.KeepAlive(recipient);
        }
    }
}
