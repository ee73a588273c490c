using BelriVia.Core.ViewModel.Base;
using CyvaNix.Common;
using torsafen;
using Xunit;

namespace Tests.BelriViaCore
{
    /// <summary>
    /// Sign-in through the login view model of the shell against the engine stand-in's user file
    /// (demo / demo123), without the login form.
    /// </summary>
    public class LoginViewModelTests
    {
        private static bool SignIn(string user, string password)
        {
            var viewModel = new LoginViewModelBase(null);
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
