using System;
using System.Windows.Forms;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 报表对话框的确定/取消按钮：确定时先问 onOk，返回 true 才以 OK 关闭所在窗体。
    /// </summary>
    internal static class RptDialogButtons
    {
        public static void Add(UserControl owner, Func<bool> onOk)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            var btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            var btnOk = new Button { Text = "确定" };
            btnOk.Click += (s, e) =>
            {
                Form form = owner.FindForm();
                if (form != null && (onOk == null || onOk()))
                {
                    form.DialogResult = DialogResult.OK;
                }
            };
            btnCancel.Click += (s, e) =>
            {
                Form form = owner.FindForm();
                if (form != null)
                {
                    form.DialogResult = DialogResult.Cancel;
                }
            };
            panel.Controls.Add(btnCancel);
            panel.Controls.Add(btnOk);
            owner.Controls.Add(panel);
        }
    }
}
