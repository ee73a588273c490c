/*
 * Manages the units of a portfolio report: it builds report rows from groups of data sources,
 * regroups those groups into batch, same-group, same-category or split units, and saves, loads,
 * exports and imports units as files. Each new unit gets a row number and ID after the current
 * list, an initial capital read through GetCapical, and child rows when it holds more than one
 * goods entry. Regrouping keeps m_mapGroupKeys, the source weight map, each source's BaseName and
 * the native combo in step, removing the old keys before adding the new ones. SaveWorkSpace writes
 * one file per row into a fresh directory on a background thread, and LoadWorkSpaceReport imports
 * them again. ExportToTmpDir and ImportFromTmpDir do the same through a cache directory, and
 * WorkspaceIsChanged tracks whether there is unsaved work.
 */
using System;
using System.IO;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using ZenleTec.Modules.Rpt.Views;
using torsafen;
using LanroVik;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using System.Collections.Generic;
using System.Collections;
using BriviVik.Common;
using CyvaNix.Common;
using System.Linq;
using DevExpress.XtraEditors;
using ZenleTec.Services.Model.GoodsProperty;
namespace ZenleTec.Modules.Rpt.Views
{
    public partial class PortfolioReportViewModel : TBViewModel, DevExpress.Mvvm.IDocumentContent
    {
        /// <summary>
        /// Loads the sources first and only then marks the workspace as changed, so the flag is set
        /// only after the awaited load has returned.
        /// </summary>
        public async Task AddDataSource(CombiRptLoadDataArgs loadDataArg)
        {
            await LoadDataSource(loadDataArg);
            OnLoadDataCompleted(loadDataArg.ReportSource);
        }

        /// <summary>
        /// Appends one top-level row per unit to CombiRptList, then reports the sum of their
        /// initial capitals and the new row numbers.
        /// </summary>
        private void AddEmptyUnits(Dictionary<NativeGroupKey,EmptyUnitArg> dtUnits,string strTerm)
        {
                LoadStatusInfo = string.Empty;
                // An empty input leaves the dates, the list and the changed flag untouched; only
                // the status text is cleared.
                if (dtUnits.Count == 0)
                {
                    return;
                }
                m_bHaveNewDataSource = true;
                // Both dates are reset to MinValue because the new rows have no common time range
                // yet.
                BeginDate = EndDate = DateTime.MinValue;
                // Row numbers continue after the current count and IDs after the largest ID. With
                // rows whose IDs are 2, 5 and 7, the next row gets Seq 4 and ID 8.
                var nSeq = CombiRptList.Count + 1;
                var nID = (CombiRptList.Count > 0 ? CombiRptList.Max(c => c.ID) : 0) + 1;
                double dInitCapital = 0;
                var tabIndexs = new SortedSet<int>();
                int iDate = 0;
                COutlineReport childie = null;
                int nValueIndex = 1;
                foreach (var rpt in dtUnits)
                {
                    // A unit without goods entries produces no row and uses up no Seq or ID.
                    if (rpt.Value.GoodsIdPairs.Count < 1)
                    {
                        continue;
                    }
                    var addrpt = new COutlineTreeUnitReportData(rpt.Key, rpt.Value.GoodsIdPairs, strTerm);
                    addrpt.Seq = nSeq++;
                    addrpt.ID = nID++;
                    addrpt.GoodsID = 0;
                    tabIndexs.Add(addrpt.Seq);
                    // iDate is filled by GetCapical and converted to the row's time text; it is
                    // reused for each child below.
                    addrpt.dInitCapital = GetCapical(addrpt.listID, CalcSetting.weightSetting, out iDate);
                    addrpt.strTime = getStrTimeByDate(iDate);
                    dInitCapital += addrpt.dInitCapital;
                    CombiRptList.Add(addrpt);
                    // Children are built only for units with two or more goods entries, numbered
                    // from 1 within each unit and tied to the parent by its ID.
                    if (rpt.Value.GoodsIdPairs.Count > 1)
                    {
                        nValueIndex = 1;
                        foreach (var value in rpt.Value.GoodsIdPairs)
                        {
                            childie = new COutlineReport(value.Key, strTerm, value.Value, addrpt.NameBaseModel, addrpt.ID, nValueIndex++, addrpt.dInitCapital);
                            // Each child gets its own capital from its own IDs, but only the
                            // parent capitals are summed into the total.
                            childie.dInitCapital = GetCapical(childie.listID, CalcSetting.weightSetting, out iDate);
                            childie.strTime = getStrTimeByDate(iDate);
                            addrpt.Childs.Add(childie);
                        }
                    }
                }
                AddTotalCapital(dInitCapital);
                // Receives the Seq values of the added rows, kept sorted by the SortedSet.
                if (RefreshRefreshUnitsSelectAction != null)
                {
                    RefreshRefreshUnitsSelectAction.Invoke(tabIndexs);
                }
                WorkspaceIsChanged = true;
        }

        /// <summary>
        /// Rebuilds the given units according to flag and returns the new key-to-goods map; an
        /// unknown flag returns the input unchanged with no state touched.
        /// </summary>
        private Dictionary<NativeGroupKey, EmptyUnitArg> GetUnitsWithAddFlag(Dictionary<NativeGroupKey, EmptyUnitArg> dtUnits,BatchLayerFlag flag)
        {
            // Merges every goods entry of every input unit into one new unit. Its name comes from
            // the first input key and its group name joins the distinct group names.
            Dictionary<NativeGroupKey, EmptyUnitArg> ToBatchLayer()
            {
                Dictionary<NativeGroupKey, EmptyUnitArg> rDic = new Dictionary<NativeGroupKey, EmptyUnitArg>();
                EmptyUnitArg newUnitArg = new EmptyUnitArg();
                foreach (var item in dtUnits)
                {
                    // The old keys are dropped from the file-name map and the weight map before
                    // any new key is added, so a new key equal to an old one does not collide.
                    m_mapGroupKeys.Remove(UnitNameBaseModel.GetFileName(item.Key));
                    this.CalcSetting.weightSetting.mapSrcWeight.Remove(item.Key);
                    foreach (var goods in item.Value.GoodsIdPairs)
                    {
                        newUnitArg.GoodsIdPairs.Add(goods);
                    }
                }
                // With no goods entries at all, the old keys stay removed and an empty map is
                // returned.
                if (newUnitArg.GoodsIdPairs.Count > 0)
                {
                    var firstUnit = dtUnits.Keys.First();
                    var grkNew = GetNewGroupKey(firstUnit.workspace_name, GetGroupName(dtUnits.Keys.Select(c => c.group_name)), firstUnit.unit_name);
                    rDic.Add(grkNew, newUnitArg);
                    UnitNameBaseModel nm = new UnitNameBaseModel(grkNew);
                    m_mapGroupKeys.Add(nm.FileName, new PortfolioReportUnitItem(grkNew));
                    CheckWeightMapAddGroupKey(grkNew);
                    UnitNameAndGoodsSetting uns = null;
                    // Sources found in m_mapDataSrcIDAndTradeSolutionName are pointed at the new
                    // unit name.
                    foreach (var goods in newUnitArg.GoodsIdPairs)
                    {
                        if (m_mapDataSrcIDAndTradeSolutionName.TryGetValue(goods.Value, out uns))
                        {
                            uns.BaseName = nm;
                        }
                    }
                    m_NativeReportCombo.MergeBatchDataSrc(newUnitArg.GoodsIdPairs.Select(c => c.Value).ToList(), grkNew);
                    
                }
                return rDic;
            }

            // Groups goods by a description: the category description, or with bCodeType the code
            // type looked up for the goods key. An empty description falls back to the goods
            // suffix when goods settings exist.
            Dictionary<NativeGroupKey, EmptyUnitArg> ToSameLayer(bool bCodeType)
            {
                var lstEmpty = dtUnits.Values.ToList();
                foreach (var item in dtUnits)
                {
                    m_mapGroupKeys.Remove(UnitNameBaseModel.GetFileName(item.Key));
                    this.CalcSetting.weightSetting.mapSrcWeight.Remove(item.Key);
                }
                var lstUnitLayers = new Dictionary<string, List<UnitLayerSetting>>();
                UnitNameAndGoodsSetting uns = null;
                List<UnitLayerSetting> lstLayer = null;
                foreach (var item in lstEmpty)
                {
                    foreach (var gd in item.GoodsIdPairs)
                    {
                        // Goods whose source ID has no entry in m_mapDataSrcIDAndTradeSolutionName
                        // are left out of every new unit.
                        int nKey = gd.Value;
                        if (m_mapDataSrcIDAndTradeSolutionName.TryGetValue(nKey, out uns))
                        {
                            var desc = bCodeType && uns.GoodsSetting != null ? ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodeTypeByCodeID(uns.GoodsSetting.GoodsKey) : uns.CategoryDesc;
                            if (string.IsNullOrEmpty(desc))
                            {
                                desc = uns.GoodsSetting != null ? uns.GoodsSetting.GoodsKey.GoodsEx : uns.CategoryDesc;
                            }
                            if (!lstUnitLayers.TryGetValue(desc,out lstLayer))
                            {
                                lstUnitLayers.Add(desc, lstLayer=new List<UnitLayerSetting>());
                            }
                            lstLayer.Add(new UnitLayerSetting(nKey, gd.Key, uns));
                        }                        
                    }
                }
                Dictionary<NativeGroupKey, EmptyUnitArg> newDic = new Dictionary<NativeGroupKey, EmptyUnitArg>();
                foreach (var kv in lstUnitLayers)
                {
                    EmptyUnitArg unitArg = new EmptyUnitArg();
                    foreach (var item in kv.Value)
                    {
                        unitArg.GoodsIdPairs.Add(new KeyValuePair<GoodsKey, int>(item.GoodsKey, item.SrcID));
                    }
                    // A prefix before "@" in the first member's unit name is kept. With
                    // "Alpha@Old" and description "Metals" the new name is "Alpha@Metals". When
                    // "@" is missing or first, the name is just "Metals".
                    int nIndex = kv.Value[0].Setting.BaseName.UnitName.IndexOf("@");
                    var grkNew = GetNewGroupKey(kv.Value[0].Setting.WorkSpace, GetGroupName(kv.Value.Select(c => c.Setting.BaseName.GroupName)), nIndex < 1 ? kv.Key : kv.Value[0].Setting.BaseName.UnitName.Substring(0, nIndex) + "@" + kv.Key);
                    newDic.Add(grkNew, unitArg);
                    UnitNameBaseModel nm = new UnitNameBaseModel(grkNew);
                    m_mapGroupKeys.Add(nm.FileName, new PortfolioReportUnitItem(grkNew));
                    CheckWeightMapAddGroupKey(grkNew);
                    foreach (var item in kv.Value)
                    {
                        item.Setting.BaseName = nm;
                    }
                    m_NativeReportCombo.MergeBatchDataSrc(kv.Value.Select(c=>c.SrcID).ToList(),grkNew);
                }
                return newDic;
            }

            // Makes one unit per known goods entry, named by its goods suffix with the same "@"
            // prefix rule, and keeps each source's own group name.
            Dictionary<NativeGroupKey, EmptyUnitArg> ToSpliteLayer()
            {
                var lstEmpty = dtUnits.Values.ToList();
                foreach (var item in dtUnits)
                {
                    m_mapGroupKeys.Remove(UnitNameBaseModel.GetFileName(item.Key));
                    this.CalcSetting.weightSetting.mapSrcWeight.Remove(item.Key);
                }
                UnitNameAndGoodsSetting uns = null;
                var lstUnitLayers = new List<UnitLayerSetting>();
                foreach (var item in lstEmpty)
                {
                    foreach (var gd in item.GoodsIdPairs)
                    {
                        int nKey = gd.Value;
                        if (m_mapDataSrcIDAndTradeSolutionName.TryGetValue(nKey, out uns))
                        {
                            lstUnitLayers.Add(new UnitLayerSetting(nKey, gd.Key, uns));
                        }
                    }
                }
                Dictionary<NativeGroupKey, EmptyUnitArg> newDic = new Dictionary<NativeGroupKey, EmptyUnitArg>();
                foreach (var item in lstUnitLayers)
                {
                    EmptyUnitArg unitArg = new EmptyUnitArg();
                    unitArg.GoodsIdPairs.Add(new KeyValuePair<GoodsKey, int>(item.GoodsKey, item.SrcID));
                    int nIndex = item.Setting.BaseName.UnitName.IndexOf("@");
                    var grkNew = GetNewGroupKey(item.Setting.WorkSpace, item.Setting.BaseName.GroupName, nIndex < 1 ? item.GoodsKey.GoodsEx : item.Setting.BaseName.UnitName.Substring(0, nIndex) + "@" + item.GoodsKey.GoodsEx);
                    newDic.Add(grkNew, unitArg);
                    UnitNameBaseModel nm = new UnitNameBaseModel(grkNew);
                    m_mapGroupKeys.Add(nm.FileName, new PortfolioReportUnitItem(grkNew));
                    CheckWeightMapAddGroupKey(grkNew);
                    item.Setting.BaseName = nm;
                    m_NativeReportCombo.MergeBatchDataSrc(new List<int>() { item.SrcID }, grkNew);
                }
                return newDic;
            }
            // SameGroupUnit and SameCategoryUnit share one routine and differ only in whether code
            // types are used for grouping.
            switch (flag)
            {
                case BatchLayerFlag.BatchLayer:
                    return ToBatchLayer();

                case BatchLayerFlag.SameGroupUnit:
                    return ToSameLayer(false);

                case BatchLayerFlag.SameCategoryUnit:
                    return ToSameLayer(true);

                case BatchLayerFlag.SplitLayer:
                    return ToSpliteLayer();
            }
            return dtUnits;
        }

        /// <summary>
        /// Gives a new key the weight of the first existing key with the same group name, or 1.0
        /// when the group name is empty or no such key exists.
        /// </summary>
        private void CheckWeightMapAddGroupKey(NativeGroupKey grk)
        {
            if (string.IsNullOrEmpty(grk.group_name))
            {
                this.CalcSetting.weightSetting.mapSrcWeight.Add(grk, 1.0);
                return ;
            }
            double dWeight = 1.0;
            foreach (var item in this.CalcSetting.weightSetting.mapSrcWeight)
            {
                if (grk.group_name.Equals(item.Key.group_name))
                {
                    dWeight = item.Value;
                    break;
                }
                
            }
            this.CalcSetting.weightSetting.mapSrcWeight.Add(grk, dWeight);
        }

        /// <summary>
        /// Joins the distinct names with underscores, so names A, B, A give the two names A and B
        /// once each. An empty sequence gives an empty string.
        /// </summary>
        private string GetGroupName(IEnumerable<string> names)
        {
            HashSet<string> hset = new HashSet<string>();
            foreach (var item in names)
            {
                if (hset.Contains(item))
                {
                    continue;
                }
                hset.Add(item);
            }
            if (hset.Count == 0)
            {
                return string.Empty;
            }
            return string.Join("_", hset);
        }

        
        private double GetCapical(List<int> lsIDs, NativeWeightSetting setting, out int nDate)
        {
            return GetCapical(m_NativeReportCombo, lsIDs, setting, out nDate);
        }
        /// <summary>
        /// Returns 0 with nDate 0 when there is no combo. On a failed lookup the note is only
        /// logged, and whatever capital the call wrote, starting from 0, is still returned.
        /// </summary>
        public static double GetCapical(CNativeReportCombo nativeCombo,List<int> lsIDs, NativeWeightSetting setting, out int nDate)
        {
            nDate = 0;
            if (nativeCombo == null)
            {
                return 0;
            }
            double capital = 0;
            var error = nativeCombo.GetDataSrcCapital(lsIDs, setting, ref capital, ref nDate);
            if (!error.Succcess)
            {
                CyvaNix.Log.Logger.Info("GetCapical Failed:" + error.note);
            }
            return capital;
        }
        /// <summary>
        /// True only while LoadWorkSpace is waiting for LoadWorkSpaceReport.
        /// </summary>
        public bool WorkSpaceIsLoading { get; private set; }

        public async void LoadWorkSpace(string prePath, PortfolioReportSetting setting)
        {
            WorkSpaceIsLoading = true;
            var bSuccess = await LoadWorkSpaceReport(prePath, setting);
            // The changed flag is cleared only on success, so a failed load leaves it as it was.
            WorkSpaceIsLoading = false;
            if (bSuccess)
            {
                WorkspaceIsChanged = false;
            }
        }

        /// <summary>
        /// Reverse of SaveWorkSpace: the time range and calculation setting are restored, then the unit
        /// files that SaveWorkSpace wrote are imported. False when nothing was saved or the import failed.
        /// </summary>
        private async Task<bool> LoadWorkSpaceReport(string prePath, PortfolioReportSetting setting)
        {
            if (setting == null || string.IsNullOrEmpty(setting.Dir) || setting.UnitFiles == null)
            {
                return false;
            }
            BeginDate = setting.BeginTime;
            EndDate = setting.EndTime;
            // A saved setting without a calculation setting keeps the current one.
            setting.CalcSetting?.CopyTo(CalcSetting);
            // Listed files missing from disk are skipped; if none remain, the load counts as
            // failed.
            var lsFiles = setting.UnitFiles.Where(File.Exists).ToList();
            if (lsFiles.Count == 0)
            {
                return false;
            }
            // An empty error message from ImportFiles means success.
            string errMsg = await ImportFiles(lsFiles, false);
            return string.IsNullOrEmpty(errMsg);
        }

        /// <summary>
        /// New data sources were added, so the workspace has changed.
        /// </summary>
        private void OnLoadDataCompleted(EReportSource source)
        {
            WorkspaceIsChanged = true;
        }

        /// <summary>
        /// Does nothing unless the workspace changed. Rows are snapshotted and their file paths
        /// fixed on the calling thread, and only the export runs on a new thread.
        /// </summary>
        public void SaveWorkSpace(string prePath, PortfolioReportSetting setting)
        {
            if (!WorkspaceIsChanged)
            {
                return;
            }
            // The flag is cleared before writing starts. A failed save marks the workspace as
            // changed again, so it is offered for saving once more.
            WorkspaceIsChanged = false;
            setting.BeginTime = BeginDate;
            setting.EndTime = EndDate;                        
            // A new ReportCalcSetting is built from the current one and stored in the setting.
            setting.CalcSetting = new ReportCalcSetting(CalcSetting);
            List<string> lsFiles = new List<string>();
            // The same list is filled below, so the setting holds the file paths once the method
            // returns.
            setting.UnitFiles = lsFiles;
            try
            {
                FileCommon.EnsurePath(prePath);
                // Retries with new GUIDs until the name is free under prePath; only this relative
                // name is stored in setting.Dir.
                string strTmpFile = Guid.NewGuid().ToString();
                string strTmpPath = Path.Combine(prePath, strTmpFile);
                while (FileCommon.PathExists(strTmpPath))
                {
                    strTmpFile = Guid.NewGuid().ToString();
                    strTmpPath = Path.Combine(prePath,strTmpFile);
                }
                // The previous save directory is deleted in the background, without waiting for
                // it.
                if (!string.IsNullOrEmpty(setting.Dir))
                {
                    var oldPath = Path.Combine(prePath, setting.Dir);
                    System.Threading.Tasks.Task.Run(() => { FileCommon.DirectoryDelete(oldPath); });
                }
                setting.Dir = string.Empty;
                // With no rows, Dir stays empty and the file list stays empty, which
                // LoadWorkSpaceReport later treats as nothing saved.
                if (CombiRptList.Count == 0)
                {
                    return;
                }
                m_bSaving = true;
                FileCommon.EnsurePath(strTmpPath);
                setting.Dir = strTmpFile;
                // A copy of the list, so the thread exports the rows as they were when the save
                // began, in the same order as lsFiles.
                var lsReports = CombiRptList.ToList();
                foreach (var item in lsReports)
                {
                    lsFiles.Add(Path.Combine(strTmpPath, item.NameBaseModel.FileName + StrFileExt));
                }

                System.Threading.Thread th = new System.Threading.Thread(() =>
                {
                    try
                    {
                        int i = 0;
                        foreach (var item in lsReports)
                        {
                            // lsFiles[i] belongs to the i-th row because both lists were built
                            // from lsReports in one order.
                            m_NativeReportCombo.ExportDataSrc(lsFiles[i], item.NameBaseModel.ConvertToNativeName());
                            i++;
                        }
                    }
                    catch
                    {
                        WorkspaceIsChanged = true;
                    }
                    // Runs whether the export succeeded or failed, ending the saving state and
                    // calling CheckDisposeInstance.
                    m_bSaving = false;
                    CheckDisposeInstance();
                });
                th.Start();
            }
            catch
            {
                // A failure before the thread starts ends the saving state the same way the thread
                // does.
                WorkspaceIsChanged = true;
                m_bSaving = false;
                CheckDisposeInstance();
            }
        }
        /// <summary>
        /// Imports every file in a directory under the strategy profit cache path. Import errors
        /// are ignored, and the directory is deleted in the background whatever the outcome.
        /// </summary>
        public async void ImportFromTmpDir(string dir)
        {
            if (string.IsNullOrEmpty(dir))
            {
                return;
            }
            var dirPath = Path.Combine(AppConfig.Instance.StrategyProfitCachePath, dir);
            if (!Directory.Exists(dirPath))
            {
                return;
            }
            try
            {
                var files = Directory.GetFiles(dirPath);
                if (files.Length != 0)
                {
                    await ImportFiles(files.ToList(),false);                                       
                }
            }
            catch
            {

            }
            finally
            {
                System.Threading.Tasks.Task.Run(() => { Directory.Delete(dirPath, true); });
            }
        }

        /// <summary>
        /// Writes the chosen rows into a new cache directory and returns its name, or an empty
        /// string when no row qualifies.
        /// </summary>
        public string ExportToTmpDir(object obj, BatchLayerFlag flag)
        {
            // Only report rows with a date and at least one source ID are exported.
            HashSet<object> hs = obj as HashSet<object>;
            List<COutlineTreeUnitReportData> lsReports = new List<COutlineTreeUnitReportData>();
            foreach (var item in hs)
            {
                var rpt = item as COutlineTreeUnitReportData;
                if (rpt != null && !rpt.IsEmptyDate && rpt.listID.Count >= 1)
                {
                    lsReports.Add(rpt);
                }
            }
            if (lsReports.Count < 1)
            {
                return string.Empty;
            }
           
            string dir = string.Empty;
            string dirPath = string.Empty;
            // A new GUID is drawn until no directory of that name exists in the cache path.
            do
            {
                dir = Guid.NewGuid().ToString();
                dirPath = Path.Combine(AppConfig.Instance.StrategyProfitCachePath, dir);
            } while (Directory.Exists(dirPath));

            Directory.CreateDirectory(dirPath);
            // One file per row, under the row's own file name and native name; used for SplitLayer
            // and any other flag.
            void ExportWithUnits()
            {
                foreach (var item in lsReports)
                {
                    m_NativeReportCombo.ExportDataSrc(GetExportFileNewPath(dirPath, item.NameBaseModel.FileName), item.NameBaseModel.ConvertToNativeName());
                }
            }

            // All source IDs of all rows go into a single file named after the first row's unit
            // name.
            void ExportWithBatch()
            {
                var lstIds = lsReports.SelectMany(x => x.listID).ToList();
                var unitName = lsReports[0].UnitName;
                m_NativeReportCombo.ExportDataSrc(GetExportFileNewPath(dirPath, unitName),
                   lstIds,
                   new NativeGroupKey()
                   {
                       group_name = GetGroupName(lsReports.Select(y => y.GroupName)),
                       unit_name = unitName,
                   });
            }

            // Groups source IDs by description as in the same-layer regrouping, one file per
            // description; IDs without a known setting are skipped.
            void ExportWithSameCategory(bool bCodeType)
            {
                Dictionary<string, List<UnitLayerSetting>> lstUnitLayers = new Dictionary<string, List<UnitLayerSetting>>();
                UnitNameAndGoodsSetting uns = null;
                List<UnitLayerSetting> lstLayer = null;
                foreach (var item in lsReports)
                {
                    foreach (var gd in item.listID)
                    {
                        if (m_mapDataSrcIDAndTradeSolutionName.TryGetValue(gd, out uns))
                        {
                            var desc = bCodeType && uns.GoodsSetting != null ? ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodeTypeByCodeID(uns.GoodsSetting.GoodsKey) : uns.CategoryDesc;
                            if (string.IsNullOrEmpty(desc))
                            {
                                desc = uns.GoodsSetting!=null? uns.GoodsSetting.GoodsKey.GoodsEx : uns.CategoryDesc;
                            }
                            if (!lstUnitLayers.TryGetValue(desc, out lstLayer))
                            {
                                lstUnitLayers.Add(desc, lstLayer = new List<UnitLayerSetting>());
                            }
                            lstLayer.Add(new UnitLayerSetting(gd, null, uns));
                        }
                    }
                }
                foreach (var item in lstUnitLayers)
                {
                    var unitName = item.Key;
                    var lstIds = item.Value.Select(c => c.SrcID).ToList();
                    m_NativeReportCombo.ExportDataSrc(GetExportFileNewPath(dirPath, unitName),
                       lstIds,
                       new NativeGroupKey()
                       {
                           group_name =GetGroupName(item.Value.Select(y => y.Setting.BaseName.GroupName)),
                           unit_name = unitName,
                       });
                }
            }

            switch (flag)
            {
                case BatchLayerFlag.BatchLayer:
                    ExportWithBatch();
                    break;

                case BatchLayerFlag.SameGroupUnit:
                    ExportWithSameCategory(false);
                    break;

                case BatchLayerFlag.SameCategoryUnit:
                    ExportWithSameCategory(true);
                    break;

                default:
                    ExportWithUnits();
                    break;
            }
            return dir;
        }

        /// <summary>
        /// Adds _2, _3 and so on until the name is free. If "Alpha" plus the extension exists, the
        /// next tries are Alpha_2, then Alpha_3.
        /// </summary>
        private string GetExportFileNewPath(string dirPath,string srcName)
        {
            var nIndex = 2;
            var path = Path.Combine(dirPath, srcName + StrFileExt);
            while (File.Exists(path))
            {
                path = Path.Combine(dirPath, string.Format("{0}_{1}{2}", srcName, nIndex++, StrFileExt));
            }
            return path;
        }
    }
}
