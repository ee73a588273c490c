/*
 * User-control contract for a grid of price rows that refreshes its rows, scrolls a given absolute
 * row index to the centre, reports the row bounds as an int array and refreshes the actual trade
 * price.
 */
using System.Runtime;
using BriviVik.Common.Interface;

namespace BriviVik.Modules.Smart.Interface
{
    public interface IHandicap : IUserControl
    {
        /// <summary>
        /// 刷新Grid,重新加载上下排数的Row信息
        /// </summary>
        void RefreshHandicap();

        /// <summary>
        /// 以价格那一排为中心放置，drowIndex上排数+下排数的行号
        /// </summary>
        /// <param name="rowIndex">价格那一排的绝对行号</param>
        void LocateCenter(int rowIndex, bool isFirstScroll = false);
        
        /// <summary>
        /// 获取最大和最小排位置
        /// </summary>
        int[] GetMaxMinRowIndex();

        void RefreshActualTradePrice();
    }
}
