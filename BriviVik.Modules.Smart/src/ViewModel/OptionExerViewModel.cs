/*
 * Builds the state of the option-exercise screen. Refresh pulls exercisable positions from the
 * data center, and the private Init groups them by trade account, sorts them, caches them in
 * m_dtDatas and rebuilds AccountItems. Setting SelectAccount refills GoodsItems from that cache
 * and selects its first position. Setting SelectGoods re-raises the dependent enable and
 * description properties. CheckSetSelectIndex reports the chosen list positions back through
 * SetSelectIndexAction, and Exer and UnExer submit a market buy order for the selected contract on
 * a background task.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using torsafen;
using torsafen.FutureBiz;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.ViewModel
{
    #region ViewModel

    /// <summary>
    /// 期权行权
    /// </summary>
    public class OptionExerViewModel : BindableBase
    {
        /// <summary>
        /// Cache of exercisable positions keyed by trade account, replaced as a whole on each
        /// Refresh; SelectAccount reads it to fill GoodsItems, so an account missing from it leaves
        /// the contract list empty.
        /// </summary>
        private Dictionary<NativeTradeAccountID, List<PositionSizeEntity>> m_dtDatas = new Dictionary<NativeTradeAccountID, List<PositionSizeEntity>>();

        public OptionExerViewModel()
        {
            AccountItems = new BindingList<COptionExerAccountItem>();
            GoodsItems = new BindingList<PositionSizeEntity>();
            // Default order volume of one lot; CheckSetSelectIndex lowers it to the selected
            // contract's available long position when that is smaller.
            this.Volume = 1;
        }

        /// <summary>定位帐户和合约</summary>
        public Action<bool, int> SetSelectIndexAction { get; set; }

        /// <summary>帐户集合</summary>
        public BindingList<COptionExerAccountItem> AccountItems { get; set; }

        /// <summary>选择帐户</summary>
        public NativeTradeAccountID SelectAccount
        {
            get { return GetProperty(() => SelectAccount); }
            set
            {
                SetProperty(() => SelectAccount, value);
                // The contract list is cleared before the lookup, so a null or unknown account
                // shows no contracts; otherwise it is refilled in cached, code-sorted order and
                // the first position is selected without comparing it to the old value, so the
                // dependent properties are raised again.
                this.GoodsItems.Clear();
                List<PositionSizeEntity> dtPosition;
                if (value == null || !m_dtDatas.TryGetValue(value, out dtPosition))
                    return;
                foreach (PositionSizeEntity ps in dtPosition)
                {
                    this.GoodsItems.Add(ps);
                }
                CheckSetSelectGoods(dtPosition.FirstOrDefault(), true);
            }
        }

        /// <summary>
        /// 合约集合
        /// </summary>
        public BindingList<PositionSizeEntity> GoodsItems { get; set; }

        /// <summary> 选择合约 </summary>
        public PositionSizeEntity SelectGoods
        {
            get { return GetProperty(() => SelectGoods); }
            set
            {
                SetProperty(() => SelectGoods, value);

                // These computed properties depend only on SelectGoods, so they are raised here by
                // name to refresh their bindings.
                RaisePropertyChanged("EnableRefresh");
                RaisePropertyChanged("EnableDo");
                RaisePropertyChanged("TotalVolumeDesc");
            }
        }

        /// <summary> 委托手数（期权）</summary>
        public long Volume
        {
            get { return GetProperty(() => Volume); }
            set { SetProperty(() => Volume, value); }
        }

        /// <summary> 合约已经选择了</summary>
        public bool EnableRefresh { get { return this.SelectGoods != null; } }

        /// <summary> 合约已经选择且有可行权数</summary>
        public bool EnableDo { get { return this.SelectGoods != null && this.SelectGoods.LongAvailablePosition > 0; } }

        /// <summary> 可行权数描述 </summary>
        public string TotalVolumeDesc { get { return string.Format("可行权数：{0}", this.SelectGoods != null ? this.SelectGoods.LongAvailablePosition : 0); } }

        /// <summary>初始化</summary>
        public void Init(PositionSizeEntity current)
        {
            // The selection is set first so that Refresh can look for the same account and
            // contract in the new position list and keep it selected.
            this.SelectGoods = current;
            Refresh();
        }

        /// <summary>初始化可行权合约等等 </summary>
        private void Init(List<PositionSizeEntity> allPositions, PositionSizeEntity current)
        {
            //按资金账号分类
            Dictionary<NativeTradeAccountID, List<PositionSizeEntity>> dtDatas = new Dictionary<NativeTradeAccountID, List<PositionSizeEntity>>();
            // Each position is appended to its account's list, and the list is created on that
            // account's first occurrence.
            foreach (PositionSizeEntity ps in allPositions)
            {
                NativeTradeAccountID account = ps.GetTradeAccountID();
                List<PositionSizeEntity> dtChilds;
                if (!dtDatas.TryGetValue(account, out dtChilds))
                {
                    dtDatas.Add(account, dtChilds = new List<PositionSizeEntity>());
                }
                dtChilds.Add(ps);
            }

            //综合合约排序-加快UI初始化
            foreach (KeyValuePair<NativeTradeAccountID, List<PositionSizeEntity>> pair in dtDatas)
            {
                // Contracts within each account are ordered by Code using culture-sensitive
                // string.Compare.
                pair.Value.Sort((a, b) => string.Compare(a.Code, b.Code));
            }

            //缓存数据结果
            m_dtDatas = dtDatas;

            //资金账户排序
            List<NativeTradeAccountID> accounts = dtDatas.Keys.ToList();
            // Accounts are listed in tradeId order.
            accounts.Sort((a, b) => string.Compare(a.tradeId, b.tradeId));

            AccountItems.Clear();
            foreach (NativeTradeAccountID account in accounts)
            {
                AccountItems.Add(new COptionExerAccountItem(account));
            }

            // Account selection is forced without checking the old value, which refills GoodsItems
            // and selects its first entry; the next call then forces the selection onto current,
            // which is null when no position is exercisable, and CheckSetSelectIndex syncs the
            // view.
            this.CheckSetSelectAccount(current?.GetTradeAccountID(), false);
            this.CheckSetSelectGoods(current, false);
            this.CheckSetSelectIndex();
        }

        /// <summary>检查切换资金账户 </summary>
        public void CheckSetSelectAccount(NativeTradeAccountID account, bool bCheckOld = true)
        {
            // With bCheckOld set, nothing happens when the account is unchanged by ==, so
            // GoodsItems is not rebuilt; passing false forces a rebuild.
            if (bCheckOld && account == this.SelectAccount)
                return;
            this.SelectAccount = account;
        }

        /// <summary>检查切换合约 </summary>
        public void CheckSetSelectGoods(PositionSizeEntity ps, bool bCheckOld = true)
        {
            if (bCheckOld && ps == this.SelectGoods)
                return;
            this.SelectGoods = ps;
        }

        /// <summary> 重新定位帐户和合约 </summary>
        public void CheckSetSelectIndex()
        {
            // Without a view callback nothing is done, including the volume clamp at the end.
            if (this.SetSelectIndexAction == null)
                return;

            var ps = this.SelectGoods;
            if (this.SelectAccount == null)
                return;
            // The account index is reported first with true, then the contract index with false;
            // each step stops when its item is not in the bound list. Example: accounts sorted as
            // [A, B] with B selected give SetSelectIndexAction(true, 1).
            int index = this.AccountItems.FindIndex(c => c.AccountID.Equals(this.SelectAccount));
            if (index < 0)
                return;
            this.SetSelectIndexAction(true, index);

            if (ps == null)
                return;
            index = this.GoodsItems.IndexOf(ps);
            if (index < 0)
                return;
            this.SetSelectIndexAction(false, index);

            // Example: a Volume of 5 with LongAvailablePosition 3 becomes 3.
            if (this.Volume > this.SelectGoods.LongAvailablePosition)
            {
                this.Volume = this.SelectGoods.LongAvailablePosition;
            }
        }

        public void Refresh()
        {
            // Only positions for which IsCanOptionExer returns true are offered.
            var psList = DataManager.Instance.DataCenter.PsData.GetPositionList().Where(c => c.IsCanOptionExer()).ToList();

            //保存之前选择的
            PositionSizeEntity oldSelect = this.SelectGoods;
            if (oldSelect != null)
            {
                // The previous selection is matched by account and CodeID, so the selection refers
                // to an entry in the new list; if nothing matches, the first exercisable position
                // is used, or null when the list is empty.
                oldSelect = psList.FirstOrDefault(c => c.GetTradeAccountID().Equals(oldSelect.GetTradeAccountID()) && c.CodeID.Equals(oldSelect.CodeID));
            }
            if (oldSelect == null)
            {
                oldSelect = psList.FirstOrDefault();
            }
            Init(psList, oldSelect);
        }

        //行权
        public void Exer()
        {
            DoExer(false);
        }

        /// <summary>放弃行权</summary>
        public void UnExer()
        {
            DoExer(true);
        }

        /// <summary>行权或者放弃行权 </summary>
        private void DoExer(bool bUnExer)
        {
            // Abandoning exercise sends the whole available long position as the quantity, while
            // exercising sends Volume; each order gets a new GUID as its client order flag.
            PlaceOrder pOrder = new PlaceOrder()
            {
                tradeAcc = this.SelectAccount,
                quantity = bUnExer ? SelectGoods.LongAvailablePosition : this.Volume,
                clientOrderFlag = System.Guid.NewGuid().ToString(),
                detail = new PlaceOrderData()
                {
                    codeId = this.SelectGoods.CodeID,
                    direct = Direct.Buy,
                    psType = PositionType.CoverAutoOpenClose,
                    aimType = AimType.Speculate,
                    orderPriceType = OrderPriceType.OT_FUTR_MARKET,
                    instructionType = bUnExer ? NativeInstructionType.OIT_Executive : NativeInstructionType.OIT_Executive,
                    orderSource = bUnExer ? "放弃行权" : "行权"
                }
            };
            //后台运行
            Task.Run(() =>
            {
                // The order call runs off the calling thread; on failure an error message box
                // shows the operation name and errMsg, and the order is passed to
                // OrderData.SetPlaceOrderList whether the request succeeded or not.
                CallResult ret = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(pOrder);
                if (!ret.Succcess)
                {
                    ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, string.Format("{0}失败: {1}", bUnExer ? "放弃行权" : "行权", ret.errMsg));
                }
                DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(new List<PlaceOrder>() { pOrder });
            });
        }
    }

    /// <summary> 期权行权资金账户 </summary>
    public class COptionExerAccountItem
    {
        /// <summary>构造函数</summary>
        public COptionExerAccountItem(NativeTradeAccountID account)
        {
            this.AccountID = account;
            // Code copies the account's tradeId.
            this.Code = account.tradeId;
        }

        /// <summary> 资金账户 </summary>
        public string Code { get; set; }

        /// <summary> 资金账户ID </summary>
        public NativeTradeAccountID AccountID { get; set; }
    }
    #endregion

    #region TraderOrderViewModel
    /// <summary>
    /// Ganged view model that keeps the view it was given and exposes the contract code carried by
    /// the base class's ganged message.
    /// </summary>
    public class TraderOrderViewModel : BaseGangedViewModel
    {
        private BriviVik.Common.Interface.IUserControl view;
        public TraderOrderViewModel(BriviVik.Common.Interface.IUserControl view)
            : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// 获取当前合约codeid
        /// </summary>
        /// <returns></returns>
        public NativeCodeID GetCurrentCodeID()
        {
            return GetGangedMsg().ContractCodeId;
        }
    }
    #endregion
}
