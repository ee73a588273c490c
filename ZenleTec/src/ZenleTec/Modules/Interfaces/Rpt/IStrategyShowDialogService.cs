/*
 * Defines a service for strategy show-dialog requests.
 */
using System;
using System.Collections.Generic;
using torsafen;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Interfaces.Rpt
{
    public interface IStrategyShowDialogService
    {
        List<StrategyShowDialogItem> GetNewItems();

        /// <summary>
        /// Returns void; the result goes back through setDataAction with an int and a
        /// NativeShowDialogResult.
        /// </summary>
        void OnNativeShowDialog(NativeGroupKey grk, NativeShowDialogProperty property, int unitid, Action<int, NativeShowDialogResult> setDataAction);
    }
}
