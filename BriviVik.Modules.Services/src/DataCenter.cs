using System;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Settings;
using BriviVik.Modules.Services.Common;
using BriviVik.Modules.Services.Futures;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Services
{
    /// <summary>
    /// 数据中心:持有行情、交易、账户各数据集，由DataManager创建一份
    /// </summary>
    public class DataCenter : IDepthQuoteDataCenter
    {
        public ContractPropertyData ContractPropertyData { get; } = new ContractPropertyData();
        public MarketDataDeepLevelData MarketDataDeepLevelData { get; } = new MarketDataDeepLevelData();
        public ServerData ServerData { get; } = new ServerData();
        public TradeUserData TradeUserData { get; } = new TradeUserData();
        public TradeAccountData TradeAccountData { get; } = new TradeAccountData();
        public CapitalData CapitalData { get; } = new CapitalData();
        public OrderData OrderData { get; } = new OrderData();
        public TradeData TradeData { get; } = new TradeData();
        public PositionSizeData PsData { get; } = new PositionSizeData();
        public BankInfoData BankInfoData { get; } = new BankInfoData();
        public CreditInfoData CreditInfoData { get; } = new CreditInfoData();
        public FinancingTargetData FinancingTargetData { get; } = new FinancingTargetData();
        public MarginTargetData MarginTargetData { get; } = new MarginTargetData();
        public TokenEventPasser TokenEventPasser { get; } = new TokenEventPasser();

        #region IDepthQuoteDataCenter
        /// <summary>
        /// 行情刷新间隔(毫秒)，由系统设置的刷新间隔写入
        /// </summary>
        public int WindowIdleTime { get; set; }
        public IDepthQuoteDataStore DepthQuoteDataStore => MarketDataDeepLevelData;
        public QuoteDatePeriodSetting DatePeriodSetting { get; } = new QuoteDatePeriodSetting();
        public NativeSnapshotProgress SnapshotProgress { get; } = new NativeSnapshotProgress();
        #endregion

        /// <summary>
        /// 有账户登录时交易数据的刷新间隔(毫秒)
        /// </summary>
        public int TradeDataIdleTime { get; set; } = 100;

        /// <summary>
        /// 交易账户需修改密码时由主窗体提示
        /// </summary>
        public Action<TradeUserEntity> ShowChangePwdAction { get; set; }
        /// <summary>
        /// 云交易账户待支付或到期时由主窗体提示购买
        /// </summary>
        public Action<TradeUserEntity, string, int> ShowBuyCloudAction { get; set; }

        /// <summary>
        /// 合约属性变化后清空缓存的合约，下次取用时重新查询
        /// </summary>
        public void Reset()
        {
            ContractPropertyData.Clear();
        }
    }

    /// <summary>
    /// 把监控中心令牌的返回转给等待它的订阅者
    /// </summary>
    public class TokenEventPasser
    {
        public event Action<NativeCFMMCTradingAccountTokenRsp, RspResult> RspCFMMCTradingAccountTokenArrived;

        public void RaiseArriveEvent(NativeCFMMCTradingAccountTokenRsp rsp, RspResult result)
        {
            RspCFMMCTradingAccountTokenArrived?.Invoke(rsp, result);
        }
    }
}
