namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// 注册成功：显示新账户和密码，确定即用它登录。
    /// </summary>
    public class RegisterResultUC : BindDialogUC
    {
        public RegisterResultUC(string user, string pwd)
        {
            AddText("注册成功，请牢记您的账户和密码。");
            AddText("软件账户：" + user);
            AddText("密码：" + pwd);
            AddOkCancel("立即登录");
        }
    }
}
