/*
 * Imports custom board files on a BackgroundWorker and reports its progress through bindable
 * properties and a message list. Init stores the file list and picks the XML path or the
 * signed-file path from the first file's extension. Run stores the callbacks, logs one start
 * message per file and starts the worker. The XML path deserializes each file and passes every
 * quote item to the board import service. The signed-file path reads the files in parallel, drops
 * invalid ones and imports the board content in one call. It then imports the strategies, compiles
 * them per author and hands keys with hidden source to RemoveDocumentsAction. Progress reports 2
 * and 3 update ProgressMsg and Progress; the completion handler adds the result messages and calls
 * CompleteAction with Finished.
 */
using DevExpress.Data.Mask;
using Microsoft.Practices.ServiceLocation;
using MiniBlink;
using CalvaVia.View.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using ZenleTec.Services.Model.NativeSpi;
using ZenleTec.Services.Tactic;
using static MiniBlink.BlinkHelper;

namespace CalvaVia.ViewModel.Common
{
    /// <summary>
    /// 自定义板块导入ViewModel层
    /// </summary>
    public class ImportCustQuoteViewMode : ViewModelCore
    {
        /// <summary>
        /// Created in Run; Cancel reads IsBusy from it, so Run must be called before Cancel.
        /// </summary>
        private BackgroundWorker bsWorker;
        /// <summary>
        /// Called last in the completion handler with the Finished flag.
        /// </summary>
        private Action<bool> CompleteAction;
        /// <summary>
        /// Receives compile tips and compile errors, one string per line, from the two Handle…
        /// delegate methods.
        /// </summary>
        private Action<List<string>> UpdateUIStatusAction;
        /// <summary>
        /// Receives the local (Func category) keys and the real-time keys of compiled strategies
        /// whose source is hidden, after compilation ends.
        /// </summary>
        private Action<List<ZenleTec.Modules.Entities.TradeUnit.StrategyCodeKey>, List<ZenleTec.Modules.Entities.TradeUnit.StrategyCodeKey>> RemoveDocumentsAction;

        public List<string> FileNameList { get; private set; }
        /// <summary>
        /// Passed to both import paths: per quote item on the XML path, and as OverrideOnGoods on
        /// the signed-file path.
        /// </summary>
        public bool IsOverride { get; set; }
        /// <summary>
        /// True when the first file ends in ".xml", compared case-insensitively, so "A.XML" also
        /// qualifies; the whole batch then follows that one choice.
        /// </summary>
        public bool XMLVersion { get; set; }

        /// <summary>
        /// listFileName must hold at least one entry, because its first element is read.
        /// </summary>
        public void Init(List<string> listFileName)
        {
            FileNameList = listFileName;
            // -1 means no message is selected yet.
            this.MsgIndex = -1;

            XMLVersion = string.Compare(".xml", System.IO.Path.GetExtension(listFileName[0]), true) == 0;
        }

        public string ProgressMsg
        {
            get => GetProperty(() => ProgressMsg);
            set => SetProperty(() => ProgressMsg, value);
        }

        public List<string> SuccessSWSFileName { get; private set; } = new List<string>();

        /// <summary>
        /// 内核公式导入spi
        /// </summary>
        private RuleImportSpi ruleImportSpi = new RuleImportSpi();

        /// <summary>
        /// Set by DoWork after either import path returns, including early returns and
        /// cancellation; it stays false only when the path throws.
        /// </summary>
        public bool Finished { get; set; }

        /// <summary>
        /// Set to 30, 60 or 70 by the progress handler, depending on the reported stage.
        /// </summary>
        public int Progress { get; set; }

        /// <summary>
        /// Appended in Run, in the progress handler and in the completion handler. BackgroundWorker
        /// raises those two events on the thread that called RunWorkerAsync when that thread has a
        /// synchronization context.
        /// </summary>
        public BindingList<string> MsgList { get; set; } = new BindingList<string>();

        /// <summary>
        /// After each batch of appends it is set to MsgList.Count - 1, the index of the newest
        /// message.
        /// </summary>
        public int MsgIndex
        {
            get => GetProperty(() => MsgIndex);
            set => SetProperty(() => MsgIndex, value);
        }
        

        /// <summary>
        /// 启动线程执行
        /// </summary>
        /// <param name="completeAction"></param>
        /// <param name="updateUIAction"></param>
        public void Run(Action<bool> completeAction, Action<List<string>> updateUIAction, 
            Func<EImportSpiMode, List<string>, torsafen.NativeRuleCoverType> func,
            Action<List<ZenleTec.Modules.Entities.TradeUnit.StrategyCodeKey>, List<ZenleTec.Modules.Entities.TradeUnit.StrategyCodeKey>> removeDocumentsAction)
        {
            this.CompleteAction = completeAction;
            this.UpdateUIStatusAction = updateUIAction;
            ruleImportSpi.ConflictFunc = func;
            this.RemoveDocumentsAction = removeDocumentsAction;
            ProgressMsg = $"正在解析自定义板块文件,请稍等......";
            foreach (var item in FileNameList)
            {
                MsgList.Add($"开始自定义板块文件:{System.IO.Path.GetFileName(item)}......");
            }
            MsgIndex = MsgList.Count - 1;

            bsWorker = new BackgroundWorker()
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            // Handlers are attached before RunWorkerAsync, so no event can be missed.
            bsWorker.DoWork += BsWorker_DoWork;
            bsWorker.ProgressChanged += BsWorker_ProgressChanged;
            bsWorker.RunWorkerCompleted += BsWorker_RunWorkerCompleted;

            bsWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        /// <returns></returns>
        public bool Cancel()
        {
            if (bsWorker.IsBusy)
            {
                var ret = MessageBox.Show("确定要取消自定义板块导入？", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (ret != DialogResult.OK)
                {
                    return true;
                }
                this.bsWorker.CancelAsync();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks in order: error, then cancellation, then result. Result is read only when the
        /// first two are false, which is when RunWorkerCompletedEventArgs allows it.
        /// </summary>
        private void BsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MsgList.Add("发生未处理的异常:" + e.Error.Message);
            }
            else if (e.Cancelled)
            {
                MsgList.Add("用户手动取消自定义板块导入。");
            }
            else if (e.Result != null)
            {
                // Each Handle method sets e.Result to its list first, so on a normal end the list
                // is present even after an early return.
                var list = e.Result as List<string>;
                foreach (var item in list)
                {
                    MsgList.Add(item);
                }

                // Any message in the result list, including one from the board import service,
                // gives the "interrupted" status. The "complete" status needs an empty list and
                // Finished.
                if (list.Count > 0)
                {
                    ProgressMsg = $"自定义板块导入中断。";
                }
                else if (Finished)
                {
                    ProgressMsg = $"自定义板块导入完成。";
                }
            }

            this.MsgIndex = MsgList.Count - 1;
            // Finished is false here only when DoWork threw.
            CompleteAction?.Invoke(Finished);
        }

        private void BsWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The UserState messages are appended before the stage-specific text, so stage 2's
            // start line comes after any file errors sent with it.
            if (e.UserState != null)
            {
                foreach (var item in (e.UserState as List<string>))
                {
                    MsgList.Add(item);
                }
            }

            if (e.ProgressPercentage == 1)
            {
                ProgressMsg = $"正在解码自定义板块,请稍等......";
                
                MsgList.Add("开始解码自定义板块....");
                MsgIndex = MsgList.Count - 1;
                this.Progress = 30;
            }

            if (e.ProgressPercentage == 2)
            {
                ProgressMsg = $"正在导入自定义板块的公式,请稍等......";
                
                MsgList.Add("开始导入自定义板块公式....");
                MsgIndex = MsgList.Count - 1;
                this.Progress = 60;
            }

            // Stage 3 carries success messages in UserState, which were appended above; only the
            // selection and the progress value change here.
            if (e.ProgressPercentage == 3)
            {
                MsgIndex = MsgList.Count - 1;
                this.Progress = 70;
            }
        }
        
        /// <summary>
        /// Runs on the worker thread; the choice of path was fixed in Init.
        /// </summary>
        private void BsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if(XMLVersion)
            {
                HandleImportXMLFile(sender, e);
            }
            else
            {
                HandleImportQSTFile(sender, e);
            }

            this.Finished = true;
        }

        /// <summary>
        /// Files that fail are reported through stage 2, not through the result. With at least one
        /// good file, the completion handler can therefore still show "complete". This path never
        /// checks CancellationPending.
        /// </summary>
        private void HandleImportXMLFile(object sender, DoWorkEventArgs e)
        { 
            List<string> ret = new List<string>();
            e.Result = ret;

            var listErrMsgs = new List<string>();

            var listQuoteBoard = ExtractXMLBoardFile();

            List<CustomQuoteCollection> allBoardContent = new List<CustomQuoteCollection>();
            foreach (var item in listQuoteBoard)
            {
                // A null collection is reported as a wrongly formatted file, named by its path,
                // and skipped.
                if (item.Key == null)
                {
                    listErrMsgs.Add("自定义板块文件:" + System.IO.Path.GetFileName(item.Value) + ", 格式不对，请检查!");
                    continue;
                }

                allBoardContent.Add(item.Key);
            }

            // If no file could be read, the error messages become the result, which the completion
            // handler shows as an interruption.
            if(allBoardContent.Count == 0)
            {
                ret.AddRange(listErrMsgs);
                return;
            }

            bsWorker.ReportProgress(2, listErrMsgs);            

            var service = ServiceLocator.Current.GetInstance<IQuoteBoardImportService>();

            foreach (var item in allBoardContent)
            {
                foreach(var group in item)
                {
                    // Every item of every group of every collection is imported one at a time with
                    // the same IsOverride setting.
                    foreach (var target in group.CustomQuoteItems)
                    {
                        service.ImportQuoteItem(target, IsOverride);
                    }
                }
            }


            var listSuccMsg = new List<string>();
            listSuccMsg.Add($"导入完成");            

            bsWorker.ReportProgress(3, listSuccMsg);
        }

        /// <summary>
        /// A file is dropped if it carries a message, if its ImportSetting.desc differs from
        /// QuoteBoardExportOption.QSTID, or if ReadFinished is false, tested in that order. Stage 2
        /// is then reported, the board content is imported, cancellation is checked and the
        /// strategies are imported.
        /// </summary>
        private void HandleImportQSTFile(object sender, DoWorkEventArgs e)
        {
            List<string> ret = new List<string>();
            e.Result = ret;

            var listErrMsgs = new List<string>();

            var listSignStrategy = ExtractSignedFile();

            List<TBSignedStrategyInfo> retStrategyInfo = new List<TBSignedStrategyInfo>();
            foreach(var item in listSignStrategy)
            {
                if (!string.IsNullOrEmpty(item.Msg))
                {
                    listErrMsgs.Add("自定义板块文件:" + System.IO.Path.GetFileName(item.FileName) + ", " + item.Msg);
                    continue;
                }
                else if (string.Compare(item.ImportSetting.desc, BriviVik.Modules.Interfaces.QuoteBoardExportOption.QSTID) != 0)
                {
                    listErrMsgs.Add("自定义板块文件:" + System.IO.Path.GetFileName(item.FileName) + ", 格式错误，跳过,请检查后再试....");
                    continue;
                }
                else if (item.ReadFinished == false)
                {
                    if (!string.IsNullOrEmpty(item.Msg))
                    {
                        listErrMsgs.Add("解析自定义板块文件出错:" + item.Msg);
                    }
                    listErrMsgs.Add("解析自定义板块文件失败:" + System.IO.Path.GetFileName(item.FileName) + ", 跳过, 请检查后再试....");
                    continue;
                }

                retStrategyInfo.Add(item);
            }

            // With no valid file, only the error messages are returned, and stages 2 and 3 are
            // never reported.
            if (retStrategyInfo.Count == 0)
            {
                ret.AddRange(listErrMsgs);
                return;
            }
            //新旧自定义板块导入统一处理
            bsWorker.ReportProgress(2, listErrMsgs);
            var quoteBoardImportService = ServiceLocator.Current.GetInstance<IQuoteBoardImportService>();
            // The ExtInfo of every valid file goes into one option object, so all board content is
            // imported in a single Import call.
            var importOption = new QuoteBoardImportOption()
            {
                OverrideOnGoods = IsOverride
            };
            foreach (var item in retStrategyInfo)
            {
                importOption.BoardContentList.Add(item.ExtInfo);
            }
            quoteBoardImportService.Import(importOption, out List<string> custommessage);
            ret.AddRange(custommessage);
            // This is the only cancellation check. A cancel request made earlier takes effect only
            // here, and one made later is ignored. When it cancels, the completion handler reports
            // the cancellation instead of the result list.
            if (bsWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            List<string> listReportSwsImportMsg;
            List<string> listReportSuccessSwsImportMsg;
            ImportSignedStrategy(retStrategyInfo, out listReportSwsImportMsg, out listReportSuccessSwsImportMsg);
            // If any strategy import failed, the success lines and then the errors go into the
            // result, and stage 3 is skipped.
            if (listReportSwsImportMsg.Count > 0)
            {
                ret.AddRange(listReportSuccessSwsImportMsg);
                ret.AddRange(listReportSwsImportMsg);
                return;
            }
            var listSuccMsg = new List<string>();
            listSuccMsg.AddRange(listReportSuccessSwsImportMsg);
            // On success the messages reach the UI through stage 3, and the result keeps only the
            // messages of the board import.
            bsWorker.ReportProgress(3, listSuccMsg);
        }

        /// <summary>
        /// Reads the files in parallel, so the list order follows completion order and not
        /// FileNameList. The lock guards the shared List. The message string returned by the
        /// single-file overload is ignored; errors travel in each info's Msg.
        /// </summary>
        private List<TBSignedStrategyInfo> ExtractSignedFile()
        {
            var listSignedStrategy = new List<TBSignedStrategyInfo>();

            System.Threading.Tasks.Parallel.ForEach(FileNameList, (string fileName) =>
            {
                TBSignedStrategyInfo signedStrategyInfo;

                ExtractSignedFile(fileName, out signedStrategyInfo);
                lock (listSignedStrategy)
                {
                    // Stores the full path of the source file on each info.
                    signedStrategyInfo.NewWorkspaceName = fileName;
                    listSignedStrategy.Add(signedStrategyInfo);
                }
            });

            return listSignedStrategy;
        }

        /// <summary>
        /// 提取xml格式版自定义板块
        /// </summary>
        /// <returns></returns>
        private List<KeyValuePair<CustomQuoteCollection, string>> ExtractXMLBoardFile()
        {
            var listQuoteBoard = new List<KeyValuePair<CustomQuoteCollection, string>>();
            System.Threading.Tasks.Parallel.ForEach(FileNameList, (string fileName) =>
            {
                var quoteBoard = Serializer.XmlDeserializerFromFile<CustomQuoteCollection>(fileName);
                lock (listQuoteBoard)
                {                    
                    listQuoteBoard.Add(new KeyValuePair<CustomQuoteCollection, string>(quoteBoard, fileName));
                }
            });

            return listQuoteBoard;
        }

        /// <summary>
        /// 提取自定义板块
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="signedStrategyInfo"></param>
        /// <returns></returns>
        private string ExtractSignedFile(string FileName, out TBSignedStrategyInfo signedStrategyInfo)
        {
            string sMsgTip = string.Empty;
            signedStrategyInfo = new TBSignedStrategyInfo();

            try
            {


                sMsgTip = TacticService.Instance.ReadStrategyFromSignedFile(FileName, out signedStrategyInfo);


            }
            catch (Exception ex)
            {
                sMsgTip = "内核解析自定义板块文件时，发生异常:" + ex.Message;
                signedStrategyInfo.Msg = sMsgTip;

            }

            return sMsgTip;
        }

        /// <summary>
        /// 导入自定义板块
        /// </summary>
        /// <param name="listSignedStrategy"></param>
        /// <param name="listErrMsg"></param>
        /// <param name="listSuccMsg"></param>
        private void ImportSignedStrategy(List<TBSignedStrategyInfo> listSignedStrategy, out List<string> listErrMsg, out List<string> listSuccMsg)
        {
            listErrMsg = new List<string>();
            listSuccMsg = new List<string>();


            var tacticManagerService = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();
            // Compilation is disabled during the import and set back to Null on both the
            // error return and the normal end.
            tacticManagerService.CompileStateFlag = ZenleTec.Modules.Entities.Tactic.ECompileStateFlag.Import;



            // Groups strategy keys by author. For example, two files by "A" and one with no author
            // go into "A" and the current user's name, or all into "A" if that is the user's name.
            Dictionary<string, List<torsafen.CNativeStrategyKey>> strategyKeyCategory = new Dictionary<string, List<torsafen.CNativeStrategyKey>>();


            foreach (var signedStrategyInfo in listSignedStrategy)
            {
                //前端解密
                string sErrMsg1 = this.ImportSignedStrategy(signedStrategyInfo, ruleImportSpi);

                if (string.IsNullOrEmpty(sErrMsg1))
                {
                    string author = signedStrategyInfo.Author;
                    if (string.IsNullOrEmpty(author))
                    {
                        author = ZenleTec.Services.Authen.AuthenService.Instance.UserName;
                    }

                    if (strategyKeyCategory.ContainsKey(author))
                    {
                        strategyKeyCategory[author].AddRange(signedStrategyInfo.IDList);
                    }
                    else
                    {
                        var listdd = new List<torsafen.CNativeStrategyKey>();
                        listdd.AddRange(signedStrategyInfo.IDList);
                        strategyKeyCategory.Add(author, listdd);
                    }

                    listSuccMsg.Add("成功导入自定义板块中的公式:" + System.IO.Path.GetFileName(signedStrategyInfo.FileName));
                }                
                else
                {
                    listErrMsg.Add("导入自定义板块公式失败:" + System.IO.Path.GetFileName(signedStrategyInfo.FileName));
                    listErrMsg.Add(sErrMsg1);

                    tacticManagerService.CompileStateFlag = ZenleTec.Modules.Entities.Tactic.ECompileStateFlag.Null;
                    return;
                }

            }


            #region 编译后端用户编译后公式

            List<ZenleTec.Modules.Entities.TradeUnit.StrategyCodeKey> localKeys = new List<ZenleTec.Modules.Entities.TradeUnit.StrategyCodeKey>();
            List<ZenleTec.Modules.Entities.TradeUnit.StrategyCodeKey> realTimeKeys = new List<ZenleTec.Modules.Entities.TradeUnit.StrategyCodeKey>();

            var documentModelService = ServiceLocator.Current.GetInstance<IModuleService>();

            if (strategyKeyCategory.Count > 0)
            {
                var spi = new ZenleTec.Services.Model.NativeSpi.CompilerTacticsSpi();
                spi.CompileMsgChangeDelegate = HandleCompileMsgChangeDelegate;
                spi.CompileTipChangeDelegate = HandleCompileTipChangeDelegate;
                foreach (var item in strategyKeyCategory)
                {
                    var enXkeys = item.Value;
                    List<ZenleTec.Modules.Entities.Tactic.CFuncModel> localList = new List<ZenleTec.Modules.Entities.Tactic.CFuncModel>();
                    List<ZenleTec.Modules.Entities.Tactic.CFuncModel> realtimeList = new List<ZenleTec.Modules.Entities.Tactic.CFuncModel>();

                    // A model is compiled only if it exists, has source code, is a user type and
                    // is not compiled yet. Func category goes to the local list and every other
                    // category to the real-time list; models with hidden source are also recorded
                    // as keys.
                    foreach (var enXkey in enXkeys)
                    {
                        var funcModel = tacticManagerService.UpdateStrategyFromCore(enXkey);
                        if (funcModel != null && !funcModel.IsSrcCodeEmpty && funcModel.IsUserType && !funcModel.IsCompile)
                        {
                            if (funcModel.TacticsCategory == ZenleTec.Modules.Entities.Tactic.ETacticsCategory.Func)
                            {
                                if (funcModel.IsSrcCodeInvisible)
                                {
                                    localKeys.Add(new ZenleTec.Modules.Entities.TradeUnit.StrategyCodeKey
                                    {
                                        Code = funcModel.Code,
                                        Author = funcModel.Author
                                    });
                                }
                                localList.Add(funcModel);
                            }
                            else
                            {
                                if (funcModel.IsSrcCodeInvisible)
                                {
                                    realTimeKeys.Add(new ZenleTec.Modules.Entities.TradeUnit.StrategyCodeKey
                                    {
                                        Code = funcModel.Code,
                                        Author = funcModel.Author
                                    });
                                }
                                realtimeList.Add(funcModel);
                            }
                        }
                    }

                    //服务端编译
                    if (localList.Count > 0 || realtimeList.Count > 0)
                    {
                        HandleCompileTipChangeDelegate("正在编译公式库:" + item.Key);

                        //批量编译
                        documentModelService.SyncBatchCompile(localList, realtimeList, spi, item.Key);

                        //开始执行文档模型更新
                        documentModelService.BeginUpdateDocumentList(localList);
                        documentModelService.BeginUpdateDocumentList(realtimeList);
                    }
                }

                //结束执行文档模型更新
                documentModelService.EndUpdateDocumentList();
                //刷新复合公式
                tacticManagerService.RefreshMixTactics();                
            }

            
            // Called whenever compilation was reached, even when both key lists are empty.
            RemoveDocumentsAction?.Invoke(localKeys, realTimeKeys);


            #endregion
            
            tacticManagerService.CompileStateFlag = ZenleTec.Modules.Entities.Tactic.ECompileStateFlag.Null;            
        }

        /// <summary>
        /// Calls UpdateUIStatusAction directly rather than through ReportProgress; during an import
        /// it runs on the worker thread.
        /// </summary>
        public void HandleCompileTipChangeDelegate(string tip)
        {
            var items = new List<string>();
            items.Add(tip);

            this.UpdateUIStatusAction?.Invoke(items);
        }

        /// <summary>
        /// Turns each line error into one message that holds the strategy code and the error text.
        /// </summary>
        public void HandleCompileMsgChangeDelegate(torsafen.NativeCompilerError msgs)
        {

            var items = new List<string>();

            foreach (torsafen.NativeLineErrorMsg item in msgs.arrayErrMsg)
            {
                items.Add("策略" + item.strStrategyCode + ", 出错:" + item.strMsg);
            }

            UpdateUIStatusAction?.Invoke(items);
        }


        /// <summary>
        /// 导入自定义板块
        /// </summary>
        /// <param name="signedStrategyInfo"></param>
        /// <param name="spi"></param>
        /// <returns></returns> 
        private string ImportSignedStrategy(TBSignedStrategyInfo signedStrategyInfo, torsafen.CNativeRuleImportSpi spi)
        {
            string sMsgTip = string.Empty;

            try
            {
                sMsgTip = TacticService.Instance.ImportStrategyFromSignedFile(ref signedStrategyInfo, spi);
               
            }
            catch (Exception ex)
            {
                sMsgTip = "内核解析自定义板块文件时，发生异常:" + ex.Message;
                signedStrategyInfo.Msg = sMsgTip;                
            }

            return sMsgTip;
        }
    }
}
