using System.Windows.Forms;
using torsafen;

namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// 修改密码：没有扫码结果时凭原密码修改；有扫码结果（已绑定微信）时凭该微信重置，不要原密码。
    /// </summary>
    public class ChangeUserPwdUC : BindDialogUC
    {
        private readonly string userName;
        private readonly QrCodeUC.QrStatuResponseInfo qrinfo;
        private readonly TextBox txtOld, txtNew, txtNew2;

        public ChangeUserPwdUC(string userName, bool isBrokerCommFuncDisabled, QrCodeUC.QrStatuResponseInfo qrinfo, string title)
        {
            this.userName = userName;
            this.qrinfo = qrinfo;
            AddText("软件账户：" + userName);
            if (qrinfo == null)
            {
                txtOld = AddField("原密码", true);
            }
            txtNew = AddField("新密码", true);
            txtNew2 = AddField("确认新密码", true);
            AddOkCancel(title);
        }

        protected override bool OnOk()
        {
            if (!Check(txtNew.Text.Length > 0 && txtNew.Text == txtNew2.Text, "两次输入的密码不一致！"))
            {
                return false;
            }
            var res = qrinfo == null
                ? Invoke<object>(NativeSocialInvokeType.SIT_CHG_USER_PWD, new { user = userName, pwd = txtOld.Text, new_pwd = txtNew.Text })
                : Invoke<object>(NativeSocialInvokeType.SIT_CHG_SOCIAL_PWD, new { user = userName, qrinfo.source, social = qrinfo.unionid, new_pwd = txtNew.Text });
            return res != null && !Check(false, "密码已修改。");
        }
    }
}
