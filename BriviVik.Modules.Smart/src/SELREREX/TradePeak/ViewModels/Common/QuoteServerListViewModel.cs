/*
 * Keeps a bindable list of quote server channels and lets the user add, edit, reorder, remove and
 * switch the user-defined real-time ones. LoadInitData pulls the server list from ServerData,
 * refreshes connection times, hands the list to the RefreshServerList callback and writes the
 * real-time channels to an XML file. It runs again on a thread-pool thread whenever the data
 * center reports a status change. Each edit dialog gets a callback that pushes the full ordered
 * list of real-time channels to MarketDataCenter.addServer and returns an error text or an empty
 * string; ServerList is then updated and saved. Cleanup removes the status-change subscription
 * made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Common;
using CyvaNix.Common;

namespace SELREREX.TradePeak.ViewModels.Common
{
    public class QuoteServerListViewModel : ViewModelCore
    {
        /// <summary>
        /// 刷新行情服务器列表
        /// </summary>
        public Action<IList<ServerEntity>> RefreshServerList;

        #region  构造函数，初始化相关数据
        public QuoteServerListViewModel(IUserControl view)
        {
            this.view = view;

            // RefreshServerList is still null during construction, so the first load only fills
            // servers and, through SerializerToFile, creates ServerList over that list.
            LoadInitData();
            //订阅行情源变化事件
            BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.ServerData.ServerStatusChanged += ServerData_ServerStatusChanged;
        }

        void LoadInitData()
        {
            // Only the servers field is replaced here. After its first creation ServerList keeps
            // its own backing list, so its rows change only through RefreshServers.
            servers = ServerData.GetServerList();
            BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.ServerData.RefreshConnectMarketTimes(servers.Select(c => c.GetQuoteServer()).ToList(), AppHelper.IsCydaVik);
            // The callback runs on whichever thread called LoadInitData, which is a thread-pool
            // thread when a status change triggered the load.
            RefreshServerList?.Invoke(servers);
            SerializerToFile();
        }
        /// <summary>
        /// 刷新行情源
        /// </summary>
        public void RefreshServers(IList<ServerEntity> servers)
        {
            // 数据绑定更随服务器行更新
            ServerList.RaiseListChangedEvents = false;
            ServerList.Clear();
            foreach (ServerEntity svr in servers)
            {
                ServerList.Add(svr);
            }
            // Events are off while the list is refilled, so the grid sees a single reset.
            ServerList.RaiseListChangedEvents = true;
            ServerList.ResetBindings();
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Detaching from the DataManager event stops status changes from triggering reloads
            // after cleanup.
            BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.ServerData.ServerStatusChanged -= ServerData_ServerStatusChanged;
        }

        private void ServerData_ServerStatusChanged(object sender, BriviVik.Modules.Services.ServerStatusEventArgs e)
        {
            // The reload runs on a thread-pool thread, not on the thread that raised the event.
            Task.Run(()=>{ LoadInitData(); });            
        }

        #endregion

        #region 命令Command
        private DelegateCommand testSpeedCmd;
        public DelegateCommand TestSpeedCmd
        {
            get { return testSpeedCmd ?? (testSpeedCmd = new DelegateCommand(TestSpeedCmdExecute)); }
        }
        void TestSpeedCmdExecute()
        {
            var svr = SelectedServer;
        }

        private DelegateCommand addServerCmd;
        public DelegateCommand AddServerCmd
        {
            get { return addServerCmd ?? (addServerCmd = new DelegateCommand(AddServerCmdExecute)); }
        }
        void AddServerCmdExecute()
        {
            var view = new BriviVik.Modules.Common.View.QuoteServer.QuoteServerEdit();
            // The dialog runs this callback: a non-empty return is a validation message and an
            // empty one means success. A duplicate name is rejected before anything is submitted.
            view.Init(null, () =>
            {
                if (ServerList.FindIndex(c => view.Server.name == c.ServerName) >= 0)
                    return "行情源名称已存在！";

                // The data center receives the complete ordered real-time list with the new
                // channel appended, not just the new entry.
                List<NativeQuoteChannel> servers = ServerList.Where(c => c.ServerType == NativeServiceType.kRealTime).ToList().Select(c => c.GetQuoteServer()).ToList();
                servers.Add(view.Server);
                BriviVik.Modules.Services.Futures.DataManager.Instance.MarketDataCenter.addServer(servers);
                return string.Empty;
            });
            if (ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(view, new FormOptions("添加实时行情CTP通道", view.Size)).DialogResult != System.Windows.Forms.DialogResult.OK)
                return;
            ServerEntity svr = new ServerEntity(view.Server);
            // A new entry goes just before the first non-real-time row, which keeps real-time
            // channels grouped first. For example, [RT1, RT2, Other] gives index 2 and becomes
            // [RT1, RT2, New, Other]; with no other row the entry is appended.
            int index = ServerList.FindIndex(c => c.ServerType != NativeServiceType.kRealTime);
            if (index >= 0)
                ServerList.Insert(index, svr);
            else
                ServerList.Add(svr);
            SerializerToFile();
        }
        private DelegateCommand removeServerCmd;
        public DelegateCommand RemoveServerCmd
        {
            get { return removeServerCmd ?? (removeServerCmd = new DelegateCommand(RemoveServerCmdExecute)); }
        }
        void RemoveServerCmdExecute()
        {
            var res = view.ShowConfirmDialog($"确定要删除行情源 {SelectedServer.ServerName} ？");
            // Only after a confirmed yes is the channel removed, first from the data center, then
            // from the list, before the file is rewritten.
            if (res == true)
            {
                BriviVik.Modules.Services.Futures.DataManager.Instance.MarketDataCenter.removeServer(new List<NativeQuoteChannel>() { SelectedServer.GetQuoteServer() });
                ServerList.Remove(SelectedServer);
                SerializerToFile();
            }
        }
        private DelegateCommand editServerCmd;
        public DelegateCommand EditServerCmd
        {
            get { return editServerCmd ?? (editServerCmd = new DelegateCommand(EditServerCmdExecute)); }
        }
        void EditServerCmdExecute()
        {
            var view = new BriviVik.Modules.Common.View.QuoteServer.QuoteServerEdit();
            view.Init(SelectedServer.GetQuoteServer(), () =>
            {
                // On a rename the old entry is removed from the data center before the new one is
                // resubmitted; the list entry keeps its place and takes the new settings.
                if (SelectedServer.ServerName != view.Server.name)
                {
                    if (ServerList.FindIndex(c => view.Server.name == c.ServerName) >= 0)
                        return "行情源名称已存在！";
                    BriviVik.Modules.Services.Futures.DataManager.Instance.MarketDataCenter.removeServer(new List<NativeQuoteChannel>() { SelectedServer.GetQuoteServer() });
                }
                List<ServerEntity> servers = ServerList.Where(c => c.ServerType == NativeServiceType.kRealTime).ToList();
                // The index is taken within the real-time subset so that it lines up with nsvrs.
                // For example, real-time [A, B, C] with B selected gives 1, and [A, B', C] is
                // resubmitted.
                var index = servers.IndexOf(SelectedServer);
                List<NativeQuoteChannel> nsvrs = servers.Select(c => c.GetQuoteServer()).ToList();
                nsvrs[index] = view.Server;
                BriviVik.Modules.Services.Futures.DataManager.Instance.MarketDataCenter.addServer(nsvrs);
                SelectedServer.SetDirectLinkQuoteServer(view.Server);
                SerializerToFile();
                return string.Empty;
            });
            ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(view, new FormOptions("修改实时行情CTP通道", view.Size));
        }

        private DelegateCommand moveServerCmd;
        public DelegateCommand MoveServerCmd
        {
            get { return moveServerCmd ?? (moveServerCmd = new DelegateCommand(MoveServerCmdExecute)); }
        }

        void MoveServerCmdExecute()
        {
            // The move dialog sees only the real-time channels and the selected channel's position
            // among them.
            var servers = ServerList.Where(c => c.ServerType == NativeServiceType.kRealTime).ToList();
            var index = servers.IndexOf(SelectedServer);
            var view = new BriviVik.Modules.Common.View.QuoteServer.QuoteServerMove();
            view.Init(servers, index, () =>
            {
                BriviVik.Modules.Services.Futures.DataManager.Instance.MarketDataCenter.addServer(view.ServerList.Select(c => c.GetQuoteServer()).ToList());
                return string.Empty;
            });
            // Nothing changes locally unless the dialog returns OK and reports a change.
            if (ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(view, new FormOptions("移动行情源", view.Size)).DialogResult != System.Windows.Forms.DialogResult.OK || !view.IsChanged) return;

            // ServerList is rebuilt with the reordered real-time channels first, followed by the
            // other channels in their previous order.
            var other = ServerList.Where(c => c.ServerType != NativeServiceType.kRealTime).ToList();
            ServerList.Clear();
            foreach (ServerEntity svr in view.ServerList)
            {
                ServerList.Add(svr);
            }
            foreach (ServerEntity svr in other)
            {
                ServerList.Add(svr);
            }
            SerializerToFile();
        }

        #region 属性绑带
        /// <summary>
        /// Created lazily with the servers list as its backing store, so on first access both share
        /// one list instance.
        /// </summary>
        public BindingList<ServerEntity> ServerList
        {
            get
            {
                if (serverList == null)
                {
                    servers = servers ?? (servers = new List<ServerEntity>());
                    serverList = new BindingList<ServerEntity>(servers);
                }
                return serverList;
            }
            set
            {
                serverList = value;
                RaisePropertyChanged("ServerList");
            }
        }
        private List<ServerEntity> servers;
        private BindingList<ServerEntity> serverList;

        /// <summary>
        /// Only real-time channels are saved. Any exception from serialising or writing is
        /// swallowed, so a failed save does not interrupt the caller.
        /// </summary>
        private void SerializerToFile()
        {
            try
            {
                Serializer.XmlSerializerToFile(ServerList.Where(c => c.ServerType == NativeServiceType.kRealTime).ToList().Select(c => c.GetQuoteServer()).ToList(),
                    SystemConfig.QuoteServerListFile);
            }
            catch
            {
            }
        }

        /// <summary>
        /// When nothing is selected, the getter falls back to the first row and keeps it.
        /// </summary>
        public ServerEntity SelectedServer
        {
            get
            {
                if (selectedServer == null)
                {
                    selectedServer = ServerList.FirstOrDefault();
                }
                return selectedServer;
            }
            set
            {
                selectedServer = value;
                // The three Is properties are derived from the selection, so they are announced
                // again whenever it changes.
                RaisePropertyChanged("SelectedServer");
                RaisePropertyChanged("IsEditServer");
                RaisePropertyChanged("IsMoveServer");
                RaisePropertyChanged("IsRemoveServer");
            }
        }
        private ServerEntity selectedServer;


        /// <summary>
        /// Editing needs a selected user channel that is not connected.
        /// </summary>
        public bool IsEditServer
        {
            get
            {
                if (SelectedServer == null)
                    return false;
                if (!SelectedServer.IsUserChannel)
                    return false;
                if (SelectedServer.Status == NativeServerStatus.kConnect)
                    return false;
                else
                    return true;
            }
        }
        /// <summary>
        /// Moving needs only a selected user channel; the connection status is not checked.
        /// </summary>
        public bool IsMoveServer
        {
            get
            {
                if (SelectedServer == null)
                    return false;
                if (!SelectedServer.IsUserChannel)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Uses the same conditions as IsEditServer.
        /// </summary>
        public bool IsRemoveServer
        {
            get
            {
                if (SelectedServer == null)
                    return false;
                if (!SelectedServer.IsUserChannel)
                    return false;
                if (SelectedServer.Status == NativeServerStatus.kConnect)
                    return false;
                return true;
            }
        }
        #endregion

        /// <summary>
        /// 切换服务器
        /// </summary>
        private void SwitchServerCmdExecute()
        {
            if (SelectedServer == null || SelectedServer.GetQuoteServer() == null)
                return;

            var connectServer = SelectedServer.GetQuoteServer();
            // A connected channel that is not real-time returns before the user is asked to
            // confirm.
            if (connectServer.status == NativeServerStatus.kConnect && connectServer.serviceType != NativeServiceType.kRealTime)
                return;

            bool isConfirmed = false;
            var result = view.ShowConfirmDialog("切换行情源会导致本地Bar数据拼装不准确，从而导致策略计算结果出现偏差，您确认要切换吗？");
            if (result == true)
                isConfirmed = true;

            if (isConfirmed)
            {
                Task.Run(async () =>
                {
                    // The status is read before switchServer, so the decision to wait 2000 ms and
                    // reload uses the pre-switch status.
                    var isSwitch = connectServer.status == NativeServerStatus.kConnect;
                    BriviVik.Modules.Services.Futures.DataManager.Instance.MarketDataCenter.switchServer(connectServer);
                    if (isSwitch)
                    {
                        await Task.Delay(2000);
                        LoadInitData();
                    }
                });
            }
        }

        private DelegateCommand switchServerCmd;
        public DelegateCommand SwitchServerCmd
        {
            get { return switchServerCmd ?? (switchServerCmd = new DelegateCommand(SwitchServerCmdExecute)); }
        }
        #endregion
    }
}
