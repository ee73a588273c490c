using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Input;
using BriviVik.Modules.Common.View.Common;
using DevExpress.Mvvm;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// 设置对话框的朴素视图（这些视图的设计器文件不在）：PlainViewModelPanel 编辑视图模型，
    /// 其他命令各成一个按钮，确定/取消执行 OK/Cancel 命令后以相应结果关闭对话框（嵌在设置页里的视图没有自己的确定/取消）。
    /// 视图模型经 DocumentOwner.Close 关闭时也关闭对话框。
    /// </summary>
    public class PlainViewModelView : UserControl, IDocumentOwner
    {
        private readonly PlainViewModelPanel grid = new PlainViewModelPanel { Dock = DockStyle.Fill };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
        private DialogResult pendingResult = DialogResult.Cancel;
        private object viewModel;

        public PlainViewModelView() : this(true)
        {
        }

        /// <param name="ownButtons">false: 嵌在设置页里，用宿主对话框的确定/取消</param>
        protected PlainViewModelView(bool ownButtons)
        {
            Size = new Size(520, 440);
            Controls.Add(grid);
            // 视图模型的 LoadedCommand 在视图加载时执行(OnLoad)，不成按钮
            grid.HiddenCommands.Add("LoadedCommand");
            if (!ownButtons)
            {
                return;
            }
            Controls.Add(buttons);
            AddButton("取消", () => CloseWith(DialogResult.Cancel, OnCancel));
            AddButton("确定", () => CloseWith(DialogResult.OK, OnOk));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Execute(viewModel?.GetType().GetProperty("LoadedCommand"));
            // 命令改的是成员对象里的值(如头寸计算的 Calculation)，再读一遍
            grid.Refresh();
        }

        /// <summary>
        /// 显示并编辑视图模型，为它的其他命令加按钮
        /// </summary>
        protected void Bind(object model)
        {
            viewModel = model;
            grid.SelectedObject = model;
            if (model is IDocumentContent content)
            {
                content.DocumentOwner = this;
            }
        }

        protected virtual void OnOk()
        {
            Execute(viewModel?.GetType().GetProperties().FirstOrDefault(p => IsOkName(p.Name)));
        }

        protected virtual void OnCancel()
        {
            Execute(viewModel?.GetType().GetProperty("CancelCommand"));
        }

        public void Close(IDocumentContent documentContent, bool force = true)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = pendingResult;
                form.Close();
            }
        }

        private static bool IsOkName(string name)
        {
            return string.Equals(name, "OKCommand", StringComparison.OrdinalIgnoreCase);
        }

        private void Execute(PropertyInfo commandProperty)
        {
            ICommand command = commandProperty?.GetValue(viewModel) as ICommand;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private void CloseWith(DialogResult result, Action action)
        {
            pendingResult = result;
            grid.CommitEdits();
            action();
            Close(viewModel as IDocumentContent);
        }

        private void AddButton(string text, Action click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => click();
            buttons.Controls.Add(button);
        }
    }
}
