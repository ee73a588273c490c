using System;
using System.Drawing;
using System.Windows.Forms;
using torsafen;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.ViewModels;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Account
{
    /// <summary>
    /// Plain dialog body shared by the account dialogs: one labelled row per input, OK and Cancel at
    /// the bottom, and the window closed with the result the view model asks for.
    /// </summary>
    public abstract class AccountDialogBase : BaseUserControl
    {
        protected readonly TableLayoutPanel panelRows = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
        protected readonly Button btnOk = new Button { Text = "确定" };
        protected readonly Button btnCancel = new Button { Text = "取消" };
        private readonly BindingSource bs = new BindingSource();

        protected AccountDialogBase()
        {
            var panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            panelButtons.Controls.AddRange(new Control[] { btnCancel, btnOk });
            Controls.Add(panelRows);
            Controls.Add(panelButtons);
            Size = new Size(360, 220);
            btnOk.Click += (s, e) => OnOk();
            btnCancel.Click += (s, e) => OnCancel();
        }

        protected abstract void OnOk();

        protected virtual void OnCancel()
        {
            CloseWindow(false);
        }

        /// <summary>
        /// Binds the view model and closes the window when it asks to.
        /// </summary>
        protected void SetModel(ViewModelCore model)
        {
            ViewModel = model;
            bs.DataSource = model;
            model.ClosingRequest += (s, e) => CloseWindow(e.DialogResult == true);
        }

        protected void CloseWindow(bool ok)
        {
            Form form = FindForm();
            if (form != null)
                form.DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
        }

        protected T AddRow<T>(string caption, T control, string property = null, string member = "Text") where T : Control
        {
            control.Width = 200;
            panelRows.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            panelRows.Controls.Add(control);
            if (property != null)
                control.DataBindings.Add(member, bs, property, true, DataSourceUpdateMode.OnPropertyChanged);
            return control;
        }

        protected static TextBox PasswordBox()
        {
            return new TextBox { UseSystemPasswordChar = true };
        }
    }

    /// <summary>
    /// 添加交易账户 / 注册模拟账户
    /// </summary>
    public class AddAccount : AccountDialogBase
    {
        private readonly TradeLoginViewModel model;
        private readonly Label lblErr = new Label { ForeColor = Color.Red, AutoSize = true };

        public AddAccount(TradeLoginViewModel viewModel)
        {
            model = viewModel;
            SetModel(viewModel);
            var broker = AddRow("经纪商", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            broker.DataSource = viewModel.AddAccountsBrokerList;
            broker.DataBindings.Add("SelectedItem", viewModel, "CurrentTradeBroker", true, DataSourceUpdateMode.OnPropertyChanged);
            var seat = AddRow("席位", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            seat.DataSource = viewModel.SeatList;
            seat.DataBindings.Add("SelectedItem", viewModel, "SelectSeat", true, DataSourceUpdateMode.OnPropertyChanged);
            AddRow("账户", new TextBox(), "AddTradeUser.LogInUser");
            AddRow("密码", PasswordBox(), "AddTradeUser.Password");
            AddRow("投资者", new TextBox(), "AddTradeUser.Investor");
            AddRow("手机", new TextBox(), "AddTradeUser.Phone");
            var code = AddRow("验证码", new TextBox(), "AddTradeUser.PhoneCode");
            var btnSendCode = AddRow(string.Empty, new Button { Text = "发送验证码" });
            btnSendCode.Click += (s, e) => viewModel.SendCodeCmd.Execute(null);
            AddRow(string.Empty, lblErr, "ErrMsg");
            Size = new Size(360, 320);
        }

        protected override void OnOk()
        {
            model.AddTradeUsersCmdExecute(FindForm());
        }
    }

    /// <summary>
    /// 删除交易账户
    /// </summary>
    public class DelAccount : AccountDialogBase
    {
        private readonly TradeLoginViewModel model;

        public DelAccount(TradeLoginViewModel viewModel, TradeUserEntity tradeUser)
        {
            model = viewModel;
            SetModel(viewModel);
            var broker = AddRow("经纪商", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            broker.DataSource = viewModel.DelTradeBrokerList;
            broker.DataBindings.Add("SelectedItem", viewModel, "CurrentTradeBroker", true, DataSourceUpdateMode.OnPropertyChanged);
            var account = AddRow("账户", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "LogInUser" });
            account.DataSource = viewModel.DelAccountList;
            account.DataBindings.Add("SelectedIndex", viewModel, "SelectDelAccountIndex", true, DataSourceUpdateMode.OnPropertyChanged);
            if (tradeUser != null)
                account.SelectedItem = tradeUser;
        }

        protected override void OnOk()
        {
            model.DelTradeUserCmd.Execute(null);
            CloseWindow(true);
        }
    }

    /// <summary>
    /// 资金账户密码修改
    /// </summary>
    public class ChangeTradePwd : AccountDialogBase
    {
        private readonly ChangeTradePwdViewModel model;

        public ChangeTradePwd(TradeUserEntity tradeAcc)
        {
            model = new ChangeTradePwdViewModel(tradeAcc);
            SetModel(model);
            AddRow("账户", new Label { AutoSize = true }, "LogInUser");
            AddRow("原密码", PasswordBox(), "OldPassword");
            AddRow("新密码", PasswordBox(), "NewPassword");
            AddRow("确认新密码", PasswordBox(), "OkNewPassword");
            AddRow("PIN", PasswordBox(), "PIN");
        }

        protected override void OnOk()
        {
            model.ChangePwdCmd.Execute(null);
        }
    }

    /// <summary>
    /// 绑定手机: the phone gets a verification code, and the account is saved with phone and code.
    /// </summary>
    public class ChangeAccountTel : AccountDialogBase
    {
        private readonly TradeUserEntity tradeAcc;
        private readonly TextBox txtTel = new TextBox();
        private readonly TextBox txtCode = new TextBox();

        public ChangeAccountTel(TradeUserEntity tradeAcc, NativeBindAccountInfo info)
        {
            this.tradeAcc = tradeAcc;
            AddRow("账户", new Label { Text = tradeAcc.LogInUser, AutoSize = true });
            AddRow("已绑定手机", new Label { Text = info?.tel, AutoSize = true });
            AddRow("手机", txtTel);
            AddRow("验证码", txtCode);
            var btnSendCode = AddRow(string.Empty, new Button { Text = "发送验证码" });
            btnSendCode.Click += BtnSendCode_Click;
        }

        private void BtnSendCode_Click(object sender, EventArgs e)
        {
            int intervalTime = 0;
            var ret = DataManager.Instance.AuthenService.ApplyVerificationCode(tradeAcc.LogInUser, tradeAcc.ComdId, txtTel.Text, ref intervalTime);
            if (!ret.Succcess)
                ClientMessage.Error(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, ret.note);
        }

        protected override void OnOk()
        {
            int.TryParse(txtCode.Text, out int verifyCode);
            var user = new LoginAccountIn
            {
                comdName = tradeAcc.TradeUser.broker,
                broker = tradeAcc.ComdId,
                seat = tradeAcc.TradeUser.tradeChannelId,
                loginUserId = tradeAcc.LogInUser,
                psw = tradeAcc.TradeUser.psw,
                investor = tradeAcc.TradeUser.investor,
                phoneNumber = txtTel.Text,
                verifyCode = verifyCode
            };
            var ret = DataManager.Instance.AuthenService.UpdateTradeLoginUser(user);
            if (!ret.Succcess)
            {
                ClientMessage.Error(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, string.Format("交易账户{0}绑定手机失败,{1}", tradeAcc.LogInUser, ret.note));
                return;
            }
            CloseWindow(true);
        }
    }
}
