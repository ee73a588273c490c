/*
 * Reads and saves per-account user-defined order multiples, and the setting that switches them on,
 * for stock or futures accounts according to the mode given at construction. GetDatas pairs each
 * account in scope with its configured multiple and, when found, its trade user from the cached
 * dictionary. LoadUsers or GetDatasAfterReload must therefore run first, or the lookup throws on
 * the null dictionary. GetTradeMulti and SetTradeMulti move the switch and the multiples together
 * as one TradeMulti value: the switch goes to the system trade settings and the multiples to the
 * trade account config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services.Common;
using BriviVik.Modules.Services.Futures;

namespace DalnoTia.Modules.Trader.Services
{
    /// <summary>
    /// One account paired with its multiple, as read from or written to the trade account config.
    /// </summary>
    public sealed class AccMulti
    {
        public NativeTradeAccountID Acc { get; set; }

        public double Multi { get; set; }
    }

    public class TradeMulti
    {
        public bool Enabled { get; set; }

        public IEnumerable<AccMulti> Datas { get; set; }
    }

    public class TradeMultiManager
    {
        /// <summary>
        /// Keyed by AccountIndex and looked up by an account's userId. ToDictionary throws if two
        /// users share an index.
        /// </summary>
        private Dictionary<NativeInterLoginId, TradeUserEntity> tradeUsersDict = null;

        /// <summary>
        /// Tested with HasFlag when filtering accounts but by exact value when reading or writing
        /// the switch. A combined Stock and Future mode therefore lists both kinds of account,
        /// reads the switch as false and writes none.
        /// </summary>
        private readonly EShowTradeAccountMode mode;

        public TradeMultiManager(EShowTradeAccountMode mode)
        {
            this.mode = mode;
        }

        public void LoadUsers()
        {
            ReloadUsers();
        }

        private void ReloadUsers()
        {
            tradeUsersDict = TradeUserData
                .GetTradeUserEntityList(false)
                .ToDictionary(x => x.AccountIndex, x => x);
        }

        /// <summary>
        /// Materialised with ToArray so the filter runs once per call. Stock accounts pass only
        /// when the Stock flag is set, and all others only when the Future flag is set.
        /// </summary>
        private IEnumerable<TradeAccountEntity> GetTradeAccounts()
        {
            return DataManager
                .Instance
                .DataCenter
                .TradeAccountData
                .GetTradeAccountList()
                .Where(x => x.IsStockAccount ? mode.HasFlag(EShowTradeAccountMode.Stock) : mode.HasFlag(EShowTradeAccountMode.Future))
                .ToArray();
        }

        public IEnumerable<TradeAccDefMultipleEntity> GetDatasAfterReload()
        {
            ReloadUsers();
            return GetDatas();
        }

        public IEnumerable<TradeAccDefMultipleEntity> GetDatas()
        {
            List<TradeAccDefMultipleEntity> ret = new List<TradeAccDefMultipleEntity>();
            foreach (var trAccEntity in GetTradeAccounts())
            {
                var trAcc = trAccEntity.GetTradeAccount();

                var defMult = new TradeAccDefMultipleEntity
                {
                    TradeAccountEntity = trAccEntity,
                    MultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(trAcc)
                };
                if (tradeUsersDict.TryGetValue(trAcc.userId, out var tradeUserEntity))
                {
                    defMult.TradeUserEntity = tradeUserEntity;
                }

                ret.Add(defMult);
            }
            return ret;
        }

        public TradeMulti GetTradeMulti()
        {
            bool GetEnabled()
            {
                var sysTradeSettings = SysGlobals.GlSysSettings.SysTradeSettings;
                switch (mode)
                {
                    case EShowTradeAccountMode.Stock:
                        return sysTradeSettings.StockOrderSettings.UseAccountUserDefMultiple;

                    case EShowTradeAccountMode.Future:
                        return sysTradeSettings.PlaceOrderSettings.UseAccountUserDefMultiple;
                    default:
                        return false;
                }
            }
            IEnumerable<AccMulti> GetSimpleDatas()
            {
                return GetTradeAccounts().Select(x =>
                {
                    var tAcc = x.GetTradeAccount();
                    return new AccMulti
                    {
                        Acc = tAcc,
                        Multi = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tAcc)
                    };
                }).ToArray();
            };

            return new TradeMulti
            {
                Enabled = GetEnabled(),
                Datas = GetSimpleDatas(),
            };
        }

        public void SetTradeMulti(TradeMulti tradeMulti)
        {
            void SetEnabled()
            {
                var sysTradeSettings = SysGlobals.GlSysSettings.SysTradeSettings;
                switch (mode)
                {
                    case EShowTradeAccountMode.Stock:
                        sysTradeSettings.StockOrderSettings.UseAccountUserDefMultiple = tradeMulti.Enabled;
                        break;

                    case EShowTradeAccountMode.Future:
                        sysTradeSettings.PlaceOrderSettings.UseAccountUserDefMultiple = tradeMulti.Enabled;
                        break;
                }
                // Settings are saved even when mode matches neither case, in which case this
                // method changes nothing in them.
                SysGlobals.SaveSysTradeSettings(sysTradeSettings);
            }

            void SaveSimpleDatas(IEnumerable<AccMulti> items)
            {
                // A null or empty set writes no multiples, but the switch has already been saved
                // by this point.
                if (items.IsNullOrEmpty())
                    return;

                // Every SetMulti runs through the update scope, which the using block disposes
                // after the last item or on an exception.
                using (TradeAccountConfig.UpdateScope scope = DataManager.Instance.TradeAccountConfig.CreateUpdateScope())
                {
                    items.ForEach(x =>
                    {
                        scope.Execute(() =>
                        {
                            DataManager.Instance.TradeAccountConfig.SetMulti(x.Acc, x.Multi);
                        });
                    });
                }
            }

            SetEnabled();
            SaveSimpleDatas(tradeMulti.Datas);
        }
    }
}
