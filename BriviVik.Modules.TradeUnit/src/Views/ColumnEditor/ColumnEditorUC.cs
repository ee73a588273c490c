using System;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;

namespace BriviVik.Modules.TradeUnit.Views.ColumnEditor
{
    /// <summary>
    /// 列编辑: 左为未选列, 右为已选列(按显示次序); 添加/移除/上移/下移/恢复默认, 确定时保存并关闭.
    /// </summary>
    public class ColumnEditorUC : UserControl
    {
        private readonly ColumnEditorViewModel m_ViewModel;
        private readonly ListBox lbUnchosen = new ListBox { Dock = DockStyle.Left, Width = 200, DisplayMember = nameof(ColumnInfoViewModel.Title) };
        private readonly ListBox lbChosen = new ListBox { Dock = DockStyle.Fill, DisplayMember = nameof(ColumnInfoViewModel.Title) };

        public ColumnEditorUC(ColumnEditorViewModel viewModel)
        {
            m_ViewModel = viewModel;
            Size = new Size(520, 420);
            lbUnchosen.DataSource = viewModel.UnchosenItems;
            lbChosen.DataSource = viewModel.ChosenItems;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 90, FlowDirection = FlowDirection.TopDown };
            AddButton(buttons, "添加 >", () => Selected(lbUnchosen, c => m_ViewModel.ChooseItem(c, null)));
            AddButton(buttons, "< 移除", () => Selected(lbChosen, c => { if (!c.Lock) m_ViewModel.UnchooseItem(c); }));
            AddButton(buttons, "上移", () => Selected(lbChosen, c => { if (m_ViewModel.CanChosenItemUp(c)) m_ViewModel.UpChosenItem(c); }));
            AddButton(buttons, "下移", () => Selected(lbChosen, c => { if (m_ViewModel.CanChosenItemDown(c)) m_ViewModel.DownChosenItem(c); }));
            AddButton(buttons, "恢复默认", () => m_ViewModel.Reset());
            AddButton(buttons, "确定", () => { m_ViewModel.Save(); FindForm()?.Close(); });
            AddButton(buttons, "取消", () => FindForm()?.Close());

            Controls.Add(lbChosen);
            Controls.Add(buttons);
            Controls.Add(lbUnchosen);
        }

        private static void AddButton(FlowLayoutPanel panel, string text, Action action)
        {
            var button = new Button { Text = text };
            button.Click += (s, e) => action();
            panel.Controls.Add(button);
        }

        private static void Selected(ListBox listBox, Action<ColumnInfoViewModel> action)
        {
            if (listBox.SelectedItem is ColumnInfoViewModel item)
            {
                action(item);
            }
        }
    }
}
