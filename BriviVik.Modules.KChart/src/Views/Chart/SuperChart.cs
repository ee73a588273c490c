/*
 * Hosts either a K-line chart or a time-sharing chart for one contract, creates each child lazily,
 * and swaps which one is its content when Return is pressed. It keeps the current code, quotes
 * list, quote type, ganged flag and K-line template relation on itself and pushes them into the
 * active child, so a switch carries them over. Loading runs in this order: privilege check,
 * InitKLineData (per-code settings file or default template relation), LoadWorkspaceSetting, then
 * title, theme and key listening. Form keys and both children's key events all reach
 * SuperChart_KeyDown. Page turning is delegated to an optional IPageTurnPolicy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Templates;
using BriviVik.Modules.Entities;
using torsafen;
using BriviVik.Modules.Common.Interface;
using ZenleTec.Services;
using ZenleTec.Services.Authen;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities.Tactic;
using BriviVik.Modules.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public partial class SuperChart : BaseUserControl, ICanPageTurn, ISuperChart, IWorkspacePart
    {
        /// <summary>
        /// When this is null, CanTurn is false and PageDown and PageUp return without doing
        /// anything.
        /// </summary>
        public IPageTurnPolicy PageTurnPolicy { get; set; }

        #region ICanPageTurn 成员

        bool ICanPageTurn.CanTurn
        {
            get { return PageTurnPolicy != null; }
        }

        void ICanPageTurn.PageDown()
        {
            if (PageTurnPolicy == null || PageTurnPolicy.IsTurning) return;
            PageTurnPolicy.PageDown();
        }

        void ICanPageTurn.PageUp()
        {
            if (PageTurnPolicy == null || PageTurnPolicy.IsTurning) return;
            PageTurnPolicy.PageUp();
        }

        bool ICanPageTurn.IsTurning
        {
            get { return PageTurnPolicy.IsTurning; }
        }

        #endregion

        /// <summary>
        /// 是否使用自身的环境配置，默认false；如果调用者另行设置，主要用于大盘页面翻页，由于大盘页面翻页时，会把每个k线都插入到workspace中
        /// 主要是用于策略分析处
        /// </summary>
        private bool isUseWsSettings = false;

        /// <summary>
        /// Only children that already exist get the flag from this setter. InitKLineData and
        /// LoadWorkspaceSetting read it to decide whether to load the per-code settings file and to
        /// push CurCodeID into the child.
        /// </summary>
        public bool IsUseWsSettings
        {
            get { return isUseWsSettings; }
            set
            {
                isUseWsSettings = value;
                if (kLineChartInstance != null)
                {
                    kLineChartInstance.ViewModel.IsUseWsSettings = IsUseWsSettings;
                }
                if (timeSharingChartInstance != null)
                {
                    timeSharingChartInstance.ViewModel.IsUseWsSettings = IsUseWsSettings;
                }
            }
        }

        /// <summary>
        /// When useExternalTemplate is true, InitKLineData uses this module item in place of the
        /// per-code settings file.
        /// </summary>
        readonly ModuleItem template = null;

        readonly bool
        useExternalTemplate = false;

        /// <summary>
        /// When true, SetTitle returns at once, so neither child's title is updated.
        /// </summary>
        public bool IgnoreTitle = false;

        /// <summary>
        /// KLineChart是否已经初始化了数据，通过配置调整大小，配置合约播放时
        /// KLineChart可能会要多次初始化数据
        /// </summary>
        private bool isInitKLineData = false;

        /// <summary>
        /// Set by Init and flipped by SwitchKLineOrTimeSharingChart. Every "active child" branch in
        /// this class reads it.
        /// </summary>
        public bool IsKLineChart { get; private set; }

        /// <summary>
        /// tab页中快捷键切换fenshik和kline用到的合约
        /// </summary>
        private torsafen.NativeCodeID curCodeID;

        /// <summary>
        /// A code that is empty or whitespace is stored but not pushed on. For the K-line child,
        /// SetKChartRelationItem runs first so that the template data is bound to the new code
        /// before ChangeCodeIDExecute reloads the chart. Children not yet created are skipped; a
        /// child created later copies CurCodeID when it is built.
        /// </summary>
        public torsafen.NativeCodeID CurCodeID
        {
            get { return curCodeID; }
            set
            {
                curCodeID = value;
                if (!string.IsNullOrWhiteSpace(curCodeID.code))
                {
                    if (kLineChartInstance != null)
                    {
                        SetKChartRelationItem(this.kChartRelation, curCodeID);

                        kLineChartInstance.ViewModel.ChangeCodeIDExecute(curCodeID, false);
                    }
                    if (timeSharingChartInstance != null)
                    {
                        timeSharingChartInstance.ViewModel.ChangeCodeIDExecute(curCodeID);
                    }
                }
            }
        }

        /// <summary>
        /// Kept here so SwitchKLineOrTimeSharingChart can hand the same list to the newly active
        /// child.
        /// </summary>
        private IList<TickDeepLevelModel> quotesList = null;

        /// <summary>
        /// This field and templateItemData are assigned together by SetKChartRelationItem and
        /// passed to the K-line child's LoadWorkspaceSetting.
        /// </summary>
        private KChartRelationItem kChartRelation = null;

        private KChartTemplateItemData templateItemData = null;

        private QuotesType quotesType;

        /// <summary>
        /// 是否后台报价
        /// </summary>
        public bool IsQuote { get; set; }

        /// <summary>
        /// Only the K-line child receives the value here. The time-sharing child gets QuotesType in
        /// Init and when the view switches.
        /// </summary>
        public QuotesType QuotesType
        {
            get { return quotesType; }
            set
            {
                quotesType = value;
                if (kLineChartInstance != null)
                {
                    kLineChartInstance.ViewModel.QuotesType = quotesType;
                }
            }
        }

        private KChartGraphUserControl kLineChartInstance;

        /// <summary>
        /// Builds the K-line child on first access. The view model is attached before the UI action
        /// and registrations. The getter also subscribes to code changes, the init callback and key
        /// events, and adds the view model to the ganged list. The constructor that takes a ready
        /// instance fills the field directly, so this creation and these subscriptions are skipped
        /// for that instance.
        /// </summary>
        public KChartGraphUserControl KLineChartInstance
        {
            get
            {
                if (kLineChartInstance == null)
                {
                    var viewModel = new KChartGraphUserControlModel(ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IGoodsSettingService>());
                    viewModel.DiplayMode = EKChartDisplayMode.Single;
                    // The child starts with whatever code this control holds at that moment. The
                    // constructors therefore set curCodeID before calling Init.
                    viewModel.CurCodeID = CurCodeID;

                    kLineChartInstance = new KChartGraphUserControl();
                    kLineChartInstance.SetViewModel(viewModel);
                    viewModel.RegUIAction(new KChartFormAction(kLineChartInstance));
                    viewModel.RegInstance();
                    viewModel.RegWindow(null, "K线");

                    kLineChartInstance.ViewModel.CodeIDChanged += KlineViewModel_CodeIDChanged;

                    kLineChartInstance.KLineChart.KLineInited = this.KLineInited;

                    kLineChartInstance.NewKeyDown += SuperChart_KeyDown;    //在kchart窗口快捷键处理

                    if (ViewModel != null)
                    {
                        ViewModel.SubGangedViewModelList.Add(kLineChartInstance.ViewModel);
                    }
                }

                return kLineChartInstance;
            }
        }

        /// <summary>
        /// Set only by the constructor that takes a code and navigate time. It is read once, when
        /// the time-sharing child is created.
        /// </summary>
        private DateTime? navigateTime;

        private TimeSharingChart timeSharingChartInstance;

        /// <summary>
        /// Builds the time-sharing child on first access and wires its code, date, key and term
        /// events. A term change from it is forwarded to the K-line child only if that child
        /// already exists.
        /// </summary>
        public TimeSharingChart TimeSharingChartInstance
        {
            get
            {
                if (timeSharingChartInstance == null)
                {
                    timeSharingChartInstance = new TimeSharingChart(this.CurCodeID, this.navigateTime);

                    timeSharingChartInstance.ViewModel.CodeIDChanged += TimeSharingViewModel_CodeIDChanged;

                    timeSharingChartInstance.ViewModel.DateChanged += ViewModel_DateChanged;

                    timeSharingChartInstance.NewKeyDown += SuperChart_KeyDown;

                    timeSharingChartInstance.ChangeTermAction += this.ChangeTerm;

                    if (ViewModel != null)
                    {
                        ViewModel.SubGangedViewModelList.Add(timeSharingChartInstance.ViewModel);
                    }
                }

                return timeSharingChartInstance;
            }
        }

        private object lockHelper = new object();

        /// <summary>
        /// Copied to the K-line view model in InitKLineData. That runs at load time, so it can be
        /// set after Init.
        /// </summary>
        private bool isLoadTacticList;

        /// <summary>
        /// False only for a caller-supplied K-line instance. In that case InitKLineData skips the
        /// default relation lookup and InitDataByDefault.
        /// </summary>
        private bool isLoadDefatulSetting = true;

        /// <summary>
        /// K线是否已在初始化时载入了工作区配置
        /// </summary>
        private bool kchartLoadedWorkspaceSetting;

        #region 十字光标相关

        /// <summary>
        /// 是否显示十字光标
        /// </summary>
        public bool ShowCrossHair
        {
            // On the time-sharing branch, reading TimeSharingChartInstance creates that child if
            // it does not exist yet.
            get
            {
                TradeChart tradeChart;
                if (!IsKLineChart)
                {
                    tradeChart = TimeSharingChartInstance.TradeChart;
                }
                else
                {
                    tradeChart = KLineChartInstance.KLineChart?.tradeChart;
                }

                if (tradeChart == null)
                {
                    return false;
                }
                else
                {
                    return tradeChart.ShowCrossHair;
                }
            }
        }

        /// <summary>
        /// 十字光标改变事件
        /// </summary>
        public event CrosshairIndexChangedDelegate CrosshairIndexChanged;

        /// <summary>
        /// Does nothing when there are no subscribers. The time is carried as XValue.
        /// </summary>
        public void RaiseCrosshairIndexChanged(double time)
        {
            if (CrosshairIndexChanged != null)
            {
                CrosshairIndexChanged(this, new CrosshairIndexChangedEventArgs() { XValue = time });
            }
        }

        /// <summary>
        /// 控件内部鼠标单击事件
        /// </summary>
        public event ChartClickDelegate ChartClick;

        /// <summary>
        /// Uses the same argument type as the crosshair event, with the clicked time in XValue.
        /// </summary>
        public void RaiseChartClick(double time)
        {
            if (ChartClick != null)
            {
                ChartClick(this, new CrosshairIndexChangedEventArgs() { XValue = time });
            }
        }

        public delegate void ChartClickDelegate(object sender, CrosshairIndexChangedEventArgs e);

        #endregion
        /// <summary>
        /// Returns null if the base view model is of another type.
        /// </summary>
        public BriviVik.Modules.Common.ViewModels.BaseGangedViewModel ViewModel
        {
            get
            {
                return base.ViewModel as BriviVik.Modules.Common.ViewModels.BaseGangedViewModel;
            }
            private set
            {
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// 初始化超级K线实例或分时图实例
        /// </summary>
        public SuperChart()
        {
            InitializeComponent();

            // The view model has to exist before Init creates a child, because each lazy getter
            // adds the child's view model to SubGangedViewModelList only when ViewModel is not
            // null.
            this.ViewModel = new BriviVik.Modules.Common.ViewModels.BaseGangedViewModel(this);

            //启动主题变更侦听
            UseThemeChanged = true;

            // Only the quote constructor, which brings its own template, sets this true. With
            // IsUseWsSettings on, InitKLineData otherwise reads the per-code settings file.
            useExternalTemplate = false;
        }

        /// <summary>
        /// 初始化超级K线或分时图
        /// </summary>
        /// <param name="isKLine"></param>
        public SuperChart(bool isKLine)
            : this()
        {
            Init(isKLine);
        }

        /// <summary>
        /// 初始化超级K线或分时图
        /// </summary>
        /// <param name="isKLine"></param>
        public SuperChart(bool isKLine, NativeCodeID codeID, KChartRelationItem relationItem = null)
            : this()
        {
            // The relation and code are set before Init, so the K-line child copies this code when
            // it is created.
            this.SetKChartRelationItem(relationItem, codeID);
            Init(isKLine);
        }

        public SuperChart(NativeCodeID codeID, DateTime? navigateTime)
            : this()
        {
            // Fields are written directly because no child exists yet. Init(false) then builds the
            // time-sharing chart with this code and time.
            this.curCodeID = codeID;
            this.navigateTime = navigateTime;
            Init(false);
        }

        public SuperChart(bool isKLine, bool loadTacticList)
            : this(isKLine)
        {
            // Assigned after this(isKLine) has already run Init. It takes effect when
            // InitKLineData reads it at load.
            isLoadTacticList = loadTacticList;
        }

        /// <summary>
        /// 通过自定义k线实例创建超级K线
        /// </summary>
        /// <param name="kLineChartInstance"></param>
        public SuperChart(KChartGraphUserControl kLineChartInstance)
            : this()
        {
            isLoadDefatulSetting = false;
            // The field is filled before Init, so the lazy getter returns this instance instead of
            // building one.
            this.kLineChartInstance = kLineChartInstance;
            this.kLineChartInstance.HideRightBar = true;
            ModuleContent = this;
            Init(true);
        }

        /// <summary>
        /// 大盘代码页面创建超级K线
        /// </summary>
        /// <param name="text"></param>
        /// <param name="code"></param>
        public SuperChart(string text, NativeCodeID code, QuotesType quotesType, IList<TickDeepLevelModel> modelList, ModuleItem template)
            : this(true, code, null)
        {
            // Runs after this(true, code, null) has created the K-line child, so the
            // IsUseWsSettings and QuotesType setters reach it. Setting useExternalTemplate makes
            // InitKLineData use the given template rather than a settings file.
            IsQuote = false;
            IsUseWsSettings = true;
            Text = text;
            QuotesType = quotesType;
            this.template = template;
            useExternalTemplate = true;
            ModuleContent = this;
            SetQuotesList(modelList);
            SetIsGlobalGanged(true);

            ViewModel.CancelAllGroupCmd.Execute(null);
        }

        /// <summary>
        /// 普通K线实例化SuperChart对象装配功能
        /// </summary>
        /// <param name="importSetting">装配全局变量</param>
        public override void SetImportSetting(NativeImportSetting importSetting)
        {
            // Only the active child is updated. SwitchKLineOrTimeSharingChart copies the import
            // setting to the other child when it becomes active.
            base.SetImportSetting(importSetting);
            if (ViewModel != null)
            {
                if (IsKLineChart)
                {
                    KLineChartInstance.ModuleItemInfo.ImportSetting = importSetting;
                    KLineChartInstance.ViewModel.ModuleImportSetting = importSetting;
                    KLineChartInstance.ImportSetting = importSetting;
                }
                else
                {
                    TimeSharingChartInstance.ModuleItemInfo.ImportSetting = importSetting;
                    TimeSharingChartInstance.ViewModel.ModuleImportSetting = importSetting;
                    TimeSharingChartInstance.ImportSetting = importSetting;
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            //解决KChartGraphUserControl.LoadWorkspaceSetting重复加载问题，
            //自定义K线页面（LoadCustomSetting）第二个交易策略页签（7,15,提示:TabSelecteChange）,再切页到“K线图”，切回（重新加载LoadCustomSetting）出现重复载入
            if (SysGlobals.GetControlLoadedFlag(this))
                return;

            base.OnLoad(e);

            // When CheckPrivilege returns false, none of the data, settings, title, theme or
            // key-listening steps below run.
            if (!CheckPrivilege()) return;

            //拿到KLineChartInstance.ViewModel.CurCodeID后，才能执行LoadWorkspaceSetting（在内部InitKline中用到了商品码）
            InitKLineData();

            LoadWorkspaceSetting(base.ModuleItemInfo.SettingsXml);

            SetTitle(true);

            ChangeTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);

            ListenKeyEvents();
        }

        /// <summary>
        /// 手动释放K线图和分时图资源
        /// </summary>
        public override void ManualRelease()
        {
            // Ungangs first, then cleans each existing child inside its own try, so a failure in
            // one does not stop the other. Exceptions are discarded.
            SetIsGlobalGanged(false);

            if (kLineChartInstance != null)
            {
                try
                {
                    kLineChartInstance.ManualClean();
                }
                catch
                {
                }
            }

            if (timeSharingChartInstance != null)
            {
                try
                {
                    timeSharingChartInstance.ManualClean();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 检查K线图和分时图的权限以及推广是否完成
        /// </summary>
        /// <returns></returns>
        protected override bool EnablePrivilege()
        {
            // Super authorisation grants access outright. Without it, a module that is not
            // platform-limited is granted unless either chart module has a non-default privilege
            // type the user lacks. A platform-limited module stays denied.
            bool ret = ModuleItem.IsSuperAuth(ModuleItemInfo.ImportSetting);
            var moduleItems = new List<ModuleItem>() { ModuleItemConstant.SuperChart, ModuleItemConstant.TimeSharingChart };

            if (!ret && !PlatformLimitedModules.IsPlatformLimited(ModuleItemInfo))
            {
                ret = true;
                foreach (var item in moduleItems)
                {
                    if (item.PrivilegeType != default(NativePrivilegeType)
                        && !AuthenService.Instance.QryUserPrivilege(item.PrivilegeType).Enable)
                    {
                        ret = false;
                        break;
                    }
                }
            }

            // Any granted result must also pass the promotion check for both modules. The first
            // one that fails denies access and writes a log entry.
            if (ret)
            {
                var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
                foreach (var item in moduleItems)
                {
                    var promotions = new List<Tuple<string, string>>() { new Tuple<string, string>("com", item.ModuleTitle) };
                    if (!moduleService.CheckShowPromotion(promotions))
                    {
                        ret = false;
                        break;
                    }
                }

                if (!ret)
                {
                    Logger.Info("推广未完成，打开" + ModuleItemInfo.ModuleTitle + "失败");
                }
            }

            return ret;
        }

        /// <summary>
        /// The control adopts the chosen child's ModuleItemInfo as its own, so later settings calls
        /// read and write that child's item.
        /// </summary>
        private void Init(bool isKLine)
        {
            IsKLineChart = isKLine;

            if (IsKLineChart)
            {
                ClientHelper.SetContent(this, KLineChartInstance);
                ModuleItemInfo = KLineChartInstance.ModuleItemInfo;
                KLineChartInstance.ViewModel.QuotesType = QuotesType;
            }
            else
            {
                ClientHelper.SetContent(this, TimeSharingChartInstance);
                ModuleItemInfo = TimeSharingChartInstance.ModuleItemInfo;
                TimeSharingChartInstance.ViewModel.QuotesType = QuotesType;
            }

            this.KeyDown += SuperChart_KeyDown;
        }

        /// <summary>
        /// 设置K线模板关联项，并读取对应的模板数据
        /// </summary>
        private void SetKChartRelationItem(KChartRelationItem relationItem, NativeCodeID codeID)
        {
            // Both fields are assigned even when relationItem is null. When the relation is null
            // or its template is empty, templateItemData keeps its previous value.
            kChartRelation = relationItem;
            curCodeID = codeID;

            if (relationItem != null && !relationItem.IsTemplateEmpty())
            {
                templateItemData = ServiceLocator.Current.GetInstance<IModuleService>().GetKChartTemplateData(relationItem.KChartTemplateId);
                if (templateItemData == null)
                {
                    return;
                }

                // Binds the template's data range to the given code so the template loads data for
                // that contract.
                templateItemData.DataRangeSetting.DataRange.GoodsKey = new GoodsKey(codeID);
            }
        }

        /// <summary>
        /// 切换合约及K线模板关联项
        /// </summary>
        public void ChangeCodeAndRelationItem(NativeCodeID codeID, KChartRelationItem relationItem)
        {
            // Resets the time-sharing child to today's single-day view. Strategies and child
            // instruments are cleared before the K-line settings are reloaded from the new
            // relation with no saved XML. Last, the CurCodeID setter pushes the code to both
            // children.
            if (timeSharingChartInstance != null)
            {
                TimeSharingChartInstance.ViewModel.NavigateTime = null;
                TimeSharingChartInstance.ViewModel.ShowDays = 1;
            }

            SetKChartRelationItem(relationItem, codeID);

            if (kLineChartInstance != null)
            {
                KLineChartInstance.ViewModel.ClearStrategyes(false);
                KLineChartInstance.ViewModel.ClearChildInstrument();
                KLineChartInstance.LoadWorkspaceSetting(null, kChartRelation, templateItemData);
            }

            CurCodeID = codeID;
        }

        public CTacticSetting GetTacticSettingByCode(string code)
        {
            // Reading KLineChartInstance creates the K-line child if needed, even when the
            // time-sharing chart is active.
            return KLineChartInstance.ViewModel?.GetTacticSettingByCode(code);
        }

        public void InsertStrategyes(List<CTacticSetting> lsTactics)
        {
            KLineChartInstance.ViewModel?.InsertStrategyes(lsTactics);
        }

        public bool InsertStrategyesByCode(string code)
        {
            // Returns false only when there is no view model. Otherwise the insert is requested
            // and true is returned.
            if (KLineChartInstance.ViewModel == null)
            {
                return false;
            }

            KLineChartInstance.ViewModel.InsertStrategyesByCode(code);
            return true;
        }

        public void ClearStrategyes()
        {
            if (IsKLineChart)
            {
                KLineChartInstance.ViewModel.ClearStrategyes(false);
            }
            else
            {
                TimeSharingChartInstance.ViewModel.ClearStrategyes();
            }
        }

        /// <summary>
        /// 初始化K线数据
        /// </summary>
        public void InitKLineData()
        {
            //没有关联项和工作区配置时，按合约读取默认的K线模板关联
            void checkLoadRelation()
            {
                // Runs only when there is no relation yet, the K-line child has a code, and no
                // settings XML is saved. It looks up the default relation for the code's category,
                // exchange and category-or-classify id, then loads settings and marks them as
                // loaded.
                if (kChartRelation == null
                    && !string.IsNullOrEmpty(KLineChartInstance.ViewModel.CurCodeID.code)
                    && string.IsNullOrEmpty(ModuleItemInfo.SettingsXml))
                {
                    var codeID = KLineChartInstance.ViewModel.CurCodeID;
                    var relationItem = ServiceLocator.Current.GetInstance<IModuleService>().GetKChartTemplateRelation(
                        codeID.category, codeID.exch, GoodsPropertyService.Instance.GetCodeCategoryOrClassifyID(codeID), true);

                    SetKChartRelationItem(relationItem, codeID);
                    KLineChartInstance.LoadWorkspaceSetting(ModuleItemInfo.SettingsXml, kChartRelation, templateItemData);
                    kchartLoadedWorkspaceSetting = true;
                }
            }

            // With workspace settings on, the module item comes from the external template or the
            // per-code file. If one is found, it replaces ModuleItemInfo on both this control and
            // the active child before the relation check.
            if (IsUseWsSettings)
            {
                ModuleItem moduleItem = useExternalTemplate
                    ? template
                    : Serializer.XmlDeserializerFromFile<ModuleItem>(GetWsSettingsFile());

                if (moduleItem != null)
                {
                    ModuleItemInfo = moduleItem;
                    if (IsKLineChart)
                    {
                        KLineChartInstance.ModuleItemInfo = moduleItem;
                        checkLoadRelation();
                    }
                    else
                    {
                        TimeSharingChartInstance.ModuleItemInfo = moduleItem;
                    }
                }
                else if (IsKLineChart)
                {
                    checkLoadRelation();
                }
            }
            else if (IsKLineChart && !isInitKLineData && kLineChartInstance != null)
            {
                KLineChartInstance.ViewModel.IsLoadTacticList = isLoadTacticList;
                if (isLoadDefatulSetting)
                {
                    checkLoadRelation();
                    // Passes true when no settings XML is saved, so the view model falls back to
                    // its defaults.
                    KLineChartInstance.ViewModel.InitDataByDefault(string.IsNullOrEmpty(ModuleItemInfo.SettingsXml));
                }

                isInitKLineData = true;
            }
        }

        private string GetWsSettingsFile()
        {
            // The path is the user settings folder plus WorkspaceName, "KLine" or "TimeSharing",
            // and the code category. Example: workspace W, K-line view and category C give W KLine
            // C joined as WKLineC.XML.
            return string.Format("{0}\\{1}{2}{3}.XML", SystemConfig.TBUserSettingsFile, WorkspaceName, IsKLineChart ? "KLine" : "TimeSharing", CurCodeID.category);
        }

        private void KlineViewModel_CodeIDChanged(object sender, EventArgs e)
        {
            // Going through the CurCodeID setter also pushes the code to the time-sharing child,
            // if it exists, before the K-line control and title are refreshed.
            CurCodeID = KLineChartInstance.ViewModel.CurCodeID;
            KLineChartInstance.ChangeCodeID(CurCodeID);
            SetTitle(false);
        }

        private void TimeSharingViewModel_CodeIDChanged(object sender, EventArgs e)
        {
            // Mirrors the code through the setter, which also reloads the K-line child if it
            // exists.
            CurCodeID = TimeSharingChartInstance.ViewModel.CurCodeID;
        }

        private void ViewModel_DateChanged(object sender, EventArgs e)
        {
            SetTitle(false);
        }

        /// <summary>
        /// Assigned as the K-line chart's init callback, so the title is refreshed once the chart
        /// has data.
        /// </summary>
        private void KLineInited()
        {
            SetTitle(false);
        }

        private void SetTitle(bool bResetIcon)
        {
            if (IgnoreTitle)
            {
                return;
            }

            if (IsKLineChart)
            {
                KLineChartInstance.SetTitle(bResetIcon);
            }
            else
            {
                TimeSharingChartInstance.SetTitle(bResetIcon);
            }
        }

        /// <summary>
        /// Only the active child is updated. After a switch, the list is applied again to the new
        /// child.
        /// </summary>
        public void SetQuotesList(IList<TickDeepLevelModel> list)
        {
            quotesList = list;

            if (IsKLineChart)
            {
                KLineChartInstance.ViewModel.QuotesList = quotesList;
            }
            else
            {
                TimeSharingChartInstance.ViewModel.QuotesList = quotesList;
            }
        }

        /// <summary>
        /// The ganged flag goes to the active child only. SwitchKLineOrTimeSharingChart applies it
        /// again after a switch.
        /// </summary>
        public void SetIsGlobalGanged(bool isGlobalGanged)
        {
            IsGlobalGanged = isGlobalGanged;

            if (IsKLineChart)
            {
                KLineChartInstance.IsGlobalGanged = IsGlobalGanged;
            }
            else
            {
                TimeSharingChartInstance.IsGlobalGanged = IsGlobalGanged;
            }
        }

        /// <summary>
        /// 快捷键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SuperChart_KeyDown(object sender, KeyEventArgs e)
        {
            // A press of the same key within SysGlobals.KeyRepeatTime of the previous one is
            // ignored. The timestamp is updated even for ignored presses, so a held key stays
            // suppressed as long as its events arrive inside that window.
            bool isRepeat = lastPressKeyCode == e.KeyCode && DateTime.Now.Subtract(lastPressKeyTime) < SysGlobals.KeyRepeatTime;

            lastPressKeyCode = e.KeyCode;
            lastPressKeyTime = DateTime.Now;

            if (isRepeat)
            {
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                this.SwitchKLineOrTimeSharingChart();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Escape first hides a visible crosshair and stops there. Only when no crosshair
                // is shown does it close the form, and only if the form is not an MDI child.
                if (ShowCrossHair)
                {
                    if (IsKLineChart)
                    {
                        KLineChartInstance.HideCrossHairWindow();
                    }
                    else
                    {
                        TimeSharingChartInstance.HideCrossHairWindow();
                    }
                    e.Handled = true;
                    return;
                }
                //Form 为空说明该控件已经被释放掉了
                else if (Form != null && !Form.IsMdiChild)
                {
                    Form.Close();
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.Space && IsKLineChart && e.Modifiers == Keys.None
                && e.KeyCode == Keys.Space
                && this.KLineChartInstance.KLineChart.tradeChart.ShowCrossHair
                && this.KLineChartInstance.ViewModel.D1TermChecked)
            {
                KLineChartInstance.ShowOrHideHistoryTimeSharingChart();
                e.Handled = true;
                return;
            }
        }

        private Keys lastPressKeyCode = Keys.None;

        private DateTime lastPressKeyTime = DateTime.Now;

        /// <summary>
        /// 窗口键盘事件入口
        /// </summary>
        /// <param name="e"></param>
        public override void OnFormKeyDown(KeyEventArgs e)
        {
            // This control's shortcuts run first. The active child then receives the same event
            // whether or not it was marked handled.
            base.OnFormKeyDown(e);

            //K线命令
            SuperChart_KeyDown(this, e);

            if (IsKLineChart)
            {
                KLineChartInstance?.OnFormKeyDown(e);
            }
            else
            {
                TimeSharingChartInstance?.OnFormKeyDown(e);
            }
        }

        /// <summary>
        /// 窗口键盘事件入口
        /// </summary>
        /// <param name="e"></param>
        public override void OnFormKeyPress(KeyPressEventArgs e)
        {
            //在DataGrid搜索框中不处理提示,在给文本框赋值（一行4个代码）这些需处理
            if (ClientHelper.GetIsCanInput())
                return;
            base.OnFormKeyPress(e);

            //K线命令
            ProcessKeyPress(e);
        }

        public override void OnFormKeyUp(KeyEventArgs e)
        {
            base.OnFormKeyUp(e);

            if (IsKLineChart)
            {
                KLineChartInstance?.OnFormKeyUp(e);
            }
            else
            {
                TimeSharingChartInstance?.OnFormKeyUp(e);
            }
        }

        /// <summary>
        /// Term changes sent by the time-sharing child are dropped if no K-line child has been
        /// created.
        /// </summary>
        private void ChangeTerm(object timeType)
        {
            kLineChartInstance?.ChangeTerm(timeType);
        }

        /// <summary>
        /// 切换超级K线与分时图
        /// </summary>
        public void SwitchKLineOrTimeSharingChart()
        {
            // 期现不能切换
            if (AppHelper.IsCydaVik)
                return;

            // The import setting and code are copied before ModuleItemInfo is switched to the
            // time-sharing child's item. The copy reads the K-line child's item, which is still
            // the current one at that point.
            if (IsKLineChart)
            {
                IsKLineChart = false;

                TimeSharingChartInstance.ModuleItemInfo.ImportSetting = ModuleItemInfo.ImportSetting;
                TimeSharingChartInstance.ViewModel.ModuleImportSetting = ModuleItemInfo.ImportSetting;
                TimeSharingChartInstance.ImportSetting = ModuleItemInfo.ImportSetting;

                CurCodeID = kLineChartInstance.ViewModel.CurCodeID;

                ModuleItemInfo = TimeSharingChartInstance.ModuleItemInfo;
                TimeSharingChartInstance.ViewModel.QuotesType = QuotesType;
                ClientHelper.SetContent(this, TimeSharingChartInstance);

                UpdateGroupIds(TimeSharingChartInstance);

                TimeSharingChartInstance.InitDefaultSetting();

                // The time-sharing child reloads only when its code differs from the K-line code.
                if (kLineChartInstance != null)
                {
                    //联动到当前k线图的合约
                    if (!kLineChartInstance.ViewModel.CurCodeID.Equals(TimeSharingChartInstance.ViewModel.CurCodeID))
                    {
                        TimeSharingChartInstance.ViewModel.ChangeCodeIDExecute(kLineChartInstance.ViewModel.CurCodeID);
                    }
                }

                KLineChartInstance.HideCrossHairWindow();
                TimeSharingChartInstance.Focus();
            }
            else
            {
                // The mirror of the branch above. The K-line chart reloads its code if it was
                // never initialised or the codes differ, and then reloads settings from its own
                // ModuleItemInfo.
                IsKLineChart = true;

                KLineChartInstance.ModuleItemInfo.ImportSetting = ModuleItemInfo.ImportSetting;
                KLineChartInstance.ViewModel.ModuleImportSetting = ModuleItemInfo.ImportSetting;
                KLineChartInstance.ImportSetting = ModuleItemInfo.ImportSetting;

                CurCodeID = TimeSharingChartInstance.ViewModel.CurCodeID;

                ModuleItemInfo = KLineChartInstance.ModuleItemInfo;
                KLineChartInstance.ViewModel.QuotesType = QuotesType;

                ClientHelper.SetContent(this, KLineChartInstance);

                UpdateGroupIds(KLineChartInstance);

                if (!KLineChartInstance.ViewModel.IsInited ||
                    !TimeSharingChartInstance.ViewModel.CurCodeID.Equals(KLineChartInstance.ViewModel.CurCodeID))
                {
                    //重新赋值切换前k线图指标，用来改变后重新计算K线图指标数据
                    KLineChartInstance.ViewModel.ChangeCodeIDExecute(TimeSharingChartInstance.ViewModel.CurCodeID, true);
                }

                KLineChartInstance.LoadWorkspaceSetting(ModuleItemInfo.SettingsXml, this.kChartRelation, this.templateItemData);
                // Here deal details follow IsQuote alone, while LoadWorkspaceSetting also requires
                // the system trade setting.
                KLineChartInstance.KLineChart.IsShowDealDetails = IsQuote;
                timeSharingChartInstance?.HideCrossHairWindow();
                KLineChartInstance.Focus();
            }

            // Both values are applied again so the newly active child receives them.
            SetQuotesList(quotesList);
            SetIsGlobalGanged(IsGlobalGanged);

            //主要是：更新title和删除旧的Item
            SetTitle(true);
        }

        /// <summary>
        /// 获取当前鼠标显示的价格
        /// </summary>
        /// <returns></returns>
        public double GetCrosshairPrice()
        {
            if (IsKLineChart)
            {
                return this.KLineChartInstance.GetCrosshairPrice();
            }
            else
            {
                return this.TimeSharingChartInstance.GetCrosshairPrice();
            }
        }

        /// <summary>
        /// 红蓝牛熊热键处理
        /// </summary>
        /// <param name="e"></param>
        public bool ProcessKeyPress(KeyPressEventArgs e)
        {
            // Forwards the key to the active child and reports whether that child marked it as
            // handled.
            if (IsKLineChart)
            {
                KLineChartInstance?.KChartGraphUserControl_KeyPress(this, e);
            }
            else
            {
                TimeSharingChartInstance?.TimeSharingChart_KeyPress(this, e);
            }
            return e.Handled;
        }

        /// <summary>
        /// 记录查看是否有改变
        /// （用于监视在设置界面的操作是否放弃工作区或另存returnXml）
        /// </summary>
        public bool WorkspaceIsChanged
        {
            get
            {
                // The time-sharing branch compares the stored settings XML with a freshly
                // generated one through CommonHelper.CompareXmlString and returns that result.
                if (IsKLineChart)
                {
                    return KLineChartInstance.WorkspaceIsChanged;
                }
                else
                {
                    return CommonHelper.CompareXmlString(ModuleItemInfo.SettingsXml, GetWorkspaceSetting(WorkspaceName));
                }
            }
        }

        public string GetWorkspaceSetting(string workspaceName)
        {
            if (IsKLineChart)
            {
                return KLineChartInstance.GetWorkspaceSetting(workspaceName);
            }
            else
            {
                return TimeSharingChartInstance.GetWorkspaceSetting(workspaceName);
            }
        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
            // WorkspaceIsLoaded makes this run once. Later calls return without reloading.
            if (WorkspaceIsLoaded)
            {
                return;
            }

            WorkspaceIsLoaded = true;

            if (IsKLineChart)
            {
                if (IsUseWsSettings)
                {
                    // Pushes this control's code into the K-line view model before its settings
                    // load.
                    KLineChartInstance.ViewModel.CurCodeID = CurCodeID;
                }

                if (!kchartLoadedWorkspaceSetting)
                {
                    KLineChartInstance.LoadWorkspaceSetting(settingsXml, this.kChartRelation, this.templateItemData);
                }
                // Deal details and the console show only for a background quote and only when the
                // matching system trade setting is on.
                KLineChartInstance.KLineChart.IsShowDealDetails = IsQuote && SysGlobals.GlSysSettings.SysTradeSettings.ShowKlineDealDetails;
                KLineChartInstance.KLineChart.IsShowConsole = IsQuote && SysGlobals.GlSysSettings.SysTradeSettings.ShowKlineConsole;
            }
            else
            {
                TimeSharingChartInstance.LoadWorkspaceSetting(settingsXml);

                if (IsUseWsSettings)
                {
                    // The code is applied after the settings load, so the settings do not override
                    // it.
                    TimeSharingChartInstance.ViewModel.ChangeCodeIDExecute(CurCodeID);
                }
            }
        }

        public void SaveWorkspaceSetting(string workspaceName)
        {
            // The generated XML is stored on the active child's ModuleItemInfo. The inactive child
            // keeps its previous settings.
            if (IsKLineChart)
            {
                KLineChartInstance.ModuleItemInfo.SettingsXml = KLineChartInstance.GetWorkspaceSetting(workspaceName);
            }
            else
            {
                TimeSharingChartInstance.ModuleItemInfo.SettingsXml = TimeSharingChartInstance.GetWorkspaceSetting(workspaceName);
            }
        }

        public override void SetTheme(ThemeType themeType)
        {
            ChangeTheme(themeType);
            // Page settings are saved only if the K-line child and its chart exist.
            this.kLineChartInstance?.KLineChart?.SavePageSettingsByTheme();
        }

        private void ChangeTheme(ThemeType themeType)
        {
            // Only children that already exist are themed. Neither chart is created here.
            kLineChartInstance?.SetTheme(themeType);
            timeSharingChartInstance?.SetTheme(themeType);
        }
    }
}
