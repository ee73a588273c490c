using System.Windows.Forms;
using torsafen;

namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// 用户绑定：把扫码得到的微信绑定到软件账户（账户 + 密码）。
    /// 可选“注册新账户”：IsResultRegister 为 true 并以 OK 关闭，由调用方继续注册。
    /// </summary>
    public class BindUserUC : BindDialogUC
    {
        /// <summary>
        /// 按手机号发送短信验证码的请求
        /// </summary>
        public class QryUserMobileResData
        {
            public string mobile { get; set; }
        }

        private readonly QrCodeUC.QrStatuResponseInfo qrinfo;
        private readonly TextBox txtUser;
        private readonly TextBox txtPwd;

        public BindUserUC(QrCodeUC.QrStatuResponseInfo qrinfo, bool showPwd, bool showRegister)
        {
            this.qrinfo = qrinfo;
            AddText("该微信尚未绑定软件账户，请输入要绑定的账户。");
            txtUser = AddField("软件账户");
            txtPwd = AddField("密码", true);
            txtPwd.Visible = showPwd;
            if (showRegister)
            {
                var link = new LinkLabel { Text = "没有账户？注册新账户" };
                link.SetBounds(116, Height - 16, 240, 20);
                link.Click += (s, e) =>
                {
                    IsResultRegister = true;
                    UserName = txtUser.Text.Trim();
                    CloseWith(DialogResult.OK);
                };
                Controls.Add(link);
                NextRow(28);
            }
            AddOkCancel("绑定");
        }

        public string UserName { get; private set; }

        public bool IsResultRegister { get; private set; }

        protected override bool OnOk()
        {
            var user = txtUser.Text.Trim();
            if (!Check(user.Length > 0, "请输入软件账户！"))
            {
                return false;
            }
            var res = Invoke<object>(NativeSocialInvokeType.SIT_BIND_THIRD,
                new { user, pwd = txtPwd.Text, qrinfo?.source, social = qrinfo?.unionid, qrinfo?.access_token });
            if (res == null)
            {
                return false;
            }
            UserName = user;
            return true;
        }
    }
}
