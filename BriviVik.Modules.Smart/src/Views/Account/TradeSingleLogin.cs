using System;
using System.Windows.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Smart.ViewModels;

namespace BriviVik.Modules.Smart.Views.Account
{
    /// <summary>
    /// 单账户登录登出: the caller reads IsHitLoginButton after the dialog closes.
    /// </summary>
    public class TradeSingleLogin : BriviVik.Modules.Common.Forms.BaseUserControl
    {
        private readonly TradeSingleLoginViewModel viewModel = new TradeSingleLoginViewModel();
        private readonly ComboBox cmbBroker = new ComboBox { Dock = DockStyle.Top, DisplayMember = "Broker" };
        private readonly TextBox txtUser = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox txtPwd = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
        private readonly Button btnLogin = new Button { Dock = DockStyle.Top };

        public TradeSingleLogin()
        {
            Size = new System.Drawing.Size(300, 130);
            Controls.AddRange(new Control[] { btnLogin, txtPwd, txtUser, cmbBroker });
            cmbBroker.DataSource = viewModel.TradeBrokerList;
            txtUser.Text = viewModel.TradeUser.LogInUser;
            btnLogin.Text = viewModel.LoginBtnText;
            btnLogin.Click += BtnLogin_Click;
        }

        public bool IsHitLoginButton { get; private set; }

        private void BtnLogin_Click(object sender, EventArgs e)
        {
            IsHitLoginButton = true;
            viewModel.BrokerSelectedIndex = cmbBroker.SelectedIndex;
            viewModel.CurrentBrokerText = cmbBroker.Text;
            viewModel.TradeUser.LogInUser = txtUser.Text;
            viewModel.TradeUser.Password = txtPwd.Text;
            string error = viewModel.LoginStatu == ETradeUserLoginStatu.Logined ? viewModel.Logout() : viewModel.Login();
            if (!string.IsNullOrEmpty(error))
                MessageBox.Show(this, error);
            btnLogin.Text = viewModel.LoginBtnText;
        }
    }
}
