/*
 * Shows one page of the event log for the current high-frequency trade unit and handles paging,
 * refreshing and clearing. The page state is kept in pageDataInfo, which is passed by ref to
 * ReadPatternLogList; the paging commands pick a page, clamp it, store it in CurrentPage and call
 * LoadLogInfos. LoadLogInfos empties PatternLogItems, reads the unit's log file only while the
 * unit is running, and always ends by calling RefreshLogSourceAction so the view redraws.
 * IsLoadedLogFile on the unit lets CheckLoadLogInfos skip units that were already loaded.
 * PatternHighFreqService and TradeUint are not set here and must be assigned before any command
 * reads a running unit.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Common.ViewModels;
using System.ComponentModel.Composition;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Entities;
using System.ComponentModel;
using BriviVik.Modules.TradeUnit.Views.PatternHighFreqViews;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels
{
    /// <summary>
    /// NonShared: each import gets its own instance and so its own paging state.
    /// </summary>
    [Export(typeof(PatternHighFreqAgencyLogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PatternHighFreqAgencyLogViewModel : BaseDocumentGangedViewModel
    {
        #region 属性

        /// <summary>
        /// 显示用交易事件
        /// </summary>
        public List<PatternLogItem> PatternLogItems { get; set; }
        //交易事件服务
        public IPatternLogService PatternLogService { get; private set; }

        //高频交易服务
        public IPatternHighFreqService PatternHighFreqService { get; set; }

        /// <summary>
        /// The source of the unit that the refresh, clear and paging commands act on.
        /// </summary>
        public PatternHighFreqCurrentTradeUint TradeUint { get; set; }

        /// <summary>
        /// 刷新页面
        /// </summary>
        public Action RefreshLogSourceAction { get; set; }

        /// <summary>
        /// 取消自动筛选
        /// </summary>
        public Action ClearColumnsFilterAction { get; set; }

        /// <summary>
        /// 设置自动筛选的值
        /// </summary>
        public Action<string> SetAutoFilterValueAction { get; set; }

        #endregion
        /// <summary>
        /// The injected service is not used; the log service comes from the ServiceLocator instead.
        /// </summary>
        [ImportingConstructor]
        public PatternHighFreqAgencyLogViewModel(IPatternTradeService service)
        {
            PatternLogService = ServiceLocator.Current.GetInstance<IPatternLogService>();
            // A plain List raises no change notifications, so each change is followed by
            // RefreshLogSourceAction.
            PatternLogItems = new List<PatternLogItem>();

            // All seven commands are created here, so the command properties are never null after
            // construction.
            RefreshEDetailsCommand = new DelegateCommand(RefreshEDetails_Executed);
            ClearEDetailsCommand = new DelegateCommand(ClearEDetails_Executed);
            MiFirstReadPageCommand = new DelegateCommand(MiFirstReadPage_Executed);
            MiPreReadPageCommand = new DelegateCommand(MiPreReadPage_Executed);
            MiNextReadPageCommand = new DelegateCommand(MiNextReadPage_Executed);
            MiLastReadPageCommand = new DelegateCommand(MiLastReadPage_Executed);
            MiGoPageCommand = new DelegateCommand(MiGoPage_Executed);
        }
        /// <summary>
        /// 设置自动筛选
        /// </summary>
        /// <param name="highFreqInfoSource"></param>
        public void SetAutoFilterValue(string highFreqInfoSource)
        {
            // Forwards the Source value to the view's filter if the view has set the delegate.
            SetAutoFilterValueAction?.Invoke(highFreqInfoSource);
        }

        /// <summary>
        /// 清除自动筛选
        /// </summary>
        public void ClearColumnsFilterLog()
        {
            // Does nothing if the view has not set the delegate.
            ClearColumnsFilterAction?.Invoke();
        }
        #region  分页
        /// <summary>
        /// This is a field and not a property because it is passed by ref to ReadPatternLogList,
        /// and properties cannot be passed by ref. It starts at page 1 with 200 rows per page.
        /// </summary>
        public PageDataInfo pageDataInfo = new PageDataInfo
        {
            CurrentPage = 1,
            IsLoaded = false,
            RowCountPerPage = 200,
            TotalPage = 0,
            TotalRow = 0
        };

        /// <summary>
        /// 重置分页
        /// </summary>
        public void ResetPageDataInfo()
        {
            // RowCountPerPage is left as it is; only position and totals are reset.
            pageDataInfo.CurrentPage = 1;
            pageDataInfo.IsLoaded = false;
            pageDataInfo.TotalPage = 0;
            pageDataInfo.TotalRow = 0;
        }
        /// <summary>
        /// 设置第几页
        /// </summary>
        private void miGoPageReadPage()
        {
            int page = 1;
            if (!int.TryParse(pageDataInfo.CurrentPage.ToString(), out page))
            {
                page = 1;
            }
            // The upper bound is applied before the lower one, so an empty log (TotalPage 0)
            // clamps first to 0 and then up to page 1.
            if (page > pageDataInfo.TotalPage)
            {
                page = pageDataInfo.TotalPage;
            }
            if (page < 1)
            {
                page = 1;
            }
            // The entered page is already held in CurrentPage, so it is loaded directly.
            if (page == pageDataInfo.CurrentPage)
            {
                pageDataInfo.CurrentPage = page;
                LoadLogInfos(TradeUint.CurrentTradeUnit);
            }
            else
            {
                // This branch runs only when clamping changed the entered page. Example:
                // CurrentPage 9 with TotalPage 5 gives 5, and ReadPage(5) stores it and loads it.
                ReadPage(page);
            }
        }

        #endregion
        /// <summary>
        /// 获取交易流水
        /// </summary>
        /// <param name="patternUnit"></param>
        public void LoadLogInfos(PatternBaseModel patternUnit)
        {
            //清除数据
            PatternLogItems.Clear();
            // For no unit the list stays empty and the view is still refreshed.
            if (patternUnit == null)
            {
                RefreshLogSourceAction?.Invoke();
                return;
            }
            // A stopped unit is marked as loaded with no rows, so CheckLoadLogInfos will not try
            // it again.
            if (patternUnit.DataObject.RunStatu != EPatternRunStatu.Running)
            {
                patternUnit.IsLoadedLogFile = true;
                RefreshLogSourceAction?.Invoke();
                return;
            }
            // The flag is reset first, so a missing file name or a failed read leaves it false and
            // a later CheckLoadLogInfos retries.
            patternUnit.IsLoadedLogFile = false;
            string logFile = PatternHighFreqService.ReadEventLogFileName(patternUnit.DataObject.ID);
            List<PatternLogItem> pageLogItems;
            if (!string.IsNullOrEmpty(logFile))
            {
                // The page's rows are added only when the read reports success; pageDataInfo may
                // be updated by the call.
                if (PatternLogService.ReadPatternLogList(logFile, ref pageDataInfo, out pageLogItems))
                {
                    patternUnit.IsLoadedLogFile = true;
                    PatternLogItems.AddRange(pageLogItems);
                }
            }

            RefreshLogSourceAction?.Invoke();
        }

        /// <summary>
        /// 清除交易流水
        /// </summary>
        /// <param name="patternUnit"></param>
        private void ClearLogInfos(PatternBaseModel patternUnit)
        {
            PatternLogItems.Clear();
            // For a stopped or missing unit only the list shown is emptied; the stored log is
            // cleared only for a running unit with a file name. Paging and IsLoadedLogFile stay as
            // they are.
            if (patternUnit == null || patternUnit.DataObject.RunStatu != EPatternRunStatu.Running)
            {
                RefreshLogSourceAction?.Invoke();
                return;
            }
            string logFile = PatternHighFreqService.ReadEventLogFileName(patternUnit.DataObject.ID);
            if (!string.IsNullOrEmpty(logFile))
            {
                //清除数据库数据
                PatternLogService.Clear(logFile);
            }

            RefreshLogSourceAction?.Invoke();
        }

        /// <summary>
        /// 获取第几页交易流水
        /// </summary>
        /// <param name="GotoPage"></param>
        private void ReadPage(int GotoPage)
        {
            // Example: on page 1, "previous" asks for 0, which is raised to 1, matches CurrentPage
            // and returns without a reload.
            if (GotoPage > pageDataInfo.TotalPage)
            {
                GotoPage = pageDataInfo.TotalPage;
            }
            if (GotoPage < 1)
            {
                GotoPage = 1;
            }
            // Asking for the page already shown does not reload; use the refresh command for that.
            if (GotoPage == pageDataInfo.CurrentPage)
            {
                return;
            }
            // LoadLogInfos hands pageDataInfo to the read, so the new page must be stored first.
            pageDataInfo.CurrentPage = GotoPage;
            LoadLogInfos(TradeUint.CurrentTradeUnit);
        }

        /// <summary>
        /// 选中一行查看交易流水
        /// </summary>
        /// <param name="patternUnit"></param>
        public void CheckLoadLogInfos(PatternBaseModel patternUnit)
        {
            // Loads only units whose log has not been loaded yet; a null unit is ignored.
            if (patternUnit == null)
                return;
            if (patternUnit.IsLoadedLogFile)
                return;
            LoadLogInfos(patternUnit);
        }

        #region 命令
        #region 命令---刷新/清除流水
        /// <summary>
        /// 刷新交易流水
        /// </summary>
        public DelegateCommand RefreshEDetailsCommand { get; set; }

        /// <summary>
        /// 刷新交易流水
        /// </summary>
        private void RefreshEDetails_Executed()
        {
            // A refresh starts again from page 1 with zero totals before loading.
            ResetPageDataInfo();
            LoadLogInfos(TradeUint.CurrentTradeUnit);
        }

        /// <summary>
        /// 清除交易流水
        /// </summary>
        public DelegateCommand ClearEDetailsCommand { get; set; }

        /// <summary>
        /// 清除交易流水
        /// </summary>
        private void ClearEDetails_Executed()
        {
            // Acts on the current unit of the shared TradeUint.
            ClearLogInfos(TradeUint.CurrentTradeUnit);
        }
        #endregion

        #region 分页GetPage命令
        /// <summary>
        /// 显示第一页
        /// </summary>
        public DelegateCommand MiFirstReadPageCommand { get; set; }

        /// <summary>
        /// 显示第一页
        /// </summary>
        private void MiFirstReadPage_Executed()
        {
            ReadPage(1);
        }
        /// <summary>
        /// 显示前一页
        /// </summary>
        public DelegateCommand MiPreReadPageCommand { get; set; }

        /// <summary>
        /// 显示后一页
        /// </summary>
        private void MiNextReadPage_Executed()
        {
            // Past the last page, ReadPage clamps to TotalPage and returns without a reload.
            ReadPage(pageDataInfo.CurrentPage + 1);
        }
        /// <summary>
        /// 显示后一页
        /// </summary>
        public DelegateCommand MiNextReadPageCommand { get; set; }

        /// <summary>
        /// 显示前一页
        /// </summary>
        private void MiPreReadPage_Executed()
        {
            ReadPage(pageDataInfo.CurrentPage - 1);
        }
        /// <summary>
        /// 显示最后一页
        /// </summary>
        public DelegateCommand MiLastReadPageCommand { get; set; }

        /// <summary>
        /// 显示最后一页
        /// </summary>
        private void MiLastReadPage_Executed()
        {
            // With nothing loaded, TotalPage is 0 and ReadPage clamps it to page 1.
            ReadPage(pageDataInfo.TotalPage);
        }
        /// <summary>
        /// 跳转到某一页
        /// </summary>
        public DelegateCommand MiGoPageCommand { get; set; }

        /// <summary>
        /// 跳转到某一页
        /// </summary>
        private void MiGoPage_Executed()
        {
            miGoPageReadPage();
        }
        #endregion
        #endregion
    }
}
