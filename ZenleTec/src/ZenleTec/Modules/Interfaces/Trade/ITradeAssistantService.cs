/*
 * Declares the trade assistant contract. It holds a config and a model, and keeps separate
 * bindable account and goods lists for opening and for closing. Parameterless calls cover
 * settings, saving, start/stop and shutdown. DuplicateAddBatch merges GoodsKey lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Interfaces.Trade
{
    /// <summary>
    /// 交易助手
    /// </summary>
    public interface ITradeAssistantService
    {
        TradeAssistantConfig AssistantConfig { get; set; }

        TradeAssistantModel AssistantModel { get; set; }

        BindingList<AccountState> OpenAccounts { get; set; }

        BindingList<AccountState> CloseAccounts { get; set; }

        BindingList<GoodsKey> OpenGoods { get; set; }

        BindingList<GoodsKey> CloseGoods { get; set; }

        bool IsNeedCheckResetAccountLoginState { get; set; }

        void InitSettingToCore();

        void ResetWindowSetting();

        void CloseService();

        void StartOrStop();

        void SetSettingsToCLR();

        void ApplySetting();

        void SaveConfigToFile();

        void ArgsChanged();

        /// <summary>
        /// The value is a function that receives the work to run as its Action argument.
        /// </summary>
        Action<Action> UIUpdate { get; set; }

        /// <summary>
        /// Adds the items of addItems that source lacks and returns whether any was added.
        /// </summary>
        bool DuplicateAddBatch(IList<GoodsKey> source, IList<GoodsKey> addItems);
    }
}
