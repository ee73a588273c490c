using BriviVik.Modules.Entities;
using BriviVik.Common.Interface;
using BriviVik.Modules.Model;
using DalnoTia.Modules.Trader.Interface;

namespace BriviVik.Modules.Smart.Interface
{
    /// <summary>
    /// Batch order screen; volume rule and trade account can be set from outside.
    /// </summary>
    public interface IBatchOrderView: IBasePlaceOrderCommonView,IUserControl
    {
        /// <summary>
        /// 改变手数
        /// </summary>
        void ChangedPorSpinEditMask();
        /// <summary>
        /// 批量下单手数按主合约还是次月合约计算
        /// </summary>
        void UpdateTargetCpSummary();
        /// <summary>
        /// 更改目标品种方式
        /// </summary>
        void UpdateTargetCodeTypeSummary();
        /// <summary>
        /// 将输入焦点转移
        /// </summary>
        void FocuseToView();
        /// <summary>
        /// 设置批量下单类型
        /// </summary>
        /// <param name="batchOrderType"></param>
        void SetSelectedBatchOrderType(BatchOrderType batchOrderType);
       
     
        /// <summary>
        /// Chooses the rule used to work out order volumes.
        /// </summary>
        void SetPlaceOrderRuleType(ETraderVolumeRule placeOrderRuleType);
        /// <summary>
        /// 设置批量下单界面资金账号
        /// </summary>
        /// <param name="tradeAccount"></param>
        void SelectTradeAccount( TradeAccountEntity tradeAccount);


    }
}
