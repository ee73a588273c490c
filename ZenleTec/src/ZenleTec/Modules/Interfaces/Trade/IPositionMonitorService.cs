/*
 * Declares the position monitor contract. It exposes bindable lists of monitor rows and of
 * account, category and goods check items, along with summary description strings and match flags.
 * A group of Set...ToCore methods takes no arguments. Manual position, one-key sync, import and
 * export operations take account/goods pairs, a sync config or a file path, and return a string.
 * Confirmation before check points and syncs is supplied through the two delegate properties at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Trade
{
    /// <summary>
    /// 持仓监控
    /// </summary>
    public interface IPositionMonitorService
    {
        event PropertyChangedEventHandler PropertyChanged;

        PositionMonitorModel PositionMonitorModel { get; }

        PositionMonitorCheckModel PositionMonitorCheckModel { get; }

        BindingList<PositionMonitorData> PositionMonitorDatas { get; }

        BindingList<PositionMonitorAccountCheckItem> AccountCheckItems { get; }

        BindingList<PositionMonitorCategoryCheckItem> CategoryCheckItems { get; }
       
        BindingList<PositionMonitorGoodsCheckItem> GoodsCheckItems { get; }

        GridIndicatorModel DataGridIndicatorModel { get; }

        /// <summary>
        /// This is a plain List rather than a BindingList, so changes to its contents raise no
        /// ListChanged events.
        /// </summary>
        List<PositionMonitorData> VisibleDatas { get; set; }

        string FilterString { get; set; }

        string AccountPositionDesc { get; set; }

        string SysPositionDesc { get; set; }

        string ActivePositionDesc { get; set; }

        string UnsendPositionDesc { get; set; }

        string ManualPositionDesc { get; set; }

        bool IsMatch { get; set; }
        
        bool IsNewNotMatch { get; set; }

        bool IsNeedCheckSyncPosition { get; set; }

        bool IsNeedCheckResetAccountLoginState { get; set; }

        void IgnoreNewNotMatch();
       
        /// <summary>
        /// The accounts parameter defaults to null, so callers may call this with no arguments.
        /// </summary>
        void RefreshAccountStates(List<InvestorAccountID> accounts = null);

        BindingList<AccountState> GetSettingAccountStates();

        void ApplySettingAccountStates(List<AccountState> lsAccountStates);

        void RefreshButtonTexts(NativeMonitorPositionSummary summary);

        Dictionary<InvestorAccountID, CAccountDis> GetDtAccountDis();

        void ReleaseNavive();

        void SaveConfigs();

        void SaveManualPositions();

        event EventHandler OnAccountCheckStatuChange;

        void Init();

        void CloseService();

        void SetRuleConfigToCore();

        void Recount(EPositionMonitorCurrentLevel currentLevel);

        Action OnRefreshShowPositionDatas { get; set; }

        void SetAllConfigToCore();
        
        void SetAccountConfigToCore();

        void SetGoodsConfigToCore();

        NativeSyncDirectionType GetSyncDirectionType();

        void CheckSetSyncConfigWithAlgoSetting(NativeMonitorSyncConfig settingConfig, Entities.TradeUnit.GoodsAlgorithmTradeSetting setting);

        void SetSyncConfigToCore();

        void SetAutoRefreshConfigToCore();

        void Query(NativeSyncModeType syncModeType);

        /// <summary>
        /// nSec defaults to 3, so CallQueryAfterNSec(mode) is the same as CallQueryAfterNSec(mode,
        /// 3).
        /// </summary>
        void CallQueryAfterNSec(NativeSyncModeType syncModeType, int nSec =3);

        /// <summary>
        /// Unlike the overload below, this one takes NativeManualPosition entries and returns
        /// nothing.
        /// </summary>
        void SetManualPosition(List<NativeManualPosition> clr_manualpositions);

        /// <summary>
        /// Pairs are KeyValuePair&lt;InvestorAccountID, GoodsKey&gt; entries in a list, so one
        /// account may appear with several goods.
        /// </summary>
        string SetManualPosition(List<KeyValuePair<InvestorAccountID, GoodsKey>> lsAccountGoods);

        string DeleteManualPosition(List<KeyValuePair<InvestorAccountID, GoodsKey>> lsAccountGoods);

        string OneKeySync(NativeMonitorSyncConfig syncConfig);

        /// <summary>
        /// Same as the overload above, but it also narrows the call to the listed account/goods
        /// pairs.
        /// </summary>
        string OneKeySync(List<KeyValuePair<InvestorAccountID, GoodsKey>> lsAccountGoods, NativeMonitorSyncConfig syncConfig);

        string Import(string strFilePath);

        string Export(string strFilePath);

        List<NativeManualPosition> GetManualPositions();

        void SetViewModel(object viewmodel);

        /// <summary>
        /// Both delegate types are nested in PositionMonitorModel, so the signature a handler must
        /// match is defined there.
        /// </summary>
        PositionMonitorModel.CheckPointConfirmDelegate CheckPointConfirmDelegateFunc { get; set; }

        PositionMonitorModel.SyncConfirmDelegate SyncConfirmDelegateFunc { get; set; }
    }

    
}
