using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using torsafen;
using BriviVik.Common;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Services;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Trade;
using CyvaNix.Log;

namespace ZenleTec.Modules.Trade.Services
{
    /// <summary>
    /// 交易助手服务：开仓单与平仓单各一份未成交单处理设置(撤单、撤单后重发)，存于用户配置，
    /// 送到引擎的交易助手，由引擎监控委托并撤单重发
    /// </summary>
    [Export(typeof(ITradeAssistantService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TradeAssistantService : ITradeAssistantService
    {
        public TradeAssistantService()
        {
            AssistantConfig = new TradeAssistantConfig();
            AssistantModel = new TradeAssistantModel();
            OpenAccounts = new BindingList<AccountState>();
            CloseAccounts = new BindingList<AccountState>();
            OpenGoods = new BindingList<GoodsKey>();
            CloseGoods = new BindingList<GoodsKey>();
        }

        #region 属性
        public TradeAssistantConfig AssistantConfig { get; set; }

        public TradeAssistantModel AssistantModel { get; set; }

        public BindingList<AccountState> OpenAccounts { get; set; }

        public BindingList<AccountState> CloseAccounts { get; set; }

        public BindingList<GoodsKey> OpenGoods { get; set; }

        public BindingList<GoodsKey> CloseGoods { get; set; }

        /// <summary>
        /// 账户刷新后置位：窗口下次打开时重新读取登录账户
        /// </summary>
        public bool IsNeedCheckResetAccountLoginState { get; set; }

        public Action<Action> UIUpdate { get; set; }

        private string ConfigFile { get { return Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "tradeassistant.xml"); } }
        #endregion

        #region 启动与退出
        /// <summary>
        /// 读取保存的设置送到引擎，上次退出时在运行则再次启动
        /// </summary>
        public void InitSettingToCore()
        {
            if (File.Exists(ConfigFile))
            {
                AssistantConfig = TradeAssistantConfig.Deserialize(ConfigFile) ?? new TradeAssistantConfig();
            }
            AssistantModel.TradeAssistantOpened = AssistantConfig.TradeAssistantOpened;
            AssistantModel.OpenSetting.CopyFrom(AssistantConfig.OpenOrderAssistantSetting);
            AssistantModel.CloseSetting.CopyFrom(AssistantConfig.CloseOrderAssistantSetting);
            SetSettingToCore(AssistantConfig.OpenOrderAssistantSetting, NativeTradeHelperSettingsType.OPEN_ORDER);
            SetSettingToCore(AssistantConfig.CloseOrderAssistantSetting, NativeTradeHelperSettingsType.CLOSE_ORDER);
            StartOrStop();
        }

        public void CloseService()
        {
            TradeHelperService.Instance.CloseMonitor(NativeTradeHelperSettingsType.OPEN_ORDER);
            TradeHelperService.Instance.CloseMonitor(NativeTradeHelperSettingsType.CLOSE_ORDER);
        }

        /// <summary>
        /// 按运行状态和各自的启用设置启动或停止开仓单、平仓单的监控
        /// </summary>
        public void StartOrStop()
        {
            StartOrStop(AssistantConfig.OpenOrderAssistantSetting, NativeTradeHelperSettingsType.OPEN_ORDER);
            StartOrStop(AssistantConfig.CloseOrderAssistantSetting, NativeTradeHelperSettingsType.CLOSE_ORDER);
        }

        private void StartOrStop(CTradeAssistantSetting setting, NativeTradeHelperSettingsType type)
        {
            if (AssistantConfig.TradeAssistantOpened && setting.EnabledStart)
            {
                TradeHelperService.Instance.StartMonitor(type);
            }
            else
            {
                TradeHelperService.Instance.CloseMonitor(type);
            }
        }
        #endregion

        #region 窗口
        /// <summary>
        /// 窗口打开时(其设置页已绑定界面设置)：账户列表为当前登录账户(根节点为所有账户)，商品为界面设置的商品
        /// </summary>
        public void ResetWindowSetting()
        {
            IsNeedCheckResetAccountLoginState = false;
            AssistantModel.TradeAssistantOpened = AssistantConfig.TradeAssistantOpened;
            ResetList(OpenAccounts, GetAccountStates(AssistantModel.OpenSetting));
            ResetList(CloseAccounts, GetAccountStates(AssistantModel.CloseSetting));
            ResetList(OpenGoods, AssistantModel.OpenSetting.watchGoodsList);
            ResetList(CloseGoods, AssistantModel.CloseSetting.watchGoodsList);
            AssistantModel.EnableSaveConfig = false;
        }

        private static void ResetList<T>(BindingList<T> list, IEnumerable<T> items)
        {
            lock (list)
            {
                list.Clear();
                foreach (var item in items.ToList())
                {
                    list.Add(item);
                }
            }
        }

        private static List<AccountState> GetAccountStates(CTradeAssistantSetting setting)
        {
            var all = new AccountState();
            var states = new List<AccountState> { all };
            foreach (InvestorAccountID account in TradeService.Instance.ReadDTLoginedInvestorAccounts().Values)
            {
                var info = setting.accountInfo.FirstOrDefault(c => c.TradeAccountKey == account.Key);
                states.Add(new AccountState(account) { ParentID = all.UID, Checked = info != null && info.IsSelect });
            }
            all.Checked = states.Count > 1 && states.Skip(1).All(c => c.Checked);
            return states;
        }

        /// <summary>
        /// 界面改动后：账户勾选和商品写回界面设置，与保存的设置不同才可保存
        /// </summary>
        public void ArgsChanged()
        {
            ReadLists();
            AssistantModel.EnableSaveConfig = !AssistantModel.OpenSetting.Equals(AssistantConfig.OpenOrderAssistantSetting)
                || !AssistantModel.CloseSetting.Equals(AssistantConfig.CloseOrderAssistantSetting);
        }

        private void ReadLists()
        {
            ReadLists(AssistantModel.OpenSetting, OpenAccounts, OpenGoods);
            ReadLists(AssistantModel.CloseSetting, CloseAccounts, CloseGoods);
        }

        private static void ReadLists(CTradeAssistantSetting setting, BindingList<AccountState> accounts, BindingList<GoodsKey> goods)
        {
            lock (accounts)
            {
                setting.accountInfo = accounts.Where(c => c.AccountID != null)
                    .Select(c => new CTradeAssistantAccountInfo(c.AccountID) { IsSelect = c.Checked }).ToList();
            }
            setting.watchGoodsList = goods.ToList();
        }

        /// <summary>
        /// 界面设置送到引擎
        /// </summary>
        public void SetSettingsToCLR()
        {
            ReadLists();
            SetSettingToCore(AssistantModel.OpenSetting, NativeTradeHelperSettingsType.OPEN_ORDER);
            SetSettingToCore(AssistantModel.CloseSetting, NativeTradeHelperSettingsType.CLOSE_ORDER);
        }

        /// <summary>
        /// 界面设置成为保存的设置并写入文件
        /// </summary>
        public void ApplySetting()
        {
            AssistantConfig.OpenOrderAssistantSetting.CopyFrom(AssistantModel.OpenSetting);
            AssistantConfig.CloseOrderAssistantSetting.CopyFrom(AssistantModel.CloseSetting);
            AssistantConfig.TradeAssistantOpened = AssistantModel.TradeAssistantOpened;
            SaveConfigToFile();
        }

        public void SaveConfigToFile()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            TradeAssistantConfig.Serialize(AssistantConfig, ConfigFile);
        }

        /// <summary>
        /// 把source里还没有的商品加入，返回是否加入了商品
        /// </summary>
        public bool DuplicateAddBatch(IList<GoodsKey> source, IList<GoodsKey> addItems)
        {
            bool added = false;
            foreach (var goods in addItems)
            {
                if (goods != null && !source.Any(c => c.Equals(goods)))
                {
                    source.Add(goods);
                    added = true;
                }
            }
            return added;
        }
        #endregion

        #region 设置送到引擎
        /// <summary>
        /// 1秒不成交即撤单是延时1秒的撤单；撤单后重发按最新价(可偏移)、原委托价偏移或涨跌停价。
        /// 账户送勾选的账户(启动时送设置，账户尚未登录，所以不限已登录的)
        /// </summary>
        private void SetSettingToCore(CTradeAssistantSetting setting, NativeTradeHelperSettingsType type)
        {
            var known = TradeService.Instance.GetAllInvestorAccount(false);
            var settings = new NativeTradeHelperSettings
            {
                bMonitorOtherFlag = setting.watchOtherbillOrNot,
                bMonitorModelFlag = setting.watchPatternOrder,
                stResendLimit = new NativeResendLimit { bResendLimitFlag = setting.retryOrNot, nReSendLimitNum = setting.retryNum },
                stCancelOrderSettings = new NativeCancelOrderSettings
                {
                    stDelayCancel = new NativeDelayCancel
                    {
                        bDelayCancelFlag = setting.afterOneSecCancelOrNot || setting.delayCancelOrderOrNot,
                        nDelayCancelSecond = setting.afterOneSecCancelOrNot ? 1 : setting.delayCancelOrderSec
                    },
                    stPriceCancel = new NativePriceCancel
                    {
                        bPriceCancelFlag = !setting.afterOneSecCancelOrNot && setting.priceCancelOrderOrNot,
                        nPriceCancelOffset = setting.priceCancelOrderJumpNum
                    }
                },
                stCancelOrderSuccessSettings = new NativeCancelOrderSuccessSettings
                {
                    enSettingType = setting.afterCancelNoOpOrNot ? NativeCancelSuccessSettingType.CANCEL_SUCCESS_SETTING_NONE : NativeCancelSuccessSettingType.CANCEL_SUCCESS_SETTING_RESEND,
                    stResendPriceSetting = new NativeResendPriceSetting
                    {
                        enPriceSettingType = setting.afterCancelNewPriceOneOrNot ? NativeResendPriceSettingType.RESEND_SETTING_CURRENT_PRICE
                            : setting.afterCancelNewPriceTwoOrNot ? NativeResendPriceSettingType.RESEND_SETTING_CONSIGN_PRICE
                            : NativeResendPriceSettingType.RESEND_SETTING_LIMIT_PRICE,
                        stCurrentPriceSetting = new NativeCurrentPriceSetting
                        {
                            bCurrentPriceOffsetFlag = setting.afterCancelNewPriceOneAndOffsetOrNot,
                            nCurrentPriceOffset = setting.afterCancelNewPriceOneJumpNum
                        },
                        stConsignPriceSetting = new NativeConsignPriceSetting { nConsignPriceOffset = setting.afterCancelNewPriceTwoJumpNum }
                    }
                },
                bGoodsRangeFlag = setting.watchGoodsIncludeOrNot,
                bProductFilterFlag = setting.filterbyGoodsCategory,
                vecTradeHelperGoods = setting.watchGoodsList.Select(c => new NativeTraderHelperGoods { stICodeID = c.ConvertToCodeID() }).ToArray(),
                vecTradeHelperAccount = setting.accountInfo.Where(c => c.IsSelect)
                    .Select(c => known.FirstOrDefault(a => a.Key == c.TradeAccountKey))
                    .Where(c => c != null)
                    .Select(c => new NativeTraderHelperAccount { InvestorAccountID = c.ConverToNativeInvestorAccountID() }).ToArray()
            };
            if (!TradeHelperService.Instance.SetSettings(settings, type))
            {
                Logger.Info($"交易助手: {type} 设置送到引擎失败");
            }
        }
        #endregion
    }
}
