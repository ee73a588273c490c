using System;
using System.Drawing;
using System.Windows.Forms;
using BelriVia.Core.View.SubItems;
using torsafen;

namespace CalvaVia.View.SubItems
{
    /// <summary>
    /// 激活: 输入授权码, 交给授权服务激活
    /// </summary>
    public class FormActivation : Form
    {
        private readonly TextBox textLicense;
        private readonly Button buttonActivate;
        private readonly Label labelResult;

        public FormActivation()
        {
            this.Text = "激活";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(420, 150);

            var labelLicense = new Label { Text = "授权码:", Location = new Point(16, 20), AutoSize = true };
            textLicense = new TextBox { Location = new Point(80, 16), Width = 320, Multiline = true, Height = 50 };
            buttonActivate = new Button { Text = "激活", Location = new Point(325, 76), Width = 75 };
            labelResult = new Label { Location = new Point(16, 110), AutoSize = true, ForeColor = Color.Red };
            var buttonClose = new Button { Text = "关闭", Location = new Point(244, 76), Width = 75, DialogResult = DialogResult.Cancel };
            buttonActivate.Click += ButtonActivate_Click;
            this.Controls.AddRange(new Control[] { labelLicense, textLicense, buttonClose, buttonActivate, labelResult });
            this.AcceptButton = buttonActivate;
            this.CancelButton = buttonClose;
        }

        /// <summary>
        /// 结果提示的文字
        /// </summary>
        public string ResultText { get { return labelResult.Text; } }

        private void ButtonActivate_Click(object sender, EventArgs e)
        {
            string license = textLicense.Text.Trim();
            if (string.IsNullOrEmpty(license))
            {
                labelResult.Text = "请输入授权码";
                return;
            }
            NativeError err = ActivationHelper.Activation(license);
            if (err != null && err.Succcess && ActivationHelper.CheckExpired())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }
            labelResult.Text = err == null ? "激活失败" : err.note;
        }
    }
}
