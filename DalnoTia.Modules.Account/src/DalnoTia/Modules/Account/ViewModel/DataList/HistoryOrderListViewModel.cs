/*
 * Shows historical orders handed in through SetData: it wraps each one in a display entity with
 * symbol name and status text, records it in the order dictionary and binds the list to the view.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using torsafen;
using torsafen.FutureBiz;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 历史委托列表ViewModel
    /// </summary>
    public class HistoryOrderListViewModel : OrderListViewModel
    {
        /// <summary>
		/// 委托数据列表
		/// </summary>
		protected List<Order> m_lsDatas = new List<Order>();

        /// <summary>
        /// 实例化历史委托列表ViewModel
        /// </summary>
        /// <param name="view"></param>
        public HistoryOrderListViewModel(IOrderList view) : base(view, true)
        {
            TradeRegion = ZenleTec.Modules.Entities.TradeUnit.TBTradeRegion.History;
        }    

        

        /// <summary>
        /// 加载委托数据
        /// </summary>
        protected override void LoadOrderData()
        {
            // Each order gets a new OrderEntity whose symbol name is looked up from its code id.
            List<OrderEntity> lsDatas = this.m_lsDatas.Select(c => new OrderEntity(c)
            {
                CodeSymbolName = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeIDSymbolName(c.codeId) 
            }).ToList();
            foreach (OrderEntity entity in lsDatas)
            {
                entity.StatusText = CommonHelper.GetOrderStatusText(entity.Status);
                // Keyed by the underlying order, an existing entry is replaced by the new entity.
                // Keys from earlier loads that are absent now stay in the dictionary.
                this.orderEntityDic.AddOrUpdate(entity.GetOrder(), entity, (old, kevValue) => { return entity; });
            }
            BindDataSource(lsDatas);
        }

        /// <summary>
        /// 设置历史数据
        /// </summary>
        /// <param name="lsDatas"></param>
        public override void SetData(List<Order> lsDatas)
        {
            // Replaces the stored orders and rebuilds the display at once.
            this.m_lsDatas = lsDatas;
            LoadOrderData();
        }

    }
}
