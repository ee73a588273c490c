using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BriviVik.Common;
using torsafen;

namespace CalvaVia.View.Common
{
    /// <summary>
    /// 组合计算: 列出加入组合的合约; 同一合约不重复加入
    /// </summary>
    public class CompositionCalc : UserControl
    {
        private readonly BindingList<NativeCodeID> codeList = new BindingList<NativeCodeID>();
        private readonly ListBox listCodes = new ListBox { Dock = DockStyle.Fill };

        public CompositionCalc()
        {
            Width = 600;
            Height = 400;
            listCodes.Format += (s, e) => e.Value = ((NativeCodeID)e.ListItem).GetCodeIDSymbolName();
            listCodes.DataSource = codeList;
            Controls.Add(listCodes);
        }

        public void AddData(List<NativeCodeID> codeIdList)
        {
            foreach (var codeId in codeIdList)
            {
                if (!codeList.Contains(codeId))
                    codeList.Add(codeId);
            }
        }

        public void ClearData()
        {
            codeList.Clear();
        }
    }
}
