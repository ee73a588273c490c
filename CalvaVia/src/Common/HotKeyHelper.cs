/*
 * Routes global hotkey presses to pages and module windows, and holds helpers that build
 * mobile-service messages. InitShortcutKey lets SysGlobals set up the base shortcuts, then
 * attaches two handlers to the shared hotkey manager when one exists. A local press whose tag is a
 * ModuleItem opens that page on the main form. Otherwise its name is compared with each
 * SysShortcutID's open-module name, and the first match goes to OpenModuleWindow, which switches
 * on the id. The mock helpers each set a topic, optionally serialize a body with Json.NET, and
 * pass the message to DataManager's mobile objects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using HotkeyManagement.Win;
using CalvaVia.View;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Model;
using CyvaNix.Common;
using BelriVia.Core.View.Base;
using ZenleTec.Modules.Entities.Sys;
using torsafen;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Smart.Views;
using ZenleTec.Services;
using DalnoTia.Modules.Account.View.DataList;
using BriviVik.Modules.Common.Common;
using BriviVik.Modules.Rpt.Views;
using DevExpress.Utils;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Mobile;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Trader.ViewModel;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.DAL;

namespace CalvaVia.Common
{
    internal class HotKeyHelper
    {
        /// <summary>
        /// Call this once the main form exists and before any hotkey is expected. The null check
        /// below reads HotKeyManager after the shared SysGlobals setup, so whatever that setup
        /// leaves there decides whether module hotkeys work at all.
        /// </summary>
        public static void InitShortcutKey(MainFormBase mainForm)
        {
            //初始化基础快捷键
            SysGlobals.InitShortcutKey(mainForm);

            //额外注册专用模块快捷键
            if (SysGlobals.ShortcutKey.HotKeyManager != null)
            {
                // With no manager, both handlers stay detached and module hotkeys do nothing,
                // without error. Each call adds another subscription of these static handlers, so
                // calling this twice on the same manager makes one press run the handler twice.
                SysGlobals.ShortcutKey.HotKeyManager.LocalHotKeyPressed += HotKeyManager_LocalHotKeyPressed;
                // Chord presses are subscribed too, but their handler takes no action.
                SysGlobals.ShortcutKey.HotKeyManager.ChordPressed += HotKeyManager_ChordPressed;
            }
        }

        /// <summary>
        /// Runs for every local hotkey. Page hotkeys carry their target in Tag, so they are
        /// recognised before any name matching and return early. A hotkey whose Tag is null or of
        /// another type falls through to the name lookup.
        /// </summary>
        private static void HotKeyManager_LocalHotKeyPressed(object sender, LocalHotKeyEventArgs e)
        {
            //行情页面的快捷键处理
            if (e.HotKey.Tag is ModuleItem)
            {
                // The is check above guarantees that the as cast yields a non-null ModuleItem
                // here.
                OpenPage(e.HotKey.Tag as ModuleItem);
                return;
            }

            //集成平台下的各模块快捷键处理
            var key = "";
            // Matching uses exact, case-sensitive string equality between the pressed hotkey's
            // Name and the name SysGlobals builds for each id.
            var hotkeyName = e.HotKey.Name;
            // Enum.GetValues walks the declared ids in ascending value order, and the first id
            // whose name matches wins. If no id matches, the press is ignored with no message. An
            // id that matches but has no case in OpenModuleWindow shows a message instead.
            foreach (SysShortcutID id in Enum.GetValues(typeof(SysShortcutID)))
            {
                key = SysGlobals.ShortcutKey.GetOpenModuleHotKeyName(id);
                if (hotkeyName == key)
                {
                    // Returning after the first match means one press opens at most one module
                    // window, even if two ids produced the same name.
                    OpenModuleWindow(id);
                    return;
                }
            }
        }

        /// <summary>
        /// Chord presses end here with no effect; any chord behaviour has to be added in this body.
        /// </summary>
        private static void HotKeyManager_ChordPressed(object sender, ChordHotKeyEventArgs e)
        {
        }

        #region 快捷操作相关

        /// <summary>
        /// Gives the contract taken from the ContractCodeId of the main form's GetGangedMsg result.
        /// When CMainForm is null, callers get a freshly constructed NativeCodeID instead of null.
        /// </summary>
        public static NativeCodeID GetCurrentCodeID()
        {
            NativeCodeID codeId = new NativeCodeID();

            if (AppHelper.CMainForm != null)
            {
                codeId = AppHelper.CMainForm.GetGangedMsg().ContractCodeId;
            }

            return codeId;
        }

        /// <summary>
        /// Requires AppHelper.CMainForm to be set when a page hotkey fires. The main form decides
        /// which header's user control to load for the item.
        /// </summary>
        private static void OpenPage(ModuleItem pageModule)
        {
            //加载主界面对应header的用户控件
            AppHelper.CMainForm.OpenPage(pageModule);
        }

        /// <summary>
        /// 帮助
        /// </summary>
        private static void OpenHelp()
        {
            // The help address is read from AppConfig.Instance on every press and handed to
            // CommonHelper's user-token URL opener, so a changed setting takes effect without
            // registering the hotkey again.
            CommonHelper.ExploerUrlWithUserToken(AppConfig.Instance.FuncHelpUlr);
        }

        /// <summary>
        /// F10
        /// </summary>
        private static void OpenF10()
        {
            // F10 acts only for codes on the TB指数 or NConsolidated exchanges that are also listed in
            // the F10 board data. Any other code does nothing and shows no message.
            NativeCodeID codeId = GetCurrentCodeID();
            if (codeId.exch == NativeExchange.TB指数 || codeId.exch == NativeExchange.NConsolidated)
            {
                if (FinanceInfoService.Instance.ContainCodeIDOnSecData(FinanceInfoService.KEY_BoardIdOfF10, codeId))
                {
                    // IModuleService is resolved from the service locator at press time. The
                    // locator throws if no implementation is registered, so F10 depends on the
                    // module that registers it being loaded.
                    Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().ShowF10Details(codeId, false);
                }
            }
        }

        #region Mobile server Mock

        // mock    移动账户
        private static void MockMobileAccountListOnCore()
        {
            // Each mock helper in this region sets only the message fields it needs. This helper
            // and the condition-order list helper send through MobileServiceClr.mock without
            // content, so the message's content stays at its default.
            string topic = "account.list";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            // MobileServiceClr.mock is handed the message directly. The later helpers go through
            // MobileRequest.moblieRequest, which takes the topic and body separately as well.
            DataManager.Instance.MobileServiceClr.mock(message);
        }

        // mock    移动资金
        private static void MockMobileCapitalListOnCore()
        {
            string topic = "capital.list";
            // The capital, order, position, trade and code-type mocks all send this same literal
            // array as content; only the topic changes between them.
            string content = "[1317845908, 177029830]";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            message.content = content;
            DataManager.Instance.MobileServiceClr.mock(message);
        }

        // mock    移动委托
        private static void MockMobileOrderListOnCore()
        {
            string topic = "order.list";
            string content = "[1317845908, 177029830]";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            message.content = content;
            DataManager.Instance.MobileServiceClr.mock(message);
        }

        // mock    移动持仓
        private static void MockMobilePositionListOnCore()
        {
            string topic = "position.list";
            string content = "[1317845908, 177029830]";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            message.content = content;
            DataManager.Instance.MobileServiceClr.mock(message);
        }

        // mock    移动成交
        private static void MockMobileTradeListOnCore()
        {
            string topic = "trader.list";
            string content = "[1317845908, 177029830]";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            message.content = content;
            DataManager.Instance.MobileServiceClr.mock(message);
        }

        // mock  移动品种信息列表
        private static void MockMobileCodeTypeListOnCore()
        {
            string topic = "position.codetype.list";
            string content = "[1317845908, 177029830]";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            message.content = content;
            DataManager.Instance.MobileServiceClr.mock(message);
        }

        // mock 条件单信息
        private static void MockMobileOrderConditionListOnCore()
        {
            string topic = "order.condition.list";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileServiceClr.mock(message);
        }

        // mock  新单
        private static void MockMobileOrderNewOnCore()
        {
            string topic = "order.new";
            // The body is one JSON object whose orderList array holds a single order. Its quotes
            // are escaped so the whole payload fits in one C# string literal, and its numeric
            // fields are written as JSON numbers, not strings.
            string content = "{\"orderList\":[{\"index\":1317845908,\"hashCode\":4605447939944961214,\"side\":1,\"combOffset\":1,\"priceType\":1,\"price\":4248,\"offset\":0,\"volume\":3,\"insertTimestamp\":1654481004,\"source\":\"安卓移动端\",\"instructionType\":0,\"orderType\":0}]}";
            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            message.content = content;
            DataManager.Instance.MobileServiceClr.mock(message);
        }

        // mock  撤单
        private static void MockMobileOrderCancelOnCore()
        {
            string topic = "order.cancel";
            // Unlike order.new, the cancel body is a bare JSON array of order entries. Here
            // localOrderId is a quoted string, while index and hashCode are numbers.
            string content = "[{\"index\":1317845908,\"hashCode\":4605447939944961214,\"localOrderId\":\"1654054076192\",\"strategyId\":\"\"}]";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            message.content = content;
            DataManager.Instance.MobileServiceClr.mock(message);
        }

        // mock 获取通知中心信息
        private static void MockMobileNotifyList()
        {
            string topic = "notify.list";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            // From here on the helpers go through MobileRequest.moblieRequest. The topic is passed
            // both as an argument and inside the message, and list queries send string.Empty as
            // the body.
            DataManager.Instance.MobileRequest.moblieRequest(topic, string.Empty, message);
        }

        // mock 获取策略监控问询
        private static void MockMobileStrategyMonitorQuery()
        {
            string topic = "strategyMonitor.list";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, string.Empty, message);
        }

        // mock 策略监控过滤
        private static void MockMobileStrategyMonitorFilter(string taskid)
        {
            // The filter, pull and clear helpers share the strategyMonitor.cmd topic. The command
            // name inside the JSON body, not the topic, tells them apart.
            string topic = "strategyMonitor.cmd";

            // The request body is cmdItem serialized by Json.NET, so cmd and Data become
            // properties of one JSON object.
            MobileStrategyMonitorCmdItem cmdItem = new MobileStrategyMonitorCmdItem();
            cmdItem.cmd = "cmd.strategyMonitor.filter";

            MobileStrategyMonitorCmdData cmdData = new MobileStrategyMonitorCmdData();
            cmdData.TaskID = taskid;
            // Adding directly to FilterData.GroupList relies on MobileStrategyMonitorCmdData's
            // constructor having created FilterData and its lists; otherwise this line throws
            // NullReferenceException. Json.NET writes each Tuple as an object with Item1 and
            // Item2, so this pair goes out as {"Item1":"DualMA","Item2":true}.
            cmdData.FilterData.GroupList.Add(new Tuple<string, bool>("DualMA", true));
            cmdData.FilterData.CatalogList.Add(new Tuple<string, bool>("贵金属", true));
            cmdData.FilterData.CatalogList.Add(new Tuple<string, bool>("有色金属", true));
            // Each goods entry is a code, exchange and number, with the category set to CategoryFutures
            // after construction.
            cmdData.FilterData.GoodsList.Add(new Tuple<NativeCodeID, bool>(new NativeCodeID("ag888", NativeExchange.SHFE, -767424689403530559) { category = NativeCategory.CategoryFutures }, true));
            cmdData.FilterData.GoodsList.Add(new Tuple<NativeCodeID, bool>(new NativeCodeID("al888", NativeExchange.SHFE, 5021030795341713022) { category = NativeCategory.CategoryFutures }, true));
            cmdData.FilterData.GoodsList.Add(new Tuple<NativeCodeID, bool>(new NativeCodeID("au888", NativeExchange.SHFE, 1769142920867399222) { category = NativeCategory.CategoryFutures }, true));
            // Account entries carry their own flags, so the first pair is sent with Item2 false
            // and the other two with true.
            cmdData.FilterData.AccountList.Add(new Tuple<string, bool>("sampleacct007_1_人民币", false));
            cmdData.FilterData.AccountList.Add(new Tuple<string, bool>("sampleacct008_1_人民币", true));
            cmdData.FilterData.AccountList.Add(new Tuple<string, bool>("虚拟账户", true));

            cmdItem.Data = cmdData;

            // Serialization happens only after every list is filled, because the JSON is a
            // snapshot of cmdItem at this moment.
            var cmdJson = JsonConvert.SerializeObject(cmdItem);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdJson, message);
        }

        // mock 策略监控获取
        private static void MockMobileStrategyMonitorPull(string taskid)
        {
            string topic = "strategyMonitor.cmd";

            MobileStrategyMonitorCmdItem cmdItem = new MobileStrategyMonitorCmdItem();
            cmdItem.cmd = "cmd.strategyMonitor.pull";

            MobileStrategyMonitorCmdData cmdData = new MobileStrategyMonitorCmdData();
            // Pull sets only TaskID. FilterData is serialized with whatever contents the
            // constructor gave it, not with the values the filter mock adds.
            cmdData.TaskID = taskid;

            cmdItem.Data = cmdData;

            var cmdJson = JsonConvert.SerializeObject(cmdItem);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdJson, message);
        }

        /// <summary>
        /// Builds the same body shape as pull, differing only in the cmd string.
        /// </summary>
        private static void MockMobileStrategyMonitorClear(string taskid)
        {
            string topic = "strategyMonitor.cmd";

            MobileStrategyMonitorCmdItem cmdItem = new MobileStrategyMonitorCmdItem();
            cmdItem.cmd = "cmd.strategyMonitor.clear";

            MobileStrategyMonitorCmdData cmdData = new MobileStrategyMonitorCmdData();
            cmdData.TaskID = taskid;

            cmdItem.Data = cmdData;

            var cmdJson = JsonConvert.SerializeObject(cmdItem);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdJson, message);
        }

        // mock 获取工作区分组
        private static void MockMobileWorkspaceGroup()
        {
            string topic = "workspaceGroup.list";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, string.Empty, message);
        }

        // mock 获取工作区列表
        private static void MockMobileWorkspace()
        {
            string topic = "workspace.list";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, string.Empty, message);
        }

        // mock 打开工作区
        private static void MockMobileOpenWorkspaceCmd()
        {
            string topic = "cmd.req";

            // The cmd.req body is a JSON array of command strings. This list serializes to
            // ["cmd.workspace.open.R_888_5W"], with the workspace name appended to the command
            // prefix in the same string.
            var cmdData = new List<string>
            {
                "cmd.workspace.open.R_888_5W"
            };
            var cmdDataJson = JsonConvert.SerializeObject(cmdData);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdDataJson, message);
        }

        // mock 关闭工作区
        private static void MockMobileCloseWorkspaceCmd()
        {
            string topic = "cmd.req";

            // Close and close-without-save send the same workspace name and differ only in the
            // verb segment, close versus closenosave.
            var cmdData = new List<string>
            {
                "cmd.workspace.close.交易_上期所"
            };
            var cmdDataJson = JsonConvert.SerializeObject(cmdData);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdDataJson, message);
        }

        // mock 不保存关闭工作区
        private static void MockMobileCloseNoSaveWorkspaceCmd()
        {
            string topic = "cmd.req";

            var cmdData = new List<string>
            {
                "cmd.workspace.closenosave.交易_上期所"
            };
            var cmdDataJson = JsonConvert.SerializeObject(cmdData);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdDataJson, message);
        }

        // mock 下单监控历史
        private static void MockMobilePatternMonintorHistorry()
        {
            string topic = "patternMonitorHistory.list";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, string.Empty, message);
        }

        // mock 下单监控命令 搜索匹配的合约
        private static void MockMobilePatternMonintorCmd_SearchSymbols()
        {
            // Pattern-monitor commands share one topic. Each body is a
            // MoblilePatternMonitorCmdItem whose cmd names the operation and whose OpList names
            // the target orders.
            string topic = "patternMonitor.cmd";

            MoblilePatternMonitorCmdItem cmdItem = new MoblilePatternMonitorCmdItem();
            cmdItem.cmd = "cmd.patternMonitor.searchSymblesOfMonitorOrders";
            // Each OpList entry pairs an order Code with its Pattern name. The search, delete and
            // stop mocks target this same entry, while the start-monitor mock uses a different
            // one.
            cmdItem.OpList.Add(new MobilePatternMonitorReqOrderItem() { Code = "20200623184541000", Pattern = "无交易" });

            var cmdJson = JsonConvert.SerializeObject(cmdItem);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdJson, message);
        }

        // mock 下单监控命令 搜索匹配的成交
        private static void MockMobilePatternMonintorCmd_SearchTrades()
        {
            string topic = "patternMonitor.cmd";

            MoblilePatternMonitorCmdItem cmdItem = new MoblilePatternMonitorCmdItem();
            cmdItem.cmd = "cmd.patternMonitor.searchTradesOfMonitorOrders";
            cmdItem.OpList.Add(new MobilePatternMonitorReqOrderItem() { Code = "20200623184541000", Pattern = "无交易" });

            var cmdJson = JsonConvert.SerializeObject(cmdItem);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdJson, message);
        }

        // mock 下单监控命令 开始全部
        private static void MockMobilePatternMonintorCmd_StartAll()
        {
            string topic = "patternMonitor.cmd";

            MoblilePatternMonitorCmdItem cmdItem = new MoblilePatternMonitorCmdItem();
            // startAll and stopAll add nothing to OpList, so the list goes out with its default
            // contents and names no orders.
            cmdItem.cmd = "cmd.patternMonitor.startAll";

            var cmdJson = JsonConvert.SerializeObject(cmdItem);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdJson, message);
        }

        // mock 下单监控命令 停止全部
        private static void MockMobilePatternMonintorCmd_StopAll()
        {
            string topic = "patternMonitor.cmd";

            MoblilePatternMonitorCmdItem cmdItem = new MoblilePatternMonitorCmdItem();
            cmdItem.cmd = "cmd.patternMonitor.stopAll";

            var cmdJson = JsonConvert.SerializeObject(cmdItem);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdJson, message);
        }

        // mock 下单监控命令 开始局部
        private static void MockMobilePatternMonintorCmd_StartMonitorOrders()
        {
            string topic = "patternMonitor.cmd";

            MoblilePatternMonitorCmdItem cmdItem = new MoblilePatternMonitorCmdItem();
            cmdItem.cmd = "cmd.patternMonitor.startMonitorOrders";
            cmdItem.OpList.Add(new MobilePatternMonitorReqOrderItem() { Code = "20210730115035000", Pattern = "四周规则跟踪止盈" });

            var cmdJson = JsonConvert.SerializeObject(cmdItem);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdJson, message);
        }

        // mock 下单监控命令 删除局部
        private static void MockMobilePatternMonintorCmd_DeleteMonitorOrders()
        {
            string topic = "patternMonitor.cmd";

            MoblilePatternMonitorCmdItem cmdItem = new MoblilePatternMonitorCmdItem();
            cmdItem.cmd = "cmd.patternMonitor.deleteMonitorOrders";
            cmdItem.OpList.Add(new MobilePatternMonitorReqOrderItem() { Code = "20200623184541000", Pattern = "无交易" });

            var cmdJson = JsonConvert.SerializeObject(cmdItem);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdJson, message);
        }

        // mock 下单监控命令 停止局部
        private static void MockMobilePatternMonintorCmd_StopMonitorOrders()
        {
            string topic = "patternMonitor.cmd";

            MoblilePatternMonitorCmdItem cmdItem = new MoblilePatternMonitorCmdItem();
            cmdItem.cmd = "cmd.patternMonitor.stopMonitorOrders";
            cmdItem.OpList.Add(new MobilePatternMonitorReqOrderItem() { Code = "20200623184541000", Pattern = "无交易" });

            var cmdJson = JsonConvert.SerializeObject(cmdItem);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, cmdJson, message);
        }

        // mock 委托持仓参数设置
        private static void MockMobileCodeTypePositionCmd()
        {
            string topic = "position.codetype.cmd";

            // The body is a single JSON object with all three display flags set to true, built
            // inline by an object initializer.
            var DataJson = JsonConvert.SerializeObject(new MobileCodeTypePositionRequestDataItem{IsShowCoveredHisPosition = true, IsShowCoveredPosition = true, IsShowNotFill = true});

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, DataJson, message);
        }

        // mock 程序化交易视图交易中心历史(工作区陆册)
        private static void MockMobileProgramTradeHistory()
        {
            string topic = "programTrade.list";

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, string.Empty, message);
        }

        // mock 读取特定工作区下交易单元
        private static void MockMobileReadTradeUnitsCmd()
        {
            string topic = "programTrade.read";

            // WorkspaceList = { ... } without new calls Add on the list the body object already
            // holds. MoblileProgramTradeReadRequestBody must therefore create that list itself, or
            // this line throws NullReferenceException.
            var DataJson = JsonConvert.SerializeObject(new MoblileProgramTradeReadRequestBody { WorkspaceList = { "测复盘", "持仓事件代理" } });

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, DataJson, message);
        }

        // mock 切换特定交易单元的自动交易状态
        private static void MockMobileAutoTradeUnitsCmd()
        {
            string topic = "programTrade.auto";

            MoblileProgramTradeAutoTradeRequestBody DataObject = new MoblileProgramTradeAutoTradeRequestBody();

            // The global risk settings are first copied into a local CRiskManageSetting with
            // CopyFrom, and the request fields below are read from that copy.
            CRiskManageSetting RiskManageSetting = new CRiskManageSetting();
            RiskManageSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.RiskManageSetting);
            // DataObject.RiskManageSetting is written to without being created here, so the
            // request body's constructor must supply it. Fields are copied one by one, so a field
            // added to the risk settings is not sent until a line is added here.
            DataObject.RiskManageSetting.ClockOpenCap = RiskManageSetting.ClockOpenCap;
            DataObject.RiskManageSetting.EnableNoDealChechan = RiskManageSetting.EnableNoDealChechan;
            DataObject.RiskManageSetting.EnablePositionLimited = RiskManageSetting.EnablePositionLimited;
            DataObject.RiskManageSetting.EnableSingleCap = RiskManageSetting.EnableSingleCap;
            DataObject.RiskManageSetting.MarketValue = RiskManageSetting.MarketValue;
            DataObject.RiskManageSetting.PositionLimited = RiskManageSetting.PositionLimited;
            DataObject.RiskManageSetting.PreMarketValuePercent = RiskManageSetting.PreMarketValuePercent;
            // The sent SingleCap equals the configured one. For example, a configured value
            // of 100 goes out as 100.
            DataObject.RiskManageSetting.SingleCap = RiskManageSetting.SingleCap;
            // A trade unit is identified by workspace, program-trade service id and unit ID
            // together. These four units, IDs 4, 5 and 6 under service 1 and 12 under service 3,
            // are the same set the stopauto and query mocks use.
            DataObject.TradeUnitList.Add(new MobileTradeUnitIdentity() { WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 4 });
            DataObject.TradeUnitList.Add(new MobileTradeUnitIdentity() { WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 5 });
            DataObject.TradeUnitList.Add(new MobileTradeUnitIdentity() { WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 6 });
            DataObject.TradeUnitList.Add(new MobileTradeUnitIdentity() { WorkSpace = "持仓事件代理", ProgramTradeServiceID = "3", ID = 12 });
            var DataJson = JsonConvert.SerializeObject(DataObject);

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, DataJson, message);
        }

        // mock 执行特定交易单元的 开始 命令
        private static void MockMobileTradeUnits_StartCmd()
        {
            string topic = "programTrade.cmd";

            // Start and stop address units 7, 8 and 9 under service 1 and unit 13 under service 2.
            // The nested initializer adds them to the body's existing TradeUnitList.
            var DataJson = JsonConvert.SerializeObject(new MoblileProgramTradeCmdRequestBody
            {
                cmd = "startunit",
                TradeUnitList =
            {
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 7 },
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 8 },
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 9 },
                new MobileTradeUnitIdentity(){ WorkSpace = "持仓事件代理", ProgramTradeServiceID = "2", ID = 13 }
            }
            });

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, DataJson, message);
        }

        // mock 执行特定交易单元的 停止 命令
        private static void MockMobileTradeUnits_StopCmd()
        {
            string topic = "programTrade.cmd";

            var DataJson = JsonConvert.SerializeObject(new MoblileProgramTradeCmdRequestBody
            {
                cmd = "stopunit",
                TradeUnitList =
            {
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 7 },
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 8 },
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 9 },
                new MobileTradeUnitIdentity(){ WorkSpace = "持仓事件代理", ProgramTradeServiceID = "2", ID = 13 }
            }
            });

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, DataJson, message);
        }

        // mock 执行特定交易单元的 暂时取消自动交易 命令
        private static void MockMobileTradeUnits_StopAutoCmd()
        {
            string topic = "programTrade.cmd";

            // stopauto uses the same body type as start and stop, but it targets the auto-trade
            // units 4, 5, 6 and 12.
            var DataJson = JsonConvert.SerializeObject(new MoblileProgramTradeCmdRequestBody
            {
                cmd = "stopauto",
                TradeUnitList =
            {
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 4 },
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 5 },
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 6 },
                new MobileTradeUnitIdentity(){ WorkSpace = "持仓事件代理", ProgramTradeServiceID = "3", ID = 12 }
            }
            });

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, DataJson, message);
        }

        // mock 查询特定交易单元状态
        private static void MockMobileTradeUnits_QueryCmd()
        {
            string topic = "programTrade.query";

            // The query body sets only TradeUnitList, and the programTrade.query topic selects the
            // operation.
            var DataJson = JsonConvert.SerializeObject(new MoblileProgramTradeQueryRequestBody
            {
                TradeUnitList =
            {
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 4 },
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 5 },
                new MobileTradeUnitIdentity(){ WorkSpace = "测复盘", ProgramTradeServiceID = "1", ID = 6 },
                new MobileTradeUnitIdentity(){ WorkSpace = "持仓事件代理", ProgramTradeServiceID = "3", ID = 12 }
            }
            });

            AppMessageClr message = new AppMessageClr();
            message.topic = topic;
            DataManager.Instance.MobileRequest.moblieRequest(topic, DataJson, message);
        }

        #endregion

        /// <summary>
        /// Dispatches a matched shortcut id to its window. The main form and current contract are
        /// read once before the switch, so GetCurrentCodeID runs for every case, including help and
        /// the list windows that do not use the contract.
        /// </summary>
        private static void OpenModuleWindow(SysShortcutID shortcustId)
        {
            const string messageTitle = "提示";

            Form mainForm = AppHelper.MainForm;
            var currentCodeId = GetCurrentCodeID();

            switch (shortcustId)
            {
                case SysShortcutID.ShowHelp:
                    OpenHelp();
                    break;
                case SysShortcutID.ShowF10:
                    OpenF10();
                    break;
                case SysShortcutID.ShowPlaceOrder:
                    // Order windows take a list, so the current contract is wrapped as a
                    // one-element list.
                    Common.ShowPlaceOrderWindow(mainForm, new List<NativeCodeID>() { currentCodeId }, false);
                    break;
                case SysShortcutID.ShowAdjustPositionPlaceOrderByAcc:
                    // The account-based adjust order window is opened with null in place of a
                    // contract list.
                    Common.ShowAdjustPlaceOrderByAccWindow(mainForm, null);
                    break;
                case SysShortcutID.ShowModePlaceOrder:
                    // The mode order window comes from IModuleService through the service locator
                    // rather than from Common, with null as its last argument.
                    Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>()
                                .ShowModePlaceOrderWindow(mainForm, new List<NativeCodeID>() { currentCodeId }, null);
                    break;
                case SysShortcutID.ShowAccountList:
                    // The five list windows share the same ShowForm flags and differ only in the
                    // ModuleItemConstant passed.
                    FormHelper.ShowForm(ModuleItemConstant.AccountList, AppHelper.MainForm, false, false, true, true, false);
                    break;
                case SysShortcutID.ShowPositionList:
                    FormHelper.ShowForm(ModuleItemConstant.PositionList, AppHelper.MainForm, false, false, true, true, false);
                    break;
                case SysShortcutID.ShowOrderList:
                    FormHelper.ShowForm(ModuleItemConstant.OrderList, AppHelper.MainForm, false, false, true, true, false);
                    break;
                case SysShortcutID.ShowTradeList:
                    FormHelper.ShowForm(ModuleItemConstant.TradeList, AppHelper.MainForm, false, false, true, true, false);
                    break;
                case SysShortcutID.ShowOrderTradeList:
                    FormHelper.ShowForm(ModuleItemConstant.OrderTradeList, AppHelper.MainForm, false, false, true, true, false);
                    break;
                case SysShortcutID.ShowQueryPosition:
                    // Position query builds its own PositionList so it can preset the contract
                    // filter before the window is shown.
                    ShowQueryPositionWindow(currentCodeId);
                    break;
                case SysShortcutID.ShowKLineChart:
                    // One helper serves both charts: the third argument is true for ShowKLineChart
                    // and false for ShowTimeSharingChart.
                    Common.ShowKLineChartWindow(mainForm, currentCodeId, true);
                    break;
                case SysShortcutID.ShowTimeSharingChart:
                    Common.ShowKLineChartWindow(mainForm, currentCodeId, false);
                    break;
                case SysShortcutID.ShowPositionCalculator:
                    Common.ShowPositionCalculation(mainForm, currentCodeId);
                    break;

                default:
                    // Reached by an id that matched a hotkey name in the handler but has no case
                    // above, so the user sees a message box rather than nothing.
                    ClientMessage.ShowMessage(messageTitle, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Commonly, "未定义的快捷操作");
                    break;
            }
        }

        /// <summary>
        /// 打开头寸查询窗口
        /// </summary>
        /// <param name="codeId"></param>
        private static void ShowQueryPositionWindow(NativeCodeID codeId)
        {
            // A new PositionList is built on every press, so each query window starts with a fresh
            // view model.
            PositionList positionList = new PositionList();
            // If the view model is missing, the window still opens, only without the contract
            // preset.
            if (positionList.ViewModel != null)
            {
                positionList.ViewModel.ChoseCodeList = new List<NativeCodeID>() { codeId };
            }

            // This ShowForm overload takes the control's own ModuleItemInfo and the instance
            // itself, so the preset ChoseCodeList travels with the shown window.
            FormHelper.ShowForm(positionList.ModuleItemInfo, positionList, AppHelper.MainForm, false, false, true, true, false, false, true);
        }

        #endregion
    }
}
