using System;
using System.Windows.Forms;
using BriviVik.Modules.Common.ViewModel.Common;
using torsafen;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 权重设置：表格编辑 WeightInfo，下拉选权重方式。
    /// </summary>
    public class WeightSettingUC : UserControl
    {
        private readonly DataGridView gridWeight = new DataGridView { Dock = DockStyle.Fill };
        private readonly ComboBox cmbWeightType = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };

        public WeightSettingViewModel ViewModel { get; private set; }

        public WeightSettingUC()
        {
            ViewModel = new WeightSettingViewModel();
            Size = new System.Drawing.Size(480, 360);
            Controls.Add(gridWeight);
            Controls.Add(cmbWeightType);
            cmbWeightType.DataSource = Enum.GetValues(typeof(NativeWeighType));
            RptDialogButtons.Add(this, () =>
            {
                gridWeight.EndEdit();
                ViewModel.WeightType = (NativeWeighType)cmbWeightType.SelectedItem;
                return true;
            });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            cmbWeightType.SelectedItem = ViewModel.WeightType;
            gridWeight.DataSource = ViewModel.WeightInfo;
        }
    }
}
