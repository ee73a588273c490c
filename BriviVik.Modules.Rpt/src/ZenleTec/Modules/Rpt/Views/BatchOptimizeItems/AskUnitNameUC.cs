using System;
using System.Windows.Forms;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 单元重命名对话框：选命名方式，单个单元时可输入新名。
    /// </summary>
    public class AskUnitNameUC : UserControl
    {
        private readonly ComboBox cmbFlag = new ComboBox { Left = 80, Top = 12, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox txtName = new TextBox { Left = 80, Top = 44, Width = 200 };

        public AskUnitRenameViewModel ViewModel { get; set; }

        public AskUnitNameUC()
        {
            Size = new System.Drawing.Size(300, 120);
            Controls.Add(new Label { Text = "命名方式", Left = 12, Top = 15, AutoSize = true });
            Controls.Add(new Label { Text = "单元名", Left = 12, Top = 47, AutoSize = true });
            Controls.Add(cmbFlag);
            Controls.Add(txtName);
            cmbFlag.DataSource = Enum.GetValues(typeof(EUnitRenameFlag));
            RptDialogButtons.Add(this, () =>
            {
                ViewModel.UnitRenameFlag = (EUnitRenameFlag)cmbFlag.SelectedItem;
                ViewModel.Name = txtName.Text;
                return true;
            });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            cmbFlag.SelectedItem = ViewModel.UnitRenameFlag;
            txtName.Text = ViewModel.Name;
            txtName.Enabled = ViewModel.SingleVisible;
        }
    }
}
