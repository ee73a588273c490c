/*
 * Keeps the orders already placed for the focused unit and keeps their grid's top row in step with
 * the actual-orders grid. Scroll positions come in through SetTopRowIndexCommand.
 * GetInventOrdersTopRowIndexEvent is always raised; SetInventOrdersTopRowIndexEvent is raised only
 * when the index differs from the one last recorded by GetActualOrdersTopRowwIndex.
 * UpdataOrderData follows the same in-place merge as the order view model: it keeps the matching
 * leading rows, cuts off the rest and appends the new tail.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Common.ViewModels;
using System.ComponentModel.Composition;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using System.ComponentModel;
using DevExpress.Mvvm;
using BriviVik.Modules.TradeUnit.Views.PatternUnitViews;

namespace BriviVik.Modules.TradeUnit.ViewModels.PatternUnitModels
{
    /// <summary>
    /// NonShared: each import gets its own list and its own scroll state.
    /// </summary>
    [Export(typeof(PatternUnitTacticsSignViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PatternUnitTacticsSignViewModel : BaseDocumentGangedViewModel
    {
        #region 属性
        /// <summary>
        /// 显示用已报单委托数据
        /// </summary>
        public BindingList<CPatternOrder> InventOrders { get; private set; }

        /// <summary>
        /// The actual-orders grid's last top row index, as recorded by GetActualOrdersTopRowwIndex.
        /// </summary>
        private int OrdersTopRowIndex = 0;

        /// <summary>
        /// 获取已报单委托改变Index事件
        /// </summary>

        public event EventHandler<PatternUnitInventOrderTopRowIndexEventArgs> GetInventOrdersTopRowIndexEvent;

        /// <summary>
        /// 设置已报单委托索引改变事件
        /// </summary>

        public event EventHandler<PatternUnitInventOrderTopRowIndexEventArgs> SetInventOrdersTopRowIndexEvent;

        /// <summary>
        /// 设置顶部行索引命令
        /// </summary>
        public DelegateCommand<object> SetTopRowIndexCommand { get; set; }

        /// <summary>
        /// 定焦
        /// </summary>
        public Action SetFocusedRowHandleAction { get; set; }

        /// <summary>
        /// 设置实时委托索引改变事件
        /// </summary>
        public Action<int> SetActualOrdersTopRowwIndexAction { get; set; }
        #endregion

        [ImportingConstructor]
        public PatternUnitTacticsSignViewModel(IPatternTradeService service)
        {
            // The grid binds to this list, which is never replaced.
            InventOrders = new BindingList<CPatternOrder>();
            SetTopRowIndexCommand = new DelegateCommand<object>(SetTopRowIndex_Executed);
        }

        #region 自动索引
        /// <summary>
        /// 设置实时委托的Index
        /// </summary>
        /// <param name="ActualOrdersTopRowwIndex"></param>
        public void SetActualOrdersTopRowwIndex(int ActualOrdersTopRowwIndex)
        {
            // Scrolls this grid's view only if the view has set the delegate.
            if (this.SetActualOrdersTopRowwIndexAction != null)
                this.SetActualOrdersTopRowwIndexAction(ActualOrdersTopRowwIndex);
        }

        /// <summary>
        /// 获取实时委托的Index
        /// </summary>
        /// <param name="ActualOrdersTopRowwIndex"></param>
        public void GetActualOrdersTopRowwIndex(int ActualOrdersTopRowwIndex)
        {
            // Only stores the index; nothing is raised.
            OrdersTopRowIndex = ActualOrdersTopRowwIndex;
        }


        /// <summary>
        /// 调用获已报单委托顶部行Index方法
        /// </summary>
        /// <param name="TopRowIndex"></param>
        public void SetTopRowIndex_Executed(object TopRowIndex)
        {
            // Unboxing requires a boxed int, and a wrong type throws here, before the try.
            if (GetInventOrdersTopRowIndexEvent != null)
                GetInventOrdersTopRowIndexEvent(this, new PatternUnitInventOrderTopRowIndexEventArgs { InventOrderTopRowIndex = (int)TopRowIndex });

            // An index equal to the other grid's current one is not sent back, which keeps the two
            // grids from echoing the same position.
            if (OrdersTopRowIndex != (int)TopRowIndex)
            {
                // Exceptions from subscribers of the set event are swallowed.
                try
                {
                    if (SetInventOrdersTopRowIndexEvent != null)
                        SetInventOrdersTopRowIndexEvent(this, new PatternUnitInventOrderTopRowIndexEventArgs { InventOrderTopRowIndex = (int)TopRowIndex });
                }
                catch
                {

                }
            }
        }
        #endregion

        /// <summary>
        /// 已报单委托定焦
        /// </summary>
        public void InventOrdersFocusedRowHandle()
        {
            // Focus is requested only when the list has rows.
            if (InventOrders.Count > 0)
            {
                SetFocusedRowHandleAction?.Invoke();
            }
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="lsDatas"></param>
        /// <param name="Orders"></param>
        /// <param name="IsFilter"></param>
        public void UpdataOrderData(List<CPatternOrder> lsDatas, BindingList<CPatternOrder> Orders, bool IsFilter)
        {
            int iUpdateStartIndex = 0;
            // lsDatas must not be null; only indexes present in both lists are compared.
            int iUpdateLength = Math.Min(lsDatas.Count, Orders.Count);
            #region         找到起点
            if (iUpdateLength > 0)
            {
                for (; iUpdateStartIndex < iUpdateLength; iUpdateStartIndex++)
                {
                    CPatternOrder myData = lsDatas[iUpdateStartIndex];
                    CPatternOrder myOrder = Orders[iUpdateStartIndex];
                    // A null incoming entry still matches an existing order whose Time is not
                    // positive; any other difference ends the shared leading part.
                    if (myData != myOrder && (myData != null || myOrder.Time > 0))
                        break;
                }
            }
            #endregion
            #region 删除多余的
            // Rows are removed from the end, cutting the list down to the shared leading part.
            while (Orders.Count > iUpdateStartIndex)
                Orders.RemoveAt(Orders.Count - 1);
            #endregion
            #region 添加新数据               
            // Example: Orders [p,q] and lsDatas [p,r,s] give a start of 1; q is removed and r and
            // s are appended. If lsDatas is no longer than that leading part, nothing is added.
            int iNewLen = lsDatas.Count - iUpdateStartIndex;
            if (iNewLen <= 0)
                return;
            foreach (CPatternOrder pn in lsDatas.GetRange(iUpdateStartIndex, iNewLen))
            {
                // When filtering, null entries are left out, which shifts later rows against
                // lsDatas.
                if (IsFilter)
                {
                    if (pn != null)
                        Orders.Add(pn);
                }
                else
                {
                    Orders.Add(pn);
                }
            }
            #endregion
        }

        /// <summary>
        /// 清除已报单委托
        /// </summary>
        public void ClearInventOrderData()
        {
            // Clearing happens only when there are rows, so an empty list raises no reset
            // notification.
            if (InventOrders.Count > 0)
            {
                InventOrders.Clear();
            }
        }
    }
}
