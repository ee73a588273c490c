using System.Windows.Forms;
using torsafen;

namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// 用户注册：账户、密码、手机号和短信验证码；扫码注册时同时绑定该微信。
    /// 注册成功后 ResData 保存新账户和密码。
    /// </summary>
    public class RegisterUserUC : BindDialogUC
    {
        public class RegisterResData
        {
            public string user { get; set; }
            public string pwd { get; set; }
        }

        private readonly QrCodeUC.QrStatuResponseInfo qrinfo;
        private readonly TextBox txtUser, txtPwd, txtPwd2, txtMobile, txtCode;

        public RegisterUserUC(QrCodeUC.QrStatuResponseInfo qrinfo, string user)
        {
            this.qrinfo = qrinfo;
            txtUser = AddField("软件账户", false, user);
            txtPwd = AddField("密码", true);
            txtPwd2 = AddField("确认密码", true);
            txtMobile = AddField("手机号");
            txtCode = AddField("验证码");
            txtCode.Width = 130;
            var btnSms = new Button { Text = "获取验证码" };
            btnSms.SetBounds(256, txtCode.Top, 100, 24);
            btnSms.Click += (s, e) => SendSms(txtMobile.Text.Trim());
            Controls.Add(btnSms);
            AddOkCancel("注册");
        }

        public RegisterResData ResData { get; private set; }

        protected override bool OnOk()
        {
            var user = txtUser.Text.Trim();
            if (!Check(user.Length > 0, "请输入软件账户！") ||
                !Check(txtPwd.Text.Length > 0 && txtPwd.Text == txtPwd2.Text, "两次输入的密码不一致！") ||
                !Check(txtCode.Text.Trim().Length > 0, "请输入验证码！"))
            {
                return false;
            }
            var res = Invoke<object>(NativeSocialInvokeType.SIT_REGISTER_USER,
                new { user, pwd = txtPwd.Text, mobile = txtMobile.Text.Trim(), code = txtCode.Text.Trim(), qrinfo?.source, social = qrinfo?.unionid });
            if (res == null)
            {
                return false;
            }
            ResData = new RegisterResData { user = user, pwd = txtPwd.Text };
            return true;
        }
    }
}
