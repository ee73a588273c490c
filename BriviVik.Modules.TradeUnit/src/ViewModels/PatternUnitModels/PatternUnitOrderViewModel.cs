/*
 * Keeps the actual orders shown for the focused unit and keeps this grid's top row in step with a
 * second order grid. The view sends its top row index through SetTopRowIndexCommand. The model
 * always raises GetActualOrdersTopRowIndexEvent, and it raises SetActualOrdersTopRowIndexEvent
 * only when the index differs from the last one recorded through GetInventOrdersTopRowwIndex.
 * UpdataOrderData updates a BindingList in place by keeping the matching leading rows and
 * rebuilding the rest.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Common.ViewModels;
using System.ComponentModel.Composition;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using DevExpress.Mvvm;
using System.ComponentModel;
using System.Linq;
using BriviVik.Modules.TradeUnit.Views.PatternUnitViews;

namespace BriviVik.Modules.TradeUnit.ViewModels.PatternUnitModels
{
    [Export(typeof(PatternUnitOrderViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PatternUnitOrderViewModel : BaseDocumentGangedViewModel
    {
        #region 属性
        /// <summary>
        /// 显示用的已成交委托
        /// </summary>
        public BindingList<CPatternOrder> ActualOrders { get; set; }

        /// <summary>
        /// The other grid's last top row index, as recorded by GetInventOrdersTopRowwIndex.
        /// </summary>
        private int InventTopRowIndex = 0;

        /// <summary>
        /// 定焦
        /// </summary>
        public Action SetFocusedRowHandleAction { get; set; }

        /// <summary>
        /// 设置已报单委托显示索引行的改变事件
        /// </summary>
        public Action<int> SetInventOrdersTopRowwIndexAction { get; set; }

        /// <summary>
        /// 设置顶部行索引命令
        /// </summary>
        public DelegateCommand<object> SetTopRowIndexCommand { get; set; }

        /// <summary>
        /// 获取换行RowIndex改变事件
        /// </summary>
        public event EventHandler<PatternUnitOrderTopRowIndexEventArgs> GetActualOrdersTopRowIndexEvent;

        /// <summary>
        /// 设置已报单委托显示索引
        /// </summary>
        public event EventHandler<PatternUnitOrderTopRowIndexEventArgs> SetActualOrdersTopRowIndexEvent;

        #endregion

        [ImportingConstructor]
        public PatternUnitOrderViewModel(IPatternTradeService service)
        {
            // The grid binds to this list, so it is changed in place and not replaced.
            ActualOrders = new BindingList<CPatternOrder>();

            SetTopRowIndexCommand = new DelegateCommand<object>(SetTopRowIndex_Executed);
        }


        #region 自动索引
        /// <summary>
        /// 设置已报单委托显示索引
        /// </summary>
        /// <param name="InventOrdersTopRowwIndex"></param>
        public void SetInventOrdersTopRowwIndex(int InventOrdersTopRowwIndex)
        {
            // Scrolls this grid's view only if the view has set the delegate.
            if (this.SetInventOrdersTopRowwIndexAction != null)
                this.SetInventOrdersTopRowwIndexAction(InventOrdersTopRowwIndex);
        }

        /// <summary>
        /// 获取报单委托的显示索引
        /// </summary>
        /// <param name="InventOrdersTopRowwIndex"></param>
        public void GetInventOrdersTopRowwIndex(int InventOrdersTopRowwIndex)
        {
            // Only records the index; it raises no event.
            InventTopRowIndex = InventOrdersTopRowwIndex;
        }

        /// <summary>
        /// 调用获取已成交委托顶部行Index行方法
        /// </summary>
        /// <param name="ActualTopRowIndex"></param>
        public void SetTopRowIndex_Executed(object ActualTopRowIndex)
        {
            // The parameter must be a boxed int, since unboxing another type throws, and that
            // happens outside the try below.
            if (GetActualOrdersTopRowIndexEvent != null)
                GetActualOrdersTopRowIndexEvent(this, new PatternUnitOrderTopRowIndexEventArgs { OrderTopRowIndex = (int)ActualTopRowIndex });

            // When both grids already share the same top row, nothing is sent back, so an index
            // that came from the other grid is not echoed to it.
            if ((int)ActualTopRowIndex != InventTopRowIndex)
            {
                // Any exception thrown by a subscriber here is swallowed.
                try
                {
                    if (SetActualOrdersTopRowIndexEvent != null)
                        SetActualOrdersTopRowIndexEvent(this, new PatternUnitOrderTopRowIndexEventArgs { OrderTopRowIndex = (int)ActualTopRowIndex });
                }
                catch
                {

                }
            }
        }
        #endregion

        #region 定焦

        /// <summary>
        /// 已成交委托定焦
        /// </summary>
        public void ActualOrdersFocusedRowHandle()
        {
            // Focusing is requested only when there is at least one row.
            if (ActualOrders.Count > 0)
            {
                SetFocusedRowHandleAction?.Invoke();
            }
        }
        #endregion

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="lsDatas"></param>
        /// <param name="Orders"></param>
        /// <param name="IsFilter"></param>
        public void UpdataOrderData(List<CPatternOrder> lsDatas, BindingList<CPatternOrder> Orders, bool IsFilter)
        {
            int iUpdateStartIndex = 0;
            // Only the overlapping part of the two lists is compared; lsDatas must not be null.
            int iUpdateLength = Math.Min(lsDatas.Count, Orders.Count);
            #region         找到起点
            if (iUpdateLength > 0)
            {
                for (; iUpdateStartIndex < iUpdateLength; iUpdateStartIndex++)
                {
                    CPatternOrder myData = lsDatas[iUpdateStartIndex];
                    CPatternOrder myOrder = Orders[iUpdateStartIndex];
                    // Stops at the first index where the entries differ by the != comparison, but
                    // a null incoming entry counts as matching an existing order whose Time is 0
                    // or less.
                    if (myData != myOrder && (myData != null || myOrder.Time > 0))
                        break;
                }
            }
            #endregion
            #region 删除多余的
            // Everything from the first difference onward is removed from the end, so the indexes
            // still to be removed stay valid.
            while (Orders.Count > iUpdateStartIndex)
                Orders.RemoveAt(Orders.Count - 1);
            #endregion
            #region 添加新数据               
            // Example: Orders [a,b,c] and lsDatas [a,b,d,e] give a start of 2; c is removed and d
            // and e are appended. With lsDatas [a] the list is only cut to [a].
            int iNewLen = lsDatas.Count - iUpdateStartIndex;
            if (iNewLen <= 0)
                return;
            foreach (CPatternOrder pn in lsDatas.GetRange(iUpdateStartIndex, iNewLen))
            {
                // With filtering, nulls are skipped, so after the first skipped null the positions
                // in Orders no longer match those in lsDatas for the next comparison.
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
        /// 清除下单数据
        /// </summary>
        public void ClearOrderData()
        {
            // Clearing happens only when there are rows, so an empty list raises no reset
            // notification.
            if (ActualOrders.Count > 0)
            {
                ActualOrders.Clear();
            }
        }
    }
}
