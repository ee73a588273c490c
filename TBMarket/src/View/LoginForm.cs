/*
 * Login dialog that reuses the base form's offline button as a guest button; clicking it puts the
 * guest user name into the view model and runs the base login.
 */
using System;
using System.Drawing;
using CyvaNix.Common;
using CalvaVia.View.Base;

namespace TBMarket.View
{
    public partial class LoginForm : BaseLoginForm
    {
        public LoginForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it changes base-form controls.
            InitForm();
        }

        protected override void InitForm()
        {
            base.InitForm();

            btnOffline.Text = "游客";
            btnOffline.BackColor = Color.OliveDrab;
            btnOffline.Click += ButtonGuestLogin_Click;
        }

        #region 事件 ---> 游客登录
        protected void ButtonGuestLogin_Click(object sender, EventArgs e)
        {
            ViewModel.MyUser.UserName = DefineHelper.Instance.TBGuestUser;
            UserLogin();
        }
        #endregion
    }
}
