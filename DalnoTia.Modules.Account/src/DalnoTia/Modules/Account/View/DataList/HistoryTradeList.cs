/*
 * Shows historical trades in a DevExpress grid fed by a PLinqInstantFeedbackSource, whose
 * GetEnumerable handler returns the view model's TradeEntityList. CreateGridColumn attaches the
 * view to its grid control and sorts by trade time, newest first. Init creates the view model,
 * wires the handler and binds the source; the layout and refresh methods read ViewModel and so
 * need Init to have run. It also declares small immutable holders: a code id paired with a name,
 * and a message that carries a history flag with a sequence of those pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.PLinq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.ViewModel.DataList;

namespace DalnoTia.Modules.Account.View.DataList
{
    /// <summary>
    /// Immutable pair of a torsafen.NativeCodeID and a display name; both properties are get-only
    /// and set once in the constructor.
    /// </summary>
    internal class CodeInfo
    {
        public CodeInfo(torsafen.NativeCodeID id, string name)
        {
            Id = id;
            Name = name;
        }

        public torsafen.NativeCodeID Id { get; }
        public string Name { get; }
    }

    /// <summary>
    /// Carries an IsHistory flag and a code sequence. The sequence reference is stored as passed,
    /// not copied, so later changes to it show through Codes.
    /// </summary>
    internal class CodeInfoMessage
    {
        public CodeInfoMessage(bool isHistory, IEnumerable<CodeInfo> codes)
        {
            IsHistory = isHistory;
            Codes = codes;
        }

        public bool IsHistory { get; }
        public IEnumerable<CodeInfo> Codes { get; }
    }

    internal static class CodeInfoMessageExtensions
    {
        public static IEnumerable<string> GetNames(this CodeInfoMessage msg)
        {
            // ToArray enumerates Codes right away and returns a fixed array of names. A lazily
            // built sequence is therefore evaluated here, once. A null message or null Codes
            // throws instead of returning an empty result.
            return msg.Codes.Select(x => x.Name).ToArray();
        }
    }

    /// <summary>
    /// 成交列表
    /// </summary>
    public class HistoryTradeList : BaseTradeList
    {
        /// <summary>
        /// Bound as gridControlTradeList's DataSource in Init; it pulls rows only through its
        /// GetEnumerable event.
        /// </summary>
        private readonly PLinqInstantFeedbackSource pLinqInstantFeedbackSource = new PLinqInstantFeedbackSource();

        protected override void CreateGridColumn()
        {
            base.CreateGridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTradeList)).BeginInit();

            // Registers inherited column fields on the view in this order, after the base setup
            // has run.
            this.gridViewTradeList.Columns.AddRange(new GridColumn[] {
            this.gridColTradeId,
            this.gridColTradeInvestor,
            this.gridColumnCodeSymbolName,
            this.gridColumnDirect,
            this.gridColumnPsType,
            this.gridColumnTradeVolume,
            this.gridColumnTradePrice,
            this.gridColumnTradeTime,
            this.gridColumnAimType,
            this.gridColumnTradeNo,
            this.gridColumnOrderSysID,
            this.gridColumnOrderSource,
            this.gridColumnFillAmount});
            // Ties the view to gridControlTradeList explicitly and names it, inside the same
            // BeginInit/EndInit block as the columns.
            this.gridViewTradeList.GridControl = this.gridControlTradeList;
            this.gridViewTradeList.Name = "gridViewTradeList";
            // Default sort: by trade time, descending, so the most recent fills are listed first.
            this.gridViewTradeList.SortInfo.AddRange(new GridColumnSortInfo[] {
            new GridColumnSortInfo(gridColumnTradeTime, DevExpress.Data.ColumnSortOrder.Descending)});
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTradeList)).EndInit();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Init()
        {
            ViewModel = new HistoryTradeListViewModel(this);

            pLinqInstantFeedbackSource.GetEnumerable += PLinqInstantFeedbackSource_GetEnumerable;

            gridControlTradeList.DataSource = pLinqInstantFeedbackSource;
        }

        protected override TBLayoutConfig ReadCurrentLayoutConfig()
        {
            // Assigns CurrentLayoutConfig as well as returning it; SaveCurrentLayoutConfig
            // persists this same field.
            CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.Trade, TBTradeRegion.History, ViewModel.DisplayType);
            return CurrentLayoutConfig;
        }

        protected override void ResetCurrentLayoutConfig()
        {
            CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.Trade, TBTradeRegion.History, ViewModel.DisplayType);
        }

        protected override void SaveCurrentLayoutConfig()
        {
            TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.Trade, TBTradeRegion.History, ViewModel.DisplayType, CurrentLayoutConfig);
        }

        /// <summary>
        /// 返回当前行的数据,异常返回NULL
        /// </summary>
        /// <param name="rowHandle"></param>
        /// <param name="isSourceIndex"></param>
        /// <returns>返回当前行数据</returns>
        protected override TradeEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            // The as-cast yields null for any row that isn't a TradeEntity after
            // DevWfHelper.SourceRow.
            return DevWfHelper.SourceRow(gridViewTradeList.GetRow(rowHandle)) as TradeEntity;
        }

        /// <summary>
        /// 刷新界面展示的数据
        /// </summary>
        protected override void RefreshUIDataSource()
        {
            // Passes the Count of TradeEntityList, the same collection the GetEnumerable handler
            // returns.
            DevWfHelper.HandleGridRefreshOnServerMode(gridViewTradeList, ViewModel.TradeEntityList.Count,
                 pLinqInstantFeedbackSource);
        }

        private void PLinqInstantFeedbackSource_GetEnumerable(object sender, GetEnumerableEventArgs e)
        {
            // Reads ViewModel.TradeEntityList at the moment the source asks, not a copy taken at
            // Init.
            e.Source = ViewModel.TradeEntityList;
        }
    }
}
