using System.Windows.Forms;

namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// 用户信息：账户、积分、手机和微信绑定状态，可修改密码、绑定手机和微信。
    /// </summary>
    public class UserInfoUC : BindDialogUC
    {
        private readonly UserInfoViewModel viewModel = new UserInfoViewModel();

        public UserInfoUC()
        {
            AddText("软件账户：" + viewModel.UserName);
            Bind(AddText(string.Empty), nameof(UserInfoViewModel.AssetCredit), "积分：");
            Bind(AddText(string.Empty), nameof(UserInfoViewModel.PhoneStatu), "手机：");
            Bind(AddText(string.Empty), nameof(UserInfoViewModel.WechartStatu), "微信：");
            AddButton("修改密码", 20, (s, e) => viewModel.ChangePwd(FindForm()));
            Bind(AddButton(string.Empty, 130, (s, e) => viewModel.BindPhone(FindForm())), nameof(UserInfoViewModel.BindPhoneText), "手机");
            var btnWechart = AddButton(string.Empty, 240, async (s, e) => await viewModel.BindWechart(FindForm()));
            Bind(btnWechart, nameof(UserInfoViewModel.BindWechartText), "微信");
            btnWechart.DataBindings.Add("Enabled", viewModel, nameof(UserInfoViewModel.EnableBind));
            NextRow(40);
        }

        /// <summary>The control shows the view model's value after its caption (手机：未绑定, 绑定手机).</summary>
        private void Bind(Control control, string property, string caption)
        {
            bool button = control is Button;
            control.DataBindings.Add("Text", viewModel, property, true).Format += (s, e) => e.Value = button ? e.Value + caption : caption + e.Value;
        }
    }
}
