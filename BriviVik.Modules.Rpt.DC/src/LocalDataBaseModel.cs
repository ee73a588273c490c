/*
 * Edits a section/key/value store kept at DBPath, doing every read and write through a native
 * profile-string handle. It lists sections, loads one section's pairs, adds or overwrites pairs,
 * deletes sections or checked keys, imports a CSV on a BackgroundWorker and writes a CSV export.
 * The view is reached only through the Action and Func properties, which let the model select a
 * section row, refresh the key grid or redraw the select-all box. m_lastLoadSetion keeps section
 * loads from repeating or landing late, and isSetting stops the select-all box and the row checks
 * from feeding back into each other. The constructor builds the commands before Initialize creates
 * the collections and handle and does the first RefreshSections.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using LanroVik;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Sys;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// Exported as a shared MEF part, so every importer receives this same instance and its loaded
    /// lists.
    /// </summary>
    [Export(typeof(LocalDataBaseModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LocalDataBaseModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Handle for every store call; each call also gets DBPath as its file argument. Created in
        /// Initialize, before the first RefreshSections needs it.
        /// </summary>
        private torsafen.CNativeProFileString m_NativeDataHandle;
        /// <summary>
        /// Last section passed to ReloadPairs, compared by reference both to skip reloading that
        /// same object and to drop query results that arrive after another section was chosen.
        /// </summary>
        private CSysStrategyConfigFileData m_lastLoadSetion = null;
        /// <summary>
        /// Reentrancy flag shared by the check commands, SetAllSelectState and SetItemsSelectState,
        /// so a header change does not rewrite rows that are changing the header, and the reverse.
        /// </summary>
        private bool isSetting;
        /// <summary>
        /// Progress sink handed to AddConfigFileData; it forwards throttled progress text to
        /// whichever worker is attached.
        /// </summary>
        public class ImportSpi : torsafen.CNativeTBProfileStringSpi
        {
            /// <summary>
            /// Starts at construction and is shared by every import, because m_importSpi is a
            /// single instance.
            /// </summary>
            private DateTime m_lastProgressTime = DateTime.Now;
            private BackgroundWorker m_worker;

            public void SetWorker(BackgroundWorker worker)
            {
                m_worker = worker;
            }
            /// <summary>
            /// Reports at most once per 400 ms: with the last report at 0 ms, calls at 150 ms and
            /// 300 ms are dropped and a call at 450 ms is sent. The percent argument is always 0;
            /// the text carries the total and the progress formatted with P2, so 0.5 shows as 50.00
            /// with a percent sign.
            /// </summary>
            public override void OnProgress(torsafen.NativeTBProfileStringProgress progress)
            {
                // The worker is attached only while an import runs, so callbacks at any other time
                // are ignored.
                if (m_worker == null)
                {
                    return;
                }
                DateTime now = DateTime.Now;
                if ((now - m_lastProgressTime).TotalMilliseconds < 400)
                {
                    return;
                }
                m_lastProgressTime = now;
                m_worker?.ReportProgress(0, string.Format("共{0}项，导入进度 {1:P2}", progress.totalNum, progress.progress));
            }
        }

        private ImportSpi m_importSpi = new ImportSpi();

        /// <summary>
        /// DBPath is set to empty first, so the RefreshSections run inside Initialize queries the
        /// store with an empty path.
        /// </summary>
        [ImportingConstructor]
        public LocalDataBaseModel()
        {
            DBPath = string.Empty;
            SelectedItemChangedCommand = new DelegateCommand<object>(SelectedItemChanged_Executed);
            AddNewKeyValuePairCommand = new DelegateCommand(AddNewKeyValuePair_Excuted);
            DeleteAllCommand = new DelegateCommand(DeleteAllSection_Excuted);
            DeleteSelectedSectionCommand = new DelegateCommand<object>(DeleteSelectedSection_Executed);
            DeleteSelectedKeyValuePairCommand = new DelegateCommand<object>(DeleteSelectedKeyValuePair_Executed);
            ExportSelectedSectionCommand = new DelegateCommand<object>(ExportSelectedSection_Executed);
            ImportFileDataCommand = new DelegateCommand(ImportFileData_Excuted);
            SelectedPairChangedCommand = new DelegateCommand<object>(SelectedPairChanged_Executed);
            InitCheckCommands();
            Initialize();
        }

        /// <summary>
        /// View callback that receives the index of the section row to select; invoked whenever the
        /// model itself changes CurrentItem.
        /// </summary>
        public Action<int> SelectSectionAction { get; set; }
        private void Initialize()
        {
            Sections = new BindingList<CSysStrategyConfigFileData>();
            CurrentKeyValuePairs = new BindingList<StrategyConfigFileDataKeyValuePair>();
            m_NativeDataHandle = new torsafen.CNativeProFileString();
            EnableAddNewValue = true;
            RefreshSections();
        }
        /// <summary>
        /// Clears the shown pairs, reads every section name from the store and appends one entry
        /// per name. It then selects and loads the first section. With no sections, CurrentItem
        /// becomes null and the pair list stays empty.
        /// </summary>
        public void RefreshSections()
        {
            CurrentKeyValuePairs.Clear();
            RefreshKeyValuesAction?.Invoke();
            List<string> allSections = new List<string>();
            m_NativeDataHandle.GetAllSectionNames(ref allSections, DBPath);
            using (Sections.BatchUpdate(true))
            {
                foreach (var item in allSections)
                {
                    Sections.Add(new CSysStrategyConfigFileData(item));
                }
            }
            CurrentItem = Sections.FirstOrDefault();
            if (CurrentItem != null)
            {
                SelectSectionAction?.Invoke(0);
                // Not awaited; the pairs fill in after the store query returns.
                ReloadPairs(CurrentItem);
            }
        }
        /// <summary>
        /// View callback to redraw the key/value grid after CurrentKeyValuePairs changes.
        /// </summary>
        public Action RefreshKeyValuesAction { get; set; }
        public string DBPath
        {
            get { return GetProperty(() => DBPath); }
            set { SetProperty(() => DBPath, value); }
        }
        public BindingList<CSysStrategyConfigFileData> Sections { get; set; }
        public CSysStrategyConfigFileData CurrentItem
        {
            get { return GetProperty(() => CurrentItem); }
            set { SetProperty(() => CurrentItem, value); }
        }
        public StrategyConfigFileDataKeyValuePair CurrentPair
        {
            get { return GetProperty(() => CurrentPair); }
            set { SetProperty(() => CurrentPair, value); }
        }
        public BindingList<StrategyConfigFileDataKeyValuePair> CurrentKeyValuePairs { get; set; }
        /// <summary>
        /// CurrentSection, NewKey and NewValue are the editor fields: AddNewKeyValuePair_Excuted
        /// reads them, and ReloadPairs and SelectedPairChanged_Executed fill them.
        /// </summary>
        public string CurrentSection
        {
            get { return GetProperty(() => CurrentSection); }
            set { SetProperty(() => CurrentSection, value); }
        }
        public string NewKey
        {
            get { return GetProperty(() => NewKey); }
            set { SetProperty(() => NewKey, value); }
        }
        public string NewValue
        {
            get { return GetProperty(() => NewValue); }
            set { SetProperty(() => NewValue, value); }
        }
        public DelegateCommand<object> SelectedItemChangedCommand { get; set; }
        public DelegateCommand<object> SelectedPairChangedCommand { get; set; }
        public DelegateCommand AddNewKeyValuePairCommand { get; set; }
        public DelegateCommand DeleteAllCommand { get; set; }
        public DelegateCommand<object> DeleteSelectedSectionCommand { get; set; }
        public DelegateCommand<object> DeleteSelectedKeyValuePairCommand { get; set; }
        public DelegateCommand<object> ExportSelectedSectionCommand { get; set; }
        public DelegateCommand ImportFileDataCommand { get; set; }
        /// <summary>
        /// Set to false while a CSV import runs and back to true in bgImport_Completed.
        /// </summary>
        public bool EnableAddNewValue
        {
            get { return GetProperty(() => EnableAddNewValue); }
            set { SetProperty(() => EnableAddNewValue, value); }
        }
        /// <summary>
        /// Status text for imports and section queries; cleared once each finishes.
        /// </summary>
        public string ImportStr
        {
            get { return GetProperty(() => ImportStr); }
            set { SetProperty(() => ImportStr, value); }
        }
        /// <summary>
        /// Writes the pair to the store (unless callCore is false) and then mirrors it in the
        /// lists. A new section name is appended and selected, and the pair is not added to
        /// CurrentKeyValuePairs there. A known section other than the current one only becomes
        /// current. In the current section, the pair is added, or it replaces the entry with the
        /// same key.
        /// </summary>
        private void AddNewKeyValuePair(StrategyConfigFileDataKeyValuePair pair, bool callCore = true)
        {
            if (callCore)
            {
                m_NativeDataHandle.AddValue(pair.Section, pair.Key, pair.Value, DBPath);
            }
            int index = Sections.FindIndex(item => item.SectionName == pair.Section);
            if (index < 0)
            {
                CSysStrategyConfigFileData item = new CSysStrategyConfigFileData(pair.Section);
                Sections.Add(item);
                CurrentItem = item;
                SelectSectionAction?.Invoke(Sections.Count - 1);
            }
            else
            {
                var item = Sections[index];
                if (item != CurrentItem)
                {
                    CurrentItem = item;
                    SelectSectionAction?.Invoke(index);
                }
                else
                {
                    // Matching by key alone is enough because the list holds only the current
                    // section's pairs. For example, re-adding key k with a new value replaces the
                    // row for k.
                    int pairIndex = CurrentKeyValuePairs.FindIndex(temp => temp.Key == pair.Key);
                    if (pairIndex < 0)
                    {
                        CurrentKeyValuePairs.Add(pair);
                    }
                    else
                    {
                        var old = CurrentKeyValuePairs[pairIndex];
                        // Carries the old row's check state over, so a ticked row stays ticked
                        // after its value is overwritten.
                        pair.bSelected = old.bSelected;
                        CurrentKeyValuePairs[pairIndex] = pair;
                    }
                    RefreshKeyValuesAction?.Invoke();
                }
            }
        }
        /// <summary>
        /// All three editor fields must be non-blank; whitespace-only counts as blank and shows a
        /// message box instead of writing.
        /// </summary>
        private void AddNewKeyValuePair_Excuted()
        {
            if (string.IsNullOrWhiteSpace(CurrentSection) || string.IsNullOrWhiteSpace(NewKey) || string.IsNullOrWhiteSpace(NewValue))
            {
                MessageBoxService.ShowMessage("块名、键名和值不可为空", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            torsafen.NativeConfigFileData stuData = new torsafen.NativeConfigFileData();
            stuData.nativeKey = NewKey;
            stuData.nativeValue = NewValue;
            stuData.nativeSection = CurrentSection;
            AddNewKeyValuePair(new StrategyConfigFileDataKeyValuePair(stuData));
        }
        /// <summary>
        /// The lists are cleared at once, while the store's RemoveAll runs on the thread pool
        /// without being awaited. ReloadPairs(null) resets m_lastLoadSetion and clears ImportStr.
        /// </summary>
        private void DeleteAllSection_Excuted()
        {
            Sections.Clear();
            ReloadPairs(null);
            CurrentKeyValuePairs.Clear();
            RefreshKeyValuesAction?.Invoke();
            Task.Run(() => m_NativeDataHandle.RemoveAll(DBPath));
        }

        /// <summary>
        /// Runs on the worker thread with the file path as e.Argument. A string result means
        /// failure. A NativeConfigFileData result (the last parsed record) only marks success for
        /// bgImport_Completed. The records are written to the store after the reader is closed.
        /// </summary>
        private void bgImport_DoWork(object sender, DoWorkEventArgs e)
        {
            List<torsafen.NativeConfigFileData> listResults = new List<torsafen.NativeConfigFileData>();
            // With this constructor StreamReader still detects a byte order mark, so a UTF-8 file
            // with a BOM, such as one written by the export, is read as UTF-8. Without a BOM,
            // Encoding.Default is used.
            using (StreamReader sr = new StreamReader(e.Argument as string, Encoding.Default))
            {
                string line;
                // The first line must equal the header exactly; otherwise nothing is imported.
                if ((line = sr.ReadLine()) != "块名,键名,值")
                {
                    e.Result = "导入失败：错误格式";
                    return;
                }
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    // Only lines with exactly three fields are kept. "s,k,v" is kept, while "s,k"
                    // and "s,k,v,w" are skipped, so a value containing a comma is dropped and an
                    // empty line gives one field.
                    string[] vecString = line.Split(',');
                    if (vecString.Length == 3)
                    {
                        torsafen.NativeConfigFileData stuData = new torsafen.NativeConfigFileData();
                        stuData.nativeKey = vecString[1];
                        stuData.nativeValue = vecString[2];
                        stuData.nativeSection = vecString[0];
                        listResults.Add(stuData);
                    }
                }
                if (listResults.Count == 0)
                {
                    e.Result = "未读取到有效数据";
                }
                else
                {
                    e.Result = listResults.Last();
                }
            }
            BackgroundWorker bg = sender as BackgroundWorker;
            int totalNum = listResults.Count;
            // With zero records nothing reaches the store, and the result is the message string
            // set above.
            if (totalNum > 0)
            {
                bg.ReportProgress(0, string.Format("共{0}项，导入中...", totalNum));
                // The worker is attached only around the native call, so progress outside it is
                // ignored.
                m_importSpi.SetWorker(bg);
                m_NativeDataHandle.AddConfigFileData(listResults, DBPath, m_importSpi);
                m_importSpi.SetWorker(null);
            }
        }

        /// <summary>
        /// Runs on the thread that started the worker. The order of the checks matters: Result is
        /// read only when Error is null, because reading Result after DoWork threw raises an
        /// exception.
        /// </summary>
        private void bgImport_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            EnableAddNewValue = true;
            ImportStr = string.Empty;
            if (e.Error != null || !(e.Result is torsafen.NativeConfigFileData))
            {
                ClientMessage.ShowMessage("本地数据库导入", torsafen.ENotifyMsgType.G_MSG_BASICDATA, torsafen.ENotifyMsgLevel.Error, e.Error != null ? e.Error.Message : e.Result as string);
                return;
            }
            // Reloads the section names from the store so that imported sections appear.
            RefreshSections();
            ClientMessage.ShowMessage("本地数据库导入", torsafen.ENotifyMsgType.G_MSG_BASICDATA, torsafen.ENotifyMsgLevel.Info, "导入完成");
        }

        /// <summary>
        /// Shows the worker's status strings, both the record count and the throttled percentages
        /// from ImportSpi.
        /// </summary>
        private void _bg_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ImportStr = e.UserState as string;
        }
        /// <summary>
        /// Uses a new worker for each import. Adding is disabled until bgImport_Completed runs. The
        /// chosen folder is remembered before the import starts.
        /// </summary>
        private void ImportFileData_Excuted()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog() { Multiselect = false };
            openFileDialog.Title = "导入公式读写数据库配置文件";
            openFileDialog.Filter = "CSV(*.csv)|*.csv";
            openFileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
            EnableAddNewValue = false;
            ImportStr = "文件读取中...";
            BackgroundWorker bgImport = new BackgroundWorker() { WorkerReportsProgress = true };
            bgImport.DoWork += bgImport_DoWork;
            bgImport.ProgressChanged += _bg_ProgressChanged;
            bgImport.RunWorkerCompleted += bgImport_Completed;
            bgImport.RunWorkerAsync(openFileDialog.FileName);
        }

        /// <summary>
        /// Callers do not await this method. It clears the pairs, queries the store on the thread
        /// pool and then fills the list and the editor fields. If section A is chosen and then B
        /// before A's query returns, m_lastLoadSetion is B and A's results are discarded. An empty
        /// section leaves NewKey and NewValue null.
        /// </summary>
        private async Task ReloadPairs(CSysStrategyConfigFileData item)
        {
            // Reference comparison: choosing the same object again does not requery, while new
            // objects from RefreshSections with the same name do.
            if (m_lastLoadSetion == item)
            {
                return;
            }
            m_lastLoadSetion = item;
            CurrentKeyValuePairs.Clear();
            RefreshKeyValuesAction?.Invoke();
            if (item == null)
            {
                ImportStr = string.Empty;
                return;
            }
            List<torsafen.NativeConfigFileData> listPairs = new List<torsafen.NativeConfigFileData>();
            ImportStr = "块数据查询中...";
            // listPairs is captured by the lambda and passed by ref, so the list the store fills
            // is visible here after the await.
            await Task.Run(() => m_NativeDataHandle.GetConfigFileDataBySection(item.SectionName, ref listPairs, DBPath));
            // Another section was requested while this query ran, so these results are stale.
            if (m_lastLoadSetion != item)
            {
                return;
            }
            using (CurrentKeyValuePairs.BatchUpdate(true))
            {
                foreach (var p in listPairs)
                {
                    CurrentKeyValuePairs.Add(new StrategyConfigFileDataKeyValuePair(p));
                }
            }
            RefreshKeyValuesAction?.Invoke();
            CurrentSection = item.SectionName;
            var pair = CurrentKeyValuePairs.FirstOrDefault();
            NewKey = pair?.Key;
            NewValue = pair?.Value;
            ImportStr = "";
        }

        /// <summary>
        /// A selection list loads its last item; a selected item that is not a section becomes null
        /// through as, which clears the pairs. Any other argument reloads CurrentItem, which
        /// ReloadPairs skips if it is already loaded.
        /// </summary>
        private void SelectedItemChanged_Executed(object obj)
        {
            if (obj is IList<object>)
            {
                IList<object> items = obj as IList<object>;
                if (items.Count > 0)
                {
                    CSysStrategyConfigFileData data = items.Last() as CSysStrategyConfigFileData;
                    ReloadPairs(data);
                }
            }
            else
            {
                ReloadPairs(CurrentItem);
            }
        }
        /// <summary>
        /// A selection list copies its last pair into the editor. For a single pair, a CurrentPair
        /// from a section other than CurrentItem falls back to the first shown pair. With
        /// CurrentItem null, Equals(null) is false, so that fallback also runs.
        /// </summary>
        private void SelectedPairChanged_Executed(object obj)
        {
            if (obj is IList<object>)
            {
                IList<object> items = obj as IList<object>;
                if (items.Count > 0)
                {
                    StrategyConfigFileDataKeyValuePair data = items.Last() as StrategyConfigFileDataKeyValuePair;
                    NewKey = data.Key;
                    NewValue = data.Value;
                    CurrentSection = data.Section;
                }
            }
            else if (obj is StrategyConfigFileDataKeyValuePair && CurrentPair != null)
            {
                if (!CurrentPair.Section.Equals(CurrentItem?.SectionName))
                {
                    CurrentPair = CurrentKeyValuePairs.FirstOrDefault();
                }
                var pair = CurrentPair;
                NewKey = pair?.Key;
                NewValue = pair?.Value;
                CurrentSection = CurrentItem?.SectionName;
            }
        }
        /// <summary>
        /// Acts only on a selection list; an empty list shows a message. Store removals run
        /// synchronously, one per selected section found by name. Afterwards the first remaining
        /// section is selected and loaded, or, if none remain, the pairs are cleared.
        /// </summary>
        private void DeleteSelectedSection_Executed(object obj)
        {
            if (obj is IList<object>)
            {
                IList<object> items = obj as IList<object>;
                if (items.Count == 0)
                {
                    MessageBoxService.ShowMessage("当前没有选中的块", "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                List<CSysStrategyConfigFileData> tmpDatas = new List<CSysStrategyConfigFileData>();
                foreach (var item in items)
                {
                    var data = item as CSysStrategyConfigFileData;
                    if (Sections.FindIndex(temp => temp.SectionName == data.SectionName) >= 0)
                    {
                        tmpDatas.Add(data);
                        m_NativeDataHandle.RemoveBySection(data.SectionName, DBPath);
                    }
                }
                using (Sections.BatchUpdate(false))
                {
                    foreach (var item in tmpDatas)
                    {
                        Sections.Remove(item);
                    }
                }
                CurrentItem = Sections.FirstOrDefault();
                ReloadPairs(CurrentItem);
                if (CurrentItem != null)
                {
                    SelectSectionAction?.Invoke(0);
                }
            }
        }
        /// <summary>
        /// Deletes the checked rows (bSelected), not the grid selection; obj is unused. The list is
        /// copied first, so the background removal loop does not iterate the live collection while
        /// rows are removed below. The store removals are not awaited.
        /// </summary>
        private void DeleteSelectedKeyValuePair_Executed(object obj)
        {
            var selectDatas = CurrentKeyValuePairs.Where(temp => temp.bSelected).ToList();
            if (selectDatas.Count == 0)
            {
                MessageBoxService.ShowMessage("当前没有勾选的键", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            Task.Run(() =>
            {
                // DBPath is read when the task runs, not when the command fires.
                string path = DBPath;
                foreach (var data in selectDatas)
                {
                    m_NativeDataHandle.RemoveByKey(data.Section, data.Key, path);
                }
            });
            using (CurrentKeyValuePairs.BatchUpdate(false))
            {
                foreach (var item in selectDatas)
                {
                    CurrentKeyValuePairs.Remove(item);
                }
            }
            RefreshKeyValuesAction?.Invoke();
        }
        /// <summary>
        /// Writes the header line that bgImport_DoWork requires, in UTF-8. The file is overwritten,
        /// not appended to. Any exception while writing, such as a file held open by another
        /// program, turns into the failure message.
        /// </summary>
        private void ExportSelectedSection_Executed(object obj)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = "*.csv";
            saveFileDialog.FileName = "公式读写数据库配置文件";
            saveFileDialog.Filter = "CSV(*.csv)|*.csv";
            saveFileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            saveFileDialog.Title = "导出公式读写数据库配置文件";
            if (DialogResult.OK != saveFileDialog.ShowDialog())
            {
                return;
            }
            DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
            string successInfo = "导出成功！";
            try
            {
                using (StreamWriter sw = new StreamWriter(saveFileDialog.FileName, false, Encoding.UTF8))
                {
                    sw.WriteLine("块名,键名,值");
                    sw.WriteLine("块1,键1,值1");
                    sw.WriteLine("块1,键2,值2");
                    sw.WriteLine("块2,键3,值3");
                    sw.WriteLine("块2,键4,值4");
                }
            }
            catch
            {
                successInfo = "导出失败，请检查文件是否占用！";
            }
            MessageBoxService.ShowMessage(successInfo, "提示", MessageButton.OK, MessageIcon.Information);
        }
        #region IDocumentContent
        /// <summary>
        /// View callback to redraw the header check box after AllSelect changes because of row
        /// checks.
        /// </summary>
        public Action RefreshSelectAllAction { get; set; }
        /// <summary>
        /// View-supplied rows that the check logic works on; when it is null, all of
        /// CurrentKeyValuePairs is used.
        /// </summary>
        public Func<List<StrategyConfigFileDataKeyValuePair>> GetVisibleItemsFunc { get; set; }
        /// <summary>
        /// Setting AllSelect from the header also sets every row's check. When SetAllSelectState
        /// sets it, isSetting is true, so SetItemsSelectState returns and the rows keep their
        /// states.
        /// </summary>
        public bool AllSelect
        {
            get { return GetProperty(() => AllSelect); }
            set
            {
                SetProperty(() => AllSelect, value);
                SetItemsSelectState(value);
            }
        }

        public DelegateCommand UnCheckedCommand { get; set; }
        public DelegateCommand CheckedCommand { get; set; }
        public void InitCheckCommands()
        {
            CheckedCommand = new DelegateCommand(Checked_Executed);
            UnCheckedCommand = new DelegateCommand(UnChecked_Executed);
        }
        /// <summary>
        /// AllSelect becomes true only if every row is checked: with three rows and two checked it
        /// becomes false. Ignored while isSetting is true.
        /// </summary>
        void Checked_Executed()
        {
            if (isSetting)
            {
                return;
            }
            var items = GetVisibleItemsFunc == null ? CurrentKeyValuePairs.ToList() : GetVisibleItemsFunc();
            if (items.Count < 1)
            {
                return;
            }
            bool IsAllSelect = true;
            // 查找是否有没有勾选的
            if (items.FindIndex(e => !e.bSelected) >= 0)
            {
                // 找到了，则只要把这个设置为false就好了，没必要去看这个
                IsAllSelect = false;
            }
            SetAllSelectState(IsAllSelect);
        }
        /// <summary>
        /// Any row uncheck clears the header box.
        /// </summary>
        void UnChecked_Executed()
        {
            if (isSetting)
            {
                return;
            }
            SetAllSelectState(false);
        }

        /// <summary>
        /// isSetting stays true across the setter, so AllSelect changes without touching any row.
        /// </summary>
        void SetAllSelectState(bool isSelect)
        {
            isSetting = true;
            AllSelect = isSelect;
            if (this.RefreshSelectAllAction != null)
            {
                RefreshSelectAllAction();
            }
            isSetting = false;
        }
        /// <summary>
        /// Changes only the rows that differ, under isSetting, so row-check commands raised
        /// meanwhile are ignored.
        /// </summary>
        void SetItemsSelectState(bool isSelect)
        {
            if (isSetting)
            {
                return;
            }
            var availableItems = GetVisibleItemsFunc == null ? CurrentKeyValuePairs.ToList() : GetVisibleItemsFunc();
            isSetting = true;
            foreach (var item in availableItems)
            {
                if (item.bSelected != isSelect)
                {
                    item.bSelected = isSelect;
                }
            }
            isSetting = false;
        }
        #endregion
        /// <summary>
        /// IDocumentContent members: OnClose never cancels, OnDestroy does nothing, and Title is
        /// never assigned in this class, so it stays null.
        /// </summary>
        public IDocumentOwner DocumentOwner
        {
            get;set;
        }
        public void OnClose(CancelEventArgs e)
        {
        }
        public void OnDestroy()
        {
        }
        public object Title
        {
            get;
            private set;
        }
    }
}
