/*
 * Sets up the login form and, when the broker has the communication function disabled, switches it
 * to a narrower single-mode layout with a verification code. The constructor hook adds all
 * controls. InitForm reads the broker flag once, enables the ad only when the flag is off, applies
 * the layout through HideElements, then runs the base initialization. The form's view model is a
 * LoginViewModel, and alerts go through UIHelper with the form's alert control.
 */
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraEditors;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BelriVia.Core.Common;
using BelriVia.Core.View.Base;
using BelriVia.Core.ViewModel.Base;
using CalvaVia.ViewModel;
using torsafen;
using BriviVik.Common;
using ZenleTec.Modules.Interfaces;

namespace CalvaVia.View.Base
{
	public class BaseLoginForm : LoginFormBase
	{
		private System.ComponentModel.IContainer components = null;

		public BaseLoginForm() => this.InitializeComponent();

		protected override void InitOnConstructor()
		{
			base.InitOnConstructor();
			AddAllControls();
		}

		protected override void InitForm()
		{
			// The flag is read once and drives both the ad and the layout, so the two always
			// agree.
			var brokerCommFuncDisable = AppHelper.BrokerInfo.BrokerCommFuncDisabled();

			//期货信息经纪商未开通登录功能
			base.InitAd(!brokerCommFuncDisable);

			HideElements(brokerCommFuncDisable);

			base.InitForm();
		}

		protected override void InitViewModel() => base.ViewModel = new LoginViewModel(this);

		protected override void OnSysSettingReaded()
		{
			AppConfig.Instance.bSysSettingReaded = true;
		}

		public override void ShowAlertMessage(string msgTitle, string msgContent, ENotifyMsgLevel msgLevel)
		{
			UIHelper.CommonAlert(this, alertControl, msgTitle, msgContent, msgLevel);
		}

		private void HideElements(bool brokerCommFuncDisable)
		{
			// Patch hides the login-type pictures and buttons and shifts every control in
			// panelMain 40 px right, except the close button and logo. It then narrows the form to
			// 400 px and swaps the background.
			void Patch()
			{
				this.pictureLineV.Visible = false;
				this.pictureType.Visible = false;

				this.buttonLoginByAcc.Visible = false;
				this.buttonLoginByApp.Visible = false;
				this.buttonLoginByMsg.Visible = false;
				this.buttonLoginByQrCode.Visible = false;

				foreach (Control c in panelMain.Controls)
				{
					if (c != this.buttonClose && c != this.pictureLogo)
						c.Left += 40;
				}
				this.Width = 400;
				this.BackgroundImage = Resources.login_bg;
			}

			// When the function is enabled, the default layout is left as it is.
			if (!brokerCommFuncDisable) return;
			this.needValid = true;
			this.btnOffline.Visible = false;
			this.buttonLogin.Top = 258;
			this.pictureYzm.Visible = true;
			this.txtValidCode.Location = new System.Drawing.Point(72, 189);
			this.txtValidCode.AutoSize = false;
			this.txtValidCode.Height = textBoxPwd.Height;
			this.txtValidCode.Visible = true;
			this.picValidCode.Location = new System.Drawing.Point(200, 189);
			this.picValidCode.Visible = true;
			// The image is copied into a new Bitmap, so the picture box keeps a usable image after
			// the using blocks dispose the stream and the source image.
			using (Stream stream = this.validCode.CreateCheckCodeImage())
			using (Image image = Image.FromStream(stream))
			{
				this.picValidCode.Image = new Bitmap(image);
			}

			checkBoxRealTrade.Text = ImageConsts.MultiLoginString;
			this.checkBoxRealTrade.Location = new System.Drawing.Point(200, 227); //实盘交易
			this.checkBoxSavePwd.Location = new System.Drawing.Point(checkBoxAutoLogin.Left, 227); //记住密码
			this.checkBoxAutoLogin.Visible = false; //隐藏自动登录

			this.buttonFindPwd.Visible = true; //找回密码->重置密码
			this.buttonFindPwd.Text = Resources.ResetUserPwd;
			this.buttonFindPwd.Left = 80; //重置密码
			this.labelLine1.Visible = true;
			this.labelLine1.Left = 165; //| 分割线
			this.buttonModifyPwd.Left = 170;
			this.buttonRegister.Visible = false; //免费注册

			this.labelLine.Visible = false;
			// Patch runs last, so its 40 px shift adds to the positions set above. A panelMain
			// control placed at x 72 ends at x 112.
			Patch();
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the base class handles the rest.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(720, 376);
			this.Text = "BaseLoginForm";
		}

		#endregion

	}
}
