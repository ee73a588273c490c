using System.ComponentModel.Composition.Hosting;
using BriviVik.Common;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Tests.BelriViaCore;
using Xunit;
using ZenleTec.Modules.Interfaces;

namespace Tests.DalnoTiaApp
{
    /// <summary>
    /// The quant program's offline sign-in (脱机): the login view model its login form uses, against the engine
    /// stand-in, without the forms.
    /// </summary>
    public class OfflineLoginTests
    {
        private static bool LoginOffline(string user)
        {
            // The program's exports that the offline sign-in reaches: the trade simulator and the order accounts.
            var container = new CompositionContainer(new TypeCatalog(typeof(LoginViewModelTests.NoFormsApp),
                typeof(DalnoTia.Modules.Account.Service.TradeSimulatorService), typeof(DalnoTia.Modules.Smart.Services.TradeAccountService)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            // What the program sets up before it shows the login form: its type and version, its settings.
            DefineHelper.Instance.InitAppType(ImageConsts.BrokerInfo.GetDefaultPlatformType(), ImageConsts.BrokerInfo.GetDefaultVersionType(), "");
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            var viewModel = new global::CalvaVia.ViewModel.LoginViewModel(null) { SetProgressInfo = text => { } };
            viewModel.InitLoadData();
            viewModel.MyUser.UserName = user;
            return viewModel.LoginOfflineByTBUser();
        }

        [Fact]
        public void OfflineLoginNeedsNoServer()
        {
            var before = DefineHelper.Instance.LoginFlag;
            try
            {
                Assert.True(LoginOffline("demo"));
                Assert.Equal(NativeLoginFlag.L_OFFLINE, DefineHelper.Instance.LoginFlag);
            }
            finally
            {
                // The other tests run signed in.
                DefineHelper.Instance.LoginFlag = before;
            }
        }

        /// <summary>No server checks an offline name; the name becomes a folder under users/, so it is checked here.</summary>
        [Fact]
        public void OfflineNameWithPathCharactersIsRefused()
        {
            Assert.False(LoginOffline("../demo"));
        }
    }
}
