/*
 * Imports one or more signed workspace packages in the background and reports progress through
 * bound UI properties. Init stores the file list, target folder and settings callback. Run then
 * wires the caller's callbacks and starts a BackgroundWorker whose DoWork has three phases: parse
 * each signed file and filter it by import mode, import the strategies it carries and recompile
 * them per author, then unpack each workspace into DestDir. DoWork reaches the UI only through
 * ReportProgress codes and its result list, which the progress and completion handlers turn into
 * MsgList entries, Progress values and ProgressMsg text. Cancel asks the user and requests
 * cancellation, which DoWork checks between files and phases.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;
using System.Windows.Forms;
using System.Collections;
using ZenleTec.Services.Model.NativeSpi;
using ZenleTec.Modules.Entities.TradeUnit;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Entities;
using ZenleTec.Services.Tactic;
using CyvaNix.Log;
using CyvaNix.Common;
using ZenleTec.Services.Authen;

namespace CalvaVia.ViewModel.Common
{
    /// <summary>
    /// View model for a signed workspace import; Init must be called before Run because Run and
    /// DoWork read FileNameList, DestDir and SysImport.
    /// </summary>
    public class SignedImportWorkSpacViewMode : ViewModelCore
    {
        /// <summary>
        /// Invoked by the completion handler only when Finished is true, with GetTotalCount as its
        /// argument.
        /// </summary>
        public Action<int> ShowIsOpenWorkSpaceAction; //显示待开通的工作区输出进度
        /// <summary>
        /// Number of packages that passed parsing and the strategy import phase; DoWork sets it
        /// just before workspaces are created.
        /// </summary>
        int GetTotalCount;

        /// <summary>
        /// 是否是系统导入
        /// </summary>
        public bool SysImport { get; private set; }

        /// <summary>
        /// Each entry supplies the signed file path (XmlFile) and the name the workspace gets after
        /// import (NewName).
        /// </summary>
        public List<WorkSpaceSetting> FileNameList { get; private set; }
        /// <summary>
        /// 目录名
        /// </summary>
        public string DestDir { get; set; }
        /// <summary>
        /// 更新XML
        /// </summary>
        Action<string, bool> UpdateSettingXmlAction;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="listFileName"></param>
        /// <param name="destDir"></param>
        public void Init(bool sysimport, List<WorkSpaceSetting> listFileName, string destDir,Action<string,bool> updateSettingXmlAction)
        {
            SysImport = sysimport;
            FileNameList = listFileName;
            DestDir = destDir;
            // DoWork calls this with each temporary extraction folder and true, before report
            // folders are moved out and XML files are searched.
            UpdateSettingXmlAction = updateSettingXmlAction;
            // -1 puts the message position before the first entry until messages arrive.
            this.MsgIndex = -1;
        }

        /// <summary>
        /// 进度提示
        /// </summary>
        public string ProgressMsg
        {
            get { return GetProperty(() => ProgressMsg); }
            set { SetProperty(() => ProgressMsg, value); }
        }

        /// <summary>
        /// 该任务是否完成
        /// </summary>
        public bool Finished { get; set; }

        /// <summary>
        /// 进度值
        /// </summary>
        public int Progress { get; set; }

        /// <summary>
        /// 消息框
        /// </summary>
        public BindingList<string> MsgList { get; set; } = new BindingList<string>();

        /// <summary>
        /// 设置消息框位置索引
        /// </summary>
        public int MsgIndex { get { return GetProperty(() => MsgIndex); } set { SetProperty(() => MsgIndex, value); } }

        /// <summary>
        /// One instance is shared by every strategy import of a run; Run assigns its ConflictFunc
        /// from the caller's function, so that callback handles conflicts met during import.
        /// </summary>
        private RuleImportSpi ruleImportSpi = new RuleImportSpi();


        /// <summary>
        /// Created in Run; Cancel and DoWork both use it, so Cancel depends on Run having been
        /// called first.
        /// </summary>
        BackgroundWorker bsWorker = null;

        /// <summary>
        /// 设置一个线程安全的缓冲消息队列
        /// </summary>
        ConcurrentQueue<string> MsgQueue = new ConcurrentQueue<string>();


        /// <summary>
        /// 当前进度值
        /// </summary>
        public int CacheProcess { get; private set; }

        /// <summary>
        /// 当前已输出的进度百分比
        /// </summary>
        public string CacheProcessMsg { get; private set; } = string.Empty;

        /// <summary>
        /// 完成之后的回调
        /// </summary>
        Action<bool> CompleteAction;
        /// <summary>
        /// 压入异常信息
        /// </summary>
        Action<List<string>> UpdateUIStatusAction;
        /// <summary>
        /// 移除脚本的回调
        /// </summary>
        Action<List<StrategyCodeKey>, List<StrategyCodeKey>> RemoveDocumentsAction;

        /// <summary>
        /// 入队列
        /// </summary>
        /// <param name="listmsg"></param>
        void PushMsg(List<string> listmsg)
        {
            // Only enqueues; the messages reach MsgList when RefreshProcessMsg drains the queue.
            listmsg.ForEach(c => MsgQueue.Enqueue(c));
        }

        /// <summary>
        /// 入队列
        /// </summary>
        /// <param name="msg"></param>
        void PushMsg(string msg)
        {
            // Only enqueues; RefreshProcessMsg later moves the text into MsgList.
            MsgQueue.Enqueue(msg);
        }

        /// <summary>
        /// 设置消息进度和文字
        /// </summary>
        /// <param name="process"></param>
        /// <param name="msg"></param>
        void UpdateProcess(int process, string msg)
        {
            // The values are only cached here and copied into Progress and ProgressMsg by the next
            // RefreshProcessMsg, so this method touches no bound property directly.
            CacheProcess = process;
            CacheProcessMsg = msg;
            MsgQueue.Enqueue(msg);
        }
        /// <summary>
        /// 设置进度条提示文本
        /// </summary>
        public void RefreshProcessMsg()
        {
            // Cached values are copied first, so the progress text updates even when no message is
            // queued.
            Progress = CacheProcess;
            ProgressMsg = CacheProcessMsg;

            if (MsgQueue.IsEmpty)
            {
                return;
            }

            // The check runs before each Add, so one call adds at most 49 messages; whatever stays
            // queued is handled by later calls.
            int i = 1;
            using (MsgList.BatchUpdate())
            {
                string msg;
                while (MsgQueue.TryDequeue(out msg))
                {
                    if (i++ >= 50)
                        break;
                    MsgList.Add(msg);
                }
            }
            // Points the index at the last entry so a bound view can follow the newest message;
            // with an empty list it becomes -1.
            MsgIndex = MsgList.Count - 1;
        }

        public void Run(Action<bool> completeAction, Action<List<string>> updateUIAction,Func<EImportSpiMode, List<string>, NativeRuleCoverType> func, Action<List<StrategyCodeKey>, List<StrategyCodeKey>> removeDocumentsAction)
        {
            // Callbacks are stored before the worker starts, because DoWork and the compile
            // handlers read them.
            CompleteAction = completeAction;
            UpdateUIStatusAction = updateUIAction;
            ruleImportSpi.ConflictFunc = func;
            RemoveDocumentsAction = removeDocumentsAction;

            ProgressMsg = "正在解析工作区文件,请稍等......";

            // One start line per file is added on the calling thread before the worker runs.
            foreach (var item in FileNameList)
            {
                MsgList.Add("开始工作区文件:" + Path.GetFileName(item.XmlFile) + "......");
            }

            MsgIndex = MsgList.Count - 1;
            // Its ProgressChanged and RunWorkerCompleted events are raised through the
            // synchronization context current when RunWorkerAsync is called, which is what lets
            // the handlers update MsgList and the bound properties.
            bsWorker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            bsWorker.DoWork += BsWorker_DoWork;
            bsWorker.ProgressChanged += BsWorker_ProgressChanged;
            bsWorker.RunWorkerCompleted += BsWorker_RunWorkerCompleted;
            bsWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        public bool Cancel()
        {
            // While the worker runs this returns true whether or not the user confirms; only
            // confirmation calls CancelAsync, which just sets CancellationPending for DoWork to
            // notice. It returns false when no import is running.
            if (bsWorker.IsBusy)
            {
                if (MessageBox.Show("确定要取消工作区导入？", BriviVik.Common.Resources.Confirm,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    bsWorker.CancelAsync();
                    return true;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        private void BsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // 说明抛异常了
            if (e.Error != null)
            {
                // Error is checked first because reading Result of a failed run throws; a
                // cancelled run's Result is not read either.
                MsgList.Add("发生未处理的异常:" + e.Error.Message);
            }
            else if (e.Cancelled)
            {
                MsgList.Add("用户手动取消工作区导入。");
            }
            else if (e.Result != null)
            {
                // DoWork assigns its message list to Result at the start, so on normal completion
                // this holds the collected error and status lines.
                List<string> listErrMsg = e.Result as List<string>;
                foreach (var item in listErrMsg)
                {
                    MsgList.Add(item);
                }

                // Any line in the result marks the import as interrupted; with none, the text
                // changes only if DoWork reached its end and set Finished.
                if (listErrMsg.Count > 0)
                {
                    ProgressMsg = "工作区导入中断。";
                }
                else if (Finished)
                {
                    ProgressMsg = "工作区导入完成。";
                }
            }


            MsgIndex = MsgList.Count - 1;

            // Receives Finished, which stays false when DoWork returned early, threw or was
            // cancelled.
            CompleteAction?.Invoke(Finished);

            if(Finished)
            {
                ShowIsOpenWorkSpaceAction?.Invoke(GetTotalCount);
            }
        }

        private void BsWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState is a list of lines from DoWork; the ReportProgress helpers send copies, so
            // DoWork may clear its batch right after reporting.
            if (e.UserState != null)
            {
                List<string> listErrMsg = e.UserState as List<string>;
                using (MsgList.BatchUpdate())
                {
                    foreach (var item in listErrMsg)
                    {
                        MsgList.Add(item);
                    }
                }
            }

            // Codes 1 to 3 start new stages with fixed percentages 30, 60 and 70; code 4 carries
            // only messages and just moves the index to the newest line.
            if (e.ProgressPercentage == 1)
            {
                ProgressMsg = "正在解码工作区,请稍等......";
                MsgList.Add("开始解码工作区....");
                MsgIndex = MsgList.Count - 1;
                Progress = 30;
                return;
            }

            if (e.ProgressPercentage == 2)
            {
                ProgressMsg = "正在导入工作区的公式,请稍等......";
                MsgList.Add("开始导入工作区公式....");
                MsgIndex = MsgList.Count - 1;
                Progress = 60;
                return;
            }

            if (e.ProgressPercentage == 3)
            {
                MsgIndex = MsgList.Count - 1;
                Progress = 70;
                return;
            }

            if (e.ProgressPercentage == 4)
            {
                MsgIndex = MsgList.Count - 1;
            }
        }

        private void BsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Result is assigned up front so the completion handler gets a list even when a phase
            // returns early.
            List<string> listErrMsg = new List<string>();
            e.Result = listErrMsg;

            // Holds rejection and parse messages from phase one; they go out with code 2, or
            // become the result when no file is accepted.
            List<string> ListDelScriptListErrMsg = new List<string>();

            List<TBSignedStrategyInfo> acceptSignedStrategy = new List<TBSignedStrategyInfo>();

            int totalCount = FileNameList.Count;
            int procssCount = 0;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            List<string> listProcessMsg = new List<string>();
            // Phase one parses files one at a time; each gets a numbered line such as "(2/5)"
            // built from procssCount and totalCount.
            foreach (var item in FileNameList)
            {
                string fileName = Path.GetFileName(item.XmlFile);
                procssCount++;
                listProcessMsg.Add($"工作区文件:{fileName}  ({procssCount}/{totalCount}), 开始解析...");

                TBSignedStrategyInfo tbStrategyInfo = new TBSignedStrategyInfo();
                // The returned text is not used; a failure shows up in tbStrategyInfo.Msg instead.
                this.ExtractSignedFile(item.XmlFile, out tbStrategyInfo);
                tbStrategyInfo.NewWorkspaceName = item.NewName;

                // Checked after parsing, so the current file is always parsed; breaking here still
                // runs the code after the loop, which decides what happens to files already
                // accepted.
                if (bsWorker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                // The import setting's flag is read as NativeOptionImportInfo bits; only
                // EImportInfo_Signed is tested below.
                NativeOptionImportInfo hSOptInfo = (NativeOptionImportInfo)tbStrategyInfo.ImportSetting.flag;

                // A non-empty Msg, such as the exception text stored by ExtractSignedFile, rejects
                // the file before any mode check.
                if (!string.IsNullOrEmpty(tbStrategyInfo.Msg))
                {
                    ListDelScriptListErrMsg.Add("工作区文件:" + fileName + ", " + tbStrategyInfo.Msg);
                }
                else
                {
                    // System import accepts only packages carrying the signed flag whose author
                    // differs from the current user; every other file is skipped with a message.
                    if (SysImport)
                    {//系统导入
                        if ((hSOptInfo & NativeOptionImportInfo.EImportInfo_Signed) == NativeOptionImportInfo.EImportInfo_Signed)
                        {
                            if (!ZenleTec.Services.Authen.AuthenService.Instance.UserName.Equals(tbStrategyInfo.Author))
                            {

                            }
                            else
                            {
                                ListDelScriptListErrMsg.Add($"工作区文件:{Path.GetFileName(tbStrategyInfo.FileName)}, 作者与当前用户相同，无法导入至系统应用!");
                                continue;
                            }
                        }
                        else
                        {
                            ListDelScriptListErrMsg.Add($"工作区文件:{Path.GetFileName(tbStrategyInfo.FileName)}, 未经过Contoso官方认证，无法导入至系统应用!");
                            continue;
                        }
                    }
                    else
                    {//用户导入
                        // User import rejects the opposite case, a signed package from another
                        // author; unsigned packages and the user's own signed packages pass.
                        if ((hSOptInfo & NativeOptionImportInfo.EImportInfo_Signed) == NativeOptionImportInfo.EImportInfo_Signed && !ZenleTec.Services.Authen.AuthenService.Instance.UserName.Equals(tbStrategyInfo.Author))
                        {
                            ListDelScriptListErrMsg.Add($"工作区文件:{Path.GetFileName(tbStrategyInfo.FileName)}, 已经过Contoso官方认证，只能导入至系统应用!");
                            continue;
                        }
                    }

                    // Only fully read packages go on; success lines are batched and flushed only
                    // when the stopwatch shows more than 100 ms, instead of one report per file.
                    if (tbStrategyInfo.ReadFinished)
                    {//读取成功
                        acceptSignedStrategy.Add(tbStrategyInfo);
                        listProcessMsg.Add($"工作区文件:{fileName}  ({procssCount}/{totalCount}), 解析成功");

                        watch.Stop();
                        if (watch.ElapsedMilliseconds > 100)
                        {
                            ReportProgress(listProcessMsg);
                            listProcessMsg.Clear();
                            watch.Restart();
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(tbStrategyInfo.Msg))
                        {
                            ListDelScriptListErrMsg.Add("解析工作区文件出错:" + tbStrategyInfo.Msg);
                        }
                        ListDelScriptListErrMsg.Add("解析工作区文件失败:" + fileName + ", 跳过, 请检查后再试....");
                    }
                }
            }

            // Whatever is left in the batch is flushed after the loop, whether or not anything was
            // reported during it.
            watch.Stop();
            ReportProgress(listProcessMsg);
            listProcessMsg.Clear();

            // With no accepted package the rejection lines become the result and the run ends with
            // Finished still false.
            if (acceptSignedStrategy.Count == 0)
            {
                listErrMsg.AddRange(ListDelScriptListErrMsg);
                return;
            }

            // Code 2 delivers the phase-one messages and switches the UI to the strategy import
            // stage at 60.
            bsWorker.ReportProgress(2, ListDelScriptListErrMsg);
            if (bsWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            //开始导入策略
            List<string> listErrMsg1;
            List<string> listTacticSuccessMsg;
            // Phase two imports strategies from all accepted packages and recompiles them; any
            // error line stops the run before workspaces are created, leaving the success lines
            // followed by the errors in the result.
            this.ImportSignedStrategy(acceptSignedStrategy, out listErrMsg1, out listTacticSuccessMsg);
            if (listErrMsg1.Count > 0)
            {
                listErrMsg.AddRange(listTacticSuccessMsg);
                listErrMsg.AddRange(listErrMsg1);
                return;
            }

            List<string> listMsg = new List<string>();
            listMsg.AddRange(listTacticSuccessMsg);
            // Code 3 moves progress to 70 and shows the strategy success lines.
            bsWorker.ReportProgress(3, listMsg);

            if (bsWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            //处理工作区
            List<string> listErrMsg2 = new List<string>();

            // Phase three reuses the counters for the accepted packages; GetTotalCount keeps this
            // count for ShowIsOpenWorkSpaceAction.
            totalCount = acceptSignedStrategy.Count;
            GetTotalCount = totalCount;
            procssCount = 0;
            foreach (TBSignedStrategyInfo item in acceptSignedStrategy)
            {
                if (bsWorker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                procssCount++;

                string workName = Path.GetFileNameWithoutExtension(item.FileName);
                ReportProgress($"工作区:{workName}  ({procssCount}/{totalCount}), 开始创建...");

                string destPath;
                SignedWorkspaceData signedWorkData;
                // Unpacks the package into a temporary folder and fills signedWorkData; an empty
                // path means extraction failed.
                destPath = WorkspaceIOOperator.ExtractWorkspace(item, out signedWorkData);

                // The finally block deletes destPath on every path, including each continue and
                // any exception, and exceptions are only logged, so the next package is still
                // processed.
                try
                {
                    if (string.IsNullOrEmpty(destPath))
                    {
                        listErrMsg2.Add("抽取生成工作区:" + workName + "至临时目录失败!");
                        continue;
                    }

                    // Settings XML is updated before the report folders are moved out and before
                    // XML files are searched.
                    UpdateSettingXmlAction?.Invoke(destPath, true);
                    this.ImportPortfolioReportDirs(destPath);

                    // The first XML file found anywhere below the folder decides both the group
                    // subfolder and the page attributes; with none the package counts as damaged.
                    IEnumerable<string> fileNames = Directory.EnumerateFiles(destPath, "*.XML", SearchOption.AllDirectories);
                    if (fileNames.Count() == 0)
                    {
                        listErrMsg2.Add("工作区:" + workName + "文件损坏，丢失配置文件!");
                        continue;
                    }

                    // The group name is the first XML file's folder relative to destPath: with
                    // destPath "C:\t\ws" (7 characters, so destPathLen is 8) and the file in
                    // "C:\t\ws\Quotes", Substring(8) gives "Quotes"; a file directly in destPath
                    // leaves the name empty.
                    string fileFullName = Path.GetDirectoryName(fileNames.First());
                    //文件夹路径前缀
                    int destPathLen = destPath.Length + 1;
                    string newGroupName = string.Empty;
                    if (fileFullName.Length > destPathLen)
                    {
                        newGroupName = fileFullName.Substring(destPathLen);
                    }
                    // An empty group places the workspace directly in DestDir; otherwise a
                    // matching subfolder is created under it.
                    string workSpaceFullPath = DestDir;
                    if (newGroupName.Length > 0)
                    {
                        workSpaceFullPath = FileHelper.CreateDirectory(DestDir, newGroupName);
                    }

                    // When page attributes can be read from that XML file, they take the package's
                    // import setting and the new name as title.
                    PageDockAttr pageAttr = DockingHelper.GetTmpPageAttr(fileNames.First());
                    if (pageAttr != null)
                    {
                        pageAttr.ImportSetting = item.ImportSetting;
                        pageAttr.PageTitle = item.NewWorkspaceName;
                    }
                    // The workspace file is named after NewWorkspaceName with the .sws extension,
                    // whatever the package file was called.
                    string newFileName = Path.Combine(workSpaceFullPath, item.NewWorkspaceName + ".sws");

                    // isNotDel records whether a cache entry with page attributes existed before
                    // this import; the user branch reads it afterwards.
                    var oldWorkSpaceSetting = SignedWorkspaceCacheManager.Instance.Get(item.NewWorkspaceName);
                    bool isNotDel = oldWorkSpaceSetting != null && oldWorkSpaceSetting.PageAttr != null;
                    // System import copies the signed package file itself and only updates the
                    // cached settings with group, title, description and expiry.
                    if (SysImport)
                    {//系统导入
                        //直接拷贝，并更新
                        FileHelper.FileCopy(item.FileName, newFileName, false);
                        signedWorkData.GroupName = newGroupName;
                        signedWorkData.Title = item.NewWorkspaceName;
                        signedWorkData.Remark = item.ImportSetting.desc;
                        // An expiry of 0 becomes an empty string; other values are treated as Unix
                        // milliseconds and formatted by UnixMillTimeToSecFormatString.
                        signedWorkData.ExpireDate = item.ImportSetting.expireDate == 0 ? string.Empty : item.ImportSetting.expireDate.UnixMillTimeToSecFormatString(true);

                        // The old cache entry is removed before the new settings are written.
                        WorkspaceFolderCacheManager.Instance.RemoveWorkspace(WorkspaceMode.System, item.NewWorkspaceName);
                        DockingHelper.UpdateSignedWorkSetting(SysImport, item.NewWorkspaceName, newGroupName, newFileName, pageAttr, signedWorkData);
                        SuccessSWSFileName.Add(newFileName);
                    }
                    else
                    {//用户导入
                        //需要生成加密文件
                        SignedWorkspaceData userWorkspaceData = new SignedWorkspaceData(pageAttr)
                        {
                            GroupName = newGroupName,
                            Title = item.NewWorkspaceName,
                            Remark = item.ImportSetting.desc,
                            ExpireDate = item.ImportSetting.expireDate == 0 ? string.Empty : item.ImportSetting.expireDate.UnixMillTimeToSecFormatString(true),
                        };

                        // SysImport is false in this branch, so the entry is removed from the User
                        // cache.
                        WorkspaceFolderCacheManager.Instance.RemoveWorkspace(SysImport ? WorkspaceMode.System : WorkspaceMode.User, item.NewWorkspaceName);

                        //重新生成加密工作区(剔除掉加密脚本)
                        string msg = DockingHelper.CreateSignedWordSpaceNoExportTactics(SysImport, item.NewWorkspaceName, newGroupName, newFileName, destPath, pageAttr, userWorkspaceData);
                        // A non-empty message means re-creating the encrypted workspace failed;
                        // only successful files are added to SuccessSWSFileName.
                        if (!string.IsNullOrEmpty(msg))
                        {
                            listErrMsg2.Add("工作区:" + workName + "重新生成加密文件时出错!");
                            listErrMsg2.Add(msg);
                        }
                        else
                        {
                            SuccessSWSFileName.Add(newFileName);
                        }
                        // When no entry with page attributes existed before, the entry present
                        // after this import has its PageAttr and TmpDatFile cleared.
                        if (!isNotDel)
                        {
                            oldWorkSpaceSetting = SignedWorkspaceCacheManager.Instance.Get(item.NewWorkspaceName);
                            oldWorkSpaceSetting.PageAttr = null;
                            oldWorkSpaceSetting.TmpDatFile = null;
                        }

                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("SignedImportWorkSpacViewMode.BsWorker_DoWork 发生异常:", ex);
                }
                finally
                {
                    FileHelper.DeleteDirectory(destPath);
                }

            }
            // The folder cache for the current mode is updated once, with every file created
            // successfully.
            WorkspaceFolderCacheManager.Instance.UpdateWorkspaceFiles(SysImport ? WorkspaceMode.System : WorkspaceMode.User, SuccessSWSFileName);
            listErrMsg.AddRange(listErrMsg2);

            GC.Collect();
            // Set only when the loop ends without an early return or a cancel; the completion handler uses it
            // to choose the final text and callbacks.
            Finished = !e.Cancel;

            ReportProgress("导入完成");
        }

        /// <summary>
        /// Copies the batch before reporting because ReportProgress posts the list to the handler
        /// later and callers clear their batch right afterwards; code 4 only appends messages.
        /// </summary>
        private void ReportProgress(List<string> listMsg)
        {
            List<string> listProcessMsg = new List<string>();
            listProcessMsg.AddRange(listMsg);
            bsWorker.ReportProgress(4, listProcessMsg);
        }

        /// <summary>
        /// Wraps a single line in a new list and sends it with code 4.
        /// </summary>
        private void ReportProgress(string msg)
        {
            List<string> listProcessMsg = new List<string>() { msg };
            bsWorker.ReportProgress(4, listProcessMsg);
        }

        /// <summary>
        /// Paths of .sws files created by DoWork; nothing here empties it, so it grows across runs
        /// on the same instance.
        /// </summary>
        public List<string> SuccessSWSFileName { get; private set; } = new List<string>();


        /// <summary>
        /// Each subfolder of a fixed-name folder inside dirPath is copied into the configured
        /// portfolio reports folder, then that folder is deleted, so its files are gone before
        /// DoWork searches for XML files.
        /// </summary>
        private void ImportPortfolioReportDirs(string dirPath)
        {
            DirectoryInfo di = new DirectoryInfo(Path.Combine(dirPath, $"portfolioreportsfdafvdagagfa"));
            if (di.Exists)
            {
                foreach (var fileDir in di.GetDirectories())
                {
                    string tmpPath = Path.Combine(AppConfig.Instance.CurrentPortfolioReports, fileDir.Name);
                    FileHelper.DirectoryCopy(fileDir.FullName, tmpPath, true, true, "");
                }

                di.Delete(true);
            }
        }

        /// <summary>
        /// Parses all files concurrently with Parallel.ForEach; the lock guards the shared List, so
        /// entries appear in completion order, not in FileNameList order.
        /// </summary>
        private List<TBSignedStrategyInfo> ExtractSignedFile()
        {
            List<TBSignedStrategyInfo> listSignedStrategy = new List<TBSignedStrategyInfo>();
            Parallel.ForEach(FileNameList, (fileName) =>
            {
                TBSignedStrategyInfo tbStrategyInfo = new TBSignedStrategyInfo();
                this.ExtractSignedFile(fileName.XmlFile, out tbStrategyInfo);
                lock (listSignedStrategy)
                {
                    tbStrategyInfo.NewWorkspaceName = fileName.NewName;
                    listSignedStrategy.Add(tbStrategyInfo);
                }
            });

            return listSignedStrategy;
        }

        private string ExtractSignedFile(string FileName, out TBSignedStrategyInfo signedStrategyInfo)
        {
            string retStr = string.Empty;
            signedStrategyInfo = new TBSignedStrategyInfo();
            try
            {
                // The service fills signedStrategyInfo; if it throws, the fresh instance created
                // above carries the exception text in Msg and the same text is returned.
                retStr = TacticService.Instance.ReadStrategyFromSignedFile(FileName, out signedStrategyInfo);
            }
            catch (Exception ex)
            {
                retStr = "内核解析工作区文件时，发生异常:" + ex.Message;
                signedStrategyInfo.Msg = retStr;
            }

            return retStr;
        }

        /// <summary>
        /// Imports packages in order and stops at the first failure, then recompiles what was
        /// imported, grouped by author. CompileStateFlag is Import during the run and is set back
        /// to Null after a failure and at the end.
        /// </summary>
        private void ImportSignedStrategy(List<TBSignedStrategyInfo> listSignedStrategy, out List<string> listErrMsg, out List<string> listSuccMsg)
        {
            listErrMsg = new List<string>();
            listSuccMsg = new List<string>();

            var tacticManagerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            tacticManagerService.CompileStateFlag = ECompileStateFlag.Import;

            // Maps author name to the strategy keys imported for it; packages with an empty author
            // are filed under the current user.
            Dictionary<string, List<CNativeStrategyKey>> dicUsers = new Dictionary<string, List<CNativeStrategyKey>>();

            int totalCount = listSignedStrategy.Count;
            int procssCount = 0;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            List<string> listProcessMsg = new List<string>();
            foreach (TBSignedStrategyInfo item in listSignedStrategy)
            {
                // A pending cancel returns with the lists as they are; DoWork then finds no errors
                // and checks the cancel itself.
                if (bsWorker.CancellationPending)
                {
                    return;
                }

                string fileName = Path.GetFileName(item.FileName);
                procssCount++;
                listProcessMsg.Add($"工作区文件:{fileName}  ({procssCount}/{totalCount}), 导入公式...");

                // An empty return means the package imported, and its IDList is added to the
                // author's list.
                string returnMsg = ImportSignedStrategy(item, ruleImportSpi);

                if (string.IsNullOrEmpty(returnMsg))
                {
                    string userName = item.Author;
                    if (string.IsNullOrEmpty(userName))
                    {
                        userName = ZenleTec.Services.Authen.AuthenService.Instance.UserName;
                    }
                    if (dicUsers.ContainsKey(userName))
                    {
                        dicUsers[userName].AddRange(item.IDList);
                    }
                    else
                    {
                        List<CNativeStrategyKey> listNativeKeys = new List<CNativeStrategyKey>();
                        listNativeKeys.AddRange(item.IDList);
                        dicUsers.Add(userName, listNativeKeys);
                    }

                    listProcessMsg.Add($"工作区文件:{fileName}  ({procssCount}/{totalCount}), 导入公式成功");
                    watch.Stop();
                    if (watch.ElapsedMilliseconds > 100)
                    {
                        ReportProgress(listProcessMsg);
                        listProcessMsg.Clear();
                        watch.Restart();
                    }
                }
                else
                {
                    // On failure the pending batch is flushed, the file name and message become
                    // errors, and the remaining packages are not imported.
                    watch.Stop();
                    ReportProgress(listProcessMsg);
                    listProcessMsg.Clear();
                    listErrMsg.Add("导入工作区公式失败:" + Path.GetFileName(item.FileName));
                    listErrMsg.Add(returnMsg);
                    tacticManagerService.CompileStateFlag = ECompileStateFlag.Null;
                    return;
                }
            }

            watch.Stop();
            ReportProgress(listProcessMsg);
            listProcessMsg.Clear();

            // These two lists collect strategies whose source is invisible and are handed to
            // RemoveDocumentsAction after compiling.
            List<StrategyCodeKey> listDeleteKeys = new List<StrategyCodeKey>();//无源码脚本，需移除
            List<StrategyCodeKey> listDeleteExtendKeys = new List<StrategyCodeKey>();//无源码扩展脚本，需移除

            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            //重新编译不通过的脚本
            if (dicUsers.Count > 0)
            {
                // One compile spi serves all authors; its callbacks forward compile tips and
                // errors to UpdateUIStatusAction.
                CompilerTacticsSpi spi = new CompilerTacticsSpi();
                spi.CompileMsgChangeDelegate = HandleCompileMsgChangeDelegate;
                spi.CompileTipChangeDelegate = HandleCompileTipChangeDelegate;

                foreach (var user in dicUsers)
                {
                    List<CNativeStrategyKey> keys = user.Value;
                    List<CFuncModel> listTactics = new List<CFuncModel>();
                    List<CFuncModel> listExtendTactics = new List<CFuncModel>();
                    foreach (var key in keys)
                    {
                        CFuncModel funcModel = tacticManagerService.UpdateStrategyFromCore(key);
                        // Only strategies that exist, have source, are user type and are not
                        // compiled yet are recompiled; Formular goes to the formula list, any
                        // other category to the extended list, and invisible-source ones are also
                        // marked for removal.
                        if (funcModel != null && !funcModel.IsSrcCodeEmpty && funcModel.IsUserType && !funcModel.IsCompile)
                        {
                            if (funcModel.TacticsCategory == ETacticsCategory.Formular)
                            {
                                if (funcModel.IsSrcCodeInvisible)
                                {
                                    listDeleteKeys.Add(new StrategyCodeKey() { Code = funcModel.Code, Author = funcModel.Author });
                                }
                                listTactics.Add(funcModel);
                            }
                            else
                            {
                                if (funcModel.IsSrcCodeInvisible)
                                {
                                    listDeleteExtendKeys.Add(new StrategyCodeKey() { Code = funcModel.Code, Author = funcModel.Author });
                                }
                                listExtendTactics.Add(funcModel);
                            }
                        }
                    }
                    // Each author's lists are compiled together under that author's name and
                    // queued for a document list update; EndUpdateDocumentList runs once after all
                    // authors.
                    if (listTactics.Count > 0 || listExtendTactics.Count > 0)
                    {
                        HandleCompileTipChangeDelegate($"正在编译公式库:{user.Key}");
                        moduleService.SyncBatchCompile(listTactics, listExtendTactics, spi, user.Key);
                        moduleService.BeginUpdateDocumentList(listTactics);
                        moduleService.BeginUpdateDocumentList(listExtendTactics);
                    }
                }
                moduleService.EndUpdateDocumentList();
                tacticManagerService.RefreshMixTactics();
            }

            //触发移除无源码脚本打开界面的回调
            RemoveDocumentsAction?.Invoke(listDeleteKeys, listDeleteExtendKeys);

            tacticManagerService.CompileStateFlag = ECompileStateFlag.Null;
        }

        /// <summary>
        /// Called by the compile spi and directly before each author's compile; the tip is wrapped
        /// in a one-item list for UpdateUIStatusAction.
        /// </summary>
        public void HandleCompileTipChangeDelegate(string tip)
        {
            List<string> listErrMsg = new List<string>();
            listErrMsg.Add(tip);
            UpdateUIStatusAction?.Invoke(listErrMsg);
        }

        /// <summary>
        /// Turns every line error in the compiler result into one message with the strategy code
        /// and its text, sent as a single list.
        /// </summary>
        public void HandleCompileMsgChangeDelegate(NativeCompilerError msgs)
        {
            List<string> listErrMsg = new List<string>();

            foreach (NativeLineErrorMsg item in msgs.arrayErrMsg)
            {
                listErrMsg.Add("策略" + item.strStrategyCode + ", 出错:" + item.strMsg);
            }
            UpdateUIStatusAction?.Invoke(listErrMsg);
        }

        /// <summary>
        /// Same pattern as ExtractSignedFile: the service result is returned, and an exception
        /// becomes a message that is also stored in the package's Msg.
        /// </summary>
        private string ImportSignedStrategy(TBSignedStrategyInfo signedStrategyInfo, CNativeRuleImportSpi spi)
        {
            string retStr = string.Empty;
            try
            {
                retStr = TacticService.Instance.ImportStrategyFromSignedFile(ref signedStrategyInfo, spi);
            }
            catch (Exception ex)
            {
                retStr = "内核解析工作区文件时，发生异常:" + ex.Message;
                signedStrategyInfo.Msg = retStr;
            }

            return retStr;
        }

    }
}
