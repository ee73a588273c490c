/*
 * Gives the account pages a trade data model that shows accounts only, from the constructor on.
 * InitFirstTypes fixes the capital and position-detail request flags and puts the capital flag
 * into the inherited SelectedRecordType, so InitFirstTypes has to run before the flags are read.
 * ClosingSettleFlag turns the inherited ClosingSettle check into a request flag.
 */
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.TradeUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Rpt.Views;
using torsafen;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    public class AccountPagesViewModel :TradeDataModel
    {
        public AccountPagesViewModel()
        {
            IsOnlyShowAccounts = true;
        }

        #region 公共属性

        /// <summary>
        /// 账户类型
        /// </summary>
        public NativeTradingDataReqFlag AccountRecordType { get; private set; }

        /// <summary>
        /// 依账户类型
        /// </summary>
        public NativeTradingDataReqFlag DetailRecordType { get; private set; }

        /// <summary>
        /// 勾选后的值
        /// </summary>
        public override NativeTradingDataReqFlag ClosingSettleFlag
        {
            // Checked gives TDR_Calc and unchecked gives TDR_None, so the closing-settle choice
            // goes out as one request flag value.
            get { return ClosingSettle ? NativeTradingDataReqFlag.TDR_Calc : NativeTradingDataReqFlag.TDR_None; }
        }

        #endregion

        #region 公共方法

       
        /// <summary>
        /// The account flag is set before it is copied into SelectedRecordType, so the displayed
        /// record type starts out as the capital type.
        /// </summary>
        public void InitFirstTypes()
        {
            //账户数据类型
            AccountRecordType = NativeTradingDataReqFlag.TDR_Capital;

            //表依账户
            DetailRecordType = NativeTradingDataReqFlag.TDR_PosDetail;

            //更新显示记录类型
            SelectedRecordType = AccountRecordType;
        }
        #endregion
    }
}
