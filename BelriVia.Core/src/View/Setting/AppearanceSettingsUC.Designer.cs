namespace BelriVia.Core.View.Setting
{
    using System;
    using System.Windows.Forms;

    /// <summary>系统设置-外观模块</summary>
    public class AppearanceSettingsUC : UserControl
    {
        #region InitializeComponent

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.rdBlack = new System.Windows.Forms.RadioButton();
            this.rdWhite = new System.Windows.Forms.RadioButton();
            this.picDark = new System.Windows.Forms.PictureBox();
            this.picWhite = new System.Windows.Forms.PictureBox();
            this.picDefault = new System.Windows.Forms.PictureBox();
            this.rdDefault = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.picDark)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWhite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDefault)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(229, 142);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(310, 142);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // rdBlack
            // 
            this.rdBlack.AutoSize = true;
            this.rdBlack.BackColor = System.Drawing.SystemColors.Control;
            this.rdBlack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdBlack.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rdBlack.Location = new System.Drawing.Point(45, 84);
            this.rdBlack.Name = "rdBlack";
            this.rdBlack.Size = new System.Drawing.Size(46, 16);
            this.rdBlack.TabIndex = 3;
            this.rdBlack.TabStop = true;
            this.rdBlack.Text = "深色";
            this.rdBlack.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdBlack.UseVisualStyleBackColor = false;
            // 
            // rdWhite
            // 
            this.rdWhite.AutoSize = true;
            this.rdWhite.BackColor = System.Drawing.SystemColors.Control;
            this.rdWhite.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdWhite.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rdWhite.Location = new System.Drawing.Point(167, 84);
            this.rdWhite.Name = "rdWhite";
            this.rdWhite.Size = new System.Drawing.Size(46, 16);
            this.rdWhite.TabIndex = 5;
            this.rdWhite.TabStop = true;
            this.rdWhite.Text = "浅色";
            this.rdWhite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdWhite.UseVisualStyleBackColor = false;
            // 
            // picDark
            // 
            this.picDark.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.picDark.Location = new System.Drawing.Point(45, 15);
            this.picDark.Name = "picDark";
            this.picDark.Size = new System.Drawing.Size(60, 60);
            this.picDark.TabIndex = 6;
            this.picDark.TabStop = false;
            // 
            // picWhite
            // 
            this.picWhite.BackColor = System.Drawing.Color.White;
            this.picWhite.Location = new System.Drawing.Point(167, 15);
            this.picWhite.Name = "picWhite";
            this.picWhite.Size = new System.Drawing.Size(60, 60);
            this.picWhite.TabIndex = 7;
            this.picWhite.TabStop = false;
            // 
            // picDefault
            // 
            this.picDefault.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(83)))), ((int)(((byte)(118)))));
            this.picDefault.Location = new System.Drawing.Point(289, 15);
            this.picDefault.Name = "picDefault";
            this.picDefault.Size = new System.Drawing.Size(60, 60);
            this.picDefault.TabIndex = 9;
            this.picDefault.TabStop = false;
            // 
            // rdDefault
            // 
            this.rdDefault.AutoSize = true;
            this.rdDefault.BackColor = System.Drawing.SystemColors.Control;
            this.rdDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdDefault.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rdDefault.Location = new System.Drawing.Point(289, 84);
            this.rdDefault.Name = "rdDefault";
            this.rdDefault.Size = new System.Drawing.Size(46, 16);
            this.rdDefault.TabIndex = 8;
            this.rdDefault.TabStop = true;
            this.rdDefault.Text = "经典";
            this.rdDefault.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdDefault.UseVisualStyleBackColor = false;
            // 
            // AppearanceSettingsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.picDefault);
            this.Controls.Add(this.rdDefault);
            this.Controls.Add(this.picWhite);
            this.Controls.Add(this.picDark);
            this.Controls.Add(this.rdWhite);
            this.Controls.Add(this.rdBlack);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "AppearanceSettingsUC";
            this.Size = new System.Drawing.Size(400, 180);
            ((System.ComponentModel.ISupportInitialize)(this.picDark)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWhite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDefault)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton rdBlack;
        private System.Windows.Forms.RadioButton rdWhite;
        private System.Windows.Forms.PictureBox picDark;
        private System.Windows.Forms.PictureBox picWhite;
        private System.Windows.Forms.PictureBox picDefault;
        private System.Windows.Forms.RadioButton rdDefault;
        
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AppearanceSettingsUC" /> class
        /// </summary>
        public AppearanceSettingsUC()
        {
            this.InitializeComponent();
            this.InitUI();
        }

        /// <summary>
        /// Gets or sets Sys Theme Type
        /// </summary>
        /// <value>The Sys Theme Type</value>
        public BriviVik.Common.ThemeType SysThemeType
        {
            get { return sysThemeType; }

            set
            {
                if (sysThemeType == value)
                {
                    return;
                }

                sysThemeType = value;
                InitSetTheme();
            }
        }

        /// <summary>主题样式类型</summary>
        private BriviVik.Common.ThemeType sysThemeType;

        #region Init UI
        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitUI()
        {
            ControlAppearance.ControlAutoSize(this, false, false, false, false);
            this.picDark.Click += this.PicDark_Click;
            this.picWhite.Click += this.PicWhite_Click;
            this.picDefault.Click += this.PicDefault_Click;
            this.btnOK.Click += this.BtnOK_Click;

            this.InitSetTheme();
        }
        #endregion

        #region 事件

        /// <summary>
        /// 初始化外观模块/PicDefault 点击
        /// </summary>
        /// <param name="sender">模块</param>
        /// <param name="e">事件</param>
        private void PicDefault_Click(object sender, EventArgs e)
        {
            this.rdDefault.Checked = true;
        }

        /// <summary>
        /// 初始化外观模块/PicDark 点击
        /// </summary>
        /// <param name="sender">模块</param>
        /// <param name="e">事件</param>
        private void PicDark_Click(object sender, EventArgs e)
        {
            this.rdBlack.Checked = true;
        }

        /// <summary>
        /// 初始化外观模块/PicWhite 点击
        /// </summary>
        /// <param name="sender">模块</param>
        /// <param name="e">事件</param>
        private void PicWhite_Click(object sender, EventArgs e)
        {
            this.rdWhite.Checked = true;
        }

        /// <summary>
        /// 初始化外观/主题样式模块
        /// </summary>
        private void InitSetTheme()
        {
            switch (this.SysThemeType)
            {
                case BriviVik.Common.ThemeType.Dark:
                    this.rdBlack.Checked = true;
                    break;
                case BriviVik.Common.ThemeType.White:
                    this.rdWhite.Checked = true;
                    break;
                default:
                    this.rdDefault.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// 初始化外观模块/BtnOK 点击
        /// </summary>
        /// <param name="sender">模块</param>
        /// <param name="e">事件</param>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            var form = this.FindForm();
            if (form != null)
            {
                this.SysThemeType = this.GetThemeType();
                form.DialogResult = DialogResult.OK;
                form.Close();
            }
        }

        /// <summary>获取主题</summary>
        /// <returns>主题</returns>
        private BriviVik.Common.ThemeType GetThemeType()
        {
            BriviVik.Common.ThemeType themeType = BriviVik.Common.ThemeType.White;
            if (this.rdBlack.Checked)
            {
                themeType = BriviVik.Common.ThemeType.Dark;
            }
            else if (this.rdWhite.Checked)
            {
                themeType = BriviVik.Common.ThemeType.White;
            }
            else if (this.rdDefault.Checked)
            {
                themeType = BriviVik.Common.ThemeType.Default;
            }

            return themeType;
        }
        #endregion
    }
}
