/*
 * Backs a cancel-all window that lists open orders and cancels them either in bulk or one row at a
 * time. The grid shows an order only when every filter agrees: CheckOrderIsCanCancel returns false
 * for its status, its direction and open/close type match an enabled flag in OrderFilterCondition,
 * and both its trade account and its contract are in the current selections. LoadInitData fills
 * both selections, and the check commands rebuild them from the checkbox state; each command then
 * refills the grid through FilterOrderList. Data-center events are only forwarded to the public
 * delegates, so state changes only when OnTradeAccountDataChanged or OnOrderDataChanged is called.
 * Cleanup removes both event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using DevExpress.Mvvm;
using System.Collections.ObjectModel;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Smart.Common;
using BriviVik.Common.Interface;
using DevExpress.Mvvm.UI;
using BriviVik.Modules.Services;
using BriviVik.Modules.Model;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// 全撤界面的ViewMode类
    /// </summary>
    public class CancelAllOrderViewModel : BriviVik.Modules.Common.ViewModels.ViewModelCore
    {
        /// <summary>
        /// 保存界面构造函数初始化时传入进来的IDataList类型的界面对象
        /// </summary>
        private readonly IDataList view;
        /// <summary>
        /// 全撤界面通用的OrderFilterKey类型的OrderFilterCondition属性
        /// </summary>
        private OrderFilterKey orderFilterCondition = new OrderFilterKey();
        /// <summary>
        /// OrderFilterKey公共类
        /// </summary>
        public class OrderFilterKey
        {
            /// <summary>
            /// 买开属性
            /// </summary>
            public bool BuyOpen
            {
                // Every flag in this class starts true, so on first load every direction and every
                // credit-trade type passes FilterHandlerWithoutCodeID.
                get { return buyOpen; }
                set { buyOpen = value; }
            }

            /// <summary>
            /// 买平属性
            /// </summary>
            public bool BuyCover
            {
                get { return buyCover; }
                set { buyCover = value; }
            }

            /// <summary>
            /// 卖开属性
            /// </summary>
            public bool SellOpen
            {
                get { return sellOpen; }
                set { sellOpen = value; }
            }

            /// <summary>
            /// 卖平属性
            /// </summary>
            public bool SellCover
            {
                get { return sellCover; }
                set { sellCover = value; }
            }

            /// <summary>
            /// 保存买开属性的值
            /// </summary>
            private bool buyOpen = true;

            /// <summary>
            /// 保存买平属性的值
            /// </summary>
            private bool buyCover = true;

            /// <summary>
            /// 保存卖开属性的值
            /// </summary>
            private bool sellOpen = true;

            /// <summary>
            /// 保存卖平属性的值
            /// </summary>
            private bool sellCover = true;
            /// <summary>
            /// 买券还券属性
            /// </summary>
            public bool MarginBuyingShortSelling { get; set; } = true;

            /// <summary>
            /// 担保品转入属性
            /// </summary>
            public bool SecurityReimbursement { get; set; } = true;

            /// <summary>
            /// 卖券还款属性
            /// </summary>
            public bool SellingReimbursement { get; set; } = true;

            /// <summary>
            /// 直接还券属性
            /// </summary>
            public bool ReturnSec { get; set; } = true;
        }
        /// <summary>
        /// 保存交易单元信息的list对象
        /// </summary>
        private List<TradeUserEntity> tradeUserEntityList;
        /// <summary>
        /// 本对象用于保存交易账户list的对象，CancelAllOrderView是一个输入型的界面，因此需要先读取全部的交易单元和交易账户信息，再从这些信息中获取;
        /// </summary>
        private List<TradeAccountEntity> tradeAccList = new List<TradeAccountEntity>();

        /// <summary>
        /// 本对象用于保存被选中的交易账户的list对象
        /// </summary>
        private readonly List<TradeAccountEntity> selectedTradeAccList = new List<TradeAccountEntity>();
        /// <summary>
        /// 本对象用于保存被选中的代码的list对象，类型为ContractPropertyEntity类型;
        /// </summary>
        private readonly List<ContractPropertyEntity> selectedCPEntityList = new List<ContractPropertyEntity>();

        /// <summary>
        /// 处理交易账户修改事件的委托
        /// </summary>
        public Action<TradeAccountArgs> TradeAccountDataChanged;
        /// <summary>
        /// 处理委托修改事件的委托
        /// </summary>
        public Action<OrderDataArgs> OrderDataChanged;

        /// <summary>
        /// 该指令用于撤销当前选中的委托，方法体为CancelOrderCmdExecute
        /// </summary>
        private DelegateCommand cancelOrderCmd;
        /// <summary>
        /// 该属性用于返回处理撤单逻辑的CancelOrderCmd对象,类型为DelegateCommand;
        /// </summary>
        public DelegateCommand CancelOrderCmd
        {
            // Each command is created on first read and then reused, so repeated bindings get the
            // same instance.
            get { return cancelOrderCmd ?? (cancelOrderCmd = new DelegateCommand(CancelOrderCmdExecute)); }
        }
        /// <summary>
        /// 本指令用于撤销行对应的委托，方法体为DirectCancelOrderCmdExecute;
        /// </summary>
        private DelegateCommand<OrderEntity> directCancelOrderCmd;

        /// <summary>
        /// 该属性用于返回处理撤单逻辑的DirectCancelOrderCmd对象,类型为DelegateCommand< OrderEntity >;
        /// </summary>
        public DelegateCommand<OrderEntity> DirectCancelOrderCmd
        {
            // Takes the row's OrderEntity as its parameter and cancels only that order.
            get { return directCancelOrderCmd ?? (directCancelOrderCmd = new DelegateCommand<OrderEntity>(DirectCancelOrderCmdExecute)); }
        }
        /// <summary>
        /// 该指令用于刷新委托信息，方法体为FilterOrderCmdExecute;
        /// </summary>
        private DelegateCommand filterOrderCmd;

        /// <summary>
        /// 该属性用于返回刷新委托信息的FilterOrderCmd对象
        /// </summary>
        public DelegateCommand FilterOrderCmd
        {
            get { return filterOrderCmd ?? (filterOrderCmd = new DelegateCommand(FilterOrderCmdExecute)); }
        }

        /// <summary>
        /// 该指令用于实现交易账户的全选操作，方法体为CheckAllTradeAccountCmdExecute;
        /// </summary>
        private DelegateCommand<object> checkAllTradeAccountCmd;

        /// <summary>
        /// 该属性用于返回处理交易账户的全选操作的CheckAllTradeAccountCmd对象
        /// </summary>
        public DelegateCommand<object> CheckAllTradeAccountCmd
        {
            get { return checkAllTradeAccountCmd ?? (checkAllTradeAccountCmd = new DelegateCommand<object>(CheckAllTradeAccountCmdExecute)); }
        }
        /// <summary>
        /// 该指令用于处理交易账户类表中的复选按钮被选中或取消选中的业务逻辑
        /// </summary>
        private DelegateCommand checkTradeAccountCmd;

        /// <summary>
        /// 返回交易账户类表中的复选按钮被选中或取消选中业务逻辑的对象CheckTradeAccountCmd
        /// </summary>
        public DelegateCommand CheckTradeAccountCmd
        {
            get { return checkTradeAccountCmd ?? (checkTradeAccountCmd = new DelegateCommand(CheckTradeAccountCmdExecute)); }
        }

        /// <summary>
        /// 该指令用于依据用户选中的代码类型进行委托的筛选;
        /// </summary>
        private DelegateCommand checkCPEntityCmd;
        /// <summary>
        /// 该属性返回用于依据用户选中的代码类型进行委托筛选的对象CheckCPEntityCmd;
        /// </summary>
        public DelegateCommand CheckCPEntityCmd
        {
            get { return checkCPEntityCmd ?? (checkCPEntityCmd = new DelegateCommand(CheckCPEntityCmdExecute)); }
        }

        /// <summary>
        /// 该指令用于处理界面上代码类型字段上方的全选复选框;
        /// </summary>
        private DelegateCommand<object> checkAllCPEntityCmd;
        /// <summary>
        /// 该属性用于返回处理代码类型字段上方的全选的CheckAllCPEntityCmd对象;
        /// </summary>
        public DelegateCommand<object> CheckAllCPEntityCmd
        {
            get { return checkAllCPEntityCmd ?? (checkAllCPEntityCmd = new DelegateCommand<object>(CheckAllCPEntityCmdExecute)); }
        }

        /// <summary>
        /// 该属性用于返回与界面绑定的保存登入交易账号信息的ObservableCollection<BriviVik.Modules.Model.TradeAccountInfo>类型的对象;
        /// </summary>
        public ObservableCollection<TradeAccountInfo> TradeAccountInfoList
        {
            get
            {
                // Never returns null: the first read creates an empty collection, which
                // LoadInitData then fills through RefreshTradeAccountData.
                return tradeAccountInfoList ?? (tradeAccountInfoList = new ObservableCollection<TradeAccountInfo>());
            }

            set
            {
                tradeAccountInfoList = value;
                RaisePropertyChanged("TradeAccountInfoList");
            }
        }
        /// <summary>
        /// 与界面绑定的TradeAccountInfoList型的list对象;
        /// </summary>
        private ObservableCollection<TradeAccountInfo> tradeAccountInfoList;

        /// <summary>
        /// 该属性用于返回与界面绑定的委托信息属性
        /// </summary>
        public BindingList<OrderEntity> OrderEntityList
        {
            get
            {
                // Never returns null; FilterOrderList clears and refills this same instance rather
                // than replacing it.
                return orderEntityList ?? (orderEntityList = new BindingList<OrderEntity>());
            }

            set
            {
                orderEntityList = value;
                RaisePropertyChanged("OrderEntityList");
            }
        }

        /// <summary>
        /// 与界面绑定的委托信息属性
        /// </summary>
        private BindingList<OrderEntity> orderEntityList;
        /// <summary>
        /// 该属性用于返回与界面绑定的保存当前所有的代码类型的对象;
        /// </summary>
        public BindingList<ContractPropertyEntity> ContractPropertyList
        {
            set { contractPropertyList = value; }
            get { return contractPropertyList; }
        }
        /// <summary>
        /// 保存当前所有代码类型的BindingList< ContractPropertyEntity >类型的list对象
        /// </summary>
        private BindingList<ContractPropertyEntity> contractPropertyList = new BindingList<ContractPropertyEntity>();
        /// <summary>
        /// 该属性用于返回界面上绑定的里面的OrderFilterKey类型对象
        /// </summary>
        public OrderFilterKey OrderFilterCondition
        {
            get
            {
                return orderFilterCondition;
            }

            set
            {
                // Changing a flag or replacing this object does not refilter on its own; the grid
                // follows the flags on the next FilterOrderList call, for example through
                // FilterOrderCmd.
                orderFilterCondition = value;
                RaisePropertyChanged("OrderFilterCondition");
            }
        }
        /// <summary>
        /// CancelAllOrderViewModel构造函数，进行实例变量初始化并订阅交易账户和委托数据的变化事件;<para></para>
        /// <paramref name="view"/>IDataList类型的CancelAllOrderView
        /// </summary> 
        public CancelAllOrderViewModel(IDataList view)
        {
            this.view = view;
            // Initial data is loaded before subscribing, so the selections and the grid already
            // exist when the first change is forwarded.
            LoadInitData();
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.OrderData.OrderDataChanged += OrderData_OrderDataChanged;
        }

        /// <summary>
        /// 清理界面的方法
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            // Both subscriptions taken in the constructor are removed, so the data center stops
            // calling into this instance after cleanup.
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.OrderData.OrderDataChanged -= OrderData_OrderDataChanged;
        }
        /// <summary>
        /// 用于处理委托撤单逻辑的方法
        /// </summary>
        private void CancelOrderCmdExecute()
        {
            // FilterOrderList refills the grid and returns it, and Count runs CancelOrder on every
            // row, counting the requests reported as successful. With three rows of which two
            // requests succeed, the count is 2 and the grid is refilled again from current data;
            // if none succeed, the grid stays as filtered.
            if (FilterOrderList().Count(CancelOrder) > 0)
            {
                FilterOrderList();
            }
        }
        /// <summary>
        /// 用于处理行委托撤单逻辑的方法<para></para>
        /// <paramref name="orderEntity"/>OrderEntity类型对象
        /// </summary>
        private void DirectCancelOrderCmdExecute(OrderEntity orderEntity)
        {
            // The grid is refilled only when the single cancel request reports success.
            if (CancelOrder(orderEntity))
            {
                FilterOrderList();
            }
        }
        private void FilterOrderCmdExecute()
        {
            // Passing false keeps both passes in GetContractPropertyList from adding or removing
            // contracts, so the list is only re-sorted before the orders are refiltered.
            GetContractPropertyList(false);
            FilterOrderList();
        }
        /// <summary>
        /// 用于处理交易账户复选框中的全选逻辑的方法<para></para> 
        /// <paramref name="parameters"/>object型的交易账户对象
        /// </summary>
        private void CheckAllTradeAccountCmdExecute(object parameters)
        {
            bool isChecked;
            // A boxed bool from the header checkbox ticks or unticks every account. A null
            // parameter fails both type tests, so it reaches the list branch and returns there.
            if (parameters is bool?)
            {
                bool.TryParse($"{parameters}", out isChecked);
                foreach (var tradeAccountInfo in TradeAccountInfoList)
                {
                    tradeAccountInfo.TradeAccountEntity.IsChecked = isChecked;
                }
            }
            else
            {
                // Otherwise a list holding a login user and a checked state is expected; any other
                // object, or a list with fewer than two items, changes nothing and skips the
                // refilter.
                if (!(parameters is List<object> list) || list.Count < 2)
                {
                    return;
                }
                var orderUserId = $"{list[0]}";
                // If the second item does not parse, isChecked is false and the matching accounts
                // are unticked.
                bool.TryParse($"{list[1]}", out isChecked);
                foreach (var tradeAccountInfo in TradeAccountInfoList)
                {
                    // Only accounts whose trade user's LogInUser equals the text of the first item
                    // are changed.
                    if (tradeAccountInfo.TradeUserEntity.LogInUser.Equals(orderUserId))
                    {
                        tradeAccountInfo.TradeAccountEntity.IsChecked = isChecked;
                    }
                }
            }

            // The selection is rebuilt from the new ticks and the grid is refilled.
            CheckTradeAccountCmdExecute();
        }
        /// <summary>
        /// 用于处理交易账户类表中的复选按钮被选中或取消选中的业务逻辑
        /// </summary>
        private void CheckTradeAccountCmdExecute()
        {
            // The selection is rebuilt from scratch from the IsChecked flags, so an account
            // unticked since the last call drops out.
            selectedTradeAccList.Clear();
            foreach (var tradeAccInfo in TradeAccountInfoList)
            {
                if (tradeAccInfo.TradeAccountEntity.IsChecked)
                {
                    selectedTradeAccList.Add(tradeAccInfo.TradeAccountEntity);
                }
            }
            FilterOrderList();
        }
        /// <summary>
        /// 该方法用于处理代码类型字段中的复选操作的业务逻辑
        /// </summary>
        private void CheckCPEntityCmdExecute()
        {
            selectedCPEntityList.Clear();
            // Locks the same object that GetContractPropertyList locks while it edits this list.
            lock (contractPropertyList)
            {
                foreach (var cpe in ContractPropertyList)
                {
                    if (cpe.IsChecked)
                    {
                        selectedCPEntityList.Add(cpe);
                    }
                }
            }
            FilterOrderList();
        }
        /// <summary>
        /// 用于处理[全选]复选框的业务逻辑的方法<para></para>
        /// <paramref name="parameters"/>object类型的全选按钮
        /// </summary>
        private void CheckAllCPEntityCmdExecute(object parameters)
        {
            // A parameter that does not format as True or False, including null, yields false and
            // unticks every contract.
            bool.TryParse($"{parameters}", out var isChecked);
            foreach (var cpe in ContractPropertyList)
            {
                cpe.IsChecked = isChecked;
            }
            // Rebuilds the contract selection from the new ticks and refills the grid.
            CheckCPEntityCmdExecute();
        }
        /// <summary>
        /// 将委托列表导出为CSV文件<para></para> 
        /// 
        /// <paramref name="dataGridObj"/>object型的表格对象
        /// </summary>
        protected override void DataGridExportCSVFileCmdExecute(object dataGridObj)
        {
            // Export is left to the view; nothing happens when no view was given.
            view?.ExportToCsvFile();
        }
        /// <summary>
        /// 保存当前相关的数据
        /// </summary>
        private void LoadInitData()
        {
            // Order matters. Accounts must be selected before contracts are loaded, because
            // GetContractPropertyList keeps only orders of selected accounts. Contracts must be
            // selected before FilterOrderList runs, because it requires an order's contract to be
            // selected.
            GetTradeUserData();
            var tradeAccountList = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();

            // 交易账户
            for (var i = 0; i < tradeAccountList.Count; i++)
            {
                var tradeAcc = (TradeAccountEntity)tradeAccountList[i].Clone();
                // Each account starts ticked and goes into both the full and the selected lists,
                // so the orders of every account pass the account filter on first display.
                tradeAcc.IsChecked = true;
                tradeAccList.Add(tradeAcc);
                selectedTradeAccList.Add(tradeAcc);
            }

            //登入交易单元
            var allLoginedTradeUsers = TradeUserData.GetTradeUserEntityList(false);
            for (var index = 0; index < tradeAccList.Count; index++)
            {
                // A row is built for each account against the list of logged-in trade users read
                // just above.
                CommonHelper.RefreshTradeAccountData(TradeAccountInfoList, tradeAccList[index], allLoginedTradeUsers, false);
            }

            // 初始化Code加载
            GetContractPropertyList();

            // GetContractPropertyList ticks the contracts it adds but does not select them, so
            // every listed contract is added to the selection here.
            foreach (var cpe in ContractPropertyList)
            {
                cpe.IsChecked = true;
                selectedCPEntityList.Add(cpe);
            }
            // 显示委托
            FilterOrderList();
        }
        /// <summary>
        /// 保存全部的交易单元信息
        /// </summary>
        private void GetTradeUserData()
        {
            tradeUserEntityList = TradeUserData.GetTradeUserEntityList(false);
        }

        /// <summary>
        /// 加载全部委托数据
        /// </summary>
        /// <returns>委托列表的副本</returns>
        private List<OrderEntity> LoadOrderData()
        {
            var oeList = DataManager.Instance.DataCenter.OrderData.GetOrderEntityList();
            // Orders are copied into a new list so callers can RemoveAt on it without altering the
            // collection the data center returned.
            var filterOEList = new List<OrderEntity>();

            foreach (var order in oeList)
            {
                filterOEList.Add(order);
            }
            return filterOEList;
        }
        /// <summary>
        /// 根据变化的委托刷新界面上的委托列表
        /// </summary>
        /// <param name="oeList">发生变化的委托</param> 
        /// <param name="isRemove">是否从列表中移除这些委托</param>
        private void RefreshOrderData(List<OrderEntity> oeList, bool isRemove = false)
        {
            //判断委托是否满足已经配置的筛选条件，满足则返回true
            var isMatchOrderEntity = false; //委托是否满足界面配置的筛选条件
            var isModify = false;//委托对象是否更新
            // Each changed order is handled on its own: the contract list may be extended first,
            // then the order's grid row is updated or removed, or a new row is added.
            foreach (var order in oeList)
            {
                // An order of a contract not listed yet brings its contract in, ticked and selected
                // as at the first load, so the contract filter below can take it.
                if (FilterHandlerWithoutCodeID(order) && !ContractPropertyList.Any(cpe => cpe.CodeID.Equals(order.CodeID)))
                {
                    // The reload adds the contract of every order that passes
                    // FilterHandlerWithoutCodeID; only the contracts with this order's CodeID are
                    // also selected.
                    GetContractPropertyList();
                    selectedCPEntityList.AddRange(ContractPropertyList.Where(cpe => cpe.CodeID.Equals(order.CodeID)));
                }
                // Computed after the contract step, so an order whose contract was just added and
                // selected can match.
                isMatchOrderEntity = FilterHandler(order);

                isModify = false;
                for (var j = 0; j < OrderEntityList.Count; j++)
                {
                    var orderEntity = OrderEntityList[j];
                    // A change brings a new entity for the order, so rows are matched by their
                    // order, as the data center keys them.
                    if (Equals(orderEntity.GetOrder(), order.GetOrder()))
                    {
                        // A Remove action, or an order that no longer passes the filters, removes
                        // its row; otherwise the row keeps its entity and takes the new order and
                        // symbol name.
                        if (isRemove || !isMatchOrderEntity)
                        {
                            OrderEntityList.Remove(orderEntity);
                            // The reload drops contracts that no longer have an order in the data
                            // center's list that passes the filters.
                            GetContractPropertyList(); //重新加载合约列表，检查是否在委托列表中移除了相应的合约
                        }
                        else
                        {
                            OrderEntityList[j].SetOrder(order.GetOrder());
                            OrderEntityList[j].CodeSymbolName = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeIDSymbolName(OrderEntityList[j].CodeID);
                        }
                        isModify = true;
                        // Only the first row with the same order is handled; breaking also ends
                        // the loop right after a Remove has changed the list.
                        break;
                    }
                }

                // An order with no row is added when it matches the filters, and the contract list
                // is then reloaded.
                if (!isModify & isMatchOrderEntity)
                {
                    OrderEntityList.Add(order);
                    GetContractPropertyList(); //重新加载合约列表，检查是否在委托列表中添加了相应的合约
                }
            }
        }
        /// <summary>
        /// 该方法用于加载当前交易账户下的所有合约信息
        /// </summary>
        /// <param name="isCheck">如果为true，则选择勾选交易账户中的合约，false则不选中</param>
        private void GetContractPropertyList(bool isCheck = true)
        {
            // 加载委托信息
            var oeList = LoadOrderData();
            // Keeps only orders that pass the account, direction and status filters; after each
            // RemoveAt the index steps back so the item shifted into that slot is still checked.
            for (var index = 0; index < oeList.Count; index++)
            {
                if (!FilterHandlerWithoutCodeID(oeList[index]))
                {
                    oeList.RemoveAt(index);
                    index--;
                }
            }

            var noCancelOEList = oeList.Where(orderEntity => !BriviVik.Common.CommonHelper.CheckOrderIsCanCancel(orderEntity.Status)).ToList();

            lock (contractPropertyList)
            {
                var isExists = false;
                for (var index = 0; index < ContractPropertyList.Count; index++)
                {
                    var cpe = ContractPropertyList[index];
                    isExists = noCancelOEList.Any(orderEntity => cpe.CodeID.Equals(orderEntity.CodeID));

                    // With isCheck true, a contract with no remaining order is removed and the
                    // index steps back; with false, nothing is removed.
                    if (!isExists & isCheck)
                    {
                        ContractPropertyList.Remove(cpe);
                        index--;
                    }
                }

                for (var index = 0; index < noCancelOEList.Count; index++)
                {
                    var orderEntity = noCancelOEList[index];
                    isExists = false;
                    foreach (var cpe in ContractPropertyList)
                    {
                        if (cpe.CodeID.Equals(orderEntity.CodeID))
                        {
                            isExists = true;
                            break;
                        }
                    }

                    if (!isExists)
                    {
                        // A contract not yet listed is fetched from the data center; a null entity
                        // is skipped, and with isCheck false nothing is added.
                        var cpe = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(orderEntity.CodeID.id, true, false);
                        if (cpe == null || !isCheck) continue;
                        // New contracts are ticked but not selected; callers that need them in the
                        // filter add them to selectedCPEntityList, as LoadInitData and
                        // RefreshOrderData do.
                        cpe.IsChecked = true;
                        ContractPropertyList.Add(cpe);
                    }
                }

                //首次加载代码排序。
                var cps = ContractPropertyList.OrderBy(it => it.Code).ToList();
                // The list is rebuilt in Code order on every call, so it stays sorted after
                // additions.
                ContractPropertyList.Clear();
                foreach (var p in cps)
                {
                    ContractPropertyList.Add(p);
                }
            }
        }
        /// <summary>
        /// 交易账户登录信息发生改变的回调
        /// </summary>
        /// <param name="sender">无用参数</param>
        /// <param name="e">交易账户变化的数据</param>
        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            // Only forwards the change to the public delegate; no state here changes until
            // OnTradeAccountDataChanged is called.
            TradeAccountDataChanged?.Invoke(e);
        }

        /// <summary>
        /// 委托数据发生变化的回调
        /// </summary>
        /// <param name="sender">无用参数</param>
        /// <param name="e">委托变化的数据</param>
        private void OrderData_OrderDataChanged(object sender, OrderDataArgs e)
        {
            // Only forwards the change; the grid changes only when OnOrderDataChanged is called.
            OrderDataChanged?.Invoke(e);
        }

        /// <summary>
        /// 更新交易账户的数据信息
        /// </summary>
        /// <param name="e">TradeAccountArgs类型的数据</param>
        public void OnTradeAccountDataChanged(TradeAccountArgs e)
        {
            // The changed account is cloned and ticked, so an account that arrives later is shown
            // and selected. The last argument is true only for a Remove action.
            var tradeAcc = (TradeAccountEntity)e.TradeAccountEntity.Clone();
            tradeAcc.IsChecked = true;
            CommonHelper.RefreshTradeAccountData(TradeAccountInfoList, tradeAcc, null, e.Action == DataCollectionChangedAction.Remove);
            // The account selection is rebuilt from the refreshed rows and the grid is refilled.
            CheckTradeAccountCmdExecute();
        }

        /// <summary>
        /// 委托数据发生变化的回调
        /// </summary>
        /// <param name="e">委托变化的数据</param>
        public void OnOrderDataChanged(OrderDataArgs e)
        {
            // A Remove action is passed as isRemove, so every order in that change set is removed
            // from the grid.
            RefreshOrderData(e.ChangedOEList, e.Action == DataCollectionChangedAction.Remove);
        }
        /// <summary>
        /// 用于将域中保存的绑定到界面的所有委托实体数据更新为满足条件自的集合
        /// </summary>
        /// <returns>返回满足过滤条件的委托集合，类型为BindingList< OrderEntity></returns>
        private BindingList<OrderEntity> FilterOrderList()
        {
            var oeList = LoadOrderData();
            for (var index = 0; index < oeList.Count; index++)
            {
                // Applies the full filter, contract selection included, and steps the index back
                // after each RemoveAt. With [A, B] and A rejected, B moves to slot 0 and is
                // checked next.
                if (!FilterHandler(oeList[index]))
                {
                    oeList.RemoveAt(index);
                    index--;
                }
            }

            // Change events are paused while the list is cleared and refilled; ResetBindings then
            // sends one reset, so the grid redraws once instead of once per item.
            OrderEntityList.RaiseListChangedEvents = false;
            OrderEntityList.Clear();
            oeList.ForEach(it => OrderEntityList.Add(it));
            OrderEntityList.RaiseListChangedEvents = true;
            OrderEntityList.ResetBindings();
            // The grid's own instance is returned, so CancelOrderCmdExecute enumerates exactly the
            // rows shown.
            return OrderEntityList;
        }
        /// <summary>
        /// 过滤委托列表，根据代码类型字段，买卖开平状态以及交易账户，只有满足这几个要求的委托才被保存
        /// </summary>
        /// <returns>委托是否满足代码类型字段，买卖开平状态以及交易账户这几个要求</returns>
        private bool FilterHandler(object oe)
        {
            // The argument must be an OrderEntity; the cast throws otherwise.
            var orderEntity = (OrderEntity)oe;

            //筛选过滤:已经全部成交或者是已经撤单的委托不显示在界面上
            var returnStatus = FilterHandlerWithoutCodeID(oe);

            var isExists = false;
            // Any selected contract with the same CodeID is enough; with an empty contract
            // selection, no order passes.
            foreach (var cpe in selectedCPEntityList)
            {
                if (cpe.CodeID.Equals(orderEntity.CodeID))
                {
                    isExists = true;
                }
            }
            return returnStatus && isExists;
        }

        /// <summary>
        /// 根据交易账户，买卖开平状态筛选委托
        /// </summary>
        /// <returns>委托是否满足条件</returns>
        private bool FilterHandlerWithoutCodeID(object oe)
        {
            var orderEntity = (OrderEntity)oe;
            // Orders whose status makes CheckOrderIsCanCancel return true are rejected before any
            // flag is checked; CancelOrder applies the same test.
            bool returnStatus = !BriviVik.Common.CommonHelper.CheckOrderIsCanCancel(orderEntity.Status);
            if (!returnStatus)
            {
                return false;
            }

            // The enabled flags are OR'ed, so an order passes if any enabled flag matches it. With
            // only SellOpen on, a Buy Open order stays false and is dropped; with every flag off,
            // every order is dropped.
            returnStatus = false;
            if (OrderFilterCondition.BuyOpen)
            { // 买开
                returnStatus = orderEntity.Direct == Direct.Buy && orderEntity.PsType == PositionType.Open;
            }

            if (OrderFilterCondition.BuyCover)
            { // 买平
                returnStatus |= (orderEntity.Direct == Direct.Buy && (orderEntity.PsType == PositionType.CoverToday || orderEntity.PsType == PositionType.Cover));
            }

            if (OrderFilterCondition.SellOpen)
            { //卖开
                returnStatus |= (orderEntity.Direct == Direct.Sell && orderEntity.PsType == PositionType.Open);
            }

            if (OrderFilterCondition.SellCover)
            { // 卖平
                returnStatus |= (orderEntity.Direct == Direct.Sell && (orderEntity.PsType == PositionType.CoverToday || orderEntity.PsType == PositionType.Cover));
            }


            if (OrderFilterCondition.MarginBuyingShortSelling)
            { //买券还券
                returnStatus |= (orderEntity.Direct.IsMargin());
            }
            if (OrderFilterCondition.SecurityReimbursement)
            { //担保品转入
                returnStatus |= (orderEntity.Direct == Direct.SecurityReimbursement);
            }
            if (OrderFilterCondition.SellingReimbursement)
            { //卖券还款
                returnStatus |= (orderEntity.Direct == Direct.SellingReimbursement);
            }
            if (OrderFilterCondition.ReturnSec)
            { //直接还券
                returnStatus |= (orderEntity.Direct == Direct.ReturnSec);
            }
            if (!returnStatus)
            {
                return false;
            }

            // The order must also belong to a selected account, compared with
            // TradeAccountIDEquals; an empty account selection rejects every order.
            var isExistsSelectedTradeAcc = false;
            foreach (var tradeAcc in selectedTradeAccList)
            {
                if (tradeAcc.TradeAccountIDEquals(orderEntity.TradeAccount))
                {
                    isExistsSelectedTradeAcc = true;
                }
            }
            returnStatus = isExistsSelectedTradeAcc;
            return returnStatus;
        }

        /// <summary>
        /// 该方法用于实现对委托的撤单方法
        /// </summary>
        /// <param name="orderEntity">代表委托实体对象的OrderEntity类型的对象</param>
        /// <returns>撤单请求成功返回True否则返回False</returns>
        private bool CancelOrder(OrderEntity orderEntity)
        {
            // A missing entity, or an entity without an underlying order, gives false without
            // sending a request.
            if (orderEntity == null || orderEntity.GetOrder() == null)
            {
                return false;
            }

            // Orders rejected by the same status test the filters use are not sent.
            if (BriviVik.Common.CommonHelper.CheckOrderIsCanCancel(orderEntity.Status))
            {
                return false;
            }
            var cancelOrder = new torsafen.FutureBiz.CancelOrder
            {
                tradeAcc = orderEntity.TradeAccount,
                codeId = orderEntity.CodeID,
                localOrderNo = orderEntity.LocalOrderNo,
                cancelSource = "全撤"
            };

            // The result is only what the trade center reports for the request; the grid is not
            // touched here, and callers refilter on success.
            var result = DataManager.Instance.TradeCenterClr.ReqCancelOrder(cancelOrder);
            return result.Succcess;
        }
    }
}
