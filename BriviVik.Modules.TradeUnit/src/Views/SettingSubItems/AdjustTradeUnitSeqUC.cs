using BriviVik.Modules.Common.View.Common;
using System;
using System.Windows.Forms;

namespace BriviVik.Modules.TradeUnit.Views.SettingSubItems
{
    /// <summary>
    /// 策略单元上移下移: 单元列表与置顶/上移/下移/置底按钮, 确定时应用新次序.
    /// </summary>
    public class AdjustTradeUnitSeqUC : TradeUnitDialogUC
    {
        private readonly ListBox m_List = new ListBox { Dock = DockStyle.Fill, DisplayMember = "UnitName" };
        private AdjustTradeUnitSeqViewModel m_ViewModel;

        public AdjustTradeUnitSeqUC()
        {
            Controls.Remove(m_Grid);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 90, FlowDirection = FlowDirection.TopDown };
            AddButton(buttons, "置顶", i => 0);
            AddButton(buttons, "上移", i => i - 1);
            AddButton(buttons, "下移", i => i + 1);
            AddButton(buttons, "置底", i => int.MaxValue);
            Controls.Add(m_List);
            Controls.Add(buttons);
            m_List.BringToFront();
        }

        public AdjustTradeUnitSeqViewModel ViewModel
        {
            get { return m_ViewModel; }
            set { m_ViewModel = value; Reload(0); }
        }

        private void AddButton(FlowLayoutPanel panel, string text, Func<int, int> target)
        {
            var button = new Button { Text = text };
            button.Click += (s, e) =>
            {
                int index = m_List.SelectedIndex;
                if (index >= 0) Reload(ViewModel.Move(index, target(index)));
            };
            panel.Controls.Add(button);
        }

        private void Reload(int selected)
        {
            m_List.Items.Clear();
            m_List.Items.AddRange(ViewModel.Units.ToArray());
            if (selected < m_List.Items.Count) m_List.SelectedIndex = selected;
        }

        protected override bool CanClose()
        {
            ViewModel.Apply();
            return true;
        }
    }
}
