/*
 * Drives a futures order-entry view on top of BaseTradeViewModel. The constructor marks the model
 * as a common order panel and calls InitMultiCode only for the multi-code pane. LoadTradeAccList
 * ties the rest together in a fixed order: it records the pane, picks the position-adjust mode and
 * whether the account position grid is shown, resets rule settings, sets each account's
 * permissions, reloads positions for the current tick, and finally binds the accounts to the view.
 * SetInitVolumnList supplies preset volumes and switches the volume rule to Price when any are
 * given.
 */
using System;
using System.Collections.Generic;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.StrategyCreator;
using DalnoTia.Modules.Interfaces.Trade;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.Model;
using DalnoTia.Modules.Trader.Services;
using DalnoTia.Modules.Trader.ViewModel;
using System.Collections.Concurrent;

namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// 保留逻辑的期货下单界面ViewModel
    /// </summary>
    public class BaseFuturePlaceOrderViewModel : BaseTradeViewModel
    {
        private LoginedTradeAccountVersionInfo CurrentLoginedTradeAccountVersion = new LoginedTradeAccountVersionInfo();
        // 账户和期权标的证券下单数量信息的描述信息
        private PlaceOrderPositionVersionInfo CurrentPlaceOrderPositionVersion = new PlaceOrderPositionVersionInfo();

        /// <summary>
        /// Resolved from the service locator when the instance is built; used for the single-code
        /// position reads in UpdatePlaceOrderPosition.
        /// </summary>
        private IPlaceOrderAccountService placeOrderAccountService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IPlaceOrderAccountService>();

        /// <summary>
        /// 单位数格式化，根据数量规则的不同展示不同的单位后缀
        /// <para></para>
        /// 返回一个string类型单位字符串，如+张之类的效果
        /// </summary>
        public string UnitEx => BriviVik.Common.CommonHelper.GetOrderRuleTypeToUnitText(SelectedPlaceOrderRuleType, CurrentCodeId);
        /// <summary>
        /// 数量规则描述，展示当前数量规则的描述信息
        /// <para></para>
        /// 返回一个string类型单位字符串
        /// </summary>
        public string RuleDesc => BriviVik.Common.CommonHelper.GetOrderRuleTypeRuleText(SelectedPlaceOrderRuleType, CurrentCodeId);

        /// <summary>
        /// 重写基类的PoPriceHidden属性，判断是否隐藏某个属性
        /// <para></para>
        /// 返回一个bool类型，如果为true，则隐藏改属性
        /// </summary>
        public override bool PoPriceHidden => !PoPriceVisible;


        /// <summary>
        /// 保留逻辑的期货下单界面ViewModel的构造方法
        /// <para></para>
        /// <paramref name="view">DalnoTia.Modules.Trader.Interface.IPlaceOrderView类型的参数</paramref>
        /// <paramref name="placeOrderPane">初始化的下单工具的样板</paramref>
        /// </summary>
        public BaseFuturePlaceOrderViewModel(IPlaceOrderView view, PlaceOrderPane placeOrderPane)
            : base(view, placeOrderPane, EInputGoodsType.Future)
        {
            IsCommonPlaceOrder = true;
            // 多代码下单窗口需要初始化多代码列表
            if (placeOrderPane == PlaceOrderPane.MultiCode)
            {
                InitMultiCode();
            }
        }


        /// <summary>
        /// ViewModel清理方法，在ViewModel类中一般用于解除事件绑定
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
        }
        /// <summary>
        /// 深度行情改变的回调，标记界面需要刷新
        /// </summary>
        protected override void OnDataDeepLevelDataChanged()
        {
            // Only the IsRefresh flag is set in this callback; no market data is read here.
            IsRefresh = true;
        }

        /// <summary>
        /// 设置初始的下单量列表
        /// </summary>
        /// <param name="volumes">List类型的PmVolumnData元素</param>
        public void SetInitVolumnList(List<PmVolumnData> volumes)
        {
            //设置下单界面下单价格输入框内容的时候不是手数，而是改为直接使用price；
            if (!volumes.IsNullOrEmpty())
            {
                // A non-empty list switches the volume rule to Price before the list is stored; an
                // empty list leaves the current rule unchanged.
                SelectedPlaceOrderRuleType = ETraderVolumeRule.Price;
            }
            // The list is stored even when it is empty.
            InitVolumnList = volumes;
        }

        /// <summary>
        /// 改变已经登录交易账户的控制权限
        /// </summary>
        private void UpdateLoginedTradeAccountVersion()
        {
            // Permissions are set on every account before positions are read, and set again in
            // BindTradeAccountsOnUI just before binding.
            foreach (var tradeAccInfo in TradeAccList)
            {
                this.SetTradeAccPermission(tradeAccInfo);
            }

            // 交易账户更新了
            UpdatePlaceOrderPosition(TradeAccList, CurrentTickEntity);
        }

        /// <summary>
        /// 根据账户账户列表和标的证券对象生成账户持仓情况的列表
        /// <para></para>
        /// <paramref name="tradeAccList"/>TradeAccountEntity类型的List集合对象
        /// <paramref name="tickDeepLevelEntity"/>TickDeepLevelEntity类型的对象
        /// </summary>
        private void UpdatePlaceOrderPosition(IList<TradeAccountEntity> tradeAccList, TickDeepLevelEntity tickDeepLevelEntity)
        {
            // In multi-goods mode positions are read for every code from GetCodeIDs and written
            // into the backing field through ref; the stored version info is neither used nor
            // updated in this branch.
            if (IsMulGoods)
            {

                var list = GetCodeIDs();
                // 读取账户持仓情况列表
                PlaceOrderAccountHelper.ReadOrderPositionList(ref tradeAccPostionList, tradeAccList, list, (List<PositionSizeEntity>)null, false);
            }
            else
            {
                PlaceOrderPositionVersionInfo readPlaceOrderPosition = null;
                // Without a tick the read is not narrowed to one code; with a tick its CodeID is
                // passed.
                if (tickDeepLevelEntity == null)
                {
                    // The stored Version is passed in and replaced by the returned info in the
                    // next step, so each read starts from the version the previous read returned.
                    readPlaceOrderPosition = placeOrderAccountService.ReadOrderPositionListOnFuture(CurrentPlaceOrderPositionVersion.Version, true, tradeAccList);
                }
                else
                {
                    readPlaceOrderPosition = placeOrderAccountService.ReadOrderPositionListOnFuture(CurrentPlaceOrderPositionVersion.Version, true, tradeAccList, tickDeepLevelEntity.CodeID);
                }
                CurrentPlaceOrderPositionVersion = readPlaceOrderPosition;
                // The returned list is published through the property, while the multi-goods
                // branch writes the field directly.
                TradeAccPostionList = readPlaceOrderPosition.PostionList;
            }

            //计算手数和张数
            TradeHelper.UpdateTradeAccPositionEntity(TradeAccPostionList, tickDeepLevelEntity);
        }

        /// <summary>
        /// 加载交易账户列表并绑定到下单界面上
        /// </summary>
        public void LoadTradeAccList(PlaceOrderPane placeOrderPane)
        {
            // The pane is stored before PlaceOrderPaneIndex is read in the check below.
            placeOrderPaneIndex = placeOrderPane;
            //持仓管理器界面时隐藏账户持仓列表
            CalWithPositionFlag = ECalWithPositionFlag.None;

            // The account-position pane hides the account position grid and leaves the adjust type
            // Unknown; every other pane shows the grid and adjusts per account.
            if (PlaceOrderPaneIndex == PlaceOrderPane.AccPosition)
            {
                AdjustPositionParams.AdjustPositionType = Smart.Model.AdjustPositionType.Unknown;
                placeOrderView.ShowAccPositionList(false);
            }
            else
            {
                AdjustPositionParams.AdjustPositionType = Smart.Model.AdjustPositionType.PerAccount;
                placeOrderView.ShowAccPositionList(true);
            }

            // Order matters: rule settings are reset, then permissions and positions are
            // refreshed, and only then are the accounts bound to the view.
            ResetEnablePlaceOrderRuleSetting();

            UpdateLoginedTradeAccountVersion();
            // 更新界面元素
            BindTradeAccountsOnUI();
        }

        /// <summary>
        /// 把交易账户信息绑定到界面上
        /// </summary>
        private void BindTradeAccountsOnUI()
        {
            foreach (var tradeAccInfo in TradeAccList)
            {
                this.SetTradeAccPermission(tradeAccInfo);
            }

            // The view receives the same TradeAccList whose permissions were just set.
            placeOrderView.BindTradeAccounts(TradeAccList);
        }
    }
}
