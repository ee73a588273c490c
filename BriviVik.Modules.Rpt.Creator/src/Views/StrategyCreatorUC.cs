using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.StrategyCreator;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 策略生成器：从上次的设置开始编辑策略(名称、资金、手续费等), 按所选方向添加/删除开平仓条件与交易规则,
    /// 可保存为默认设置、生成策略、导出或导入。
    /// </summary>
    public class StrategyCreatorUC : BaseUserControl
    {
        private readonly PlainViewModelPanel pgItem = new PlainViewModelPanel { Dock = DockStyle.Fill };
        private readonly DataGridView gvConditions = NewGrid("Mode|方向", "Context|条件", "Description|说明");
        private readonly DataGridView gvRules = NewGrid("OrderModelDesc|方向", "Context|交易规则", "Description|说明");
        private readonly ComboBox cbMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly IStrategyCreatorService m_Service = ServiceLocator.Current.GetInstance<IStrategyCreatorService>();
        private CStrategyCreatorItem m_Item;

        public StrategyCreatorUC()
        {
            Size = new System.Drawing.Size(780, 640);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            PatternCreatorUC.AddButton(buttons, "保存为默认", () => { pgItem.CommitEdits(); m_Service.UpdateLastItem(Item); });
            PatternCreatorUC.AddButton(buttons, "生成", () =>
            {
                pgItem.CommitEdits();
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
                pgItem.CommitEdits();
                using (var dialog = new SaveFileDialog { Filter = "*.*|*.*" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    var msg = m_Service.ExportItem(dialog.FileName, Item);
                    MessageBox.Show(string.IsNullOrEmpty(msg) ? "导出成功" : msg, "提示");
                }
            });
            PatternCreatorUC.AddButton(buttons, "导入", () =>
            {
                using (var dialog = new OpenFileDialog { Filter = "*.*|*.*" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    CStrategyCreatorItem item = null;
                    var msg = m_Service.ImportItem(dialog.FileName, new List<torsafen.CNativeStrategyKey>(), new torsafen.CNativeRuleImportSpi(), ref item);
                    if (string.IsNullOrEmpty(msg)) Item = item;
                    MessageBox.Show(string.IsNullOrEmpty(msg) ? "导入成功" : msg, "提示");
                }
            });

            FlowLayoutPanel ruleButtons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            cbMode.Items.AddRange(new object[] { NativeOrderChangeMode.PC_Buy, NativeOrderChangeMode.PC_SellShort, NativeOrderChangeMode.PC_Sell, NativeOrderChangeMode.PC_BuyToCover });
            cbMode.SelectedIndex = 0;
            ruleButtons.Controls.Add(cbMode);
            PatternCreatorUC.AddButton(ruleButtons, "添加条件", AddCondition);
            PatternCreatorUC.AddButton(ruleButtons, "删除条件", () =>
            {
                foreach (var row in gvConditions.SelectedRows.Cast<DataGridViewRow>().Select(c => c.DataBoundItem as ConditionRow).Where(c => c != null))
                {
                    Item.OrderTradeRulerSet.OrderSettingSet.GetRuleSetting(row.SetMode)?.ConditionItems.Remove(row.Setting);
                }
                RefreshRules();
            });
            PatternCreatorUC.AddButton(ruleButtons, "添加交易规则", AddTradeRule);
            PatternCreatorUC.AddButton(ruleButtons, "删除交易规则", () =>
            {
                foreach (var rule in gvRules.SelectedRows.Cast<DataGridViewRow>().Select(c => c.DataBoundItem as COrderTradeSetting).Where(c => c != null).ToList())
                {
                    Item.OrderTradeRulerSet.OrderSettingSet.TradeSettingItems.Remove(rule);
                }
                RefreshRules();
            });
            var rules = new Panel { Dock = DockStyle.Bottom, Height = 250 };
            gvRules.Dock = DockStyle.Fill;
            gvConditions.Dock = DockStyle.Top;
            rules.Controls.Add(gvRules);
            rules.Controls.Add(gvConditions);
            rules.Controls.Add(ruleButtons);

            Controls.Add(pgItem);
            Controls.Add(rules);
            Controls.Add(buttons);
            Item = m_Service.GetLastItem();
        }

        /// <summary>
        /// 正在编辑的策略
        /// </summary>
        public CStrategyCreatorItem Item
        {
            get { return m_Item; }
            set { m_Item = value; pgItem.SelectedObject = value?.OrderTradeRulerSet; RefreshRules(); }
        }

        private NativeOrderChangeMode Mode => (NativeOrderChangeMode)cbMode.SelectedItem;

        private void AddCondition()
        {
            var vm = new AddConditionViewModel();
            bool isOpen = Mode == NativeOrderChangeMode.PC_Buy || Mode == NativeOrderChangeMode.PC_SellShort;
            vm.Init(new List<CTacticSetting>(), Item.LineItems, isOpen, true);
            if (ShowRuleDialog("添加条件", vm) != DialogResult.OK) return;
            var set = Item.OrderTradeRulerSet.OrderSettingSet;
            var ruleSet = set.GetRuleSetting(Mode);
            if (ruleSet == null)
            {
                ruleSet = new COrderTradeSettingSet(Mode);
                set.SetItems.Add(ruleSet);
            }
            var condition = new COrderConditionSetting();
            condition.CopyFrom(vm.OrderConditionSetting);
            ruleSet.ConditionItems.Add(condition);
            RefreshRules();
        }

        private void AddTradeRule()
        {
            var vm = new AddTradeRuleViewModel();
            vm.LoadSetting(null, new List<CTacticSetting>(), Item.OrderTradeRulerSet.MarketType);
            vm.OrderTradeSetting.OrderMode = Mode;
            if (ShowRuleDialog("添加交易规则", vm) != DialogResult.OK) return;
            Item.OrderTradeRulerSet.OrderSettingSet.AddTradeSettingItem(new COrderTradeSetting(vm.OrderTradeSetting));
            RefreshRules();
        }

        private DialogResult ShowRuleDialog(string caption, object viewModel)
        {
            var uc = new RuleDialogUC(viewModel);
            return ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions(caption) { ShowDialog = true, FormSize = uc.Size, ShowMaximizeBox = false, ShowMinimizeBox = false, ShowInTaskbar = false });
        }

        private void RefreshRules()
        {
            var set = Item?.OrderTradeRulerSet.OrderSettingSet;
            gvConditions.DataSource = set == null ? null : set.SetItems.SelectMany(s => s.ConditionItems.Select(c => new ConditionRow(s.OrderMode, c))).ToList();
            gvRules.DataSource = set == null ? null : new List<COrderTradeSetting>(set.TradeSettingItems);
        }

        private static DataGridView NewGrid(params string[] columns)
        {
            var grid = new DataGridView { Height = 110, AutoGenerateColumns = false, AllowUserToAddRows = false, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            foreach (var col in columns)
            {
                var parts = col.Split('|');
                grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = parts[0], HeaderText = parts[1], Width = 180 });
            }
            return grid;
        }

        private class ConditionRow
        {
            public ConditionRow(NativeOrderChangeMode mode, COrderConditionSetting setting) { SetMode = mode; Setting = setting; }
            public NativeOrderChangeMode SetMode { get; }
            public COrderConditionSetting Setting { get; }
            public string Mode => SetMode.ToString();
            public string Context => Setting.Context;
            public string Description => Setting.Description;
        }

        /// <summary>添加条件/交易规则的对话框: 视图模型的各项, 确定/取消</summary>
        private class RuleDialogUC : TradeUnitDialogUC
        {
            public RuleDialogUC(object viewModel)
            {
                Size = new System.Drawing.Size(600, 560);
                m_Grid.SelectedObject = viewModel;
            }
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
