using System;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 量化看盘修改名称：确定时把新名写入管理服务的 LastName（重名或空名不关闭）。
    /// </summary>
    public class QuantReadTapeRenameUC : UserControl
    {
        private readonly TextBox txtName = new TextBox { Left = 80, Top = 12, Width = 200 };

        public QuantReadTapeRenameUC()
        {
            Size = new System.Drawing.Size(300, 90);
            Controls.Add(new Label { Text = "名称", Left = 12, Top = 15, AutoSize = true });
            Controls.Add(txtName);
            RptDialogButtons.Add(this, () =>
            {
                var managerService = ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>();
                string name = txtName.Text.Trim();
                if (string.IsNullOrEmpty(name) || managerService.IsNameSame(name))
                {
                    return false;
                }
                managerService.LastName = name;
                return true;
            });
        }

        public void Init(string name)
        {
            txtName.Text = name;
        }
    }
}
