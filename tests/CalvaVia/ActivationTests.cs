using System.ComponentModel.Composition.Hosting;
using BriviVik.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.DAL;
using BriviVik.Modules.Services.Futures;
using BelriVia.Core.View.SubItems;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;

namespace Tests.CalvaVia
{
    /// <summary>
    /// The licence check of the shell (S8) on the engine stand-in, whose licence server always refuses,
    /// and the password of the mobile binding's auth code.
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

        [Fact]
        public void WrongOldPasswordKeepsAuthCodePassword()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(DefaultAuthCodePersister)));
            ServiceLocator.SetLocatorProvider(() => new ZenleTec.Modules.Interfaces.MefServiceLocatorAdapter(container));
            var user = SysGlobals.CurrentUser;
            SysGlobals.CurrentUser = new UserEntity { UserName = "authPwdTest" };
            try
            {
                var persister = PersisterExtensions.GetAuthCodePersister();
                persister.InitAndGet("authPwdTest", "old123");
                persister.UpdatePassword("authPwdTest", "old123");
                var vm = new global::CalvaVia.ViewModel.SubItems.ChangeAuthCodePwdViewModel { OrgPwd = "wrong", NewPwd = "new456", OkNewPwd = "new456" };

                Assert.False(vm.ChangeAuthCodePassword());
                Assert.Equal("old123", DesEncrypt.GetDecryptPwd(persister.Get("authPwdTest").Password));
            }
            finally
            {
                SysGlobals.CurrentUser = user;
            }
        }
    }
}
