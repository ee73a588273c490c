/*
 * Main window of the client, built on the base main form. InitMainMenu fills the caption-bar menu
 * buttons and their context menus, and InitMainToolBar lays out the toolbar; both wire items to
 * click handlers they share with the base form. Help entries open pages whose addresses are
 * derived once from the site address. After the window is first shown, an activation check may
 * open the activation dialog modally over it.
 */
using System;
using CalvaVia.View.Base;
using BriviVik.Common;
using CyvaNix.Common;

namespace TBMarket.View
{
    public partial class MainForm : BaseMainForm
    {
        // 帮助菜单的网址, 都在官网地址(DefineHelper.UrlInfo)之下
        private static readonly string url = DefineHelper.Instance.UrlInfo.GetUrl() + "/help";
        /// <summary>
        /// Each help page is the help root plus a fixed subpath. The fields are static, so they are
        /// computed once when the MainForm type is first used, and DefineHelper.Instance.UrlInfo
        /// has to be usable by then.
        /// </summary>
        private static readonly string url_fun = url + "/function";
        private static readonly string url_basefun = url + "/basefunction";
        private static readonly string url_pyhton = url + "/python";
        private static readonly string url_video = url + "/video";
        private static readonly string strUrl_JJR = url + "/broker";
        private static readonly string strUrl_JGSM = url + "/institution";

        public MainForm()
        {
            InitializeComponent();
            // Init comes from the base form and runs after InitializeComponent, so the designer's
            // icon and size are already set.
            Init();
        }

        protected override void InitFormStyle()
        {
            // Adds nothing to the base style setup.
            base.InitFormStyle();
        }

        /// <summary>
        /// The activation check runs in OnShown rather than in the constructor, so the activation
        /// dialog opens with the visible main window as its owner.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            CheckActivation();
        }

        protected override void InitMainMenu()
        {
            // The navigation button has no context menu and its own click handler, and it starts
            // checked.
            menuButtonNav = CreateMenuButton("menuButtonNav", "导航", null, BarUpDownButton_Click);
            menuButtonNav.Checked = true;
            // Caption buttons are appended to CaptionButtons in this order; the trade button goes
            // in before the system button even though the trade items are filled last below.
            CaptionButtons.Add(menuButtonNav);

            menuButtonWS = CreateMenuButton("menuButtonTrade", "工作区", contextMenuWS, MenuButton_Click);
            CaptionButtons.Add(menuButtonWS);
            menuButtonQuote = CreateMenuButton("menuButtonTrade", "行情", contextMenuQuote, MenuButton_Click);
            CaptionButtons.Add(menuButtonQuote);
            menuButtonTactic = CreateMenuButton("menuButtonTrade", "策略", contextMenuTactic, MenuButton_Click);
            CaptionButtons.Add(menuButtonTactic);
            menuButtonAcc = CreateMenuButton("menuButtonTrade", "账户", contextMenuAcc, MenuButton_Click);
            CaptionButtons.Add(menuButtonAcc);
            menuButtonTrade = CreateMenuButton("menuButtonTrade", "交易", contextMenuTrade, MenuButton_Click);
            CaptionButtons.Add(menuButtonTrade);
            menuButtonSys = CreateMenuButton("menuButtonSys", "系统", contextMenuSys, MenuButton_Click);
            CaptionButtons.Add(menuButtonSys);
            menuButtonInfo = CreateMenuButton("menuButtonInfo", "帮助", contextMenuInfo, MenuButton_Click);
            CaptionButtons.Add(menuButtonInfo);

            // Each AddToolStripMenuItem call appends one item to the given context menu, tied to
            // its caption button and to the handler it runs on click; items appear in call order.
            AddToolStripMenuItem(Resources.open, contextMenuWS, menuButtonWS, OpenWorkSpace_Click);
            AddToolStripMenuItem(Resources.New, contextMenuWS, menuButtonWS, AddWorkSpace_Click);
            AddToolStripMenuItem(Resources.Save, contextMenuWS, menuButtonWS, SaveWorkSpace_Click);
            tsmiAddModule = AddToolStripMenuItem(Resources.AddModule, contextMenuWS, menuButtonWS, BarButtonAddModule_Click);

            AddToolStripMenuItem(Resources.QH_Quotes, contextMenuQuote, menuButtonQuote, BarButtonQuotes_Click);
            AddToolStripMenuItem(Resources.ZS_IndexQuotes, contextMenuQuote, menuButtonQuote, BarButtonIndexQuotes_Click);
            AddToolStripMenuItem(Resources.Q_TQuote, contextMenuQuote, menuButtonQuote, BarButtonTQuote_Click);
            AddToolStripMenuItem(Resources.nav_12, contextMenuQuote, menuButtonQuote, BarButtonKChart_Click);
            AddToolStripMenuItem(Resources.nav_15, contextMenuQuote, menuButtonQuote, BarButtonWorkspaces_Click);

            AddToolStripMenuItem(Resources.menu_17, contextMenuTactic, menuButtonTactic, BarButtonTactic_Click);
            AddToolStripMenuItem(Resources.menu_18, contextMenuTactic, menuButtonTactic, tsmiGeneralEventManager_Click);
            AddToolStripMenuItem(Resources.menu_07, contextMenuTactic, menuButtonTactic, tsmiPatternCreator_Click);
            AddToolStripMenuItem(Resources.nav_23, contextMenuTactic, menuButtonTactic, tsmiPortfolioReportPage_Click);

            AddToolStripMenuItem(Resources.menu_11, contextMenuAcc, menuButtonAcc, BarButtonMultiTradeLogin_Click);
            AddToolStripMenuItem(Resources.menu_12, contextMenuAcc, menuButtonAcc, BarButtonAccQuery_Click);
            AddToolStripMenuItem(Resources.PTJK_Supervision, contextMenuAcc, menuButtonAcc, tsmiPatternUnit_Click);

            AddToolStripMenuItem(Resources.menu_13, contextMenuSys, menuButtonSys, ToolStripMenuItemSysSetting_Click);
            AddToolStripMenuItem(Resources.menu_42, contextMenuSys, menuButtonSys, tsmiBasicDataCenter_Click);
            // Adding the text "-" to a context menu's item collection creates a separator, not a
            // clickable item.
            contextMenuSys.Items.Add("-");
            AddToolStripMenuItem(Resources.DataSettings, contextMenuSys, menuButtonSys, BackupRestore_Click);

            contextMenuSys.Items.Add("-");
            AddToolStripMenuItem(Resources.menu_43, contextMenuSys, menuButtonSys, BarButtonMobileBinding_Click);

            // Help items pass their page address as an extra argument, so the single
            // ToolStripItemUrl_Click handler serves every link; the training-video label is a
            // literal string rather than a resource.
            AddToolStripMenuItem(Resources.menu_22, contextMenuInfo, menuButtonInfo, ToolStripItemUrl_Click, url);
            AddToolStripMenuItem(Resources.menu_23, contextMenuInfo, menuButtonInfo, ToolStripItemUrl_Click, url_fun);
            AddToolStripMenuItem(Resources.menu_23_fun, contextMenuInfo, menuButtonInfo, ToolStripItemUrl_Click, url_basefun);
            AddToolStripMenuItem(Resources.menu_23_python, contextMenuInfo, menuButtonInfo, ToolStripItemUrl_Click, url_pyhton);
            AddToolStripMenuItem("培训视频", contextMenuInfo, menuButtonInfo, ToolStripItemUrl_Click, url_video);
            contextMenuInfo.Items.Add("-");
            AddToolStripMenuItem(Resources.menu_26, contextMenuInfo, menuButtonInfo, ToolStripItemUrl_Click, qqUrl);

            AddToolStripMenuItem(Resources.menu_31, contextMenuInfo, menuButtonInfo, ToolStripItemUrl_Click, strUrl_JJR);
            AddToolStripMenuItem(Resources.menu_32, contextMenuInfo, menuButtonInfo, ToolStripItemUrl_Click, strUrl_JGSM);

            contextMenuInfo.Items.Add("-");
            AddToolStripMenuItem(Resources.menu_27, contextMenuInfo, menuButtonInfo, DumpSender_Click);
            contextMenuInfo.Items.Add("-");
            AddToolStripMenuItem(Resources.menu_24, contextMenuInfo, menuButtonInfo, CheckVersionUpdate_Click);
            // The activation entry appears only when AppHelper.IsVerifySignature is true;
            // CheckActivation in OnShown runs either way.
            if (AppHelper.IsVerifySignature)
            {
                AddToolStripMenuItem(Resources.menu_302, contextMenuInfo, menuButtonInfo, Activation_Click);
            }
            AddToolStripMenuItem(Resources.menu_25, contextMenuInfo, menuButtonInfo, AboutUs_Click);

            // These fill contextMenuTrade, so the trade menu keeps the caption-bar position given
            // by the earlier CaptionButtons.Add order.
            AddToolStripMenuItem(Resources.menu_37, contextMenuTrade, menuButtonTrade, BarButtonSuperOrder_Click);
            AddToolStripMenuItem(Resources.menu_32_quick, contextMenuTrade, menuButtonTrade, BarButtonQuickOrder_Click);
            AddToolStripMenuItem(Resources.menu_trader, contextMenuTrade, menuButtonTrade, BarButtonTraderOrder_Click);
            AddToolStripMenuItem(Resources.menu_mode_run, contextMenuTrade, menuButtonTrade, BarButtonModeOrder_Click);
            AddToolStripMenuItem(Resources.menu_33, contextMenuTrade, menuButtonTrade, toolStripMenuItemTrade2_Click);
            AddToolStripMenuItem(Resources.menu_Order, contextMenuTrade, menuButtonTrade, toolStripMenuItemTrade6_Click);
            AddToolStripMenuItem(Resources.menu_36, contextMenuTrade, menuButtonTrade, BarButtonBatchOrder_Click);
        }

        protected override void InitMainToolBar()
        {
            // The helper creates the toolbar buttons in call order, as big buttons, as separators,
            // or as small buttons inside a group scope.
            var helper = new BarButtonAddLocationXHelper(this);

            // Small buttons created inside one CreateSmlButtonGroupScope block form one group, two
            // per group here; the scope is disposed when the block ends.
            using (helper.CreateSmlButtonGroupScope())
            {
                // Only the add-module button passes a second image beyond its icon.
                barButtonAddModule = helper.CreateBarButton("barButtonAddModule", "添加组件", Resources.bar_01_16, BarButtonAddModule_Click, Resources.zudingtu);
                barButtonSaveWS = helper.CreateBarButton("barButtonSaveWS", "保存工作区", Resources.bar_02_16, SaveWorkSpace_Click);
            }

            using (helper.CreateSmlButtonGroupScope())
            {
                barButtonAddWS = helper.CreateBarButton("barButtonAddWS", Resources.AddWorkspace, Resources.bar_03_16, AddWorkSpace_Click);
                barButtonOpenWs = helper.CreateBarButton("barButtonOpenWs", Resources.OpenWorkspace, Resources.bar_04_16, OpenWorkSpace_Click);
            }

            // Separators split the toolbar into workspace, quote, strategy, account, order, system
            // and mobile sections, in call order.
            helper.CreateSeparatorButton();

            // The quote buttons reuse the click handlers of the matching quote menu items, so the
            // toolbar and the menu open the same features.
            barButtonQuotes = helper.CreateBigBarButton("barButtonQuotes", Resources.QH_Quotes, Resources.nav_04_24, BarButtonQuotes_Click);
            barButtonIndexQuotes = helper.CreateBigBarButton("barButtonIndexQuotes", Resources.ZS_IndexQuotes, Resources.bar_37_24, BarButtonIndexQuotes_Click);
            barButtonTQuotes = helper.CreateBigBarButton("barButtonTQuotes", Resources.Q_TQuote, Resources.T_quote_24, BarButtonTQuote_Click);
            barButtonKChart = helper.CreateBigBarButton("barButtonKChart", Resources.KLine_Charts, Resources.bar_35_24, BarButtonKChart_Click);
            barButtonWorkspaces = helper.CreateBigBarButton("barButtonWorkspaces", Resources.WorkpaceApplications, Resources.system_app_24, BarButtonWorkspaces_Click);

            helper.CreateSeparatorButton();

            // The formula manager and pattern creator share handlers with the strategy menu;
            // investment analysis has no menu entry.
            barButtonTactic = helper.CreateBigBarButton("barButtonTactic", Resources.FormulaManager, Resources.bar_38_24, BarButtonTactic_Click);
            barButtonPatternCreator = helper.CreateBigBarButton("barButtonPatternCreator", Resources.pattern, Resources.bar_34_24, tsmiPatternCreator_Click);
            barButtonAccAnalysis = helper.CreateBigBarButton("barButtonAccAnalysis", Resources.InvestmentAnalysis, Resources.bar_11_24, BarButtonAccAnalysis_Click);

            helper.CreateSeparatorButton();

            // Trade login shares BarButtonMultiTradeLogin_Click with the account menu, while
            // pattern monitoring uses BarButtonPatternUnit_Click rather than the menu's
            // tsmiPatternUnit_Click.
            barBtnLogin = helper.CreateBigBarButton("barBtnLogin", Resources.bar_12, Resources.bar_12_24, BarButtonMultiTradeLogin_Click);
            barButtonAccQuery = helper.CreateBigBarButton("barButtonAccQuery", Resources.AccountTransparency, Resources.bar_10_24, BarButtonAccQuery_Click);
            barButtonPatternUnit = helper.CreateBigBarButton("barButtonPatternUnit", Resources.ModeMonitoring, Resources.bar_15_24, BarButtonPatternUnit_Click);

            helper.CreateSeparatorButton();

            using (helper.CreateSmlButtonGroupScope())
            {
                // The order buttons reuse the trade menu's handlers for super, trader, quick and
                // mode orders.
                barButtonSuperOrder = helper.CreateBarButton("barButtonSuperOrder", "超级下单", Resources.bar_42_16, BarButtonSuperOrder_Click);
                barBtnTraderOrder = helper.CreateBarButton("barBtnTraderOrder", "交易师", Resources.nav_icon_zuhe_16, BarButtonTraderOrder_Click);
            }

            using (helper.CreateSmlButtonGroupScope())
            {
                barBtnQuickOrder = helper.CreateBarButton("barBtnQuickOrder", "快速下单", Resources.nav_icon_kuai_su_16, BarButtonQuickOrder_Click);
                barButtonModeOrder = helper.CreateBarButton("barBtnQuickOrder", "模式运行", Resources.bar_mode_16, BarButtonModeOrder_Click);
            }

            helper.CreateSeparatorButton();

            // System settings uses BarButtonSysSetting_Click, while the system menu uses
            // ToolStripMenuItemSysSetting_Click; the data center shares tsmiBasicDataCenter_Click
            // with its menu item.
            barBtnSysSetting = helper.CreateBigBarButton("barBtnSysSetting", Resources.SystemSettings, Resources.bar_13_24, BarButtonSysSetting_Click);
            barButtonDC = helper.CreateBigBarButton("barButtonDC", Resources.DataCenter, Resources.bar_40_24, tsmiBasicDataCenter_Click);

            helper.CreateSeparatorButton();

            barButtonMobile = helper.CreateBigBarButton("barButtonMobile", Resources.MobileBinding, Resources.bar_28_16, BarButtonMobileBinding_Click);

            using (helper.CreateSmlButtonGroupScope())
            {
                // The drop-down button has no caption, only the DropDownBtn image, and
                // CreateDropDownButtonPostAction is passed through the helper's action parameter.
                barDropDownButton = helper.CreateBarButton("barDropDownButton", "", Resources.DropDownBtn, BarButtonDropDown_Click, action: CreateDropDownButtonPostAction);
            }
        }

        private void Activation_Click(object sender, EventArgs e)
        {
            // Opens the same dialog that CheckActivation shows after the window appears.
            ShowActivationForm();
        }

        private void ShowActivationForm()
        {
            CalvaVia.View.SubItems.FormActivation m = new CalvaVia.View.SubItems.FormActivation();
            // Shown modally with this form as its owner, so the main window is blocked until the
            // activation dialog closes.
            m.ShowDialog(this);
        }

        private void CheckActivation()
        {
            // A false result from CheckExpired opens the activation dialog; a true result leaves
            // the window usable without a prompt.
            var isActivation = BelriVia.Core.View.SubItems.ActivationHelper.CheckExpired();

            if (!isActivation)
            {
                ShowActivationForm();
            }
        }
    }
}
