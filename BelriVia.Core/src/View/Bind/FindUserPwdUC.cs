using System.Windows.Forms;
using torsafen;

namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// 找回密码：凭账户绑定的手机号和短信验证码设置新密码。
    /// </summary>
    public class FindUserPwdUC : BindDialogUC
    {
        private readonly TextBox txtUser, txtMobile, txtCode, txtNew, txtNew2;

        public FindUserPwdUC(string userName)
        {
            txtUser = AddField("软件账户", false, userName);
            txtUser.ReadOnly = !string.IsNullOrEmpty(userName);
            txtMobile = AddField("手机号");
            txtCode = AddField("验证码");
            txtCode.Width = 130;
            var btnSms = new Button { Text = "获取验证码" };
            btnSms.SetBounds(256, txtCode.Top, 100, 24);
            btnSms.Click += (s, e) => SendSms(txtMobile.Text.Trim());
            Controls.Add(btnSms);
            txtNew = AddField("新密码", true);
            txtNew2 = AddField("确认新密码", true);
            AddOkCancel();
        }

        protected override bool OnOk()
        {
            var user = txtUser.Text.Trim();
            if (!Check(user.Length > 0, "请输入软件账户！") ||
                !Check(txtCode.Text.Trim().Length > 0, "请输入验证码！") ||
                !Check(txtNew.Text.Length > 0 && txtNew.Text == txtNew2.Text, "两次输入的密码不一致！"))
            {
                return false;
            }
            var res = Invoke<object>(NativeSocialInvokeType.SIT_RST_USER_PWD,
                new { user, mobile = txtMobile.Text.Trim(), code = txtCode.Text.Trim(), new_pwd = txtNew.Text });
            return res != null && !Check(false, "密码已重置。");
        }
    }

    /// <summary>
    /// 重置密码：同找回密码，账户由用户填写。
    /// </summary>
    public class ResetUserPwdUC : FindUserPwdUC
    {
        public ResetUserPwdUC() : base(string.Empty)
        {
        }
    }
}
