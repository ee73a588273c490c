/*
 * Backs a dialog that lists finished optimization reports from the batch optimize service and
 * narrows them to those matching a reference task by product, period and strategy. The constructor
 * copies the finished reports into a working list and switches all three filters on, but no
 * filtering happens until Init supplies the reference task. Each filter method replaces the
 * working list with the subset that matches its criterion, and UpdateScreeningFinishedDatas copies
 * the distinct result into the bound list. Turning a filter on narrows the current list further;
 * turning it off rebuilds the list from all finished reports and reapplies the other active
 * filters. The OK and open commands store the chosen report in m_CurrentTask and set bResultOK.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// ViewModel 数据类型
    /// </summary>
    [Export(typeof(OpenOptimizeReportViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class OpenOptimizeReportViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// 服务，批量优化报告
        /// </summary>
        private IBatchOptimizeService m_BatchService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
        
        /// <summary>
        /// 已完成的数据
        /// </summary>
        ObservableCollection<COptimizeRptArgs> m_FinishedDatas;
        /// <summary>
        /// 筛选出的已完成任务，首次筛选
        /// </summary>
        List<COptimizeRptArgs> m_FirstSelectTasks;


        /// <summary>
        /// 选择的数据
        /// </summary>
        public COptimizeRptArgs SelectedData { get; set; }

        public OpenOptimizeReportViewModel()
        {
            // Returned as Title for the document host; it is set once here and never changed.
            FixedTitle = "选择已完成的优化报告";
            m_FinishedDatas = m_BatchService.FinishedDatas;

            //初始化
            ScreeningFinishedDatas = new BindingList<COptimizeRptArgs>();
            // Starts the working list from the finished reports present at construction; later
            // changes to the service collection reach it only when a filter is turned off and the
            // list is rebuilt.
            m_FirstSelectTasks = new List<COptimizeRptArgs>( m_FinishedDatas);

            OkCommand = new DelegateCommand(OK_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
            OpenCommand = new DelegateCommand<object>(Open_Executed);
            // These assignments run the setters, but m_CurrentTask is still null at this point, so
            // no filtering happens; Init must run to apply the three filters.
            EnableStrategy = true;
            EnableContract = true;
            EnablePeriod = true;
            bResultOK = false;
        }

        /// <summary>
        /// 标题固定不变
        /// </summary>
        public string FixedTitle { get; private set; }
        /// <summary>
        /// OK按钮
        /// </summary>
        public DelegateCommand OkCommand { get; set; }
        /// <summary>
        /// Cancel按钮
        /// </summary>
        public DelegateCommand CancelCommand { get; set; }
        /// <summary>
        /// 打开优化报告查看
        /// </summary>
        public DelegateCommand<object> OpenCommand { get; set; }
        /// <summary>
        /// 筛选过后的已完成数据
        /// </summary>
        public BindingList<COptimizeRptArgs> ScreeningFinishedDatas { get; set; }
        /// <summary>
        /// 结果确认按钮是否点击
        /// </summary>
        public bool bResultOK { get; set; }
        /// <summary>
        /// 当前优化标准
        /// </summary>
        public COptimizeRptArgs m_CurrentTask { get; set; }

        /// <summary>
        /// 策略
        /// </summary>
        public bool EnableStrategy
        {
            get { return GetProperty(() => EnableStrategy); }
            set
            {
                // The flag is stored before filtering because the filter methods read the flags
                // themselves to decide whether to act.
                SetProperty(() => EnableStrategy, value);
                // When the flag turns on, the working list already reflects the other active
                // filters, so it is only narrowed further. When it turns off, the list is rebuilt
                // from all finished reports and the other two filters are reapplied, each skipping
                // itself if its own flag is off.
                if (m_CurrentTask != null)
                {
                    //此时的任务排序以当前优化任务为基准
                    if (EnableStrategy)
                    {
                        //筛选策略相同的任务
                        GetSameStrategySelectedTask();
                    }
                    else
                    {
                        //筛选完成的任务复原
                        m_FirstSelectTasks = new List<COptimizeRptArgs>(m_FinishedDatas);
                        //筛选周期相同的任务
                        GetSameTermSelectedTask();
                        //筛选品种相同的任务
                        GetSameContractSelectedTask();
                    }
                    // Pushes the filtered result into the bound list after either branch.
                    UpdateScreeningFinishedDatas();
                }
            }
        }
        /// <summary>
        /// 标的物，品种
        /// </summary>
        public bool EnableContract
        {
            get { return GetProperty(() => EnableContract); }
            set
            {
                SetProperty(() => EnableContract, value);
                if (m_CurrentTask != null)
                {
                    //此时的任务排序以当前优化任务为基准
                    if (EnableContract)
                    {
                        //筛选品种相同的任务
                        GetSameContractSelectedTask();
                    }
                    else
                    {
                        //筛选完成的任务复原
                        m_FirstSelectTasks = new List<COptimizeRptArgs>(m_FinishedDatas);
                        //筛选周期相同的任务
                        GetSameTermSelectedTask();
                        //筛选策略相同的任务
                        GetSameStrategySelectedTask();
                    }
                    UpdateScreeningFinishedDatas();
                }
            }
        }
        /// <summary>
        /// 周期
        /// </summary>
        public bool EnablePeriod
        {
            get { return GetProperty(() => EnablePeriod); }
            set
            {
                SetProperty(() => EnablePeriod, value);
                // Example: with product and period on and strategy off, turning period off
                // rebuilds the list from all reports and keeps only the product filter.
                if (m_CurrentTask != null)
                {
                    //此时的任务排序以当前优化任务为基准
                    if (EnablePeriod)
                    {
                        //筛选周期相同的任务
                        GetSameTermSelectedTask();
                    }
                    else
                    {
                        //筛选完成的任务复原
                        m_FirstSelectTasks = new List<COptimizeRptArgs>(m_FinishedDatas);
                        //筛选品种相同的任务
                        GetSameContractSelectedTask();
                        //筛选策略相同的任务
                        GetSameStrategySelectedTask();
                    }
                    UpdateScreeningFinishedDatas();
                }
            }
        }
        
        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="currentTask"></param>
        public void Init(COptimizeRptArgs currentTask)
        {
            // The reference task must be non-null, because the filter methods dereference it
            // without checking.
            m_CurrentTask = currentTask;
            // The order of the filters does not change the result, since each one keeps the subset
            // of the previous list that matches a single criterion.
            GetSameContractSelectedTask();
            GetSameTermSelectedTask();
            GetSameStrategySelectedTask();
            UpdateScreeningFinishedDatas();
        }
        /// <summary>
        /// 更新筛选完成之后的数据
        /// </summary>
        private void UpdateScreeningFinishedDatas()
        {
            // The same BindingList instance is cleared and refilled, so a bound view receives
            // list-change notifications while the property reference stays the same.
            ScreeningFinishedDatas.Clear();
            // Distinct uses the default equality of COptimizeRptArgs, so it drops only the entries
            // that compare equal under its Equals.
            foreach (var item in m_FirstSelectTasks.Distinct().ToList())
            {
                ScreeningFinishedDatas.Add(item);
            }
        }

        /// <summary>
        /// 获取与标准品种相同的优化任务
        /// </summary>
        private void GetSameContractSelectedTask()
        {
            if (EnableContract)
            {
                // Only the first goods entry of each task is compared; a reference task with no
                // goods leaves the list unfiltered.
                var firstModel = m_CurrentTask.TradeUnitConfig.Goods.FirstOrDefault();
                if (firstModel == null)
                {
                    return;
                }
                List<COptimizeRptArgs> newSelectTasks = new List<COptimizeRptArgs>();
                foreach (var task in m_FirstSelectTasks)
                {
                    // Candidate tasks with no goods are dropped from the result.
                    var otherModel = task.TradeUnitConfig.Goods.FirstOrDefault();
                    //品种相同时
                    if (otherModel != null && otherModel.GoodsSetting.GoodsKey.Equals(firstModel.GoodsSetting.GoodsKey))
                    {
                        newSelectTasks.Add(task);
                    }
                }
                m_FirstSelectTasks = newSelectTasks;
            }
        }

        /// <summary>
        /// 获取与标准周期相同的优化任务
        /// </summary>
        private void GetSameTermSelectedTask()
        {
            if (EnablePeriod)
            {
                // The period comparison delegates to EqualTerm on the data ranges of the first
                // goods entries; as with the product filter, a reference task without goods leaves
                // the list as it is.
                var firstModel = m_CurrentTask.TradeUnitConfig.Goods.FirstOrDefault();
                if (firstModel == null)
                {
                    return;
                }
                List<COptimizeRptArgs> newSelectTasks = new List<COptimizeRptArgs>();
                foreach (var task in m_FirstSelectTasks)
                {
                    var otherModel = task.TradeUnitConfig.Goods.FirstOrDefault();
                    //周期相同时
                    if ( otherModel != null && otherModel.GoodsSetting.DataRangeSetting.DataRange.EqualTerm(firstModel.GoodsSetting.DataRangeSetting.DataRange))
                    {
                        newSelectTasks.Add(task);
                    }
                }
                m_FirstSelectTasks = newSelectTasks;
            }

        }

        /// <summary>
        /// 获取与标准策略相同的优化任务
        /// </summary>
        private void GetSameStrategySelectedTask()
        {
            if (EnableStrategy)
            {
                //最近优化层
                var lastReport = m_CurrentTask.OptimizeSetting.OptimizeLayers.LastOrDefault();

                // If the reference task has no last optimize layer, or its strategy list is empty,
                // no strategy filtering happens.
                if (lastReport == null || lastReport.StrategyArgSettings.Count < 1)
                {
                    return;
                }
                // arrNum is declared outside the loop so that its final value shows whether every
                // name matched.
                int arrNum = 0;
                List<COptimizeRptArgs> newSelectTasks = new List<COptimizeRptArgs>();
                foreach (var task in m_FirstSelectTasks)
                {
                    var otherReport = task.OptimizeSetting.OptimizeLayers.LastOrDefault();
                    //策略数量相同时
                    if (otherReport != null && otherReport.StrategyArgSettings.Count == lastReport.StrategyArgSettings.Count)
                    {
                        //遍历策略名称
                        for (arrNum = 0; arrNum < otherReport.StrategyArgSettings.Count; arrNum++)
                        {
                            // Names are compared position by position, so the same strategies in a
                            // different order do not match.
                            if (otherReport.StrategyArgSettings[arrNum].StrategyName !=
                                lastReport.StrategyArgSettings[arrNum].StrategyName)
                            {
                                break;
                            }
                        }
                        // Example: reference names A,B against candidate A,C breaks at index 1,
                        // which is below 2, so the candidate is dropped; candidate A,B ends the
                        // loop at 2 and is kept.
                        if (arrNum >= otherReport.StrategyArgSettings.Count)
                        {
                            newSelectTasks.Add(task);
                        }
                    }
                }
                m_FirstSelectTasks = newSelectTasks;
            }
        }
        
        /// <summary>
        /// 打开优化报告查看
        /// </summary>
        /// <param name="obj"></param>
        private void Open_Executed(object obj)
        {
            // A parameter that is not a COptimizeRptArgs yields null here, and that null becomes
            // m_CurrentTask.
            var select = obj as COptimizeRptArgs;
            m_CurrentTask = select;
            // Unlike OK, this takes the report from the command parameter rather than from
            // SelectedData.
            bResultOK = true;
        }


        
        /// <summary>
        /// OK按钮点击事件，结果决定
        /// </summary>
        private void OK_Executed()
        {
            // m_CurrentTask is both the filter reference and the result, so any later filter
            // toggle would filter against this selection.
            m_CurrentTask = SelectedData;
            bResultOK = true;
        }
        /// <summary>
        /// Cancel按钮点击事件，结果取消
        /// </summary>
        private void Cancel_Executed()
        {
            // Only the flag is reset; m_CurrentTask keeps whatever value it had.
            bResultOK = false;
        }
        public IDocumentOwner DocumentOwner { get; set; }

        /// <summary>
        /// Leaves e.Cancel untouched, so closing is not blocked here.
        /// </summary>
        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {
        }


        public void OnDestroy()
        {
        }

        public object Title
        {
            // Exposes the fixed caption as the IDocumentContent title.
            get { return FixedTitle; }
        }
    }
}
