/*
 * Links the main, detail and log view models for the pattern high-frequency screen. Init stores
 * the three models, copies the main model's trade unit to the detail and log models, and gives the
 * log model the main model's service. It then subscribes handlers so that events raised by the
 * main and detail models become direct calls on the other models. When the focused pattern unit
 * changes, the log model loads logs, the detail model rebinds and best-fits its columns, and the
 * log model then checks log loading, in that order. Init must run before any of these events fire,
 * because the handlers read the stored properties. No handler is ever removed here.
 */
using System;

using DevExpress.Mvvm;
using System.ComponentModel.Composition;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.TradeUnit.Views.PatternHighFreqViews;

namespace BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels
{
    /// <summary>
    /// NonShared gives each MEF import a new instance, so each one needs its own Init call and
    /// keeps its own event wiring.
    /// </summary>
    [Export(typeof(PatternHighFreqConstituteViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PatternHighFreqConstituteViewModel : BaseDocumentGangedViewModel
    {
        #region 属性

        /// <summary>
        /// 模式设置应用模型
        /// </summary>
        public PatternHighFreqMainViewModel PatternHighFreqMainViewModel { get; set; }

        /// <summary>
        /// 模式设置细节模型
        /// </summary>
        public PatternHighFreqAgencyDetailViewModel PatternHighFreqAgencyDetailViewModel { get; set; }

        /// <summary>
        /// 模式设置提示日志模型
        /// </summary>
        public PatternHighFreqAgencyLogViewModel PatternHighFreqAgencyLogViewModel { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// 初始化相关模型，以及事件绑定
        /// </summary>
        /// <param name="patternHighFreqMainViewModel"></param>
        /// <param name="patternHighFreqAgencyDetailViewModel"></param>
        /// <param name="patternHighFreqAgencyLogViewModel"></param>
        public void Init(PatternHighFreqMainViewModel patternHighFreqMainViewModel,
            PatternHighFreqAgencyDetailViewModel patternHighFreqAgencyDetailViewModel,
            PatternHighFreqAgencyLogViewModel patternHighFreqAgencyLogViewModel)
        {
            // The properties are set first because the assignments and handlers below read these
            // properties and not the parameters. A null argument therefore throws at the first
            // member access that follows.
            PatternHighFreqMainViewModel = patternHighFreqMainViewModel;
            PatternHighFreqAgencyDetailViewModel = patternHighFreqAgencyDetailViewModel;
            PatternHighFreqAgencyLogViewModel = patternHighFreqAgencyLogViewModel;

            //赋值单位
            PatternHighFreqAgencyDetailViewModel.TradeUint = PatternHighFreqMainViewModel.TradeUint;
            // The unit is copied once, at Init time. If the main model's TradeUint property is
            // assigned again later, the detail and log models do not see the new value.
            PatternHighFreqAgencyLogViewModel.TradeUint = PatternHighFreqMainViewModel.TradeUint;

            //加载日志信息所需的服务
            PatternHighFreqAgencyLogViewModel.PatternHighFreqService = PatternHighFreqMainViewModel.PatternHighFreqService;

            //更换当前模式由主板传过来的事件
            PatternHighFreqMainViewModel.FocusedPatternUnitChanged += new EventHandler<PatternHighFreqAgencyDetailEventArgs>(PatternHighFreqMainViewModel_FocusedPatternUnitChanged);
            //聚焦默认信息行
            PatternHighFreqMainViewModel.SetInfosFocusedRowHandleEvent += new EventHandler<EventArgs>(PatternHighFreqMainViewModel_SetInfosFocusedRowHandleEvent);
            //得到可见行数量
            PatternHighFreqMainViewModel.GetVisibleRowCountEvent += new EventHandler<EventArgs>(PatternHighFreqMainViewModel_GetVisibleRowCountEvent);
            //重置模式设置统计条目信息
            PatternHighFreqMainViewModel.ResetPageDataInfoEvent += new EventHandler<EventArgs>(PatternHighFreqMainViewModel_ResetPageDataInfoEvent);
            //清除模式设置日志过滤器
            PatternHighFreqAgencyDetailViewModel.ClearColumnsFilterEvent += new EventHandler<EventArgs>(PatternHighFreqAgencyDetailViewModel_ClearColumnsFilterEvent);
            //设置Log日志框内容
            PatternHighFreqAgencyDetailViewModel.SetAutoFilterValueEvent += new EventHandler<Views.PatternHighFreqViews.PatternHighFreqAgencyLogSetAutoFilterValueEventArgs>(PatternHighFreqAgencyDetailViewModel_SetAutoFilterValueEvent);
        }

        /// <summary>
        /// 统计当前条目信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PatternHighFreqMainViewModel_ResetPageDataInfoEvent(object sender, EventArgs e)
        {
            // Triggered by the main model's ResetPageDataInfoEvent. The sender and event arguments
            // are ignored.
            PatternHighFreqAgencyLogViewModel.ResetPageDataInfo();
        }

        /// <summary>
        /// 聚集默认键值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PatternHighFreqMainViewModel_SetInfosFocusedRowHandleEvent(object sender, EventArgs e)
        {
            // Lets the main model ask the detail model to focus its default info row, without the
            // main model holding a reference to it.
            PatternHighFreqAgencyDetailViewModel.SetInfosFocusedRowHandle();
        }

        /// <summary>
        /// 得到过滤设置Log值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PatternHighFreqAgencyDetailViewModel_SetAutoFilterValueEvent(object sender, PatternHighFreqAgencyLogSetAutoFilterValueEventArgs e)
        {
            // The event payload, highFreqInfoSource, is passed straight through to the log model
            // as its auto filter value.
            PatternHighFreqAgencyLogViewModel.SetAutoFilterValue(e.highFreqInfoSource);
        }

        /// <summary>
        /// 清除模式设置日志过滤器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PatternHighFreqAgencyDetailViewModel_ClearColumnsFilterEvent(object sender, EventArgs e)
        {
            // A clear-filter request raised by the detail model is acted on by the log model.
            PatternHighFreqAgencyLogViewModel.ClearColumnsFilterLog();
        }

        /// <summary>
        /// 得到可见行数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PatternHighFreqMainViewModel_GetVisibleRowCountEvent(object sender, EventArgs e)
        {
            // Goes through the detail model's command with a null parameter instead of calling a
            // method, and CanExecute is not checked first.
            PatternHighFreqAgencyDetailViewModel.GetVisibleRowCountCommand.Execute(null);
        }

        /// <summary>
        /// 更换当前模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PatternHighFreqMainViewModel_FocusedPatternUnitChanged(object sender, PatternHighFreqAgencyDetailEventArgs e)
        {
            //加载日志信息
            PatternHighFreqAgencyLogViewModel.LoadLogInfos(e.CurrentUnit);

            //绑定模式信息
            PatternHighFreqAgencyDetailViewModel.BindDataHighFreqInfos(e.CurrentUnit, e.BCheckChanged);

            //调整列宽
            PatternHighFreqAgencyDetailViewModel.BestFitColumnsHighFreqInfosCount();

            //检查日志加载
            PatternHighFreqAgencyLogViewModel.CheckLoadLogInfos(e.CurrentUnit);
        }
        #endregion
    }
}
