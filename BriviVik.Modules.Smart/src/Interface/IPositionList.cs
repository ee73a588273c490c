using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Smart.Interface
{
    /// <summary>
    /// IPositionList
    /// </summary>
    public interface IPositionList : IDataList, IUserControl, IScrollDataRow
    {
        #region method

        /// <summary>
        /// Update PositionList card's total summary informations,
        /// such as total float P/L of all positins and the Margin of all futures positions and so on.
        /// </summary>
        void UpdateTotalSummary();
        /// <summary>
        /// Display CoverPosition view for a given postion
        /// </summary>
        /// <param name="pse"></param>
        void ShowCoverPosition(PositionSizeEntity pse);
        /// <summary>
        /// Open a new place-order-wizard window.
        /// </summary>
        void ShowPlaceOrder();
        /// <summary>
        /// Open a Batch Order window and display batch order views
        /// </summary>
        /// <param name="codeIdList"></param>
        void ShowBatchOrder(List<NativeCodeID> codeIdList);
        /// <summary>
        /// Show the KLineChart silent in minizationd. 
        /// </summary>
        void ShowKLineChart(bool isKLine);
        /// <summary>
        /// Opens the position calculator for the given contract.
        /// </summary>
        void ShowPositionCalculator(NativeCodeID codeId);
        /// <summary>
        /// Get selected the rows that are marked selected.
        /// </summary>
        /// <returns></returns>
        List<PositionSizeEntity> GetSelectedRows(bool isFocusRow = false);
        #endregion method
    }
}
