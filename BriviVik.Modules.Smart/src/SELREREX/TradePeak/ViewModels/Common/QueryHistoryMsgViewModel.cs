/*
 * Shows the current user's stored client messages one page at a time, filtered by the message
 * types the user ticks. The constructor builds the type list from a saved XML settings file and
 * then loads page 1. Every later action (refresh, delete, paging, ticking types) ends in
 * LoadInitData, which turns the ticked types into a comma-separated filter, fetches one page and
 * refills MsgList. The page query and the page-count query share CurrentPage and the selected
 * types, and the isUpdateChecking flag keeps bulk tick changes from re-entering the reload path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Smart.ViewModels.Common;
using BriviVik.Modules.Services;

namespace SELREREX.TradePeak.ViewModels.Common
{
    public class QueryHistoryMsgViewModel : ViewModelCore
    {
        /// <summary>
        /// 取消全选操作
        /// </summary>
        public Action ActionResetCheckAll;

        #region 构造函数，初始化相关数据
        private IQueryHistoryMsg view;
        public QueryHistoryMsgViewModel(IQueryHistoryMsg view)
        {
            this.view = view;
            LoadMsgTypeList();
            LoadInitData();
        }

        public List<MsgTypeSelectItem> MsgTypeList { get; set; } = new List<MsgTypeSelectItem>();
        /// <summary>
        /// With no saved settings (a null list) every type starts ticked; otherwise only the saved
        /// types are ticked. G_MSG_NONE is skipped, so it never appears in the list or in the
        /// filter.
        /// </summary>
        private void LoadMsgTypeList()
        {
            List<ENotifyMsgType> selList = GetMsgCenterSettings();
            MsgTypeList.Clear();
            foreach (ENotifyMsgType tmpType in Enum.GetValues(typeof(ENotifyMsgType)))
            {
                if (tmpType == ENotifyMsgType.G_MSG_NONE)
                    continue;
                bool selected = false;
                if (selList == null || selList.Any(it => it == tmpType))
                    selected = true;
                MsgTypeSelectItem item = new MsgTypeSelectItem(selected, false, tmpType);
                MsgTypeList.Add(item);
            }
        }

        public BindingList<ClientMsgEntity> msgList;
        public BindingList<ClientMsgEntity> MsgList
        {
            get { return msgList ?? (msgList = new BindingList<ClientMsgEntity>()); }
            set { msgList = value; RaisePropertyChanged("MsgList"); }
        }
        /// <summary>
        /// Fetches the page numbered CurrentPage, sized by PageMsgCount and filtered by GetMsgType.
        /// A null result returns early, leaving the previous rows and navigation states unchanged.
        /// </summary>
        private void LoadInitData()
        {
            string msgTypes = GetMsgType();
            var dataList = ClientMessageDAL.GetClientMsgList(SysGlobals.CurrentUser.UserName, msgTypes, null, SysGlobals.GlMsgSettings.MsgTip.PageMsgCount,CurrentPage);

            if (dataList == null)
                return;

            foreach (var it in dataList)
            {
                it.MsgTypeText = CommonHelper.NotifyMsgTypeToText(it.MsgType);
            }
            // Change events are suspended while the list is cleared and refilled, so bound views
            // get one reset from ResetBindings instead of one event per row.
            MsgList.RaiseListChangedEvents = false;
            MsgList.Clear();
            foreach (var it in dataList)
            {
                MsgList.Add(it);
            }
            MsgList.RaiseListChangedEvents = true;
            MsgList.ResetBindings();

            //主表格行排序
            if (view != null)
                view.SortMsgList();

            // The four IsCanNavigate properties depend on CurrentPage and the record count, so
            // they are announced again after every successful load.
            RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Joins the integer values of the ticked types; for example, ticked types with values 2
        /// and 5 give "2,5". With nothing ticked the result is an empty string.
        /// </summary>
        string GetMsgType()
        {
            string retValue = string.Empty;

            retValue = string.Join(",", MsgTypeList.Where(it=>it.Selected).Select(it => (int)it.MsgType));

            return retValue;
        }

        #endregion

        #region 按钮命令

        private DelegateCommand refreshCmd;
        public DelegateCommand RefreshCmd
        {
            get { return refreshCmd ?? (refreshCmd = new DelegateCommand(RefreshCmdExecute)); }
        }
        void RefreshCmdExecute()
        {
            CommonHelper.CheckMsgCount();
            LoadInitData();
        }

        private DelegateCommand closeCmd;
        public DelegateCommand CloseCmd
        {
            get { return closeCmd ?? (closeCmd = new DelegateCommand(CloseCmdExecute)); }
        }
        void CloseCmdExecute()
        {
            OnClosingRequest(new BriviVik.Modules.Common.DialogEventArgs(true));
        }

        private DelegateCommand msgSettingsCmd;
        public DelegateCommand MsgSettingsCmd
        {
            get { return msgSettingsCmd ?? (msgSettingsCmd = new DelegateCommand(MsgSettingsCmdExecute)); }
        }
        void MsgSettingsCmdExecute()
        {
            view.ShowMsgSettings();
        }

        private DelegateCommand clearMsgCmd;
        public DelegateCommand ClearMsgCmd
        {
            get { return clearMsgCmd ?? (clearMsgCmd = new DelegateCommand(ClearMsgCmdExecute)); }
        }
        void ClearMsgCmdExecute()
        {
            ComDeleteMsg();
        }

        private DelegateCommand deleteMsgCmd;
        public DelegateCommand DeleteMsgCmd
        {
            get { return deleteMsgCmd ?? (deleteMsgCmd = new DelegateCommand(DeleteMsgCmdExecute)); }
        }
        void DeleteMsgCmdExecute()
        {
            // An empty or null selection returns without deleting anything.
            List<ClientMsgEntity> selectedMsgList = view.GetSelMsgList(false);
            if (selectedMsgList == null || selectedMsgList.Count <= 0)
                return;
            ComDeleteMsg(selectedMsgList);
            LoadInitData();
        }

        /// <summary>
        /// A null list is passed straight to the data layer, as ClearMsgCmd does. After the reload,
        /// ResetSeqTable runs on ClientMessages when the reloaded page has no rows.
        /// </summary>
        void ComDeleteMsg(IList<ClientMsgEntity> selectedMsgList = null)
        {
            ClientMessageDAL.DeleteMsg(selectedMsgList, SysGlobals.CurrentUser.UserName);
            LoadInitData();
            if (MsgList.Count == 0)
                DataBaseConnection.ResetSeqTable("ClientMessages");
        }

        /// <summary>
        /// Page numbers are 1-based, and IsCanNavigateFirstPage and IsCanNavigatePrePage are true
        /// only above page 1.
        /// </summary>
        private long CurrentPage = 1;
        public void NavigateFirstPage()
        {
            CurrentPage = 1;
            LoadInitData();
        }
        private DelegateCommand navigateFirstCmd;
        public DelegateCommand NavigateFirstCmd
        {
            get { return navigateFirstCmd ?? (navigateFirstCmd = new DelegateCommand(NavigateFirstPage)); }
        }
        public bool IsCanNavigateFirstPage { get { return CurrentPage > 1; } }

        //上一页
        public void NavigatePrePage()
        {
            if (CurrentPage > 1)
            {
                CurrentPage--;
                LoadInitData();
            }
           
        }
        //上一页
        private DelegateCommand navigatePreCmd;
        public DelegateCommand NavigatePreCmd
        {
            get { return navigatePreCmd ?? (navigatePreCmd = new DelegateCommand(NavigatePrePage)); }
        }
        public bool IsCanNavigatePrePage { get { return CurrentPage > 1; } }

        //下一页
        public void NavigateNextPage()
        {
            // The record count is queried on each call, so the page only advances while the
            // current total page count is greater than CurrentPage.
            long count = GetTotalPageCount();
            if (CurrentPage < count)
            {
                CurrentPage++;
                LoadInitData();
            }
        }
        //下一页
        private DelegateCommand navigateNextCmd;
        public DelegateCommand NavigateNextCmd
        {
            get { return navigateNextCmd ?? (navigateNextCmd = new DelegateCommand(NavigateNextPage)); }
        }
        /// <summary>
        /// Each read of this property runs a count query against the store.
        /// </summary>
        public bool IsCanNavigateNextPage { get { return CurrentPage < GetTotalPageCount(); } }

        //last
        public void NavigateLastPage()
        {
            // Jumps to the computed last page. With zero records GetTotalPageCount returns 0, so
            // CurrentPage becomes 0.
            long count = GetTotalPageCount();
            CurrentPage = count;
            LoadInitData();
        }
        private DelegateCommand navigateLastCmd;
        public DelegateCommand NavigateLastCmd
        {
            get { return navigateLastCmd ?? (navigateLastCmd = new DelegateCommand(NavigateLastPage)); }
        }
        public bool IsCanNavigateLastPage { get { return CurrentPage < GetTotalPageCount(); } }

        void RaiseCanExecuteChanged()
        {
            RaisePropertyChanged("IsCanNavigateFirstPage");
            RaisePropertyChanged("IsCanNavigatePrePage");
            RaisePropertyChanged("IsCanNavigateNextPage");
            RaisePropertyChanged("IsCanNavigateLastPage");
        }

        /// <summary>
        /// Divides the record count by the page size and rounds up, treating a page size of 0 as 1.
        /// For example, 25 records at 10 per page give 25 % 10 = 5, so 2 + 1 = 3 pages, while 20
        /// records give exactly 2.
        /// </summary>
        long GetTotalPageCount()
        {
            string msgTypes = GetMsgType();
            long count = ClientMessageDAL.GetRecordCount(SysGlobals.CurrentUser.UserName, msgTypes, null);
            long pageCount = 0, totalPageCount = 0;
            pageCount = SysGlobals.GlMsgSettings.MsgTip.PageMsgCount == 0 ? 1 : SysGlobals.GlMsgSettings.MsgTip.PageMsgCount;
            if (count % pageCount == 0)
                totalPageCount = count / pageCount;
            else
                totalPageCount = count / pageCount + 1;

            return totalPageCount;
        }
        private DelegateCommand checkedCommand;
        public DelegateCommand CheckedCommand
        {
            get { return checkedCommand ?? (checkedCommand = new DelegateCommand(CheckedCommand_Execute)); }
        }
        /// <summary>
        /// Runs on a type checkbox change and is skipped while a bulk update holds
        /// isUpdateChecking. It resets to page 1 and reloads, then saves the ticked types, which
        /// reloads again.
        /// </summary>
        private void CheckedCommand_Execute()
        {
            if (isUpdateChecking)
                return;

            SetAllSelectState();
            SaveMsgCenterSettings();
        }

        private DelegateCommand allClickCommand;
        public DelegateCommand AllClickCommand
        {
            get { return allClickCommand ?? (allClickCommand = new DelegateCommand(AllClickCommand_Execute)); }
        }
        private void AllClickCommand_Execute()
        {
            // Saves the ticked types and reloads without resetting CurrentPage.
            SaveMsgCenterSettings();
        }


        /// <summary>
        /// Stays set for the duration of a bulk change, so CheckedCommand and nested bulk calls
        /// made during that change return at once.
        /// </summary>
        bool isUpdateChecking = false;
        void SetAllSelectState()
        {
            if (isUpdateChecking)
                return;
            isUpdateChecking = true;
            CurrentPage = 1;
            // Invoked while the flag is set, so checkbox commands raised by the reset are ignored.
            // The flag is cleared before LoadInitData.
            ActionResetCheckAll?.Invoke();
            isUpdateChecking = false;
            LoadInitData();
        }

        /// <summary>
        /// Ticks or unticks every type under the same guard, then loads page 1 once rather than
        /// once per item.
        /// </summary>
        void SetMsgTypeItemStatus(bool isSelect)
        {
            if (isUpdateChecking)
                return;
            isUpdateChecking = true;
            CurrentPage = 1;
            foreach (var it in MsgTypeList)
            {
                it.Selected = isSelect;
            }
           
            isUpdateChecking = false;
            LoadInitData();
        }

        /// <summary>
        /// Writes the ticked types as an XML list to the file that GetMsgCenterSettings reads at
        /// construction, then reloads the current page.
        /// </summary>
        void SaveMsgCenterSettings()
        {
            if (MsgTypeList == null)
                return;
            List<ENotifyMsgType> selList = (from it in MsgTypeList
                                            where it.Selected
                                            select it.MsgType).ToList();
            BriviVik.Common.Serializer.XmlSerializerToFile(selList, SystemConfig.MsgCenterSettingsFile);

            LoadInitData();
        }

        List<ENotifyMsgType> GetMsgCenterSettings()
        {
            return BriviVik.Common.Serializer.XmlDeserializerFromFile<List<ENotifyMsgType>>(SystemConfig.MsgCenterSettingsFile);
        }
        #endregion



    }
}
