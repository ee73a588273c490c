/*
 * Gathers, behind one interface, the services that UI modules call: chart template storage and
 * board mapping, order-entry and position dialogs, strategy and pattern editors, permission
 * prompts, form hosting, and workspace and page queries. Results reach the caller in several ways:
 * return values, out and ref parameters, caller-supplied delegates and two events. The signature
 * of each member shows which of these carries its outcome. Several members return bool?, so
 * callers get a third, null outcome besides true and false. Owners are typed as Form, Control or
 * plain object, so the accepted owner type differs between otherwise similar dialogs.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using BriviVik;
using BriviVik.Entities;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.StrategyCreator;
using BriviVik.Modules.Services;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraGrid.Views.Grid;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Services.Model;
using ZenleTec.Services.Model.Authen;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using BriviVik.Modules.Model.Templates;
using BriviVik.Modules.Model;

namespace BriviVik.Common.Interface
{
    public interface IModuleService
    {
		/// <summary>
		/// The cover flag is false unless the caller passes it. The Guid half of the returned pair
		/// has the same type as the id that GetKChartTemplateData, GetKChartTemplateName and the
		/// board overload of UpdateKChartTemplateRelation take.
		/// </summary>
		KeyValuePair<Guid, string> SaveKChartTemplate(string name, KChartTemplateItemData data, bool cover = false);
        List<KChartTemplateIdAndName> GetKChartTemplateIdAndNames();
        /// <summary>
        /// Looks up a relation by category, exchange and classify text, with getParent true unless
        /// passed. The returned KChartRelationItem is the type the first
        /// UpdateKChartTemplateRelation overload accepts, so an item read here can be edited and
        /// handed back.
        /// </summary>
        KChartRelationItem GetKChartTemplateRelation(torsafen.NativeCategory category, torsafen.NativeExchange exchange, string classify, bool getParent = true);
        void UpdateKChartTemplateRelation(KChartRelationItem item);
        /// <summary>
        /// This is the board-keyed counterpart of the lookup above: a QuotesType maps to one Guid,
        /// again with getParent defaulting to true. The second UpdateKChartTemplateRelation
        /// overload takes the same QuotesType together with a Guid.
        /// </summary>
        Guid GetMapKChartTemplateID(QuotesType board, bool getParent = true);
        void UpdateKChartTemplateRelation(QuotesType board, Guid kchartTmplId);
        KChartTemplateItemData GetKChartTemplateData(Guid id);
        string GetKChartTemplateName(Guid id);
        /// <summary>
        /// Takes the Guid of the template in use and returns only a bool, so the caller gets no
        /// template id back from this call.
        /// </summary>
        bool ShowKChartTemplateManager(Guid currentTemplateId);

        void ProcessCrosshairForm(Form mdiParent);
        void ShowSysSettings(ModuleItem moduleItem);
        void ShowTacticEditor(string code, string author, bool isFloat = false);
        /// <summary>
        /// 显示配置逻辑表
        /// </summary>
        bool ShowScreenModifyLogicalUC(string title, string content, out string result,
            Action<string, System.ComponentModel.CancelEventArgs> okAction);

        List<CTacticSetting> GetNewTacticSettings(List<CTacticSetting> settings, bool getDepend);
        /// <summary>
        /// Returns a list of strategy keys. The three StrategyKeyCollection arguments share one
        /// type, so only their position (empty, third, invisible) tells them apart in a call.
        /// </summary>
        List<torsafen.CNativeStrategyKey> ReadUserTacticIDList(List<CTacticSetting> listTactics, bool signedExport, StrategyKeyCollection listEmptyCodes, StrategyKeyCollection listThirdCodes, StrategyKeyCollection listInvisibleCodes);
        
        void ShowF10Details(torsafen.NativeCodeID codeId, bool isFloat = false);
        /// <summary>
        /// Both SyncBatchCompile overloads take the same function and formula lists. This one
        /// receives feedback through an Action&lt;string&gt;; the other takes a CompilerTacticsSpi
        /// object and an optional author.
        /// </summary>
        void SyncBatchCompile(List<CFuncModel> lsFuncs, List<CFuncModel> lsFormulars,Action<string> callTipAction);
        void SyncBatchCompile(List<CFuncModel> lsFuncs, List<CFuncModel> lsFormulars, ZenleTec.Services.Model.NativeSpi.CompilerTacticsSpi spi, string author = "" );
        void BeginUpdateDocumentList(List<CFuncModel> listTactics);
        /// <summary>
        /// Takes no arguments, so it cannot be told which list BeginUpdateDocumentList received;
        /// any link between the two calls lies with the implementation.
        /// </summary>
        void EndUpdateDocumentList();
        /// <summary>
        /// The event source is a three-level map: an outer string key, an inner string key, then a
        /// list of strings.
        /// </summary>
        void ShowGeneralEventSend( Dictionary<string, Dictionary<string, List<string>>> dtEventSource);
        /// <summary>
        /// The parameter is typed System.ComponentModel.Component, so any component, a grid view
        /// included, can be passed without a cast.
        /// </summary>
        void InitGeneralEventView(Component gvParams);

        void ShowRegistSimulator();
        /// <summary>
        /// Plain EventHandler: subscribers receive only the sender and an EventArgs, with no
        /// payload of their own.
        /// </summary>
        event EventHandler RegistSimulatorEvent;

        /// <summary>
        /// Takes and returns a CPatternHighFreqParamSetting. ReqHighFreqOrder takes a setting of
        /// that same type along with the orders and answers with a string.
        /// </summary>
        CPatternHighFreqParamSetting ShowHighFreqParamSetting(Form owner, CPatternHighFreqParamSetting setting);
        string ReqHighFreqOrder(List<torsafen.FutureBiz.PlaceOrder> orders, CPatternHighFreqParamSetting setting);

		void ShowPortfolioReportSelect(CombiRptLoadDataArgs loadDataArg);
		void ShowCapitalCurveSelectDlg(List<CapitalCurveDataSourceItem> dataSourceList);
        void ShowNewPortfolioReportImportData(List<torsafen.NativeTradeAccountID> lsAccounts, List<torsafen.NativeCodeID> lsCodeIDs, torsafen.NativeTradingDataReqFlag reqFlag);
        void ShowNewPortfolioReportImportDir(PortfolioReportNewReportInfo info);
		/// <summary>
		/// bCreate is false unless passed. ShowOnlyPortfolioReport takes the same
		/// CombiRptLoadDataArgs without that flag.
		/// </summary>
		void ShowNewPortfolioReport(CombiRptLoadDataArgs loadDataArg, bool bCreate = false);

        /// <summary>
        /// Returns bool?, so callers need a branch for null as well as for true and false.
        /// CheckShowWechatSubScribe has the same return shape.
        /// </summary>
        bool? IsWechatSubScribed(string social);
        void ShowWechatSubScribe(Form ower);
		bool? CheckShowWechatSubScribe(Form ower, string social);
		void ShowBindWechart(Form ower);
		void ShowWarnDlg(Form ower);
		void ShowOnlyPortfolioReport(CombiRptLoadDataArgs loadDataArg);

		/// <summary>
		/// 显示超级下单窗口
		/// </summary>
		void ShowSuperOrderForm(Form owner, torsafen.NativeCodeID? codeId = null);
		void ShowCompositionCalcForm(object ownerElement, List<torsafen.NativeCodeID> codeIdList = null);
		void ShowCoverPosition(object ownerElement, torsafen.NativeCodeID codeId, PositionSizeEntity pse = null);
		void ShowQuickOrder(Control owner, torsafen.NativeCodeID codeID, double price, bool isBuy);
		/// <summary>
		/// This overload and the next one both make their second parameter optional. A call with
		/// only the owner, or with a bare null second argument, therefore matches both and fails to
		/// compile as ambiguous. Pass a typed NativeCodeID? or List&lt;NativeCodeID&gt; instead.
		/// </summary>
		void ShowPlaceOrder(object ownerElement, torsafen.NativeCodeID? codeId = null, bool setCover = false);
		void ShowPlaceOrder(object ownerElement, List<torsafen.NativeCodeID> lsCodes = null, bool setCover = false);
		/// <summary>
		/// No defaults here: a Form owner, a nullable code, an open price and the isBuy flag must
		/// all be given.
		/// </summary>
		void ShowPlaceOrder(Form owner, torsafen.NativeCodeID? codeId, double openPrice, bool isBuy);
		/// <summary>
		/// value is a double? that defaults to null, so an omitted value stays distinct from zero.
		/// </summary>
		void ShowPlaceOrder(Form owner, List<PositionSizeEntity> ps, EPositionOperater po, double? value = null);
		void ShowMarginOrder(object ownerElement, torsafen.NativeCodeID? codeId = null);
		void ShowBatchOrder(object ownerElement, List<torsafen.NativeCodeID> codeIdList);
		void ShowNormalPlaceOrderWindow(Object ownerElement,  torsafen.NativeCodeID codeId);
		void ShowAdjustPositionPlaceOrderByCodeIDWindow(Object ownerElement, torsafen.NativeCodeID codeId);
		void ShowAdjustPlaceOrderByAccWindow(Object ownerElement, List<torsafen.NativeTradeAccountID> tradeAccList);
		void ShowAddToBatchOrder(Object ownerElement, List<torsafen.NativeCodeID> codeIdList);
		List<torsafen.NativeCodeID> AddToBatchOrder(List<BoCP> codeIdList, object owner, bool IsSyncDirect, bool isDefWeight);
		void ShowCommoditySetting(Form owner, torsafen.NativeCodeID codeId);
		void ShowCalculator(object ownerElement, torsafen.NativeCodeID codeID);
		void ShowQueryPosition(object ownerElement, List<torsafen.NativeCodeID> codeIdList);
		/// <summary>
		/// The first two overloads differ only in the element type of their list,
		/// PositionSizeEntity or PmVolumnData. A bare null for that list is therefore ambiguous
		/// between them.
		/// </summary>
		void ShowModePlaceOrderWindow(object ownerElement, List<PositionSizeEntity> positions, CPatternItem patternItem,string strResetSide);
		void ShowModePlaceOrderWindow(object ownerElement, List<PmVolumnData> pmVolumns,CPatternItem patternItem, string strResetSide);
		void ShowModePlaceOrderWindow(Object ownerElement, List<torsafen.NativeCodeID> codeIds, List<torsafen.NativeTradeAccountID> tradeAccIDs);
		/// <summary>
		/// isOrderJumpAccount is true unless passed, unlike most optional flags in this interface,
		/// which default to false.
		/// </summary>
		void ShowModePlaceOrderWindow(Object ownerElement, List<torsafen.NativeCodeID> codeIds, List<torsafen.NativeTradeAccountID> tradeAccIDs, CPatternItem patternItem, bool isOrderJumpAccount = true);
		void ShowCloneModePlaceOrder(PatternUnitModel patternUnit, CPatternItem patternItem);
		void ShowChangePriceModePlaceOrder(Object ownerElement, OrderTradeEntity orderEntity, double price, bool bShowParam, CPatternItem patternItem);
		void ShowAppendPriceModePlaceOrder(Object ownerElement, OrderTradeEntity orderEntity, CPatternItem patternItem);
		void ShowComprehensiveQuery(torsafen.NativeTradeAccountID choseTradeAcc);
		/// <summary>
		/// Takes the code as a long rather than a NativeCodeID, as ShowRelatedQuotesType and the
		/// quote mark members do. isKLine defaults to true, and a Form is returned.
		/// </summary>
		Form ShowTradeChart(long codeId, bool isKLine = true);
		void ShowRelatedQuotesType(long codeId, bool closeWhenNotFound = false);
		Form ShowCustomIndexCode(Form owner, string indexKey);
		void ShowQuotesMarks(List<long> codeIDs);
		void ShowQuotesMarksClear(List<long> codeIDs);
		void ActivateQuotesType(QuotesType quotesType, torsafen.NativeCodeID codeID);
		void ActivateQuotesType(QuotesType quotesType);
		void OpenQuotesPage(QuotesType quotesType, torsafen.NativeCodeID codeID);
		void ShowAccountPosition(List<torsafen.NativeCodeID> codeIdList);

		/// <summary>
		/// checkedCodeIDList is passed by ref, so the callee can replace the caller's list
		/// variable. Read the variable again after the call rather than keeping an earlier
		/// reference to the list.
		/// </summary>
		DialogResult ShowContractTree(object control, ref List<torsafen.NativeCodeID> checkedCodeIDList);
		/// <summary>
		/// Returns a Form and also hands back the confirm control through the out parameter. C#
		/// requires the callee to assign that parameter before returning normally.
		/// </summary>
		Form ShowConfirmPlaceOrder(object viewModel, PlaceOrderPane placeOrderPane, out IConfirmPlaceOrder confirmOrderUc);
		void ShowKChartUserControl(TradeUnitModel tradeuit, ZenleTec.Services.Model.GoodsProperty.eTradeQuoteType quoteType = ZenleTec.Services.Model.GoodsProperty.eTradeQuoteType.ByGoodsSetting, bool withUnit = false);
		/// <summary>
		/// The caller supplies order creation as a Func from CreateTmpPatternOrderParams to string;
		/// tactics and account bindings are passed in as lists.
		/// </summary>
		void ShowPatternOrderCreator(bool bBatch, List<CTacticSetting> tactics, List<CTradeUnitAccountBinding> accounts, Func<CreateTmpPatternOrderParams, string> orderFunc);
		CFuncModel ShowStrategyCreator(List<CTacticSetting> tactics, CStrategyCreatorItem changeItem);
		/// <summary>
		/// CreatedAction is optional and null by default, so any invocation of it needs a null
		/// check. autoReCreate is false unless passed.
		/// </summary>
		void ShowPatternCreator(string name, string author, bool autoReCreate = false, Action<CPatternItem> CreatedAction = null);
		/// <summary>
		/// 联系我们窗口: contactType 为联系类别, mail 为预填的邮件内容
		/// </summary>
		void ShowContactUsWindow(string contactType, string title, MailSentContent mail);
		/// <summary>
		/// 显示策略监控视图
		/// </summary>
		void ShowPatternMonitor();
		/// <summary>
		/// 显示策略监控视图窗口
		/// </summary>
		void ShowUserPatternMonitor();
		/// <summary>
		/// 显示帐户管理界面
		/// </summary>
		void ShowAccountPages();
		event EventHandler<SelectedPageEventArgs> SetSelectPageEvent;
		void ActiveOnAccountPage(int tabIndex, int childIndex);
		/// <summary>
		/// 显示高频策略监控视图
		/// </summary>
		void ShowPatternHighFreqMonitor();
		/// <summary>
		/// 显示高频策略监控视图窗口
		/// </summary>
		void ShowUserPatternHighFreqMonitor();
		/// <summary>
		/// Both login members return bool?. Their last flag is named notShowLogout here and
		/// noShowLogout in the next member, so named arguments differ between the two calls.
		/// </summary>
		bool? ShowGeneralLogin(Form ower, bool isTop = false, bool notShowLogout = false);
		bool? ShowFormulaPlatformLogin(Form ower,bool isTop = false,bool noShowLogout = false);

		/// <summary>
		/// 显示公式策略参数设置窗口
		/// </summary>
		List<CTacticSetting> ShowTacticParamSettingUC(Form parentForm, string title, List<CTacticSetting> Setting, bool useNameDesc = false);

		/// <summary>
		/// Takes the same parent, title and settings inputs as ShowTacticParamSettingUC, without
		/// the useNameDesc option, and returns the same List&lt;CTacticSetting&gt;.
		/// </summary>
		List<CTacticSetting> ShowTacticWarningSettingUC(Form parentForm, string title, List<CTacticSetting> Setting);
		bool ShowParamSettingUC(CTacticSetting Setting, bool ShowIsMustCol);

		List<GoodsSettingModel> ShowDataSourceSetting(object oUC, List<TradeGoodsModel> lsGoodsModels, string unitName);
		void ShowOptimizeCopySetting(COptimizeRptArgs task);
		/// <summary>
		/// Returns void; results reach the caller only through applyAction, which receives an
		/// EnableBatchSettingModel, a GoodsSettingModel and a CProgramTradeSetting.
		/// </summary>
		void ShowBatchSetting(string title, GoodsSettingModel setting, CProgramTradeSetting unitsetting, Action<EnableBatchSettingModel, GoodsSettingModel, CProgramTradeSetting> applyAction);
		/// <summary>
		/// Also returns void; applyAction receives a double and a list of account rate settings.
		/// </summary>
		void ShowAccountManager(string title, List<CTradeUnitStrategyTradeSetting> settings, torsafen.NativeImportSetting importSetting, Action<double, List<CTradeUnitAccountRateSetting>> applyAction);
		/// <summary>
		/// 显示公式参数设置窗口
		/// </summary>
		CTacticParamPopSettingResult ShowTacticParamPopSetting(string tacticname, string paramName, torsafen.NativeTBLDataType paramType, string paramDesc, string paramValue, List<string> paramEnums, bool valuereadonly = false);

		/// <summary>
		/// qryResult, comdid and account are optional. The returned PrivilegeQryResult is the type
		/// CheckPermissionDoPickStock accepts, so a result already obtained can be passed on there
		/// instead of null.
		/// </summary>
		PrivilegeQryResult QryPermissionAndPrompt(torsafen.NativePrivilegeType privilege, bool isSoftPrivilege = false, PrivilegeQryResult qryResult = null, string comdid = "", string account = ""); 
		void CheckPermissionDoPickStock(Action action, PrivilegeQryResult privilege = null);
		/// <summary>
		/// lessDay defaults to -1 when omitted.
		/// </summary>
		void ShowNoPermissionPrompt(bool bNoSoftPermission, torsafen.NativePrivilegeType privilegeType, string comdid = "", string account = "",int lessDay = -1);
		void ShowNeedBuyCloudPermissionPrompt(Form owner, ZenleTec.Modules.Entities.Account.TradeCloudJumpArgs args);

		/// <summary>
		/// Both parameters are optional: title has a fixed default string, and fm is null when
		/// omitted.
		/// </summary>
		bool ShowWarningOnStartAutoTradeView(string title = "自动交易", Form fm = null);
		void ShowTradeRiskManagerView(Form fm = null);                                                         // 交易风控对话框

		/// <summary>
		/// Defaults to non-high-frequency items and to the ERuleVisual_Trade visual type, and
		/// returns a single CPatternItem.
		/// </summary>
		CPatternItem ShowPatternItemsSelectUC(CPatternItem currentItem, bool isHighFreq = false, torsafen.NativeRuleVisualType visualType = torsafen.NativeRuleVisualType.ERuleVisual_Trade);

		bool ShowPatternSettingUC(CPatternItem patternItem, CPatternSet set, bool bReadOnly = false);

		/// <summary>
		/// 交互式 更改策略参数
		/// </summary>
		bool ShowPatternParamSettingUC(CPatternItem patternItem, List<CTacticSetting> lsSettings, out bool sideChanged, bool ShowAllParam, bool showVolumeParam = false, Form fm = null, bool hideSideParam = false);

		void ShowTradeLogin();            // 显示交易登录界面
		/// <summary>
		/// 追加显示自动交易下单工具
		/// </summary>
		void AppendAutoTradeOrderConfirm(TradeUnitOrderConfirmModel model);

		void ShowAutoTradeOrderConfirmView();

		void ShowPickStockResultDetail(StockSelectResultDetailModel detailModel);																  // 显示选股结果详情
		ScreenGoodsAppendSubModel ShowGoodsAppendSubView();        // 显示选股过滤表达式界面，并且返回选股范围过滤模型

		/// <summary>
		/// 通过选股过滤表达式对象和集合标的Model转换为集合标的Model
		/// </summary>
		List<GoodsSettingModel> GetAppendSubGoodsSettingModel(List<ZenleTec.Services.Model.GoodsProperty.DataRange> lsTerms, List<GoodsSettingModel> lsDefaultSettings);
		/// <summary>
		/// 显示合约里的指定交易单元
		/// </summary>
		/// <param name="title">显示标题</param>
		/// <param name="resultType">显示类型<值,索引>,输出结果类型</param>
		/// <param name="lsPairs">交易管理交易单元列表数据</param>
		List<TradeUnitIDNamePair> ShowApplyToTradeUnitsView(string title, ref EAddType resultType, List<TradeUnitIDNamePair> lsPairs, bool bTactic, EAddType addType = EAddType.Add, bool bAddVisible = true);// 显示选数据应用到指定交易单元界面

		bool ShowTacticExportPwd(string title, Func<string, string> checkFunc);


		void ShowBasicDataQueryResult();// 显示策略交易-基础数据选股结果对话框
		void ShowBasicDataClean();                                       // 显示基础数据组件-清空基础数据

		bool RemoveUserFormular(string code, string author);            // 删除自定义公式
		/// <summary>
		/// 对话框形式持仓查询窗口
		/// </summary>
		DialogResult ShowDialogQueryPosition(object ownerElement, EShowTradeAccountMode showTradeAccountMode, ref List<PositionSizeEntity> psList);

		/// <summary>
		/// 显示合约表达式视图 (表达式加入搜索)
		/// </summary>
		void ShowInsertGoodsTactic(ESearchType searchType, string searchCode, bool bHaveTactic, bool isModalDlg, bool bIgnoreOther = false);
		
		/// <summary>
		/// 平仓提示
		/// </summary>
		/// <param name="title">标题</param>
		/// <param name="msg">提示内容</param>
		/// <param name="owner">父容器</param>
		/// <param name="bAllVisible">是否都显示</param>
		ECoverPromptResult ShowCoverPromptUC(string title, string msg, Form owner, bool bAllVisible = true);

		#region Open forms
		/// <summary>
		/// 以窗口对话框或非对话框形式显示模块窗口，并设置窗口属性
		/// </summary>
		Form ShowForm(ModuleItem moduleItem, IUserControl uc, Form owner = null, bool isShowDialog = false, bool isSetMDI = false
			, bool showMinimizeBox = true
			, bool showMaximizeBox = true
			, bool confirmClose = false);		
		/// <summary>
		/// DialogUserControl returns a DialogResult and ShowUserControl returns a Form. The
		/// CreateUserControlForm overloads return a Form from either FormOptions or an owner plus
		/// an isDialog flag that is false unless passed.
		/// </summary>
		DialogResult DialogUserControl(UserControl userControl, FormOptions formOptions);
		Form ShowUserControl(UserControl userControl, FormOptions formOptions);
		Form CreateUserControlForm(UserControl userControl, FormOptions formOptions);
		Form CreateUserControlForm(UserControl userControl, Form owner, bool isDialog = false);
		/// <summary>
		/// 显示频道促销弹出窗口
		/// </summary>
		/// <param name="typeKeyList">类型-关键词</param>
		bool CheckShowPromotion(List<Tuple<string, string>> typeKeyList);
		/// <summary>
		/// The ID is one of the ModuleUserControlID values declared beside IUserControl.
		/// </summary>
		UserControl GetUserControl(ModuleUserControlID userControlID);
		bool MaximizeOrRestoreModule(IUserControl uc);
		void CloseModule(IUserControl uc);
		#endregion


		#region Open workspace
		/// <summary>
		/// 获取系统空间的名称集合
		/// </summary>
		HashSet<string> GetOpendSpacesWithSystemFlag(bool bSystem);
		/// <summary>
		/// 获取当前工作空间的模块集合
		/// </summary>
		Dictionary<string, List<T>> GetDTSpaceModuleList<T>() where T : class;
		/// <summary>
		/// Values are lists of object, so callers must cast each entry to use it.
		/// </summary>
		Dictionary<string, List<object>> GetDTTradeUnitServices();
		bool IsCurrentPageModuleSystem();
		bool IsCurrentPageModuleCanModify();
		/// <summary>
		/// Constrained to class, unlike GetModuleList&lt;T&gt; and GetPageModuleList&lt;T&gt;,
		/// which accept any T.
		/// </summary>
		List<T> GetCurrentPageModuleList<T>(object view) where T : class;
		List<T> GetModuleList<T>(string workspaceName);
		List<T> GetPageModuleList<T>(object page);
		List<ISearchItem> GetFunctionSearchItems();
		void InvokeFunction(object functionObject);
		void LoginAllSavedTradeUsers(bool isOnlyLoginCheckedUsers = false);
		void LogoutAllTradeUsers();
		/// <summary>
		/// ShowDocument and ShowDockDocument share the same parameter list, so only the method name
		/// decides which one is called.
		/// </summary>
		void ShowDocument(UserControl userControl, string documentType, object viewModel, ModuleItem moduleItem);
		void ShowDockDocument(UserControl userControl, string documentType, object viewModel, ModuleItem moduleItem);
		void OpenPage(string workspaceName);
		/// <summary>
		/// notPop and isCloseNotPopSave have no defaults, so every caller states them.
		/// </summary>
		void SaveWorkspace(Form formPage, bool notPop);
		void SetWorkspaceFlag(Form formPage, bool isCloseNotPopSave);
		#endregion

		int OneTimeOpenKChartLimit { get; }

		/// <summary>
		/// The mode is one of the two QuotesTypeResultMode values. The picked text comes back
		/// through the out string, alongside the bool return.
		/// </summary>
		bool ShowQuotesTypesDialog(Form owner, QuotesTypeResultMode quotesTypeResultMode, string locatekey, out string result);
		bool ShowBasicDataSelectDialog(Form owner, string locatekey, out string result);
		/// <summary>
		/// Takes a control factory and three ints: a total count, a start index and a page maximum.
		/// </summary>
		void ShowMultiKLine(ModuleItem moduleItem, IControlFactory factory, int total, int startIndex, int pageMax);
	}
}
