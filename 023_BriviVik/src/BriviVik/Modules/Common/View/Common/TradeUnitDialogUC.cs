using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 交易单元模块设置对话框的最简界面: 属性表编辑视图模型, 底部确定/取消.
    /// 确定时依次经 CheckFunc, CheckOkFunc 与视图模型的 OKCommand/OkCommand(参数可取消), 都通过才以 OK 关闭.
    /// </summary>
    public class TradeUnitDialogUC : UserControl
    {
        protected readonly PropertyGrid m_Grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };

        public Func<bool> CheckFunc { get; set; }

        public Func<bool> CheckOkFunc { get; set; }

        public TradeUnitDialogUC()
        {
            Size = new Size(460, 360);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var btnCancel = new Button { Text = "取消" };
            var btnOk = new Button { Text = "确定" };
            btnOk.Click += (s, e) => { if (CanClose()) Close(DialogResult.OK); };
            btnCancel.Click += (s, e) => Close(DialogResult.Cancel);
            panel.Controls.Add(btnCancel);
            panel.Controls.Add(btnOk);
            Controls.Add(m_Grid);
            Controls.Add(panel);
        }

        protected virtual bool CanClose()
        {
            if (CheckFunc != null && !CheckFunc()) return false;
            if (CheckOkFunc != null && !CheckOkFunc()) return false;
            object vm = m_Grid.SelectedObject;
            var command = vm == null ? null : TypeDescriptor.GetProperties(vm).Find("OKCommand", true)?.GetValue(vm) as ICommand;
            if (command == null) return true;
            var args = new CancelEventArgs();
            command.Execute(args);
            return !args.Cancel;
        }

        protected void Close(DialogResult result)
        {
            Form form = FindForm();
            if (form == null) return;
            form.DialogResult = result;
            form.Close();
        }
    }
}
