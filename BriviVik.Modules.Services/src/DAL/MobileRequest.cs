/*
 * Receives requests from a mobile app, each named by a topic string with a JSON body, and answers
 * them by writing into a response message. moblieRequest routes the topic to one private handler.
 * That handler parses the JSON, calls a delegate or action property assigned by the host, and
 * serializes the result into content, or an exception's text into errorMsg. Topics the switch does
 * not know are matched by prefix and raised as events, and one-way messages arriving through
 * mobileResponse are also raised as events. Workspace commands are rate-checked, parsed and
 * batched before any action runs. Init must supply the user name before the notice list is
 * requested.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

using CyvaNix.Common;
using torsafen;

using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Mobile;
using BriviVik.Modules.Services.Futures;


namespace BriviVik.Modules.Services.DAL
{
    /// <summary>
    /// Most features are settable properties holding a delegate. A handler whose delegate is still
    /// null does nothing and leaves the response without content or error, so the host must assign
    /// the delegates it wants served before requests arrive.
    /// </summary>
    public class MobileRequest : IUIProxyClr
    {
        /// <summary>
        /// Raised from moblieRequest for topics starting with LoginLogoutConsts.Root. The argument
        /// carries the topic, the request JSON and the response message, and the dispatcher writes
        /// nothing else to the response on this path.
        /// </summary>
        public event EventHandler<MobileRequestBody> LoginRequestArrived;
        /// <summary>
        /// Raised by mobileResponse for the OnewayTopicConsts.Notice topic. The argument also
        /// carries the request id, and no response is produced.
        /// </summary>
        public event EventHandler<MobileOnewayRequest> MobileRequestNotifyListArrived;
        /// <summary>
        /// Raised by mobileResponse for the OnewayTopicConsts.QrCode topic, with the same argument
        /// shape as the notice event.
        /// </summary>
        public event EventHandler<MobileOnewayRequest> MobileServerTokenArrived;
        /// <summary>
        /// Raised for topics starting with SysSettingTopicConsts.Root. This prefix is tested after
        /// the account history prefix and before the login prefix, so the first matching prefix
        /// wins.
        /// </summary>
        public event EventHandler<MobileRequestBody> SysSettingRequestArrived;

        /// <summary>
        /// Set only by Init and read only by requestNotify, which passes it to the message store;
        /// it stays null until Init runs.
        /// </summary>
        private string userName;
        /// <summary>
        /// Consulted once for each non-empty command in a cmd.req batch, before the command is
        /// checked for validity. A command it rejects is reported as too frequent even when it
        /// would also have been invalid.
        /// </summary>
        private readonly FrequencyGuard frequencyGuard = FrequencyGuard.Default;

        /// <summary>
        /// Prefix of workspace commands in cmd.req. Its length of 14 characters is cut off before
        /// the rest is split into action, group parts and workspace name.
        /// </summary>
        public const string WorkSpaceCMDPre = "cmd.workspace.";

        /// <summary>
        /// Raised for any topic beginning with accounthistory.cmd, so that exact topic and longer
        /// ones such as accounthistory.cmd.x both reach it. This prefix is tested before the other
        /// two.
        /// </summary>
        public event EventHandler<MobileRequestBody> AccountHistoryRequestArrived;

        #region "mobile CMD 工作空间命令请求函数"
        /// <summary>
        /// Returns the commands the mobile app may offer. The position-monitor entry is listed only
        /// when IsTBSmart is false, the same condition requestCmd checks before it runs that
        /// command.
        /// </summary>
        private void requestCmdList(string reqJson, AppMessageClr rspMsg)
        {
            MobileCmdListResponseBody msg = new MobileCmdListResponseBody();
            if (!CyvaNix.Common.DefineHelper.Instance.IsTBSmart)
            {
                msg.Data.Add(new MobileCmdListResponseDataItem()
                {
                    cmd = "cmd.monitor.open",
                    cmdName = "头寸监控打开"
                });
            }
            // Only the Data list is serialized, not the whole response body, so the app receives a
            // bare JSON array. When IsTBSmart is true, that array is empty.
            rspMsg.content = JsonConvert.SerializeObject(msg.Data);
            return;
        }
        #endregion

        /// <summary>
        /// 获取保证金率
        /// </summary>
        /// <param name="accId"></param>
        /// <param name="codeId"></param>
        /// <param name="marginRateDetail"></param>
        public bool getMarginRate(NativeTradeAccountID accId, NativeCodeID codeId, NativeMarginRateDetail marginRateDetail)
        {
            // The handler receives marginRateDetail to work on. Its own Boolean result is not
            // passed on, and this method returns true whether or not a handler is assigned.
            if (this.GetMarginFunc != null)
            {
                this.GetMarginFunc(accId, codeId, marginRateDetail);
            }
            return true;
        }

        /// <summary>
        /// Host callback used only by getMarginRate.
        /// </summary>
        public Func<NativeTradeAccountID, NativeCodeID, NativeMarginRateDetail, Boolean> GetMarginFunc { get; set; }

        /// <summary>
        /// Must be called before a notify.list request, because requestNotify passes the stored
        /// name to the message store.
        /// </summary>
        public void Init(string userName)
        {
            this.userName = userName; 
        }

        /// <summary>
        /// 移动请求
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="reqJson"></param>
        /// <param name="rspMsg"></param>
        /// <remarks>
        /// 主要是数据量较小的请求
        /// </remarks>
        public void moblieRequest(string topic, string reqJson, AppMessageClr rspMsg)
        {
            // The topic is echoed into the response first, so every outcome returns with it set,
            // including an unknown topic.
            rspMsg.topic = topic;
            // Exact topic names are tried first, and each matched case returns. The prefix tests
            // below apply only when nothing matched, so an exact name always wins over a prefix
            // that would also fit it.
            switch (topic)
            {
                case "notify.list":
                    requestNotify(reqJson, rspMsg);
                    return;
                case "workspace.list":
                    requestWorkSpace(reqJson, rspMsg);
                    return;
                case "workspaceGroup.list":
                    requestWorkSpaceEx(reqJson, rspMsg);
                    return;

                case "customquote.list":
                    requestCustomQuote(reqJson, rspMsg);
                    return;

                case "cmd.customquote.list":
                    requestCustomQuoteCmd(reqJson, rspMsg);
                    return;

                case "cmd.customquote.list2":
                    requestCustomQuoteCmd2(reqJson, rspMsg);
                    return;

                case "position.codetype.cmd":
                    requestCodeTypePosition(reqJson, rspMsg);
                    return;

                case "strategyRadarHistory.list":
                    requestStrategyRadarHistory(reqJson, rspMsg);
                    return;
                case "strategyRadar.cmd":
                    requestStrategyRadarCmd(reqJson, rspMsg);
                    return;

                case "patternMonitorHistory.list":
                    requestPatternMonitorHistory(reqJson, rspMsg);
                    return;
                case "patternMonitor.cmd":
                    requestPatternMonitorCmd(reqJson, rspMsg);
                    return;

                case "strategyMonitor.list":
                    requestStrategyMonitorQuery(reqJson, rspMsg);
                    return;
                case "strategyMonitor.cmd":
                    requestStrategyMonitorCmd(reqJson, rspMsg);
                    return;

                // This and cmd.req form a pair: the list tells the app which commands it may send,
                // and cmd.req runs them.
                case CmdConsts.List:
                    requestCmdList(reqJson, rspMsg);
                    return;
                case "cmd.req":
                    requestCmd(reqJson, rspMsg);
                    return;
                case "programTrade.list":       //程式化交易单元列表请求
                    requestProgramTradeHistory(reqJson, rspMsg);
                    return;
                case "programTrade.read":       //读取工作空间的交易单元
                    requestReadTradeUnitsOnWorkspace(reqJson, rspMsg);
                    return;
                case "programTrade.query":      //查询交易单元的状态
                    requestQueryTradeUnits(reqJson, rspMsg);
                    return;
                case "programTrade.auto":       //交易单元自动交易控制
                    requestAutoTradeUnits(reqJson, rspMsg);
                    return;
                case "programTrade.cmd":        //交易单元委托相关操作
                    requestOperateTradeUnits(reqJson, rspMsg);
                    return;

                case "pattern.list":            //交易模式列表
                    requestPatternList(reqJson, rspMsg);
                    return;

                case "patternParam.list":       //指定交易模式下的所有参数
                    requestPatternParamList(reqJson, rspMsg);
                    return;

                case "patternOrder.cmd":        //模式交易相关命令
                    requestPatternOrder(reqJson, rspMsg);
                    return;

                case "patternReport.cmd":        //模式交易报告命令
                    requestPatternReport(reqJson, rspMsg);
                    return;

                case "get.monitor.setting":        //移动平台参数取得
                    requestMonitorGet(reqJson, rspMsg);
                    return;

                case "set.monitor.setting":        //移动平台参数设置
                    requestMonitorSet(reqJson, rspMsg);
                    return;
                default: break;
            }

            // For the three prefix routes, the response is handed to the event subscribers. If
            // none is attached, the response carries only the topic, with no content and no error.
            if (topic.StartsWith("accounthistory.cmd"))
            {
                this.AccountHistoryRequestArrived?.Invoke(this, new MobileRequestBody(topic, reqJson, rspMsg));
                return;
            }
            if (topic.StartsWith(SysSettingTopicConsts.Root))
            {
                this.SysSettingRequestArrived?.Invoke(this,new MobileRequestBody(topic, reqJson, rspMsg));
                return;
            }
            if (topic.StartsWith(LoginLogoutConsts.Root))
            {
                this.LoginRequestArrived?.Invoke(this, new MobileRequestBody(topic, reqJson, rspMsg));
                return;
            }
            // Reached only when no exact topic and no prefix matched; the response then holds an
            // error naming the topic.
            rspMsg.errorMsg = "错误的请求:" + topic;
            return;
        }

        #region "mobile 请求函数"
        /// <summary>          
        /// 请求消息列表
        /// </summary>
        /// <param name="reqJson"></param>
        /// <param name="rspMsg"></param>
        /// <remarks>
        /// 获取最近24小时的消息列表，以json格式返回
        /// </remarks>
        private void requestNotify(string reqJson, AppMessageClr rspMsg)
        {
            // Like every handler here, any exception is caught, shown locally as an error notice
            // of the mobile-app type, and its message returned in errorMsg. Nothing propagates
            // back to the caller of moblieRequest.
            try
            {
                int eMsgType = 2;
                // The window is the last 24 hours ending now. For example, a request at 10:00
                // covers messages from 10:00 on the previous day up to the request.
                DateTime endTime = DateTime.Now;
                DateTime beginTime = endTime.AddDays(-1);
                List<ClientMsgEntity> msgList = ClientMessageDAL.GetClientMsgList(userName, null, eMsgType, endTime, beginTime);
                List<MobileMsgResponseDataItem> items = new List<MobileMsgResponseDataItem>();
                // Each stored entity is converted to the mobile item shape; an empty result from
                // the store serializes as an empty JSON array.
                foreach (var msg in msgList)
                {
                    items.Add(new MobileMsgResponseDataItem(msg));
                }
                rspMsg.content = JsonConvert.SerializeObject(items);
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Func<List<MobileWorkSpaceResponseGroupItem>> GetWorkSpacesFunc { get; set; }

        /// <summary>
        /// The host callback supplies the workspace groups, and the request JSON is ignored.
        /// Without a callback the response stays empty.
        /// </summary>
        private void requestWorkSpace(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                if (GetWorkSpacesFunc != null)
                {
                    // The callback's list is serialized as returned, so an empty list reaches the
                    // app as an empty JSON array.
                    rspMsg.content = JsonConvert.SerializeObject(GetWorkSpacesFunc());
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Func<List<MobileWorkSpaceResponseTreeItem>> GetWorkSpacesExFunc { get; set; }

        /// <summary>
        /// Same flow as requestWorkSpace, but the callback returns tree items; this serves the
        /// workspaceGroup.list topic.
        /// </summary>
        private void requestWorkSpaceEx(string reqJson, AppMessageClr rspMsg)
        {

            try
            {
                if (GetWorkSpacesExFunc != null)
                {
                    rspMsg.content = JsonConvert.SerializeObject(GetWorkSpacesExFunc());
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        /// <summary>
        /// Each of these five actions receives, in one call per cmd.req request, all items of its
        /// kind collected from that request. A null action also stops its commands from being
        /// queued.
        /// </summary>
        public Action<List<MobileWorkSpaceReqCmdItem>> WorkSpaceOpenAction { get; set; }
        public Action<List<MobileWorkSpaceReqCmdItem>> WorkSpaceCloseAction { get; set; }
        public Action<List<MobileWorkSpaceReqCmdItem>> WorkSpaceCloseNoSaveAction { get; set; }
        public Action<List<MobileWorkSpaceReqCmdItem>> WorkSpaceStartAutoAction { get; set; }
        public Action<List<MobileWorkSpaceReqCmdItem>> WorkSpaceStopAutoAction { get; set; }



        /// <summary>
        /// Runs a JSON array of command strings. Each command is rate-checked, then either handled
        /// at once (the position monitor) or parsed into a workspace item and queued by action.
        /// After the loop, each queue is passed to its action in one call. Problems and returned
        /// texts are gathered into errorMsg, and content is never set.
        /// </summary>
        private void requestCmd(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                // A null or empty array gets an error and nothing else. A body that cannot be
                // parsed throws and ends in the catch block.
                List<string> cmdList = (List<string>)JsonHelper.DeserializeObject(reqJson, typeof(List<string>));
                if (cmdList == null || cmdList.Count < 1)
                {
                    rspMsg.errorMsg = "Cmd请求中无操作命令";
                    return;
                }
                // These three collections feed the final message: invalid commands, commands
                // refused by the frequency guard, and text returned by the position monitor call.
                var invalidList = new List<string>();
                var cmdFrequencyForbiddenList = new List<string>();
                var executedList = new List<string>();

                var sep = new char[1] { '.' };
                int itemLenPre = MobileRequest.WorkSpaceCMDPre.Length;
                // There is one queue per workspace action. Queuing means the actions run in the
                // fixed order below, not in the order the commands arrived.
                var wksOpenList = new List<MobileWorkSpaceReqCmdItem>();
                var wksCloseList = new List<MobileWorkSpaceReqCmdItem>();
                var wksCloseNoSaveList = new List<MobileWorkSpaceReqCmdItem>();
                var wksStartAutoList = new List<MobileWorkSpaceReqCmdItem>();
                var wksStopAutoList = new List<MobileWorkSpaceReqCmdItem>();

                foreach (var cmd in cmdList)
                {
                    // Null or empty entries are skipped silently; they are neither rate-checked
                    // nor reported.
                    if (string.IsNullOrEmpty(cmd))
                    {
                        continue;
                    }
                    // The rate check comes before any parsing, so a refused command is neither
                    // executed nor classified as invalid.
                    if (EnsureCmdCanInvoked(cmd) == false)
                    {
                        cmdFrequencyForbiddenList.Add(cmd);
                        continue;
                    }
                    // This command has no group or workspace part, so it is handled before prefix
                    // parsing. When IsTBSmart is true or no handler is set, it is skipped without
                    // any report.
                    if (cmd == "cmd.monitor.open")      //打开监控台无需组名、工作空间名称
                    {
                        // These conditions mirror requestCmdList: when IsTBSmart is true, the app
                        // was never offered this command.
                        if (!CyvaNix.Common.DefineHelper.Instance.IsTBSmart && this.ShowPositionMonitorFunc != null)
                        {
                            ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Commonly, "移动一键打开头寸监控...");
                            // A non-empty returned string is sent back to the app through the
                            // final message.
                            var ret = this.ShowPositionMonitorFunc();
                            if (!string.IsNullOrEmpty(ret))
                            {
                                executedList.Add(ret);
                            }
                        }
                        continue;
                    }
                    // Anything that does not start with the workspace prefix, other than
                    // cmd.monitor.open, is reported as invalid.
                    if (cmd.StartsWith(MobileRequest.WorkSpaceCMDPre))
                    {
                        // For cmd.workspace.open.A.B.W, cutting the prefix leaves open.A.B.W,
                        // which splits on dots into open, A, B and W, so iLen is 4. The first part
                        // is the action and the last is always the workspace name, so a name that
                        // itself contains a dot is split between group and name.
                        var ss = cmd.Substring(itemLenPre).Split(sep);
                        var iLen = ss.Length;
                        // With fewer than two parts, as in cmd.workspace.open, there is no
                        // workspace name, and the command is reported as invalid.
                        if (iLen >= 2)
                        {
                            var grp = string.Empty;
                            var wksName = ss[iLen - 1];
                            var cmdName = wksName;
                            // With more than two parts, everything between the action and the
                            // name forms the group. In the example above, sLen is 2, grp is "A.B"
                            // and cmdName is "A.B.W". With exactly two parts ("open.W"), the group
                            // stays empty.
                            if (iLen > 2)
                            {
                                var sLen = iLen - 2;
                                var gs = new string[sLen];
                                Array.Copy(ss, 1, gs, 0, sLen);
                                grp = string.Join(".", gs);
                                cmdName = grp + "." + wksName;
                            }
                            // Each recognized action is queued only if its delegate is set. With a
                            // null delegate, the command is dropped without being listed as
                            // invalid. An unknown action word, as in cmd.workspace.rename.W, goes
                            // to the invalid list.
                            switch (ss[0])
                            {
                                case "open":
                                    if (this.WorkSpaceOpenAction != null)
                                    {
                                        // The notice is shown per command while queuing, before
                                        // the action itself runs after the loop.
                                        ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Commonly, string.Format("移动一键打开工作区[{0}]", cmdName));
                                        // The item keeps group and name apart; cmdName is used
                                        // only in the local notice text.
                                        wksOpenList.Add(new MobileWorkSpaceReqCmdItem(grp, wksName));
                                    }
                                    break;
                                case "close":
                                    if (this.WorkSpaceCloseAction != null)
                                    {
                                        ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Commonly, string.Format("移动一键关闭工作区[{0}]", cmdName));
                                        wksCloseList.Add(new MobileWorkSpaceReqCmdItem(grp, wksName));
                                    }
                                    break;
                                case "closenosave":
                                    if (this.WorkSpaceCloseNoSaveAction != null)
                                    {
                                        ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Commonly, string.Format("移动一键关闭工作区[{0}]， 不保存修改.", cmdName));
                                        wksCloseNoSaveList.Add(new MobileWorkSpaceReqCmdItem(grp, wksName));
                                    }
                                    break;
                                // Starting and stopping auto trading is withheld when IsTBSmart
                                // is true. The same flag is checked again at dispatch below.
                                case "starttrade":
                                    if (!CyvaNix.Common.DefineHelper.Instance.IsTBSmart && this.WorkSpaceStartAutoAction != null)
                                    {
                                        ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Commonly, string.Format("移动一键启动工作区自动交易[{0}]", cmdName));
                                        wksStartAutoList.Add(new MobileWorkSpaceReqCmdItem(grp, wksName));
                                    }
                                    break;
                                case "stoptrade":
                                    if (!CyvaNix.Common.DefineHelper.Instance.IsTBSmart && this.WorkSpaceStopAutoAction != null)
                                    {
                                        ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Commonly, string.Format("移动一键停止工作区自动交易[{0}]", cmdName));
                                        wksStopAutoList.Add(new MobileWorkSpaceReqCmdItem(grp, wksName));
                                    }
                                    break;
                                default:
                                    invalidList.Add(cmd);
                                    break;
                            }
                        }
                        else
                        {
                            invalidList.Add(cmd);
                        }
                    }
                    else
                    {
                        invalidList.Add(cmd);
                    }
                }
                // Dispatch order is fixed: open, close, close without saving, then start and stop
                // auto trading. A request listing close.W before open.W still opens W first.
                if (wksOpenList.Count > 0 && WorkSpaceOpenAction != null)
                {
                    WorkSpaceOpenAction(wksOpenList);
                }
                if (wksCloseList.Count > 0 && WorkSpaceCloseAction != null)
                {
                    WorkSpaceCloseAction(wksCloseList);
                }
                if (wksCloseNoSaveList.Count > 0 && WorkSpaceCloseNoSaveAction != null)
                {
                    WorkSpaceCloseNoSaveAction(wksCloseNoSaveList);
                }
                // With IsTBSmart true, these two queues are already empty, because the loop never
                // adds to them in that mode.
                if (!CyvaNix.Common.DefineHelper.Instance.IsTBSmart)
                {
                    if (wksStartAutoList.Count > 0 && this.WorkSpaceStartAutoAction != null)
                    {
                        this.WorkSpaceStartAutoAction(wksStartAutoList);
                    }
                    if (wksStopAutoList.Count > 0 && this.WorkSpaceStopAutoAction != null)
                    {
                        this.WorkSpaceStopAutoAction(wksStopAutoList);
                    }
                }
                // The message is built whenever anything needs reporting, including a successful
                // monitor open, so errorMsg can also carry informational text. Invalid commands
                // come first, then refused ones, each group listed with commas inside brackets.
                // The parts are joined by a semicolon and space.
                if (cmdFrequencyForbiddenList.Count > 0 || invalidList.Count > 0 || executedList.Count > 0)
                {
                    var errorList = new List<string>();
                    if (invalidList.Count > 0)
                    {
                        errorList.Add(string.Format("[{0}]非有效操作命令", string.Join(",", invalidList)));
                    }
                    if (cmdFrequencyForbiddenList.Count > 0)
                    {
                        errorList.Add(string.Format("[{0}]命令请求频率过高或软件在执行相同任务,请间隔10秒后再试", string.Join(",", cmdFrequencyForbiddenList)));
                    }
                    // Monitor text is appended after the error parts, one entry per call that
                    // returned text.
                    errorList.AddRange(executedList);
                    rspMsg.errorMsg = string.Join("; ", errorList);
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        /// <summary>
        /// Receives the custom quote groups sent by the app for cmd.customquote.list.
        /// </summary>
        public Action<List<MobileCustomQuoteGroupReq>> SyncCustomQuotesAction { get; set; }

        /// <summary>
        /// Only an action call is made, so on success the response has neither content nor error. A
        /// null or empty list is answered with an error.
        /// </summary>
        private void requestCustomQuoteCmd(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                List<MobileCustomQuoteGroupReq> req = (List<MobileCustomQuoteGroupReq>)JsonHelper.DeserializeObject(reqJson, typeof(List<MobileCustomQuoteGroupReq>));
                if (req == null || req.Count < 1)
                {
                    rspMsg.errorMsg = "[cmd.customquote.list]请求中无请求数据";
                    return;
                }
                if (this.SyncCustomQuotesAction != null)
                {
                    this.SyncCustomQuotesAction(req);
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Action<List<MobileCustomQuoteGroupReq2>> SyncCustomQuotes2Action { get; set; }

        /// <summary>
        /// Same flow as requestCustomQuoteCmd, using the second request shape; this serves
        /// cmd.customquote.list2.
        /// </summary>
        private void requestCustomQuoteCmd2(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                List<MobileCustomQuoteGroupReq2> req = (List<MobileCustomQuoteGroupReq2>)JsonHelper.DeserializeObject(reqJson, typeof(List<MobileCustomQuoteGroupReq2>));
                if (req == null || req.Count < 1)
                {
                    rspMsg.errorMsg = "[cmd.customquote.list]请求中无请求数据";
                    return;
                }
                if (this.SyncCustomQuotes2Action != null)
                {
                    this.SyncCustomQuotes2Action(req);
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Func<List<string>, List<MobleScreenSearchGoodsResponseItem>> ScreenSearchGoodsCmd { get; set; }

        /// <summary>
        /// An empty array is accepted and passed on; only a null parse result is refused. With no
        /// handler set, the null result is serialized, so content becomes the text null.
        /// </summary>
        private void requestStrategyRadarHistory(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                List<string> req = (List<string>)JsonHelper.DeserializeObject(reqJson, typeof(List<string>));
                if (req == null)
                {
                    rspMsg.errorMsg = "[cmd.strategyRadarHistory.list]请求中无请求数据";
                    return;
                }
                var rsp = this.ScreenSearchGoodsCmd?.Invoke(req);
                rspMsg.content = JsonConvert.SerializeObject(rsp);
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Func<List<MobileScreenCmdItem>, List<string>> ScreenActionCmd { get; set; }

        /// <summary>
        /// The handler returns messages to report. An empty list means success and leaves the
        /// response empty, while any entries become errorMsg, joined by a semicolon and space.
        /// </summary>
        private void requestStrategyRadarCmd(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                List<MobileScreenCmdItem> req = (List<MobileScreenCmdItem>)JsonHelper.DeserializeObject(reqJson, typeof(List<MobileScreenCmdItem>));
                if (req == null || req.Count < 1)
                {
                    rspMsg.errorMsg = "[strategyRadar.cmd]请求中无请求数据";
                    return;
                }
                var rsp = this.ScreenActionCmd?.Invoke(req);
                if (rsp.Count > 0)
                {
                    rspMsg.errorMsg = string.Join("; ", rsp);
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Func<MoblilePatternMonitorSearchOrdersResponse> PatternMonintorSearchOrdersCmd { get; set; }

        /// <summary>
        /// Takes no input; only the Data part of the handler's response is sent.
        /// </summary>
        private void requestPatternMonitorHistory(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                if (this.PatternMonintorSearchOrdersCmd != null)
                {
                    var rsp = this.PatternMonintorSearchOrdersCmd?.Invoke();
                    rspMsg.content = JsonConvert.SerializeObject(rsp.Data);
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Func<MoblilePatternMonitorCmdItem, List<string>> PatternMonintorActionCmd { get; set; }
        public Func<MoblilePatternMonitorCmdItem, MoblilePatternMonitorSearchOrderSymblesResponse> PatternMonintorSearchSymblesCmd { get; set; }
        public Func<MoblilePatternMonitorCmdItem, MoblilePatternMonitorSearchOrderEntrustResponse> PatternMonintorSearchTradesCmd { get; set; }

        /// <summary>
        /// The request's cmd field picks the handler. The two search commands return their Data
        /// lists as content. Every other value, including a null cmd, goes to the action handler,
        /// whose returned strings become errorMsg.
        /// </summary>
        private void requestPatternMonitorCmd(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                MoblilePatternMonitorCmdItem req = (MoblilePatternMonitorCmdItem)JsonHelper.DeserializeObject(reqJson, typeof(MoblilePatternMonitorCmdItem));
                if (req == null)
                {
                    rspMsg.errorMsg = "[patternMonitor.cmd]请求中无请求数据";
                    return;
                }
                switch(req.cmd)
                {
                    case "cmd.patternMonitor.searchSymblesOfMonitorOrders":
                        if (this.PatternMonintorSearchSymblesCmd != null)
                        {
                            var rsp = this.PatternMonintorSearchSymblesCmd?.Invoke(req);
                            rspMsg.content = JsonConvert.SerializeObject(rsp.Data);
                        }
                        break;
                    case "cmd.patternMonitor.searchTradesOfMonitorOrders":
                        if (this.PatternMonintorSearchTradesCmd != null)
                        {
                            var rsp = this.PatternMonintorSearchTradesCmd?.Invoke(req);
                            rspMsg.content = JsonConvert.SerializeObject(rsp.Data);
                        }
                        break;
                    default:
                        if (this.PatternMonintorActionCmd != null)
                        {
                            var rsp = this.PatternMonintorActionCmd?.Invoke(req);
                            if (rsp.Count > 0)
                            {
                                rspMsg.errorMsg = string.Join("; ", rsp);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Action<MobilePatternListResponseBody> GetPatternListAction { get; set; }

        /// <summary>
        /// The handler fills a response body created here. Its Data becomes content and its
        /// ErrorMsg is copied as well, so one response can carry both.
        /// </summary>
        private void requestPatternList(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                if (this.GetPatternListAction != null)
                {
                    MobilePatternListResponseBody rsp = new MobilePatternListResponseBody();
                    this.GetPatternListAction?.Invoke(rsp);
                    rspMsg.content = JsonConvert.SerializeObject(rsp.Data);
                    rspMsg.errorMsg = rsp.ErrorMsg;
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Action<MobilePatternListDataItem, MobilePatternParamListResponseBody> GetPatternParamListAction { get; set; }

        /// <summary>
        /// Sends the chosen pattern item to the handler, which fills a fresh parameter response
        /// body. Data and ErrorMsg are copied as in requestPatternList.
        /// </summary>
        private void requestPatternParamList(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                MobilePatternListDataItem req = (MobilePatternListDataItem)JsonHelper.DeserializeObject(reqJson, typeof(MobilePatternListDataItem));
                if (req == null)
                {
                    rspMsg.errorMsg = "[patternParam.list]请求中无请求数据";
                    return;
                }
                if (this.GetPatternParamListAction != null)
                {
                    MobilePatternParamListResponseBody rsp = new MobilePatternParamListResponseBody();
                    this.GetPatternParamListAction?.Invoke(req, rsp);
                    rspMsg.content = JsonConvert.SerializeObject(rsp.Data);
                    rspMsg.errorMsg = rsp.ErrorMsg;
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Action<MobilePatternOrderRequestDataItem, MobilePatternOrderResponseBody> PatternOrderAction { get; set; }

        /// <summary>
        /// Same fill-in pattern as requestPatternParamList, used for pattern order commands.
        /// </summary>
        private void requestPatternOrder(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                MobilePatternOrderRequestDataItem req = (MobilePatternOrderRequestDataItem)JsonHelper.DeserializeObject(reqJson, typeof(MobilePatternOrderRequestDataItem));
                if (req == null)
                {
                    rspMsg.errorMsg = "[patternOrder.cmd]请求中无请求数据";
                    return;
                }
                if (this.PatternOrderAction != null)
                {
                    MobilePatternOrderResponseBody rsp = new MobilePatternOrderResponseBody();
                    this.PatternOrderAction?.Invoke(req, rsp);
                    rspMsg.content = JsonConvert.SerializeObject(rsp.Data);
                    rspMsg.errorMsg = rsp.ErrorMsg;
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Action<MobilePatternOrderResponseReportItem, MobilePatternReportResponseBody> PatternReportAction { get; set; }

        /// <summary>
        /// Same fill-in pattern, with a report item as the request.
        /// </summary>
        private void requestPatternReport(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                MobilePatternOrderResponseReportItem req = (MobilePatternOrderResponseReportItem)JsonHelper.DeserializeObject(reqJson, typeof(MobilePatternOrderResponseReportItem));
                if (req == null)
                {
                    rspMsg.errorMsg = "[patternReport.cmd]请求中无请求数据";
                    return;
                }
                if (this.PatternReportAction != null)
                {
                    MobilePatternReportResponseBody rsp = new MobilePatternReportResponseBody();
                    this.PatternReportAction?.Invoke(req, rsp);
                    rspMsg.content = JsonConvert.SerializeObject(rsp.Data);
                    rspMsg.errorMsg = rsp.ErrorMsg;
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Action<MobileMonitorGetResponseBody> GetMonitorSettingAction { get; set; }

        /// <summary>
        /// Needs no input; the handler fills a new body, and both its Data and its ErrorMsg are
        /// copied.
        /// </summary>
        private void requestMonitorGet(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                // When IsTBSmart is true, this feature is refused with a fixed message instead of
                // being left empty.
                if (!CyvaNix.Common.DefineHelper.Instance.IsTBSmart)
                {
                    if (this.GetMonitorSettingAction != null)
                    {
                        MobileMonitorGetResponseBody rsp = new MobileMonitorGetResponseBody();
                        this.GetMonitorSettingAction?.Invoke(rsp);
                        rspMsg.content = JsonConvert.SerializeObject(rsp.Data);
                        rspMsg.errorMsg = rsp.ErrorMsg;
                    }
                }
                else
                {
                    rspMsg.errorMsg = "PC客户端不支持此功能";
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Action<MonitorSettingDataItem, MobileResponseBodyBase> SetMonitorSettingAction { get; set; }

        /// <summary>
        /// The IsTBSmart check comes before parsing, so in that mode even an unreadable body gets
        /// the fixed refusal. The handler reports only errors, and no content is set.
        /// </summary>
        private void requestMonitorSet(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                if (!CyvaNix.Common.DefineHelper.Instance.IsTBSmart)
                {
                    MonitorSettingDataItem req = (MonitorSettingDataItem)JsonHelper.DeserializeObject(reqJson, typeof(MonitorSettingDataItem));
                    if (req == null)
                    {
                        rspMsg.errorMsg = "[set.monitor.setting]请求中无请求数据";
                        return;
                    }
                    if (this.SetMonitorSettingAction != null)
                    {
                        MobileResponseBodyBase rsp = new MobileResponseBodyBase();
                        this.SetMonitorSettingAction?.Invoke(req, rsp);
                        rspMsg.errorMsg = rsp.ErrorMsg;
                    }
                }
                else
                {
                    rspMsg.errorMsg = "PC客户端不支持此功能";
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Func<MobileStrategyMonitorQueryResponse> StrategyMonintorQueryCmd { get; set; }

        /// <summary>
        /// Calls the query handler with no input and sends its Data as content.
        /// </summary>
        private void requestStrategyMonitorQuery(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                if (this.StrategyMonintorQueryCmd != null)
                {
                    var rsp = this.StrategyMonintorQueryCmd();
                    rspMsg.content = JsonConvert.SerializeObject(rsp.Data);
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        public Func<MobileStrategyMonitorCmdData, MobileStrategyMonitorFilterResponse> StrategyMonintorFilterCmd { get; set; }
        public Func<MobileStrategyMonitorCmdData, MobileStrategyMonitorClearResult> StrategyMonintorClearCmd { get; set; }
        public Func<MobileStrategyMonitorCmdData, MobileStrategyMonitorFilterResult> StrategyMonintorPullCmd { get; set; }

        /// <summary>
        /// Two checks give separate messages: a body that parses to null, and a body without Data.
        /// Only Data is passed to the handler that cmd selects.
        /// </summary>
        private void requestStrategyMonitorCmd(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                MobileStrategyMonitorCmdItem req = (MobileStrategyMonitorCmdItem)JsonHelper.DeserializeObject(reqJson, typeof(MobileStrategyMonitorCmdItem));
                if (req == null)
                {
                    rspMsg.errorMsg = "未能正确解析[strategyMonitor.cmd]请求";
                    return;
                }
                if (req.Data == null)
                {
                    rspMsg.errorMsg = "[strategyMonitor.cmd]请求中无请求数据";
                    return;
                }
                // There is no default branch, so an unknown cmd returns with no content and no
                // error. Filter sends only the Data part of its result, while clear and pull send
                // the whole result object.
                switch (req.cmd)
                {
                    case "cmd.strategyMonitor.filter":
                        if (this.StrategyMonintorFilterCmd != null)
                        {
                            var rsp = this.StrategyMonintorFilterCmd?.Invoke(req.Data);
                            rspMsg.content = JsonConvert.SerializeObject(rsp.Data);
                        }
                        break;
                    case "cmd.strategyMonitor.clear":
                        if (this.StrategyMonintorClearCmd != null)
                        {
                            var rsp = this.StrategyMonintorClearCmd?.Invoke(req.Data);
                            rspMsg.content = JsonConvert.SerializeObject(rsp);
                        }
                        break;
                    case "cmd.strategyMonitor.pull":
                        if (this.StrategyMonintorPullCmd != null)
                        {
                            var rsp = this.StrategyMonintorPullCmd?.Invoke(req.Data);
                            rspMsg.content = JsonConvert.SerializeObject(rsp);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }
        /// <summary>
        /// Reads positions for every trade account known to the data center, using the three
        /// display flags from the request, and serializes the resulting list.
        /// </summary>
        private void requestCodeTypePosition(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                MobileCodeTypePositionRequestDataItem req = (MobileCodeTypePositionRequestDataItem)JsonHelper.DeserializeObject(reqJson, typeof(MobileCodeTypePositionRequestDataItem));
                if (req == null)
                {
                    rspMsg.errorMsg = "[position.codetype.cmd]请求中无请求数据";
                    return;
                }
                List<NativeTradeAccountID> users = Futures.DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountIDs();
                List<CodeTypePosition> outData;

                Futures.DataManager.Instance.DataCenter.PsData.MGetCodeTypePositions(users, req.IsShowCoveredPosition, req.IsShowCoveredHisPosition, req.IsShowNotFill, out outData);
                rspMsg.content = Newtonsoft.Json.JsonConvert.SerializeObject(outData);
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        /// <summary>
        /// Public variant for a given set of accounts; a null or empty list falls back to all trade
        /// accounts. The fourth flag, which requestCodeTypePosition takes from IsShowNotFill, is
        /// always true here.
        /// </summary>
        public void GetCodeTypePositions(List<NativeTradeAccountID> users, bool bTodayCoverPs, bool bHistoryCoverPs, out List<CodeTypePosition> datas)
        {
            if (users == null || users.Count < 1)
            {
                users = Futures.DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountIDs();
            }
            Futures.DataManager.Instance.DataCenter.PsData.MGetCodeTypePositions(users, bTodayCoverPs, bHistoryCoverPs, true, out datas);
        }
        #region TBNext程式交易

        public Func<List<MobileModuleItem>> GetProgramTradeHistoryCmd { get; set; }
        public Func<List<string>, MoblileProgramTradeReadRespBody> ReadTradeUnitsOnWorkspaceCmd { get; set; }
        public Func<MoblileProgramTradeQueryRequestBody, MoblileProgramTradeQueryRespBody> QueryTradeUnitsCmd { get; set; }
        public Func<MoblileProgramTradeAutoTradeRequestBody, MoblileProgramTradeAutoTradeRespBody> AutoTradeUnitsCmd { get; set; }
        public Func<MoblileProgramTradeCmdRequestBody, MoblileProgramTradeCmdRespBody> OperateTradeUnitsCmd { get; set; }

        /// <summary>
        /// Ignores the request body and returns the host's list of program trade modules.
        /// </summary>
        private void requestProgramTradeHistory(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                if (this.GetProgramTradeHistoryCmd != null)
                {
                    rspMsg.content = JsonConvert.SerializeObject(this.GetProgramTradeHistoryCmd());
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;

            }
        }

        /// <summary>
        /// Refuses a request whose workspace list is empty. Only that list, not the whole request,
        /// is passed to the handler.
        /// </summary>
        private void requestReadTradeUnitsOnWorkspace(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                MoblileProgramTradeReadRequestBody req = (MoblileProgramTradeReadRequestBody)JsonHelper.DeserializeObject(reqJson, typeof(MoblileProgramTradeReadRequestBody));
                if (req == null || req.WorkspaceList.Count == 0)
                {
                    rspMsg.errorMsg = "[programTrade.read]请求中无请求数据";
                    return;
                }

                if (this.ReadTradeUnitsOnWorkspaceCmd != null)
                {
                    rspMsg.content = JsonConvert.SerializeObject(this.ReadTradeUnitsOnWorkspaceCmd(req.WorkspaceList));
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        /// <summary>
        /// Refuses a request with an empty trade unit list. The whole request goes to the handler,
        /// and its reply is serialized as content.
        /// </summary>
        private void requestQueryTradeUnits(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                MoblileProgramTradeQueryRequestBody req = (MoblileProgramTradeQueryRequestBody)JsonHelper.DeserializeObject(reqJson, typeof(MoblileProgramTradeQueryRequestBody));
                if (req == null || req.TradeUnitList.Count == 0)
                {
                    rspMsg.errorMsg = "[programTrade.query]请求中无请求数据";
                    return;
                }

                if (this.QueryTradeUnitsCmd != null)
                {
                    rspMsg.content = JsonConvert.SerializeObject(this.QueryTradeUnitsCmd(req));
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        /// <summary>
        /// Same shape as requestQueryTradeUnits, used to switch automatic trading of trade units.
        /// </summary>
        private void requestAutoTradeUnits(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                MoblileProgramTradeAutoTradeRequestBody req = (MoblileProgramTradeAutoTradeRequestBody)JsonHelper.DeserializeObject(reqJson, typeof(MoblileProgramTradeAutoTradeRequestBody));
                if (req == null || req.TradeUnitList.Count == 0)
                {
                    rspMsg.errorMsg = "[programTrade.auto]请求中无请求数据";
                    return;
                }

                if (this.AutoTradeUnitsCmd != null)
                {
                    rspMsg.content = JsonConvert.SerializeObject(this.AutoTradeUnitsCmd(req));
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        /// <summary>
        /// Same shape again, used for order operations on trade units.
        /// </summary>
        private void requestOperateTradeUnits(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                MoblileProgramTradeCmdRequestBody req = (MoblileProgramTradeCmdRequestBody)JsonHelper.DeserializeObject(reqJson, typeof(MoblileProgramTradeCmdRequestBody));
                if (req == null || req.TradeUnitList.Count == 0)
                {
                    rspMsg.errorMsg = "[programTrade.cmd]请求中无请求数据";
                    return;
                }

                if (this.OperateTradeUnitsCmd != null)
                {
                    rspMsg.content = JsonConvert.SerializeObject(this.OperateTradeUnitsCmd(req));
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;

            }
        }
        #endregion

        #region === 获取品种交易设置 ===
        /// <summary>
        /// 获取品种交易设置
        /// </summary>
        /// <param name="code"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public Boolean getInstrumentTradeSetting(NativeCodeID code, NativeInstrumentTradeSetting setting)
        {
            // Returns false when no handler is assigned; otherwise it returns the handler's
            // answer.
            return this.GetGoodsTradeFunc != null ? this.GetGoodsTradeFunc(code, setting) : false;
        }

        /// <summary>
        /// Assigned by the host; getInstrumentTradeSetting forwards both of its arguments to it.
        /// </summary>
        public Func<NativeCodeID, NativeInstrumentTradeSetting, Boolean> GetGoodsTradeFunc { get; set; }

        /// <summary>
        /// 获取品种分类
        /// </summary>
        /// <param name="hashCode"></param>
        /// <param name="codeType"></param>
        /// <param name="codeName"></param>
        /// <returns></returns>
        public bool getCodeType(Int64 hashCode, out String codeType, out String codeName)
        {
            // The hash code is passed straight to the position data, which supplies the type and
            // name through the out parameters.
            return Futures.DataManager.Instance.DataCenter.PsData.GetPositionSizeCustomType(hashCode, out codeType, out codeName);
        }

        /// <summary>
        /// Serializes the host's custom quote groups; the request body is ignored.
        /// </summary>
        private void requestCustomQuote(string reqJson, AppMessageClr rspMsg)
        {
            try
            {
                if (this.GetCustomQuotesFunc != null)
                {
                    rspMsg.content = JsonConvert.SerializeObject(this.GetCustomQuotesFunc());
                }
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MOBILE_APP, ENotifyMsgLevel.Error, ex.Message);
                rspMsg.errorMsg = ex.Message;
            }
        }

        /// <summary>
        /// Host source of the groups returned for customquote.list.
        /// </summary>
        public Func<List<MobileCustomQuoteGroup>> GetCustomQuotesFunc { get; set; }

        /// <summary>
        /// 一键打开头寸开平监控
        /// </summary>
        public Func<string> ShowPositionMonitorFunc { get; set; }
        #endregion

        /// <summary>
        /// 移动端单向消息通知
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="topic"></param>
        /// <param name="json"></param>
        public void mobileResponse(long requestId, string topic, string json)
        {
            // One-way messages get no reply. The message is wrapped with its request id and raised
            // for the two known topics; any other topic is dropped without notice.
            var reqMesg = new MobileOnewayRequest(topic, json, requestId);
            switch (topic)
            {
                case OnewayTopicConsts.Notice:
                    this.MobileRequestNotifyListArrived?.Invoke(this, reqMesg);
                    return;
                case OnewayTopicConsts.QrCode:
                    this.MobileServerTokenArrived?.Invoke(this, reqMesg);
                    return;
            }
            return;
        }
        /// <summary>
        /// Returns whether the guard lets cmd run now; false makes requestCmd list the command as
        /// too frequent.
        /// </summary>
        private bool EnsureCmdCanInvoked(string cmd)
        {
            return this.frequencyGuard.EnsureCmdCanBeInvoked(cmd);
        }
        #endregion
    }
}
