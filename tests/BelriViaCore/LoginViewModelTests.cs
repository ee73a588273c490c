using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using BelriVia.Core.ViewModel.Base;
using BriviVik.Common;
using BriviVik.Common.Interface;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Interfaces;

namespace Tests.BelriViaCore
{
    /// <summary>
    /// Sign-in through the login view model of the shell against the engine stand-in's user file
    /// (demo / demo123), without the login form.
    /// </summary>
    public class LoginViewModelTests
    {
        /// <summary>The program before its forms exist.</summary>
        [Export(typeof(IAppService))]
        public class NoFormsApp : IAppService
        {
            public void InitMainForm() { }
            public IMainForm GetMainForm() { return null; }
            public ILoginForm GetLoginForm() { return null; }
            public void SetAppExiting(bool appExiting) { }
            public bool GetAppExiting() { return false; }
            public void SetAppIsInitFinished(bool isInitFinished) { }
            public bool GetAppIsInitFinished() { return false; }
            public void ApplicationExit() { }
        }

        private static bool SignIn(string user, string password)
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(NoFormsApp), typeof(DalnoTia.Modules.Account.Service.TradeSimulatorService)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            // The settings the program loads before it shows the login form.
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            // The login form shows the progress text; here it is dropped.
            var viewModel = new LoginViewModelBase(null) { SetProgressInfo = text => { } };
            viewModel.InitLoadData();
            viewModel.MyUser.UserName = user;
            viewModel.MyUser.PlainText = password;
            return viewModel.LoginByTBUser();
        }

        [Fact]
        public void StandInUserSignsIn()
        {
            Assert.True(SignIn("demo", "demo123"));
            Assert.Equal(NativeLoginFlag.L_ONLINE, DefineHelper.Instance.LoginFlag);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            Assert.False(SignIn("demo", "wrong"));
        }
    }
}
