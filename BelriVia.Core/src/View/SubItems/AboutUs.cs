using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common;
using CyvaNix.Common;

namespace BelriVia.Core.View.SubItems
{
    public class AboutUs : UserControl
    {
        private IContainer components = null;
        private Label VersionInfo;
        private Label label2;
        private Label label3;
        private Label label1;
        private Label labelIPV6;
        private PictureBox pictureBox1;
        private Label labelUser;

        public AboutUs()
        {
            InitializeComponent();

            pictureBox1.Image = ImageConsts.AboutUs;

            ControlAppearance.ControlAutoSize(this);

            System.Reflection.Assembly.GetEntryAssembly();
            label1.Text = "星河量化平台(DalnoTia)";

            VersionInfo.Text = "版本： " + CommonHelper.VersionInfo;

            // The note is empty when AppHelper.IsTBSmartOrTerminal is true; otherwise IsRealTrade
            // chooses ImageConsts.MultiLoginString over the single-login text.
            string tsNote = AppHelper.IsTBSmartOrTerminal ? "" : (SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsRealTrade ? ImageConsts.MultiLoginString : "单点登录");
            // If CurrentUser is null, the name concatenates as empty, leaving only the prefix,
            // spaces and note.
            labelUser.Text = "用户： " + SysGlobals.CurrentUser?.UserName + "  " + tsNote;

            // This must run after VersionInfo receives its text, because the auto-sized width
            // depends on that text. The tag then sits 2 DPI-scaled pixels past the label's right
            // edge and 2 pixels lower.
            labelIPV6.Location = new Point(VersionInfo.Location.X + VersionInfo.Width + Win32Helper.GetDpiAwareX(2), VersionInfo.Location.Y + Win32Helper.GetDpiAwareY(2));
            labelIPV6.Paint += LabelIPV6_Paint;
        }

        private void LabelIPV6_Paint(object sender, PaintEventArgs e)
        {
            using (Pen p = new Pen(Color.Black, 2))
            {
                e.Graphics.DrawRectangle(p, labelIPV6.ClientRectangle);//添加一个边框
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.VersionInfo = new Label();
            this.labelIPV6 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.labelUser = new Label();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // VersionInfo
            // 
            this.VersionInfo.AutoSize = true;
            this.VersionInfo.Location = new Point(10, 339);
            this.VersionInfo.Name = "VersionInfo";
            this.VersionInfo.Size = new Size(0, 20);
            this.VersionInfo.TabIndex = 2;
            // 
            // labelIPV6
            // 
            this.labelIPV6.AutoSize = true;
            this.labelIPV6.BackColor = Color.Transparent;
            this.labelIPV6.BorderStyle = BorderStyle.None;
            this.labelIPV6.Font = new Font("微软雅黑", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelIPV6.ForeColor = Color.Red;
            this.labelIPV6.Location = new Point(200, 339);
            this.labelIPV6.Name = "labelIPV6";
            this.labelIPV6.Size = new Size(100, 16);
            this.labelIPV6.TabIndex = 3;
            this.labelIPV6.Text = "IPv6";
            // 
            // label2
            // 
            this.label2.Location = new Point(10, 402);
            this.label2.Name = "label2";
            this.label2.Size = new Size(716, 48);
            this.label2.TabIndex = 4;
            this.label2.Text = "警告：本计算机程序受著作权法和国际公约的保护，未经授权擅自复制或传播本程序的部分或全部，可能受到严厉的民事及刑事制裁，并将在法律许可的范围内受到最大可能的起诉。";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 451);
            this.label3.Name = "label3";
            this.label3.Size = new Size(330, 20);
            this.label3.TabIndex = 5;
            this.label3.Text = "版权所有：(C) 2005-2025 星河科技有限公司";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 314);
            this.label1.Name = "label1";
            this.label1.Size = new Size(176, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "星河量化平台(DalnoTia)";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(796, 295);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // labelUser
            // 
            this.labelUser.AutoSize = true;
            this.labelUser.Location = new Point(10, 366);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new Size(0, 20);
            this.labelUser.TabIndex = 7;
            // 
            // AboutUs
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.labelUser);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.VersionInfo);
            this.Controls.Add(this.labelIPV6);
            this.Font = new Font("微软雅黑", 10.5F);
            this.Name = "AboutUs";
            this.Size = new Size(800, 530);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
