using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Entities;

namespace CalvaVia.View.SubItems
{
    /// <summary>
    /// 连接检查: 列出账号已绑定的机器; 取消即退出程序(由调用方处理)
    /// </summary>
    public class SetMachineCode : UserControl
    {
        private readonly ListBox listCodes = new ListBox { Left = 10, Top = 30, Width = 380, Height = 150 };

        public SetMachineCode()
        {
            Width = 400;
            Height = 230;
            Controls.Add(new Label { Text = "本账号已在以下机器登录:", Left = 10, Top = 8, Width = 380 });
            Controls.Add(listCodes);
            var ok = new Button { Text = "确定", Left = 220, Top = 190, Width = 80 };
            var cancel = new Button { Text = "退出", Left = 310, Top = 190, Width = 80 };
            ok.Click += (s, e) => FindForm().DialogResult = DialogResult.OK;
            cancel.Click += (s, e) => FindForm().DialogResult = DialogResult.Cancel;
            Controls.Add(ok);
            Controls.Add(cancel);
        }

        public void InitMachineCodeList(List<MachineCodeEntity> machineCodes)
        {
            listCodes.Items.Clear();
            listCodes.Items.AddRange(machineCodes.Select(x => (object)$"{x.machine_name} ({x.machine_id})").ToArray());
        }
    }
}
