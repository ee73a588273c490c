/*
 * Backs a list of quote and news servers with commands to add, edit, remove, reorder and switch
 * them. Entities come from ServerData and are shown through ServerList, with real-time entries
 * kept ahead of other types. After a change, the real-time channels are sent to MarketDataCenter
 * and saved to the quote server list file. A server status event reloads the data on a background
 * task, and Cleanup detaches that handler. Button availability depends on SelectedServer, whose
 * setter raises change notices for the three availability flags.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Common;
using BriviVik.Modules.Services.Futures;
using torsafen;
using BriviVik.Common.Interface;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common.View.QuoteServer;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.ViewModel.QuoteServer
{
    public class QuoteServerListViewModel : ViewModelCore
    {
        /// <summary>
        /// 检查服务器响应速度
        /// </summary>
        private DelegateCommand testSpeedCmd;
        /// <summary>
        /// Each command is created on first read and then reused.
        /// </summary>
        public DelegateCommand TestSpeedCmd
        {
            get { return testSpeedCmd ?? (testSpeedCmd = new DelegateCommand(TestSpeedCmdExecute)); }
        }

        /// <summary>
        /// 添加行情服务器
        /// </summary>
        private DelegateCommand addServerCmd;
        public DelegateCommand AddServerCmd
        {
            get { return addServerCmd ?? (addServerCmd = new DelegateCommand(AddServerCmdExecute)); }
        }

        /// <summary>
        /// 删除行情服务器
        /// </summary>
        private DelegateCommand removeServerCmd;
        public DelegateCommand RemoveServerCmd
        {
            get { return removeServerCmd ?? (removeServerCmd = new DelegateCommand(RemoveServerCmdExecute)); }
        }

        /// <summary>
        /// 修改行情服务器
        /// </summary>
        private DelegateCommand editServerCmd;
        public DelegateCommand EditServerCmd
        {
            get { return editServerCmd ?? (editServerCmd = new DelegateCommand(EditServerCmdExecute)); }
        }

        /// <summary>
        /// 移动行情
        /// </summary>
        private DelegateCommand moveServerCmd;
        public DelegateCommand MoveServerCmd
        {
            get { return moveServerCmd ?? (moveServerCmd = new DelegateCommand(MoveServerCmdExecute)); }
        }

        /// <summary>
        /// 切换行情
        /// </summary>
        private DelegateCommand switchServerCmd;
        public DelegateCommand SwitchServerCmd
        {
            get
            {
                return switchServerCmd ?? (switchServerCmd = new DelegateCommand(SwitchServerCmdExecute));
            }
        }
        public string NewsServerText
        {
            get;set;
        } = "资讯服务:查询中...";

        /// <summary>
        /// 所有服务器列表
        /// </summary>
        private List<ServerEntity> servers;


        /// <summary>
        /// The binding list wraps the servers list without copying it, so while both refer to the
        /// same list, an edit through either is seen by the other.
        /// </summary>
        private BindingList<ServerEntity> serverList;
        public BindingList<ServerEntity> ServerList
        {
            get 
            { 
                if (serverList == null)
                {
                    // Uses an empty list if servers has not been filled yet, so the binding list
                    // never wraps null.
                    servers = servers ?? new List<ServerEntity>();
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

        private ServerEntity selectedServer;

        /// <summary>
        /// 选中规则
        /// </summary>
        public ServerEntity SelectedServer
        {
            get
            {
                if (selectedServer == null)
                {
                    // With nothing selected, the first entry is taken, or null when the list is
                    // empty. That entry is then kept until the setter replaces it.
                    selectedServer = ServerList.FirstOrDefault();
                }
                return selectedServer;
            }
            set
            {
                selectedServer = value;
                RaisePropertyChanged("SelectedServer");
                // Each availability flag is computed from the selected server and has no setter of
                // its own, so its notice has to be raised here.
                RaisePropertyChanged("IsEditServer");
                RaisePropertyChanged("IsMoveServer");
                RaisePropertyChanged("IsRemoveServer");

            }
        }


        /// <summary>
        /// 修改按钮是否可用
        /// </summary>
        public bool IsEditServer {
            get
            {
                // True only for a user channel that is not connected; for example, a connected
                // user channel gives false and a disconnected one gives true.
                return SelectedServer == null || !SelectedServer.IsUserChannel || SelectedServer.Status == NativeServerStatus.kConnect ? false : true;
            }
        }

        /// <summary>
        /// 移动规则按钮是否可用
        /// </summary>
        public bool IsMoveServer
        {
            get
            {
                // Needs only a user channel, whatever its connection status.
                return SelectedServer == null || !SelectedServer.IsUserChannel ? false : true;
            }
        }

        /// <summary>
        /// 删除规则按钮是否可用
        /// </summary>
        public bool IsRemoveServer
        {
            get
            {
                // Same rule as IsEditServer: a null, non-user or connected server gives false.
                return SelectedServer == null || !SelectedServer.IsUserChannel || SelectedServer.Status == NativeServerStatus.kConnect ? false : true;
            }
        }

        /// <summary>
        /// 刷新行情源
        /// </summary>
        public Action<IList<ServerEntity>> RefreshServerList;

        /// <summary>
        /// The first load runs on the calling thread before the status handler is attached; later
        /// loads come from status events.
        /// </summary>
        public QuoteServerListViewModel(IUserControl view)
        {
            this.view = view;
            LoadInitData();
            
            DataManager.Instance.DataCenter.ServerData.ServerStatusChanged += ServerData_ServerStatusChanged;
        }

        private void LoadInitData()
        {
            servers = ServerData.GetServerList();
            DataManager.Instance.DataCenter.ServerData.RefreshConnectMarketTimes(servers.Select(c => c.GetQuoteServer()).ToList(), AppHelper.IsCydaVik);
            // RefreshServerList is still unset during the constructor's load, so only later loads
            // reach a handler.
            RefreshServerList?.Invoke(servers);
            // The real-time channels are written back to the list file after every load.
            SerializerToFile();
        }

        public void RefreshServers(IList<ServerEntity> servers)
        {
            // Per-item notices are suspended during the rebuild and replaced by one reset at the
            // end, so bound views redraw once rather than for every Clear and Add.
            ServerList.RaiseListChangedEvents = false;
            ServerList.Clear();
            foreach (ServerEntity item in servers)
            {
                ServerList.Add(item);
            }
            ServerList.RaiseListChangedEvents = true;
            ServerList.ResetBindings();
        }


        public override void Cleanup()
        {
            base.Cleanup();
            // Detaching from the shared ServerData event stops the event source from keeping this
            // instance alive or calling it after cleanup.
            DataManager.Instance.DataCenter.ServerData.ServerStatusChanged -= ServerData_ServerStatusChanged;
        }

        private void ServerData_ServerStatusChanged(object sender, ServerStatusEventArgs e)
        {
            // The reload, including any RefreshServerList handler, runs on a thread-pool task
            // rather than on the thread that raised the event.
            Task.Run(() =>
            {
                LoadInitData();
            });

        }

        private void TestSpeedCmdExecute()
        {
            ServerEntity server = SelectedServer;
        }

        private void AddServerCmdExecute()
        {
            var uc = new QuoteServerEdit();
            // The callback returns an error text for a duplicate name, or an empty string once the
            // extended channel list has been sent.
            uc.Init(null, () =>
            {
                var index = ServerList.FindIndex(c => uc.Server.name == c.ServerName);
                if(index >= 0)
                {
                    return "行情源名称已存在！";
                }
                else
                {
                    // addServer receives every real-time channel in list order, with the new
                    // channel last.
                    List<NativeQuoteChannel> newservers = ServerList.Where(c => c.ServerType == NativeServiceType.kRealTime).ToList().Select(c => c.GetQuoteServer()).ToList();
                    newservers.Add(uc.Server);
                    DataManager.Instance.MarketDataCenter.addServer(newservers);
                }
                return string.Empty;
            });
            // The list stays unchanged unless the dialog returns OK.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("添加实时行情CTP通道", uc.Size, true))
                != System.Windows.Forms.DialogResult.OK)
                return;

            var serverentity = new ServerEntity(uc.Server);
            // Inserting before the first non-real-time entry keeps real-time channels grouped
            // first; for example, with [R1, R2, News] the new entry lands at index 2, and with
            // only real-time entries it is appended.
            var index2 = ServerList.FindIndex(c => c.ServerType != NativeServiceType.kRealTime);
            if (index2 >= 0)
            {
                ServerList.Insert(index2, serverentity);
            }
            else
            {
                ServerList.Add(serverentity);
            }
            SerializerToFile();
        }



        private void RemoveServerCmdExecute()
        {
            // SelectedServer falls back to the first entry, so it is null here only when the list
            // is empty.
            var result = view.ShowConfirmDialog(string.Format("确定要删除行情源 {0} ？", SelectedServer.ServerName));
            if (result == true)
            {
                // The native channel is removed before the entry leaves the list, and the file is
                // then saved from the reduced list.
                DataManager.Instance.MarketDataCenter.removeServer(new List<NativeQuoteChannel> { SelectedServer.GetQuoteServer() });
                ServerList.Remove(SelectedServer);
                SerializerToFile();
            }
        }

        private void EditServerCmdExecute()
        {
            var uc = new QuoteServerEdit();
            // The current channel settings seed the dialog; the callback validates a rename and
            // applies the change.
            uc.Init(SelectedServer.GetQuoteServer(), () =>
                {
                    // A rename drops the old native channel before the list is added again; the
                    // entry keeps its place in the list and takes the new settings.
                    ServerEntity editing = SelectedServer;
                    if (SelectedServer.ServerName != uc.Server.name)
                    {
                        if(ServerList.FindIndex(c => uc.Server.name == c.ServerName) >= 0)
                        {
                            return "行情源名称已存在！";
                        }

                        // 删除原来的
                        DataManager.Instance.MarketDataCenter.removeServer(new List<NativeQuoteChannel> { editing.GetQuoteServer() });
                    }

                    List<ServerEntity> selectServerlist = ServerList.Where(c => c.ServerType == NativeServiceType.kRealTime).ToList();
                    int MoveToID = selectServerlist.IndexOf(editing);
                    List<NativeQuoteChannel> newservers = selectServerlist.Select(c => c.GetQuoteServer()).ToList();
                    // Swaps the new settings in at the edited entry's position; for example, with
                    // real-time entries [A, B, C] and B being edited, MoveToID is 1 and addServer
                    // receives A, the new settings, C.
                    newservers[MoveToID] = uc.Server;
                    DataManager.Instance.MarketDataCenter.addServer(newservers);

                    // The entity takes the new settings only after the native list has been sent,
                    // so the file saved next reflects them.
                    editing.SetDirectLinkQuoteServer(uc.Server);
                    SerializerToFile();
                    return string.Empty;
                });
            // The dialog result is not checked; changes are applied only inside the callback.
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("修改实时行情CTP通道", uc.Size, true));
        }

        private void MoveServerCmdExecute()
        {
            List<ServerEntity> selectServerlist = ServerList.Where(c => c.ServerType == NativeServiceType.kRealTime).ToList();
            // Only real-time entries take part in reordering, and MoveToID is the selection's
            // position among them.
            int MoveToID = selectServerlist.IndexOf(SelectedServer);

            var uc = new QuoteServerMove();
            uc.Init(selectServerlist, MoveToID, () =>
            {
                // The callback sends the dialog's reordered list to addServer.
                DataManager.Instance.MarketDataCenter.addServer(uc.ServerList.Select(c => c.GetQuoteServer()).ToList());
                return string.Empty;
            });
            // Stops, leaving ServerList untouched, if the dialog is cancelled or nothing was
            // reordered.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("移动行情源", uc.Size, true)) != System.Windows.Forms.DialogResult.OK || !uc.IsChanged)
                return;


            // Non-real-time entries are set aside before the clear and appended after the
            // reordered real-time entries, so they stay at the end.
            List<ServerEntity> selectServerlist2 = ServerList.Where(c => c.ServerType != NativeServiceType.kRealTime).ToList();

            ServerList.Clear();
            foreach (var item in uc.ServerList)
            {
                ServerList.Add(item);
            }
            foreach (var item in selectServerlist2)
            {
                ServerList.Add(item);
            }
            SerializerToFile();
        }

        /// <summary>
        /// 保存到本地文件
        /// </summary>
        private void SerializerToFile()
        {
            try
            {
                // Only real-time channels are saved; any exception while writing is caught and
                // discarded, so the calling command still completes.
                Serializer.XmlSerializerToFile<List<NativeQuoteChannel>>(ServerList.Where(c => c.ServerType == NativeServiceType.kRealTime).ToList().Select(c => c.GetQuoteServer()).ToList(), SystemConfig.QuoteServerListFile);
            }
            catch { }
        }

        private void SwitchServerCmdExecute()
        {
            // Nothing happens without a selection or without a native channel behind it.
            if (SelectedServer == null)
                return;

            NativeQuoteChannel server = SelectedServer.GetQuoteServer();
            if (server == null)
                return;

            // 资讯服务
            if (server.serviceType == NativeServiceType.kNews)
            {
                // A news server that is already connected is left alone; otherwise the user is
                // asked to confirm, and the switch and reload run off the calling thread.
                if (server.status == NativeServerStatus.kConnect)
                    return;

                bool IsSwitch = false;
                var result = view.ShowConfirmDialog(string.Format("切换资讯源会导致数据拼装不准确，从而导致策略计算结果出现偏差，您确认要切换吗？"));
                if (result == true)
                {
                    IsSwitch = true;
                }
                if (IsSwitch)
                {
                    Task.Run(() =>
                    {
                        DataManager.Instance.MarketDataCenter.switchServer(server);
                        LoadInitData();
                    });
                }
                return;
            }

            // 行情源
            if (server.status == NativeServerStatus.kConnect && server.serviceType != NativeServiceType.kRealTime)
                return;

            // Reached for any non-news server except a connected one that is not real-time, so a
            // real-time server can be switched whether connected or not.
            bool IsSwitchQuote = false;
            var confirmed = view.ShowConfirmDialog(string.Format("切换行情源会导致本地Bar数据拼装不准确，从而导致策略计算结果出现偏差，您确认要切换吗？"));
            if (confirmed == true)
            {
                IsSwitchQuote = true;
            }
            if (IsSwitchQuote)
            {
                Task.Run(async () =>
                {
                    // The status is read before switchServer runs. Only a server that was
                    // connected leads to a 2000 ms wait and a reload; a disconnected one is
                    // switched without a reload here.
                    var IsConnected = server.status == NativeServerStatus.kConnect;
                    DataManager.Instance.MarketDataCenter.switchServer(server);
                    if (IsConnected)
                    {
                        await Task.Delay(2000);
                        LoadInitData();
                    }
                });
            }
        }
    }
}
