using System;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.StrategyCreator;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 形态生成器：列出已有形态，可上移、下移、删除、导出，并按当前公式设置生成形态。
    /// </summary>
    public class PatternCreatorUC : BaseUserControl
    {
        private readonly DataGridView gvPatterns = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        private readonly Label lbStatu = new Label { Dock = DockStyle.Bottom, Height = 20 };
        private readonly BindingSource bsPatterns = new BindingSource();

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
                var msg = ViewModel.CreatStrategy(false);
                MessageBox.Show(string.IsNullOrEmpty(msg) ? "生成成功" : msg, "提示");
            });
            AddButton(buttons, "导出", () =>
            {
                using (var dialog = new SaveFileDialog { Filter = "*.*|*.*" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        ViewModel.ExportItem(dialog.FileName, SelectedPatterns(), true);
                    }
                }
            });
            Controls.Add(gvPatterns);
            Controls.Add(buttons);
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
