/*
 * Adds the accounts or instruments chosen in the add-data dialog as data sources on the native
 * report object, then registers the resulting units in the view model. ImportData only awaits
 * AddDataSrcAsync. For local trade records the work is grouped by account groups; for other record
 * types it is grouped by account and then by goods group within each account. Each unit of work
 * builds a NativeInvestTaskInfo, runs AddDataSrc on a worker thread and, on success, stores the
 * returned source ID in m_mapDataSrcIDAndTradeSolutionName and in that group's EmptyUnitArg.
 * Groups with at least one source go into dicGroupKey, m_mapGroupKeys and
 * CheckWeightMapAddGroupKey, and are finally passed together to AddEmptyUnits.
 */
namespace ZenleTec.Modules.Rpt.Views
{
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using LanroVik;
    using BriviVik.Common;
    using ZenleTec.Modules.Entities;
    using ZenleTec.Modules.Entities.Rpt;
    using ZenleTec.Modules.Entities.TradeUnit;
    using ZenleTec.Modules.Interfaces.Rpt;
    using ZenleTec.Services.GoodsProperty;
    using ZenleTec.Services.Model.GoodsProperty;
    using CyvaNix;

    public partial class PortfolioReportViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// 添加数据窗体确定后：把选中账户的交易数据加为数据源
        /// </summary>
        public async void ImportData(TradeDataLoadModel vm)
        {
            // ImportData returns void, so a caller that must wait for the sources, or observe
            // their exceptions, has to await AddDataSrcAsync directly.
            await AddDataSrcAsync(vm);
        }

        /// <summary>
        /// Each AddDataSrc call is awaited before the next one starts, so the shared SrcID, error
        /// and maps are written by only one call at a time.
        /// </summary>
        public async Task AddDataSrcAsync(TradeDataLoadModel vm)
        {
            LoadStatusInfo = "添加数据源...";
            GoodsTradeSetting tradeSetting = new GoodsTradeSetting();
            // Only the goods branch fills this, by ref, for each instrument; in the local branch
            // it stays null when passed to GetCategoryTradeSetting.
            torsafen.NativeCategoryID categoryId = null;
            // Written by ref inside the worker lambda and read only after the await, where it
            // becomes the key of the source maps.
            int SrcID = 0;
            torsafen.NativeGroupKey groupkey = null;
            torsafen.NativeError error = null;
            // Holds only groups that received at least one source; Dictionary.Add throws if the
            // same group key is produced twice.
            Dictionary<torsafen.NativeGroupKey, EmptyUnitArg> dicGroupKey = new Dictionary<torsafen.NativeGroupKey, EmptyUnitArg>();

            #region
            EmptyUnitArg emptyUnitArg = null;
            UnitNameBaseModel unitModel = null;
            // InitCapital is scaled by 10000, e.g. InitCapital 50 gives dMaxCash 500000.
            double dMaxCash = vm.InitCapital * 10000;
            int iFlags = 0;
            if (vm.IsUseAccountCapital)
            {
                // Bit 8 of reportFlags is set only when the dialog chose to use the account
                // capital.
                iFlags |= 8;
            }
            if (vm.SelectedRecordType == torsafen.NativeTradingDataReqFlag.TDR_Local)
            {
                List<KeyValuePair<string, List<torsafen.NativeTradeAccountID>>> dtIDS = vm.GetAccountUnits();
                // The progress denominator counts accounts across all groups, e.g. groups of 3 and
                // 1 accounts give 4, so each call advances the status by 25%.
                int countIds = dtIDS.Sum(c => c.Value.Count);
                double dProgress = 0;
                foreach (KeyValuePair<string, List<torsafen.NativeTradeAccountID>> data in dtIDS)
                {
                    // The group key for a local unit uses the group name both as its account part
                    // and as its unit name.
                    groupkey = GetNewGroupKey(StrWsTradeData, data.Key, data.Key);
                    unitModel = new UnitNameBaseModel(groupkey);
                    emptyUnitArg = new EmptyUnitArg();
                    foreach (torsafen.NativeTradeAccountID id in data.Value)
                    {
                        torsafen.NativeInvestTaskInfo item = new torsafen.NativeInvestTaskInfo();
                        item.reportFlags = iFlags;
                        item.flags = vm.IntFlags;
                        item.accountID = id;
                        item.dMaxCash = dMaxCash;
                        item.layerFlag = vm.GoodsDataSetting.GetLayerFlag();
                        item.dataRange = vm.DataRangeSetting.DataRange.ConverToNative(vm.GoodsDataSetting, true, false);
                        tradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryId).DefaultTradeSetting, true, true, true);
                        tradeSetting.CurrentPercent = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;
                        item.goodSetting = tradeSetting.ConvertToNativeInstrumentTradeSetting();
                        item.sources = vm.SourceItems;
                        item.groupKey = groupkey;

                        // AddDataSrc runs on a thread-pool thread; error and SrcID are assigned
                        // inside the lambda and read only after the await returns.
                        await Task.Run(() =>
                        {
                            error = m_NativeReportCombo.AddDataSrc(item, ref SrcID);
                        });
                        // Progress advances whether or not the call succeeded.
                        double dTmp = ++dProgress;
                        double dvalue = dTmp / countIds;
                        LoadStatusInfo = string.Format("添加数据源进度：{0:P2}", dvalue);
                        // A failed source is only logged, so it gets no map entry and adds nothing
                        // to the group.
                        if (!error.Succcess)
                        {
                            CyvaNix.Log.Logger.Info("投资分析添加交易数据：" + error.note);
                        }
                        else
                        {
                            string strTradeSolutionName = id.tradeId;
                            // Local sources carry no GoodsSettingModel; Add throws if the native
                            // side returns a source ID that is already in the map.
                            m_mapDataSrcIDAndTradeSolutionName.Add(SrcID, new UnitNameAndGoodsSetting(groupkey.workspace_name, unitModel, null, strTradeSolutionName));
                            // The goods key of a local source holds only the account's tradeId.
                            emptyUnitArg.GoodsIdPairs.Add(new KeyValuePair<GoodsKey, int>(new GoodsKey() { Goods = id.tradeId }, SrcID));
                        }
                    }

                    // Groups with no successful source are dropped, so AddEmptyUnits never
                    // receives an empty group.
                    if (emptyUnitArg.GoodsIdPairs.Count > 0)
                    {
                        dicGroupKey.Add(groupkey, emptyUnitArg);
                        m_mapGroupKeys.Add(UnitNameBaseModel.GetFileName(groupkey), new PortfolioReportUnitItem(groupkey));
                        CheckWeightMapAddGroupKey(groupkey);
                    }
                }
            }
            else
            {
                List<KeyValuePair<string, List<GoodsKey>>> dicGoodsKeys = vm.GetGoodsUnits();
                // Accounts listed in DisAccountItems get the sources without the "非本机" entry; all
                // other accounts get SourceItems unchanged.
                List<string> allCodeCat = vm.SourceItems.Where((c) => !"非本机".Equals(c)).ToList();
                List<string> lsSource = null;
                // In this branch progress is counted per account, not per instrument.
                int countIds = vm.DtAccountItems.Count;
                double dProgress = 0;
                foreach (KeyValuePair<string, torsafen.NativeTradeAccountID> accountIt in vm.DtAccountItems)
                {
                    torsafen.NativeTradeAccountID accountID = accountIt.Value;
                    lsSource = vm.DisAccountItems != null && vm.DisAccountItems.Contains(accountID) ? allCodeCat : vm.SourceItems;
                    {
                        List<KeyValuePair<string, List<GoodsKey>>> goodUnits = vm.GetGoodsUnits(dicGoodsKeys, accountIt.Key);
                        foreach (KeyValuePair<string, List<GoodsKey>> dataKeys in goodUnits)
                        {
                            // The group key combines the account's tradeId with the goods group
                            // name.
                            groupkey = GetNewGroupKey(StrWsTradeData, accountID.tradeId, dataKeys.Key);
                            unitModel = new UnitNameBaseModel(groupkey);
                            emptyUnitArg = new EmptyUnitArg();

                            foreach (GoodsKey goodskey in dataKeys.Value)
                            {
                                // The category ID is resolved by ref; on an error the instrument
                                // is logged and skipped before any native call is made.
                                string strError = GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(goodskey, ref categoryId, false);
                                if (!string.IsNullOrEmpty(strError))
                                {
                                    CyvaNix.Log.Logger.Info("投资分析添加交易数据：" + strError);
                                    continue;
                                }
                                // tradeSetting is a fresh instance filled for each instrument, so
                                // every stored GoodsSettingModel refers to its own object and keeps
                                // that instrument's values.
                                tradeSetting = new GoodsTradeSetting();
                                tradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryId).DefaultTradeSetting, true, true, true);
                                tradeSetting.CurrentPercent = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;

                                // The shared DataRange is given this instrument's key before
                                // conversion; a new DataRangeSetting is built from
                                // vm.DataRangeSetting after this assignment and stored with the
                                // source.
                                vm.DataRangeSetting.DataRange.GoodsKey = goodskey;
                                torsafen.NativeInvestTaskInfo item = new torsafen.NativeInvestTaskInfo();
                                item.reportFlags = iFlags;
                                item.flags = vm.IntFlags;
                                item.accountID = accountID;
                                item.dMaxCash = dMaxCash;
                                item.layerFlag = vm.GoodsDataSetting.GetLayerFlag();
                                item.dataRange = vm.DataRangeSetting.DataRange.ConverToNative(vm.GoodsDataSetting, true, false);
                                item.goodSetting = tradeSetting.ConvertToNativeInstrumentTradeSetting();
                                item.sources = lsSource;
                                item.groupKey = groupkey;
                                await Task.Run(() =>
                                {
                                    error = m_NativeReportCombo.AddDataSrc(item, ref SrcID);
                                });
                                // A failed instrument is logged and skipped, so it never reaches
                                // the maps.
                                if (!error.Succcess)
                                {
                                    CyvaNix.Log.Logger.Info("投资分析添加交易数据：" + error.note);
                                    continue;
                                }
                                // The display name comes from the instrument's category
                                // description rather than from the account.
                                string strTradeSolutionName = PortfolioReportCategory.GetGoodsCategoryDesc(goodskey);
                                m_mapDataSrcIDAndTradeSolutionName.Add(SrcID, new UnitNameAndGoodsSetting(groupkey.workspace_name, unitModel, new GoodsSettingModel { DataRangeSetting = new ZenleTec.Modules.Entities.TradeUnit.DataRangeSetting(vm.DataRangeSetting), TradeSetting = tradeSetting }, strTradeSolutionName));
                                emptyUnitArg.GoodsIdPairs.Add(new KeyValuePair<GoodsKey, int>(goodskey, SrcID));
                            }
                            if (emptyUnitArg.GoodsIdPairs.Count > 0)
                            {
                                dicGroupKey.Add(groupkey, emptyUnitArg);
                                m_mapGroupKeys.Add(UnitNameBaseModel.GetFileName(groupkey), new PortfolioReportUnitItem(groupkey));
                                CheckWeightMapAddGroupKey(groupkey);
                            }
                        }
                        // Updated once per account after all its goods groups; with 3 accounts the
                        // status shows 33.33%, 66.67% and then 100.00%.
                        double dTmp = ++dProgress;
                        double dvalue = dTmp / countIds;
                        LoadStatusInfo = string.Format("添加数据源进度：{0:P2}", dvalue);
                    }
                }
            }
            #endregion
            // AddEmptyUnits is called only when some group succeeded, and every unit gets a space
            // followed by TermDescEx as its suffix.
            if (dicGroupKey.Count > 0)
            {
                AddEmptyUnits(dicGroupKey, " " + vm.DataRangeSetting.DataRange.TermDescEx);
            }
        }
    }
}
