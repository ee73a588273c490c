using System;
using System.Windows.Forms;
using LanroVik;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 输入组名（及单元命名方式）的对话框的模型
    /// </summary>
    public class AskGroupNameExViewModel : TBViewModel
    {
        public string FixedTitle { get; private set; }
        public string GroupName { get; set; }
        public EUnitRenameFlag UnitRenameFlag { get; set; }

        public void Init(string title, string groupName)
        {
            FixedTitle = title;
            GroupName = groupName;
        }
    }

    /// <summary>
    /// 输入组名的对话框
    /// </summary>
    public class AskGroupNameExUC : UserControl
    {
        private readonly TextBox txtName = new TextBox { Left = 80, Top = 12, Width = 200 };
        private readonly ComboBox cmbFlag = new ComboBox { Left = 80, Top = 44, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };

        public AskGroupNameExViewModel ViewModel { get; private set; }

        public AskGroupNameExUC()
        {
            ViewModel = new AskGroupNameExViewModel();
            Size = new System.Drawing.Size(300, 120);
            Controls.Add(new Label { Text = "组名", Left = 12, Top = 15, AutoSize = true });
            Controls.Add(new Label { Text = "单元命名", Left = 12, Top = 47, AutoSize = true });
            Controls.Add(txtName);
            Controls.Add(cmbFlag);
            cmbFlag.DataSource = Enum.GetValues(typeof(EUnitRenameFlag));
            RptDialogButtons.Add(this, () =>
            {
                ViewModel.GroupName = txtName.Text;
                ViewModel.UnitRenameFlag = (EUnitRenameFlag)cmbFlag.SelectedItem;
                return true;
            });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            txtName.Text = ViewModel.GroupName;
            cmbFlag.SelectedItem = ViewModel.UnitRenameFlag;
        }
    }
}
