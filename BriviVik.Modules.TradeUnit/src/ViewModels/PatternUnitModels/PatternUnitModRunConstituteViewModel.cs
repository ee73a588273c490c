/*
 * Connects the pattern unit main view model to the order view model. A focus change merges the
 * event's order list into OrderUCViewModel.ActualOrders with nulls filtered out, and a clear event
 * empties that list. Init must be called once before either event fires. The file also defines
 * PatternUnitOrderEventArgs, which carries that list.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Common.ViewModels;
using System.ComponentModel.Composition;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using DevExpress.Mvvm;

namespace BriviVik.Modules.TradeUnit.ViewModels.PatternUnitModels
{
    /// <summary>
    /// NonShared: each composition gets its own wiring instance.
    /// </summary>
    [Export(typeof(PatternUnitModRunConstituteViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PatternUnitModRunConstituteViewModel : BaseDocumentGangedViewModel
    {
        public PatternUnitMainViewModel MainUcViewModel { get; set; }

        public PatternUnitOrderViewModel OrderUCViewModel { get; set; }

        /// <summary>
        /// Each call adds both subscriptions again, so repeated calls would run each handler more
        /// than once per event.
        /// </summary>
        public void Init(PatternUnitMainViewModel mainUcViewModel, PatternUnitOrderViewModel orderUCViewModel)
        {
            MainUcViewModel = mainUcViewModel;
            OrderUCViewModel = orderUCViewModel;

            //委托订阅事件
            MainUcViewModel.FocusedPatternUnitChanged += new EventHandler<PatternUnitOrderEventArgs>(MainUcViewModel_FocusedPatternUnitChanged);
            // The main model's clear request empties only the order list shown, through
            // ClearOrderData.
            MainUcViewModel.ClearOrderDataEvent += new EventHandler<EventArgs>(OrderUcViewModel_ActualOrdersClearEvent);
        }

        /// <summary>
        /// 清除已成交的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OrderUcViewModel_ActualOrdersClearEvent(object sender, EventArgs e)
        {
            OrderUCViewModel.ClearOrderData();
        }
        /// <summary>
        /// 获取已成交委托数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainUcViewModel_FocusedPatternUnitChanged(object sender, PatternUnitOrderEventArgs e)
        {
            // Passing true skips null entries. The event's list must not be null, because
            // UpdataOrderData reads its Count.
            OrderUCViewModel.UpdataOrderData(e.isActuals, OrderUCViewModel.ActualOrders, true);
        }
    }

    /// <summary>
    /// Carries the order list that the focus handler merges into ActualOrders.
    /// </summary>
    public class PatternUnitOrderEventArgs : EventArgs
    {
        /// <summary>
        /// 已成交委托
        /// </summary>
        public List<CPatternOrder> isActuals { get; set; }

    }
}
