using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Smart.Interface
{
    public interface IAccountListView : IDataList, IUserControl, IScrollDataRow
    {
        /// <summary>
        /// 显示银期弹窗
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        void ShowBankFWindow(TradeAccountInfo tradeAccountInfo);
        /// <summary>
        /// 显示保将率
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        void ShowMarginRate(TradeAccountInfo tradeAccountInfo);
        /// <summary>
        /// 显示持仓列表
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        void ShowPositionList(TradeAccountInfo tradeAccountInfo);
        /// <summary>
        /// 显示委托列表
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        void ShowOrderList(TradeAccountInfo tradeAccountInfo);
        /// <summary>
        /// 显示成交列表
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        void ShowTradeList(TradeAccountInfo tradeAccountInfo);
        /// <summary>
        /// 显示模拟交易
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        void ShowModelTradingList(TradeAccountInfo tradeAccountInfo);
        /// <summary>
        /// 显示分析
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        void ShowAccountAnalysis(TradeAccountInfo tradeAccountInfo);
        /// <summary>
        /// 显示综合查询
        /// </summary>
        /// <param name="tradeAccountInfo"></param>
        void ShowComprehensiveQueryMG(TradeAccountInfo tradeAccountInfo);

        /// <summary>
        /// Closes the account list's context menu if it is open.
        /// </summary>
        void HideContextMenu();
        /// <summary>
        /// 更新Account卡汇总数据
        /// </summary>
        void UpdateTotalSummary();
        /// <summary>
        /// 改变金额显示是否相应千分位显示(大于等于1E4)
        /// </summary>
        /// <param name="isDisplayThousand"></param>
        void ChangeDisplayThousand(bool isDisplayThousand);
        /// <summary>
        /// get special first TradeAccountInfo about containing selected row
        /// </summary>
        List<TradeAccountInfo> GetSelectedTradeAccountInfoList();
    }
}
