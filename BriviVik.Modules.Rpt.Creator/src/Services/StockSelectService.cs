/*
 * Loads and saves stock-picking plans and settings, and runs picks and backtests on a pool thread.
 * The constructor does all file work once: it creates the user directories, migrates old custom
 * plans, reconciles the custom plan list with the .ssc files on disk, and upgrades the plot tactic
 * list by edition. Plan contents are written to and read from signed files through TacticService,
 * while the plan lists and the last and plot configs are XML files saved in the background. Start
 * runs one trade unit per group quote, each recording its picks to a .tbf file, and then one
 * combining unit that merges those files and sends the result. StartReport backtests picked goods
 * in one or two passes. Both workers report through the shared RunningInfo, and checkTaskInfo
 * compares RunModel by reference, so Stop or a newer run makes an older worker return at its next
 * check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Tactic;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;

namespace ZenleTec.Modules.Rpt.Services
{
    /// <summary>
    /// Exported as one shared MEF part, so every importer of IStockSelectService sees the same
    /// RunningInfo, plan lists and configs.
    /// </summary>
    [Export(typeof(IStockSelectService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class StockSelectService : IStockSelectService
    {
        /// <summary>
        /// Strategy codes that seed the tactic list only when the plot config has no saved list and
        /// is at edition 0 or below; a code the tactic service cannot resolve is skipped.
        /// </summary>
        readonly List<string> m_defaultStrategys = new List<string>() { "MA", "MACD", "RSI", "KDJ", "BOLL", "AMA" };
        /// <summary>
        /// Strategy codes added for configs at edition 2 or below, each only if it is a plotted
        /// formula not already in the list.
        /// </summary>
        readonly List<string> m_version2Strategys = new List<string>() { "Fleverage", "Fbasic", "Fliquid", "Fmomentum", "Fquality", "Fsize", "Fturnover", "Fvalue", "Fvolatility" };

        readonly string m_configOldPath = Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "TBStockSelectConfig.xml");
        /// <summary>
        /// Per-user directory that holds custom.xml, last.xml, plots.xml and the plans
        /// subdirectory; initConfig creates it when absent.
        /// </summary>
        readonly string m_configDir = Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "stockselect");
        /// <summary>
        /// Directory of system plan .ssc files, used by getPlanConfigPath only when bSystem is
        /// true.
        /// </summary>
        readonly string m_systemPlansDir = Path.Combine(AppConfig.Instance.PickStockSystemPlansPath, "plans");
        /// <summary>
        /// Index of system plans, loaded into SystemPlans once in initConfig.
        /// </summary>
        readonly string m_systemPlansConfigPath = Path.Combine(AppConfig.Instance.PickStockSystemPlansPath, "plans.xml");
        /// <summary>
        /// These five fields hold bare names until initConfig rewrites them into full paths under
        /// m_configDir, so they mean nothing as paths before the constructor has run.
        /// </summary>
        string m_configCustomOldDir = "custom";
        string m_configCustomDir = "plans";
        string m_configCustomPath = "custom.xml";
        string m_configPlotPath = "plots.xml";
        string m_configLastPath = "last.xml";

        /// <summary>
        /// Run state shared with the UI and rewritten field by field by Start, StartReport, Stop
        /// and the worker threads; nothing in this class locks it.
        /// </summary>
        public StockSelectRunningInfo RunningInfo { get; private set; } = new StockSelectRunningInfo();

        /// <summary>
        /// Filled once in initConfig from plans.xml.
        /// </summary>
        public BindingList<CSelectStockPlanSetting> SystemPlans { get; private set; } = new BindingList<CSelectStockPlanSetting>();
        /// <summary>
        /// Filled once in initConfig from custom.xml after it is reconciled with the .ssc files on
        /// disk.
        /// </summary>
        public BindingList<CSelectStockPlanSetting> CustomPlans { get; private set; } = new BindingList<CSelectStockPlanSetting>();

        public StockSelectService()
        {
            // Config loading and migration run synchronously here, so the first resolution of this
            // shared service does all of the startup file work.
            initConfig();
        }

        #region 设置记录

        /// <summary>
        /// After initConfig, CustomConfig.Plans and CustomPlans hold the same plan instances in the
        /// same order.
        /// </summary>
        public StockSelectPlanConfig CustomConfig { get; private set; }
        /// <summary>
        /// Holds the last run's data model, which preStart replaces with a copy of each started
        /// model, and the timer pick setting.
        /// </summary>
        public StockSelectLastConfig LastConfig { get; private set; }
        /// <summary>
        /// Holds the plot tactic list and the edition number that GetTacticSettings uses to decide
        /// which formulas to add.
        /// </summary>
        public StockSelectPlotConfig PlotConfig { get; private set; }

        /// <summary>
        /// Starts from the saved list or the defaults, then appends the formulas that are new since
        /// the config's edition. Example: a config at edition 1 with four saved settings keeps
        /// those four, gets BarInfo if it is plotted and absent, then gets each version 2 code that
        /// passes the same test. A config at edition 3 or above gets its saved list back unchanged.
        /// </summary>
        public List<CTacticSetting> GetTacticSettings()
        {
            List<CTacticSetting> lsSettings = new List<CTacticSetting>();
            // Resolved from the service locator on each call, so this method needs the locator to
            // be configured before it runs.
            var tacticService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ITacticManagerService>();
            // A saved tactic list is used as it stands; only with no saved list and edition 0 or
            // below are the default strategies added.
            if (PlotConfig.TacticList.Count > 0)
            {
                // Saved entries are wrapped one by one, in their saved order.
                lsSettings = PlotConfig.TacticList.Select(c => new CTacticSetting(c)).ToList();
            }
            else if (PlotConfig.Edition <= 0)
            {
                foreach (string strategyName in m_defaultStrategys)
                {
                    CFuncModel func = tacticService.GetStrategy(strategyName, true, "");
                    // A default code with no matching strategy is left out instead of failing the
                    // whole list.
                    if (func != null)
                    {
                        lsSettings.Add(new CTacticSetting(func, true));
                    }
                }
            }

            // The comparer is captured by the isNewPlotFunc local function below, so it must exist
            // before the first upgrade step calls that function.
            var comparer = new CNativeStrategyKeyComparer();
            // Each edition step adds only the formulas new in that edition, so a config at edition
            // 1 gets the edition 2 formulas but not the TB_ ones again.
            if (PlotConfig.Edition <= 0)
            {
                // Every formula known to the tactic service is scanned, but only codes that start
                // with "TB_" and pass isNewPlotFunc are added.
                foreach (var func in tacticService.ReadAllFormulars())
                {
                    if (func.Code.StartsWith("TB_") && isNewPlotFunc(func))
                    {
                        lsSettings.Add(new CTacticSetting(func, true));
                    }
                }
            }
            if (PlotConfig.Edition <= 1)
            {
                // BarInfo is the only addition made by the edition 1 step.
                CFuncModel func = tacticService.GetStrategy("BarInfo", true, "");
                if (func != null && isNewPlotFunc(func))
                {
                    lsSettings.Add(new CTacticSetting(func, true));
                }
            }

            if (PlotConfig.Edition <= 2)
            {
                foreach (string strategyName in m_version2Strategys)
                {
                    CFuncModel func = tacticService.GetStrategy(strategyName, true, "");
                    if (func != null && isNewPlotFunc(func))
                    {
                        lsSettings.Add(new CTacticSetting(func, true));
                    }
                }
            }

            return lsSettings;

            // Reads lsSettings as it stands at the moment of the call, so a formula added by an
            // earlier step of the same call also counts as a duplicate. For example, a formula
            // added as a default is not added again by a later step, even if that step also lists
            // it.
            bool isNewPlotFunc(CFuncModel func)
            {
                // Only indicator or single-index-synth formulas with plot info qualify, and a key
                // already in the list is skipped to avoid duplicates.
                if (!func.IsHavePlotInfo || ((func.TacticsType != NativeStrategyType.EStrategyType_UserFormula) && (func.TacticsType != NativeStrategyType.EStrategyType_EmbedFormula)))
                {
                    return false;
                }
                return !lsSettings.Exists(c => comparer.Equals(c.Master.NativeStrategyKey, func.NativeStrategyKey));
            }
        }

        #endregion

        #region 初始化配置

        /// <summary>
        /// Order matters: the directories are created, the bare names become paths, and only then
        /// are the configs loaded. Migration runs before m_configCustomPath and the other file
        /// paths are rewritten, but it only uses the two directory fields, which are already
        /// combined by then.
        /// </summary>
        private void initConfig()
        {
            if (!Directory.Exists(m_configDir)) { Directory.CreateDirectory(m_configDir); }
            // For example, "custom" becomes "<user config>/stockselect/custom", the directory that
            // checkOldCustomPlans reads.
            m_configCustomOldDir = Path.Combine(m_configDir, m_configCustomOldDir);
            m_configCustomDir = Path.Combine(m_configDir, m_configCustomDir);
            if (!Directory.Exists(m_configCustomDir))
            {
                Directory.CreateDirectory(m_configCustomDir);
                // Old custom plans are migrated only when the new plans directory is first
                // created, so migration runs once.
                checkOldCustomPlans();
            }
            m_configCustomPath = Path.Combine(m_configDir, m_configCustomPath);
            m_configLastPath = Path.Combine(m_configDir, m_configLastPath);
            m_configPlotPath = Path.Combine(m_configDir, m_configPlotPath);

            // If deserialization returns null, the ?. leaves SystemPlans empty instead of
            // throwing.
            XmlSerialize.Deserialize<StockSelectPlanConfig>(m_systemPlansConfigPath, "StockSelect", false)?
                .Plans.ForEach(x => SystemPlans.Add(x));
            CustomConfig = XmlSerialize.Deserialize<StockSelectPlanConfig>(m_configCustomPath, "StockSelect", false);

            // Plan names are the .ssc file names without the extension, and the match against
            // custom.xml uses List.Contains, so it is case-sensitive.
            var customNames = Directory.GetFiles(m_configCustomDir, "*.ssc").Select(c => Path.GetFileNameWithoutExtension(c)).ToList();
            List<CSelectStockPlanSetting> newList = new List<CSelectStockPlanSetting>();
            // Plans listed in custom.xml are kept only if their .ssc file still exists; names are
            // removed as matched so any file left gets a new entry with no data.
            foreach (var item in CustomConfig.Plans)
            {
                if (customNames.Contains(item.Name))
                {
                    newList.Add(item);
                    customNames.Remove(item.Name);
                }
            }
            // Example: custom.xml lists A and B, and the directory holds B.ssc and C.ssc. B keeps
            // its saved entry, A is dropped, and C is added by name with no data, giving [B, C].
            foreach (var name in customNames)
            {
                newList.Add(new CSelectStockPlanSetting(name, null));
            }
            // The reconciled list replaces the loaded one in memory only; nothing is saved here,
            // so custom.xml keeps the dropped entries until SaveCustomConfig runs.
            CustomConfig.Plans = newList;
            CustomConfig.Plans.ForEach(x => CustomPlans.Add(x));

            LastConfig = XmlSerialize.Deserialize<StockSelectLastConfig>(m_configLastPath, "StockSelect", false);
            // The timer run time is recomputed on load so a stored time is not reused as is.
            if (LastConfig.TimerPickSetting.EnableTime) { LastConfig.TimerPickSetting.ResetRunTime(); }
            // PlotConfig must be loaded before initPlots, which reads it and may rewrite it.
            PlotConfig = XmlSerialize.Deserialize<StockSelectPlotConfig>(m_configPlotPath, "StockSelect", false);
            initPlots();
        }
        /// <summary>
        /// Example: an edition 1 config first has its saved list refreshed through the module
        /// service. GetTacticSettings then adds BarInfo and the version 2 formulas, the edition
        /// becomes 3, and the result is queued for saving.
        /// </summary>
        private void initPlots()
        {
            if (PlotConfig.TacticList.Count > 0)
            {
                // The saved list is refreshed through the module service before any upgrade, so
                // GetTacticSettings starts from the refreshed settings.
                PlotConfig.TacticList = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().GetNewTacticSettings(PlotConfig.TacticList, false);
            }
            // Configs below edition 3 are upgraded once and saved with edition 3, so the upgrade
            // does not repeat on the next start.
            if (PlotConfig.Edition < 3)
            {
                PlotConfig.TacticList = GetTacticSettings();
                PlotConfig.Edition = 3;
                // SavePlotConfig returns at once and the write happens on a pool thread.
                SavePlotConfig();
            }
        }
        /// <summary>
        /// Converts each .xml plan in the old custom directory into a signed .ssc file in the new
        /// plans directory, using the old file name as the plan name.
        /// </summary>
        private void checkOldCustomPlans()
        {
            if (!Directory.Exists(m_configCustomOldDir)) { return; }
            // One plan object is reused for every old file; only its name and data model are read
            // before export, and both are overwritten on each pass.
            CSelectStockPlanSetting plan = new CSelectStockPlanSetting();
            foreach (var path in Directory.GetFiles(m_configCustomOldDir, "*.xml"))
            {
                plan.Name = Path.GetFileNameWithoutExtension(path);
                string newPath = Path.Combine(m_configCustomDir, plan.Name + ".ssc");
                // An existing .ssc file is never overwritten by migration; unreadable old files
                // are skipped, and the old directory is then deleted anyway.
                if (!File.Exists(newPath))
                {
                    try
                    {
                        // A file that throws while parsing gets a null model and is skipped by the
                        // check below.
                        plan.DataModel = XmlSerialize.Deserialize<StockSelectModel>(path, "StockSelect", false);
                    }
                    catch { plan.DataModel = null; }
                    if (plan.DataModel != null)
                    {
                        // The plan name, an empty key list and the model serialized to XML are
                        // written as the signed file's content; GetPlanConfigData reads that
                        // content back with ReadExtendContentFromFile and XmlDeserializer.
                        TacticService.Instance.ExportStrategyToSignedFile(newPath, plan.Name, new List<CNativeStrategyKey>(), Serializer.XmlSerializer(plan.DataModel),
                            NativeOptionExportType.EOption_None, string.Empty);
                    }
                }
            }
            // The old directory is removed even if some files failed to convert.
            FileHelper.DeleteDirectory(m_configCustomOldDir);
        }

        #endregion

        #region 方案设置

        /// <summary>
        /// A custom plan resolves to "&lt;plans dir&gt;/&lt;name&gt;.ssc" and a system plan to
        /// "&lt;system plans path&gt;/plans/&lt;name&gt;.ssc". The name is used as it stands, so it
        /// must be valid in a file name.
        /// </summary>
        private string getPlanConfigPath(CSelectStockPlanSetting plan, bool bSystem = false)
        {
            return Path.Combine(bSystem ? m_systemPlansDir : m_configCustomDir, plan.Name + ".ssc");
        }

        /// <summary>
        /// Clears the in-memory model first, so even if the delete fails the next GetPlanConfigData
        /// call goes back to disk. It always targets the custom directory, and delete errors are
        /// only logged.
        /// </summary>
        public void DeletePlanConfig(CSelectStockPlanSetting plan)
        {
            plan.DataModel = null;
            string path = getPlanConfigPath(plan);
            try
            {
                if (File.Exists(path)) { File.Delete(path); }
            }
            catch (Exception ex)
            {
                Logger.Info("DeletePlanConfig " + ex.Message);
            }
        }

        /// <summary>
        /// A plan with a null model is not written at all. Otherwise the steps are: remove any
        /// stale .tmp, move the current file to .tmp, export, then either drop the .tmp on success
        /// or put it back on an error result or an exception.
        /// </summary>
        public void UpdatePlanConfig(CSelectStockPlanSetting plan)
        {
            if (plan.DataModel != null)
            {
                // True only while the .tmp holds the previous file moved by this call, so the
                // catch block restores only a backup made here. It is cleared on success, so an
                // exception after that cannot move an old .tmp back over the new file.
                bool bMoved = false;
                try
                {
                    string path = getPlanConfigPath(plan);
                    string backupPath = Path.Combine(m_configCustomDir, plan.Name + ".tmp");
                    // A .tmp left over from an earlier failed call is removed first, so the
                    // File.Move below does not fail on an existing target.
                    FileHelper.DeleteFile(backupPath);
                    // The current file is moved aside as .tmp, so a failed export can put the
                    // previous version back.
                    if (File.Exists(path)) { File.Move(path, backupPath); bMoved = true; }
                    var dataInfo = TacticService.Instance.ExportStrategyToSignedFile(path, plan.Name, new List<CNativeStrategyKey>(), Serializer.XmlSerializer(plan.DataModel),
                        NativeOptionExportType.EOption_None, string.Empty);
                    // An empty result means the export succeeded; any text is the error, shown to
                    // the user after restoring the old file.
                    if (string.IsNullOrEmpty(dataInfo))
                    {
                        bMoved = false;
                        plan.ImportSetting = new NativeImportSetting();
                        FileHelper.DeleteFile(backupPath);
                    }
                    else
                    {
                        FileHelper.DeleteFile(path);
                        // The failed output is removed and the backup is moved back; when no file
                        // existed before, there is nothing to restore and the plan is left with no
                        // file on disk.
                        if (File.Exists(backupPath)) { File.Move(backupPath, path); }
                        ClientMessage.ShowMessage("自定义方案保存失败", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Commonly, dataInfo);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Info("UpdatePlanConfig " + ex.Message);
                    try
                    {
                        string path = getPlanConfigPath(plan);
                        string backupPath = Path.Combine(m_configCustomDir, plan.Name + ".tmp");
                        if (bMoved && File.Exists(backupPath))
                        {
                            FileHelper.DeleteFile(path);
                            File.Move(backupPath, path);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Info("UpdatePlanConfig " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// plan.Name changes before any file work and stays changed even when the move fails, so
        /// the in-memory name can differ from the file on disk.
        /// </summary>
        public void ChangePlanConfigName(CSelectStockPlanSetting plan, string newName)
        {
            string oldPath = getPlanConfigPath(plan);
            plan.Name = newName;
            string path = getPlanConfigPath(plan);
            try
            {
                // Any other file already under the new name is deleted so the move cannot fail on a
                // name clash.
                if (!string.Equals(oldPath, path, StringComparison.OrdinalIgnoreCase) && File.Exists(path)) { File.Delete(path); }
                // The move uses an ordinal comparison while the delete above is case-insensitive.
                // Renaming "abc" to "ABC" skips the delete, which on a case-insensitive file
                // system would remove the plan's own file, but still moves the file so the new
                // case takes effect.
                if (!string.Equals(oldPath, path, StringComparison.Ordinal) && File.Exists(oldPath)) { File.Move(oldPath, path); }
            }
            catch (Exception ex)
            {
                Logger.Info("ChangePlanConfigName " + ex.Message);
            }
        }

        /// <summary>
        /// Returns an empty string on success or when the data is already loaded, and otherwise a
        /// message for display: a missing file, a read error passed through from the tactic
        /// service, the wrong author kind, or a parse failure.
        /// </summary>
        public string GetPlanConfigData(CSelectStockPlanSetting plan, bool bSystem)
        {
            // A plan whose data is already loaded is not read again.
            if (plan.DataModel != null) { return string.Empty; }
            string path = getPlanConfigPath(plan, bSystem);
            try
            {
                if (!File.Exists(path)) { return "配置文件不存在"; }
                // A non-empty result is the tactic service's own error text and is returned as it
                // stands; info is only used once that result is empty.
                string result = TacticService.Instance.ReadExtendContentFromFile(path, out TBSignedStrategyInfo info);
                if (!string.IsNullOrEmpty(result)) { return result; }
                // With no ImportSetting, the author reads as null, so a system plan is rejected
                // and a user plan is accepted.
                if (bSystem)
                {
                    // System plans must carry the author "system"; user plans must carry no
                    // author, so the two kinds cannot be loaded in each other's place.
                    if (info.ImportSetting?.author != "system") { return "非系统方案文件，加载失败"; }
                }
                else
                {
                    if (!string.IsNullOrEmpty(info.ImportSetting?.author)) { return "非用户方案文件，加载失败"; }
                }
                plan.ImportSetting = info.ImportSetting;
                // ImportSetting is stored before deserializing, so if deserialization throws, the
                // plan keeps the new import setting but gets an empty model from the finally
                // block.
                plan.DataModel = Serializer.XmlDeserializer<StockSelectModel>(info.ExtInfo);
            }
            catch (Exception ex)
            {
                Logger.Info("GetPlanConfigData " + ex.Message);
                return "配置解析出错";
            }
            finally
            {
                // Runs on every path, including errors, so callers always get a non-null data
                // model.
                if (plan.DataModel == null) { plan.DataModel = new StockSelectModel(); }
            }
            return string.Empty;
        }

        #endregion

        #region 保存配置

        /// <summary>
        /// Returns before the write happens. Pool tasks queued close together can finish in any
        /// order, and each writes the object as it is when that task takes the lock.
        /// </summary>
        public void SaveCustomConfig()
        {
            // Saves run on a pool thread; the lock keeps two saves of the same config from writing
            // the file at once.
            Task.Run(() => { lock (CustomConfig) { XmlSerialize.Serializer(CustomConfig, m_configCustomPath, true); } });
        }

        /// <summary>
        /// Called by preStart on every run, so last.xml always ends up holding the most recently
        /// started model.
        /// </summary>
        public void SaveLastConfig()
        {
            Task.Run(() => { lock (LastConfig) { XmlSerialize.Serializer(LastConfig, m_configLastPath, true); } });
        }

        /// <summary>
        /// Called by initPlots after an edition upgrade, and available to other callers after
        /// tactic list changes.
        /// </summary>
        public void SavePlotConfig()
        {
            Task.Run(() => { lock (PlotConfig) { XmlSerialize.Serializer(PlotConfig, m_configPlotPath, true); } });
        }

        #endregion

        #region 选股执行

        /// <summary>
        /// The caller's lsRunGroups and the quotes inside them are used directly by the worker,
        /// which writes each quote's RunDir and status info during the run.
        /// </summary>
        public void Start(StockSelectModel model, List<StockSelectGroupSetting> lsRunGroups, string strDo, bool isLocalData)
        {
            // Only Start refuses a second run; StartReport does not check IsRunning and replaces
            // the current run model, which makes any older worker stop at its next check.
            if (RunningInfo.IsRunning) { return; }
            // Results from the previous pick are reset here, before the worker starts, so the UI
            // does not show old counts or layers for the new run.
            RunningInfo.IsOnlyLocalData = isLocalData;
            RunningInfo.ResultDetailModel = null;
            RunningInfo.SucessCount = 0;
            RunningInfo.SucessFile = string.Empty;
            RunningInfo.PickLayerModels = new List<TradeGoodsModel>();
            RunningInfo.IsRunReport = false;
            var runModel = preStart(model);
            Task.Run(() =>
            {
                runStockSelect(runModel, lsRunGroups, strDo, isLocalData);
            });
        }

        /// <summary>
        /// Changes the settings of the goods in lsRunGoods in place: trade settings, data range and
        /// quote type. It reads RunningInfo.SucessFile and RunningInfo.RunRootDir as they stand, so
        /// the test depends on values left by an earlier pick.
        /// </summary>
        public void StartReport(StockSelectModel model, List<TradeGoodsModel> lsRunGoods, bool isLocalData)
        {
            RunningInfo.IsOnlyLocalData = isLocalData;
            RunningInfo.IsRunReport = true;
            RunningInfo.SucessReportFile = string.Empty;
            RunningInfo.ReportLayerModels = null;
            var runModel = preStart(model);
            Task.Run(() =>
            {
                runStockReport(runModel, lsRunGoods, isLocalData);
            });
        }

        /// <summary>
        /// IsRunning and RunModel are set on the calling thread before the worker is queued, so the
        /// worker's first checkTaskInfo already succeeds for the returned copy.
        /// </summary>
        private StockSelectModel preStart(StockSelectModel model)
        {
            RunningInfo.IsRunning = true;
            RunningInfo.IsPickResultGeting = false;
            RunningInfo.RunStatu = "运行...";
            RunningInfo.RunStatuDesc = string.Empty;
            // The run works on a copy, so later edits to the caller's model do not affect the
            // running task, and checkTaskInfo compares against this exact instance.
            var runModel = RunningInfo.RunModel = LastConfig.DataModel = new StockSelectModel(model);
            SaveLastConfig();
            RunningInfo.StatuChangedAction?.Invoke();
            return runModel;
        }

        /// <summary>
        /// Clearing RunModel makes checkTaskInfo fail for the worker, so that worker skips its own
        /// reset in finally. The worker still closes and releases its trade service in its own
        /// finally block.
        /// </summary>
        public void Stop()
        {
            if (!RunningInfo.IsRunning) { return; }
            RunningInfo.ServiceObj = null;
            RunningInfo.IsRunning = false;
            RunningInfo.RunStatu = string.Empty;
            RunningInfo.RunModel = null;
            RunningInfo.StatuChangedAction?.Invoke();
        }

        /// <summary>
        /// Runs in two stages. First, each group quote gets a unit with its condition tactics,
        /// PickInterpreter, the enabled pick tactics and RecordPickInfo, which writes a .tbf file.
        /// Second, one combining unit runs SetOperation over those files, the user's select
        /// tactics, PickSender and ShowPickStock. The worker then waits for the read tape and
        /// counts the marked symbols.
        /// </summary>
        private void runStockSelect(StockSelectModel model, List<StockSelectGroupSetting> lsRunGroups, string strDo, bool isLocalData)
        {
            if (!onStatu(model, "单元创建中...")) { return; }
            // Each run gets a new GUID directory that is not deleted here; RunRootDir keeps it for
            // a later StartReport, which writes its temp file there.
            string rootDir = RunningInfo.RunRootDir = Path.Combine(AppConfig.Instance.StrategyPickStockCachePath, Guid.NewGuid().ToString("N"));
            FileCommon.EnsurePath(rootDir);
            var moduleService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var tacticService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ITacticManagerService>();
            var goodsService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IGoodsSettingService>();
            CNativeStrategyKeyComparer comparer = new CNativeStrategyKeyComparer();
            List<TradeUnitModel> lsUnits = new List<TradeUnitModel>();
            Dictionary<TradeUnitModel, StockSelectGroupQuoteStatuInfo> dtUnits = new Dictionary<TradeUnitModel, StockSelectGroupQuoteStatuInfo>();
            // The trade service is taken as an export so that the finally block can release it;
            // ServiceObj exposes it to the UI while the run lasts.
            var container = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<System.ComponentModel.Composition.Hosting.CompositionContainer>();
            var programTradeExport = container.GetExport<IProgramTradeService>();
            var programTradeService = programTradeExport.Value;
            RunningInfo.ServiceObj = programTradeService;
            programTradeService.WorkSpaceName = ModuleItemConstant.SelectStockViewPage.ModuleTitle;
            // One list of .tbf paths per group, in the same order as lsRunGroups. Example: group 1
            // with quote X and group 2 with quotes Y and Z give
            // [[r/1_X.tbf],[r/2_Y.tbf,r/2_Z.tbf]], and the groupIndexs parameter [1,2] below.
            List<List<string>> lsGroupPaths = new List<List<string>>(lsRunGroups.Count);
            try
            {
                if (!checkTaskInfo(model)) { return; }
                Dictionary<long, QuotesType> dtGoodsQuotes = new Dictionary<long, QuotesType>();
                double dTotalCapital = 0;
                foreach (var group in lsRunGroups)
                {
                    // Group margins are summed for the combining unit, for example 100000 plus
                    // 50000 gives 150000, while each quote unit uses its own quote margin.
                    dTotalCapital += group.UnitTradeSetting.IniMargin;
                    string strGroupIndex = group.Seq.ToString();
                    List<CTacticSetting> lsGroupTactics = new List<CTacticSetting>();
                    if (group.IsHaveExpression) { lsGroupTactics.AddRange(group.ConditionTactics); }
                    // condExpressions is a nested list such as "[[a,b],[c]]", one inner list per
                    // condition; a group without an expression passes "[]" for both expressions.
                    CTacticSetting mainSetting = getPickSysTacticSetting(tacticService, "PickInterpreter", new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>("condExpressions", group.IsHaveExpression ? getStringAryStr(group.ConditionSettings
                            .Select(c => getStringAryStr(c.GetParamStrList())).ToList()) : "[]"),
                        new KeyValuePair<string, string>("pickExpression", group.IsHaveExpression ? group.StrDo : "[]"),
                        new KeyValuePair<string, string>("pickStockMode", bool.TrueString),
                    });
                    if (mainSetting == null)
                    {
                        ClientMessage.ShowMessage(ModuleItemConstant.SelectStockViewPage.ModuleTitle + "启动失败", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Commonly, "主公式加载失败");
                        onStatu(model, string.Empty);
                        return;
                    }
                    // PickInterpreter goes after the condition tactics, replacing any copy with
                    // the same key, and the enabled pick tactics follow it.
                    checkAddStrategySetting(comparer, lsGroupTactics, mainSetting);
                    lsGroupTactics.AddRange(group.PickStockTacticItems.Where(c => c.Enabled));
                    var lsQuotes = group.GetQuotes();
                    // A group with no quote sub-entries is run as a single quote made from the
                    // group itself.
                    if (lsQuotes.Count == 0) { lsQuotes.Add(group); }
                    var lsPaths = new List<string>(lsQuotes.Count);
                    lsGroupPaths.Add(lsPaths);
                    foreach (var quote in lsQuotes)
                    {
                        var tradeSetting = new NativeStrategyTradeSetting()
                        {
                            dInitCapital = quote.UnitTradeSetting.IniMargin,
                        };
                        // The quote's sample settings are written into its data range first,
                        // because that data range is what is copied to each goods below.
                        quote.DataRangeSetting.SampleSettingToDataRange(true);
                        List<GoodsSettingModel> lsGoods = new List<GoodsSettingModel>();
                        Dictionary<long, GoodsKey> dtGoods = new Dictionary<long, GoodsKey>();
                        // A null quotes type, or no IDs for it, gives this quote no goods; its
                        // unit is still created and started.
                        if (quote.QuotesType != null)
                        {
                            var lsIds = QuotesTypeDatas.GetCodeIDsByQuotesType(quote.QuotesType, null);
                            if (lsIds != null)
                            {
                                foreach (var id in lsIds)
                                {
                                    // The same code ID is taken once per quote; across quotes,
                                    // dtGoodsQuotes keeps the first quotes type seen for an ID.
                                    if (!dtGoods.ContainsKey(id.id))
                                    {
                                        dtGoods.Add(id.id, new GoodsKey(id));
                                        if (!dtGoodsQuotes.ContainsKey(id.id)) { dtGoodsQuotes.Add(id.id, quote.QuotesType); }
                                    }
                                }
                            }
                        }
                        foreach (var goodsKey in dtGoods.Values)
                        {
                            var goodsSetting = goodsService.GetGoodsSettingModelFromDefault(goodsKey, false);
                            goodsSetting.DataRangeSetting.DataRange.CopyFrom(quote.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Range);
                            goodsSetting.DataRangeSetting.SampleSettingFromDataRange();
                            goodsSetting.KChartGoodsDataSetting.CopyFrom(quote.KChartGoodsDataSetting, true);
                            if (!quote.UseCategoryTradeSetting)
                            {
                                goodsSetting.TradeSetting.CopyFrom(quote.GoodsTradeSetting, false, true, true);
                            }
                            resetGoodsDataSetting(goodsSetting, isLocalData);
                            lsGoods.Add(goodsSetting);
                        }
                        if (!checkTaskInfo(model)) { return; }
                        // Each quote works on its own copy of the group list, so the
                        // RecordPickInfo added for one quote does not carry over into another
                        // quote's list.
                        var lsQuoteTactics = new List<CTacticSetting>(lsGroupTactics);
                        // File names are "<group seq>_<quote name>.tbf" inside a fresh GUID
                        // directory per run, so runs never share record files.
                        string path = Path.Combine(rootDir, strGroupIndex + "_" + quote.Name + ".tbf");
                        lsPaths.Add(quote.RunDir = path);
                        CTacticSetting unitSetting = getPickSysTacticSetting(tacticService, "RecordPickInfo", new List<KeyValuePair<string, string>>()
                        {
                            new KeyValuePair<string, string>("path", path),
                        });
                        if (unitSetting == null)
                        {
                            ClientMessage.ShowMessage(ModuleItemConstant.SelectStockViewPage.ModuleTitle + "启动失败", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Commonly, "分组选股公式加载失败");
                            onStatu(model, string.Empty);
                            return;
                        }
                        checkAddStrategySetting(comparer, lsQuoteTactics, unitSetting);
                        lsQuoteTactics = moduleService.GetNewTacticSettings(lsQuoteTactics, true);
                        if (!checkTaskInfo(model)) { return; }
                        // Units are named and grouped by the group sequence number, and each gets
                        // its own trade setting with the quote's margin.
                        string unitName = programTradeService.NewTradeUnitNameWithGroup(strGroupIndex, quote.Name);
                        var unit = programTradeService.CreateTradeUnit(strGroupIndex, unitName);
                        lsUnits.Add(unit);
                        // Maps each unit to its quote's status object, which runUnits_setStatuInfo
                        // updates while the group units load.
                        dtUnits[unit] = quote.StatuInfo;
                        programTradeService.AppendTradeGoodsItems(unit, lsGoods, true);
                        programTradeService.AppendTradeFormulaItems(unit, lsQuoteTactics);
                        unit.UpdateTradeSetting(tradeSetting);
                    }
                }
                // The strategy settings of all group units are registered together, before any
                // unit starts.
                programTradeService.SetStrategySetting(lsUnits.Select(c => c.StrategyTradeSetting).ToList());
                if (!onStatu(model, "分组运行中...")) { return; }
                List<TradeUnitModel> lsStartedUnits = new List<TradeUnitModel>();
                // isLastRun is false, so the group units do not set RunningInfo.UnitID; progress
                // goes to each quote's status object, not to RunStatu.
                if (!runUnits(model, programTradeService, lsUnits, lsStartedUnits, false, dtUnits)) { return; }
                if (!onStatu(model, "选股准备中...")) { return; }
                // The group units are removed once their picks are recorded; the combining unit is
                // then built from the union of their goods.
                lsUnits.ForEach(x => programTradeService.RemoveTradeUnit(x));
                lsUnits.Clear();
                // Removes duplicate goods by code ID across all group units; the first goods
                // setting seen for an ID is the one reused by the combining unit.
                Dictionary<long, GoodsSettingModel> dtGoodsModels = new Dictionary<long, GoodsSettingModel>();
                {
                    // Collects one range that covers every goods. Example: goods A with a fixed
                    // start at 200 and a fixed end at 500, plus goods B with a start at 100 and an
                    // open end, give a shared start of 100 and an end of now.
                    DataRangeSetting rangeSetting = new DataRangeSetting();
                    rangeSetting.RangeType = NativeDataRangeType.BEGINEND;
                    rangeSetting.EnableSampleEndDate = false;
                    long lBeginTime = 0;
                    long lEndTime = 0;
                    long lTime = 0;
                    // One snapshot of the current time is used for the whole loop, so every open
                    // or count-based range ends at the same instant.
                    long lNowTime = NormalCommon.DateTimeToUnixMillTime(DateTime.Now);
                    foreach (var unit in lsStartedUnits)
                    {
                        foreach (var goods in unit.Goods)
                        {
                            var goodsRange = goods.GoodsSetting.DataRangeSetting;
                            // The first goods seeds the term; later goods replace it only with a
                            // larger term, so the combining unit runs at the largest term used by
                            // any group.
                            if (rangeSetting.EnableSampleEndDate)
                            {
                                if (goodsRange.DataRange.RangeTerm > rangeSetting.DataRange.RangeTerm)
                                {
                                    rangeSetting.DataRange.CopyFrom(goodsRange.DataRange, EDataRangeCopyFlag.Term);
                                }
                            }
                            else
                            {
                                // EnableSampleEndDate is used here as a "term already set" flag;
                                // it is set on the first goods.
                                rangeSetting.EnableSampleEndDate = true;
                                rangeSetting.DataRange.CopyFrom(goodsRange.DataRange, EDataRangeCopyFlag.Term);
                            }
                            goodsRange.SampleSettingFromDataRange();
                            // The trade calendar is built per goods code, so count-based starts
                            // follow each goods' own trading sessions.
                            CNativeTradeTime tradeTime = new CNativeTradeTime(goods.GoodsSetting.GoodsKey.nCodeID);
                            if (goodsRange.DataRange.RangeType == NativeDataRangeType.SAMPLESIZE)
                            {
                                // For a recent-count range the start is counted back SampleValue
                                // bars from now; the earliest start over all goods is kept, and
                                // the end is now.
                                if (tradeTime.GetPreBarBeginTime(goodsRange.DataRange.RangeTerm, goodsRange.DataRange.ConverToNative(null).flag, lNowTime, ref lTime, (int)goodsRange.SampleValue) && lTime > 0)
                                {
                                    if (lBeginTime <= 0 || lBeginTime > lTime) { lBeginTime = lTime; }
                                }
                                lEndTime = lNowTime;
                            }
                            else
                            {
                                lTime = NormalCommon.DateTimeToUnixMillTime(goodsRange.SampleStartDate);
                                if (lTime > 0)
                                {
                                    // Zero or negative begin times are ignored, and the smallest
                                    // positive one wins, so the shared range covers every goods'
                                    // sample.
                                    if (lBeginTime <= 0 || lBeginTime > lTime) { lBeginTime = lTime; }
                                }
                                // An open end means up to now; otherwise the latest fixed end over
                                // all goods is kept.
                                if (!goodsRange.EnableSampleEndDate)
                                {
                                    lEndTime = lNowTime;
                                }
                                else
                                {
                                    lTime = NormalCommon.DateTimeToUnixMillTime(goodsRange.SampleEndDate);
                                    if (lEndTime < lTime) { lEndTime = lTime; }
                                }
                            }
                            if (!dtGoodsModels.ContainsKey(goods.GoodsSetting.GoodsKey.nCodeID))
                            {
                                dtGoodsModels.Add(goods.GoodsSetting.GoodsKey.nCodeID, goods.GoodsSetting);
                            }
                        }
                    }
                    // If no goods yields a positive start, lBeginTime stays 0 and is converted as
                    // it stands.
                    rangeSetting.SampleStartDate = NormalCommon.UnixMillTimeToDateTime(lBeginTime);
                    rangeSetting.SampleEndDate = NormalCommon.UnixMillTimeToDateTime(lEndTime);
                    rangeSetting.SampleSettingToDataRange(true);
                    foreach (var item in dtGoodsModels)
                    {
                        item.Value.DataRangeSetting.DataRange.CopyFrom(rangeSetting.DataRange, EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Range);
                        item.Value.DataRangeSetting.SampleSettingFromDataRange();
                        // The combining pass always reads local data, since the group runs have
                        // just loaded it.
                        resetGoodsDataSetting(item.Value, true);
                    }
                }
                lsStartedUnits.Clear();
                // groupIndexs lists every requested group, in the same order as lsGroupPaths, so
                // SetOperation can match each path list to its group.
                var lsStartSeqs = lsRunGroups.Select(c => c.Seq).ToList();
                // The group expression strDo is passed only when the model has one; otherwise the
                // set operation gets "[]".
                CTacticSetting setSetting = getPickSysTacticSetting(tacticService, "SetOperation", new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("setExpressions", model.IsHaveGroupExpression ? strDo : "[]"),
                    new KeyValuePair<string, string>("paths", getStringAryStr(lsGroupPaths.Select(c => getStringAryStr(c)).ToList())),
                    new KeyValuePair<string, string>("groupIndexs", getStringAryStr(lsStartSeqs.Select(c => c.ToString()).ToList())),
                });
                if (setSetting == null)
                {
                    ClientMessage.ShowMessage(ModuleItemConstant.SelectStockViewPage.ModuleTitle + "启动失败", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Commonly, "分组运算公式加载失败");
                    onStatu(model, string.Empty);
                    return;
                }
                // The plate name is passed as both industry and senderName, and IsCoverOutput
                // chooses between replacing the target contents and appending to them.
                CTacticSetting pickSetting = getPickSysTacticSetting(tacticService, "PickSender", new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("target", getStringAryStr(model.GetOutPutTargets())),
                    new KeyValuePair<string, string>("industry", model.OutPutPlate),
                    new KeyValuePair<string, string>("senderName", model.OutPutPlate),
                    new KeyValuePair<string, string>("updataMode", model.IsCoverOutput ? "override" : "append"),
                });
                if (pickSetting == null)
                {
                    ClientMessage.ShowMessage(ModuleItemConstant.SelectStockViewPage.ModuleTitle + "启动失败", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Commonly, "选股发送公式加载失败");
                    onStatu(model, string.Empty);
                    return;
                }
                List<CTacticSetting> lsMainSettings = model.SelectStockTacticItems.Where(c => c.Enabled).ToList();
                // The set operation goes first so the combined pick set exists before the sender
                // and the user's select tactics use it.
                checkAddStrategySetting(comparer, lsMainSettings, setSetting, 0);
                // The sender, and the display formula below, are appended after the user's enabled
                // select tactics.
                checkAddStrategySetting(comparer, lsMainSettings, pickSetting);
                {
                    CTacticSetting showSetting = getPickSysTacticSetting(tacticService, "ShowPickStock", null);
                    if (showSetting != null)
                    {
                        checkAddStrategySetting(comparer, lsMainSettings, showSetting);
                    }
                }
                lsMainSettings = moduleService.GetNewTacticSettings(lsMainSettings, true);
                if (!checkTaskInfo(model)) { return; }
                // The combining unit's name carries the number of groups, so three groups give a
                // name ending in "3个".
                string unitName1 = programTradeService.NewTradeUnitNameWithGroup("分组运算", string.Format("{0}个", lsRunGroups.Count));
                var unit1 = programTradeService.CreateTradeUnit("分组运算", unitName1);
                lsUnits.Add(unit1);
                programTradeService.AppendTradeGoodsItems(unit1, dtGoodsModels.Values.ToList(), true);
                programTradeService.AppendTradeFormulaItems(unit1, lsMainSettings);
                // The combining unit starts with the total group capital summed above.
                unit1.UpdateTradeSetting(new NativeStrategyTradeSetting() { dInitCapital = dTotalCapital });
                programTradeService.SetStrategySetting(lsUnits.Select(c => c.StrategyTradeSetting).ToList());
                if (!checkTaskInfo(model)) { return; }
                // Published just before the final run, so RunningInfo can map each code ID to the
                // first quotes type that included it.
                RunningInfo.DtGoodsQuotes = dtGoodsQuotes;
                // isLastRun is true, so RunningInfo.UnitID becomes this unit's ID; with no
                // dtUnits, progress goes to RunStatu and RunStatuDesc.
                if (!runUnits(model, programTradeService, lsUnits, lsStartedUnits, true)) { return; }

                // Marks the gap while picks are fetched from the read tape; the finally block
                // clears it again on every exit.
                RunningInfo.IsPickResultGeting = true;
                if (!onStatu(model, "选股结果获取中...")) { return; }
                var arg = new CStrategyQuoteFinishedData();
                var readService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>();
                readService.AddFinishedDataToModuleReadTape(ModuleItemConstant.SelectStockViewPage.ModuleTitle, arg);
                // The finished flag is set elsewhere by the read tape service; the loop only ends
                // on that flag or when the run is stopped or replaced, so a stop is checked every
                // half second.
                while (!arg.IsFinished())
                {
                    Thread.Sleep(500);
                    if (!onStatu(model, "选股结果获取中...")) { return; }
                }
                RunningInfo.IsPickResultGeting = false;
                // The count of marked symbols is the reported result, while PickLayerModels takes
                // every goods in the unit.
                var lsSymbols = programTradeService.GetMarkSymbols(unit1);
                if (lsSymbols == null || lsSymbols.Count == 0)
                {
                    RunningInfo.RunStatuDesc = "选股结果为空";
                }
                else
                {
                    RunningInfo.SucessCount = lsSymbols.Count;
                    RunningInfo.RunStatuDesc = string.Format("成功选股{0}个", lsSymbols.Count);
                    RunningInfo.PickLayerModels = unit1.Goods.ToList();
                }
                onStatu(model, string.Empty);
            }
            catch (Exception ex)
            {
                Logger.Info(ex.Message);
            }
            finally
            {
                // Closing and releasing the trade service happens on every exit, including stop,
                // failure and exception.
                RunningInfo.IsPickResultGeting = false;
                programTradeService.OnClose();
                container.ReleaseExport(programTradeExport);
                // Only the worker that still owns the run resets the running state; a stopped or
                // replaced run leaves state to whoever replaced it, since onStatu returns false
                // for it.
                if (onStatu(model, string.Empty))
                {
                    RunningInfo.ServiceObj = null;
                    RunningInfo.IsRunning = false;
                    RunningInfo.StatuChangedAction?.Invoke();
                }
            }
        }

        /// <summary>
        /// Backtests the given goods. With a report tactic that checks picks itself, one run uses
        /// PickStockTradeCondition plus the user's tactics. Otherwise a first run records positions
        /// and a second run replays them with the pick condition. The layers that hold trade
        /// signals are then opened as a portfolio report.
        /// </summary>
        private void runStockReport(StockSelectModel model, List<TradeGoodsModel> lsRunGoods, bool isLocalData)
        {
            if (!onStatu(model, "单元创建中...")) { return; }
            var moduleService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var tacticService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ITacticManagerService>();
            CNativeStrategyKeyComparer comparer = new CNativeStrategyKeyComparer();
            // Relies on RunRootDir left by a previous runStockSelect; the temp position file for
            // the two-run case is placed in that directory.
            string rootDir = RunningInfo.RunRootDir;
            // The pick condition reads the pick file and passes DelayBar as its effect delay in
            // bars.
            var mainSetting = getPickSysTacticSetting(tacticService, "PickStockTradeCondition", new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("filePath", RunningInfo.SucessFile),
                    new KeyValuePair<string, string>("effectDelayBar", model.DelayBar.ToString()),
                });
            if (mainSetting == null)
            {
                ClientMessage.ShowMessage(ModuleItemConstant.SelectStockViewPage.ModuleTitle + "启动失败", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Commonly, "测试公式加载失败");
                onStatu(model, string.Empty);
                return;
            }
            var lsNewTactics = model.ReportTacticItems.Where(c => c.Enabled).ToList();
            // If no enabled report tactic checks the picks itself, the report runs twice: first
            // recording positions to a temp file, then replaying them with the pick condition.
            bool bNeedRunTwo = !lsNewTactics.Exists(c => c.Master.NativeStrategy.HasCheckPickStockFunc());
            string strTmpFile = string.Empty;
            if (bNeedRunTwo)
            {
                strTmpFile = Path.Combine(rootDir, Guid.NewGuid().ToString("N") + ".tbf");
                CTacticSetting sysSetting = getPickSysTacticSetting(tacticService, "RecordPosition", new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("path", strTmpFile),
                });
                if (sysSetting == null)
                {
                    ClientMessage.ShowMessage(ModuleItemConstant.SelectStockViewPage.ModuleTitle + "启动失败", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Commonly, "首次运行公式加载失败");
                    onStatu(model, string.Empty);
                    return;
                }
                checkAddStrategySetting(comparer, lsNewTactics, sysSetting);
            }
            else
            {
                // Index 0 puts the pick condition first so it runs ahead of the user's report
                // tactics.
                checkAddStrategySetting(comparer, lsNewTactics, mainSetting, 0);
            }
            // In the one-run case ShowPickTrade is added after the refresh; in the two-run case it
            // goes into the second run's formula list instead.
            lsNewTactics = moduleService.GetNewTacticSettings(lsNewTactics, true);
            if (!bNeedRunTwo)
            {
                CTacticSetting showSetting = getPickSysTacticSetting(tacticService, "ShowPickTrade", null);
                if (showSetting != null)
                {
                    checkAddStrategySetting(comparer, lsNewTactics, showSetting);
                }
            }
            if (!checkTaskInfo(model)) { return; }
            // With category settings, each goods gets its category's default trade and delegate
            // settings; otherwise each goods gets the model's goods trade setting.
            if (model.UseCategoryTradeSetting)
            {
                NativeCategoryID handle = new NativeCategoryID();
                foreach (var item in lsRunGoods)
                {
                    // The same handle is refilled by reference for each goods before its category
                    // setting is looked up.
                    GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(item.GoodsSetting.GoodsKey, ref handle, false);
                    var setting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(handle);
                    item.GoodsSetting.TradeSetting.CopyFrom(setting.DefaultTradeSetting, true, true, true);
                    item.GoodsSetting.DelegateSetting.CopyFrom(setting.DefaultDelegateSetting);
                }
            }
            else
            {
                foreach (var item in lsRunGoods)
                {
                    item.GoodsSetting.TradeSetting.CopyFrom(model.GoodsTradeSetting, true, true, true);
                }
            }
            // Moves each goods' sample start back by ReportOffsetBar bars so the test has earlier
            // bars before the pick dates.
            if (model.ReportOffsetBar > 0)
            {
                foreach (var item in lsRunGoods)
                {
                    // For example, a ReportOffsetBar of 20 moves each goods' start 20 bars earlier
                    // on its own term and converts its range to fixed begin and end dates.
                    resetDataRange(item.GoodsSetting.DataRangeSetting, model.ReportOffsetBar);
                }
            }
            // All goods go into a single batch, so the loop below creates exactly one unit holding
            // every goods.
            List<List<GoodsSettingModel>> lsOneGoodsSettings = new List<List<GoodsSettingModel>> { lsRunGoods.Select(c => c.GoodsSetting).ToList(), };
            List<TradeUnitModel> lsUnits = new List<TradeUnitModel>();
            var container = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<System.ComponentModel.Composition.Hosting.CompositionContainer>();
            var programTradeExport = container.GetExport<IProgramTradeService>();
            var programTradeService = programTradeExport.Value;
            RunningInfo.ServiceObj = programTradeService;
            programTradeService.WorkSpaceName = "策略选股回测";
            try
            {
                foreach (var lsGoodsSettings in lsOneGoodsSettings)
                {
                    string strGroupIndex = "分组回测";
                    string unitName = programTradeService.NewTradeUnitNameWithGroup(strGroupIndex, string.Format("{0}个", lsGoodsSettings.Count));
                    var unit = programTradeService.CreateTradeUnit(strGroupIndex, unitName);
                    lsUnits.Add(unit);
                    lsGoodsSettings.ForEach(x => resetGoodsDataSetting(x, isLocalData));
                    programTradeService.AppendTradeGoodsItems(unit, lsGoodsSettings, true);
                    programTradeService.AppendTradeFormulaItems(unit, lsNewTactics);
                }
                var tradeSetting = new NativeStrategyTradeSetting() { dInitCapital = model.UnitTradeSetting.IniMargin, };
                foreach (var unit in lsUnits) { unit.UpdateTradeSetting(tradeSetting); }
                programTradeService.SetStrategySetting(lsUnits.Select(c => c.StrategyTradeSetting).ToList());
                if (!checkTaskInfo(model)) { return; }
                List<TradeUnitModel> lsStartedUnits = new List<TradeUnitModel>();
                // In the two-run case this first run is not the last, so RunningInfo.UnitID is set
                // by the second run instead.
                if (!runUnits(model, programTradeService, lsUnits, lsStartedUnits, !bNeedRunTwo)) { return; }
                if (bNeedRunTwo)
                {
                    if (!onStatu(model, "即将二次运行...")) { return; }
                    CTacticSetting sysSetting = getPickSysTacticSetting(tacticService, "PickStockTrade", new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>("path", strTmpFile),
                    });
                    if (sysSetting == null)
                    {
                        ClientMessage.ShowMessage(ModuleItemConstant.SelectStockViewPage.ModuleTitle + "启动失败", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Commonly, "二次运行测试公式加载失败");
                        onStatu(model, string.Empty);
                        return;
                    }
                    // The second run uses only the pick condition, the replay of the temp file and
                    // the display formula; the user's report tactics are not run again.
                    List<CTacticSetting> lsTwoTactics = new List<CTacticSetting> { mainSetting, sysSetting, };
                    {
                        CTacticSetting showSetting = getPickSysTacticSetting(tacticService, "ShowPickTrade", null);
                        if (showSetting != null)
                        {
                            checkAddStrategySetting(comparer, lsTwoTactics, showSetting);
                        }
                    }
                    if (!checkTaskInfo(model)) { return; }
                    // The second run reuses only the units that started in the first run, swapping
                    // their formulas for the replay set.
                    lsUnits = lsStartedUnits;
                    // Each unit is stopped, marked as loading its formulas and refilled with the
                    // same goods settings, now on local data, before its formulas are swapped.
                    foreach (var item in lsUnits)
                    {
                        if (!checkTaskInfo(model)) { return; }
                        programTradeService.StopTradeUnit(item);
                        item.NativeLoadStatus = NativeLoadStatus.LS_FLAG_FORMULAR_LOADING;
                        var lsGoods = item.Goods.Select(c => c.GoodsSetting).ToList();
                        programTradeService.ClearTradeGoods(item);
                        item.Goods.Clear();
                        lsGoods.ForEach(x => resetGoodsDataSetting(x, true));
                        programTradeService.AppendTradeGoodsItems(item, lsGoods, true);
                        programTradeService.ClearTradeFormular(item);
                        programTradeService.AppendTradeFormulaItems(item, lsTwoTactics);
                    }
                    programTradeService.SetStrategySetting(lsUnits.Select(c => c.StrategyTradeSetting).ToList());
                    lsStartedUnits = new List<TradeUnitModel>();
                    if (!runUnits(model, programTradeService, lsUnits, lsStartedUnits, true)) { return; }
                }
                // Set before the IsCreateReport check, so the layers are available even when no
                // report is opened.
                RunningInfo.ReportLayerModels = lsStartedUnits.FirstOrDefault()?.Goods.ToList();
                // This return still passes through the finally block, which clears the running
                // state and removes the temp file.
                if (!model.IsCreateReport) { return; }
                List<CAddDataSrcArg> lsInfos = new List<CAddDataSrcArg>();
                // Counts the selected goods models over all started units; units with no layers or
                // no selected models add nothing.
                int totalLayer = 0;
                foreach (var unit in lsStartedUnits)
                {
                    var lsLayers = programTradeService.GetTradeLayers(unit);
                    if (lsLayers == null || lsLayers.Count == 0) { continue; }
                    var lsModels = unit.ReadSelectedGoodsList(lsLayers);
                    if (lsModels.Count == 0) { continue; }
                    totalLayer += lsModels.Count;
                    var info = new CAddDataSrcArg(programTradeService.WorkSpaceName, unit, programTradeService.ReadTradeSolution(unit), lsModels);
                    lsInfos.Add(info);
                }
                if (lsInfos.Count == 0 || totalLayer <= 0)
                {
                    ClientMessage.ShowMessage(ModuleItemConstant.SelectStockViewPage.ModuleTitle + "回测失败", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Commonly, "无图层含交易信号，测试报告打开失败");
                    onStatu(model, string.Empty);
                    return;
                }
                var portArg = new CombiRptLoadDataArgs()
                {
                    ReportSource = EReportSource.StrategyResearch,
                    WorkSpace = programTradeService.WorkSpaceName,
                    LayerFlag = totalLayer > 0 ? BatchLayerFlag.BatchLayer : BatchLayerFlag.BatchUnit,
                    ExInfos = lsInfos,
                };
                // Invoke blocks until the main form runs the delegate. With no main form or no
                // created handle, no report opens and the run ends normally.
                if (AppHelper.MainForm != null && AppHelper.MainForm.IsHandleCreated)
                {
                    AppHelper.MainForm.Invoke(new Action(() =>
                    {
                        moduleService.ShowNewPortfolioReport(portArg, true);
                    }));
                    // Blocks this worker thread until the report side marks the arguments as
                    // added; if that never happens, this loop does not end and the finally block
                    // does not run.
                    while (!portArg.IsAdded) { Thread.Sleep(500); }
                }
            }
            catch (Exception ex)
            {
                Logger.Info(ex.Message);
            }
            finally
            {
                programTradeService.OnClose();
                container.ReleaseExport(programTradeExport);
                if (onStatu(model, string.Empty))
                {
                    RunningInfo.ServiceObj = null;
                    RunningInfo.IsRunning = false;
                    RunningInfo.StatuChangedAction?.Invoke();
                }
                // The temp position file exists only for the two-run report and is removed however
                // the run ends.
                if (bNeedRunTwo && !string.IsNullOrEmpty(strTmpFile) && File.Exists(strTmpFile))
                {
                    try { File.Delete(strTmpFile); }
                    catch (Exception ex) { Logger.Info(ex.Message); }
                }
            }
        }

        /// <summary>
        /// Loads a system formula by code and fills its parameters, or returns null when the code
        /// is unknown; each caller treats null as a start failure. Parameter names are matched with
        /// string.Equals, so the match is case-sensitive: ("path", p) sets only a parameter named
        /// exactly "path".
        /// </summary>
        private CTacticSetting getPickSysTacticSetting(ITacticManagerService tacticService, string code, List<KeyValuePair<string, string>> paramValues)
        {
            CFuncModel func = tacticService.GetStrategy(code, true, "");
            if (func == null) { return null; }
            CTacticSetting setting = new CTacticSetting(func, true);
            // A null parameter list leaves defaults; names that match no parameter are ignored.
            paramValues?.ForEach(x =>
            {
                var param = setting.Parameters.FirstOrDefault(c => c.Name.Equals(x.Key));
                if (param != null) { param.Value = x.Value; }
            });
            return setting;
        }

        /// <summary>
        /// A unit that fails to start shows its message but does not stop the others. Example:
        /// three units where the second fails leave [1, 3] started, and on the last run UnitID ends
        /// as unit 3's ID, because it is set before each start attempt.
        /// </summary>
        private bool runUnits_init(StockSelectModel model, IProgramTradeService programTradeService, List<TradeUnitModel> lsUnits, List<TradeUnitModel> lsStartedUnits, bool isLastRun)
        {
            foreach (var unit in lsUnits)
            {
                if (!checkTaskInfo(model)) { return false; }
                if (isLastRun) { RunningInfo.UnitID = unit.ID; }
                string result = programTradeService.StartTradeUnit(unit);
                if (string.IsNullOrEmpty(result))
                {
                    lsStartedUnits.Add(unit);
                }
                else
                {
                    ClientMessage.ShowMessage(ModuleItemConstant.SelectStockViewPage.ModuleTitle + "启动失败", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                        ENotifyMsgLevel.Commonly, result);
                }
            }
            // With no unit started there is nothing to wait for, so the status is cleared and the
            // run is treated as failed.
            if (lsStartedUnits.Count == 0) { onStatu(model, string.Empty); return false; }
            if (!checkTaskInfo(model)) { return false; }
            return true;
        }

        /// <summary>
        /// Maps each started unit's ID to the IDs of its goods and passes that map to the trade
        /// service.
        /// </summary>
        private void runUnits_setRefresh(IProgramTradeService programTradeService, List<TradeUnitModel> lsStartedUnits)
        {
            var dt = new Dictionary<int, List<int>>();
            foreach (var unit in lsStartedUnits)
            {
                dt[unit.ID] = unit.Goods.Select(c => c.ID).ToList();
            }
            programTradeService.SetRefreshTradeUnitList(dt);
        }

        /// <summary>
        /// Polls every 500 ms until no started unit is still loading without error. Without
        /// dtUnits, the progress text comes from the first unfinished unit; with dtUnits, each
        /// quote's status is updated instead.
        /// </summary>
        private bool runUnits_runWork(StockSelectModel model, IProgramTradeService programTradeService, List<TradeUnitModel> lsStartedUnits,
            Dictionary<TradeUnitModel, StockSelectGroupQuoteStatuInfo> dtUnits, bool refreshQuoteData)
        {
            // Finds the first started unit that has neither finished loading nor failed; -1 means
            // every unit is done or in error, which ends the wait loop.
            int startIndex = lsStartedUnits.FindIndex(c => !c.IsStatuLoaded && c.NativeLoadStatus != NativeLoadStatus.LS_FLAG_ERROR);
            while (startIndex >= 0)
            {
                // Only the first unfinished unit is read for progress; the index is recomputed
                // after each refresh, so the text moves to the next unit once that one finishes.
                var unit = programTradeService.ReadGoodsModel(lsStartedUnits[startIndex].ID, 0) as TradeTreeUnitModel;
                // The progress text is shown only while the unit is still loading its data.
                string strDownLoad = unit.DataObject.IsStatuLoading ? unit?.StatusProcess : string.Empty;
                if (dtUnits == null)
                {
                    if (!onStatu(model, "进度：" + unit?.AutoTradeStatusNote + " " + strDownLoad)) { return false; }
                    RunningInfo.RunStatuDesc = unit?.AutoTradeStatusDesc;
                }
                Thread.Sleep(500);
                // A stop leaves the loop, but the onStatu call after the loop then returns false,
                // so the caller still sees the run as aborted.
                if (!checkTaskInfo(model)) { break; }
                programTradeService.Refresh(refreshQuoteData);
                if (dtUnits != null)
                {
                    runUnits_setStatuInfo(programTradeService, dtUnits);
                }
                startIndex = lsStartedUnits.FindIndex(c => !c.IsStatuLoaded && c.NativeLoadStatus != NativeLoadStatus.LS_FLAG_ERROR);
            }
            if (!onStatu(model, string.Empty)) { return false; }
            return true;
        }

        /// <summary>
        /// A loading unit shows its note and progress, a loaded unit shows the done text, and any
        /// other state shows its note alone. GroupStatuChangedAction fires once after all units are
        /// updated.
        /// </summary>
        private void runUnits_setStatuInfo(IProgramTradeService programTradeService, Dictionary<TradeUnitModel, StockSelectGroupQuoteStatuInfo> dtUnits)
        {
            TradeTreeUnitModel treeUnit = null;
            foreach (var dts in dtUnits)
            {
                treeUnit = programTradeService.ReadGoodsModel(dts.Key.ID, 0) as TradeTreeUnitModel;
                if (dts.Key.IsStatuLoading)
                {
                    dts.Value.Statu = treeUnit?.AutoTradeStatusNote + " " + treeUnit?.StatusProcess;
                }
                else if (dts.Key.IsStatuLoaded)
                {
                    dts.Value.Statu = "完成";
                }
                else
                {
                    dts.Value.Statu = treeUnit?.AutoTradeStatusNote;
                }
            }
            RunningInfo.GroupStatuChangedAction?.Invoke();
        }

        /// <summary>
        /// Starts the units, optionally registers them for refresh, waits for loading, then reads
        /// the first started unit. Returns false when the run was stopped or replaced, when no unit
        /// started, or when that first unit ended in error.
        /// </summary>
        private bool runUnits(StockSelectModel model, IProgramTradeService programTradeService, List<TradeUnitModel> lsUnits, List<TradeUnitModel> lsStartedUnits, bool isLastRun,
            Dictionary<TradeUnitModel, StockSelectGroupQuoteStatuInfo> dtUnits = null, bool refreshQuoteData = false)
        {
            if (!runUnits_init(model, programTradeService, lsUnits, lsStartedUnits, isLastRun)) { return false; }
            if (refreshQuoteData)
            {
                runUnits_setRefresh(programTradeService, lsStartedUnits);
            }
            if (!runUnits_runWork(model, programTradeService, lsStartedUnits, dtUnits, refreshQuoteData)) { return false; }
            // Only the first started unit decides the reported description and the error result;
            // runUnits_init guarantees at least one started unit here.
            var tradeUnit = programTradeService.ReadGoodsModel(lsStartedUnits[0].ID, 0) as TradeTreeUnitModel;
            RunningInfo.RunStatuDesc = tradeUnit.AutoTradeStatusDesc;
            if (tradeUnit.DataObject.NativeLoadStatus == NativeLoadStatus.LS_FLAG_ERROR) { return false; }
            return true;
        }

        /// <summary>
        /// Sets the status only for the current run; the return value doubles as a check that the
        /// run is still current, so most steps use it as a gate.
        /// </summary>
        private bool onStatu(StockSelectModel model, string statu)
        {
            if (checkTaskInfo(model))
            {
                RunningInfo.RunStatu = statu;
                RunningInfo.StatuChangedAction?.Invoke();
                return true;
            }
            return false;
        }

        /// <summary>
        /// A run is current only while running and while the model is the same instance that
        /// preStart stored; after Stop or a newer Start, every check in an older worker returns
        /// false so that worker exits quietly.
        /// </summary>
        private bool checkTaskInfo(StockSelectModel model) { return RunningInfo.IsRunning && RunningInfo.RunModel == model; }

        /// <summary>
        /// Nested calls build nested lists: paths [[x],[y,z]] become "[[x],[y,z]]" after each inner
        /// list is joined first.
        /// </summary>
        private string getStringAryStr(List<string> strs)
        {
            // Builds "[a,b]" with no quoting, so an item containing a comma reads as two items; an
            // empty list gives "[]".
            string group = string.Join(",", strs);
            return "[" + group + "]";
        }

        /// <summary>
        /// Because removal comes before insertion, index 0 still puts the new setting first even
        /// when an older copy stood ahead of it.
        /// </summary>
        private void checkAddStrategySetting(CNativeStrategyKeyComparer comparer, List<CTacticSetting> settings, CTacticSetting addSetting, int index = -1)
        {
            // Any setting with the same strategy key is removed first, so each system formula
            // appears once and the new parameters always win.
            settings.RemoveAll(c => comparer.Equals(addSetting.Master.NativeStrategyKey, c.Master.NativeStrategyKey));
            if (index >= 0)
            {
                settings.Insert(index, addSetting);
            }
            else
            {
                settings.Add(addSetting);
            }
        }

        /// <summary>
        /// Converts the range to fixed begin and end dates and moves the start back offsetBar bars
        /// on the goods' own trade calendar.
        /// </summary>
        private void resetDataRange(DataRangeSetting setting, int offsetBar)
        {
            setting.RangeType = NativeDataRangeType.BEGINEND;
            // The goods key's ID is refreshed before its code ID is used to build the trade
            // calendar.
            setting.DataRange.GoodsKey.CheckRefreshId();
            CNativeTradeTime tradeTime = new CNativeTradeTime(setting.DataRange.GoodsKey.nCodeID);
            long lSampleBeginTime = 0;
            setting.SampleSettingFromDataRange();
            // The start date changes only when the trade calendar can find the earlier bar;
            // otherwise the range stays as loaded.
            if (tradeTime.GetPreBarBeginTime(setting.DataRange.RangeTerm, setting.DataRange.ConverToNative(null).flag, NormalCommon.DateTimeToUnixMillTime(setting.SampleStartDate), ref lSampleBeginTime, offsetBar))
            {
                setting.SampleStartDate = NormalCommon.UnixMillTimeToDateTime(lSampleBeginTime);
                setting.SampleSettingToDataRange(true);
            }
        }

        /// <summary>
        /// Sets every goods to no source and to take its quote type from its goods setting.
        /// </summary>
        private void resetGoodsDataSetting(GoodsSettingModel setting, bool isLocalData)
        {
            // Every goods is set to the same quote type, with the local-only flag passed in by the
            // caller.
            setting.Source = eTradeGoodsSource.None;
            setting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;
            setting.KChartGoodsDataSetting.IsOnlyLocalData = isLocalData;
        }

        #endregion
    }
}
