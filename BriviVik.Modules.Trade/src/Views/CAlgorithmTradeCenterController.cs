/*
 * Connects a view's account and goods trees and its two data grids to the shared
 * CAlgorithmTradeHelper singleton. Checking tree nodes updates the helper's check dictionaries,
 * and each change asks the helper to rebuild its shown lists. The grid load-data handlers hand the
 * view one page at a time, taken from those lists. Refresh reloads the trees, sorts the original
 * orders and writes them back to the helper, then shows the current order's split orders, sorted.
 * Paging reads the helper's lists, so it follows whatever order Refresh last stored there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanroVik;
using System.Windows.Forms;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Modules.Entities.Trade;
using torsafen;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// 极智交易助手界面的控制器
    /// </summary>
    public class CAlgorithmTradeCenterController
    {
        /// <summary>
        /// Assigned once in the constructor; every handler and Refresh talk back to the view
        /// through it.
        /// </summary>
        private IAlgorithmTradeCenterView _View = null;

        /// <summary>
        /// Working list for Refresh and SortOriginalShownDatas; each sort replaces it with a new
        /// list, which Refresh then stores back into the helper.
        /// </summary>
        public List<CAlgorithmTradeOriginalOrder> tmpOriginalShownDatas = new List<CAlgorithmTradeOriginalOrder>();

        /// <summary>
        /// Subscribes all four view events on construction; a second controller built for the same
        /// view would register a second set of handlers.
        /// </summary>
        public CAlgorithmTradeCenterController(IAlgorithmTradeCenterView view)
        {
            _View = view;

            _View.TreeViewAccountAfterCheck += OnTreeViewAccountAfterCheck;
            _View.TreeViewGoodsAfterCheck += OnTreeViewGoodsAfterCheck;
            _View.DataGridViewOriginalLoadData += OnDataGridViewOriginalLoadData;
            _View.DataGridViewSplitedLoadData += OnDataGridViewSplitedLoadData;
        }

        #region View
        /// <summary>
        /// A root node cascades its state down to its children; a child node records its own state
        /// and then recomputes its parent's check box.
        /// </summary>
        private void OnTreeViewAccountAfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Parent == null)
            {
                if (e.Node.Nodes != null)
                {
                    foreach (TreeNode n in e.Node.Nodes)
                    {
                        // Only children whose state differs are changed and recorded, so children
                        // already matching the root cause no extra dictionary update.
                        if (n.Checked != e.Node.Checked)
                        {
                            n.Checked = e.Node.Checked;
                            // The as cast yields null for a tag that is not an InvestorAccountID,
                            // and the callee returns early on null.
                            ChangeCheckedAccountListByAccountID(n.Tag as ZenleTec.Services.Model.TradeAccount.InvestorAccountID, n.Checked);
                        }
                    }
                }
            }
            else
            {
                // Child branch: the dictionary update comes before the parent recomputation, so
                // the helper's data is rebuilt for this account first.
                ChangeCheckedAccountListByAccountID(e.Node.Tag as ZenleTec.Services.Model.TradeAccount.InvestorAccountID, e.Node.Checked);

                // The parent ends up checked only when every sibling is checked; with three
                // children of which two are checked it becomes unchecked.
                bool bCheckTrue = true;
                foreach (TreeNode n in e.Node.Parent.Nodes)
                {
                    if (!n.Checked)
                    {
                        bCheckTrue = false;
                        break;
                    }
                }

                e.Node.Parent.Checked = bCheckTrue;
            }

        }

        /// <summary>
        /// Same root/child logic as the account tree, but the tags are GoodsKey values and the
        /// goods dictionary is updated.
        /// </summary>
        private void OnTreeViewGoodsAfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Parent == null)
            {
                if (e.Node.Nodes != null)
                {
                    foreach (TreeNode n in e.Node.Nodes)
                    {
                        if (n.Checked != e.Node.Checked)
                        {
                            n.Checked = e.Node.Checked;
                            // The as cast yields null for a tag that is not a GoodsKey, and the
                            // callee returns early on null.
                            ChangeCheckedGoodsListByGoodsCode(n.Tag as ZenleTec.Services.Model.GoodsProperty.GoodsKey, n.Checked);
                        }
                    }
                }
            }
            else
            {
                ChangeCheckedGoodsListByGoodsCode(e.Node.Tag as ZenleTec.Services.Model.GoodsProperty.GoodsKey, e.Node.Checked);

                // The parent ends up checked only when every child under it is checked.
                bool bCheckTrue = true;
                foreach (TreeNode n in e.Node.Parent.Nodes)
                {
                    if (!n.Checked)
                    {
                        bCheckTrue = false;
                        break;
                    }
                }

                e.Node.Parent.Checked = bCheckTrue;
            }

        }

        /// <summary>
        /// Builds one page: it copies at most PageSize rows, starting at DataIndex, from the
        /// helper's shown original orders. For example, DataIndex 20, PageSize 10 and 25 rows give
        /// rows 20 to 24, five in all. A DataIndex at or past the end gives an empty page.
        /// </summary>
        void OnDataGridViewOriginalLoadData(object sender, CDataGridViewLoadDataEventArgs e)
        {
            List<CAlgorithmTradeOriginalOrder> originaldatas = new List<CAlgorithmTradeOriginalOrder>();
            List<CAlgorithmTradeOriginalOrder> showdatas = CAlgorithmTradeHelper.Instance.OriginalShownDatas;
            // index walks the source list and index2 counts rows taken; the loop stops at
            // whichever limit comes first.
            for (int index = e.DataIndex, index2 = 0; index < showdatas.Count && index2 < e.PageSize; index++, index2++)
            {
                originaldatas.Add(showdatas[index]);
            }
            // A sender that is not a DataGridView reaches RefreshData as null.
            _View.RefreshData(sender as DataGridView, originaldatas);
        }

        /// <summary>
        /// Same paging rule as the original grid, applied to the helper's shown split orders.
        /// </summary>
        void OnDataGridViewSplitedLoadData(object sender, CDataGridViewLoadDataEventArgs e)
        {
            List<CAlgorithmTradeSplitedOrder> splitedDatas = new List<CAlgorithmTradeSplitedOrder>();
            List<CAlgorithmTradeSplitedOrder> splitedshowDatas = CAlgorithmTradeHelper.Instance.SplitedShownDatas;
            for (int index = e.DataIndex, index2 = 0; index < splitedshowDatas.Count && index2 < e.PageSize; index++, index2++)
            {
                splitedDatas.Add(splitedshowDatas[index]);
            }
            _View.RefreshData(sender as DataGridView, splitedDatas);
        }

        #endregion

        #region 数据逻辑处理
       

        /// <summary>
        /// 根据列排序来重新组织OriginalShownDatas
        /// </summary>
        private void SortOriginalShownDatas()
        {
            // bSortingDirection true means ascending. nSortingColumn 1 to 15 picks the order
            // property to sort by. OrderBy is a stable sort, so rows with equal keys keep their
            // previous relative order.
            if (CAlgorithmTradeHelper.Instance.bSortingDirection)   //升序排列
            {
                switch (CAlgorithmTradeHelper.Instance.nSortingColumn)
                {
                    case 1:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.Index).ToList();
                        break;
                    case 2:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.strAccountID).ToList();
                        break;
                    case 3:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.strGoodsCode).ToList();
                        break;
                    case 4:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.eBuyOrSell).ToList();
                        break;
                    case 5:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.eEntryOrExit).ToList();
                        break;
                    case 6:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.eRunState).ToList();
                        break;
                    case 7:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.eAccelerateExtend).ToList();
                        break;
                    case 8:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.TotalNum).ToList();
                        break;
                    case 9:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.FinishedNum).ToList();
                        break;
                    case 10:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.dFinishedRate).ToList();
                        break;
                    case 11:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.dAveragePrice).ToList();
                        break;
                    case 12:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.dOrderPrice).ToList();
                        break;
                    case 13:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.tStartTime).ToList();
                        break;
                    case 14:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.strRunningInfos).ToList();
                        break;
                    case 15:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderBy(x => x.strComments).ToList();
                        break;
                    // A column number outside 1 to 15 leaves the list order unchanged.
                    default:
                        break;
                }
            }
            else  //降序排列
            {
                // Descending branch; it uses the same column-to-property mapping as the ascending
                // branch.
                switch (CAlgorithmTradeHelper.Instance.nSortingColumn)
                {
                    case 1:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.Index).ToList();
                        break;
                    case 2:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.strAccountID).ToList();
                        break;
                    case 3:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.strGoodsCode).ToList();
                        break;
                    case 4:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.eBuyOrSell).ToList();
                        break;
                    case 5:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.eEntryOrExit).ToList();
                        break;
                    case 6:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.eRunState).ToList();
                        break;
                    case 7:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.eAccelerateExtend).ToList();
                        break;
                    case 8:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.TotalNum).ToList();
                        break;
                    case 9:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.FinishedNum).ToList();
                        break;
                    case 10:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.dFinishedRate).ToList();
                        break;
                    case 11:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.dAveragePrice).ToList();
                        break;
                    case 12:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.dOrderPrice).ToList();
                        break;
                    case 13:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.tStartTime).ToList();
                        break;
                    case 14:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.strRunningInfos).ToList();
                        break;
                    case 15:
                        tmpOriginalShownDatas = tmpOriginalShownDatas.OrderByDescending(x => x.strComments).ToList();
                        break;
                    default:
                        break;
                }
            }
        }
        

        #endregion

        #region 业务逻辑
        /// <summary>
        /// The order of steps matters. The original list is sorted and stored back before the grid
        /// is refreshed, the current row is read after that refresh, and the split orders depend on
        /// the current order found through it.
        /// </summary>
        public void Refresh()
        {
            //Refresh Account
            _View.RefreshTreeViewAccount();

            //Refesh Goods
            _View.RefreshTreeViewGoods();


            //Refresh orignal grid 
            tmpOriginalShownDatas = CAlgorithmTradeHelper.Instance.OriginalShownDatas;

            //重新排序
            SortOriginalShownDatas();

            // Stores the sorted list back so the paging handler, which reads the helper's
            // OriginalShownDatas, serves rows in the sorted order.
            CAlgorithmTradeHelper.Instance.OriginalShownDatas = tmpOriginalShownDatas;

            // The grid is told the row count of the filtered, sorted list.
            _View.RefreshDataGridViewOriginal(tmpOriginalShownDatas.Count);

            //记录 CurrentIndex
            CAlgorithmTradeHelper.Instance.CurrentIndex = _View.GetCurrentRowTagIndex();

            //获取 CurrentOrder 的拆单信息，并显示
            CAlgorithmTradeOriginalOrder tmpOrder = CAlgorithmTradeHelper.Instance.CurrentOrder;
            // With no current order, the split grid is emptied instead of showing stale rows.
            if (tmpOrder != null)
            {
                CAlgorithmTradeHelper.Instance.SplitedShownDatas = tmpOrder.SpliteOrders;
            }
            else
            {
                CAlgorithmTradeHelper.Instance.SplitedShownDatas.Clear();
            }


            List<CAlgorithmTradeSplitedOrder> tmpSplitedOrders = CAlgorithmTradeHelper.Instance.SplitedShownDatas;
            // The split orders use their own sort settings (nSortedColumn, bSortedDirection),
            // separate from the original grid's. The sort is done in place on the list the helper
            // returns.
            tmpSplitedOrders.Sort(new CAlgorithmSplitedOrderComparer(CAlgorithmTradeHelper.Instance.nSortedColumn, CAlgorithmTradeHelper.Instance.bSortedDirection));


            // Called after the sort, so pages requested by the split grid come out in sorted
            // order.
            _View.RefreshDataGridViewSplited(tmpSplitedOrders.Count);
        }

        #endregion

        /// <summary>
        /// Ignores a null account. It updates the flag only for an account already in the
        /// dictionary, so an unknown account adds no entry, but the helper's shown data is rebuilt
        /// in either case.
        /// </summary>
        private void ChangeCheckedAccountListByAccountID(ZenleTec.Services.Model.TradeAccount.InvestorAccountID accountid, bool checkState)
        {
            if (accountid == null)
                return;

            var dt = CAlgorithmTradeHelper.Instance.DTAccountChecks;
            if (dt.ContainsKey(accountid))
            {
                dt[accountid] = checkState;
            }

            // Runs once per changed node, so checking a root with n differing children rebuilds
            // the shown data n times.
            CAlgorithmTradeHelper.Instance.RefreshShowDatas();
        }

        /// <summary>
        /// Goods counterpart of the account method: a null key is ignored, only existing keys are
        /// updated, and the shown data is rebuilt on every call.
        /// </summary>
        private void ChangeCheckedGoodsListByGoodsCode(ZenleTec.Services.Model.GoodsProperty.GoodsKey goodscode, bool checkState)
        {
            if (goodscode == null)
                return;

            var dt = CAlgorithmTradeHelper.Instance.DTGoodsChecks;
            if (dt.ContainsKey(goodscode))
            {
                dt[goodscode] = checkState;
            }

            CAlgorithmTradeHelper.Instance.RefreshShowDatas();
        }
    }
}
