/*
 * Edits the start date, period in months and repeat count of a TradeUnitSplitInfo. Reset keeps a
 * reference to the given object and loads clamped values from it. Apply writes the edited values
 * back into that same object and then drops the reference. Apply therefore does nothing unless
 * Reset has been called since the last Apply.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 批量创建参数优化任务
    /// </summary>
    [Export(typeof(BatchCreateOptimizeTaskViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BatchCreateOptimizeTaskViewModel : DocumentModuleViewModel
    {
        [ImportingConstructor]
        public BatchCreateOptimizeTaskViewModel()
        {
        }

        /// <summary>
        /// Set by Reset and cleared by Apply; while non-null it is the object that Apply will write
        /// into.
        /// </summary>
        private TradeUnitSplitInfo m_srcInfo;

        /// <summary>
        /// 设置输入数据
        /// </summary>
        /// <param name="splitInfo"></param>
        public void Reset(TradeUnitSplitInfo splitInfo)
        {
            m_srcInfo = splitInfo;

            // EnableStartDate only controls visibility. Apply still writes StartDate back whether
            // or not the date was shown.
            StartDateVisible = splitInfo.EnableStartDate;
            StartDate = splitInfo.StartDate;
            // Period is raised to at least 1 and Repeat to at least 0. For example, a stored
            // Period of 0 shows as 1 and a Repeat of -2 shows as 0. Apply then writes these
            // clamped values back.
            Period = Math.Max(splitInfo.Period, 1);
            Repeat = Math.Max(splitInfo.Repeat, 0);
        }

        /// <summary>
        /// 应用修改的数据
        /// </summary>
        public void Apply()
        {
            if (m_srcInfo == null) return;

            m_srcInfo.StartDate = StartDate;
            m_srcInfo.Repeat = Repeat;
            m_srcInfo.Period = Period;
            // Dropping the reference makes a second Apply a no-op until Reset is called again.
            m_srcInfo = null;
        }

        /// <summary>
        /// 是否可视化地编辑起始时间
        /// </summary>
        public bool StartDateVisible { get; set; }

        /// <summary>
        /// 起始时间
        /// </summary>
        public DateTime StartDate
        {
            get { return GetProperty(() => StartDate); }
            set { SetProperty(() => StartDate, value); }
        }

        /// <summary>
        /// 周期间隔（月）
        /// </summary>
        public int Period
        {
            get { return GetProperty(() => Period); }
            set { SetProperty(() => Period, value); }
        }

        /// <summary>
        /// 连续次数(控制句柄数量)
        /// </summary>
        public int Repeat
        {
            get { return GetProperty(() => Repeat); }
            set { SetProperty(() => Repeat, value); }
        }
    }
}
