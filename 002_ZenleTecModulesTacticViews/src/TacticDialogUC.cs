using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 公式管理各对话框的最简界面: 023 的属性表对话框(属性表编辑视图模型, 确定/取消按钮).
    /// 确定时先执行检查, 返回非空文字则提示并保持对话框.
    /// </summary>
    public class TacticDialogUC : TradeUnitDialogUC
    {
        public TacticDialogUC()
        {
            Size = new Size(420, 300);
        }

        /// <summary>
        /// 确定前的检查, 返回错误文字; 空表示通过.
        /// </summary>
        protected virtual string Check()
        {
            return string.Empty;
        }

        protected override bool CanClose()
        {
            string err = Check();
            if (!string.IsNullOrEmpty(err))
            {
                MessageBox.Show(this, err, "提示");
                return false;
            }
            return true;
        }
    }
}
