using BriviVik.Modules.Services.Futures;
using BelriVia.Core.View.SubItems;
using torsafen;
using Xunit;

namespace Tests.CalvaVia
{
    /// <summary>
    /// The licence check of the shell (S8) on the engine stand-in, whose licence server always refuses.
    /// </summary>
    public class ActivationTests
    {
        [Fact]
        public void RefusedLicenceKeepsClientUnactivated()
        {
            Assert.True(DataManager.Instance.AuthenService.InitService(NativeLoginFlag.L_ONLINE).Succcess);

            NativeError err = ActivationHelper.Activation("ABCD-EFGH-IJKL");

            Assert.False(err.Succcess);
            Assert.False(ActivationHelper.CheckExpired());
        }
    }
}
