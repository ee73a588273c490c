using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 公式管理各对话框的最简界面: 属性表编辑视图模型, 确定/取消按钮.
    /// 确定时先执行检查, 返回非空文字则提示并保持对话框.
    /// </summary>
    public class TacticDialogUC : UserControl
    {
        protected readonly PropertyGrid m_Grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };

        public TacticDialogUC()
        {
            Size = new Size(420, 300);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            var btnOk = new Button { Text = "确定" };
            btnOk.Click += (s, e) => OnOk();
            btnCancel.Click += (s, e) => Close(DialogResult.Cancel);
            panel.Controls.Add(btnCancel);
            panel.Controls.Add(btnOk);
            Controls.Add(m_Grid);
            Controls.Add(panel);
        }

        /// <summary>
        /// 确定前的检查, 返回错误文字; 空表示通过.
        /// </summary>
        protected virtual string Check()
        {
            return string.Empty;
        }

        private void OnOk()
        {
            string err = Check();
            if (!string.IsNullOrEmpty(err))
            {
                MessageBox.Show(this, err, "提示");
                return;
            }
            Close(DialogResult.OK);
        }

        protected void Close(DialogResult result)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
            }
        }
    }
}
