using System;
using CalvaVia.View.Base;
using BriviVik.Common;
using BriviVik.Modules.Model;
using CyvaNix.Common;
using LanroVik.Forms;

namespace DalnoTia.View
{
    /// <summary>
    /// 量化平台的主窗体: 页面、状态栏与菜单处理都来自BaseMainForm, 这里排出菜单与导航工具栏,
    /// 文字与图标取自各处理所开模块的ModuleItem.
    /// </summary>
    public partial class MainForm : BaseMainForm
    {
        public MainForm()
        {
            Init();
        }

        /// <summary>
        /// 窗体显示后检查授权, 未激活时弹出激活窗口
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!BelriVia.Core.View.SubItems.ActivationHelper.CheckExpired())
            {
                new CalvaVia.View.SubItems.FormActivation().ShowDialog(this);
            }
        }

        /// <summary>
        /// 菜单项与按钮的Tag放它所开模块的ModuleItem, 处理据此查权限.
        /// </summary>
        private static Action<CustomCaptionButton> Tagged(ModuleItem item)
        {
            return button => button.Tag = item;
        }

        protected override void InitMainMenu()
        {
            menuButtonNav = CreateMenuButton("menuButtonNav", "导航", null, BarUpDownButton_Click);
            menuButtonNav.Checked = true;
            CaptionButtons.Add(menuButtonNav);

            menuButtonWS = CreateMenuButton("menuButtonWS", "工作区", contextMenuWS, MenuButton_Click);
            CaptionButtons.Add(menuButtonWS);
            menuButtonQuote = CreateMenuButton("menuButtonQuote", "行情", contextMenuQuote, MenuButton_Click);
            CaptionButtons.Add(menuButtonQuote);
            menuButtonTactic = CreateMenuButton("menuButtonTactic", "策略", contextMenuTactic, MenuButton_Click);
            CaptionButtons.Add(menuButtonTactic);
            menuButtonAcc = CreateMenuButton("menuButtonAcc", "账户", contextMenuAcc, MenuButton_Click);
            CaptionButtons.Add(menuButtonAcc);
            menuButtonTrade = CreateMenuButton("menuButtonTrade", "交易", contextMenuTrade, MenuButton_Click);
            CaptionButtons.Add(menuButtonTrade);
            menuButtonSys = CreateMenuButton("menuButtonSys", "系统", contextMenuSys, MenuButton_Click);
            CaptionButtons.Add(menuButtonSys);
            menuButtonInfo = CreateMenuButton("menuButtonInfo", "帮助", contextMenuInfo, MenuButton_Click);
            CaptionButtons.Add(menuButtonInfo);

            AddToolStripMenuItem("打开工作区", contextMenuWS, menuButtonWS, OpenWorkSpace_Click);
            AddToolStripMenuItem("新建工作区", contextMenuWS, menuButtonWS, AddWorkSpace_Click);
            AddToolStripMenuItem("保存工作区", contextMenuWS, menuButtonWS, SaveWorkSpace_Click);
            tsmiAddModule = AddToolStripMenuItem("添加组件", contextMenuWS, menuButtonWS, BarButtonAddModule_Click);
            AddToolStripMenuItem("恢复布局", contextMenuWS, menuButtonWS, ToolStripMenuItemRestoreLayout_Click);

            AddToolStripMenuItem(ModuleItemConstant.FormQuotePage.ModuleTitle, contextMenuQuote, menuButtonQuote, BarButtonQuotes_Click);
            AddToolStripMenuItem(ModuleItemConstant.SuperChart.ModuleTitle, contextMenuQuote, menuButtonQuote, BarButtonKChart_Click);
            AddToolStripMenuItem(ModuleItemConstant.TimeSharingChart.ModuleTitle, contextMenuQuote, menuButtonQuote, BarButtonTimeChart_Click);
            AddToolStripMenuItem(ModuleItemConstant.QuantReadTapeView.ModuleTitle, contextMenuQuote, menuButtonQuote, BarButtonQuant_Click);

            AddToolStripMenuItem("公式管理", contextMenuTactic, menuButtonTactic, BarButtonTactic_Click);
            AddToolStripMenuItem("事件发送器", contextMenuTactic, menuButtonTactic, tsmiGeneralEventManager_Click);
            AddToolStripMenuItem("组合报告", contextMenuTactic, menuButtonTactic, tsmiPortfolioReportPage_Click);
            contextMenuTactic.Items.Add("-");
            AddToolStripMenuItem(ModuleItemConstant.TradeUnitView.ModuleTitle, contextMenuTactic, menuButtonTactic, BarButtonTradeUnit);
            AddToolStripMenuItem("启动所有策略单元", contextMenuTactic, menuButtonTactic, StartAllTradeUnit_Click);
            AddToolStripMenuItem("停止所有策略单元", contextMenuTactic, menuButtonTactic, StopAllTradeUnit_Click);
            AddToolStripMenuItem("停止所有自动交易", contextMenuTactic, menuButtonTactic, StopAllAutoTrade_Click);
            AddToolStripMenuItem("忽略所有自动交易", contextMenuTactic, menuButtonTactic, IgnoreAllAutoTrade_Click);
            AddToolStripMenuItem("取消忽略自动交易", contextMenuTactic, menuButtonTactic, UnIgnoreAllAutoTrade_Click);
            contextMenuTactic.Items.Add("-");
            AddToolStripMenuItem(ModuleItemConstant.ScreenGoodsPage.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiScreenGoods_Click, ModuleItemConstant.ScreenGoodsPage);
            AddToolStripMenuItem(ModuleItemConstant.StrategyResearchPage.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiStrategyResearch_Click, ModuleItemConstant.StrategyResearchPage);
            AddToolStripMenuItem(ModuleItemConstant.StrategyRunManagerPage.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiStrategyRunManager_Click, ModuleItemConstant.StrategyRunManagerPage);
            tsmiButtonOptimize = AddToolStripMenuItem(ModuleItemConstant.BatchOptimizePage.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiOptimize_Click, ModuleItemConstant.BatchOptimizePage);
            AddToolStripMenuItem(ModuleItemConstant.RptTimer.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiRptTimer_Click);
            AddToolStripMenuItem(ModuleItemConstant.SelectStockViewPage.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiSelectStock_Click);
            AddToolStripMenuItem(ModuleItemConstant.StrategyCreatorPage.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiStrategyCreator_Click);
            AddToolStripMenuItem(ModuleItemConstant.PatternCreatorPage.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiPatternCreator_Click);
            AddToolStripMenuItem(ModuleItemConstant.StrategyPatternCreatorPage.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiStrategyPatternCreator_Click);
            contextMenuTactic.Items.Add("-");
            AddToolStripMenuItem(ModuleItemConstant.AlgorithmTradePage.ModuleTitle, contextMenuTactic, menuButtonTactic, BarButtonAT_Click);
            AddToolStripMenuItem(ModuleItemConstant.PatternHighFreqConstitutePage.ModuleTitle, contextMenuTactic, menuButtonTactic, BarButtonHighFreq_Click);
            AddToolStripMenuItem(ModuleItemConstant.PositionMonitorViewPage.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiPositionMonitor_Click, ModuleItemConstant.PositionMonitorViewPage);
            AddToolStripMenuItem(ModuleItemConstant.TacticMonitorViewPage.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiTacticMonitor_Click, ModuleItemConstant.TacticMonitorViewPage);
            tsmiMonitores = AddToolStripMenuItem(ModuleItemConstant.MonitoresViewPage.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiMonitores_Click, ModuleItemConstant.MonitoresViewPage);
            AddToolStripMenuItem(ModuleItemConstant.RTimeChart.ModuleTitle, contextMenuTactic, menuButtonTactic, tsmiCapitalCurve_Click, ModuleItemConstant.RTimeChart);

            AddToolStripMenuItem(ModuleItemConstant.TradeLogin.ModuleTitle, contextMenuAcc, menuButtonAcc, BarButtonMultiTradeLogin_Click);
            AddToolStripMenuItem(ModuleItemConstant.AccountPages.ModuleTitle, contextMenuAcc, menuButtonAcc, BarButtonAccQuery_Click);
            AddToolStripMenuItem("添加交易账户", contextMenuAcc, menuButtonAcc, BarButtonAccAutoBind_Click);
            AddToolStripMenuItem(ModuleItemConstant.BlackAndWhiteName.ModuleTitle, contextMenuAcc, menuButtonAcc, BarButtonBlackAndWhiteNameSetting_Click);

            AddToolStripMenuItem(ModuleItemConstant.SuperOrder.ModuleTitle, contextMenuTrade, menuButtonTrade, BarButtonSuperOrder_Click);
            AddToolStripMenuItem(ModuleItemConstant.TradeQuickOrder.ModuleTitle, contextMenuTrade, menuButtonTrade, BarButtonQuickOrder_Click);
            AddToolStripMenuItem(ModuleItemConstant.TraderOrder.ModuleTitle, contextMenuTrade, menuButtonTrade, BarButtonTraderOrder_Click);
            AddToolStripMenuItem(ModuleItemConstant.NormalPlaceOrder.ModuleTitle, contextMenuTrade, menuButtonTrade, toolStripMenuItemTrade2_Click);
            AddToolStripMenuItem(ModuleItemConstant.HandicapOrderPage.ModuleTitle, contextMenuTrade, menuButtonTrade, toolStripMenuItemTrade6_Click);
            AddToolStripMenuItem(ModuleItemConstant.BatchOrder.ModuleTitle, contextMenuTrade, menuButtonTrade, BarButtonBatchOrder_Click);
            AddToolStripMenuItem(ModuleItemConstant.AdjustPositionByCodeIDPlaceOrder.ModuleTitle, contextMenuTrade, menuButtonTrade, toolStripMenuItemTrade4_Click);
            AddToolStripMenuItem(ModuleItemConstant.AdjustPositionByAccPlaceOrder.ModuleTitle, contextMenuTrade, menuButtonTrade, toolStripMenuItemTrade9_Click);
            AddToolStripMenuItem(ModuleItemConstant.MarginOrder.ModuleTitle, contextMenuTrade, menuButtonTrade, BarButtonMarginOrder_Click);
            AddToolStripMenuItem(ModuleItemConstant.SuperOrderGroup.ModuleTitle, contextMenuTrade, menuButtonTrade, BarButtonSuperOrderPage_Click);
            AddToolStripMenuItem(ModuleItemConstant.TradeSimulatorPage.ModuleTitle, contextMenuTrade, menuButtonTrade, BarButtonTradeSimulator_Click);

            AddToolStripMenuItem("系统设置", contextMenuSys, menuButtonSys, ToolStripMenuItemSysSetting_Click);
            AddToolStripMenuItem("数据中心", contextMenuSys, menuButtonSys, tsmiBasicDataCenter_Click);

            AddToolStripMenuItem("问题反馈", contextMenuInfo, menuButtonInfo, DumpSender_Click);
            AddToolStripMenuItem("日志反馈", contextMenuInfo, menuButtonInfo, DumpSender_Log_Click);
            AddToolStripMenuItem("微信客服", contextMenuInfo, menuButtonInfo, WechatKf_Click);
            contextMenuInfo.Items.Add("-");
            AddToolStripMenuItem("检查更新", contextMenuInfo, menuButtonInfo, CheckVersionUpdate_Click);
            AddToolStripMenuItem("关于我们", contextMenuInfo, menuButtonInfo, AboutUs_Click);
        }

        /// <summary>
        /// 导航工具栏: 工作区的小按钮, 行情的大按钮, 再是策略、账户、监控与系统的小按钮(两个一列), 图标为模块的ModulePhoto.
        /// </summary>
        protected override void InitMainToolBar()
        {
            var helper = new BarButtonAddLocationXHelper(this);

            using (helper.CreateSmlButtonGroupScope())
            {
                barButtonAddModule = helper.CreateBarButton("barButtonAddModule", "添加组件", Resources.Add, BarButtonAddModule_Click);
                barButtonSaveWS = helper.CreateBarButton("barButtonSaveWS", "保存工作区", Resources.OptimizeReport_Save, SaveWorkSpace_Click);
            }

            using (helper.CreateSmlButtonGroupScope())
            {
                barButtonAddWS = helper.CreateBarButton("barButtonAddWS", "新建工作区", Resources.BatchNew, AddWorkSpace_Click);
                barButtonOpenWs = helper.CreateBarButton("barButtonOpenWs", "打开工作区", Resources.OptimizeReport_Open, OpenWorkSpace_Click);
            }

            helper.CreateSeparatorButton();

            barButtonQuotes = helper.CreateBigBarButton("barButtonQuotes", ModuleItemConstant.FormQuotePage.ModuleTitle, ModuleItemConstant.FormQuotePage.ModulePhoto, BarButtonQuotes_Click);
            barButtonTimeChart = helper.CreateBigBarButton("barButtonTimeChart", ModuleItemConstant.TimeSharingChart.ModuleTitle, ModuleItemConstant.TimeSharingChart.ModulePhoto, BarButtonTimeChart_Click);
            barButtonQuant = helper.CreateBigBarButton("barButtonQuant", ModuleItemConstant.QuantReadTapeView.ModuleTitle, ModuleItemConstant.QuantReadTapeView.ModulePhoto, BarButtonQuant_Click);

            helper.CreateSeparatorButton();

            // The strategy buttons too stand two to a column, so that the band fits the window at its start size.
            using (helper.CreateSmlButtonGroupScope())
            {
                barButtonTactic = helper.CreateBarButton("barButtonTactic", ModuleItemConstant.TacticView.ModuleTitle, ModuleItemConstant.TacticView.ModulePhoto, BarButtonTactic_Click);
                barButtonTradeUnit = helper.CreateBarButton("barButtonTradeUnit", ModuleItemConstant.TradeUnitView.ModuleTitle, ModuleItemConstant.TradeUnitView.ModulePhoto, BarButtonTradeUnit);
            }
            using (helper.CreateSmlButtonGroupScope())
            {
                barButtonScreenGoods = helper.CreateBarButton("barButtonScreenGoods", ModuleItemConstant.ScreenGoodsPage.ModuleTitle, ModuleItemConstant.ScreenGoodsPage.ModulePhoto, BarButtonScreenGoods_Click, action: Tagged(ModuleItemConstant.ScreenGoodsPage));
                barButtonStrategyResearch = helper.CreateBarButton("barButtonStrategyResearch", ModuleItemConstant.StrategyResearchPage.ModuleTitle, ModuleItemConstant.StrategyResearchPage.ModulePhoto, BarButtonStrategyResearch_Click, action: Tagged(ModuleItemConstant.StrategyResearchPage));
            }
            using (helper.CreateSmlButtonGroupScope())
            {
                barButtonOptimize = helper.CreateBarButton("barButtonOptimize", ModuleItemConstant.BatchOptimizePage.ModuleTitle, ModuleItemConstant.BatchOptimizePage.ModulePhoto, BarButtonOptimize_Click, action: Tagged(ModuleItemConstant.BatchOptimizePage));
                barButtonAT = helper.CreateBarButton("barButtonAT", ModuleItemConstant.AlgorithmTradePage.ModuleTitle, ModuleItemConstant.AlgorithmTradePage.ModulePhoto, BarButtonAT_Click);
            }

            helper.CreateSeparatorButton();

            // The trading, monitoring and system buttons stand two to a column, as in 041's band.
            using (helper.CreateSmlButtonGroupScope())
            {
                barBtnLogin = helper.CreateBarButton("barBtnLogin", ModuleItemConstant.TradeLogin.ModuleTitle, ModuleItemConstant.TradeLogin.ModulePhoto, BarButtonMultiTradeLogin_Click);
                barButtonAccQuery = helper.CreateBarButton("barButtonAccQuery", ModuleItemConstant.AccountPages.ModuleTitle, ModuleItemConstant.AccountPagesPage.ModulePhoto, BarButtonAccQuery_Click);
            }
            using (helper.CreateSmlButtonGroupScope())
            {
                barBtnTradeAsst = helper.CreateBarButton("barBtnTradeAsst", ModuleItemConstant.TradeAssistantView.ModuleTitle, ModuleItemConstant.TradeAssistantView.ModulePhoto, BarButtonTradeAssist_Click);
                helper.CreateBarButton("barButtonPosMonitor", ModuleItemConstant.PositionMonitorViewPage.ModuleTitle, ModuleItemConstant.PositionMonitorViewPage.ModulePhoto, BarButtonPosMonitor_Click, action: Tagged(ModuleItemConstant.PositionMonitorViewPage));
            }

            helper.CreateSeparatorButton();

            using (helper.CreateSmlButtonGroupScope())
            {
                helper.CreateBarButton("barButtonTacticMonitor", ModuleItemConstant.TacticMonitorViewPage.ModuleTitle, ModuleItemConstant.TacticMonitorViewPage.ModulePhoto, barButtonTacticMonitor_Click, action: Tagged(ModuleItemConstant.TacticMonitorViewPage));
                barButtonMonitores = helper.CreateBarButton("barButtonMonitores", ModuleItemConstant.MonitoresViewPage.ModuleTitle, ModuleItemConstant.MonitoresViewPage.ModulePhoto, barButtonMonitores_Click, action: Tagged(ModuleItemConstant.MonitoresViewPage));
            }

            helper.CreateSeparatorButton();

            using (helper.CreateSmlButtonGroupScope())
            {
                barBtnSysSetting = helper.CreateBarButton("barBtnSysSetting", "系统设置", Resources.bar_14_32, BarButtonSysSetting_Click);
                barButtonDC = helper.CreateBarButton("barButtonDC", ModuleItemConstant.BasicDataCenterPage.ModuleTitle, ModuleItemConstant.BasicDataCenterPage.ModulePhoto, tsmiBasicDataCenter_Click);
            }
            using (helper.CreateSmlButtonGroupScope())
            {
                // 按钮的Tag是BarButtonUrl_Click要打开的网址
                barButtonTBMall = helper.CreateBarButton("barButtonTBMall", "商城", Resources.bar_42_32, BarButtonUrl_Click, action: button => button.Tag = DefineHelper.Instance.UrlInfo.ShopUrl);
                barDropDownButton = helper.CreateBarButton("barDropDownButton", "", Resources.arrow_down_16, BarButtonDropDown_Click, action: CreateDropDownButtonPostAction);
            }
        }
    }
}
