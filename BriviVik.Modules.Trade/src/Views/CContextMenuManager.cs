using System.Windows.Forms;
using ZenleTec.Modules.Trade.Services;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// 右键菜单管理
    /// </summary>
    public class CContextMenuManager
    {
        public static CContextMenuManager Instance { get; } = new CContextMenuManager();

        /// <summary>
        /// 算法交易母单列表的右键菜单：清空（停止刷新）、恢复刷新
        /// </summary>
        public ContextMenuStrip CMAlgorithmTradeOriginalOrder { get; }

        private CContextMenuManager()
        {
            CMAlgorithmTradeOriginalOrder = new ContextMenuStrip();
            CMAlgorithmTradeOriginalOrder.Items.Add("清空", null, (s, e) => CAlgorithmTradeHelper.Instance.StopRefresh());
            CMAlgorithmTradeOriginalOrder.Items.Add("恢复刷新", null, (s, e) => CAlgorithmTradeHelper.Instance.RestartRefresh());
        }
    }
}
