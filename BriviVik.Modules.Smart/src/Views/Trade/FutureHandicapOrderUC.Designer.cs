using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Smart.Views.Trade.Future;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Trade
{
	partial class FutureHandicapOrderUC
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private static float scaleX = Win32Helper.ScaleX;
		private static float scaleY = Win32Helper.ScaleY;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.contractPropertyInput = new BriviVik.Modules.Common.View.Common.SearchItemInput();
			this.panelOrderDlg = new System.Windows.Forms.Panel();
			this.chkBeishu = new System.Windows.Forms.CheckBox();
			this.numericUpDownD = new System.Windows.Forms.NumericUpDown();
			this.checkBoxMinOne = new System.Windows.Forms.CheckBox();
			this.labelUnit = new System.Windows.Forms.Label();
			this.pictureBoxLock = new System.Windows.Forms.PictureBox();
			this.comboBoxTradeAccList = new DevExpress.XtraEditors.CheckedComboBoxEdit();
			this.rdBtnAutoOpenCover = new System.Windows.Forms.RadioButton();
			this.rdBtnCoverToday = new System.Windows.Forms.RadioButton();
			this.rdBtnOpen = new System.Windows.Forms.RadioButton();
			this.rdBtnCover = new System.Windows.Forms.RadioButton();
			this.panelCode = new System.Windows.Forms.Panel();
			this.rdBtnLever = new System.Windows.Forms.RadioButton();
			this.rdBtnMarketValue = new System.Windows.Forms.RadioButton();
			this.rdBtnFixedCapitalRatio = new System.Windows.Forms.RadioButton();
			this.rdBtnFixedAmount = new System.Windows.Forms.RadioButton();
			this.rdUserDefVolume = new System.Windows.Forms.RadioButton();
			this.checkBoxOrderDlg = new System.Windows.Forms.CheckBox();
			this.panelrd = new System.Windows.Forms.Panel();
			this.futureHandicapUC = new BriviVik.Modules.Smart.Views.Trade.Future.HandicapUC();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// contractPropertyInput
			// 
			this.contractPropertyInput.Location = new System.Drawing.Point(5, 5);
			this.contractPropertyInput.Name = "contractPropertyInput";
			this.contractPropertyInput.Size = new System.Drawing.Size(200, 23);
			this.contractPropertyInput.TextBoxWidth = 80;
			this.contractPropertyInput.TabIndex = 0;
			// 
			// chkBeishu
			// 
			this.chkBeishu.AutoSize = true;
			this.chkBeishu.Location = new System.Drawing.Point(258, 39);
			this.chkBeishu.Name = "chkBeishu";
			this.chkBeishu.Size = new System.Drawing.Size(48, 16);
			this.chkBeishu.TabIndex = 131;
			this.chkBeishu.Text = "倍数";
			this.chkBeishu.UseVisualStyleBackColor = true;
			// 
			// numericUpDownD
			// 
			this.numericUpDownD.Location = new System.Drawing.Point(5, 96);
			this.numericUpDownD.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
			this.numericUpDownD.Minimum = new decimal(new int[] {
            0,
            -2147483648,
            0,
            -2147483648});
			this.numericUpDownD.Name = "numericUpDownD";
			this.numericUpDownD.Size = new System.Drawing.Size(230, 21);
			this.numericUpDownD.TabIndex = 134;
			this.numericUpDownD.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// checkBoxMinOne
			// 
			this.checkBoxMinOne.AutoSize = true;
			this.checkBoxMinOne.Location = new System.Drawing.Point(265, 97);
			this.checkBoxMinOne.Name = "checkBoxMinOne";
			this.checkBoxMinOne.Size = new System.Drawing.Size(72, 16);
			this.checkBoxMinOne.TabIndex = 135;
			this.checkBoxMinOne.Text = "至少一手";
			this.checkBoxMinOne.UseVisualStyleBackColor = true;
			// 
			// labelUnit
			// 
			this.labelUnit.AutoSize = true;
			this.labelUnit.Location = new System.Drawing.Point(238, 99);
			this.labelUnit.Name = "labelUnit";
			this.labelUnit.Size = new System.Drawing.Size(17, 12);
			this.labelUnit.TabIndex = 128;
			this.labelUnit.Text = "手";
			// 
			// pictureBoxLock
			// 
			this.pictureBoxLock.Location = new System.Drawing.Point(319, 7);
			this.pictureBoxLock.Name = "pictureBoxLock";
			this.pictureBoxLock.Size = new System.Drawing.Size(20, 20);
			this.pictureBoxLock.TabIndex = 129;
			this.pictureBoxLock.TabStop = false;
			// 
			// comboBoxTradeAccList
			// 
			this.comboBoxTradeAccList.Location = new System.Drawing.Point(5, 36);
			this.comboBoxTradeAccList.Name = "comboBoxTradeAccList";
			this.comboBoxTradeAccList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxTradeAccList.Properties.DisplayMember = "TradeId";
			this.comboBoxTradeAccList.Properties.EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List;
			this.comboBoxTradeAccList.Properties.PopupFormMinSize = new System.Drawing.Size(0, 400);
			this.comboBoxTradeAccList.Properties.SelectAllItemCaption = "全部";
			this.comboBoxTradeAccList.Properties.ShowButtons = false;
			this.comboBoxTradeAccList.Properties.ShowPopupCloseButton = false;
			this.comboBoxTradeAccList.Size = new System.Drawing.Size(245, 20);
			this.comboBoxTradeAccList.TabIndex = 130;
			// 
			// rdBtnAutoOpenCover
			// 
			this.rdBtnAutoOpenCover.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdBtnAutoOpenCover.BackColor = Color.FromArgb(216, 223, 232);
			this.rdBtnAutoOpenCover.FlatAppearance.BorderSize = 0;
			this.rdBtnAutoOpenCover.FlatAppearance.CheckedBackColor = Color.FromArgb(102, 150, 220);
			this.rdBtnAutoOpenCover.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdBtnAutoOpenCover.Location = new System.Drawing.Point(5, 126);
			this.rdBtnAutoOpenCover.Name = "rdBtnAutoOpenCover";
			this.rdBtnAutoOpenCover.Size = new System.Drawing.Size(81, 23);
			this.rdBtnAutoOpenCover.TabIndex = 136;
			this.rdBtnAutoOpenCover.Text = "自动";
			this.rdBtnAutoOpenCover.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rdBtnAutoOpenCover.UseVisualStyleBackColor = false;
			// 
			// rdBtnCoverToday
			// 
			this.rdBtnCoverToday.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdBtnCoverToday.BackColor = Color.FromArgb(216, 223, 232);
			this.rdBtnCoverToday.FlatAppearance.BorderSize = 0;
			this.rdBtnCoverToday.FlatAppearance.CheckedBackColor = Color.FromArgb(102, 150, 220);
			this.rdBtnCoverToday.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdBtnCoverToday.Location = new System.Drawing.Point(253, 126);
			this.rdBtnCoverToday.Name = "rdBtnCoverToday";
			this.rdBtnCoverToday.Size = new System.Drawing.Size(81, 23);
			this.rdBtnCoverToday.TabIndex = 139;
			this.rdBtnCoverToday.Text = "平今仓";
			this.rdBtnCoverToday.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rdBtnCoverToday.UseVisualStyleBackColor = false;
			// 
			// rdBtnOpen
			// 
			this.rdBtnOpen.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdBtnOpen.BackColor = Color.FromArgb(216, 223, 232);
			this.rdBtnOpen.FlatAppearance.BorderSize = 0;
			this.rdBtnOpen.FlatAppearance.CheckedBackColor = Color.FromArgb(102, 150, 220);
			this.rdBtnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdBtnOpen.Location = new System.Drawing.Point(88, 126);
			this.rdBtnOpen.Name = "rdBtnOpen";
			this.rdBtnOpen.Size = new System.Drawing.Size(81, 23);
			this.rdBtnOpen.TabIndex = 137;
			this.rdBtnOpen.Text = "开仓";
			this.rdBtnOpen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rdBtnOpen.UseVisualStyleBackColor = false;
			// 
			// rdBtnCover
			// 
			this.rdBtnCover.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdBtnCover.BackColor = Color.FromArgb(216, 223, 232);
			this.rdBtnCover.FlatAppearance.BorderSize = 0;
			this.rdBtnCover.FlatAppearance.CheckedBackColor = Color.FromArgb(102, 150, 220);
			this.rdBtnCover.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdBtnCover.Location = new System.Drawing.Point(171, 126);
			this.rdBtnCover.Name = "rdBtnCover";
			this.rdBtnCover.Size = new System.Drawing.Size(81, 23);
			this.rdBtnCover.TabIndex = 138;
			this.rdBtnCover.Text = "平仓";
			this.rdBtnCover.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rdBtnCover.UseVisualStyleBackColor = false;
			// 
			// panelCode
			// 
			this.panelCode.Controls.Add(this.panelrd);
			this.panelCode.Controls.Add(this.rdBtnCover);
			this.panelCode.Controls.Add(this.pictureBoxLock);
			this.panelCode.Controls.Add(this.rdBtnOpen);
			this.panelCode.Controls.Add(this.rdBtnCoverToday);
			this.panelCode.Controls.Add(this.labelUnit);
			this.panelCode.Controls.Add(this.rdBtnAutoOpenCover);
			this.panelCode.Controls.Add(this.chkBeishu);
			this.panelCode.Controls.Add(this.numericUpDownD);
			this.panelCode.Controls.Add(this.checkBoxMinOne);
			this.panelCode.Controls.Add(this.comboBoxTradeAccList);
			this.panelCode.Controls.Add(this.contractPropertyInput);
			this.panelCode.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelCode.Location = new System.Drawing.Point(0, 0);
			this.panelCode.Name = "panelCode";
			this.panelCode.Size = new System.Drawing.Size(350, 154);
			this.panelCode.TabIndex = 141;
			// 
			// panelrd
			// 
			this.panelrd.Controls.Add(this.rdBtnLever);
			this.panelrd.Controls.Add(this.rdBtnMarketValue);
			this.panelrd.Controls.Add(this.rdBtnFixedCapitalRatio);
			this.panelrd.Controls.Add(this.rdBtnFixedAmount);
			this.panelrd.Controls.Add(this.rdUserDefVolume);
			this.panelrd.Location = new System.Drawing.Point(0, 65);
			this.panelrd.Name = "panelrd";
			this.panelrd.Size = new System.Drawing.Size(350, 25);
			// 
			// rdBtnLever
			// 
			this.rdBtnLever.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdBtnLever.BackColor = Color.FromArgb(216, 223, 232);
			this.rdBtnLever.FlatAppearance.BorderSize = 0;
			this.rdBtnLever.FlatAppearance.CheckedBackColor = Color.FromArgb(102, 150, 220);
			this.rdBtnLever.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdBtnLever.Location = new System.Drawing.Point(269, 0);
			this.rdBtnLever.Name = "rdBtnLever";
			this.rdBtnLever.Size = new System.Drawing.Size(64, 23);
			this.rdBtnLever.TabIndex = 144;
			this.rdBtnLever.Text = "杠杆";
			this.rdBtnLever.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rdBtnLever.UseVisualStyleBackColor = false;
			// 
			// rdBtnMarketValue
			// 
			this.rdBtnMarketValue.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdBtnMarketValue.BackColor = Color.FromArgb(216, 223, 232);
			this.rdBtnMarketValue.FlatAppearance.BorderSize = 0;
			this.rdBtnMarketValue.FlatAppearance.CheckedBackColor = Color.FromArgb(102, 150, 220);
			this.rdBtnMarketValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdBtnMarketValue.Location = new System.Drawing.Point(203, 0);
			this.rdBtnMarketValue.Name = "rdBtnMarketValue";
			this.rdBtnMarketValue.Size = new System.Drawing.Size(64, 23);
			this.rdBtnMarketValue.TabIndex = 143;
			this.rdBtnMarketValue.Text = "市值";
			this.rdBtnMarketValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rdBtnMarketValue.UseVisualStyleBackColor = false;
			// 
			// rdBtnFixedCapitalRatio
			// 
			this.rdBtnFixedCapitalRatio.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdBtnFixedCapitalRatio.BackColor = Color.FromArgb(216, 223, 232);
			this.rdBtnFixedCapitalRatio.FlatAppearance.BorderSize = 0;
			this.rdBtnFixedCapitalRatio.FlatAppearance.CheckedBackColor = Color.FromArgb(102, 150, 220);
			this.rdBtnFixedCapitalRatio.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdBtnFixedCapitalRatio.Location = new System.Drawing.Point(137, 0);
			this.rdBtnFixedCapitalRatio.Name = "rdBtnFixedCapitalRatio";
			this.rdBtnFixedCapitalRatio.Size = new System.Drawing.Size(64, 23);
			this.rdBtnFixedCapitalRatio.TabIndex = 142;
			this.rdBtnFixedCapitalRatio.Text = "风险度";
			this.rdBtnFixedCapitalRatio.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rdBtnFixedCapitalRatio.UseVisualStyleBackColor = false;
			// 
			// rdBtnFixedAmount
			// 
			this.rdBtnFixedAmount.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdBtnFixedAmount.BackColor = Color.FromArgb(216, 223, 232);
			this.rdBtnFixedAmount.FlatAppearance.BorderSize = 0;
			this.rdBtnFixedAmount.FlatAppearance.CheckedBackColor = Color.FromArgb(102, 150, 220);
			this.rdBtnFixedAmount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdBtnFixedAmount.Location = new System.Drawing.Point(71, 0);
			this.rdBtnFixedAmount.Name = "rdBtnFixedAmount";
			this.rdBtnFixedAmount.Size = new System.Drawing.Size(64, 23);
			this.rdBtnFixedAmount.TabIndex = 141;
			this.rdBtnFixedAmount.Text = "保证金";
			this.rdBtnFixedAmount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rdBtnFixedAmount.UseVisualStyleBackColor = false;
			// 
			// rdUserDefVolume
			// 
			this.rdUserDefVolume.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdUserDefVolume.BackColor = Color.FromArgb(216, 223, 232);
			this.rdUserDefVolume.FlatAppearance.BorderSize = 0;
			this.rdUserDefVolume.FlatAppearance.CheckedBackColor = Color.FromArgb(102, 150, 220);
			this.rdUserDefVolume.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdUserDefVolume.Location = new System.Drawing.Point(5, 0);
			this.rdUserDefVolume.Name = "rdBtnSShu";
			this.rdUserDefVolume.Size = new System.Drawing.Size(64, 23);
			this.rdUserDefVolume.TabIndex = 140;
			this.rdUserDefVolume.Text = "手数";
			this.rdUserDefVolume.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rdUserDefVolume.UseVisualStyleBackColor = false;
			// 
			// panelOrderDlg
			// 
			this.panelOrderDlg.Location = new System.Drawing.Point(5, 698);
			this.panelOrderDlg.Controls.Add(this.checkBoxOrderDlg);
			this.panelOrderDlg.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelOrderDlg.Size = new System.Drawing.Size(350, 22);
			// 
			// checkBoxOrderDlg
			// 
			this.checkBoxOrderDlg.AutoSize = true;
			this.checkBoxOrderDlg.Location = new System.Drawing.Point(5, 0);
			this.checkBoxOrderDlg.Name = "checkBoxOrderDlg";
			this.checkBoxOrderDlg.Size = new System.Drawing.Size(84, 22);
			this.checkBoxOrderDlg.TabIndex = 144;
			this.checkBoxOrderDlg.Text = "下单需确认";
			this.checkBoxOrderDlg.UseVisualStyleBackColor = true;
			// 
			// futureHandicapUC
			// 
			this.futureHandicapUC.Location = new System.Drawing.Point(5, 160);
			this.futureHandicapUC.Name = "futureHandicapUC";
			this.futureHandicapUC.Size = new System.Drawing.Size(340, 525);
			this.futureHandicapUC.TabIndex = 147;
			// 
			// FutureHandicapOrderUC
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.futureHandicapUC);
			this.Controls.Add(this.panelCode);
			this.Controls.Add(this.panelOrderDlg);
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Name = "FutureHandicapOrderUC";
			this.Size = new System.Drawing.Size(350, 720);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private BriviVik.Modules.Common.View.Common.SearchItemInput contractPropertyInput;
		private System.Windows.Forms.CheckBox chkBeishu;
		private System.Windows.Forms.NumericUpDown numericUpDownD;
		private System.Windows.Forms.CheckBox checkBoxMinOne;
		private System.Windows.Forms.Label labelUnit;
		private System.Windows.Forms.PictureBox pictureBoxLock;
		private DevExpress.XtraEditors.CheckedComboBoxEdit comboBoxTradeAccList;
		private System.Windows.Forms.RadioButton rdBtnAutoOpenCover;
		private System.Windows.Forms.RadioButton rdBtnCoverToday;
		private System.Windows.Forms.RadioButton rdBtnOpen;
		private System.Windows.Forms.RadioButton rdBtnCover;
		private System.Windows.Forms.Panel panelCode;
		private System.Windows.Forms.CheckBox checkBoxOrderDlg;
		private System.Windows.Forms.RadioButton rdUserDefVolume;
		private System.Windows.Forms.RadioButton rdBtnFixedAmount;
		private System.Windows.Forms.RadioButton rdBtnLever;
		private System.Windows.Forms.RadioButton rdBtnMarketValue;
		private System.Windows.Forms.RadioButton rdBtnFixedCapitalRatio;
		private BriviVik.Modules.Smart.Views.Trade.Future.HandicapUC futureHandicapUC;
		private System.Windows.Forms.Panel panelrd;
		private System.Windows.Forms.Panel panelOrderDlg;
	}
}
