using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors.Mask;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 文本输入框：一行说明、一个输入框、确定/取消。确定和取消按各自的 DialogResult 关闭宿主窗口。
    /// </summary>
    public class InputText : UserControl
    {
        private readonly Label lblDescription = new Label { AutoSize = true, Left = 10, Top = 12 };
        private readonly TextBox txtInput = new TextBox { Left = 10, Top = 34, Width = 280 };
        public readonly Button btnOk = new Button { Text = "确定", DialogResult = DialogResult.OK, Left = 134, Top = 66 };
        private readonly Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Left = 215, Top = 66 };

        public InputText()
        {
            Size = new System.Drawing.Size(300, 100);
            Controls.AddRange(new Control[] { lblDescription, txtInput, btnOk, btnCancel });
            btnOk.Click += BtnOk_Click;
        }

        /// <summary>
        /// 确定时的检查: 返回非空即为要提示的错误, 窗口不关
        /// </summary>
        public Func<string> CheckError { get; set; }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (MaskType == MaskType.RegEx && !Regex.IsMatch(Input, "^(?:" + EditMask + ")$"))
            {
                FindForm().DialogResult = DialogResult.None;
                return;
            }
            string error = CheckError?.Invoke();
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(error, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                FindForm().DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// 输入格式: RegEx 时输入须整段符合 EditMask
        /// </summary>
        public MaskType MaskType { get; set; }

        public string EditMask { get; set; }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        public string Input
        {
            get { return txtInput.Text; }
            set { txtInput.Text = value; }
        }
    }
}
