/*
 * Shows the live account's positions grouped by instrument type. Init creates the view model and
 * binds its CodeTypePositionList to the grid through a RealTimeSource, and GetRowData maps grid
 * rows back to entities through that same view model. The layout overrides read, restore and save
 * one column layout per CodeType, Real and current DisplayType key. Every override dereferences
 * ViewModel, so Init has to run before any of them.
 */
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.ViewModel.DataList;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Modules.Entities;
using DevExpress.Data;
using BriviVik.Common;
using DevExpress.XtraBars;
using System.Windows.Forms;
using BriviVik.Modules.Services.Futures;

namespace DalnoTia.Modules.Account.View.DataList
{
    /// <summary>
    /// Position list grouped by instrument type for the live account.
    /// </summary>
    public class CodeTypePositionList : BaseCodeTypePositionList
    {
        protected override void Init()
        {
            // The view model must exist first, because the binding below reads its
            // CodeTypePositionList.
            this.ViewModel = new RealCodeTypePositionListViewModel(this);

            this.realTimeSource.DisplayableProperties = null;
            this.realTimeSource.UseWeakEventHandler = true;
            // Binds through RealTimeSource with weak handlers, like the other live lists.
            this.realTimeSource.DataSource = this.ViewModel.CodeTypePositionList;
            // The grid binds to the source rather than the list, so grid row handles differ from
            // list positions and GetRowData has to translate them.
            this.gridControlTypePositionList.DataSource = this.realTimeSource;
        }

        protected override TBLayoutConfig ReadCurrentLayoutConfig()
        {
            // The loaded layout is cached so that a later save writes back this same object.
            this.CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.CodeType, TBTradeRegion.Real, this.ViewModel.DisplayType);
            return this.CurrentLayoutConfig;
        }

        protected override void ResetCurrentLayoutConfig()
        {
            // This only replaces the cached config with the system layout for the same key. The
            // user layout changes only when SaveCurrentLayoutConfig runs.
            this.CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.CodeType, TBTradeRegion.Real, this.ViewModel.DisplayType);
        }

        protected override void SaveCurrentLayoutConfig()
        {
            // This writes whatever CurrentLayoutConfig holds, so a read or reset must have set it
            // first.
            TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.CodeType, TBTradeRegion.Real, this.ViewModel.DisplayType, this.CurrentLayoutConfig);
        }

        /// <summary>
        /// Converts a view row handle to a source index unless one is already given.
        /// </summary>
        protected override CodeTypePositionEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            int index = rowHandle;
            if (!isSourceIndex)
            {
                // With the grid sorted, row handle 0 may map to source index 5. The view model is
                // indexed by source position.
                index = this.gridViewTypePositionList.GetDataSourceRowIndex(rowHandle);
            }
            return this.ViewModel.GetCodeTypePositionEntity(index);
        }
        /// <summary>
        /// Adds a Refresh item to the real-time context menu.
        /// </summary>
        protected override void InsertRealContextMenus(DevExpress.XtraBars.PopupMenu popupMenu)
        {
            DevExpress.XtraBars.BarButtonItem bbiRefresh = new DevExpress.XtraBars.BarButtonItem();
            bbiRefresh.Name = "bbiRefresh";
            bbiRefresh.Caption = "刷新";
            // The global position-size setting is pushed to the data center before the view model
            // refreshes, so the reloaded rows use it.
            bbiRefresh.ItemClick += (o, e) => 
            {
                //刷新持仓计量
                DataManager.Instance.DataCenter.PsData.SetPositionSizeCodeType(BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.PositionSizeCodeType);
                //从持仓计量开始层层刷新
                this.ViewModel.RefreshData();
            };
            
            // The item is appended after any items already in the menu.
            popupMenu.ItemLinks.Add(bbiRefresh);
        }

        private DevExpress.Data.RealTimeSource realTimeSource = new DevExpress.Data.RealTimeSource();
    }
}
