/*
 * Relays events among the three view models of a pattern trading unit view. Init stores the main,
 * order and tactics-sign view models, then subscribes handlers that each turn one view model's
 * event into a method call on another. A focus change in the main view model reloads and refocuses
 * the actual orders in the order view model or the simulated orders in the tactics-sign view
 * model. Clear events empty those lists, and top-row-index events pass scroll positions between
 * the order and tactics-sign view models.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using BriviVik.Modules.TradeUnit.Views.PatternUnitViews;
using System.ComponentModel.Composition;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.ViewModels.PatternUnitModels
{
    //模式交易单元视图各子视图的交互类
    [Export(typeof(PatternUnitConstituteViewModel))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class PatternUnitConstituteViewModel : BaseDocumentGangedViewModel
    {


        public PatternUnitMainViewModel MainUcViewModel { get; set; }
        public PatternUnitOrderViewModel OrderUCViewModel { get; set; }
        public PatternUnitTacticsSignViewModel TacticsSignViewModel { get; set; }


        //初始化事件注册
        public void Init(PatternUnitMainViewModel mainUcViewModel, PatternUnitOrderViewModel orderUCViewModel, PatternUnitTacticsSignViewModel tacticsSignViewModel)
        {
            // The properties are set before subscribing because every handler reads them and never
            // its sender. A null argument makes its first += throw. Calling Init again adds
            // duplicate subscriptions, so each relayed call would then run twice.
            MainUcViewModel = mainUcViewModel;
            OrderUCViewModel = orderUCViewModel;
            TacticsSignViewModel = tacticsSignViewModel;

            //左边策略选择视图聚焦实盘相关事件
            MainUcViewModel.FocusedPatternUnitChanged += MainUcViewModel_FocusedPatternUnitChanged;
            //左边策略选择视图聚焦模拟相关事件
            MainUcViewModel.FocusedPatternInventUnitChanged += MainUcViewModel_FocusedPatternInventUnitChanged;

            //左边选择视图缓存信息类清除信息时触发实盘信息的清除
            MainUcViewModel.ClearOrderDataEvent += OrderUcViewModel_ActualOrdersClearEvent;
            //左边选择视图缓存信息类清除信息时触发模拟信息的清除
            MainUcViewModel.ClearInventOrderDataEvent += TacticsSignViewModel_InventOrdersClearEvent;

            //实盘视图滚动聚焦在离开时获取保存实盘视图滚动条位置信息
            OrderUCViewModel.GetActualOrdersTopRowIndexEvent += OrderUCViewModel_GetActualOrdersTopRowIndexEvent;
            //模拟视图滚动聚焦在离开时获取保存模拟视图滚动条位置信息
            TacticsSignViewModel.GetInventOrdersTopRowIndexEvent += TacticsSignViewModel_GetInventOrdersTopRowIndexEvent;

            //回到策略视图时设置相对应的模拟滚动条信息
            TacticsSignViewModel.SetInventOrdersTopRowIndexEvent += TacticsSignViewModel_SetInventOrdersTopRowIndexEvent;
            //回到策略视图时设置相对应的实盘滚动条信息
            OrderUCViewModel.SetActualOrdersTopRowIndexEvent += OrderUCViewModel_SetActualOrdersTopRowIndexEvent;
        }



        /// <summary>
        /// 离开模拟视图保存实盘滚动条信息
        /// </summary>
        private void OrderUCViewModel_SetActualOrdersTopRowIndexEvent(object sender, PatternUnitOrderTopRowIndexEventArgs e)
        {
            // The relay crosses over: the order view model's event is answered on the tactics-sign
            // view model, and only OrderTopRowIndex is passed on.
            TacticsSignViewModel.SetActualOrdersTopRowwIndex(e.OrderTopRowIndex);
        }



        /// <summary>
        /// 离开模拟视图时触发保存模拟滚动条信息
        /// </summary>
        private void TacticsSignViewModel_SetInventOrdersTopRowIndexEvent(object sender, PatternUnitInventOrderTopRowIndexEventArgs e)
        {
            // This mirrors the handler above: the tactics-sign event's InventOrderTopRowIndex goes
            // to the order view model.
            OrderUCViewModel.SetInventOrdersTopRowwIndex(e.InventOrderTopRowIndex);
        }


        /// <summary>
        /// 离开实盘视图时触发获取模拟滚动条信息
        /// </summary>
        private void TacticsSignViewModel_GetInventOrdersTopRowIndexEvent(object sender, PatternUnitInventOrderTopRowIndexEventArgs e)
        {
            // Get events cross over the same way as Set events.
            OrderUCViewModel.GetInventOrdersTopRowwIndex(e.InventOrderTopRowIndex);

        }

        /// <summary>
        ///模拟视图离开时触发传递 滚动条信息
        /// </summary>
        private void OrderUCViewModel_GetActualOrdersTopRowIndexEvent(object sender, PatternUnitOrderTopRowIndexEventArgs e)
        {
            TacticsSignViewModel.GetActualOrdersTopRowwIndex(e.OrderTopRowIndex);

        }



        /// <summary>
        /// 上方总览窗体正在通过清除缓存类信息的方法去清除实盘缓存数据
        /// </summary>
        private void OrderUcViewModel_ActualOrdersClearEvent(object sender, EventArgs e)
        {
            // The main view model raises this event, not the order view model; the event arguments
            // are unused.
            OrderUCViewModel.ClearOrderData();
        }




        /// <summary>
        /// 上方总览窗体正在通过清除缓存类信息的方法去清除模拟缓存数据
        /// </summary>
        private void TacticsSignViewModel_InventOrdersClearEvent(object sender, EventArgs e)
        {
            // The main view model raises this event as well, and e is ignored.
            TacticsSignViewModel.ClearInventOrderData();
        }



        //监听pU 聚焦 更改实盘
        private void MainUcViewModel_FocusedPatternUnitChanged(object sender, PatternUnitOrderEventArgs e)
        {
            // Reloads e.isActuals into the order view model's own ActualOrders collection with
            // false as the third argument. The focus call runs only after the reload.
            OrderUCViewModel.UpdataOrderData(e.isActuals, OrderUCViewModel.ActualOrders, false);
            OrderUCViewModel.ActualOrdersFocusedRowHandle();
        }


        //监听pU 聚焦 更改模拟
        private void MainUcViewModel_FocusedPatternInventUnitChanged(object sender, PatternUnitInventOrderEventArgs e)
        {
            // Same pattern for simulated orders: e.lsInvents goes into InventOrders, then the row
            // is refocused.
            TacticsSignViewModel.UpdataOrderData(e.lsInvents, TacticsSignViewModel.InventOrders, false);
            TacticsSignViewModel.InventOrdersFocusedRowHandle();
        }
    }
}


namespace BriviVik.Modules.TradeUnit.ViewModels.PatternUnitModels
{
    //在选择左边视图选择策略、模拟 和下方视图单模拟之间交互事件参数类
    public class PatternUnitInventOrderEventArgs : EventArgs
    {
        /// <summary>
        /// Passed unchecked to TacticsSignViewModel.UpdataOrderData when a simulated unit gains
        /// focus.
        /// </summary>
        public List<CPatternOrder> lsInvents { get; set; }
    }
}
