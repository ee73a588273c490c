/*
 * Order-list view model for locally held orders. It reuses OrderListViewModel by passing the view
 * and a true flag to the base constructor, and it overrides the base's load and set-data steps
 * with its own versions.
 */
using DevExpress.Printing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraPrinting;
using System.Collections.Generic;
using System.Windows.Forms;
using LanroVik.Common;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Account.ViewModel.DataList;
using torsafen;
using torsafen.FutureBiz;
using CyvaNix.Common;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;


namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    public class LocalOrderListViewModel: OrderListViewModel
    {
        #region field

        /// <summary>
        /// Each instance starts with an empty list, reachable only from this class and its
        /// subclasses.
        /// </summary>
        protected List<Order> m_lsDatas = new List<Order>();

        #endregion field

        public LocalOrderListViewModel(IOrderList view)
            : base(view, true)
        {
        }

        #region 加载数据
        protected override void LoadOrderData()
        {

        }
        #endregion 加载数据

        #region 设置数据

        public override void SetData(List<Order> lsDatas)
        {

        }
        #endregion 设置数据
    }
}
