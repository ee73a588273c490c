using System;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Interfaces.StrategyCreator;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 策略生成器：从上次的设置开始，在属性表中编辑线条与交易规则，可保存为默认设置、保存为策略或导出。
    /// </summary>
    public class StrategyCreatorUC : BaseUserControl
    {
        private readonly PropertyGrid pgItem = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
        private readonly IStrategyCreatorService m_Service = ServiceLocator.Current.GetInstance<IStrategyCreatorService>();

        public StrategyCreatorUC()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            PatternCreatorUC.AddButton(buttons, "保存为默认", () => m_Service.UpdateLastItem(Item));
            PatternCreatorUC.AddButton(buttons, "生成", () =>
            {
                if (string.IsNullOrWhiteSpace(Item.OrderTradeRulerSet.StrategyName))
                {
                    MessageBox.Show("请输入策略名称", "提示");
                    return;
                }
                Item.OrderTradeRulerSet.ModifyTime = DateTime.Now;
                m_Service.AddOrUpdate(Item);
                MessageBox.Show("生成成功", "提示");
            });
            PatternCreatorUC.AddButton(buttons, "导出", () =>
            {
                using (var dialog = new SaveFileDialog { Filter = "*.*|*.*" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    var msg = m_Service.ExportItem(dialog.FileName, Item);
                    MessageBox.Show(string.IsNullOrEmpty(msg) ? "导出成功" : msg, "提示");
                }
            });
            Controls.Add(pgItem);
            Controls.Add(buttons);
            Item = m_Service.GetLastItem();
        }

        /// <summary>
        /// 正在编辑的策略
        /// </summary>
        public CStrategyCreatorItem Item
        {
            get { return (CStrategyCreatorItem)pgItem.SelectedObject; }
            set { pgItem.SelectedObject = value; }
        }
    }

    /// <summary>
    /// 生成器：策略生成器与形态生成器各占一页。
    /// </summary>
    public class StrategyPatternCreatorUC : BaseUserControl
    {
        public StrategyPatternCreatorUC()
        {
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            AddPage(tabs, "策略生成器", new StrategyCreatorUC());
            AddPage(tabs, "模式生成器", new PatternCreatorUC());
            Controls.Add(tabs);
        }

        private static void AddPage(TabControl tabs, string text, Control content)
        {
            TabPage page = new TabPage(text);
            content.Dock = DockStyle.Fill;
            page.Controls.Add(content);
            tabs.TabPages.Add(page);
        }
    }
}
