/*
 * Backs the message history dialog: it pages through the current user's stored client messages,
 * filtered by a set of checkable message types, and offers refresh, delete, clear and page
 * navigation. The type selection is read from an XML settings file at construction and written
 * back whenever a type check or select-all changes it. The comma-joined codes of the selected
 * types are the filter passed to every ClientMessageDAL query. LoadInitData is the common reload
 * path: commands change CurrentPage, the filter or the stored data, then call it to refill MsgList
 * and raise the IsCan notifications. The isUpdateChecking flag keeps check events raised during a
 * bulk reset from re-entering the handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using BelriVia.Core.Interface;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using torsafen;

namespace BelriVia.Core.ViewModel.Common
{
    public class QueryHistoryMsgViewModel : ViewModelCore
    {
        /// <summary>
        /// Callback run by SetAllSelectState while isUpdateChecking is set; it may be null.
        /// </summary>
        public Action ActionResetCheckAll;
        #region 公开属性

        /// <summary>
        /// 消息中心类型列表
        /// </summary>
        public List<MsgTypeSelectItem> MsgTypeList { get; set; } = new List<MsgTypeSelectItem>();

        /// <summary>
        /// Lazily created. The setter raises PropertyChanged, whereas LoadInitData refills the same
        /// instance and relies on ResetBindings instead.
        /// </summary>
        public BindingList<ClientMsgEntity> MsgList
        {
            get { return msgList ?? (msgList = new BindingList<ClientMsgEntity>()); }
            set
            {
                msgList = value;
                RaisePropertyChanged(nameof(MsgList));
            }
        }

        /// <summary>
        /// 刷新命令
        /// </summary>
        public DelegateCommand RefreshCmd
        {
            get { return refreshCmd ?? (refreshCmd = new DelegateCommand(RefreshCmdExecute)); }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCmd
        {
            get { return closeCmd ?? (closeCmd = new DelegateCommand(CloseCmdExecute)); }
        }

        /// <summary>
        /// 消息设置命令
        /// </summary>
        public DelegateCommand MsgSettingsCmd
        {
            get { return msgSettingsCmd ?? (msgSettingsCmd = new DelegateCommand(MsgSettingsCmdExecute)); }
        }

        /// <summary>
        /// 清空消息命令
        /// </summary>
        public DelegateCommand ClearMsgCmd
        {
            get { return clearMsgCmd ?? (clearMsgCmd = new DelegateCommand(ClearMsgCmdExecute)); }
        }

        /// <summary>
        /// 删除消息命令
        /// </summary>
        public DelegateCommand DeleteMsgCmd
        {
            get { return deleteMsgCmd ?? (deleteMsgCmd = new DelegateCommand(DeleteMsgCmdExecute)); }
        }

        /// <summary>
        /// 导航首页
        /// </summary>
        public DelegateCommand NavigateFirstCmd
        {
            get { return navigateFirstCmd ?? (navigateFirstCmd = new DelegateCommand(NavigateFirstPage)); }
        }

        /// <summary>
        /// 导航上一页
        /// </summary>
        public DelegateCommand NavigatePreCmd
        {
            get { return navigatePreCmd ?? (navigatePreCmd = new DelegateCommand(NavigatePrePage)); }
        }

        /// <summary>
        /// 导航下一页
        /// </summary>
        public DelegateCommand NavigateNextCmd
        {
            get { return navigateNextCmd ?? (navigateNextCmd = new DelegateCommand(NavigateNextPage)); }
        }

        /// <summary>
        /// 导航末页
        /// </summary>
        public DelegateCommand NavigateLastCmd
        {
            get { return navigateLastCmd ?? (navigateLastCmd = new DelegateCommand(NavigateLastPage)); }
        }

        /// <summary>
        /// 勾选命令
        /// </summary>
        public DelegateCommand CheckedCommand
        {
            get { return checkedCommand ?? (checkedCommand = new DelegateCommand(CheckedCommand_Execute)); }
        }

        /// <summary>
        /// 全选命令
        /// </summary>
        public DelegateCommand AllClickCommand
        {
            get { return allClickCommand ?? (allClickCommand = new DelegateCommand(AllClickCommand_Execute)); }
        }

        #endregion

        /// <summary>
        /// LoadMsgTypeList must run first, because LoadInitData builds its type filter from
        /// MsgTypeList.
        /// </summary>
        public QueryHistoryMsgViewModel(IQueryHistoryMsg view)
        {
            this.view = view;
            LoadMsgTypeList();
            LoadInitData();
        }

        #region 私有方法

        private void LoadMsgTypeList()
        {
            // A null result from the settings file selects every type; a saved but empty list
            // selects none.
            List<ENotifyMsgType> selectedMsgTypeList = GetMsgCenterSettings();

            MsgTypeList.Clear();
            foreach (ENotifyMsgType msgType in Enum.GetValues(typeof(ENotifyMsgType)))
            {
                // G_MSG_NONE is never offered as a filter entry.
                if (msgType == ENotifyMsgType.G_MSG_NONE)
                {
                    continue;
                }

                bool isSelected = false;
                if (selectedMsgTypeList == null || selectedMsgTypeList.Any(it => it == msgType))
                {
                    isSelected = true;
                }
                MsgTypeSelectItem item = new MsgTypeSelectItem(isSelected, false, msgType);
                MsgTypeList.Add(item);
            }
        }

        /// <summary>
        /// 加载初始化数据
        /// </summary>
        private void LoadInitData()
        {
            var msgType = GetMsgType();
            // Reads one page of PageMsgCount rows at the 1-based CurrentPage for the current user;
            // CurrentUser must not be null here.
            List<ClientMsgEntity> msgs = ClientMessageDAL.GetClientMsgList(SysGlobals.CurrentUser.UserName, msgType, null,
                SysGlobals.GlMsgSettings.MsgTip.PageMsgCount, CurrentPage);
            // A null result leaves the previous list and the navigation flags untouched.
            if (msgs == null)
            {
                return;
            }

            foreach (var msg in msgs)
            {
                msg.MsgTypeText = CommonHelper.NotifyMsgTypeToText(msg.MsgType);
            }

            // Change events are suppressed during the refill so that bound controls refresh once,
            // on ResetBindings, instead of once per item.
            MsgList.RaiseListChangedEvents = false;
            MsgList.Clear();
            foreach (var msg in msgs)
            {
                MsgList.Add(msg);
            }
            MsgList.RaiseListChangedEvents = true;
            MsgList.ResetBindings();

            //设置排序
            if (view != null)
            {
                // Sorting is left to the view after the list is reset; with a null view it is
                // skipped.
                view.SortMsgList();
            }
            RaiseCanExecuteChanged();
        }

        private string GetMsgType()
        {
            // Builds the filter from integer codes: selected types with values 2 and 5 give "2,5",
            // and no selected type gives an empty string.
            return string.Join(",", MsgTypeList.Where(it => it.Selected).Select(it => (int)it.MsgType));
        }

        #endregion

        #region 命令执行方法

        /// <summary>
        /// 刷新命令的处理方法
        /// </summary>
        private void RefreshCmdExecute()
        {
            // CheckMsgCount runs before the list is reloaded.
            CommonHelper.CheckMsgCount();
            LoadInitData();
        }

        /// <summary>
        /// 关闭命令的处理方法
        /// </summary>
        private void CloseCmdExecute()
        {
            OnClosingRequest(new DialogEventArgs(true));
        }

        /// <summary>
        /// 处理消息设置命令
        /// </summary>
        private void MsgSettingsCmdExecute()
        {
            view.ShowMsgSettings();
        }

        /// <summary>
        /// 清空消息命令的处理方法
        /// </summary>
        private void ClearMsgCmdExecute()
        {
            // Passes no selection (null) to ComDeleteMsg, unlike DeleteMsgCmdExecute, which passes
            // the rows the view reports as selected.
            ComDeleteMsg();
        }

        /// <summary>
        /// 删除消息命令的处理方法
        /// </summary>
        private void DeleteMsgCmdExecute()
        {
            List<ClientMsgEntity> selectedMsgList = view.GetSelMsgList(false);
            // Nothing is deleted or reloaded when the view returns null or no rows.
            if (selectedMsgList == null || selectedMsgList.Count <= 0)
            {
                return;
            }
            ComDeleteMsg(selectedMsgList);
            //重新加载数据
            LoadInitData();
        }

        /// <summary>
        /// 执行清空消息中心所有消息或者删除消息中心选中的消息
        /// </summary>
        /// <param name="selectedMsgList"></param>
        private void ComDeleteMsg(IList<ClientMsgEntity> selectedMsgList = null)
        {
            // DeleteMsg receives null from the clear command and the selected rows from the delete
            // command.
            ClientMessageDAL.DeleteMsg(selectedMsgList, SysGlobals.CurrentUser.UserName);

            LoadInitData();
            // The sequence table is reset only when the reloaded page is empty. MsgList holds just
            // the current page under the current type filter.
            if (MsgList.Count == 0)
            {
                DataBaseConnection.ResetSeqTable("ClientMessages");
            }
        }

        #endregion

        #region 翻页命令处理方法

        /// <summary>
        /// 1-based page index, shared by all navigation and passed to every page query.
        /// </summary>
        long CurrentPage = 1;

        /// <summary>
        /// 跳到首页
        /// </summary>
        public void NavigateFirstPage()
        {
            CurrentPage = 1;
            LoadInitData();
        }

        /// <summary>
        /// 是否可以跳到首页
        /// </summary>
        public bool IsCanNavigateFirstPage => CurrentPage > 1;

        /// <summary>
        /// 跳到上一页
        /// </summary>
        public void NavigatePrePage()
        {
            if (CurrentPage > 1)
            {
                CurrentPage--;
                LoadInitData();
            }
        }

        /// <summary>
        /// 是否可以跳到上一页
        /// </summary>
        public bool IsCanNavigatePrePage => CurrentPage > 1;

        /// <summary>
        /// 跳到下一页
        /// </summary>
        public void NavigateNextPage()
        {
            // The page count is queried fresh on each call, so messages added or removed since the
            // last load are counted.
            long totalPage = GetTotalPageCount();
            if (CurrentPage < totalPage)
            {
                CurrentPage++;
                LoadInitData();
            }
        }

        /// <summary>
        /// 是否可以跳到下一页
        /// </summary>
        public bool IsCanNavigateNextPage => CurrentPage < GetTotalPageCount();

        /// <summary>
        /// 跳到末页
        /// </summary>
        public void NavigateLastPage()
        {
            long totalPage = GetTotalPageCount();
            // Jumps straight to the page count just computed from the store.
            CurrentPage = totalPage;
            LoadInitData();
        }

        /// <summary>
        /// 是否可以跳到末页
        /// </summary>
        public bool IsCanNavigateLastPage => CurrentPage < GetTotalPageCount();

        #endregion

        #region 消息类型多选框勾选操作

        bool isUpdateChecking = false;   //标识是否正在执行选中状态的更新，如果是，则不会进入输入框的SelectedIndexChange事件
        
        /// <summary>
        /// 勾选
        /// </summary>
        private void CheckedCommand_Execute()
        {
            // Returns at once when the event comes from SetAllSelectState or SetMsgTypeItemStatus
            // updating check states.
            if (isUpdateChecking)
            {
                return;
            }
            // Resets to page 1 and reloads before the new selection is saved.
            SetAllSelectState();
            SaveMsgCenterSettings();            
        }

        /// <summary>
        /// 全选 / 取消
        /// </summary>
        private void AllClickCommand_Execute()
        {
            // Only saves and reloads through SaveMsgCenterSettings; the page index is left as it
            // is.
            SaveMsgCenterSettings();
        }

        /// <summary>
        /// 更新所有的选中状态
        /// </summary>
        private void SetAllSelectState()
        {
            // The flag is set only around ActionResetCheckAll, so any check events that callback
            // raises return early from CheckedCommand_Execute.
            if (isUpdateChecking) return;
            isUpdateChecking = true;

            this.CurrentPage = 1;

            ActionResetCheckAll?.Invoke();
            isUpdateChecking = false;

            LoadInitData();
        }

        /// <summary>
        /// 设置消息中心类型消息全选checkbox的选中状态
        /// </summary>
        /// <param name="isSelect"></param>
        private void SetMsgTypeItemStatus(bool isSelect)
        {
            if (isUpdateChecking)
            {
                return;
            }
            isUpdateChecking = true;

            this.CurrentPage = 1;
            // Gives every type the same state while the flag blocks CheckedCommand_Execute, then
            // reloads page 1 once.
            foreach (var item in MsgTypeList)
            {
                item.Selected = isSelect;
            }
            isUpdateChecking = false;

            LoadInitData();
        }

        #endregion

        #region 其它方法
        /// <summary>
        /// 发出命令可执行状态已更改的通知
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            // The IsCan properties are computed on read, so only these notifications make bound
            // controls re-evaluate them. The next-page and last-page checks each query the record
            // count again.
            RaisePropertyChanged(nameof(IsCanNavigateFirstPage));
            RaisePropertyChanged(nameof(IsCanNavigatePrePage));
            RaisePropertyChanged(nameof(IsCanNavigateNextPage));
            RaisePropertyChanged(nameof(IsCanNavigateLastPage));
        }

        private long GetTotalPageCount()
        {
            var msgType = GetMsgType();
            long msgCount = ClientMessageDAL.GetRecordCount(SysGlobals.CurrentUser.UserName, msgType, null);
            long pageSize = 0;
            long totalPage = 0;
            // A page size of 0 is treated as 1, so the division below never divides by zero.
            if (SysGlobals.GlMsgSettings.MsgTip.PageMsgCount == 0)
            {
                pageSize = 1;
            }
            else
            {
                pageSize = SysGlobals.GlMsgSettings.MsgTip.PageMsgCount;
            }
            // Ceiling division. For 45 messages at 20 per page, 45 % 20 = 5, so 2 + 1 = 3 pages.
            // 40 messages give exactly 2 pages, and 0 messages give 0.
            if (msgCount % pageSize == 0)
            {
                totalPage = msgCount / pageSize;
            }
            else
            {
                totalPage = msgCount / pageSize + 1;
            }
            return totalPage;
        }

        private void SaveMsgCenterSettings()
        {
            if (MsgTypeList == null)
            {
                return;
            }

            // Only selected types are stored, so an empty selection is saved as an empty list and
            // reloads with every type unchecked.
            var saveMsgTypeList = MsgTypeList.Where(it => it.Selected).Select(it => it.MsgType).ToList();
            Serializer.XmlSerializerToFile(saveMsgTypeList, SystemConfig.MsgCenterSettingsFile);

            LoadInitData();
        }

        private List<ENotifyMsgType> GetMsgCenterSettings()
        {
            return Serializer.XmlDeserializerFromFile<List<ENotifyMsgType>>(SystemConfig.MsgCenterSettingsFile);
        }

        #endregion

        #region 私有变量

        IQueryHistoryMsg view;
        
        public BindingList<ClientMsgEntity> msgList;
        private DelegateCommand refreshCmd;
        private DelegateCommand closeCmd;
        private DelegateCommand msgSettingsCmd;
        private DelegateCommand clearMsgCmd;
        private DelegateCommand deleteMsgCmd;
        private DelegateCommand navigateFirstCmd;
        private DelegateCommand navigatePreCmd;
        private DelegateCommand navigateNextCmd;
        private DelegateCommand navigateLastCmd;
        private DelegateCommand checkedCommand;
        private DelegateCommand allClickCommand;
       

        #endregion
    }
}
