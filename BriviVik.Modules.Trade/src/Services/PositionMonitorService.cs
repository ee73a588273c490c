using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Common;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Trade.Views;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Trade;
using CyvaNix.Log;

namespace ZenleTec.Modules.Trade.Services
{
    /// <summary>
    /// 持仓监控服务：账户持仓与理论持仓(策略持仓+手工仓)的比对、设检查点(手工仓)和一键同步，由引擎的持仓监控完成
    /// </summary>
    [Export(typeof(IPositionMonitorService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PositionMonitorService : CNativePositionMonitorSpi, IPositionMonitorService
    {
        private CNativePositionMonitor m_NativeMonitor;
        private List<PositionMonitorData> m_AllDatas = new List<PositionMonitorData>();
        private NativeSyncModeType m_QueryMode;
        private object m_ViewModel;
        private SynchronizationContext m_UIContext;

        public PositionMonitorService()
        {
            PositionMonitorModel = new PositionMonitorModel();
            PositionMonitorCheckModel = new PositionMonitorCheckModel();
            PositionMonitorDatas = new BindingList<PositionMonitorData>();
            AccountCheckItems = new BindingList<PositionMonitorAccountCheckItem>();
            CategoryCheckItems = new BindingList<PositionMonitorCategoryCheckItem>();
            GoodsCheckItems = new BindingList<PositionMonitorGoodsCheckItem>();
            DataGridIndicatorModel = new GridIndicatorModel();
            VisibleDatas = new List<PositionMonitorData>();
            IsMatch = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler OnAccountCheckStatuChange;

        private void RaisePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #region 属性
        public PositionMonitorModel PositionMonitorModel { get; private set; }

        public PositionMonitorCheckModel PositionMonitorCheckModel { get; private set; }

        public BindingList<PositionMonitorData> PositionMonitorDatas { get; private set; }

        public BindingList<PositionMonitorAccountCheckItem> AccountCheckItems { get; private set; }

        public BindingList<PositionMonitorCategoryCheckItem> CategoryCheckItems { get; private set; }

        public BindingList<PositionMonitorGoodsCheckItem> GoodsCheckItems { get; private set; }

        public GridIndicatorModel DataGridIndicatorModel { get; private set; }

        public List<PositionMonitorData> VisibleDatas { get; set; }

        public string FilterString { get; set; }

        private string m_AccountPositionDesc, m_SysPositionDesc, m_ActivePositionDesc, m_UnsendPositionDesc, m_ManualPositionDesc;
        public string AccountPositionDesc { get { return m_AccountPositionDesc; } set { m_AccountPositionDesc = value; RaisePropertyChanged("AccountPositionDesc"); } }
        public string SysPositionDesc { get { return m_SysPositionDesc; } set { m_SysPositionDesc = value; RaisePropertyChanged("SysPositionDesc"); } }
        public string ActivePositionDesc { get { return m_ActivePositionDesc; } set { m_ActivePositionDesc = value; RaisePropertyChanged("ActivePositionDesc"); } }
        public string UnsendPositionDesc { get { return m_UnsendPositionDesc; } set { m_UnsendPositionDesc = value; RaisePropertyChanged("UnsendPositionDesc"); } }
        public string ManualPositionDesc { get { return m_ManualPositionDesc; } set { m_ManualPositionDesc = value; RaisePropertyChanged("ManualPositionDesc"); } }

        private bool m_IsMatch, m_IsNewNotMatch;
        public bool IsMatch { get { return m_IsMatch; } set { m_IsMatch = value; RaisePropertyChanged("IsMatch"); } }
        public bool IsNewNotMatch { get { return m_IsNewNotMatch; } set { m_IsNewNotMatch = value; RaisePropertyChanged("IsNewNotMatch"); } }

        /// <summary>
        /// 交易单元启动后置位：下次查询时重新检查持仓
        /// </summary>
        public bool IsNeedCheckSyncPosition { get; set; }

        /// <summary>
        /// 账户刷新后置位：下次查询前重新读取登录账户
        /// </summary>
        public bool IsNeedCheckResetAccountLoginState { get; set; }

        public Action OnRefreshShowPositionDatas { get; set; }

        public PositionMonitorModel.CheckPointConfirmDelegate CheckPointConfirmDelegateFunc { get; set; }

        public PositionMonitorModel.SyncConfirmDelegate SyncConfirmDelegateFunc { get; set; }
        #endregion

        #region 初始化与退出
        private string ConfigDir { get { return Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "positionmonitor"); } }
        private string ConfigFile { get { return Path.Combine(ConfigDir, "trademonitor.xml"); } }
        private string ManualPositionFile { get { return Path.Combine(ConfigDir, "manualposition.csv"); } }

        public void Init()
        {
            if (File.Exists(ConfigFile))
            {
                PositionMonitorModel = PositionMonitorModel.Deserializer(ConfigFile) ?? new PositionMonitorModel();
                PositionMonitorModel.ResetNewSettings();
            }
            m_NativeMonitor = new CNativePositionMonitor();
            m_NativeMonitor.RegisterSpi(this);
            RefreshAccountStates();
            if (File.Exists(ManualPositionFile))
            {
                Import(ManualPositionFile);
            }
            SetAllConfigToCore();
        }

        public void ReleaseNavive()
        {
            if (m_NativeMonitor != null)
            {
                m_NativeMonitor.Release();
                m_NativeMonitor.Dispose();
                m_NativeMonitor = null;
            }
        }

        public void CloseService()
        {
            ReleaseNavive();
            m_AllDatas = new List<PositionMonitorData>();
            PositionMonitorDatas.Clear();
            AccountCheckItems.Clear();
            CategoryCheckItems.Clear();
            GoodsCheckItems.Clear();
        }

        public void SaveConfigs()
        {
            Directory.CreateDirectory(ConfigDir);
            PositionMonitorModel.Serializer(PositionMonitorModel, ConfigFile);
        }

        public void SaveManualPositions()
        {
            Directory.CreateDirectory(ConfigDir);
            Export(ManualPositionFile);
        }

        public void SetViewModel(object viewmodel)
        {
            m_ViewModel = viewmodel;
            m_UIContext = viewmodel == null ? null : SynchronizationContext.Current;
        }
        #endregion

        #region 账户
        /// <summary>
        /// 登录账户中新加的账户加入监控(默认选中)，再把账户设置送到引擎
        /// </summary>
        public void RefreshAccountStates(List<InvestorAccountID> accounts = null)
        {
            foreach (InvestorAccountID account in accounts ?? TradeService.Instance.ReadDTLoginedInvestorAccounts().Values.ToList())
            {
                if (!PositionMonitorModel.forStartAccountInfo.Any(c => c.AccountID.Equals(account)))
                {
                    PositionMonitorModel.forStartAccountInfo.Add(new CPositionMonitorAccountInfo(account));
                }
            }
            SetAccountConfigToCore();
        }

        public BindingList<AccountState> GetSettingAccountStates()
        {
            var states = new BindingList<AccountState>();
            foreach (var info in PositionMonitorModel.forStartAccountInfo)
            {
                states.Add(new AccountState(info.AccountID) { Checked = info.Selected });
            }
            return states;
        }

        public void ApplySettingAccountStates(List<AccountState> lsAccountStates)
        {
            foreach (var state in lsAccountStates)
            {
                var info = PositionMonitorModel.forStartAccountInfo.FirstOrDefault(c => c.AccountID.Equals(state.AccountID));
                if (info != null)
                {
                    info.Selected = state.Checked;
                }
            }
            OnAccountCheckStatuChange?.Invoke(this, EventArgs.Empty);
        }

        public Dictionary<InvestorAccountID, CAccountDis> GetDtAccountDis()
        {
            var dt = new Dictionary<InvestorAccountID, CAccountDis>();
            foreach (var data in m_AllDatas)
            {
                CAccountDis dis;
                if (!dt.TryGetValue(data.accountId, out dis))
                {
                    dt[data.accountId] = dis = new CAccountDis(data.accountId);
                }
                dis.goodsItem.Add(data.goods);
            }
            return dt;
        }
        #endregion

        #region 设置送到引擎
        public void SetAllConfigToCore()
        {
            SetAccountConfigToCore();
            SetGoodsConfigToCore();
            SetSyncConfigToCore();
            SetAutoRefreshConfigToCore();
            SetRuleConfigToCore();
        }

        public void SetAccountConfigToCore()
        {
            m_NativeMonitor?.SetAccountConfig(PositionMonitorModel.forStartAccountInfo.Where(c => c.Selected).Select(c => c.AccountID.ConverToNativeInvestorAccountID()).ToList());
        }

        public void SetGoodsConfigToCore()
        {
            m_NativeMonitor?.SetGoodsConfig(PositionMonitorModel.watchGoodsList.Select(c => c.ConvertToCodeID()).ToList(), PositionMonitorModel.watchGoodsIncludeOrNot);
        }

        public void SetRuleConfigToCore()
        {
            m_NativeMonitor?.SetRuleConfig(new NativeMonitorRuleConfig { netPosRuleProducts = new List<string>(), balancePosRuleProducts = new List<string>() });
        }

        public void SetSyncConfigToCore()
        {
            var model = PositionMonitorModel;
            var config = new NativeMonitorSyncConfig()
            {
                ratio = 1.0 / ((int)model.syschronousRatio + 1.0),
                isOnlySyncNet = model.onlyNetPositionOrNot,
                orderPrice = model.entrustmentPrice,
                isUseOffset = model.usePriceOffsetOrderOrNot,
                offset = model.priceOffsetOrderNum,
                mode = model.SyncModelType,
                direction = GetSyncDirectionType(),
                isSendToAlgoCenter = model.AlgoSetting.EnableAlgo
            };
            CheckSetSyncConfigWithAlgoSetting(config, model.AlgoSetting);
            m_NativeMonitor?.SetSyncConfig(config);
        }

        /// <summary>
        /// 定时刷新；连续补单时不符合达到次数后自动同步
        /// </summary>
        public void SetAutoRefreshConfigToCore()
        {
            var model = PositionMonitorModel;
            m_NativeMonitor?.SetAutoFlushConfig(new NativeMonitorAutoFlushConfig
            {
                isAutoFlush = model.refreshOrderOrNot,
                interval = model.refreshOrderSec,
                unMatchTimes = model.continuousOrder ? model.continuousOrderNum : 0
            });
        }

        public NativeSyncDirectionType GetSyncDirectionType()
        {
            return NativeSyncDirectionType.SD_BOTH;
        }

        /// <summary>
        /// 未设置过算法交易的合约不发给算法中心
        /// </summary>
        public void CheckSetSyncConfigWithAlgoSetting(NativeMonitorSyncConfig settingConfig, GoodsAlgorithmTradeSetting setting)
        {
            if (settingConfig.isSendToAlgoCenter && setting.HaveInited)
            {
                settingConfig.algoType = 1;
                settingConfig.algoParams = ObjectToJsonStringHelper.ObjectToString(setting.Template.ConvertToApi());
            }
            else
            {
                settingConfig.isSendToAlgoCenter = false;
                settingConfig.algoType = 0;
                settingConfig.algoParams = null;
            }
        }
        #endregion

        #region 查询
        public void Query(NativeSyncModeType syncModeType)
        {
            if (m_NativeMonitor == null)
            {
                return;
            }
            if (IsNeedCheckResetAccountLoginState)
            {
                IsNeedCheckResetAccountLoginState = false;
                RefreshAccountStates();
            }
            IsNeedCheckSyncPosition = false;
            m_QueryMode = syncModeType;
            m_NativeMonitor.Query(syncModeType);
        }

        public void CallQueryAfterNSec(NativeSyncModeType syncModeType, int nSec = 3)
        {
            Task.Delay(nSec * 1000).ContinueWith(t => Query(syncModeType));
        }

        /// <summary>
        /// 按账户、品种、合约的勾选重新生成显示的数据；currentLevel之后的层级的选项重新生成
        /// </summary>
        public void Recount(EPositionMonitorCurrentLevel currentLevel)
        {
            var check = PositionMonitorCheckModel;
            if (currentLevel < EPositionMonitorCurrentLevel.Account)
            {
                check.AccountItems = m_AllDatas.Select(c => c.accountId).Distinct()
                    .Select(c => new PositionMonitorAccountCheckItem { Key = c, Code = c.Desc, IsSelected = check.IsAccountChecked(c) }).ToList();
            }
            var datas = m_AllDatas.Where(c => check.IsAccountChecked(c.accountId)).ToList();
            if (currentLevel < EPositionMonitorCurrentLevel.Category)
            {
                check.CategoryItems = datas.Select(c => GetCategory(c.goods)).Distinct()
                    .Select(c => new PositionMonitorCategoryCheckItem { Code = c, IsSelected = check.IsCategoryChecked(c) }).ToList();
            }
            datas = datas.Where(c => check.IsCategoryChecked(GetCategory(c.goods))).ToList();
            if (currentLevel < EPositionMonitorCurrentLevel.Goods)
            {
                check.GoodsItems = datas.Select(c => c.goods).Distinct()
                    .Select(c => new PositionMonitorGoodsCheckItem { Key = c, Code = c.Goods, IsSelected = check.IsGoodsChecked(c) }).ToList();
            }
            datas = datas.Where(c => check.IsGoodsChecked(c.goods) && (!PositionMonitorModel.onlyShowMismatchingOrNot || !c.matching)).ToList();
            using (PositionMonitorDatas.BatchUpdate(true))
            {
                foreach (var data in datas)
                {
                    PositionMonitorDatas.Add(data);
                }
            }
            OnRefreshShowPositionDatas?.Invoke();
        }

        // 品种：合约代码的字母部分
        private static string GetCategory(GoodsKey goods)
        {
            return new string(goods.Goods.TakeWhile(char.IsLetter).ToArray());
        }

        public void RefreshButtonTexts(NativeMonitorPositionSummary summary)
        {
            AccountPositionDesc = GetPositionDesc("账户持仓", summary.accountSummary) ?? AccountPositionDesc;
            SysPositionDesc = GetPositionDesc("系统持仓", summary.strategySingalSummary) ?? SysPositionDesc;
            ActivePositionDesc = GetPositionDesc("活动持仓", summary.strategyActiveSummary) ?? ActivePositionDesc;
            UnsendPositionDesc = GetPositionDesc("未发持仓", summary.strategyUnsendSummary) ?? UnsendPositionDesc;
            ManualPositionDesc = GetPositionDesc("手工仓", summary.manualSummary) ?? ManualPositionDesc;
        }

        private static string GetPositionDesc(string name, NativeMonitorPosInfo info)
        {
            return info == null ? null : string.Format("{0}: 多{1} 空{2} 净{3}", name, info.longPos, info.shortPos, info.netPos);
        }

        /// <summary>
        /// 引擎查询完成(手动查询或定时刷新)：在界面线程中更新数据
        /// </summary>
        public override void onAutoFlush(NativeMonitorPositionSummary summary)
        {
            if (m_UIContext != null)
            {
                m_UIContext.Post(s => RefreshDatas(summary), null);
            }
            else
            {
                RefreshDatas(summary);
            }
        }

        private void RefreshDatas(NativeMonitorPositionSummary summary)
        {
            m_AllDatas = summary.monitorPositions.Select(c => new PositionMonitorData(c, true, true)).ToList();
            bool isMatch = m_AllDatas.All(c => c.matching);
            if (!isMatch && IsMatch)
            {
                IsNewNotMatch = true;
            }
            IsMatch = isMatch;
            Recount(EPositionMonitorCurrentLevel.None);
            RefreshButtonTexts(summary);
            (m_ViewModel as PositionMonitorViewModel)?.OnQueryComplete(m_QueryMode);
        }

        public void IgnoreNewNotMatch()
        {
            IsNewNotMatch = false;
        }
        #endregion

        #region 手工仓与同步
        private static List<NativeOneKeySync> ToNative(List<KeyValuePair<InvestorAccountID, GoodsKey>> lsAccountGoods)
        {
            return lsAccountGoods.Select(c => new NativeOneKeySync { tid = c.Key.ConverToNativeInvestorAccountID(), codeId = c.Value.ConvertToCodeID() }).ToList();
        }

        public List<NativeManualPosition> GetManualPositions()
        {
            return m_NativeMonitor == null ? new List<NativeManualPosition>() : m_NativeMonitor.GetManualPositions();
        }

        public void SetManualPosition(List<NativeManualPosition> clr_manualpositions)
        {
            m_NativeMonitor?.SetManualPositions(clr_manualpositions);
        }

        /// <summary>
        /// 设检查点：手工仓设为使理论持仓与账户持仓一致(引擎经 CheckPointConfirmDelegateFunc 确认)
        /// </summary>
        public string SetManualPosition(List<KeyValuePair<InvestorAccountID, GoodsKey>> lsAccountGoods)
        {
            NativeError error = m_NativeMonitor.SetCheckPoint(ToNative(lsAccountGoods));
            return error.Succcess ? string.Empty : error.note;
        }

        public string DeleteManualPosition(List<KeyValuePair<InvestorAccountID, GoodsKey>> lsAccountGoods)
        {
            SetManualPosition(ToNative(lsAccountGoods).Select(c => new NativeManualPosition { tid = c.tid, codeId = c.codeId, posInfo = new NativeMonitorPosInfo() }).ToList());
            return string.Empty;
        }

        public string OneKeySync(NativeMonitorSyncConfig syncConfig)
        {
            return OneKeySync(m_AllDatas.Where(c => !c.matching).Select(c => new KeyValuePair<InvestorAccountID, GoodsKey>(c.accountId, c.goods)).ToList(), syncConfig);
        }

        public string OneKeySync(List<KeyValuePair<InvestorAccountID, GoodsKey>> lsAccountGoods, NativeMonitorSyncConfig syncConfig)
        {
            NativeError error = m_NativeMonitor.OneKeySync(ToNative(lsAccountGoods), syncConfig);
            return error.Succcess ? string.Empty : error.note;
        }

        public override bool onSyncConfirm(List<NativeMonitorOrder> srcOrders, ref List<NativeMonitorOrder> destOrders, bool hasRuleInvalid, List<string> errs)
        {
            var func = SyncConfirmDelegateFunc;
            return func != null && func(srcOrders, destOrders, hasRuleInvalid, errs);
        }

        public override bool onCheckPointConfirm(List<NativeCheckPointSettingInfo> srcInfos, List<string> errs, ref List<NativeCheckPointSettingInfo> destInfos)
        {
            var func = CheckPointConfirmDelegateFunc;
            return func != null && func(srcInfos, errs, destInfos);
        }

        public override void onSendMsg(List<string> sendMsg, bool isAuto)
        {
            foreach (string msg in sendMsg)
            {
                Logger.Info(string.Format("持仓监控{0}同步: {1}", isAuto ? "自动" : "", msg));
            }
        }

        /// <summary>
        /// 手工仓文件：账户,合约,多头,空头
        /// </summary>
        public string Import(string strFilePath)
        {
            var accounts = TradeService.Instance.ReadDTLoginedInvestorAccounts();
            var positions = new List<NativeManualPosition>();
            var errors = new StringBuilder();
            foreach (string line in File.ReadAllLines(strFilePath, Encoding.UTF8).Skip(1).Where(c => c.Trim().Length > 0))
            {
                string[] items = line.Split(',');
                InvestorAccountID account;
                long longPos, shortPos;
                NativeCodeID codeId = items.Length < 4 ? new NativeCodeID() : GoodsPropertyService.Instance.GetCodeidByCodeExchange(items[1]);
                if (items.Length < 4 || !accounts.TryGetValue(items[0], out account) || codeId.id == 0 || !long.TryParse(items[2], out longPos) || !long.TryParse(items[3], out shortPos))
                {
                    errors.AppendLine("无效行: " + line);
                    continue;
                }
                positions.Add(new NativeManualPosition { tid = account.ConverToNativeInvestorAccountID(), codeId = codeId, posInfo = new NativeMonitorPosInfo { longPos = longPos, shortPos = shortPos, netPos = longPos - shortPos } });
            }
            SetManualPosition(positions);
            return errors.ToString();
        }

        public string Export(string strFilePath)
        {
            var lines = new List<string> { "账户,合约,多头,空头" };
            foreach (var pos in GetManualPositions())
            {
                lines.Add(string.Join(",", InvestorAccountID.GetNativeAccountKey(pos.tid), new GoodsKey(pos.codeId).GoodsEx, pos.posInfo.longPos, pos.posInfo.shortPos));
            }
            File.WriteAllLines(strFilePath, lines, Encoding.UTF8);
            return string.Empty;
        }
        #endregion
    }
}
