/*
 * Manages benchmark interest values for each trade account, loaded from and saved to a CSV config
 * file and split by stock or futures mode. Construction parses the file with ParseCsvFile, which
 * keeps only rows whose trade ID matches a known investor account. ConfigAccBenchmarkList is the
 * working list that Import, Append and Delete edit in place. SaveDatas writes that list back to
 * the file, then ReadDataInView builds one row per data-centre account of the current mode and
 * publishes the result to SysGlobals. GetBenchInter and SetBenchInter pair the list with the
 * mode's enable flag in the trade settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services.Trade;
using ZenleTec.Services.Model.Trade;
using ZenleTec.Services.Model.TradeAccount;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.Smart.Common.SysSetings
{
    sealed class BenchmarkInterestManager
    {
        private static readonly string ConfigPath = SystemConfig.SysBenchmarkInterestsFile;

        /// <summary>
        /// Read by the account filter and by both enable-flag helpers. Any mode other than Stock or
        /// Future shows no accounts and gives the flag as false.
        /// </summary>
        private readonly EShowTradeAccountMode mode;

        /// <summary>
        /// Set only by ReadDataInView; SaveDatas reads it right after refreshing it.
        /// </summary>
        private IEnumerable<AccBenchmarkInterest> datasInView;

        /// <summary>
        /// The chained constructor already parses the file, so this body parses it a second time
        /// and replaces the list.
        /// </summary>
        public BenchmarkInterestManager(bool isStockMode)
            : this(isStockMode ? EShowTradeAccountMode.Stock : EShowTradeAccountMode.Future)
        {            
            ConfigAccBenchmarkList = ParseCsvFile(ConfigPath);
        }

        public BenchmarkInterestManager(EShowTradeAccountMode mode)
        {
            this.mode = mode;
            ConfigAccBenchmarkList = ParseCsvFile(ConfigPath);
        }

        private static List<AccBenchmarkInterest> ParseCsvFile(string fileName)
        {
            List<AccBenchmarkInterest> list = new List<AccBenchmarkInterest>();

            // Indexes every investor account by trade ID. When two accounts share a trade ID, a
            // stock account replaces the earlier entry; otherwise the first entry stays.
            Dictionary<string, NativeTradeAccountID> dict = new Dictionary<string, NativeTradeAccountID>();
            foreach (InvestorAccountID it in TradeService.Instance.GetAllInvestorAccount(true))
            {
                NativeTradeAccountID id = it.ConverToNativeTradeAccountID();
                if (dict.TryGetValue(id.tradeId, out NativeTradeAccountID oldRowData))
                {
                    if (TradeAccountData.IsStockAccount(id))
                    {
                        dict[id.tradeId] = id;
                    }
                }
                else
                {
                    dict.Add(id.tradeId, id);
                }
            }

            // With no known accounts, the file is not read at all.
            if (dict.Count == 0)
                return list;

            // A null or empty import result returns an empty list.
            List<AccBenchmarkInterestExport> objs = CsvHelper.ImportCSV<AccBenchmarkInterestExport>(fileName);
            if (objs.IsNullOrEmpty())
                return list;

            // The first CSV row for each trade ID wins, and rows with unknown IDs are dropped.
            // Example: rows A=1.5, A=2.0 and Z=3, where only A is known, give one entry, A=1.5.
            HashSet<string> hasAdded = new HashSet<string>();
            foreach (var it in objs)
            {
                if (dict.TryGetValue(it.TradeId, out NativeTradeAccountID account))
                {
                    if (hasAdded.Add(it.TradeId))
                    {
                        list.Add(new AccBenchmarkInterest
                        {
                            TradeAccount = account,
                            BenchmarkInterest = it.BenchmarkInterest
                        });
                    }
                }
            }
            return list;
        }

        public IEnumerable<AccBenchmarkInterest> LoadDatas()
        {
            return ConfigAccBenchmarkList;
        }

        public List<AccBenchmarkInterest> ConfigAccBenchmarkList { get; set; }

        public IEnumerable<AccBenchmarkInterest> Import(string fileName)
        {
            // Imported rows go through the same account filtering as the config file.
            List<AccBenchmarkInterest> importList = ParseCsvFile(fileName);
            Dictionary<string, AccBenchmarkInterest> dict = new Dictionary<string, AccBenchmarkInterest>(importList.Count + ConfigAccBenchmarkList.Count);
            foreach (AccBenchmarkInterest it in ConfigAccBenchmarkList)
            {
                dict[it.TradeId] = it;
            }
            foreach (AccBenchmarkInterest it in importList)
            {
                AccBenchmarkInterest old;
                // The existing object is updated in place, and it is the same instance held in
                // ConfigAccBenchmarkList. Example: config A=1 plus an import of A=2 and B=3 gives
                // A=2, with B appended.
                if (dict.TryGetValue(it.TradeId, out old))
                {
                    old.BenchmarkInterest = it.BenchmarkInterest;
                }
                else
                {
                    dict.Add(it.TradeId, it);
                    ConfigAccBenchmarkList.Add(it);
                }
            }
            // Sorted by TradeId using string.CompareTo, which compares by the current culture.
            ConfigAccBenchmarkList.Sort((a, b) => a.TradeId.CompareTo(b.TradeId));

            return ConfigAccBenchmarkList;
        }

        /// <summary>
        /// Only TradeId and BenchmarkInterest are written; the account is worked out again from the
        /// trade ID when the file is read.
        /// </summary>
        public static void SaveToCsvFile(IEnumerable<AccBenchmarkInterest> datas, string fullFileName)
        {
            CsvHelper.ExportCSV(datas.Select(x => new AccBenchmarkInterestExport { TradeId = x.TradeId, BenchmarkInterest = x.BenchmarkInterest }).ToList(),
                fullFileName);
        }

        public void SaveDatas()
        {
            // The file is written before the in-memory view is rebuilt.
            SaveToCsvFile(ConfigAccBenchmarkList, ConfigPath);

            // 刷新内存中的数据
            ReadDataInView();
            // Publishes the view rows keyed by account, including the zero-valued default rows.
            // ToDictionary throws if two rows share an account.
            SysGlobals.GlAccBenchmarkInterestDic = datasInView.ToDictionary(it => it.TradeAccount);
        }

        public IEnumerable<AccBenchmarkInterest> ReadDataInView()
        {
            // ToDictionary throws if two config entries share the same TradeAccount.
            var dict = ConfigAccBenchmarkList.ToDictionary(x => x.TradeAccount, x => x);

            // A local filter that keeps only the accounts belonging to this manager's mode.
            bool Filter(NativeTradeAccountID x)
            {
                switch (mode)
                {
                    case EShowTradeAccountMode.Stock:
                        return TradeAccountData.IsStockAccount(x);
                    case EShowTradeAccountMode.Future:
                        return !TradeAccountData.IsStockAccount(x);
                    default:
                        return false;
                }
            }

            // The row order follows the data centre's trade account list.
            NativeTradeAccountID[] keys = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList().Select(x => x.GetTradeAccount()).Where(Filter).ToArray();
            var arrayData = new AccBenchmarkInterest[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                NativeTradeAccountID key = keys[i];
                // An account with no config entry gets a row with interest 0. These default rows
                // are not added to ConfigAccBenchmarkList, so they are not saved to the file.
                if (!dict.TryGetValue(key, out AccBenchmarkInterest value))
                {
                    value = new AccBenchmarkInterest
                    {
                        TradeAccount = key,
                        BenchmarkInterest = 0
                    };
                }
                arrayData[i] = value;
            }

            datasInView = arrayData;
            return datasInView;
        }

        /// <summary>
        /// Each entry is removed using the list's equality check; entries that are not found are
        /// ignored.
        /// </summary>
        public void Delete(List<AccBenchmarkInterest> accBenchmarkList)
        {
            foreach (var it in accBenchmarkList)
            {
                ConfigAccBenchmarkList.Remove(it);
            }
        }

        public void Append(List<AccBenchmarkInterest> accBenchmarkList)
        {
            var dict = new Dictionary<string, AccBenchmarkInterest>(accBenchmarkList.Count + ConfigAccBenchmarkList.Count);

            foreach (var it in ConfigAccBenchmarkList)
            {
                dict[it.TradeId] = it;
            }

            foreach (var it in accBenchmarkList)
            {
                // Unlike Import, an existing trade ID keeps its current value; only new trade IDs
                // are added.
                if (!dict.TryGetValue(it.TradeId, out AccBenchmarkInterest old))
                {
                    dict.Add(it.TradeId, it);
                    ConfigAccBenchmarkList.Add(it);
                }
            }

            ConfigAccBenchmarkList.Sort((a, b) => a.TradeId.CompareTo(b.TradeId));
        }

        public BenchInter GetBenchInter()
        {
            // Reads the enable flag from the stock or the futures order settings, depending on the
            // mode.
            bool GetEnabled()
            {
                TradeSettings tradeSettings = SysGlobals.GlSysSettings.SysTradeSettings;
                switch (mode)
                {
                    case EShowTradeAccountMode.Stock:
                        return tradeSettings.StockOrderSettings.UseBenchmarkInterests;
                    case EShowTradeAccountMode.Future:
                        return tradeSettings.PlaceOrderSettings.UseBenchmarkInterests;
                }
                return false;
            }

            // Datas is the whole config list and is not filtered by mode.
            return new BenchInter { Enabled = GetEnabled(), Datas = LoadDatas() };
        }

        public void SetBenchInter(BenchInter benchInter)
        {
            // Writes the flag into the settings for this mode and saves all trade settings. In any
            // other mode nothing is changed, but the settings are still saved.
            void SetEnabled()
            {
                TradeSettings tradeSettings = SysGlobals.GlSysSettings.SysTradeSettings;
                switch (mode)
                {
                    case EShowTradeAccountMode.Stock:
                        tradeSettings.StockOrderSettings.UseBenchmarkInterests = benchInter.Enabled;
                        break;
                    case EShowTradeAccountMode.Future:
                        tradeSettings.PlaceOrderSettings.UseBenchmarkInterests = benchInter.Enabled;
                        break;
                }
                SysGlobals.SaveSysTradeSettings(tradeSettings);
            }

            void SaveRemoteData()
            {
                IEnumerable<AccBenchmarkInterest> data = benchInter.Datas;
                // A null or empty Datas skips the save, so the file and the SysGlobals dictionary
                // stay as they were.
                if (data.IsNullOrEmpty())
                    return;

                var dict = ConfigAccBenchmarkList.ToDictionary(x => x.TradeAccount, x => x);
                foreach (var it in data)
                {
                    // Only accounts already in the config list are updated; rows for other
                    // accounts are ignored.
                    if (dict.TryGetValue(it.TradeAccount, out AccBenchmarkInterest old))
                    {
                        old.BenchmarkInterest = it.BenchmarkInterest;
                    }
                }
                SaveDatas();
            }

            // The flag is saved first, whatever the data holds.
            SetEnabled();
            SaveRemoteData();
        }

    }
}
