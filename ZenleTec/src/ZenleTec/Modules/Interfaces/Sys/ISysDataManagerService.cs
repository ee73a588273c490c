/*
 * Defines a system data manager that downloads, imports and deletes bar data and syncs trading
 * goods by category. It reports state changes through settable Actions, and OnNativeSystemEvent
 * takes system events with a NativeError.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Sys
{
    public interface ISysDataManagerService
    {
        #region 数据服务

        KLineDataDownloadModel KLineDataDownloadModel { get; }

        string DownloadData(List<NativeMDQuery> natuveQuerys);

        void StopDownloadData();

        /// <summary>
        /// bHaveChange is passed by ref, so the call can set the caller's flag along with the
        /// returned string.
        /// </summary>
        string ImportDatas(List<string> files, ref bool bHaveChange);

        string DeleteDatasEx(List<GoodsKey> lsGoods);


        #endregion

        #region 交易品种

        Action RefreshButtonStateAction { get; set; }

        /// <summary>
        /// bAll is passed alongside the category list.
        /// </summary>
        void SyncGoods(List<NativeCategory> lsCategorys, bool bAll);

        bool GetEnableSyncGoods();

        Action RefreshEnableSyncGoodsAction { get; set; }


        #endregion


        /// <summary>
        /// Returns a bool for each system event type and error passed in.
        /// </summary>
        bool OnNativeSystemEvent(NativeSystemEventType systemEventType, torsafen.NativeError nativeError);

        Action<Action> UIUpdate { get; set; }
    }
}
