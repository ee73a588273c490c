/*
 * Handles export, CSV saving, deletion, clearing and background summary calculation for the
 * portfolio report units held by this view model. Export, clear and delete first go through
 * CheckCanChangeItem, which refuses while a summary, report creation or detail calculation is
 * running. Clear and delete keep several structures in step: CombiRptList, TotalItems,
 * m_mapGroupKeys, m_mapDataSrcIDAndTradeSolutionName, the weight maps of the calculation settings
 * and the data sources held by m_NativeReportCombo. Native reports that are removed are handed to
 * DisposePerformReportsAction. After a delete that leaves units, BeginCalculate starts a
 * BackgroundWorker that generates over all remaining IDs and publishes the result as
 * TotalReportData.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using LanroVik;
using ZenleTec.Modules.Entities.Rpt;
using CyvaNix.Common;
using torsafen;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class PortfolioReportViewModel
    {
        /// <summary>
        /// Receives the native reports dropped by clearing or deleting. Clear_Executed,
        /// RefreshTotalItemsAfterDelete and Delete_Executed each pass their collected list, which
        /// may be empty; when the action is unset, the reports are only detached.
        /// </summary>
        public Action< List<CNativePerformReport>> DisposePerformReportsAction { get; set; }

        #region 导出
        /// <summary>
        /// Exports the selected units to .crpt.gz files. bZuhe asks for one combined file, bEquity
        /// for an equity export, and otherwise each unit gets its own file. Selected items that are
        /// not unit report data, have IsEmptyDate set or carry no IDs are skipped.
        /// </summary>
        public void Export_Executed(object obj, bool bZuhe,bool bEquity=false)
        {
            // Export is refused while any generation is running, so the ID lists handed to the
            // combo are not changing underneath it.
            if (!CheckCanChangeItem()) return;

            HashSet<object> datas = obj as HashSet<object>;
            List<COutlineTreeUnitReportData> lsReports = new List<COutlineTreeUnitReportData>();
            foreach (object oj in datas)
            {
                COutlineTreeUnitReportData rptData = oj as COutlineTreeUnitReportData;

                if (rptData == null || rptData.IsEmptyDate || rptData.listID.Count < 1)
                    continue;

                lsReports.Add(rptData);
            }

            if (lsReports.Count < 1)
            {
                MessageBoxService.ShowMessage("请选中已生成概要报告的单元导出！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // A combined export needs at least two units. With one unit bZuhe drops to false and
            // the export falls through to the equity or per-unit branch, so bZuhe true with a
            // single unit yields one file named after that unit.
            bZuhe &= lsReports.Count > 1;

            // The label stays empty for per-unit export, so the dialog filter and title use the
            // plain report wording.
            string strReportType = string.Empty;
            if (bZuhe)
                strReportType = "组合";
            else if (bEquity)
                strReportType = "权益";
            
            #region 保存文件
            SaveFileDialog sfdLog = new SaveFileDialog();
            sfdLog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;

            sfdLog.DefaultExt = "*.crpt.gz";
            // The combined default name joins the first unit's group name with the unit count. For
            // example, group "A" with 3 units gives "A_组合3".
            sfdLog.FileName = bZuhe ? string.Format("{0}_组合{1}", lsReports[0].GroupName,lsReports.Count) : lsReports[0].NameBaseModel.FileName;
            sfdLog.Filter = strReportType + "报告(*.crpt.gz)|*.crpt.gz";
            sfdLog.Title = "导出" + strReportType + "报告";

            if (sfdLog.ShowDialog() != DialogResult.OK)
                return;

            // The chosen folder is remembered as the last workspace directory. dir also serves as
            // the folder for the extra files written in the per-unit branch.
            string dir = DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(sfdLog.FileName);
            string selectPath = sfdLog.FileName;

            // Writing runs on a thread pool task after the dialog closes. The method returns
            // before the files exist, and no completion or error is reported back to the user.
            Task.Run(() =>
            {
                if (bZuhe)
                {
                    // All IDs of the selected units are concatenated into one data source. The
                    // group name comes from GetGroupName over the units' group names, and the unit
                    // name from the chosen file name without its extension.
                    List<int> ids = new List<int>();
                    foreach (COutlineTreeUnitReportData rptData in lsReports)
                    {
                        ids.AddRange(rptData.listID);
                    }
                    m_NativeReportCombo.ExportDataSrc(selectPath, ids, new NativeGroupKey()
                    {
                        group_name = GetGroupName(lsReports.Select(c=>c.GroupName)),
                        unit_name = Path.GetFileNameWithoutExtension(selectPath)
                    });
                }
                else if(bEquity)
                {
                    // Total units are left out of an equity export. If only totals were selected,
                    // the ID list is empty and nothing is written.
                    var ids=lsReports.Where(c => !c.IsTotal).SelectMany(c => c.listID).ToList();
                    if(ids.Count>0)
                        m_NativeReportCombo.ExportAsEquityDataSrc(selectPath, ids, CalcSettingBackup);
                }
                else
                {
                    // The first unit goes to the path the user picked. Each later unit gets a path
                    // from GetExportFileNewPath in the same folder with its own file name, so one
                    // dialog serves a multi-unit export.
                    int nSeq = 0;
                    string selectFile = string.Empty;
                    foreach (COutlineTreeUnitReportData rptData in lsReports)
                    {
                        if (nSeq == 0)
                        {
                            selectFile = selectPath;
                        }
                        else
                        {
                            selectFile = GetExportFileNewPath(dir, rptData.NameBaseModel.FileName);
                        }
                        // A total unit is exported by its ID list with an empty group name and a
                        // unit name taken from its file. Other units are exported by their
                        // converted native name.
                        if (rptData.IsTotal)
                        {
                            m_NativeReportCombo.ExportDataSrc(selectFile,rptData.listID, new NativeGroupKey()
                            {
                                group_name = string.Empty,
                                unit_name = Path.GetFileNameWithoutExtension(selectFile)
                            });
                        }
                        else
                        {
                            m_NativeReportCombo.ExportDataSrc(selectFile, rptData.NameBaseModel.ConvertToNativeName());
                        }
                        ++nSeq;
                    }                    
                }               
            });
            #endregion
        }
        #endregion

        #region 保存交易记录及资产变化明细
        /// <summary>
        /// Writes the trade records and asset change details of a loaded report as CSV into a
        /// folder the user picks, starting at the Desktop. A null report only produces a message.
        /// </summary>
        public void SaveDetailReport(CNativePerformReport report)
        {
            if (report==null)
            {
                MessageBoxService.ShowMessage("未加载详细报告！", "保存交易记录及资产变化明细");
                return;
            }
            var folderBrowser = new FolderBrowserDialog();
            folderBrowser.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                // saveCsv returns a result with a Succcess flag and a note. On failure the note
                // itself is shown to the user.
                var re = report.saveCsv(folderBrowser.SelectedPath);
                if (re.Succcess)
                {
                    MessageBoxService.ShowMessage("保存成功！", "保存交易记录及资产变化明细");
                    return;
                }
                MessageBoxService.ShowMessage(re.note, "保存交易记录及资产变化明细");
            }
        }
        #endregion

        #region 导出csv文件
        /// <summary>
        /// 导出csv文件
        /// </summary>
        public void Save_Executed(bool bOnlyReport)
        {
            // Saves the combination table as CSV to a path the user chooses. bOnlyReport leaves
            // out the account name column. The chosen folder is remembered before writing, even if
            // the write then fails.
            SaveFileDialog sfdLog = new SaveFileDialog();
            sfdLog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            sfdLog.DefaultExt = "*.csv";
            sfdLog.FileName = "ComboReport";
            sfdLog.Filter = "CSV文件(*.csv)|*.csv";
            sfdLog.Title = "导出CSV文件";

            if (sfdLog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(sfdLog.FileName);

                if (ExportCSVFile(sfdLog.FileName,bOnlyReport))
                    MessageBoxService.ShowMessage("保存成功！", "提示", MessageButton.OK, MessageIcon.Information);
                else
                    MessageBoxService.ShowMessage("保存失败！", "提示", MessageButton.OK, MessageIcon.Information);
            }
        }
        /// <summary>
        /// 导出CSV文件
        /// </summary>
        private bool ExportCSVFile(string strFileName,bool bOnlyReport)
        {
            // Any exception while opening or writing the file is swallowed and turned into false,
            // which Save_Executed shows as a failure message.
            try
            {
                FileStream fs = new FileStream(strFileName, FileMode.Create);
                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);

                //标题行
                StringBuilder sbTitle = new StringBuilder();
                // The header lists an optional account name, then unit, formula, data source and
                // start time. After those come the keyword names for CalcSettingBackup's three
                // latest settings, and every data row below follows this same column order.
                sbTitle.Append((bOnlyReport ? string.Empty : "账户名,") + "报告单元,公式应用,数据源,起始时间,");
                // The keyword columns come from the backup settings, so they match the values
                // ConverToOptimizeKeyDatas produces for each unit row.
                sbTitle.Append(string.Join(",", COptimizeSetting.GetOptimizekeyWords(new[] { CalcSettingBackup.LatestSetting1, CalcSettingBackup.LatestSetting2, CalcSettingBackup.LatestSetting3 })));

                sw.WriteLine(sbTitle.ToString());

                // One row is written per unit in CombiRptList, laid out like the header, with its
                // key data appended after the start time.
                foreach (COutlineTreeUnitReportData rptData in CombiRptList)
                {
                    StringBuilder sbInfo = new StringBuilder();
                    sbInfo.Append( (bOnlyReport?string.Empty:rptData.GroupName+ ",") + rptData.UnitName + ",");
                    sbInfo.Append(rptData.strFormulas + ",");
                    sbInfo.Append(rptData.strDataSrc + ",");
                    sbInfo.Append(rptData.strTime + ",");
                    sbInfo.Append(string.Join(",", COptimizeSetting.ConverToOptimizeKeyDatas(rptData)));
                    sw.WriteLine(sbInfo.ToString());
                }
                // The summary row is appended last, in the same layout, only when a summary has
                // been computed.
                if (TotalReportData != null)
                {
                    StringBuilder sbInfo = new StringBuilder();
                    sbInfo.Append((bOnlyReport ? string.Empty : TotalReportData.GroupName + ",") + TotalReportData.UnitName + ",");
                    sbInfo.Append(TotalReportData.strFormulas + ",");
                    sbInfo.Append(TotalReportData.strDataSrc + ",");
                    sbInfo.Append(TotalReportData.strTime + ",");
                    sbInfo.Append(string.Join(",", COptimizeSetting.ConverToOptimizeKeyDatas(TotalReportData)));
                    sw.WriteLine(sbInfo.ToString());
                }
                sw.Close();
                fs.Close();
            }
            catch
            {
                return false;
            }

            return true;
        }
        #endregion

        #region  数据合法性检查

        /// <summary>
        /// 检查是否可以进行窗口数据改变操作
        /// </summary>
        public bool CheckCanChangeItem()
        {
            // Returns false with a message naming the first blocking job, checked in this order:
            // summary worker, then report creation (create worker busy, not yet initialised, or
            // create arguments disabled), then detail calculation. Only the first matching
            // condition is reported.
            if (m_CalSummaryWorker != null)
            {
                MessageBoxService.ShowMessage("请等待汇总生成结束后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return false;
            }
            else if (m_CreateWorker.IsBusy || ! m_bInited || EnableCreateArgs==false)
            {
                MessageBoxService.ShowMessage("请等待报告生成结束后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return false;
            }
            else if(m_lsDetailIDCalcing!=null)
            {
                MessageBoxService.ShowMessage("请等待详细报告生成结束后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return false;
            }


            return true;
        }
        #endregion

        #region 数据清除
        /// <summary>
        /// Empties the workspace. Reports held by group items and total items are collected and
        /// handed to DisposePerformReportsAction before the collections are cleared, since
        /// afterwards they could no longer be reached.
        /// </summary>
        private void Clear_Executed()
        {
            if (!CheckCanChangeItem())
                return;

            WorkspaceIsChanged = true;
            List<CNativePerformReport> disposeList = m_mapGroupKeys.Values.Where(c => c.Report != null).Select(c => c.Report).ToList();
            disposeList.AddRange(TotalItems.Where(c => c.Report != null).Select(c => c.Report));
            DisposePerformReportsAction?.Invoke(disposeList);
            TotalCapital = 0;
            m_mapGroupKeys.Clear();
            m_mapDataSrcIDAndTradeSolutionName.Clear();
            // The weight maps in the working, backup and optional detail backup settings are
            // cleared together, so no weight survives for a removed source.
            CalcSetting.weightSetting.mapSrcWeight.Clear();
            CalcSettingBackup.weightSetting.mapSrcWeight.Clear();
            CalcSettingDetailBackup?.weightSetting.mapSrcWeight.Clear();
            CombiRptList.Clear();
            TotalItems.Clear();
            m_NativeReportCombo.ClearDataSrc();        
            TotalReportData = null;
            RefreshTotalAction?.Invoke();
            // Both dates go back to DateTime.MinValue, the same value Delete_Executed sets when
            // nothing is left.
            BeginDate = EndDate = DateTime.MinValue;
        }
        /// <summary>
        /// Prunes total items after data sources are deleted. Each item loses any source ID no
        /// longer in the ID map; an item that lost IDs also drops its cached report and any show
        /// names with no matching unit in CombiRptList. Returns whether any item changed.
        /// </summary>
        public bool RefreshTotalItemsAfterDelete()
        {
            bool bHaveRefresh = false;
            List<CNativePerformReport> disposeList = new List<CNativePerformReport>();
            foreach (var totalItem in TotalItems)
            {
                // RemoveAll returns how many IDs were removed, so only changed items are touched.
                // For example, an item with SrcIDs {3,5,8} whose source 5 was deleted keeps {3,8}
                // and has its report released.
                if (totalItem.SrcIDs.RemoveAll(c => !m_mapDataSrcIDAndTradeSolutionName.ContainsKey(c)) > 0)
                {
                    bHaveRefresh = true;
                    if (totalItem.Report != null)
                    {
                        disposeList.Add(totalItem.Report);
                        totalItem.Report = null;
                    }

                    var listRemove = totalItem.ShowNames.Where(c => CombiRptList.FindIndex(d => c.Equals(d.ShowName)) < 0).ToList();
                    if (listRemove.Count > 0)
                    {
                        foreach (var remove in listRemove)
                        {
                            totalItem.ShowNames.Remove(remove);
                        }
                        // The description is rebuilt only when at least one show name was actually
                        // removed.
                        totalItem.RefreshDesc();
                    }
                }
            }
            DisposePerformReportsAction?.Invoke(disposeList);
            if (bHaveRefresh)
            {
                // Items left with no IDs or no names are removed inside one batch update, so bound
                // views refresh once rather than once per removal.
                var listRemove = TotalItems.Where(c => c.SrcIDs.Count == 0 || c.ShowNames.Count == 0).ToList();
                if (listRemove.Count > 0)
                {
                    using (TotalItems.BatchUpdate())
                    {                        
                        foreach (var remove in listRemove)
                        {
                            TotalItems.Remove(remove);
                        }
                    }
                }
            }

            return bHaveRefresh;
        }
        /// <summary>
        /// obj holds the selected rows, which can be whole units or child reports. Units marked as
        /// total are skipped. Returns true once at least one valid deletion has been collected and
        /// applied.
        /// </summary>
        public bool Delete_Executed(object obj)
        {
            bool bDeleted=false;
            if (!(obj is IList<object>) || CombiRptList.Count < 1)
                return bDeleted;

            if (!CheckCanChangeItem())
                return bDeleted;
            // Maps each affected unit to the positions to delete: 0 stands for the whole unit, and
            // n≥1 for the child at index n-1. The offset of one keeps 0 free as the whole-unit
            // marker.
            Dictionary<COutlineTreeUnitReportData, List<int>> keyValues = new Dictionary<COutlineTreeUnitReportData, List<int>>();
            //利用list<int>的List去掉id为不为0和不为0的合计项用于判断是否此合计项需要拆开并删除子节点，以及此合计报告是否是否还有数据
            //如果此合计报告删除子列表后无子节点则删除删除此报告 
            //id为0的是合计报告，不为0的是子报告项还是报告
            IList<object> indexList = obj as IList<object>;
            PortfolioReportUnitItem groupItem=null;
            foreach (object oj in indexList )
            {
                if (oj is COutlineTreeUnitReportData)
                {
                    COutlineTreeUnitReportData rptData = oj as COutlineTreeUnitReportData;
                    if(rptData.IsTotal)
                        continue;

                    if (keyValues.ContainsKey(rptData))                    
                        keyValues[rptData].Add(0);                                        
                    else
                        keyValues.Add(rptData,new List<int>() {0 });
                }
                else if(oj is COutlineReport)
                {
                    COutlineReport rptData =(COutlineReport) oj; 
                    int firstIndex = -1;
                    // A child report is found through its parent unit by name. If the parent is
                    // missing, or the child is not among its Childs (IndexOf gives -1, so
                    // firstIndex is 0), the child is ignored.
                    var parentUnit = CombiRptList.Where(c => c.NameBaseModel.EqualsName(rptData.ParentNameModel)).FirstOrDefault();
                    if (parentUnit!= null)
                    {
                        firstIndex = parentUnit.Childs.IndexOf(rptData)+1;
                        if (firstIndex >= 1)
                        {
                            if (keyValues.ContainsKey(parentUnit))
                                keyValues[parentUnit].Add(firstIndex);
                            else
                                keyValues.Add(parentUnit, new List<int>() { firstIndex });
                        }
                    }
                }
            }
             // When nothing deletable was selected, the method returns false and leaves all state
             // unchanged.
             if (keyValues.Count < 1)
                return bDeleted;
            //对每个子节点key删除值进行排序顺序删除
            WorkspaceIsChanged = true;
            bDeleted = true;
            foreach (KeyValuePair<COutlineTreeUnitReportData, List<int>> kv in keyValues)
            {
                // Positions are sorted in descending order so that removing a child does not shift
                // the index of a child still to be removed. For example, {1,3} removes Childs[2]
                // before Childs[0]. The whole-unit marker 0 sorts last, after the children.
                kv.Value.Sort((x, y) => y.CompareTo(x));
            }
            List<int> listIDDel = new List<int>();

            List<CNativePerformReport> dispose = new List<CNativePerformReport>();
            double DelCapital = 0;
            foreach (KeyValuePair<COutlineTreeUnitReportData, List<int>> kv in keyValues)
            {
                bool bClearThis = false;
                foreach (int nIndex in kv.Value)
                {
                    // A whole unit queues all of its IDs and leaves CombiRptList.
                    if (nIndex == 0)
                    {
                        listIDDel.AddRange(kv.Key.listID);
                        CombiRptList.Remove(kv.Key);
                        bClearThis = true;
                    }
                    else
                    {
 
                         // A child queues its own IDs and is removed from its parent unit.
                         listIDDel.AddRange(kv.Key.Childs[nIndex-1].listID);
                        kv.Key.Childs.RemoveAt(nIndex-1);
                        
                    }
                }
                
                //如果是将报告全部删除的自设为删除,如果是剩余项目但是合计项为空设置为空项目
                if (bClearThis && kv.Key.listID.Count>0)
                {
                    UnitNameAndGoodsSetting DataSrcInfo = null;

                    if (m_mapDataSrcIDAndTradeSolutionName.TryGetValue(kv.Key.listID[0], out DataSrcInfo))
                    {
                        DelCapital+= kv.Key.dInitCapital;

                        string strBaseName = DataSrcInfo.BaseName.FileName;
                        if (m_mapGroupKeys.TryGetValue(strBaseName, out groupItem))
                        {
                            m_mapGroupKeys.Remove(strBaseName);
                            CalcSetting.weightSetting.mapSrcWeight.Remove(groupItem.GroupKey);
                            CalcSettingBackup.weightSetting.mapSrcWeight.Remove(groupItem.GroupKey);
                            if (groupItem.Report != null)
                            {
                                dispose.Add(groupItem.Report);
                                groupItem.Report = null;
                            }
                        }

                    }
                }
                else if(!bClearThis && kv.Key.IsEmptyDate)
                    kv.Key.strDataSrc = string.Format("汇总({0})", kv.Key.Childs.Count);
            }

            //处理每个要删除的id
            UnitNameAndGoodsSetting unitNameAndGoods = null;

            // For each queued ID that is still mapped, the mapping and the combo's data source are
            // removed. The cached report of the ID's group item is released as well, since it was
            // built from data that is now gone.
            foreach (int id in listIDDel)
            {
                //删除id-》goods映射表

                if (m_mapDataSrcIDAndTradeSolutionName.TryGetValue(id, out unitNameAndGoods))
                {
                    m_mapDataSrcIDAndTradeSolutionName.Remove(id);
                    m_NativeReportCombo.DeleteDataSrc(id);
                    if (m_mapGroupKeys.TryGetValue(unitNameAndGoods.BaseName.FileName, out groupItem))
                    {
                        if (groupItem.Report != null)
                        {
                            dispose.Add(groupItem.Report);
                            groupItem.Report = null;
                        }
                    }
                }              
            }
            // Total capital is reduced by the sum of initial capitals of the units removed in
            // full.
            AddTotalCapital(DelCapital * -1);
            DisposePerformReportsAction?.Invoke(dispose);

            //如果删除删除完了则清除所有报告数据
            if (m_mapDataSrcIDAndTradeSolutionName.Count < 1)
            {
                // With no data sources left, the same reset as Clear_Executed is applied, without
                // passing the remaining reports to the dispose action again.
                m_NativeReportCombo.ClearDataSrc();
                TotalCapital = 0;
                m_mapGroupKeys.Clear();
                CombiRptList.Clear();
                TotalItems.Clear();
                CalcSetting.weightSetting.mapSrcWeight.Clear();
                CalcSettingBackup.weightSetting.mapSrcWeight.Clear();
                CalcSettingDetailBackup?.weightSetting.mapSrcWeight.Clear();
                TotalReportData = null;
                RefreshTotalAction?.Invoke();
                BeginDate = EndDate = DateTime.MinValue;
                return bDeleted;
            }

            //清空并重置剩余报告单元index底
            int nReportUnitIndex = 1;

            // The remaining units are renumbered from 1 in list order, so Seq has no gaps after
            // removals.
            foreach (COutlineTreeUnitReportData rptData in CombiRptList)
                rptData.Seq = nReportUnitIndex++;


            //处理完成后汇总一次
            if (CombiRptList.Count < 1)
            {
                // If sources remain but no units do, the summary is cleared instead of
                // recalculated.
                TotalReportData = null;
                RefreshTotalAction?.Invoke();
                BeginDate = EndDate = DateTime.MinValue;
                return bDeleted;
            }
            // The summary is recalculated only when m_bHaveNewDataSource is false.
            if(m_bHaveNewDataSource==false)
                BeginCalculate();

            return bDeleted;
        }
        #endregion
        #region 报告综合处理

        /// <summary>
        /// Cancels any running summary and starts a new worker. The worker is stored in
        /// m_CalSummaryWorker before it runs, which makes CheckCanChangeItem block edits and lets
        /// the completion handler recognise the current run. Clearing TotalReportData first keeps a
        /// stale summary from showing while the new one is computed.
        /// </summary>
        public void BeginCalculate()
        {
            EndCalculate();

            BackgroundWorker newWorker = new BackgroundWorker(); 
            newWorker.WorkerSupportsCancellation = true;
            newWorker.DoWork += CalculateWorker_DoWork;
            newWorker.RunWorkerCompleted += CalculateWorker_RunWorkerCompleted;

            m_CalSummaryWorker = newWorker;
            TotalReportData = null;
            RefreshTotalAction?.Invoke();
            LoadStatusInfo = "正在汇总...";
            newWorker.RunWorkerAsync();
        }

        /// <summary>
        /// The completion is ignored if this worker has been replaced or cancelled, so an old
        /// result never overwrites a newer run.
        /// </summary>
        private void CalculateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker newWorker = sender as BackgroundWorker;

            if (newWorker != m_CalSummaryWorker || newWorker.CancellationPending)
                return;

            m_CalSummaryWorker = null;

            LoadStatusInfo = string.Empty;

            // The field and status text are cleared before this check, so a disposed instance is
            // still left in the idle state.
            if (CheckDisposeInstance())
                return;

            if ((e.Result is COutlineTreeUnitReportData) == false)
                return;

            // VirtualTotal is true only when there is exactly one unit and that unit has no
            // children.
            VirtualTotal = (CombiRptList.Count == 1 && CombiRptList[0].Childs.Count == 0) ;


            TotalReportData = e.Result as COutlineTreeUnitReportData;

            RefreshTotalAction?.Invoke();
        }

        /// <summary>
        /// Runs on the worker thread. detailRptData is cleared before StartGenerate because the
        /// total is read from it afterwards through detailRptSpi. A failed, cancelled or totalless
        /// run leaves Result null, which the completion handler ignores.
        /// </summary>
        private void CalculateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker newWorker = sender as BackgroundWorker;
            e.Result = null;
            CalcSettingBackup.eReportFlag = 4;
            detailRptData.Clear();
            if (m_NativeReportCombo.StartGenerate(m_mapDataSrcIDAndTradeSolutionName.Keys.ToList(), CalcSettingBackup, detailRptSpi).Succcess)
            {
                if (newWorker.CancellationPending)
                    return;

                if (detailRptData.TotalReport == null)
                    return;

                COutlineTreeUnitReportData totalData = new COutlineTreeUnitReportData(detailRptData.TotalReport);
                totalData.IsTotal = true;
                // The summary label shows how many IDs the total report covers.
                totalData.strDataSrc = string.Format("汇总({0})", totalData.listID.Count);
                e.Result = totalData;
            }
        }
        /// <summary>
        /// Rebuilds CombiRptList from listReport while keeping the current order by file name.
        /// Reports matching an existing name come first in the old order, then the rest in the
        /// given order, all renumbered from 1. Matched items are removed from listReport itself;
        /// for example, current [B,A] with new [A,B,C] gives [B,A,C] with Seq 1,2,3.
        /// </summary>
        private void ResetRptList(List<COutlineTreeUnitReportData> listReport )
        {
            //重置报告顺序
            List<string> listFileName = CombiRptList.Select(c => c.NameBaseModel.FileName).ToList();
            //清空单元数据
            CombiRptList.Clear();
            List<COutlineTreeUnitReportData> listNeedAdd =new List<COutlineTreeUnitReportData>();
            int nReportUnitIndex = 1;
            foreach(string name in listFileName)
            {
               var raw= listReport.Where(c => name.Equals(c.NameBaseModel.FileName)).FirstOrDefault();
                if (raw != null)
                {
                    listReport.Remove(raw);
                    raw.Seq = nReportUnitIndex++;
                    listNeedAdd.Add(raw);
                }
            }
            foreach (COutlineTreeUnitReportData rptData in listReport)
            {
                rptData.Seq = nReportUnitIndex++;
                listNeedAdd.Add(rptData);
            }

            foreach (COutlineTreeUnitReportData rptData in listNeedAdd)
            {
                if (rptData.Childs.Count == 0)
                {
                    CombiRptList.Add(rptData);
                }
                else
                {
                    // Children are emptied before the unit is added and then re-added in the same
                    // order, so each child is added while its parent is already in CombiRptList.
                    List<COutlineReport> listRpt= rptData.Childs.ToList();
                    rptData.Childs.Clear();
                    CombiRptList.Add(rptData);
                    foreach (COutlineReport rpt in listRpt)
                    {
                        rptData.Childs.Add(rpt);
                    }
                }
            }
        }
        /// <summary>
        /// Cancels the current summary worker and stops native generation for all current IDs. The
        /// field is cleared right away, so the cancelled worker's completion handler sees that it
        /// is no longer current and returns.
        /// </summary>
        public void EndCalculate()
        {
            var calSummarWorker = m_CalSummaryWorker;

            if (calSummarWorker != null)
            {
                calSummarWorker.CancelAsync();
                m_NativeReportCombo.StopGenerate(m_mapDataSrcIDAndTradeSolutionName.Keys.ToList());
            }

            m_CalSummaryWorker = null;

            LoadStatusInfo = string.Empty;
              
        }
        #endregion
    }
}
