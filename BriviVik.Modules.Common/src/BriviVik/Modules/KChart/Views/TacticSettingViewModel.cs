/*
 * View model for a formula parameter settings dialog. Each Reset overload first fills
 * TradeUnitSelects from trade units, from research units, or from nothing. It then calls Init,
 * which passes the formula list to the injected TacticParamItemsViewModel and stores the trade
 * setting and bar limits. The commands open an insert dialog to add formulas and a dialog to pick
 * trade units. They also export the checked parameters to CSV, import them back by matching rows,
 * and save or restore defaults. Init stores the hideTradeVolume and useNameDesc flags, and every
 * later rebuild of the parameter list reuses them.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Insert;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Entities.StrategyResearch;
using System.IO;
using BriviVik.Common;
using BriviVik.Modules.Common;
using System.Text;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// With the shared creation policy, every importer gets this same instance, so the state left
    /// by one Reset stays until the next Reset.
    /// </summary>
    [Export(typeof(TacticSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TacticSettingViewModel : DocumentModuleViewModel
    {
        /// <summary>
        /// The container supplies the parameter list view model. The constructor sets defaults
        /// before any Reset: no bar limits, and AddType set to Add.
        /// </summary>
        [ImportingConstructor]
        
        public TacticSettingViewModel(TacticParamItemsViewModel vm)
        {
            this.TacticParamItemsViewModel = vm;
            TradeUnitSelects = new List<TradeUnitIDNamePair>();
            // This object is created once here and its setter is private. Later resets go through
            // CopyFrom on this same instance instead of assigning a new one.
            TacticTradeSetting = new CTacticTradeSetting();
            InitCommands();
            MaxBackTraceBars = 0;
            RecentMaxBackTraceBars = 0;
            AddType = EAddType.Add;
        }
        /// <summary>
        /// These two flags are stored by Init so that restoring defaults and importing rebuild the
        /// parameter list with the same options. Only the third Reset overload passes them, so the
        /// other two overloads reset both flags to false through Init's default values.
        /// </summary>
        bool hideTradeVolume = false;
        bool useNameDesc = false;
        /// <summary>
        /// Each trade unit becomes one selectable entry: its ID, its show name, and its formula
        /// codes joined by ", ". Units with codes A and B get the info text "A, B". A null list
        /// leaves the selection empty.
        /// </summary>
        public void Reset(List<CTacticSetting> lsFormulars, List<TradeUnitModel> lsTradeUnits, CTacticTradeSetting tradeSetting,int maxBarBack,int recentMaxBarBack,bool mulVisible)
        {
            TradeUnitSelects.Clear();
            if (lsTradeUnits != null)
            {
                using (var it = lsTradeUnits.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        var item = it.Current;
                        TradeUnitSelects.Add(new TradeUnitIDNamePair(item.ID, item.ShowName, String.Join(", ", item.Formulars.Select(c=>c.Code))));
                    }
                }
            }
            Init(lsFormulars, tradeSetting, maxBarBack, recentMaxBarBack);
            AddTypeVisible = mulVisible;
        }

        /// <summary>
        /// Same as the trade-unit overload, but the ID comes from SeqModel.Seq and the info text
        /// lists each tactic's Master.Code.
        /// </summary>
        public void Reset(List<CTacticSetting> lsFormulars, List<ResearchUnitModel> lsTradeUnits, CTacticTradeSetting tradeSetting, int maxBarBack, int recentMaxBarBack, bool mulVisible)
        {
            TradeUnitSelects.Clear();
            if (lsTradeUnits != null)
            {
                using (var it = lsTradeUnits.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        var item = it.Current;
                        TradeUnitSelects.Add(new TradeUnitIDNamePair(item.SeqModel.Seq, item.ShowName, String.Join(", ", item.Tactics.Select(c => c.Master.Code))));
                    }
                }
            }
            Init(lsFormulars, tradeSetting, maxBarBack, recentMaxBarBack);
            AddTypeVisible = mulVisible;
        }

        /// <summary>
        /// This overload takes no units, so the trade-unit selection stays empty. It is the only
        /// overload that forwards hideTradeVolume and useNameDesc to Init.
        /// </summary>
        public void Reset(List<CTacticSetting> lsFormulars, CTacticTradeSetting tradeSetting, int maxBarBack, int recentMaxBarBack ,bool mulVisible,bool hideTradeVolume = false ,bool useNameDesc = false)
        {
            TradeUnitSelects.Clear();
            Init(lsFormulars, tradeSetting, maxBarBack, recentMaxBarBack,hideTradeVolume,useNameDesc);
            AddTypeVisible = mulVisible;
        }

        /// <summary>
        /// Every reset clears the permission to set trade units and returns AddType to Add. Choices
        /// made earlier in the trade-unit dialog therefore do not survive a Reset.
        /// </summary>
        void Init(List<CTacticSetting> lsFormulars, CTacticTradeSetting tradeSetting, int maxBarBack, int recentMaxBarBack,bool hideTradeVolume= false,bool useNameDesc = false)
        {
            EnableSetTradeUnit = false;
            AddType = EAddType.Add;
            this.hideTradeVolume = hideTradeVolume;
            this.useNameDesc = useNameDesc;
            // useNameDesc is passed in all three trailing positions. The same call shape is
            // repeated wherever the list is rebuilt.
            TacticParamItemsViewModel.Init(lsFormulars,hideTradeVolume,useNameDesc, useNameDesc,useNameDesc);
            TacticTradeSetting.CopyFrom(tradeSetting);
            MaxBackTraceBars = maxBarBack;
            RecentMaxBackTraceBars = recentMaxBarBack;
        }

        /// <summary>
        /// Refreshes only the info text of units that are already in TradeUnitSelects, matched by
        /// ID. Units missing from the selection are not added, and selected units absent from the
        /// list are not removed. The list must not be null.
        /// </summary>
        public void ResetInfos(List<TradeUnitModel> lsTradeUnits)
        {
            using (var it = lsTradeUnits.GetEnumerator())
            {
                while (it.MoveNext())
                {
                    var item = it.Current;
                    // Find returns the first match, so if two entries share an ID, only the first
                    // is updated.
                    var oldItem = TradeUnitSelects.Find(c => c.nID == item.ID);
                    if (oldItem != null)
                    {
                        oldItem.strInfo = String.Join(", ", item.Formulars.Select(c=>c.Code));
                    }
                }
            }
        }

        /// <summary>
        /// Research-unit version of the refresh above. The match key is SeqModel.Seq, and the text
        /// is rebuilt from each tactic's Master.Code.
        /// </summary>
        public void ResetInfos(List<ResearchUnitModel> lsTradeUnits)
        {
            using (var it = lsTradeUnits.GetEnumerator())
            {
                while (it.MoveNext())
                {
                    var item = it.Current;
                    var oldItem = TradeUnitSelects.Find(c => c.nID == item.SeqModel.Seq);
                    if (oldItem != null)
                    {
                        oldItem.strInfo = String.Join(", ", item.Tactics.Select(c => c.Master.Code));
                    }
                }
            }
        }

        /// <summary>
        /// All formula and parameter operations in this class go through this child view model.
        /// </summary>
        public TacticParamItemsViewModel TacticParamItemsViewModel { get; private set; }

        /// <summary>
        /// 交易单元配置
        /// </summary>
        public CTacticTradeSetting TacticTradeSetting { get; private set; }

        /// <summary>
        /// 是否允许设置交易单元
        /// </summary>
        public bool EnableSetTradeUnit
        {
            // Cleared by Init on every reset. Only an OK from the trade-unit dialog sets it again.
            get { return GetProperty(() => EnableSetTradeUnit); }
            set { SetProperty(() => EnableSetTradeUnit, value); }
        }

        /// <summary>
        /// 最大的能回溯的根k数
        /// </summary>
        public int MaxBackTraceBars
        {
            // Starts at 0 in the constructor and is then set by Init from the caller's maxBarBack.
            get { return GetProperty(() => MaxBackTraceBars); }
            set { SetProperty(() => MaxBackTraceBars, value); }
        }


        /// <summary>
        /// 最大的公式所能回溯的最近一段时间的根k数,该数是根据所能回溯的最大时间来取的，比如所能回溯的数据是半年数据，则最大值只能是half_Year
        /// </summary>
        public int RecentMaxBackTraceBars
        {
            // Starts at 0 and is then set by Init from recentMaxBarBack.
            get { return GetProperty(() => RecentMaxBackTraceBars); }
            set { SetProperty(() => RecentMaxBackTraceBars, value); }
        }

        /// <summary>
        /// 是否允许选择执行的交易单元
        /// </summary>
        public List<TradeUnitIDNamePair> TradeUnitSelects { get; private set; }

        /// <summary>
        /// 添加方式
        /// </summary>
        public EAddType AddType
        {
            // Set to Add by the constructor and by Init. Only the trade-unit dialog changes it to
            // another value.
            get { return GetProperty(() => AddType); }
            set { SetProperty(() => AddType, value); }
        }

        /// <summary>
        /// 多组添加，图形位置添加方式是否可用
        /// </summary>
        public bool AddTypeVisible
        {
            // Taken from the mulVisible argument of whichever Reset overload ran last.
            get { return GetProperty(() => AddTypeVisible); }
            set { SetProperty(() => AddTypeVisible, value); }
        }

        #region 添加方式是否可用

        /// <summary>
        /// 添加方式是否可用
        /// </summary>
        public bool IsAddTypeVisible
        {
            get
            {
                // Returns AddTypeVisible unchanged.
                return AddTypeVisible;
            }
        }
        #endregion

        #region 事件

        /// <summary>
        /// 设置交易参数事件
        /// </summary>
        public Action TradeSettingAction { get; set; }

        /// <summary>
        /// 设置交易单元事件
        /// </summary>
        public Action TradeUnitSetAction { get; set; }

        #endregion

        #region 命令

        /// <summary>
        /// 添加公式命令
        /// </summary>
        public DelegateCommand AddCommand { get; set; }

        /// <summary>
        /// 设置交易参数命令
        /// </summary>
        public DelegateCommand TradeSettingCommand { get; set; }

        /// <summary>
        /// 设置交易单元命令
        /// </summary>
        public DelegateCommand TradeUnitSetCommand { get; set; }

        /// <summary>
        /// 导入公式参数
        /// </summary>
        public DelegateCommand ImportCommand { get; set; }

        /// <summary>
        /// 导出公式参数
        /// </summary>
        public DelegateCommand ExportCommand { get; set; }

        /// <summary>
        /// 另存为默认
        /// </summary>
        public DelegateCommand SaveAsDefaultCommand { get; set; }

        /// <summary>
        /// 恢复默认
        /// </summary>
        public DelegateCommand RestoreDefaultCommand { get; set; }




        #endregion

        #region 命令方法

        /// <summary>
        /// Creates the seven commands once, from the constructor. None of them is given a
        /// can-execute check.
        /// </summary>
        void InitCommands()
        {
            AddCommand = new DelegateCommand(Add_Executed);
            TradeSettingCommand = new DelegateCommand(TradeSetting_Executed);
            TradeUnitSetCommand = new DelegateCommand(TradeUnitSet_Executed);
            ImportCommand = new DelegateCommand(Import_Executed);
            ExportCommand = new DelegateCommand(Export_Executed);
            SaveAsDefaultCommand = new DelegateCommand(SaveAsDefault_Executed);
            RestoreDefaultCommand = new DelegateCommand(RestoreDefaultCommand_Executed);
        }

        private void Add_Executed()
        {
            AddTactic();
        }

        private void TradeSetting_Executed()
        {
        }

        /// <summary>
        /// Opens the apply-to-trade-units dialog, seeded with the current selection, add type and
        /// permission flag. Any result other than OK leaves all three untouched.
        /// </summary>
        private void TradeUnitSet_Executed()
        {
            var uc = new ApplyToTradeUnitsUC();
            var vm = uc.ViewModel;
            vm.Reset(TradeUnitSelects, true, AddType, true);
            vm.EnableSetTrade = EnableSetTradeUnit;
            // The dialog is shown through the module service obtained from the service locator,
            // sized to the user control.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("批量应用", uc.Size)) != DialogResult.OK)
            {
                return;
            }
            EnableSetTradeUnit = vm.EnableSetTrade;
            AddType = vm.AddType;
            // The list is cleared and refilled rather than replaced, so anything holding this list
            // instance sees the new units.
            TradeUnitSelects.Clear();
            TradeUnitSelects.AddRange(vm.TradeUnits);

            // The callback runs only after all three values are updated, so a handler reads the
            // dialog's result.
            if (TradeUnitSetAction != null)
            {
                TradeUnitSetAction();
            }
        }
        /// <summary>
        /// 导入公式
        /// </summary>
        private void Import_Executed()
        {
            // Import writes only into parameters that are currently checked, so at least one must
            // be checked before a file is chosen.
            var exportedParamList = TacticParamItemsViewModel.GetSelectedTacticParams();
            if (exportedParamList.Count < 1)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Commonly, "请勾选需要导入的参数！");
                return;
            }
            OpenFileDialog fd = new OpenFileDialog();
            fd.Multiselect = false;
            fd.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            fd.Title = "导入公式参数";
            fd.Filter = "csv file|*.csv";
            if (fd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // The remembered folder is saved as soon as a file is picked, even if the import then
            // fails.
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(fd.FileName);
            var strResult = MatchToExportedParams(fd.FileName, exportedParamList, out HashSet<string> successTacticHs);
            if (!string.IsNullOrEmpty(strResult))
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Commonly, strResult);
                return;
            }
            // This point is reached only when no error text came back. The set then holds the
            // codes of formulas that had at least one parameter updated.
            if (successTacticHs.IsEmpty())
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, "当前公式列表中，没有符合匹配原则:公式,名称,说明,类型,值的参数！");
                return;
            }
            ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, "符合匹配原则:公式,名称,说明,类型,值的参数导入成功！");
        }

        /// <summary>
        /// 导出公式
        /// </summary>
        private void Export_Executed()
        {
            // Writes a header row, then one row per parameter: code, name, quoted description,
            // type text, quoted value. For example, code X, parameter N, description d, type T and
            // value 5 give the row X,N,"d",T,"5". The quotes keep commas inside the description or
            // value in one field.
            void ExportTacticParams(string fileName, List<CTacticsParameterSelect> exportedParamList)
            {
                //检查文件路径是否存在，不存在则创建
                FileCommon.FileIsExits(fileName);
                // Truncate opens an existing file and empties it, and it throws if the file is
                // missing. That is why the existence check above has to run first. FileShare.Read
                // lets other readers open the file while it is being written.
                using (FileStream stream = new FileStream(fileName, FileMode.Truncate, FileAccess.Write, FileShare.Read))
                using (StreamWriter wirter = new StreamWriter(stream, Encoding.Default))
                {
                    // This header is the same text that the import passes to the CSV reader, so an
                    // exported file can be read back.
                    wirter.WriteLine("公式,名称,说明,类型,值");
                    //写内容
                    foreach (var par in exportedParamList)
                    {
                        wirter.WriteLine($"{par.strTacticCode},{par.Parameter.Name},\"{par.Parameter.Desc}\",{par.Parameter.DataTypeDesc},\"{par.Parameter.Value}\"");
                    }
                }
            }

            // Only checked parameters are exported. With none checked, no dialog is shown.
            var exportedParamList = TacticParamItemsViewModel.GetSelectedTacticParams();
            if (exportedParamList.Count < 1)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Commonly, "请勾选需要导出的参数！");
                return;
            }
            SaveFileDialog fd = new SaveFileDialog();
            fd.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            fd.DefaultExt = "*.csv";
            fd.FileName = "导出公式参数";
            fd.Filter = "CSV(*.csv)|*.csv";
            fd.Title = "导出公式参数";
            if (fd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(fd.FileName);
            // The success message is shown only after the writer has been disposed and the file
            // closed.
            ExportTacticParams(fd.FileName, exportedParamList);
            ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, "导出成功！");
        }
    
        /// <summary>
        /// 另存为默认
        /// </summary>
        private void SaveAsDefault_Executed()
        {
            // Saving defaults is handled entirely by the parameter list view model.
            TacticParamItemsViewModel.SaveAsDefault();
        }

        /// <summary>
        /// 恢复默认
        /// </summary>
        private void RestoreDefaultCommand_Executed()
        {
            // An empty result means nothing was restored. In that case the list is not rebuilt and
            // no message appears.
            var lstTacticsParameters = TacticParamItemsViewModel.RestoreDefault();
            if (lstTacticsParameters.Count == 0) { return; }
            // The rebuild reuses the flags stored by the last Init, so the restored list keeps the
            // same display options.
            TacticParamItemsViewModel.Init(lstTacticsParameters, hideTradeVolume, useNameDesc, useNameDesc, useNameDesc);
            ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, "勾选的参数恢复默认值成功！");
        }

        private void AddTactic()
        {
            // Opens the formula search-and-insert dialog. The chosen formulas arrive later through
            // the callback below.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Tactic, insertTacticService_Inserted);
        }

        private void insertTacticService_Inserted(object sender, InsertedEventArgs e)
        {
            // Inserted formulas are appended to the parameter list view model. They do not replace
            // the existing ones.
            TacticParamItemsViewModel.AddTactics(e.InsertTacticItems);
        }

        /// <summary>
        /// 根据导入的文件信息匹配到当前公式参数表中的参数并赋值
        /// </summary>
        /// <param name="strFilePath">文件路径</param>
        /// <param name="importParamList">当前选中要导入的公式参数信息表</param>
        /// <param name="successTacticHs">匹配成功的公式代码</param>
        /// <returns>错误信息</returns>
        string MatchToExportedParams(string strFilePath, List<CTacticsParameterSelect> importParamList,out HashSet<string> successTacticHs)
        {
            //读取csv文件
            if (CsvHelper.ReadCsvFile(strFilePath, "公式,名称,说明,类型,值", out string err, out List<List<string>> lstRecords) == false)
            {
                // If reading fails, no set is created, and the reader's error text goes back to
                // Import, which shows it.
                successTacticHs = null;
                return err;
            }
            successTacticHs = new HashSet<string>();
            try
            {
                // Groups the checked parameters by formula code, so each CSV row scans only the
                // parameters of its own formula.
                Dictionary<string, List<CTacticsParameterSelect>> dic = new Dictionary<string, List<CTacticsParameterSelect>>();
                foreach (var info in importParamList)
                {
                    if (dic.TryGetValue(info.strTacticCode, out List<CTacticsParameterSelect> list) == false)
                    {
                        list = new List<CTacticsParameterSelect>();
                        list.Add(info);
                        dic.Add(info.strTacticCode, list);
                    }
                    else
                    {
                        list.Add(info);
                    }
                }
                // Each record is read as code, name, description, type and value, in columns 0 to
                // 4. A row with fewer than five fields throws, and the catch below turns that into
                // the failure message.
                foreach (var fileInfo in lstRecords)
                {
                    if (dic.TryGetValue(fileInfo[0], out List<CTacticsParameterSelect> list))
                    {
                        foreach (var record in list)
                        {
                            //将导入的公式参数匹配到当前的公式参数列表中
                            var param = record.Parameter;
                            // Besides the formula code, a row must equal the parameter's name,
                            // description and type text exactly, with case counted.
                            if (param.Name == fileInfo[1] && param.Desc == fileInfo[2] && param.DataTypeDesc == fileInfo[3])
                            {
                                // For a parameter with enumerated values, the file value must be
                                // one of them. With Enums {"A","B"} and a value of "C", the
                                // parameter is left unchanged and its formula is not recorded.
                                if (param.Enums.Count > 0)
                                {
                                    if (param.Enums.Contains(fileInfo[4]) == false)
                                        break;
                                    param.Value = fileInfo[4];
                                    successTacticHs.Add(record.strTacticCode);
                                    break;
                                }
                                // A parameter without enumerated values takes the file text as-is;
                                // its type is not checked.
                                successTacticHs.Add(record.strTacticCode);
                                param.Value = fileInfo[4];
                                // The break stops at the first matching parameter, so each row
                                // updates at most one parameter. If two rows match the same
                                // parameter, the later row's value wins.
                                break;
                            }
                        }
                    }
                }
                // The list is rebuilt from all tactic settings only when something matched, so the
                // view shows the new values. The stored flags are used for the rebuild.
                if (successTacticHs.IsEmpty() == false)
                {
                    var algorithms = TacticParamItemsViewModel.GetAllTacticSettings();
                    TacticParamItemsViewModel.Init(algorithms, hideTradeVolume, useNameDesc, useNameDesc, useNameDesc);
                }
            }
            catch
            {
                // Any exception during matching or rebuilding replaces the text with a generic
                // failure message.
                err = "导入过程中遇到问题，导入失败!";
            }
            // On success, err still holds whatever the reader returned. Import treats any
            // non-empty text as a failure.
            return err;
        }
        #endregion
    }
}
