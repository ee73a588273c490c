/*
 * Links panels so that a message sent from one reaches the others in the same link groups and on
 * the same page. A static dictionary, keyed first by page code and then by group ID, holds the
 * latest message for each group and is shared by every instance under one static lock. Joining the
 * first group subscribes the instance to the Messenger, and leaving the last group unsubscribes
 * it; group changes are also passed on to each child in SubGangedViewModelList. Sending clones the
 * message, stamps it with this panel's groups, stores it and broadcasts it unless it repeats the
 * last received one. Receiving filters by group, page and sender before calling the overridable
 * ReceiveGangedMsg.
 */
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using torsafen;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.ViewModels
{
    /// <summary>
    /// 联思控；统一从该类派生
    /// </summary>
    public class BaseGangedViewModel : ViewModelCore, IGanged
    {
        /// <summary>
        /// 上一次联动消息；记录下来防止死循环
        /// </summary>
        private GangedMsg lastGangedMsg = null;

        /// <summary>
        /// Both constructors run Init; when EnableGangedMsg is on, each new panel starts in
        /// GangedGroup1 and is therefore already subscribed.
        /// </summary>
        public BaseGangedViewModel()
        {
            Init();
        }

        public BaseGangedViewModel(IUserControl view) : base(view)
        {
            Init();
        }

        /// <summary>
        /// Empty virtual hook that derived view models may override.
        /// </summary>
        public virtual void InitOnLoad()
        {

        }

        /// <summary>
        /// Shared lock, matching the static currentGangedMsgs, so all panels touch the dictionary
        /// under the same lock.
        /// </summary>
        private static object lockHelper = new object();

        /// <summary>
        /// Groups this panel belongs to; RegisterGangedGroup subscribes when the set goes from
        /// empty to one entry and unsubscribes when it returns to empty.
        /// </summary>
        private ObservableCollection<GroupID> groupIds = new ObservableCollection<GroupID>();

        /// <summary>
        /// 联动组ID
        /// </summary>
        public ObservableCollection<GroupID> GroupIds
        {
            get { return groupIds; }
            // Assigning the same instance is ignored, so callers pass a new collection to force a
            // GroupIds change notification.
            private set
            {
                if (groupIds == value)
                {
                    return;
                }
                groupIds = value;
                RaisePropertyChanged("GroupIds");
            }
        }

        /// <summary>
        /// 联动消息发送者需要手动添加
        /// </summary>
        private List<BaseGangedViewModel> subGangedViewModelList = new List<BaseGangedViewModel>();
        /// <summary>
        /// Group toggles, clear-all and Cleanup are forwarded to each child in this list.
        /// </summary>
        public List<BaseGangedViewModel> SubGangedViewModelList
        {
            get { return subGangedViewModelList; }
        }

        private void Init()
        {
            if (SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.EnableGangedMsg)
            {
                RegisterGangedGroup(GroupID.GangedGroup1);
            }

            GetPageCode();
        }

        private DelegateCommand cancelAllGroupCmd = null;

        public DelegateCommand CancelAllGroupCmd
        {
            get 
            {
                if (cancelAllGroupCmd == null)
                {
                    cancelAllGroupCmd = new DelegateCommand(() => { UnRegisterAllGangedGroup(); });
                }
                return cancelAllGroupCmd; 
            }
        }

        private DelegateCommand<GroupID> selectGroupCmd = null;

        /// <summary>
        /// 切换联动组ID；用户发起；
        /// </summary>
        public DelegateCommand<GroupID> SelectGroupCmd
        {
            get
            {
                if (selectGroupCmd == null)
                {
                    // The command toggles membership: selecting a group that is already registered
                    // removes it.
                    selectGroupCmd = new DelegateCommand<GroupID>(RegisterGangedGroup);
                }
                return selectGroupCmd;
            }
        }
        /// <summary>
        /// 获取当前界面上所有联动Msg对象的ContractCodeId属性Id
        /// </summary>
        public List<long> GetAllGangedCodeIDs()
        {
            // Entries whose ContractCodeId.id is 0 are skipped. The result is not de-duplicated,
            // so a message stored under two groups adds its id twice.
            List<long> allGangedId = new List<long>();
            lock (lockHelper)
            {
                foreach (var pageMsg in currentGangedMsgs.Values)
                {
                    foreach (var per in pageMsg.Values)
                    {
                        if (per.ContractCodeId.id != 0)
                        {
                            allGangedId.Add(per.ContractCodeId.id);
                        }
                    }
                }
            }
            return allGangedId;
        }

        /// <summary>
        /// Collects the PageCode of every stored message plus every outer key, then removes
        /// duplicates; e.g. keys {0, 5} holding messages with PageCode 5 yield [5, 0].
        /// </summary>
        public List<int> GetAllPageCode()
        {
            List<int> allpageCode = new List<int>();
            lock (lockHelper)
            {
                foreach (var pageMsg in currentGangedMsgs.Values)
                {
                    foreach (var per in pageMsg.Values)
                    {
                        allpageCode.Add(per.PageCode);
                    }
                }
                foreach (var per in currentGangedMsgs.Keys)
                {
                    allpageCode.Add(per);
                }
            }
            allpageCode = allpageCode.Distinct().ToList();
            return allpageCode;
        }

        /// <summary>
        /// Outer key is the page code, inner key a group ID mapped to the latest message for that
        /// group; one message object can sit under several group keys at once.
        /// </summary>
        private static Dictionary<int, Dictionary<GroupID, GangedMsg>> currentGangedMsgs = new Dictionary<int, Dictionary<GroupID, GangedMsg>>();

        /// <summary>
        /// 界面卸载时调用
        /// </summary>
        /// <param name="pageCode"></param>
        public void RemoveGangedMsg(int pageCode)
        {
            // Drops the whole entry for pageCode, but from page 0 removes only the groups whose
            // message this instance sent, clearing its Sender first.
            lock (lockHelper)
            {
                if (currentGangedMsgs.ContainsKey(pageCode))
                {
                    currentGangedMsgs.Remove(pageCode);
                }
                if (currentGangedMsgs.ContainsKey(0))
                {
                    Dictionary<GroupID, GangedMsg> pGroupGangedMsgDic = currentGangedMsgs[0];
                    // Keys are gathered first because removing from a Dictionary while enumerating
                    // it throws.
                    List<GroupID> removeGgouIdList = new List<GroupID>();
                    foreach (var gangedMsg in pGroupGangedMsgDic)
                    {
                        if (gangedMsg.Value.Sender == this)
                        {
                            gangedMsg.Value.Sender = null;//消除引用
                            removeGgouIdList.Add(gangedMsg.Key);
                        }
                    }
                    foreach (var per in removeGgouIdList)
                    {
                        pGroupGangedMsgDic.Remove(per);
                    }
                }
            }
        }

        /// <summary>
        /// 发送联动消息；
        /// </summary>
        /// <param name="gangedMsg">联动消息</param>
        public void SendGangedMsg(GangedMsg gangedMsg)
        {
            // Page code 0 means the page is resolved from the view in the overload below.
            SendGangedMsg(gangedMsg, 0);
        }

        public void SendGangedMsg(GangedMsg gangedMsg, int pageCode)
        {
            // With no registered group, nothing is stored or broadcast.
            if (groupIds.Count == 0)//说明联动组没有注册
            {
                return;
            }
            GangedMsg pGangedMsg = null;
            if (pageCode == 0)
            {
                // If the view also yields 0, or there is no view, the message is stored under key
                // 0, which RemoveGangedMsg cleans per sender.
                pageCode = GetPageCode();//界面Code取不到,交给界面设置
            }
            lock (lockHelper)
            {
                //克隆联动消息并更改联动组ID
                pGangedMsg = gangedMsg.Clone() as GangedMsg;
                // The stored and broadcast object is the clone; its group list is replaced by this
                // panel's current groups.
                pGangedMsg.GroupIds.Clear();
                foreach (var item in GroupIds)
                {
                    pGangedMsg.GroupIds.Add(item);
                }
                if (!currentGangedMsgs.ContainsKey(pageCode))
                {
                    currentGangedMsgs.Add(pageCode, new Dictionary<GroupID, GangedMsg>());
                }
                // The same clone instance replaces the previous latest message under each of its
                // groups.
                foreach (var groupId in pGangedMsg.GroupIds)
                {
                    if (currentGangedMsgs[pageCode].ContainsKey(groupId))
                    {
                        currentGangedMsgs[pageCode][groupId] = pGangedMsg;
                    }
                    else
                    {
                        currentGangedMsgs[pageCode].Add(groupId, pGangedMsg);
                    }
                }
            }
            //指明消息对象发送者
            pGangedMsg.Sender = this;
            pGangedMsg.PageCode = pageCode;
            // lastGangedMsg is the last message this instance received; when IsAllowSendGangedMsg
            // refuses, the message stays stored but is not broadcast, so a panel does not echo
            // back what just reached it.
            if (lastGangedMsg != null &&
                !lastGangedMsg.IsAllowSendGangedMsg(pGangedMsg))
            {
                //与上一条联动消息相比较,发生相同联动消息
                return;
            }
            // Every subscribed instance receives the broadcast, the sender included;
            // GangedMsgAction does the filtering.
            Messenger.Default.Send(pGangedMsg, MessageIDs.GangedGroup);
        }

        /// <summary>
        /// 接收联动消息处理；
        /// </summary>
        /// <param name="gangedMsg">联动消息对象</param>
        public virtual void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
        }

        /// <summary>
        /// Yields 0 when there is no view, including after Cleanup has cleared it.
        /// </summary>
        protected virtual int GetPageCode()
        {
            int pageCode = 0;
            if (view != null)
            {
                pageCode = view.GetPageCode();
            }
            return pageCode;
        }

        /// <summary>
        /// 联动合约代码需要用到；其他类型联动消息用到类似SendCodeId的方法自行添加
        /// </summary>
        /// <param name="codeId"></param>
        /// <param name="useExtra">是否使用Extra</param>
        /// <param name="extraObj">Extra对象</param>
        protected void SendCodeId(NativeCodeID codeId, bool useExtra = false, object extraObj = null)
        {
            // An empty code sends nothing.
            if (string.IsNullOrEmpty(codeId.code))
            {
                return;
            }
            // GetGangedMsg can return the stored object itself, so it is changed in place here
            // before SendGangedMsg clones and stores it again; Extra keeps its stored value unless
            // useExtra is set.
            GangedMsg gangedMsg = GetGangedMsg();
            gangedMsg.ContractCodeId = codeId;
            gangedMsg.GangedType = GangedType.CodeID;
            if (useExtra)
            {
                gangedMsg.Extra = extraObj;
            }
            SendGangedMsg(gangedMsg);
        }



        /// <summary>
        /// 注册联动组（加入联动组）
        /// </summary>
        private void RegisterGangedGroup(GroupID groupId)
        {
            // Toggles groupId: it is added when absent and removed when present.
            if (GroupIds == null)
            {
                groupIds = new ObservableCollection<GroupID>();
            }
            if (!GroupIds.Contains(groupId))
            {
                groupIds.Add(groupId);
                if (groupIds.Count == 1)//注册
                {
                    //注册联动组消息处理
                    Messenger.Default.Register<GangedMsg>(this, MessageIDs.GangedGroup, GangedMsgAction);
                }
            }
            else
            {
                groupIds.Remove(groupId);
                if (groupIds.Count == 0)
                {
                    //没有需要注册的联动组ID
                    Messenger.Default.Unregister<GangedMsg>(this, MessageIDs.GangedGroup);
                }
            }
            // A new collection is assigned so the setter raises GroupIds.
            GroupIds = new ObservableCollection<GroupID>(groupIds);

            //2017-05-03添加，防止SubGangedViewModelList只有唯一项的时候通讯失效
            #region 辩护
            foreach (var child in this.SubGangedViewModelList)
            {
                // Each child toggles the same ID on its own set, so a child already in that group
                // leaves it.
                child.SelectGroupCmd.Execute(groupId);
            }
            #endregion
        }

        /// <summary>
        /// 联动任务
        /// </summary>
        /// <param name="gangedMsg"></param>
        private void GangedMsgAction(GangedMsg gangedMsg)
        {
            GangedMsg pGangedMsg = null;

            bool isHaveGroupId = false;

            // The page code is read before taking the shared lock.
            var pageCode = GetPageCode();//需要拿克隆后的数据判断
            lock (lockHelper)
            {
                pGangedMsg = gangedMsg.Clone() as GangedMsg;
                // Every received message becomes lastGangedMsg, even one filtered out below or
                // sent by this instance.
                lastGangedMsg = pGangedMsg.Clone() as GangedMsg;
                // Accepted only if the message shares at least one group with this panel and
                // carries the same page code.
                isHaveGroupId = pGangedMsg.GroupIds.Any(new Func<GroupID, bool>(id =>
                {
                    return GroupIds.Contains(id);
                })) && pGangedMsg.PageCode == pageCode;
            }

            // Messages from this instance are not handed back to it.
            if (pGangedMsg.Sender != this && isHaveGroupId)
            {
                ReceiveGangedMsg(pGangedMsg);
            }
        }

        /// <summary>
        /// 取消所有联动组
        /// </summary>
        private void UnRegisterAllGangedGroup()
        {
            // The groups are cleared and the Messenger subscription is dropped together, so the
            // rule that an empty set means not subscribed still holds.
            groupIds.Clear();
            GroupIds = new ObservableCollection<GroupID>(groupIds);
            Messenger.Default.Unregister<GangedMsg>(this, MessageIDs.GangedGroup);

            //2017-05-03添加，防止SubGangedViewModelList只有唯一项的时候通讯失效
            #region 辩护
            foreach (var child in this.SubGangedViewModelList)
            {
                child.CancelAllGroupCmd.Execute(null);
            }
            #endregion
        }

        /// <summary>
        /// 整体方案是：收到消息的页面是否发送联动，取决于联动标志
        /// 发送的联动消息里的联动组是否取消，取决于发送者（发送最后一条联动消息）对联动组的选择
        /// 2016-01-27 以上描述改为：通过发送者，通过判断该发送者是否注册过联动消息；收到消息的页面，是否发送联动，取决于该消息里是否
        /// 有该页面注册过的联动组
        /// </summary>
        protected GangedMsg GetGangedMsg()
        {
            // Ignores the success flag and returns either the stored message or a freshly built
            // one.
            var code = GetPageCode();
            GangedMsg gangedMsg = null;
            TryGetGangedMsg(code, out gangedMsg);
            return gangedMsg;
        }

        public GangedMsg GetGangedMsg(int pageCode)
        {
            GangedMsg gangedMsg = null;
            TryGetGangedMsg(pageCode, out gangedMsg);
            return gangedMsg;
        }

        /// <summary>
        /// 获取合约消息（联动页消息）
        /// </summary>
        /// <param name="gangedMsg"></param>
        public bool TryGetGangedMsg(out GangedMsg gangedMsg)
        {
            var code = GetPageCode();
            return TryGetGangedMsg(code, out gangedMsg);
        }

        /// <summary>
        /// Three outcomes: no entry for the page gives a new message with no groups and false; an
        /// entry holding none of this panel's groups gives a new message pre-filled with GroupIds
        /// and false; otherwise the stored object for the first matching group, in GroupIds order,
        /// and true.
        /// </summary>
        public bool TryGetGangedMsg(int pageCode, out GangedMsg gangedMsg)
        {
            gangedMsg = null;
            lock (lockHelper)
            {
                Dictionary<GroupID, GangedMsg> pageGangedMsg = null;
                if (!currentGangedMsgs.TryGetValue(pageCode, out pageGangedMsg))//界面Code取不到请使用SetPageGangedMsg,交给界面设置
                {
                    //取不到消息对象时创建；后续界面发送了联动消息；消息更新
                    gangedMsg = new GangedMsg(new ObservableCollection<GroupID>()) { PageCode = pageCode };//创建一个保存空联动id的消息对象（方便取到空消息后，添加联动id）
                    return false;
                }
                gangedMsg = GroupIds.Where(groupId=>pageGangedMsg.ContainsKey(groupId)).Select(groupId => pageGangedMsg[groupId]).FirstOrDefault();
                if (gangedMsg == null)//界面设置了联动id后可能取不到
                {
                    //设置GroupIds组ID给Gmsg
                    gangedMsg = new GangedMsg(new ObservableCollection<GroupID>()) { PageCode = pageCode };
                    foreach (var item in GroupIds)
                    {
                        gangedMsg.GroupIds.Add(item);
                    }
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Creating an empty page entry makes TryGetGangedMsg take its second branch, which returns
        /// a message already carrying this panel's groups.
        /// </summary>
        public void SetPageGangedMsg(int pageCode)
        {
            lock (lockHelper)
            {
                if (!currentGangedMsgs.ContainsKey(pageCode))//界面Code取不到请使用SetPageGangedMsg,交给界面设置
                {
                    currentGangedMsgs.Add(pageCode, new Dictionary<GroupID, GangedMsg>());
                }
            }
        }

        /// <summary>
        /// 清理联动消息；在IView.Dispose最后调用；
        /// </summary>
        public override void Cleanup()
        {
            // Returns early once IsCleaned is set, so repeated calls do nothing.
            if (IsCleaned)
            {
                return;
            }

            base.Cleanup();
            Messenger.Default.Unregister<GangedMsg>(this, MessageIDs.GangedGroup);

            foreach (var child in this.SubGangedViewModelList)
            {
                child.Cleanup();
            }
            SubGangedViewModelList.Clear();

            // The view is cleaned up too and then released; ZoomWindow tolerates the null view
            // afterwards.
            var cleanupView = this.view as ICleanup;
            if (cleanupView != null)
            {
                cleanupView.Cleanup();
            }
            this.view = null;

            //移除索引中关联的联动消息对象
            foreach (var pageGangedMegs in currentGangedMsgs.Values)
            {
                foreach (var gmsg in pageGangedMegs.Values)
                {
                    if (gmsg.Sender == this)
                    {
                        gmsg.Sender = null;
                    }
                }
            }

            //清除缓存的上一条联动消息
            if (lastGangedMsg != null)
            {
                if (lastGangedMsg.Sender == this)
                {
                    lastGangedMsg.Sender = null;
                }
            }
        }

        protected override void ZoomWindow()
        {
            base.ZoomWindow();

            // The null check covers calls made after Cleanup has cleared the view.
            this.view?.ZoomWindow(false);
        }

        /// <summary>
        /// A null list changes nothing. Otherwise all groups are cleared and each ID is toggled, so
        /// a duplicate cancels out: [G1, G1] ends with no groups.
        /// </summary>
        public void SetGroupIds(List<GroupID> groupIDs)
        {
            if (groupIDs == null)
            {
                return;
            }
            UnRegisterAllGangedGroup();
            foreach (var groupID in groupIDs)
            {
                RegisterGangedGroup(groupID);
            }
        }
        /// <summary>
        /// Same flow as SetGroupIds for numeric IDs cast to GroupID; GetGroupIds performs the
        /// reverse cast.
        /// </summary>
        public void SetIntGroupIds(List<short> groupIDs)
        {
            UnRegisterAllGangedGroup();
            foreach (var groupID in groupIDs)
            {
                RegisterGangedGroup((GroupID)groupID);
            }
        }

        public List<short> GetGroupIds()
        {
            var list = new List<short>();
            foreach (GroupID item in GroupIds)
            {
                list.Add((short)item);
            }

            return list;
        }
    }
}
