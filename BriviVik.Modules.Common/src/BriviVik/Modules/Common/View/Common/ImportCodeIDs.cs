using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torsafen;
using ZenleTec.Services.GoodsProperty;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 代码导入：粘贴"代码.交易所"文本（换行、空格、逗号或分号分隔），确定时读出行情中存在的合约放入 CodeIDs。
    /// </summary>
    public class ImportCodeIDs : UserControl
    {
        private readonly TextBox txtCodes = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private readonly Button btnOk = new Button { Text = "确定(&O)", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
        private readonly Button btnCancel = new Button { Text = "取消(&C)", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

        public List<NativeCodeID> CodeIDs { get; private set; } = new List<NativeCodeID>();

        public ImportCodeIDs()
        {
            var panel = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            panel.Controls.AddRange(new Control[] { btnOk, btnCancel });
            Controls.AddRange(new Control[] { txtCodes, panel });
            btnOk.Click += BtnOk_Click;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            CodeIDs = txtCodes.Text.Split(new[] { '\r', '\n', ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(it => GoodsPropertyService.Instance.GetCodeidByCodeExchange(it.Trim()))
                .Where(it => it.id != 0).Distinct().ToList();
        }
    }
}
