using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.StrategyCreator;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 形态生成器：列出已有形态，可上移、下移、删除、导出(选中形态时)、导入；下方编辑当前形态
    /// (名称、数据、公式), 新建或双击载入一个形态, 按当前设置生成形态。
    /// </summary>
    public class PatternCreatorUC : BaseUserControl
    {
        private readonly DataGridView gvPatterns = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        private readonly Label lbStatu = new Label { Dock = DockStyle.Bottom, Height = 20 };
        private readonly BindingSource bsPatterns = new BindingSource();
        private readonly PlainViewModelPanel pnlPattern = new PlainViewModelPanel { Dock = DockStyle.Fill };
        private readonly DataGridView gvTactics = new DataGridView { Dock = DockStyle.Top, Height = 90, AllowUserToAddRows = false, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect };

        public PatternCreatorUC()
        {
            ViewModel = new PatternCreatorViewModel();
            foreach (var col in new[] { "StrategyName|形态", "StrategyDesc|说明", "GroupName|分组", "DataTypeDesc|类型", "ModifyTimeDesc|修改时间" })
            {
                var parts = col.Split('|');
                gvPatterns.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = parts[0], HeaderText = parts[1], Width = 130 });
            }
            bsPatterns.DataSource = ViewModel.PatternItems;
            gvPatterns.DataSource = bsPatterns;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            AddButton(buttons, "上移", () => { ViewModel.PatternsMoveUp(SelectedPatterns()); bsPatterns.ResetBindings(false); });
            AddButton(buttons, "下移", () => { ViewModel.PatternsMoveDown(SelectedPatterns()); bsPatterns.ResetBindings(false); });
            AddButton(buttons, "删除", () => { ViewModel.RemovePatternItems(SelectedPatterns()); bsPatterns.ResetBindings(false); });
            AddButton(buttons, "生成", () =>
            {
                pnlPattern.CommitEdits();
                var msg = ViewModel.CreatStrategy(false);
                MessageBox.Show(string.IsNullOrEmpty(msg) ? "生成成功" : msg, "提示");
                if (string.IsNullOrEmpty(msg)) ReloadPatterns();
            });
            AddButton(buttons, "导出", () =>
            {
                using (var dialog = new SaveFileDialog { Filter = "模式文件(*.piocf)|*.piocf" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        ViewModel.ExportItem(dialog.FileName, SelectedPatterns(), true);
                    }
                }
            });
            Button btExport = (Button)buttons.Controls[buttons.Controls.Count - 1];
            btExport.Enabled = false;
            gvPatterns.SelectionChanged += (s, e) => btExport.Enabled = gvPatterns.SelectedRows.Count > 0;
            AddButton(buttons, "导入", ImportPattern);
            gvPatterns.CellDoubleClick += (s, e) =>
            {
                var item = SelectedPatterns().FirstOrDefault();
                if (item == null) return;
                var msg = ViewModel.LoadPatternItem(item);
                if (!string.IsNullOrEmpty(msg)) MessageBox.Show(msg, "提示");
                pnlPattern.Refresh();
            };

            FlowLayoutPanel editButtons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            AddButton(editButtons, "新建形态", () =>
            {
                ViewModel.LoadItemConfig(new CPatternCreatorItem(new List<CStrategyCreatorLineItem>(), new CPatternSet()));
                pnlPattern.Refresh();
            });
            AddButton(editButtons, "添加公式", () => ClientHelper.ShowInsertGoodsTactic(ESearchType.Tactic, (s, e) =>
            {
                if (e.InsertTacticItems == null || e.InsertTacticItems.Count < 1) return;
                var keys = new StrategyKeyCollection();
                foreach (var item in ViewModel.TacticSettingItems) keys.Add(item.TacticSetting.Master.NativeStrategyKey);
                foreach (var setting in ClientHelper.GetInsertDependedSettings(e.InsertTacticItems, keys))
                {
                    ViewModel.AddTacticItem(new CPatternTacticSetting(setting));
                }
                pnlPattern.Refresh();
            }, true, true, false));
            AddButton(editButtons, "删除公式", () =>
            {
                foreach (var item in gvTactics.SelectedRows.Cast<DataGridViewRow>().Select(c => c.DataBoundItem as CPatternTacticSetting).Where(c => c != null).ToList())
                {
                    ViewModel.RemoveTacticItem(item);
                }
                pnlPattern.Refresh();
            });
            BindingSource bsTactics = new BindingSource { DataSource = ViewModel.TacticSettingItems };
            ViewModel.TacticSettingItems.CollectionChanged += (s, e) => bsTactics.ResetBindings(false);
            gvTactics.DataSource = bsTactics;
            GroupBox gbPattern = new GroupBox { Text = "当前形态", Dock = DockStyle.Bottom, Height = 330 };
            gbPattern.Controls.Add(pnlPattern);
            gbPattern.Controls.Add(gvTactics);
            gbPattern.Controls.Add(editButtons);
            pnlPattern.SelectedObject = ViewModel.PatternSet;

            Controls.Add(gvPatterns);
            Controls.Add(buttons);
            Controls.Add(gbPattern);
            Controls.Add(lbStatu);
            ViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "StatuText") lbStatu.Text = ViewModel.StatuText;
            };
        }

        public PatternCreatorViewModel ViewModel { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ViewModel.CheckInitWithOpenBage();
            bsPatterns.ResetBindings(false);
        }

        private void ReloadPatterns()
        {
            ViewModel.CheckInitWithOpenBage();
            bsPatterns.ResetBindings(false);
        }

        /// <summary>
        /// 导入形态文件: 读出的形态存入形态列表
        /// </summary>
        private void ImportPattern()
        {
            using (var dialog = new OpenFileDialog { Filter = "模式文件(*.piocf;*.pccf)|*.piocf;*.pccf" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                var service = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
                CPatternItem patternItem = null;
                CPatternCreatorItem item = null;
                var msg = service.ImportItem(dialog.FileName, new List<torsafen.CNativeStrategyKey>(), new torsafen.CNativeRuleImportSpi(), ref patternItem, ref item);
                if (string.IsNullOrEmpty(msg))
                {
                    service.AddOrUpdate(item);
                    ReloadPatterns();
                }
                MessageBox.Show(string.IsNullOrEmpty(msg) ? "导入成功" : msg, "提示");
            }
        }

        private System.Collections.Generic.List<CPatternItem> SelectedPatterns()
        {
            return gvPatterns.SelectedRows.Cast<DataGridViewRow>().Select(c => c.DataBoundItem as CPatternItem).Where(c => c != null).ToList();
        }

        internal static void AddButton(Control parent, string text, Action action)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => action();
            parent.Controls.Add(button);
        }
    }
}
