/*
 * Runs a background import of signed plan files. The files are read in parallel through the tactic
 * service, and the formulas of each readable file are imported. The imported formulas are then
 * compiled in batches grouped by author, and each file's embedded XML configuration becomes a plan
 * setting. Init must come before Run, because Run iterates FileNameList and creates the
 * BackgroundWorker that Cancel inspects. The worker reports its stages with ReportProgress codes 2
 * and 3, which ProgressChanged turns into status text and progress values. Its completion handler
 * shows the returned messages, reports whether the run finished and hands any built plans to the
 * update callback.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Interfaces.Tactic;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Model.NativeSpi;
using ZenleTec.Services.Tactic;
using CyvaNix.Log;

namespace ZenleTec.Modules.Rpt.Views
{
    public class ImportPlansViewMode : ViewModelCore
    {
        public bool SysImport { get; private set; } = false;
        /// <summary>
        /// 将要导入的文件列表
        /// </summary>
        public List<WorkSpaceSetting> FileNameList { get; private set; }

        /// <summary>
        /// Invoked only by the completion handler, and only when at least one plan was built.
        /// </summary>
        private Action<List<CSelectStockPlanSetting>> UpdatePlansAction;

        /// <summary>
        /// MsgIndex starts at -1 so that no message is pointed at until Run adds the first lines.
        /// </summary>
        public void Init(List<WorkSpaceSetting> listFileName,
            Action<List<CSelectStockPlanSetting>> action)
        {
            FileNameList = listFileName;
            UpdatePlansAction = action;

            MsgIndex = -1;
        }

        /// <summary>
        /// Replaced by a new worker on every Run; Cancel reads it, so Cancel depends on Run having
        /// been called first.
        /// </summary>
        private BackgroundWorker bsWorker;
        private Action<bool> CompleteAction;
        private Action<List<string>> UpdateUIStatusAction;
        /// <summary>
        /// Receives the codes of imported formulas whose source is invisible, split into formula
        /// and stock-selection lists; it is called on the worker thread.
        /// </summary>
        private Action<List<StrategyCodeKey>, List<StrategyCodeKey>> RemoveDocumentsAction;

        /// <summary>
        /// Lives as long as the view model and is passed to every per-file import, so its conflict
        /// callback and its IsCancel flag apply to all files of a run; IsCancel is polled together
        /// with the worker's CancellationPending.
        /// </summary>
        private RuleImportSpi ruleImportSpi = new RuleImportSpi();

        public string ProgressMsg
        {
            get { return GetProperty(() => ProgressMsg); }
            set { SetProperty(() => ProgressMsg, value); }
        }
        /// <summary>
        /// 方案是否导入完成
        /// </summary>
        public bool Finished { get; set; }
        /// <summary>
        /// 方案读取列表,导入列表
        /// </summary>
        public List<CSelectStockPlanSetting> SuccessPlans { get; private set; }
            = new List<CSelectStockPlanSetting>();

        public int Progress { get; set; }

        public BindingList<string> MsgList { get; set; } = new BindingList<string>();

        public int MsgIndex
        {
            get { return GetProperty(() => MsgIndex); }
            set { SetProperty(() => MsgIndex, value); }
        }

        public void Run(Action<bool> completeAction,
            Action<List<string>> updateUIAction,
            Func<ZenleTec.Services.Model.NativeSpi.EImportSpiMode, List<string>, torsafen.NativeRuleCoverType> func,
            Action<List<StrategyCodeKey>, List<StrategyCodeKey>> removeDocumentsAction)
        {
            CompleteAction = completeAction;
            UpdateUIStatusAction = updateUIAction;

            // Because the spi outlives a single run, its state is reset before the new conflict
            // callback is attached.
            ruleImportSpi.ResetLastCoverType();
            ruleImportSpi.ConflictFunc = func;
            RemoveDocumentsAction = removeDocumentsAction;

            ProgressMsg = "正在解析方案文件,请稍等......";

            foreach (var fileName in FileNameList)
                MsgList.Add($"开始方案文件:{Path.GetFileName(fileName.XmlFile)}......");

            // Points at the newest message after the per-file start lines are added.
            MsgIndex = MsgList.Count - 1;

            bsWorker = new BackgroundWorker();
            bsWorker.WorkerReportsProgress = true;
            bsWorker.WorkerSupportsCancellation = true;

            bsWorker.DoWork += BsWorker_DoWork;
            bsWorker.ProgressChanged += BsWorker_ProgressChanged;
            bsWorker.RunWorkerCompleted += BsWorker_RunWorkerCompleted;

            bsWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Returns true whenever the worker is busy, whether or not the user confirms, and false
        /// only when it is idle. CancelAsync only sets CancellationPending, which DoWork polls
        /// between stages, so a file read or compile already in progress runs to its end.
        /// </summary>
        public bool Cancel()
        {
            if (bsWorker.IsBusy)
            {
                var result = MessageBox.Show("确定要取消方案导入？",
                    BriviVik.Common.Resources.Confirm,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question);

                if (result == DialogResult.OK)
                {
                    bsWorker.CancelAsync();
                    return true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The branch order matters: RunWorkerCompletedEventArgs.Result throws when the run failed
        /// or was cancelled, so Result is read only after both cases are ruled out.
        /// </summary>
        private void BsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MsgList.Add($@"发生未处理的异常:{e.Error.Message}");
            }
            else if (e.Cancelled)
            {
                MsgList.Add($@"用户手动取消方案导入。");
            }
            else if (e.Result != null)
            {
                List<string> listErrMsg = e.Result as List<string>;
                foreach (string msg in listErrMsg)
                    MsgList.Add(msg);
                // Result is always the list DoWork assigned first, so the cast is non-null. Any
                // message at all shows the interrupted text; with an empty list and Finished still
                // false, for example when FileNameList is empty, ProgressMsg stays unchanged.
                if (listErrMsg.Count > 0)
                    ProgressMsg = "方案导入中断。";
                else if (Finished)
                    ProgressMsg = "方案导入完成。";
            }

            MsgIndex = MsgList.Count - 1;

            // Called on every outcome, with Finished false unless DoWork reached its last line.
            CompleteAction?.Invoke(Finished);

            // Plans built before a cancellation in DoWork's final loop are still in SuccessPlans,
            // so they are delivered even on a cancelled run.
            if (SuccessPlans.Count > 0)
                UpdatePlansAction?.Invoke(SuccessPlans);
        }

        /// <summary>
        /// Messages carried in UserState are appended before the stage code is handled. Code 2
        /// marks the start of formula import at 60, and code 3 follows a successful compile at 70.
        /// </summary>
        private void BsWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                List<string> msgs = e.UserState as List<string>;
                foreach (string msg in msgs)
                    MsgList.Add(msg);
            }

            if (e.ProgressPercentage == 1)
            {
                ProgressMsg = "正在解码方案,请稍等......";
                MsgList.Add("开始解码方案....");
                MsgIndex = MsgList.Count - 1;
                Progress = 30;
            }
            else if (e.ProgressPercentage == 2)
            {
                ProgressMsg = "正在导入方案的公式,请稍等......";
                MsgList.Add("开始导入方案公式....");
                MsgIndex = MsgList.Count - 1;
                Progress = 60;
            }
            else if (e.ProgressPercentage == 3)
            {
                MsgIndex = MsgList.Count - 1;
                Progress = 70;
            }
        }

        /// <summary>
        /// Runs on the worker thread. e.Result is set before any work, so every return path hands
        /// back the same list to the completion handler. Files with a message, or whose read did
        /// not finish, are reported and skipped. Only the remaining files go into listErr and move
        /// on to import.
        /// </summary>
        private void BsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<string> listErrMsg = new List<string>();
            e.Result = listErrMsg;
            List<string> listReportMsg = new List<string>();

            //先读取方案文件
            var listSignedStrategy = ExtractSignedFile();
            List<TBSignedStrategyInfo> listErr = new List<TBSignedStrategyInfo>();
            foreach (var signedInfo in listSignedStrategy)
            {
                //用户是否取消
                if (bsWorker.CancellationPending || ruleImportSpi.IsCancel)
                {
                    e.Cancel = true;
                    break;
                }

                var fileType = signedInfo.ImportSetting.flag;

                if (!string.IsNullOrEmpty(signedInfo.Msg))
                    listReportMsg.Add($"方案文件:{Path.GetFileName(signedInfo.FileName)}, {signedInfo.Msg}");

                //解析文件中是否有出错
                else if (!signedInfo.ReadFinished)
                {
                    if (!string.IsNullOrEmpty(signedInfo.Msg))
                        listReportMsg.Add("解析方案文件出错:" + signedInfo.Msg);
                    listReportMsg.Add($"解析方案文件失败:{Path.GetFileName(signedInfo.FileName)}, 跳过, 请检查后再试....");
                }
                else
                {
                    listErr.Add(signedInfo);
                }
            }

            // When no file is usable, the collected reports become the result. Finished stays
            // false, and the completion handler shows the interrupted text if any report exists.
            if (listErr.Count == 0)
            {
                listErrMsg.AddRange(listReportMsg);
                return;
            }

            // Stage 2 messages are the skip reports from parsing, shown before the formula import
            // starts.
            bsWorker.ReportProgress(2, listReportMsg);

            //用户是否取消
            if (bsWorker.CancellationPending || ruleImportSpi.IsCancel)
            {
                e.Cancel = true;
                return;
            }

            //导入方案中的公式
            ImportSignedStrategy(listErr, out List<string> listEnd, out List<string> listStrategy);

            //如果导入方案中的公式失败，返回失败信息
            if (listEnd.Count > 0)
            {
                // A non-empty listEnd means the import stopped at a failing file. Its success
                // lines for the earlier files come first, then the failure lines. For example,
                // with three files and the second failing, the result is one success line and then
                // two failure lines, and the third file is never imported.
                listErrMsg.AddRange(listStrategy);
                listErrMsg.AddRange(listEnd);
                return;
            }

            List<string> listCompileSuccMsg = new List<string>();
            listCompileSuccMsg.AddRange(listStrategy);
            // Stage 3 shows one success line per imported file.
            bsWorker.ReportProgress(3, listCompileSuccMsg);

            //用户是否取消
            if (bsWorker.CancellationPending || ruleImportSpi.IsCancel)
            {
                e.Cancel = true;
                return;
            }

            List<string> listEndMsg = new List<string>();
            foreach (var signedInfo in listErr)
            {
                //用户是否取消
                if (bsWorker.CancellationPending || ruleImportSpi.IsCancel)
                {
                    e.Cancel = true;
                    break;
                }

                // Each imported file becomes a plan from the XML held in ExtInfo. A missing or
                // non-deserializable configuration adds a message and skips the file. An exception
                // is only logged, so that file leaves no line in the result.
                if (string.IsNullOrWhiteSpace(signedInfo.ExtInfo))
                {
                    listEndMsg.Add($"文件:{Path.GetFileName(signedInfo.FileName)}, 无方案配置信息....");
                    continue;
                }

                StockSelectModel schemeConfigData;
                try
                {
                    schemeConfigData = Serializer.XmlDeserializer<StockSelectModel>(signedInfo.ExtInfo);
                    if (null == schemeConfigData)
                    {
                        listEndMsg.Add($"文件:{Path.GetFileName(signedInfo.FileName)}, 配置信息转换失败");
                        continue;
                    }

                    // The plan takes the new name chosen for this file in FileNameList, copied
                    // onto the info while extracting.
                    var scheme = new CSelectStockPlanSetting(signedInfo.NewWorkspaceName, schemeConfigData)
                    {
                        //导入信息
                        ImportSetting = signedInfo.ImportSetting
                    };

                    // Written on the worker thread; the completion handler reads it only after
                    // DoWork has returned.
                    SuccessPlans.Add(scheme);
                }
                catch (Exception ex)
                {
                    Logger.Error("ImportPlansViewMode.BsWorker_DoWork 发生异常:", ex);
                }
            }

            //用户是否取消
            if (bsWorker.CancellationPending || ruleImportSpi.IsCancel)
            {
                e.Cancel = true;
                return;
            }

            // These per-file notes become the result, so a non-empty list makes the completion
            // handler show the interrupted text even though Finished is true.
            listErrMsg.AddRange(listEndMsg);

            // Set only here, so every early return and every cancellation leaves Finished false.
            Finished = true;
        }

        /// <summary>
        /// 解析方案书
        /// </summary>
        /// <returns></returns>
        private List<TBSignedStrategyInfo> ExtractSignedFile()
        {
            // The list is not thread-safe, so additions happen under a lock. The resulting order
            // follows completion order, not the order of FileNameList.
            List<TBSignedStrategyInfo> listSignedStrategy = new List<TBSignedStrategyInfo>();

            //并行解析方案书
            Parallel.ForEach(FileNameList, fileName =>
            {
                // The read itself runs outside the lock so that files parse concurrently. The
                // returned error string is discarded, and failures reach DoWork through the info's
                // Msg.
                ExtractSignedFile(fileName.XmlFile, out TBSignedStrategyInfo signedStrategyInfo);
                lock (listSignedStrategy)
                {
                    signedStrategyInfo.NewWorkspaceName = fileName.NewName;
                    listSignedStrategy.Add(signedStrategyInfo);
                }
            });

            return listSignedStrategy;
        }

        /// <summary>
        /// On exception, the message is stored in Msg of whatever object the out parameter holds at
        /// that point, so DoWork sees a non-empty Msg and skips the file.
        /// </summary>
        private string ExtractSignedFile(string FileName, out TBSignedStrategyInfo signedStrategyInfo)
        {
            string errorMsg = string.Empty;
            signedStrategyInfo = new TBSignedStrategyInfo();
            try
            {
                errorMsg = TacticService.Instance.ReadStrategyFromSignedFile(FileName, out signedStrategyInfo);
            }
            catch (Exception ex)
            {
                errorMsg = "内核解析方案文件时，发生异常:" + ex.Message;
                signedStrategyInfo.Msg = errorMsg;
            }

            return errorMsg;
        }

        /// <summary>
        /// 从方案中导入公式
        /// </summary>
        /// <param name="listSignedStrategy"></param>
        /// <param name="listErrMsg"></param>
        /// <param name="listSuccMsg"></param>

        private void ImportSignedStrategy(List<TBSignedStrategyInfo> listSignedStrategy,
            out List<string> listErrMsg, out List<string> listSuccMsg)
        {
            //错误信息集合
            listErrMsg = new List<string>();
            // CompileStateFlag is Import while this runs and is set back to Null both on the
            // failure return and at the normal end.
            listSuccMsg = new List<string>();

            //自动导入公式阶段
            var manager = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            manager.CompileStateFlag = ECompileStateFlag.Import;

            //将所有方案中逐个获取公式作者，对方案里的公式一个作者下的公式一起编译
            var dirStrategyCode = new Dictionary<string, List<torsafen.CNativeStrategyKey>>();

            // Files are imported one at a time with the shared spi, and the first failure stops
            // the whole import.
            foreach (var item in listSignedStrategy)
            {
                string errMsg = ImportSignedStrategy(item, ruleImportSpi);
                //没有错误的话记录导入成功的文件
                if (string.IsNullOrEmpty(errMsg))
                {
                    //调整作者信息
                    string author = item.Author;
                    // Formula IDs are grouped by author so each author's formulas compile in one
                    // batch, and an empty author falls back to the logged-in user. For example,
                    // files by A, by no one and by A give two groups: A with the IDs of both A
                    // files, and the current user with the rest.
                    if (string.IsNullOrEmpty(author))
                        author = AuthenService.Instance.UserName;
                    //保存信息
                    if (dirStrategyCode.ContainsKey(author))
                        dirStrategyCode[author].AddRange(item.IDList);
                    else
                    {
                        var list = new List<torsafen.CNativeStrategyKey>();
                        list.AddRange(item.IDList);
                        dirStrategyCode.Add(author, list);
                    }
                    listSuccMsg.Add($"成功导入方案中的公式:{Path.GetFileName(item.FileName)}");
                }
                //如果出错,停止导入，返回失败信息
                else
                {
                    listErrMsg.Add($"导入方案公式失败:{Path.GetFileName(item.FileName)}");
                    listErrMsg.Add(errMsg);
                    manager.CompileStateFlag = ECompileStateFlag.Null;
                    return;
                }
            }

            List<StrategyCodeKey> CacheHideTacticCodes = new List<StrategyCodeKey>(),
                CacheHideStockSelectCodes = new List<StrategyCodeKey>();
            var service = ServiceLocator.Current.GetInstance<IModuleService>();

            //编译公式库
            if (dirStrategyCode.Count > 0)
            {
                // One spi serves all batches. Its callbacks forward compile tips and per-line
                // errors to the UI status callback.
                var spi = new CompilerTacticsSpi();
                spi.CompileMsgChangeDelegate = HandleCompileMsgChangeDelegate;
                spi.CompileTipChangeDelegate = HandleCompileTipChangeDelegate;

                foreach (var authorCodes in dirStrategyCode)
                {
                    var listCNative = authorCodes.Value;
                    // 获得公式模型
                    var listTactic = new List<CFuncModel>(); // 策略
                    var listStockselect = new List<CFuncModel>(); // 选股

                    foreach (var model in listCNative)
                    {
                        // A model is skipped when it is null, has empty source, is not a user type
                        // or is already compiled.
                        var csFuncModel = manager.UpdateStrategyFromCore(model);
                        if (null == csFuncModel || csFuncModel.IsSrcCodeEmpty || !csFuncModel.IsUserType || csFuncModel.IsCompile)
                        {
                            continue;
                        }

                        // Formular goes to the tactic list and every other category to the
                        // stock-selection list. Hidden-source codes are also recorded for
                        // RemoveDocumentsAction.
                        if (csFuncModel.TacticsCategory == ETacticsCategory.Formular)
                        {
                            if (csFuncModel.IsSrcCodeInvisible)
                            {
                                CacheHideTacticCodes.Add(new StrategyCodeKey()
                                {
                                    Code = csFuncModel.Code,
                                    Author = csFuncModel.Author
                                });
                            }

                            listTactic.Add(csFuncModel);
                        }
                        else
                        {
                            if (csFuncModel.IsSrcCodeInvisible)
                            {
                                CacheHideStockSelectCodes.Add(new StrategyCodeKey()
                                {
                                    Code = csFuncModel.Code,
                                    Author = csFuncModel.Author
                                });
                            }

                            listStockselect.Add(csFuncModel);
                        }
                    }

                    // Each author's batch is compiled and then opened for a document-list update.
                    // The single EndUpdateDocumentList after the loop closes the updates of all
                    // authors before the mixed tactics are refreshed.
                    if (listTactic.Count > 0 || listStockselect.Count > 0)
                    {
                        HandleCompileTipChangeDelegate($"正在编译公式库:{authorCodes.Key}");
                        //--->编译
                        service.SyncBatchCompile(listTactic, listStockselect, spi, authorCodes.Key);
                        service.BeginUpdateDocumentList(listTactic);
                        service.BeginUpdateDocumentList(listStockselect);
                    }
                }

                service.EndUpdateDocumentList();
                manager.RefreshMixTactics();
            }

            // Invoked even when both lists are empty, and on the worker thread, so a handler that
            // touches the UI must marshal itself.
            RemoveDocumentsAction?.Invoke(CacheHideTacticCodes, CacheHideStockSelectCodes);

            manager.CompileStateFlag = ECompileStateFlag.Null;
        }
        /// <summary>
        /// Called directly from the worker thread as well as by the compile spi. It bypasses
        /// ReportProgress, so UpdateUIStatusAction runs on whichever thread raised the tip.
        /// </summary>
        public void HandleCompileTipChangeDelegate(string tip)
        {
            List<string> msgs = new List<string>();
            msgs.Add(tip);
            UpdateUIStatusAction?.Invoke(msgs);
        }
        /// <summary>
        /// Produces one status line per error entry, giving the strategy code and its message.
        /// </summary>
        public void HandleCompileMsgChangeDelegate(torsafen.NativeCompilerError msgs)
        {
            List<string> listMsgs = new List<string>();

            foreach (torsafen.NativeLineErrorMsg msg in msgs.arrayErrMsg)
            {
                listMsgs.Add($"策略{msg.strStrategyCode}, 出错:{msg.strMsg}");
            }
            UpdateUIStatusAction?.Invoke(listMsgs);
        }

        /// <summary>
        /// 导入方案
        /// </summary>
        /// <param name="signedStrategyInfo"></param>
        /// <param name="spi"></param>
        /// <returns></returns>
        private string ImportSignedStrategy(TBSignedStrategyInfo signedStrategyInfo, torsafen.CNativeRuleImportSpi spi)
        {
            string errorMsg = string.Empty;
            try
            {
                // An empty return means the file's formulas were imported. An exception is turned
                // into a message, so the caller treats it like any other import failure and stops.
                errorMsg = TacticService.Instance.ImportStrategyFromSignedFile(ref signedStrategyInfo, spi);
            }
            catch (Exception ex)
            {
                errorMsg = "内核解析方案文件时，发生异常:" + ex.Message;
                signedStrategyInfo.Msg = errorMsg;
            }

            return errorMsg;
        }
    }
}
