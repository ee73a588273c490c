using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LanroVik;
using ZenleTec.Modules.Entities.Trade;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// 极智交易助手界面（供控制器CAlgorithmTradeCenterController使用）
    /// </summary>
    public interface IAlgorithmTradeCenterView
    {
        event TreeViewEventHandler TreeViewAccountAfterCheck;
        event TreeViewEventHandler TreeViewGoodsAfterCheck;
        event EventHandler<CDataGridViewLoadDataEventArgs> DataGridViewOriginalLoadData;
        event EventHandler<CDataGridViewLoadDataEventArgs> DataGridViewSplitedLoadData;

        void RefreshData(DataGridView dataGridView, List<CAlgorithmTradeOriginalOrder> originalOrders);
        void RefreshData(DataGridView dataGridView, List<CAlgorithmTradeSplitedOrder> splitedOrders);
        void RefreshTreeViewAccount();
        void RefreshTreeViewGoods();
        void RefreshDataGridViewOriginal(int count);
        void RefreshDataGridViewSplited(int count);
        long GetCurrentRowTagIndex();
    }
}
