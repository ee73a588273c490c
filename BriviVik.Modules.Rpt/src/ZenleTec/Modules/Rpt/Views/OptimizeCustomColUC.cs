using System;
using System.Windows.Forms;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 自定义字段：勾选启用并编辑三个统计窗口，确定时写回设置。
    /// </summary>
    public class OptimizeCustomColUC : UserControl
    {
        private readonly CheckBox chkEnable = new CheckBox { Text = "启用最近时段统计", Dock = DockStyle.Top };
        private readonly DataGridView gridSettings = new DataGridView { Dock = DockStyle.Fill };

        public OptimizeCustomColViewModel ViewModel { get; private set; }

        public OptimizeCustomColUC()
        {
            ViewModel = new OptimizeCustomColViewModel();
            Size = new System.Drawing.Size(360, 200);
            Controls.Add(gridSettings);
            Controls.Add(chkEnable);
            RptDialogButtons.Add(this, () =>
            {
                gridSettings.EndEdit();
                ViewModel.EnableLatestSettings = chkEnable.Checked;
                ViewModel.Apply();
                return true;
            });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            chkEnable.Checked = ViewModel.EnableLatestSettings;
            gridSettings.DataSource = ViewModel.LatestSettings;
        }
    }
}
