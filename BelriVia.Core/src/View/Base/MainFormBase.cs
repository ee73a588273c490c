/*
 * Main MDI shell window: it builds the custom caption bar with menu and toolbar buttons, hosts
 * pages as tabs through xtraTabbedMdiManager1, paints a rotating market-index strip in the status
 * bar, and runs the timed daily resets, the idle screen and the close confirmation. The
 * constructor only builds the designer controls; Init, called separately, sets fonts and size,
 * creates the caption buttons, the home form, the tab handlers, the view model and the service
 * callbacks, and applies the theme last so it restyles what already exists. Callbacks from
 * DataManager and AppConfig.ThreadWork fill shared state, such as a goods-property queue and the
 * status text, which the global timer and the paint handler then read. Virtual hooks with empty
 * bodies, such as InitMainMenu, InitMainToolBar, SubscribeMarketData and
 * RefreshOnGoodsPropertyChange, let subclasses supply the concrete menus and page handling. A
 * nested manager shows server notices in a flyout popup sized to fit the screen.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Docking2010.Base;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTab;
using DevExpress.XtraTabbedMdi;
using System;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using CyvaNix.Common;
using BelriVia.Core.View.SubItems;
using BriviVik.Modules.Services.Futures;
using System.Collections.Generic;
using BriviVik.Modules.Model.Settings;
using System.Collections.Concurrent;
using Microsoft.Practices.ServiceLocation;
using DevExpress.Utils.MVVM.Services;
using System.Drawing;
using BriviVik.Common.Interface;
using System.ComponentModel;
using DevExpress.Mvvm;
using BelriVia.Core.View.Common;
using DevExpress.Utils;
using BelriVia.Core.ViewModel.Base;
using BriviVik.Modules.Model;
using System.Threading.Tasks;
using CyvaNix;
using DevExpress.Utils.Win;
using LanroVik.Forms;
using LanroVik;
using BelriVia.Core.Common;
using torsafen;
using BelriVia.Core.View.Bind;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.DAL;
using BelriVia.Core.Interface;
using BriviVik.Modules.Services;
using BelriVia.Core.View.Page;
using DevExpress.XtraBars.Docking2010;
using BriviVik.Modules.Common;
using System.Net;
using System.IO;
using BelriVia.Core.Service;
using TBAssit.Extentions;
using ZenleTec.Services.Authen;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Interfaces.Sys;
using BriviVik.Common.CustomQuote;
using ThemeType = BriviVik.Common.ThemeType;
using CaptionButton = LanroVik.Forms.CaptionButton;

namespace BelriVia.Core.View.Base
{
    public partial class MainFormBase : CustomBorderForm, IMainForm, ITheme
    {
        protected const int WidthBaseOfSmlButton = 5;
        protected const int WidthBaseOfBigButton = 5;

        /// <summary>
        /// Row height of a small toolbar button, scaled for DPI. Small buttons stack in rows of
        /// this height and a big button is two rows tall, so both kinds fill the same band under
        /// the menu row.
        /// </summary>
        protected static readonly int HeightOfSmlButtonPerRow = Win32Helper.DpiH(25);
        protected static readonly int HeightOfBigButton = 2 * HeightOfSmlButtonPerRow;
        /// <summary>
        /// Left start of the first toolbar button (BarButtonAddLocationXHelper begins its cursor
        /// here). HeightOffsetOfButton is the top of row 0, below the menu row.
        /// </summary>
        protected static readonly int WidthOffsetOfButton = Win32Helper.DpiW(6);
        protected static readonly int HeightOffsetOfButton = Win32Helper.DpiH(27);

        /// <summary>
        /// Each button kind has two widths. GetWidthOf...FromCaption picks the wider one for
        /// captions of five or more characters.
        /// </summary>
        protected static readonly int WidthOfSmlButton1 = Win32Helper.DpiW(78);
        protected static readonly int WidthOfSmlButton2 = Win32Helper.DpiW(88);
        protected static readonly int WidthOfBigButton1 = Win32Helper.DpiW(70);
        protected static readonly int WidthOfBigButton2 = Win32Helper.DpiW(80);

        /// <summary>
        /// Shared by every small button. The text is left-aligned and pushed right by
        /// TextMarginOfSmlButton, which leaves room for the image drawn before it.
        /// </summary>
        protected static readonly StringFormat StringFormatOfSmlButton = new StringFormat() { Alignment = StringAlignment.Near };
        protected static readonly Padding MarginOfSmlButton = new Padding(0, 1, 1, 0);
        protected static readonly Padding TextMarginOfSmlButton = new Padding(Win32Helper.DpiW(20), Win32Helper.DpiW(3), 0, 0);

        /// <summary>
        /// Big buttons centre their text under the image. The negative top image margin lifts the
        /// image 8 pixels so that image and text fit in two rows.
        /// </summary>
        protected static readonly StringFormat StringFormatOfBigButton = new StringFormat() { Alignment = StringAlignment.Center };
        protected static readonly Padding MarginOfBigButton = new Padding(0, 1, 1, 0);
        protected static readonly Padding TextMarginOfBigButton = new Padding(0, 5, 0, 0);
        protected static readonly Padding ImageMarginOfBigButton = new Padding(0, -8, 0, 0);


        /// <summary>
        /// Applied by CreateDropDownButtonPostAction to the narrow, full-height button that opens
        /// the overflow menu.
        /// </summary>
        protected static readonly Size DropDownButtonSize = new Size(Win32Helper.DpiH(10), Win32Helper.DpiH(50));
        protected static readonly Padding DropDownButtonImageMargin = new Padding(Win32Helper.DpiH(-5), Win32Helper.DpiH(20), 0, 0);

        protected const string qqUrl = "tencent://message/?Menu=yes&amp;amp;uin=100000001&amp;amp;Service=58&amp;amp;SigT=<SIG_T_PLACEHOLDER>&amp;amp;SigU=<SIG_U_PLACEHOLDER>";

        /// <summary>
        /// Returns WidthOfSmlButton2 for captions of at least five characters and WidthOfSmlButton1
        /// otherwise. For example, a two-character caption gets DpiW(78) and a six-character one
        /// DpiW(88). A null caption throws, because Length is read directly.
        /// </summary>
        protected static int GetWidthOfSmlButtonFromCaption(string caption)
        {
            if (caption.Length >= 5)
            {
                return WidthOfSmlButton2;
            }

            return WidthOfSmlButton1;
        }

        /// <summary>
        /// Same rule for big buttons: five or more characters give DpiW(80), shorter captions
        /// DpiW(70).
        /// </summary>
        protected static int GetWidthOfBigButtonFromCaption(string caption)
        {
            if (caption.Length >= 5)
            {
                return WidthOfBigButton2;
            }

            return WidthOfBigButton1;
        }

        /// <summary>
        /// Builds a small ImageBeforeText button at x = locationX and y = HeightOffsetOfButton +
        /// row * HeightOfSmlButtonPerRow. If the DPI helpers return their arguments unscaled, row 1
        /// sits at 27 + 25 = 52. It copies the current BarFont and BarColor, so it must run after
        /// InitFormStyle; SetMenuAndToolBarStyle recolours it later. It is not added to
        /// CaptionButtons here; BarButtonAddLocationXHelper.Add does that.
        /// </summary>
        protected CustomCaptionButton CreateBarButtonWithLocaltionX(string key, string text, Bitmap bitmap, EventHandler clickHandler, int row, int locationX, string toolTip = null)
        {
            var width = GetWidthOfSmlButtonFromCaption(text);
            var height = HeightOfSmlButtonPerRow;
            var x = locationX;
            var y = HeightOffsetOfButton + row * height;
            CustomCaptionButton captionButton = new CustomCaptionButton()
            {
                Key = key,
                Text = text,
                ToolTipText = toolTip,
                Visible = true,
                Enabled = true,
                AlignmentLeft = true,
                UseLocation = true,
                Font = this.BarFont,
                TextColor = this.BarColor,
                Type = CaptionButtonType.ImageBeforeText,
                StringFormat = StringFormatOfSmlButton,
                NormalState = bitmap,
                Size = new Size(width, height),
                Location = new Point(x, y),
                Margin = MarginOfSmlButton,
                TextMargin = TextMarginOfSmlButton
            };
            // Besides the caller's click handler, every toolbar button shows its tooltip on hover
            // through MenuButton_MouseOver.
            captionButton.Click += clickHandler;
            captionButton.MouseOver += this.MenuButton_MouseOver;

            return captionButton;
        }

        /// <summary>
        /// Like the small builder, but always at the top row, two rows tall and ImageAboveText. The
        /// caller must advance x by the returned width, as CreateBigBarButton does.
        /// </summary>
        protected CustomCaptionButton CreateBigBarButtonWithLocaltionX(string key, string text, Bitmap bitmap, EventHandler clickHandler, int locationX, string toolTip = null)
        {
            var width = GetWidthOfBigButtonFromCaption(text);
            var height = HeightOfBigButton;
            var x = locationX;
            var y = HeightOffsetOfButton;
            CustomCaptionButton captionButton = new CustomCaptionButton()
            {
                Key = key,
                Text = text,
                ToolTipText = toolTip,
                Visible = true,
                Enabled = true,
                AlignmentLeft = true,
                UseLocation = true,
                Font = this.BarFont,
                TextColor = this.BarColor,
                Type = CaptionButtonType.ImageAboveText,
                StringFormat = StringFormatOfBigButton,
                NormalState = bitmap,
                Size = new Size(width, height),
                Location = new Point(x, y),
                Margin = MarginOfBigButton,
                ImageMargin = ImageMarginOfBigButton,
                TextMargin = TextMarginOfBigButton,
            };
            captionButton.Click += clickHandler;
            captionButton.MouseOver += this.MenuButton_MouseOver;

            return captionButton;
        }

        /// <summary>
        /// Turns a button into the overflow button. It is resized and tagged with
        /// contextMenuMoreButton, which MenuButton_Click shows and AdjustMainMenu refills with the
        /// collapsed toolbar buttons.
        /// </summary>
        protected void CreateDropDownButtonPostAction(CustomCaptionButton button)
        {
            button.Size = DropDownButtonSize;
            button.ImageMargin = DropDownButtonImageMargin;
            button.Tag = this.contextMenuMoreButton;
        }

        /// <summary>
        /// Set by a subclass in InitViewModel, or else defaulted in InitViewModelBase. The
        /// property-change and page code reaches it without null checks, so it must be set before
        /// InitOnLoginSuccess and the service callbacks run.
        /// </summary>
        public MainFormViewModelBase ViewModel { get; protected set; }

        #region proterty
        /// <summary>
        /// Status-bar text brush, created on first use from StatusForeColor. DrawIndexTick changes
        /// its Color for each coloured field and sets it back to StatusForeColor at the end of
        /// every tick.
        /// </summary>
        protected SolidBrush textBrush;
        protected SolidBrush TextBrush
        {
            get
            {
                if (textBrush == null)
                {
                    textBrush = new SolidBrush(StatusForeColor);
                }
                return textBrush;
            }
        }
        /// <summary>
        /// Set for each theme by SetStatusBarStyle, which also pushes it to panelStatus.ForeColor.
        /// </summary>
        protected Color StatusForeColor { get; set; } = Color.Black;

        /// <summary>
        /// Set to true when the user answers No to the exit question; OnClosing cancels the close
        /// while it is true. ForceExit clears it.
        /// </summary>
        public bool IsCancelClosing { get; set; }

        public bool IsCancelAll { get; set; }

        /// <summary>
        /// The selected tab's child when it implements IPage. It is null on the home tab, whose
        /// form is a plain Form, and null when no tab is selected.
        /// </summary>
        public IPage CurrentPage
        {
            get
            {
                return this.CurrentPageForm as IPage;
            }
        }

        /// <summary>
        /// Null while the tab manager or its container is missing, or when no tab is selected, so
        /// callers during start-up or shutdown get null instead of an exception.
        /// </summary>
        public Form CurrentPageForm
        {
            get
            {
                if (this.xtraTabbedMdiManager1 == null || this.xtraTabbedMdiManager1.Container == null || this.xtraTabbedMdiManager1.SelectedPage == null)
                {
                    return null;
                }
                return this.xtraTabbedMdiManager1.SelectedPage.MdiChild;
            }
        }

        /// <summary>
        /// Exposes the base caption-button collection through IMainForm without making it a public
        /// member of the class.
        /// </summary>
        CaptionButtonCollection IMainForm.CaptionButtons
        {
            get
            {
                return base.CaptionButtons;
            }
        }

        /// <summary>
        /// Host form for defaultPage. It is created in InitDefaultForm, docked as a pinned tab by
        /// ShowDefaultPage, and excluded from the saved pages and from ReadAllMDIFormList.
        /// </summary>
        protected Form defaultForm;
        /// <summary>
        /// Tooltips for the status-bar icons, with a 100 ms automatic delay.
        /// </summary>
        protected readonly ToolTip toolTipStatus = new ToolTip() { AutomaticDelay = 100 };
        protected DefaultPageBase defaultPage = null;
        /// <summary>
        /// When false, ShowDefaultPage still parents the home form and pins its tab, but does not
        /// call Show.
        /// </summary>
        protected bool showDefaultForm = true;
        /// <summary>
        /// Caption of the last active child. The page-change handler and SaveLastPages update it,
        /// and SaveLastPages stores it as the page to reselect.
        /// </summary>
        private string lastPageText;
        /// <summary>
        /// Re-entrancy guard for MainFormClosing: while it is true, later calls return the stored
        /// answer instead of asking again. OnClosing clears it after every close attempt.
        /// </summary>
        protected bool isClosing = false;
        protected Font statusFont;
        /// <summary>
        /// Text drawn in place of the market-index strip. Callbacks write it through SetStatusInfo
        /// and the paint handler reads it; empty or whitespace lets the strip show again.
        /// </summary>
        private string statusInfo;

        public bool IsShowCancelOnSingle { get; set; } = true;

        /// <summary>
        /// Last bounds while the window is not minimized, updated by OnSizeChanged and exposed as
        /// NormalBounds.
        /// </summary>
        private System.Drawing.Rectangle normalBounds;
        private fmSysSettingBlackForm m_BlackForm;
        /// <summary>
        /// True from the start of a user-code import until shortly after it ends; per-code change
        /// callbacks are ignored during that time.
        /// </summary>
        private bool m_UserCodeImporting = false;
        /// <summary>
        /// Set when a native system event completes, so that SetSystemEventInfo clears the status
        /// text once no events are pending.
        /// </summary>
        private bool isClearSysEventInfo = false;
        /// <summary>
        /// Set at the end of a full OnLoad. The idle check in MainForm_BackThreadWork only runs
        /// after it is set.
        /// </summary>
        protected bool m_bLoaded;
        /// <summary>
        /// Pending goods-property refresh requests pushed by callbacks. Each entry says whether
        /// trade units must be reset; PopGoodsPropertyChange drains and merges them.
        /// </summary>
        private ConcurrentQueue<bool> refreshGoodsPropertyQueue = new ConcurrentQueue<bool>();
        /// <summary>
        /// Task started in OnLoad. Timer_Tick waits for it to finish before the crash-dump prompt,
        /// then disposes it and sets the field to null.
        /// </summary>
        private System.Threading.Tasks.Task checkWeChartTask;

        /// <summary>
        /// Switch for the idle check. It is cleared when the idle screen fires or the
        /// EnableSafePassword setting is off, and set again only by RestartoSafeCheck.
        /// </summary>
        private bool EnableCheckSafe = true;
        /// <summary>
        /// Set by ForceExit, so that MainFormClosing saves workspaces without asking and lets the
        /// close go ahead.
        /// </summary>
        private bool forceExit = false;
        /// <summary>
        /// Window state recorded at construction, at the start of each resize and on every
        /// non-minimized size change; exposed as LastWindowState.
        /// </summary>
        private FormWindowState m_windowState = FormWindowState.Maximized;
        /// <summary>
        /// Original taskbar flag, visibility, modality and owner of each form hidden by
        /// ReSetChildMinForms. ReSetChildNormalForms uses these to restore the forms, then clears
        /// the dictionary.
        /// </summary>
        private readonly Dictionary<Form, TBFormStatusInfo> htFormStatus = new Dictionary<Form, TBFormStatusInfo>();

        private NoticeFlyoutPanelManager noticeMaster;
        /// <summary>
        /// True for the light themes. It is passed to the price colour helpers so that tick colours
        /// contrast with the status-bar background.
        /// </summary>
        private bool isDarkText;

        /// <summary>
        /// Every item created by AddToolStripMenuItem, in creation order.
        /// </summary>
        public List<ToolStripMenuItem> ToolStripMenuItems { get; } = new List<ToolStripMenuItem>();

        /// <summary>
        /// Drop-down menus of the top menu buttons. Each one is linked to its button through the
        /// button's Tag, and its owning button is stored in the menu's Tag by AddToolStripMenuItem.
        /// </summary>
        protected readonly ContextMenuStrip contextMenuWS = new ContextMenuStrip();
        protected readonly ContextMenuStrip contextMenuQuote = new ContextMenuStrip();
        protected readonly ContextMenuStrip contextMenuTactic = new ContextMenuStrip();
        protected readonly ContextMenuStrip contextMenuAcc = new ContextMenuStrip();
        protected readonly ContextMenuStrip contextMenuSys = new ContextMenuStrip();
        protected readonly ContextMenuStrip contextMenuTrade = new ContextMenuStrip();
        protected readonly ContextMenuStrip contextMenuInfo = new ContextMenuStrip();

        /// <summary>
        /// Overflow menu. AdjustMainMenu rebuilds it from the toolbar buttons whose Collapse flag
        /// is set.
        /// </summary>
        protected readonly ContextMenuStrip contextMenuMoreButton = new ContextMenuStrip();
        /// <summary>
        /// Items a subclass may create. The trade-login item, its separator and the add-module item
        /// are null-checked wherever this code touches them.
        /// </summary>
        protected ToolStripMenuItem toolStripMenuItemTradeLogin;
        protected ToolStripItem toolStripItemTradeLoginSep;
        protected ToolStripMenuItem tsmiButtonOptimize;
        protected ToolStripMenuItem tsmiAccountAnalysisPage;
        protected ToolStripMenuItem tsmiPortfolioReportPage;
        protected ToolStripMenuItem tsmiMonitores;
        protected ToolStripMenuItem tsmiAddModule;

        /// <summary>
        /// Menu and toolbar buttons created by subclasses. The base code reads menuButtonNav,
        /// barButtonAddModule and barBtnLogin only after null checks.
        /// </summary>
        protected CustomCaptionButton menuButtonNav;
        protected CustomCaptionButton menuButtonWS;
        protected CustomCaptionButton menuButtonQuote;
        protected CustomCaptionButton menuButtonTactic;
        protected CustomCaptionButton menuButtonAcc;
        protected CustomCaptionButton menuButtonSys;
        protected CustomCaptionButton menuButtonTrade;
        protected CustomCaptionButton menuButtonInfo;

        protected CustomCaptionButton barButtonAddModule;
        protected CustomCaptionButton barButtonAddWS;
        protected CustomCaptionButton barButtonSaveWS;
        protected CustomCaptionButton barButtonOpenWs;
        protected CustomCaptionButton barButtonQuotes;
        protected CustomCaptionButton barButtonIndexQuotes;
        protected CustomCaptionButton barButtonTQuotes;
        protected CustomCaptionButton barButtonKChart;
        protected CustomCaptionButton barButtonTimeChart;
        protected CustomCaptionButton barButtonWorkspaces;

        protected CustomCaptionButton barButtonQuant;
        protected CustomCaptionButton barButtonTQuote;
        protected CustomCaptionButton barButtonTactic;
        protected CustomCaptionButton barButtonPatternCreator;
        protected CustomCaptionButton barButtonStrategyCreator;
        protected CustomCaptionButton barButtonStrategyPatternCreator;
        protected CustomCaptionButton barButtonSelectStock;
        protected CustomCaptionButton barButtonOptimize;
        protected CustomCaptionButton barButtonStrategyResearch;

        protected CustomCaptionButton barButtonTradeUnit;
        protected CustomCaptionButton barButtonScreenGoods;
        protected CustomCaptionButton barButtonPatternUnit;
        protected CustomCaptionButton barButtonMonitores;
        protected CustomCaptionButton barButtonAT;
        protected CustomCaptionButton barBtnTradeAsst;
        protected CustomCaptionButton barBtnQuickOrder;
        protected CustomCaptionButton barBtnBatchOrder;
        protected CustomCaptionButton barBtnTraderOrder;

        protected CustomCaptionButton barButtonSuperOrder;
        protected CustomCaptionButton barButtonSuperOrderPage;
        protected CustomCaptionButton barButtonHighFreq;
        protected CustomCaptionButton barButtonModeOrder;

        protected CustomCaptionButton barButtonAccAnalysis;

        protected CustomCaptionButton barBtnLogin;
        protected CustomCaptionButton barButtonDC;
        protected CustomCaptionButton barBtnSysSetting;
        protected CustomCaptionButton barButtonAccQuery;
        protected CustomCaptionButton barButtonMobile;
        protected CustomCaptionButton barButtonTBCollege;
        protected CustomCaptionButton barButtonTBMall;
        protected CustomCaptionButton barButtonWechatKf;

        /// <summary>
        /// Right-hand caption buttons created here. They stay null when their Init method returns
        /// early, so SetMenuAndToolBarStyle and ExpandTitleBar check them.
        /// </summary>
        private CustomCaptionButton barUserInfo;
        private CustomCaptionButton barUpButton;
        /// <summary>
        /// Overflow button. It is left out of the separator colouring in SetMenuAndToolBarStyle and
        /// passed as the owner of contextMenuMoreButton.
        /// </summary>
        protected CustomCaptionButton barDropDownButton;
        private CustomCaptionButton barDownButton;
        private CustomCaptionButton barChangeTheme;

        #endregion

        #region ctor
        /// <summary>
        /// Builds only the designer controls and records the starting state and bounds. Menus,
        /// services and theme come from Init, which a subclass must call.
        /// </summary>
        public MainFormBase()
        {
            InitializeComponent();
            this.m_windowState = this.WindowState;
            this.normalBounds = this.Bounds;
        }
        #endregion

        #region Init

        /// <summary>
        /// The order matters. InitForm sets the fonts the caption buttons copy. InitDefaultForm
        /// must come before InitTabbedMdiManager, whose float handler compares against defaultForm.
        /// InitViewModelBase sets ViewModel before InitOnLoginSuccess uses it. SetTheme runs last
        /// so it restyles the buttons, the home tab and any pages already present.
        /// </summary>
        protected virtual void Init()
        {
            InitForm();
            InitMainMenuBar();
            InitDefaultForm();
            InitTabbedMdiManager();
            InitViewModelBase();
            InitOnLoginSuccess();
            InitService();
            SetTheme();
        }
        private void InitForm()
        {
            ControlAppearance.ControlAutoSize(this);
            InitText();
            InitSize();
            InitFormStyle();
            InitNoticePanelManager();

            // Client area is 80% of the working area in each direction; for example, 1920 × 1040
            // gives 1536 × 832.
            void InitSize()
            {
                var size = ClientUtils.GetWorkingAreaSize(panelStatus);
                ClientSize = new Size((int)(size.Width * 0.8), (int)(size.Height * 0.8));
            }

            void InitText()
            {
                Text = "星河交易终端";
            }

            // Creating the manager adds its flyout panel to this form and subscribes it to notice
            // messages, so notices can be shown from this point on.
            void InitNoticePanelManager()
            {
                noticeMaster = new NoticeFlyoutPanelManager(this);
                noticeMaster.Init();
            }
        }

        /// <summary>
        /// 允许被外部重写
        /// </summary>
        protected virtual void InitFormStyle()
        {
            // DpiH(77) is the expanded title height that ExpandTitleBar restores;
            // BarUpDownButton_Click compares against the collapsed DpiH(26).
            ShowTitle = false;
            TitleWidth = Win32Helper.DpiW(200);
            MenuHeight = Win32Helper.DpiH(25);
            TitleHeight = Win32Helper.DpiH(77);
            // All fonts share the title font's family. BarFont is for small buttons and
            // image-bearing bar buttons, BarFontBig for bar buttons when images are hidden,
            // MenuFont for menu buttons and statusFont for the status strip.
            BarFont = new Font(TitleFont.FontFamily, 9f, FontStyle.Regular, GraphicsUnit.Point);
            BarFontBig = new Font(TitleFont.FontFamily, 10f, FontStyle.Regular, GraphicsUnit.Point);
            MenuFont = new Font(TitleFont.FontFamily, 10.5f, FontStyle.Regular, GraphicsUnit.Point);
            statusFont = new Font(TitleFont.FontFamily, 9f, FontStyle.Bold, GraphicsUnit.Point);
            this.Icon = ImageConsts.SystemIcon;
            this.TitleImage = ImageConsts.TitleImage;
        }

        /// <summary>
        /// The home form is a bare form with no control box and no taskbar entry, with key preview
        /// on. InitDefaultPage then supplies the page control it will host.
        /// </summary>
        private void InitDefaultForm()
        {
            defaultForm = new Form();
            defaultForm.Text = string.Empty;
            defaultForm.ControlBox = false;
            defaultForm.ShowInTaskbar = false;
            defaultForm.Icon = ImageConsts.SystemIcon;
            defaultForm.KeyPreview = true;
            InitDefaultPage();
        }

        /// <summary>
        /// Creates the default home page only if a subclass has not supplied one first. OpenPage
        /// and the other page methods all delegate to this object.
        /// </summary>
        protected virtual void InitDefaultPage()
        {
            if (defaultPage == null)
            {
                defaultPage = new DefaultPageBase();
            }
        }

        /// <summary>
        /// Sets hover texts for the status icons. Both server icons get the same text, because only
        /// one of them is visible at a time.
        /// </summary>
        protected virtual void InitStatusBar()
        {
            toolTipStatus.SetToolTip(pictureMsgCenter, "消息中心");
            toolTipStatus.SetToolTip(pictureServer, "切换行情服务器");
            toolTipStatus.SetToolTip(pictureServerDisconnected, "切换行情服务器");
        }

        protected virtual void InitViewModel()
        {
        }

        private void InitViewModelBase()
        {
            // A subclass may assign ViewModel in this hook; the base default is used only when it
            // leaves the property null.
            this.InitViewModel();
            if (this.ViewModel == null)
                this.ViewModel = new MainFormViewModelBase();

            // The version label's text and tooltip both follow VersionInfo through data binding.
            this.labelVersion.AddBinding("Text", this.ViewModel, "VersionInfo");
            this.labelVersion.AddBinding("ToolTip", this.ViewModel, "VersionInfo");

            // Connection changes and trade events arrive through these hooks, and each handler
            // marshals to the UI thread itself.
            this.ViewModel.PropertyChanged += this.ViewModel_PropertyChanged;
            this.ViewModel.TradeDataChanged = ShowTradeFinishDetail;
            this.ViewModel.TradeAccountDataChanged = TradeAccountDataChanged;
        }

        private void InitService()
        {
            // Any RefreshSysSettings message reaches ChangeStatusBarState, but only the
            // RefreshMainStatusBar id changes anything.
            Messenger.Default.Register<string>(this, MessageIDs.RefreshSysSettings, ChangeStatusBarState);
            DevExpress.Mvvm.ServiceContainer.Default.RegisterService(MessageBoxService.Create(DefaultMessageBoxServiceType.XtraMessageBox), false);
            // DataManager calls back into this form for native system events and code-property
            // changes. Assignment replaces any earlier callback held there.
            DataManager.Instance.OnNativeSystemEvent = OnNativeSystemEvent;
            DataManager.Instance.OnReqNativeSystemEvent = OnReqNativeSystemEvent;
            DataManager.Instance.OnUpdateCodeProperty = OnUpdateCodeProperty;
            DataManager.Instance.OnUserCodePropertyChange = OnUserCodePropertyChange;
            DataManager.Instance.OnUserCodeImporting = OnUserCodeImporting;
            DataManager.Instance.GlobalMsgNotify.SoftInitMsgAction = SetStatusInfo;
            // Each global timer tick runs the subclass TimerHandle, updates the pending-event text
            // and repaints the market strip.
            SysGlobals.GlobalRefreshTimer.Tick += GlobalRefreshTimer_Tick;
            // The idle lock (once loaded) and the other background checks run on AppConfig's worker thread (the sign-in
            // starts it, AppContext).
            AppConfig.Instance.ThreadWork += MainForm_BackThreadWork;
            // Progress of formula scans from the symbol-mark service is shown in the status bar.
            var service = ServiceLocator.Current.GetInstance<IMarkSymbolService>();
            service.StockRunProgress += MarkSymbolService_StockRunProgress;

            this.InitServiceEx();
        }

        protected virtual void InitServiceEx()
        {
        }

        private void InitOnLoginSuccess()
        {
            // Skipped when ActivationHelper.CheckExpired returns false. Otherwise the view model's
            // login work runs on a thread-pool task that nothing awaits, so Init continues at once
            // and any exception stays inside the task.
            if (!ActivationHelper.CheckExpired()) return;
            var task = Task.Run(() =>
            {
                this.ViewModel.InitOnLoginSuccess();
            });
        }

        #endregion

        #region 联动

        public GangedMsg GetGangedMsg()
        {
            // Linkage messages are keyed by SysGlobals.CurrentPageCode, which the page-change
            // handler sets to the hash code of the selected page.
            return this.ViewModel.GetGangedMsg(SysGlobals.CurrentPageCode);
        }
        public void InitGangedMsg()
        {
            this.ViewModel.InitGangedMsg(SysGlobals.CurrentPageCode);
        }

        #endregion
        public void SetStatusInfo(string infoStr)
        {
            // Swaps the reference with a full memory barrier, so a string set by a callback is
            // seen by the next paint. An empty or whitespace string lets the market strip show
            // again.
            System.Threading.Interlocked.Exchange<string>(ref this.statusInfo, infoStr);
        }

        #region tabbed

        protected virtual void InitTabbedMdiManager()
        {
            // Attached through AddEventHandlerSelectedPageChanged, so FloatPage can detach and
            // reattach the same handler.
            this.AddEventHandlerSelectedPageChanged();

            // Every tab removal resets the manager's docking state.
            xtraTabbedMdiManager1.PageRemoved += (c, e) =>
              {
                  ResetXtraTabbedMdiManager();
              };

            // The home form never stays floating: when a drag of it ends, it is docked back into
            // the tab strip.
            xtraTabbedMdiManager1.EndFloating += (o, e) =>
            {
                if (e.ChildForm == defaultForm)
                {
                    this.xtraTabbedMdiManager1.Dock(defaultForm, this.xtraTabbedMdiManager1);
                }
            };

            // Docking is cancelled for a form that is disposed or being disposed.
            xtraTabbedMdiManager1.BeginDocking += (o, e) =>
            {
                if (e.ChildForm != null)
                {
                    if (e.ChildForm.IsDisposed || e.ChildForm.Disposing)
                    {
                        e.Cancel = true;
                    }
                }
            };
        }

        /// <summary>
        /// Subclass hook; the base does nothing.
        /// </summary>
        public virtual void AddAndDockActiveModulePane(ModuleItem moduleItem, UserControl control = null)
        {
        }

        public virtual void RemoveDocumentByControl(UserControl control)
        {
        }

        #endregion

        #region statusBar Right

        private void ChangeStatusBarState(string fieldCode)
        {
            // fieldCode must not be null, because Equals is called on it.
            if (fieldCode.Equals(MessageIDs.SettingIds.RefreshMainStatusBar))
                this.SetStatusVisible();
        }

        private void SetStatusVisible()
        {
            // Status-bar visibility follows the general setting. This runs when the home page is
            // shown and whenever that setting changes.
            this.panelStatus.Visible = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.StatusBarIsVisible;
        }

        #endregion

        /// <summary>
        /// The home form is pinned so it cannot be closed from the tab strip. Pages[defaultForm] is
        /// read right after MdiParent is set, which assumes the manager has created its tab by
        /// then.
        /// </summary>
        /// <summary>
        /// Activation is checked again at each daily reset; once it has expired, the home page is
        /// shown, as on load.
        /// </summary>
        private void EnsureActivationExpired()
        {
            // Called from each daily reset branch and from ReSetStock. ShowDefaultPage re-parents
            // and pins the home form and reapplies its tab icon and the status-bar visibility.
            if (!ActivationHelper.CheckExpired())
            {
                this.ShowDefaultPage();
            }
        }

        /// <summary>
        /// Resets the helpers that run in the data-center process; the base has none.
        /// </summary>
        protected virtual void ResetHasDCProcess()
        {
        }

        private void ShowDefaultPage()
        {
            // With no home page, the form steps are skipped but the tab icon and status visibility
            // are still applied.
            if (defaultPage != null)
            {
                defaultForm.Controls.Add(defaultPage);
                defaultForm.MdiParent = this;
                if (showDefaultForm)
                {
                    defaultForm.Show();
                }
                xtraTabbedMdiManager1.Pages[defaultForm].Pinned = true;
            }

            this.SetDefaultFormIcon(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);
            this.SetStatusVisible();
        }

        /// <summary>
        /// If the home tab has been removed, a new tab for the same form is added inside
        /// BeginUpdate/EndUpdate so the strip redraws once; the tab is then selected and layout is
        /// forced.
        /// </summary>
        public void SelectedHomePage()
        {
            if (defaultForm == null)
                return;

            var defaultformInfo = xtraTabbedMdiManager1.Pages[defaultForm];
            if (defaultformInfo == null)
            {
                defaultformInfo = new XtraMdiTabPage(xtraTabbedMdiManager1, defaultForm);
                xtraTabbedMdiManager1.BeginUpdate();
                xtraTabbedMdiManager1.Pages.Add(defaultformInfo);
                xtraTabbedMdiManager1.EndUpdate();
            }
            xtraTabbedMdiManager1.SelectedPage = defaultformInfo;
            xtraTabbedMdiManager1.LayoutChanged();
        }

        /// <summary>
        /// Turns a saved workspace key into a PageItem, or null. There are three failures, each
        /// shown to the user and logged: no cached workspace with that name; a file workspace whose
        /// group has changed (key group A, cache group B); or a built-in workspace with no cached
        /// page module. File workspaces get a ModuleItem that carries only the title; built-in ones
        /// use the cached module and are marked IsBuildIn.
        /// </summary>
        protected PageItem RestorePage(WorkspaceKey workspaceKey)
        {
            if (workspaceKey == null) { return null; }
            var workspaceSetting = SignedWorkspaceCacheManager.Instance.Get(workspaceKey.Name);
            if (workspaceSetting == null)
            {
                var log = "恢复工作区:" + workspaceKey.Name + "失败，未找到正确的工作区文件.";
                ClientMessage.ShowMessage("恢复工作区", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, log);
                CyvaNix.Log.Logger.Warn(log);
                return null;
            }
            // A group mismatch is fatal only for workspaces loaded from a file; a built-in
            // workspace in another group passes this check.
            if (String.Compare(workspaceSetting.GroupName, workspaceKey.Group) != 0 &&
                workspaceSetting.FromFile)
            {
                var log = "恢复工作区:" + workspaceKey.Name +
                "失败，工作区文件从原分组:" + workspaceKey.Group + "已移至新分组:" + workspaceSetting.GroupName + ".";
                ClientMessage.ShowMessage("恢复工作区", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, log);
                CyvaNix.Log.Logger.Warn(log);
                return null;
            }
            if (!workspaceSetting.FromFile)
            {
                var moduleItem = MainPageCacheManager.Instance.Get(workspaceKey.Name);

                if (moduleItem == null)
                {
                    var log = "恢复工作区:" + workspaceKey.Name + "失败，工作区文件解析出错.";
                    ClientMessage.ShowMessage("恢复工作区", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, log);
                    CyvaNix.Log.Logger.Warn(log);
                    return null;
                }
                else
                {
                    return new PageItem
                    {
                        PageModule = moduleItem,
                        IsSystemWorkspaces = workspaceSetting.IsSystem,
                        IsBuildIn = true,
                    };
                }
            }
            else
            {
                return new PageItem
                {
                    PageModule = new ModuleItem
                    {
                        ModuleTitle = workspaceKey.Name
                    },
                    IsSystemWorkspaces = workspaceSetting.IsSystem
                };
            }
        }

        /// <summary>
        /// Pages are identified by caption: a form already open with this title is shown and
        /// activated instead of opening a second copy. A disposed match is disposed again and a
        /// fresh page is opened. Workspaces with saved dock attributes go through OpenSysPage;
        /// others go through OpenPage on the home page.
        /// </summary>
        public void OpenPage(ModuleItem pageModuleItem, bool isFloat = false, bool isTemp = false)
        {
            if (pageModuleItem == null || this.defaultPage == null)
                return;
            var form = this.GetPageForm(pageModuleItem.ModuleTitle);
            if (form != null)
            {
                if (!form.IsDisposed)
                {
                    form.Show();
                    form.Activate();
                    return;
                }
                else
                {
                    form.Dispose();
                }
            }

            var pageDockAttr = DockingHelper.ReadWorkspaceAttr(pageModuleItem.ModuleTitle);
            if (pageDockAttr == null)
            {
                this.defaultPage.OpenPage(pageModuleItem, true);
            }
            else
            {
                this.defaultPage.OpenSysPage(pageModuleItem, pageDockAttr, true);
            }
            if (isFloat)
            {
                this.FloatForm(pageModuleItem.ModuleTitle);
            }
            // Marks whichever page is selected now, so this relies on the open having selected the
            // new page.
            if (isTemp)
            {
                this.CurrentPage.IsTemp = true;
            }
        }

        /// <summary>
        /// Must be paired with EndUpdatePage, which resumes tab layout and returns focus to the
        /// current module.
        /// </summary>
        public void BeginUpdatePage()
        {
            this.xtraTabbedMdiManager1.BeginUpdate();
        }

        public void EndUpdatePage()
        {
            this.xtraTabbedMdiManager1.EndUpdate();
            this.Focuse2CurrentModule();
        }

        protected void Focuse2CurrentModule()
        {
            // Focus moves only when SysGlobals.CurrentModule is a Control.
            if (SysGlobals.CurrentModule is Control)
            {
                (SysGlobals.CurrentModule as Control).Focus();
            }
        }

        public void NodifyWaitFormMessage(string caption, string desc, bool iscmd = true)
        {
            // Caption and description are updated only while the wait form is visible; otherwise
            // the call does nothing.
            if (!this.splashScreenManager1.IsSplashFormVisible)
            {
                return;
            }
            this.splashScreenManager1.SetWaitFormCaption(caption);
            this.splashScreenManager1.SetWaitFormDescription(desc);
        }

        /// <summary>
        /// Splits the requested pages by caption into those already open and those to create. If
        /// all are open, the last non-disposed one is shown and activated, and disposed matches are
        /// disposed again. Otherwise only the new pages are opened, in one call on the home page.
        /// Tab layout stays suspended for the whole batch; the finally block resumes it, closes the
        /// wait form and logs the end even after an exception. The list must not be null, because
        /// Count is read before the try.
        /// </summary>
        public void OpenSysPage(List<PageItem> listPageModuleItem, bool showwaitform = true)
        {
            int totalPageCount = listPageModuleItem.Count;
            CyvaNix.Log.Logger.Info(string.Format("OpenSysPage:{0} Start......", totalPageCount));
            List<Form> formList = new List<Form>(totalPageCount);
            List<PageItem> pageModuleItemList = new List<PageItem>();
            try
            {
                this.BeginUpdatePage();
                if (showwaitform)
                {
                    ShowWaitForm(true);
                }

                var dtAllPageForm = this.GetDtAllPageForm();
                foreach (var pageitem in listPageModuleItem)
                {
                    if (dtAllPageForm.ContainsKey(pageitem.PageModule.ModuleTitle))
                    {
                        formList.Add(dtAllPageForm[pageitem.PageModule.ModuleTitle]);
                    }
                    else
                    {
                        pageModuleItemList.Add(pageitem);
                    }
                }

                if (pageModuleItemList.Count == 0)
                {
                    Form lastForm = null;
                    foreach (var form in formList)
                    {
                        if (form != null)
                        {
                            if (!form.IsDisposed)
                            {
                                lastForm = form;
                            }
                            else
                            {
                                form.Dispose();
                            }
                        }
                    }
                    if (lastForm != null)
                    {
                        lastForm.Show();
                        lastForm.Activate();
                    }
                }
                else
                {
                    this.defaultPage.OpenSysPage(pageModuleItemList, true);
                }
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("BaseMainForm.OpenSysPage 发生异常:", ex);
            }
            finally
            {
                this.EndUpdatePage();
                if (showwaitform)
                {
                    CloseWaitForm(true);
                }
                CyvaNix.Log.Logger.Info(string.Format("OpenSysPage:{0} End", totalPageCount));
            }
        }

        /// <summary>
        /// Same reuse-by-caption rule as OpenPage, but with dock attributes supplied by the caller
        /// and optional floating.
        /// </summary>
        public void OpenSysPage(ModuleItem pageModuleItem, PageDockAttr pageAttr, bool isFloat = false)
        {
            if (pageModuleItem == null || this.defaultPage == null)
                return;
            var form = this.GetPageForm(pageModuleItem.ModuleTitle);
            if (form != null)
            {
                if (!form.IsDisposed)
                {
                    form.Show();
                    form.Activate();
                    return;
                }
                else
                {
                    form.Dispose();
                }
            }
            this.defaultPage.OpenSysPage(pageModuleItem, pageAttr, true);
            if (isFloat)
            {
                this.FloatForm(pageModuleItem.ModuleTitle);
            }
        }

        public PageData ReadUserStrategyListOnPage(ModuleItem pageModuleItem, Dictionary<string, string> supportModuleClassDC, bool readstrategy, bool signedExport)
        {
            // Returns null when the item or the home page is missing; otherwise the home page
            // reads the page's strategy list.
            if (pageModuleItem == null || this.defaultPage == null)
                return null;
            return this.defaultPage.ReadUserStrategyListOnPage(pageModuleItem, supportModuleClassDC, readstrategy, signedExport, true);
        }

        /// <summary>
        /// Floats the first tab whose caption equals formText; any other tabs with the same caption
        /// stay docked.
        /// </summary>
        private void FloatForm(string formText)
        {
            for (int i = 0; i < this.xtraTabbedMdiManager1.Pages.Count; ++i)
            {
                XtraMdiTabPage xtraMdiTabPage = this.xtraTabbedMdiManager1.Pages[i];
                if (xtraMdiTabPage.Text == formText)
                {
                    FloatPage(xtraMdiTabPage);
                    break;
                }
            }
        }

        private void FloatPage(XtraMdiTabPage page)
        {
            if (page == null)
                return;
            // The page-change handler is detached while floating, so the float itself does not run
            // the tab-switch logic (subscriptions, lock state, float restore); it is reattached
            // afterwards.
            this.RemoveEventHandlerSelectedPageChanged();
            Point location = this.Location;
            // Centres the float window on this form. For example, a 1200 × 800 main form and an
            // 800 × 600 child give an offset of (200, 100) from this.Location.
            location.Offset((this.Width - page.MdiChild.Width) / 2, (this.Height - page.MdiChild.Height) / 2);
            this.xtraTabbedMdiManager1.Float(page, location);
            this.AddEventHandlerSelectedPageChanged();
        }

        /// <summary>
        /// Floats the tab whose child is this exact form instance; only the first match is floated.
        /// </summary>
        public void FloatForm(Form form)
        {
            for (int i = 0; i < this.xtraTabbedMdiManager1.Pages.Count; ++i)
            {
                XtraMdiTabPage xtraMdiTabPage = this.xtraTabbedMdiManager1.Pages[i];
                if (xtraMdiTabPage != null && xtraMdiTabPage.MdiChild == form)
                {
                    FloatPage(xtraMdiTabPage);
                    break;
                }
            }
        }

        /// <summary>
        /// Setting MdiParent adds the form as a tab and can change the selection. Floating it and
        /// then restoring the earlier selection keeps the user's current tab in front.
        /// </summary>
        public void ShowAsFloatForm(Form formPage)
        {
            if (formPage == null)
            {
                return;
            }
            XtraMdiTabPage selectedPage = this.xtraTabbedMdiManager1.SelectedPage;
            formPage.MdiParent = this;
            FloatForm(formPage);
            if (selectedPage != null && this.xtraTabbedMdiManager1.SelectedPage != selectedPage)
            {
                this.xtraTabbedMdiManager1.SelectedPage = selectedPage;
            }
        }

        public void HidePage(ModuleItem pageModuleItem)
        {
            // Both calls do nothing when the item or the home page is missing.
            if (pageModuleItem != null && this.defaultPage != null)
                this.defaultPage.HidePage(pageModuleItem);
        }

        public void ClosePage(ModuleItem pageModuleItem)
        {
            if (pageModuleItem != null && this.defaultPage != null)
                this.defaultPage.ClosePage(pageModuleItem);
        }

        public virtual void ShowAddModulesForm(Form owner)
        {
        }

        public virtual void HideModulesBox()
        {
        }

        public virtual void SaveWorkspace(Form formPage, bool notPopSave)
        {
        }

        /// <summary>
        /// Counts visible pages other than closingForm: tabs whose child is visible and not
        /// disposed, plus visible float forms. Returns true when at most one is left; for example,
        /// the home tab plus one page, with that page closing, counts 1 and gives true. An
        /// exception stops the count, and the partial count is used.
        /// </summary>
        public bool AllPageIsClosed(Form closingForm = null)
        {
            int visibleCount = 0;
            try
            {
                for (int i = 0; i < this.xtraTabbedMdiManager1.Pages.Count; ++i)
                {
                    XtraMdiTabPage xtraMdiTabPage = this.xtraTabbedMdiManager1.Pages[i];
                    if (xtraMdiTabPage.PageVisible && xtraMdiTabPage.MdiChild != closingForm)
                    {
                        if (xtraMdiTabPage.MdiChild.Visible && !xtraMdiTabPage.MdiChild.IsDisposed)
                            ++visibleCount;
                    }
                }
                foreach (Form floatForm in this.xtraTabbedMdiManager1.FloatForms)
                {
                    if (floatForm.Visible)
                        ++visibleCount;
                }
            }
            catch
            {
            }
            return visibleCount <= 1;
        }

        /// <summary>
        /// Collects tab children, then float forms, then every non-disposed open form. A form found
        /// in more than one source appears once per source, and this main form is included from
        /// Application.OpenForms. An exception ends the scan and returns what was collected so far.
        /// </summary>
        public List<Form> GetAllPageForm()
        {
            List<Form> forms = new List<Form>();
            try
            {
                foreach (XtraMdiTabPage page in this.xtraTabbedMdiManager1.Pages)
                {
                    forms.Add(page.MdiChild);
                }
                foreach (Form floatForm in this.xtraTabbedMdiManager1.FloatForms)
                {
                    forms.Add(floatForm);
                }
                foreach (Form openForm in Application.OpenForms)
                {
                    if (!openForm.IsDisposed)
                    {
                        forms.Add(openForm);
                    }
                }
            }
            catch
            {
            }
            return forms;
        }

        /// <summary>
        /// Maps caption to form from the same three sources. When captions repeat, the later source
        /// wins, so an entry from Application.OpenForms replaces a tab or float form with the same
        /// text.
        /// </summary>
        public Dictionary<string, Form> GetDtAllPageForm()
        {
            Dictionary<string, Form> dtMdiPage = new Dictionary<string, Form>();
            try
            {
                foreach (XtraMdiTabPage page in this.xtraTabbedMdiManager1.Pages)
                {
                    dtMdiPage[page.MdiChild.Text] = page.MdiChild;
                }
                foreach (Form floatForm in this.xtraTabbedMdiManager1.FloatForms)
                {
                    dtMdiPage[floatForm.Text] = floatForm;
                }
                foreach (Form openForm in Application.OpenForms)
                {
                    if (!openForm.IsDisposed)
                    {
                        dtMdiPage[openForm.Text] = openForm;
                    }
                }
            }
            catch
            {
            }
            return dtMdiPage;
        }

        /// <summary>
        /// Returns the first form whose caption equals title exactly (case-sensitive), searching
        /// tabs, then float forms, then other non-disposed open forms. Returns null when nothing
        /// matches or the scan throws.
        /// </summary>
        public Form GetPageForm(string title, bool isFindAll = true)
        {
            try
            {
                foreach (XtraMdiTabPage page in this.xtraTabbedMdiManager1.Pages)
                {
                    if (page.MdiChild.Text == title)
                    {
                        return page.MdiChild;
                    }
                }
                foreach (Form floatForm in this.xtraTabbedMdiManager1.FloatForms)
                {
                    if (floatForm.Text == title)
                    {
                        return floatForm;
                    }
                }
                foreach (Form openForm in Application.OpenForms)
                {
                    if (!openForm.IsDisposed && openForm.Text == title)
                    {
                        return openForm;
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Same search as the title overload, matching name only.
        /// </summary>
        public Form GetPageForm(string group, string name)
        {
            try
            {
                foreach (XtraMdiTabPage page in this.xtraTabbedMdiManager1.Pages)
                {
                    if (page.MdiChild.Text == name)
                    {
                        return page.MdiChild;
                    }
                }
                foreach (Form floatForm in this.xtraTabbedMdiManager1.FloatForms)
                {
                    if (floatForm.Text == name)
                    {
                        return floatForm;
                    }
                }
                foreach (Form openForm in Application.OpenForms)
                {
                    if (!openForm.IsDisposed && openForm.Text == name)
                    {
                        return openForm;
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        #region common

        public void RefreshModules()
        {
            // Null-safe: the home page refreshes its module list only if it exists.
            this.defaultPage?.RefreshModules();
        }

        public virtual void RefreshModulesEnable()
        {
        }
        #endregion
        #region 后台工作,定时触发

        /// <summary>
        /// Periodic background work: the idle check once the form has loaded, the quote-server
        /// connection status, one merged goods-property refresh when the contract data is ready,
        /// and saving changed promotion info. Exceptions are logged, so one failing round does not
        /// stop later rounds.
        /// </summary>
        public void MainForm_BackThreadWork(object sender, EventArgs e)
        {
            try
            {
                if (this.EnableCheckSafe && m_bLoaded)
                {
                    DoSafeCheck();
                }

                DataManager.Instance.DataCenter.ServerData.CheckRefreshConnectStatus(AppHelper.IsCydaVik);

                bool bResetTradeUnits;
                // The queue is drained only after the contract data has finished loading; requests
                // pushed earlier wait until then.
                if (DataManager.Instance.DataCenter.ContractPropertyData.InitComplete
                    && this.PopGoodsPropertyChange(out bResetTradeUnits))
                {
                    this.RefreshOnGoodsPropertyChange(bResetTradeUnits);
                }

                if (CyvaNix.Common.DefineHelper.Instance.PromotionInfo.NeedSave)
                {
                    BriviVik.Modules.Services.DAL.DefaultAuthCodePersister.SavePromotionInfo(AuthenService.Instance.UserName);
                    // The flag is cleared only after the save returns, so a save that throws is
                    // tried again in the next round.
                    CyvaNix.Common.DefineHelper.Instance.PromotionInfo.NeedSave = false;
                }
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error(ex.Message);
            }
        }

        protected void PushGoodsPropertyChange(bool bResetTradeUnits)
        {
            this.refreshGoodsPropertyQueue.Enqueue(bResetTradeUnits);
        }

        /// <summary>
        /// Drains every queued request and merges them. It returns true if any entry was present,
        /// and sets bResetTradeUnits to true if any entry was true. For example, a queue of false,
        /// true, false gives true and true and leaves the queue empty; an empty queue gives false.
        /// Entries added during the drain are consumed in the same call.
        /// </summary>
        protected bool PopGoodsPropertyChange(out bool bResetTradeUnits)
        {
            bResetTradeUnits = false;

            if (this.refreshGoodsPropertyQueue.IsEmpty)
            {
                return false;
            }

            while (true)
            {
                bool bMyResetTradeUnits;

                if (!this.refreshGoodsPropertyQueue.TryDequeue(out bMyResetTradeUnits))
                {
                    break;
                }

                if (bMyResetTradeUnits)
                {
                    bResetTradeUnits = true;
                }
            }

            return true;
        }

        /// <summary>
        /// At most one branch runs per call, checked in this order: day reset, night reset, stock
        /// reset, version check. Each branch truncates the current time to the hour, so 14:37
        /// becomes today 14:00, and hands that key to the matching SystemReset method after the
        /// work is done.
        /// </summary>
        public void MainForm_MainThreadWork(object sender, EventArgs e)
        {
            try
            {
                if (SystemReset.Instance.DayResetTime)
                {
                    this.EnsureActivationExpired();
                    DateTime nowTime = DateTime.Now;
                    DateTime keyTime = nowTime.Date.AddHours(nowTime.Hour);
                    ReSet(true);
                    SystemReset.Instance.AddDaySetTime(keyTime);
                }
                else if (SystemReset.Instance.NightResetTime)
                {
                    this.EnsureActivationExpired();
                    DateTime nowTime = DateTime.Now;
                    DateTime keyTime = nowTime.Date.AddHours(nowTime.Hour);
                    ReSet(false);
                    SystemReset.Instance.AddNightSetTime(keyTime);
                    // The night reset also uploads module-usage data and runs the DoLogClean hook.
                    BriviVik.Modules.Services.ModuleUsageDAL.UploadModuleOperationData(SysGlobals.CurrentUser.UserName);
                    DoLogClean();
                }
                else if (SystemReset.Instance.DayResetStockTime)
                {
                    this.EnsureActivationExpired();
                    DateTime nowTime = DateTime.Now;
                    DateTime keyTime = nowTime.Date.AddHours(nowTime.Hour);
                    ReSetStock();
                    SystemReset.Instance.AddStockSetTime(keyTime);
                }
                else if (SystemReset.Instance.CheckVersionTime)
                {
                    DateTime nowTime = DateTime.Now;
                    DateTime keyTime = nowTime.Date.AddHours(nowTime.Hour);
                    // A forced-quit upgrade policy exits at once; the check time is still recorded
                    // afterwards.
                    if (VersionHelper.CheckIfUpgrade(this, TestMode.DailyTimer) == UpgradePolicy.ForceQuit)
                    {
                        this.ForceExit();
                    }
                    SystemReset.Instance.AddCheckVersionSetTime(keyTime);
                }
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error(ex.Message);
            }
        }
        /// <summary>
        /// Async void hook: the base only yields for 1 ms, and callers do not wait for an override
        /// to finish.
        /// </summary>
        protected virtual async void DoLogClean()
        {
            await Task.Delay(1);
        }

        private void DoSafeCheck()
        {
            // Guest and offline users are never checked. If the EnableSafePassword setting is off,
            // checks stop until RestartoSafeCheck turns them back on.
            if (DefineHelper.Instance.IsLoginUserGuestOrOffline)
            {
                return;
            }
            if (!SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.EnableSafePassword)
            {
                this.EnableCheckSafe = false;
                return;
            }

            // Once GetLastInputTime reaches WaitTimeNum, checks stop and the idle screen is shown
            // through Invoke. Invoke blocks this background caller until ShowfmSysSettingDeSafe
            // returns, which happens only after the black form closes.
            if (HiPerTime.GetLastInputTime() >= SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.WaitTimeNum)
            {
                this.EnableCheckSafe = false;
                this.Invoke(new Action(() =>
                 {
                     ShowfmSysSettingDeSafe();
                 }));
            }
        }

        protected override void OnResizeBegin(EventArgs e)
        {
            // Records the state at the start of a user resize, so LastWindowState reflects the
            // state the resize began from.
            base.OnResizeBegin(e);
            this.m_windowState = this.WindowState;
        }

        public void ShowfmSysSettingDeSafe()
        {
            // Idle screen. Open modal dialogs are closed, child windows are hidden, the black form
            // is shown modally, and the children are restored after it closes. Visible modal forms
            // other than the two idle-screen forms are sorted: owned dialogs are mapped owner to
            // dialog, and unowned ones that are not wait forms are closed directly.
            this.CloseWaitForm();

            this.m_BlackForm = new fmSysSettingBlackForm();
            Form fmCurrMdlForm = this;
            Dictionary<Form, Form> mdlOwnedFormDic = new Dictionary<Form, Form>();
            List<Form> lstMdlOrderedForm = new List<Form>();
            List<Form> lstMdlForm2Close = new List<Form>();
            foreach (Form form in Application.OpenForms)
            {
                if (!ReferenceEquals(form, this.m_BlackForm) && !ReferenceEquals(form, fmSysSettingDeSafe.Instance)
                    && form.Modal && form.Visible)
                {
                    if (form.Owner != null)
                    {
                        // Only one dialog is kept per owner; a later one for the same owner
                        // replaces the earlier one.
                        mdlOwnedFormDic[form.Owner] = form;
                    }
                    else if (!(form is WaitForm))
                    {
                        lstMdlForm2Close.Add(form);
                    }
                }
            }
            // Walks the owner chain from this form. Example: this form owns A and A owns B, giving
            // the map {this: A, A: B}. The loop collects this form and A and stops at B; removing
            // this form and adding B gives [A, B], which is reversed to [B, A], so the innermost
            // dialog closes first.
            for (int i = 0; i < mdlOwnedFormDic.Count; i++) //小于最大可能深度【性能不会有大问题】
            {
                if (!mdlOwnedFormDic.ContainsKey(fmCurrMdlForm))
                {
                    break;
                }
                lstMdlOrderedForm.Add(fmCurrMdlForm);
                fmCurrMdlForm = mdlOwnedFormDic[fmCurrMdlForm];
            }
            if (lstMdlOrderedForm.Count > 0) //带Owner模态对话框的深度【相对浅】
            {
                lstMdlOrderedForm.RemoveAt(0); //主Form
            }
            if (!ReferenceEquals(fmCurrMdlForm, this)) //最顶上的带Owner模态对话框
            {
                lstMdlOrderedForm.Add(fmCurrMdlForm);
            }
            lstMdlOrderedForm.Reverse();

            foreach (Form form in lstMdlForm2Close) //不带Owner的模态对话框【浅】
            {
                form.Hide();
                form.Close();
            }
            foreach (Form form in lstMdlOrderedForm) //带Owner的模态对话框【深】
            {
                if (form.Modal)
                {
                    form.Close();
                }
            }

            // The hidden windows' states are saved before the black form shows, so
            // ReSetChildNormalForms can bring them back.
            ReSetChildMinForms();

            // Blocks here until the black form closes.
            this.m_BlackForm.ShowDialog(this);

            // Restoring runs on the main form reached through AppHelper.CMainForm, and only if
            // fmSysSettingDeSafe reports IsOk.
            AppHelper.CMainForm.ReSetChildNormalForms();
        }

        public FormWindowState LastWindowState
        {
            get
            {
                return m_windowState;
            }
        }

        public void SetWindowState(FormWindowState windowState)
        {
            this.WindowState = windowState;
        }

        public FormWindowState GetWindowState()
        {
            return this.WindowState;
        }

        public void SetWindowEnable(bool enable)
        {
        }

        /// <summary>
        /// Float forms and non-modal BaseForms that are maximized are set to Normal; all other
        /// forms are left as they are.
        /// </summary>
        public void NormalFloatMaxForms()
        {
            foreach (Form f in this.xtraTabbedMdiManager1.FloatForms)
            {
                if (f.WindowState == FormWindowState.Maximized)
                {
                    f.WindowState = FormWindowState.Normal;
                }
            }

            foreach (Form f in Application.OpenForms)
            {
                if (f is BriviVik.Modules.Common.Forms.BaseForm && !f.Modal && f.WindowState == FormWindowState.Maximized)
                {
                    f.WindowState = FormWindowState.Normal;
                }
            }
        }

        /// <summary>
        /// Hides float forms, forms owned by this window (except the two idle-screen forms) and all
        /// non-modal BaseForms, and removes them from the taskbar. A form's original state is
        /// captured only the first time it is seen, so a second call before restoring keeps the
        /// first snapshot. A form listed by several sources is hidden once per listing.
        /// </summary>
        public void ReSetChildMinForms()
        {
            List<Form> lstForm = new List<Form>();
            foreach (Form f in this.xtraTabbedMdiManager1.FloatForms)
            {
                if (!htFormStatus.ContainsKey(f))
                {
                    htFormStatus.Add(f, new TBFormStatusInfo()
                    {
                        ShowInTaskbar = f.ShowInTaskbar,
                        Visibile = f.Visible,
                        Modal = f.Modal,
                        Owner = f.Owner
                    });
                }
                lstForm.Add(f);
            }
            foreach (Form f in this.OwnedForms)
            {
                if (!ReferenceEquals(f, this.m_BlackForm) && !ReferenceEquals(f, fmSysSettingDeSafe.Instance))
                {
                    if (!htFormStatus.ContainsKey(f))
                    {
                        htFormStatus.Add(f, new TBFormStatusInfo()
                        {
                            ShowInTaskbar = f.ShowInTaskbar,
                            Visibile = f.Visible,
                            Modal = f.Modal,
                            Owner = f.Owner
                        });
                    }
                    lstForm.Add(f);
                }
            }
            foreach (Form f in Application.OpenForms)
            {
                //这里包含所有BaseForm对象，有的隐藏的也包含在内OwnedForms默认不包含
                if (f is BriviVik.Modules.Common.Forms.BaseForm && !f.Modal)
                {
                    if (!htFormStatus.ContainsKey(f))
                    {
                        htFormStatus.Add(f, new TBFormStatusInfo()
                        {
                            ShowInTaskbar = f.ShowInTaskbar,
                            Visibile = f.Visible,
                            Modal = f.Modal,
                            Owner = f.Owner
                        });
                    }
                    lstForm.Add(f);
                }
            }
            foreach (Form form in lstForm)
            {
                form.ShowInTaskbar = false;
                form.Hide();
            }
        }

        public void ReSetChildNormalForms()
        {
            // Nothing is restored until fmSysSettingDeSafe reports IsOk; the saved states are kept
            // for a later call.
            if (!fmSysSettingDeSafe.Instance.IsOk())
            {
                return;
            }
            // Each saved form gets its taskbar flag back and is shown again only if it was visible
            // and not modal; the snapshot is then cleared.
            foreach (KeyValuePair<Form, TBFormStatusInfo> kv in htFormStatus)
            {
                Form form = kv.Key;
                TBFormStatusInfo info = kv.Value;

                form.ShowInTaskbar = info.ShowInTaskbar;
                //恢复对话框会死锁，建议恢复对话框时Owner也恢复【恢复Owner是指定项目的隐藏|显示方式其目的是为了实现BaseForm的假模态】
                if (info.Visibile && !info.Modal)
                {
                    form.Visible = true;
                }
            }
            htFormStatus.Clear();
        }

        public void RestartoSafeCheck()
        {
            // Re-enables the idle check only while the EnableSafePassword setting is on.
            if (SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.EnableSafePassword)
            {
                this.EnableCheckSafe = true;
            }
        }

        public System.Drawing.Rectangle NormalBounds
        {
            // Also holds maximized bounds, because OnSizeChanged records the bounds in any state
            // other than minimized.
            get
            {
                return normalBounds;
            }
        }

        /// <summary>
        /// Daily reset. Both day and night clear the authentication channels and request a
        /// non-stock soft reset. The day reset also refreshes trade accounts, privileges (unless
        /// smart-limit mode is on), the mobile service and the promotion info. The night reset also
        /// resets the data-centre process helpers, unless AppHelper.IsTBSmartOrTerminal is true.
        /// </summary>
        public void ReSet(bool bAtDay)
        {
            CyvaNix.Log.Logger.Info("每日初始化开始...");

            // -- clear authen service chanels
            DataManager.Instance.AuthenService.resetServiceChannels();
            if (bAtDay)
            {
                //...刷新交易账户信息
                DataManager.Instance.TradeCenterClr.RefreshTradeAccountFromServer();

                if (!DefineHelper.Instance.IsSmartLimit)
                {
                    //刷新权限
                    this.RefreshPrivileges();
                }

                CommonHelper.ResetMobileService();

                new LoginUserService(DataManager.Instance.AuthenService, SysGlobals.CurrentUser.UserName)
                    .RefreshPromotionInfo(null);
            }

            this.ResetWithGoodsProperty(false);

            if (!bAtDay)
            {
                if (!AppHelper.IsTBSmartOrTerminal)
                {
                    ResetHasDCProcess();
                }
            }

            CyvaNix.Log.Logger.Info("每日初始化完成");
        }

        public void ReSetStock()
        {
            // Checks activation itself, so direct callers get the same home-page handling as the
            // timer path.
            this.EnsureActivationExpired();

            CyvaNix.Log.Logger.Info("每日初始化股票开始...");

            this.ResetWithGoodsProperty(true);

            CyvaNix.Log.Logger.Info("每日初始化股票完成");
        }

        public void ResetWithGoodsProperty(bool bStock)
        {
            // bStock selects a stock-only soft reset (true) or the general one (false).
            DataManager.Instance.ReqSoftReset(bStock);
        }

        /// <summary>
        /// Called by MainForm_BackThreadWork with the merged reset flag; the base does nothing.
        /// </summary>
        protected virtual void RefreshOnGoodsPropertyChange(bool bResetTradeUnits)
        {
        }
        #endregion

        #region 系统回调
        private void OnReqNativeSystemEvent(NativeSystemEventType systemEventType)
        {
            // A request event only refreshes the pending-event text.
            this.SetSystemEventInfo();
        }

        private void OnNativeSystemEvent(NativeSystemEventType systemEventType, NativeError nativeError)
        {
            // The status text is the event description followed by 完成 on success, or by the error
            // note on failure.
            this.SetStatusInfo($"{systemEventType.ConvertToDescription()}{(nativeError.no == NativeErrCode.EN_OK ? "完成" : nativeError.note)}");
            // Basic-data updates also refresh custom quotes, quote field settings, basic data and
            // goods categories before the system data service is told.
            if (systemEventType == NativeSystemEventType.SE_UpdBasicData ||
                systemEventType == NativeSystemEventType.SE_UpdBase)
            {
                CustomQuoteHelper.RefreshCustomQuote();
                CommonHelper.ApplyAllQuotesCustomFieldSetting(false);
                SysGlobals.BasicDataInit();
                SysGlobals.CheckGoodsCategorySettings();
            }
            ServiceLocator.Current.GetInstance<ISysDataManagerService>()
                .OnNativeSystemEvent(systemEventType, nativeError);

            // Lets SetSystemEventInfo clear the status text once no events are pending.
            isClearSysEventInfo = true;
        }

        private void OnUpdateCodeProperty(List<NativeCategory> lsCategorys)
        {
            // Category updates always ask for a trade-unit reset.
            this.PushGoodsPropertyChange(true);
        }

        private void OnUserCodePropertyChange(NativeCodeID codeID, bool bInsert)
        {
            // Single-code changes are ignored during an import; OnUserCodeImporting pushes one
            // request when the import ends.
            if (m_UserCodeImporting)
            {
                return;
            }
            this.PushGoodsPropertyChange(false);
        }

        /// <summary>
        /// When an import ends, this waits 500 ms and, if the flag is still set, clears it and
        /// queues one refresh. A burst of per-code changes during the import therefore becomes a
        /// single refresh.
        /// </summary>
        private async void OnUserCodeImporting(bool bImporting)
        {
            if (bImporting)
            {
                m_UserCodeImporting = true;
            }
            else
            {
                await Task.Delay(500);
                if (m_UserCodeImporting)
                {
                    m_UserCodeImporting = false;
                    this.PushGoodsPropertyChange(false);
                }
            }
        }
        #endregion
        #region 定时器回调

        private void SetSystemEventInfo()
        {
            string strSystemEvent = string.Empty;
            // While events are pending, the first pending event's description is shown with an
            // ellipsis, but only if no status text is set; an existing text is not replaced.
            if (DataManager.Instance.SystemEventInfoDic.Count > 0)
            {
                if (string.IsNullOrEmpty(this.statusInfo) && DataManager.Instance.SystemEventInfoDic.Count > 0)
                {
                    strSystemEvent = DataManager.Instance.SystemEventInfoDic.First().Key.ConvertToDescription() + "...";
                    this.SetStatusInfo(strSystemEvent);
                }
            }
            else if (this.isClearSysEventInfo)
            {
                this.isClearSysEventInfo = false;
                this.SetStatusInfo(string.Empty);
            }
        }

        private void GlobalRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Exceptions are swallowed, so a failing tick never stops the refresh timer.
            try
            {
                this.TimerHandle();
                this.SetSystemEventInfo();
                DrawMarketIndexInfo();
            }
            catch
            {
            }
        }

        protected virtual void TimerHandle()
        {
        }
        #endregion
        #region 周期扫描回调

        private void MarkSymbolService_StockRunProgress(object sender, QuoteMarkSymbolProgressEventArgs e)
        {
            if (e == null || e.QuoteMark == null)
            {
                return;
            }
            // Shows the note once Current reaches Total; otherwise shows the mark name and
            // progress, for example 30 of 120 as 25% formatted with the P specifier. A Total of 0
            // with Current 0 takes the note branch, so no percentage is computed.
            string info = e.Current >= e.Total ? e.Note : string.Format("[{0}] 执行公式选股：{1:P}", e.QuoteMark.Name, e.Current / (float)e.Total);
            this.SetStatusInfo(info);
        }

        #endregion

        #region 应用场景

        protected virtual void RefreshPrivileges()
        {
        }

        /// <summary>
        /// Does nothing if a wait form is already visible; in that case the caption bar is not
        /// disabled either. Pair it with CloseWaitForm using the same disableUI value.
        /// </summary>
        public void ShowWaitForm(bool disableUI = false)
        {
            if (this.splashScreenManager1.IsSplashFormVisible)
            {
                return;
            }
            this.splashScreenManager1.ShowWaitForm();
            if (!disableUI)
            {
                return;
            }
            this.DisableCaptionBar = true;
        }

        /// <summary>
        /// Closes the wait form if it is visible, and re-enables the caption bar when disableUI is
        /// set, even if no wait form was showing.
        /// </summary>
        public void CloseWaitForm(bool disableUI = false)
        {
            if (this.splashScreenManager1.IsSplashFormVisible)
            {
                this.splashScreenManager1.CloseWaitForm();
            }
            if (!disableUI)
            {
                return;
            }
            this.DisableCaptionBar = false;
        }

        public void ShowAlertMessage(string msgTitle, string msgContent, ENotifyMsgLevel msgLevel)
        {
            // Alerts are suppressed when the configured display time is zero or negative.
            if (ClientUtils.DoubleLE(SysGlobals.GlMsgSettings.MsgTip.DisplayTime, 0))
            {
                return;
            }
            this.CommonAlert(alertControl, msgTitle, msgContent, msgLevel);
        }
        #endregion

        #region 皮肤/外观

        protected void SetIsLock()
        {
            // Add-module is enabled only when the selected tab is an IPage whose DisableLockUI is
            // false. On the home tab CurrentPage is null, so it is disabled.
            var isEnabled = this.CurrentPage != null && !this.CurrentPage.DisableLockUI;
            if (barButtonAddModule != null)
            {
                this.barButtonAddModule.Enabled = isEnabled;
            }
            if (tsmiAddModule != null)
            {
                this.tsmiAddModule.Enabled = isEnabled;
            }
        }

        /// <summary>
        /// Does nothing when no IPage is selected.
        /// </summary>
        public void SwithLockStatus(bool isLock) => this.CurrentPage?.SwithLockStatus(isLock);

        #endregion

        #region 事件处理
        private void ShowAboutUs()
        {
            AboutUs aboutUs = new AboutUs();
            // Fixed-size, centred dialog owned by this form, with no maximize or minimize box.
            FormOptions formOps = new FormOptions("关于我们")
            {
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                NoResize = true,
                StartPosition = FormStartPosition.CenterScreen,
                FormIcon = ImageConsts.SystemIcon,
                Owner = this,
                FormSize = aboutUs.Size
            };
            FormHelper.DialogUserControl(aboutUs, formOps);
        }

        private void RefreshLayout()
        {
            if (this.CurrentPage != null)
                this.CurrentPage.RefreshLayout();
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread it calls itself again through Invoke,
        /// which waits until the detail form has been opened.
        /// </summary>
        private void ShowTradeFinishDetail()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    this.ShowTradeFinishDetail();
                }));
            }
            else
            {
                FormHelper.ShowForm(ModuleItemConstant.TradeFinishedDetail, this, false, false, true, true, false);
            }
        }

        #endregion

        #region tip
        /// <summary>
        /// Stores the last active caption plus the captions of visible named tabs and named float
        /// forms, for restoring at the next start. The home form's caption is empty, so the
        /// emptiness check keeps it out of the tab list as well.
        /// </summary>
        private void SaveLastPages()
        {
            if (this.ActiveMdiChild != null)
                this.lastPageText = this.ActiveMdiChild.Text;
            List<string> titles = new List<string>();
            foreach (XtraMdiTabPage page in this.xtraTabbedMdiManager1.Pages)
            {
                if (page.PageVisible && !string.IsNullOrEmpty(page.Text))
                    titles.Add(page.Text);
            }
            foreach (Form form in this.xtraTabbedMdiManager1.FloatForms)
            {
                if (form != defaultForm && !string.IsNullOrEmpty(form.Text))
                    titles.Add(form.Text);
            }
            SysGlobals.SaveLastPageIndex(this.lastPageText, titles);
        }

        /// <summary>
        /// Runs once a close has been accepted. It calls the subclass hook, sets the exit flags,
        /// saves the open pages, stops both refresh timers so no tick touches closing controls,
        /// drops the theme-message registration and hides the window.
        /// </summary>
        private void MainWindowClosed()
        {
            this.OnMainWindowClosed();
            AppHelper.AppExiting = true;
            AppConfig.Instance.bAppExiting = true;

            this.SaveLastPages();

            SysGlobals.GlobalRefreshTimer.Stop();
            SysGlobals.RefreshBaseDataTimer.Stop();

            Messenger.Default.Unregister<ThemeType>(this, MessageIDs.ThemeSettingChanged);
            this.Hide();
        }

        protected virtual void OnMainWindowClosed()
        {
        }

        /// <summary>
        /// Unsubscribes market data for every tab except the selected one, then subscribes the
        /// selected one last. Children that are not IPage are passed as null, so overrides must
        /// accept null.
        /// </summary>
        private void SubscribeCurrentPage()
        {
            foreach (XtraMdiTabPage page in this.xtraTabbedMdiManager1.Pages)
            {
                if (page != this.xtraTabbedMdiManager1.SelectedPage)
                {
                    var otherPage = page.MdiChild as IPage;
                    this.SubscribeMarketData(otherPage, false);
                }
            }
            foreach (XtraMdiTabPage page in this.xtraTabbedMdiManager1.Pages)
            {
                if (page == this.xtraTabbedMdiManager1.SelectedPage)
                {
                    var selectedPage = page.MdiChild as IPage;
                    this.SubscribeMarketData(selectedPage, true);
                    break;
                }
            }
        }

        protected virtual void SubscribeMarketData(IPage page, bool isSubscribe)
        {
        }
        #endregion
        #region 皮肤

        /// <summary>
        /// Applies a theme: DevExpress skins for the tab manager and alerts, theme colours, then
        /// the window, home icon, caption buttons, status bar and each page. SetStatusBarStyle runs
        /// after SetMainFormStyle and overrides TitleColor for the dark theme. The global WinForms
        /// skin is set back to the named skin at the end.
        /// </summary>
        public virtual void SetTheme(ThemeType themeType)
        {
            SetDevControlsSkin();
            ThemeColors.SetTheme(themeType);

            SetMainFormStyle(themeType);
            SetDefaultFormIcon(themeType);
            SetMenuAndToolBarStyle(themeType);
            SetStatusBarStyle(themeType);
            SetPagesTheme(themeType);

            ResetDevSkin();


            void SetDevControlsSkin()
            {
                SkinManager.UseThemeSkin(xtraTabbedMdiManager1);
                SkinManager.UseThemeSkin(alertControl);
            }

            void ResetDevSkin()
            {
                SkinManager.SetWinFormTheme("FenriTor");
            }
        }

        private void SetMainFormStyle(ThemeType themeType)
        {
            // Window, menu, title, toolbar and border colours for Dark and White; any other theme
            // value gets the blue menu palette.
            switch (themeType)
            {
                case ThemeType.Dark:
                    this.BackColor = Color.FromArgb(38, 38, 38);
                    this.MenuBackColor = Color.FromArgb(56, 56, 56);
                    this.MenuChecedOverColor = this.MenuForeColor = Color.FromArgb(240, 240, 240);
                    this.MenuTextOverColor = Color.FromArgb(245, 253, 166);
                    this.TitleBackColor = Color.FromArgb(35, 35, 35);
                    this.TitleColor = System.Drawing.Color.Black;
                    this.BarColor = Color.FromArgb(180, 180, 180);
                    this.BorderBrush = new SolidBrush(Color.FromArgb(15, 15, 15));
                    break;
                case ThemeType.White:
                    this.BackColor = Color.FromArgb(240, 240, 240);
                    this.MenuBackColor = Color.FromArgb(204, 204, 204);
                    this.MenuForeColor = Color.FromArgb(30, 30, 30);
                    this.MenuTextOverColor = Color.FromArgb(30, 83, 118);
                    this.MenuChecedOverColor = Color.FromArgb(60, 60, 60);
                    this.TitleBackColor = Color.FromArgb(238, 238, 238);
                    this.TitleColor = Color.FromArgb(245, 253, 166);
                    this.BarColor = Color.FromArgb(11, 11, 11);
                    this.BorderBrush = new SolidBrush(Color.FromArgb(204, 204, 204));
                    break;
                default:
                    this.BackColor = Color.FromArgb(240, 240, 240);
                    this.MenuBackColor = this.MenuTextOverColor = this.MenuChecedOverColor = Color.FromArgb(30, 83, 118);
                    this.MenuForeColor = Color.White;
                    this.TitleBackColor = Color.FromArgb(238, 238, 238);
                    this.TitleColor = Color.White;
                    this.BarColor = Color.FromArgb(11, 11, 11);
                    this.BorderBrush = new SolidBrush(Color.FromArgb(1, 115, 199));
                    break;
            }
        }

        private void SetStatusBarStyle(ThemeType themeType)
        {
            // Dark sets light text and isDarkText false; every other theme sets near-black text
            // and isDarkText true. The panel takes the form's background colour set just before.
            if (themeType == ThemeType.Dark)
            {
                isDarkText = false;
                this.StatusForeColor = this.TitleColor = Color.FromArgb(221, 221, 221);
            }
            else
            {
                isDarkText = true;
                this.StatusForeColor = Color.FromArgb(15, 15, 15);
            }
            panelStatus.BackColor = this.BackColor;
            panelStatus.ForeColor = this.StatusForeColor;
        }

        /// <summary>
        /// Relative caption buttons (the menu row and right-hand icons) get the menu colours.
        /// Absolute buttons are sorted by text: empty text marks a separator, coloured with
        /// sepColor (the overflow button excepted); buttons with text are bar buttons, which show
        /// images only when the theme equals default(ThemeType) and otherwise use the larger
        /// text-only font.
        /// </summary>
        private void SetMenuAndToolBarStyle(ThemeType themeType)
        {
            Color backColorOver, backColorPress, textDisableColor, sepColor;
            bool isWhite = false;
            switch (themeType)
            {
                case ThemeType.Dark:
                    backColorOver = Color.FromArgb(64, 64, 64);
                    backColorPress = Color.FromArgb(80, 80, 80);
                    textDisableColor = Color.FromArgb(112, 112, 112);
                    sepColor = Color.FromArgb(120, 120, 120);
                    break;
                case ThemeType.White:
                    isWhite = true;
                    backColorOver = Color.FromArgb(208, 208, 208);
                    backColorPress = Color.FromArgb(192, 192, 192);
                    textDisableColor = Color.FromArgb(160, 160, 160);
                    sepColor = Color.FromArgb(192, 192, 192);
                    break;
                default:
                    backColorOver = Color.FromArgb(208, 208, 208);
                    backColorPress = Color.FromArgb(192, 192, 192);
                    textDisableColor = Color.FromArgb(160, 160, 160);
                    sepColor = Color.FromArgb(42, 86, 155);
                    break;
            }

            // The _b icon variants are used only for the White theme; all other themes get the
            // plain icons.
            UpDownLightIcon();

            this.CaptionButtons.GetCaptionButtons(true).ForEach(x =>
            {
                x.TextColor = this.MenuForeColor;
                x.TextOverColor = this.MenuTextOverColor;
                x.TextPressColor = this.MenuChecedOverColor;
                x.BackColorOver = this.TitleBackColor;
                x.BackColorPress = this.TitleBackColor;
            });

            var caps = this.CaptionButtons.GetAbsoluteCaptionButtons();
            var seps = caps.Where(x => string.IsNullOrEmpty(x.Text) && (object)x != barDropDownButton);
            var bigButtons = caps.Where(x => !string.IsNullOrEmpty(x.Text)).ToList();
            seps.ForEach(x =>
            {
                x.BackColor = sepColor;
            });
            bigButtons.ForEach(x =>
            {
                x.UseImage = themeType == default(ThemeType);
                x.Font = x.UseImage ? this.BarFont : this.BarFontBig;
                x.TextColor = this.BarColor;
                x.TextOverColor = this.MenuTextOverColor;
                x.TextPressColor = this.MenuChecedOverColor;
                x.BackColorOver = backColorOver;
                x.BackColorPress = backColorPress;
                x.TextDisableColor = textDisableColor;
            });

            void UpDownLightIcon()
            {
                if (barUpButton != null)
                {
                    barUpButton.NormalState = isWhite ? BriviVik.Common.Resources.arrow_up_b_16 : BriviVik.Common.Resources.arrow_up_16;
                }
                if (barDownButton != null)
                {
                    barDownButton.NormalState = isWhite ? BriviVik.Common.Resources.arrow_down_b_16 : BriviVik.Common.Resources.arrow_down_16;
                }
                if (barUserInfo != null)
                {
                    barUserInfo.NormalState = isWhite ? BriviVik.Common.Resources.userInfo_b : BriviVik.Common.Resources.userInfo;
                }
                if (barChangeTheme != null)
                {
                    barChangeTheme.NormalState = isWhite ? BriviVik.Common.Resources.theme_b : BriviVik.Common.Resources.theme;
                }
                this.closeButton.NormalState = isWhite ? BriviVik.Common.Resources.close_b_16 : BriviVik.Common.Resources.close_16;
                this.restoreButton.NormalState = isWhite ? BriviVik.Common.Resources.restore_b_16 : BriviVik.Common.Resources.restore_16;
                this.maximizeButton.NormalState = isWhite ? BriviVik.Common.Resources.maximize_b_16 : BriviVik.Common.Resources.maximize_16;
                this.minimizeButton.NormalState = isWhite ? BriviVik.Common.Resources.minimize_b_16 : BriviVik.Common.Resources.minimize_16;
                this.helpButton.NormalState = isWhite ? BriviVik.Common.Resources.help_b_16 : BriviVik.Common.Resources.help_16;
            }
        }
        /// <summary>
        /// Home tab icon: light for the Dark theme, dark otherwise. Skipped while there are no
        /// tabs.
        /// </summary>
        private void SetDefaultFormIcon(ThemeType themeType)
        {
            if (this.defaultForm != null && this.xtraTabbedMdiManager1.Pages.Count > 0)
            {
                this.xtraTabbedMdiManager1.Pages[this.defaultForm].Image = (System.Drawing.Image)(themeType == ThemeType.Dark
                    ? BriviVik.Common.Resources.home_w : BriviVik.Common.Resources.home_b);
            }
        }

        /// <summary>
        /// Only tab children that implement ITheme are restyled.
        /// </summary>
        private void SetPagesTheme(ThemeType themeType)
        {
            foreach (XtraMdiTabPage item in this.xtraTabbedMdiManager1.Pages)
            {
                if (item.MdiChild is ITheme ps)
                {
                    ps.SetTheme(themeType);
                }
            }
        }
        #endregion

        #region 创建按钮
        /// <summary>
        /// Left-to-right layout cursor for toolbar buttons. Small buttons are created inside a
        /// group scope and stacked in rows at the same x; when the scope ends, x moves right by the
        /// widest of them. Big buttons and separators advance x directly. Every button created is
        /// added to the form's caption buttons.
        /// </summary>
        protected class BarButtonAddLocationXHelper
        {
            private readonly MainFormBase form;
            int locationX;

            public BarButtonAddLocationXHelper(MainFormBase form)
            {
                this.form = form;
                locationX = WidthOffsetOfButton;
            }


            static readonly string SeperatorKeyFormat = "barSeparator{0}";
            static readonly int SeperatorLocationY = Win32Helper.DpiW(30);
            static readonly int SeperatorHeight = Win32Helper.DpiH(40);

            /// <summary>
            /// Separator number used in keys barSeparator1, barSeparator2 and so on; it counts from
            /// 1 for each helper instance.
            /// </summary>
            int SeperatorIndex;

            const int SeperatorWidth = 1;

            /// <summary>
            /// Use it with using: creation begins the group and Dispose ends it. The group must
            /// contain at least one button, because ending it takes the maximum width and Max
            /// throws on an empty sequence.
            /// </summary>
            public IDisposable CreateSmlButtonGroupScope()
            {
                return new SmlButtonGroupCreateScope(this);
            }

            List<CustomCaptionButton> barButtonGroup = new List<CustomCaptionButton>();
            public void BeginCreateBarButtonGroup()
            {
                barButtonGroup.Clear();
            }

            /// <summary>
            /// For example, a group with a two-character and a six-character caption puts them in
            /// rows 0 and 1 with widths DpiW(78) and DpiW(88), so x advances by DpiW(88).
            /// </summary>
            public void EndCreateBarButtonGroup()
            {
                locationX += barButtonGroup.Select(x => x.Size.Width).Max();
            }

            /// <summary>
            /// The row index is the number of buttons already in the group, so the first one goes
            /// in row 0. The optional action runs after positioning and before the button is added,
            /// and may change it.
            /// </summary>
            public CustomCaptionButton CreateBarButton(string key, string text, Bitmap bitmap, EventHandler clickHandler, string toolTip = null, Action<CustomCaptionButton> action = null)
            {
                CustomCaptionButton commBtn = form.CreateBarButtonWithLocaltionX(key, text, bitmap, clickHandler, barButtonGroup.Count, locationX, toolTip);

                if (action != null)
                {
                    action(commBtn);
                }

                barButtonGroup.Add(commBtn);

                Add(commBtn);
                return commBtn;
            }
            /// <summary>
            /// x advances by the width after the action has run, so an action that resizes the
            /// button, such as CreateDropDownButtonPostAction, is taken into account.
            /// </summary>
            public CustomCaptionButton CreateBigBarButton(string key, string text, Bitmap bitmap, EventHandler clickHandler, string toolTip = null, Action<CustomCaptionButton> action = null)
            {
                CustomCaptionButton commBtn = form.CreateBigBarButtonWithLocaltionX(key, text, bitmap, clickHandler, locationX, toolTip);

                if (action != null)
                {
                    action(commBtn);
                }

                locationX += commBtn.Size.Width;
                Add(commBtn);
                return commBtn;
            }

            /// <summary>
            /// Adds 8 pixels, places a 1-pixel-wide separator at that x, then adds 8 more, so x
            /// moves 16 in total; the separator's own width is not added.
            /// </summary>
            public CustomCaptionButton CreateSeparatorButton()
            {
                locationX += 8;
                var seperatorButton = form.CreateSeparatorButton(string.Format(SeperatorKeyFormat, ++SeperatorIndex), locationX, SeperatorLocationY, SeperatorWidth, SeperatorHeight);
                locationX += 8;

                Add(seperatorButton);
                return seperatorButton;
            }

            void Add(CaptionButton button)
            {
                form.CaptionButtons.Add(button);
            }
            class SmlButtonGroupCreateScope : IDisposable
            {
                readonly BarButtonAddLocationXHelper helper;
                public SmlButtonGroupCreateScope(BarButtonAddLocationXHelper helper)
                {
                    this.helper = helper;
                    helper.BeginCreateBarButtonGroup();
                }

                public void Dispose()
                {
                    helper.EndCreateBarButtonGroup();
                }
            }
        }
        private void InitMainMenuBar()
        {
            // Right-hand buttons are added before the menu and toolbar, so the caption collection
            // holds them first.
            this.InitToolBarUserInfoButton();
            this.InitToolBarUpDownButton();
            this.InitMainMenu();
            this.InitMainToolBar();
        }

        protected virtual void InitMainMenu()
        {
        }

        protected virtual void InitMainToolBar()
        {
        }

        /// <summary>
        /// Reconfigures an existing button as a two-row ImageAboveText button with the given width
        /// and tag, using new StringFormat and padding objects rather than the shared static ones.
        /// </summary>
        protected void SetBigBarButton(CustomCaptionButton button, int width, object tag)
        {
            button.Size.Width = width;
            button.Size.Height = Win32Helper.DpiH(50);
            button.Type = CaptionButtonType.ImageAboveText;

            button.StringFormat = new StringFormat() { Alignment = StringAlignment.Center };
            button.ImageMargin = new Padding(0, -8, 0, 0);
            button.TextMargin = new Padding(0, 5, 0, 0);

            button.Tag = tag;
        }

        /// <summary>
        /// Menu-row button whose Tag is its drop-down menu, which MenuButton_Click shows when that
        /// is the click handler. The width is DpiW(50) for captions under three characters and
        /// DpiW(60) otherwise; null text formats to an empty string and gets the narrow width.
        /// </summary>
        protected CustomCaptionButton CreateMenuButton(string key, string text, ContextMenuStrip menu, EventHandler clickHandler, string toolTip = null)
        {
            var width = string.Format("{0}", text).Length < 3 ? Win32Helper.DpiW(50) : Win32Helper.DpiW(60);
            CustomCaptionButton menuButton = new CustomCaptionButton()
            {
                Key = key,
                Text = text,
                Tag = menu,
                Visible = true,
                Enabled = true,
                AlignmentLeft = true,
                Font = this.MenuFont,
                TextColor = this.MenuForeColor,
                TextOverColor = this.MenuTextOverColor,
                TextPressColor = this.MenuChecedOverColor,
                BackColorOver = this.TitleBackColor,
                BackColorPress = this.TitleBackColor,
                Type = CaptionButtonType.Text,
                ToolTipText = toolTip,
                Size = new Size(width, Win32Helper.DpiH(25)),
                Margin = new Padding(0, 1, 1, 0)
            };
            menuButton.Click += clickHandler;
            menuButton.MouseOver += MenuButton_MouseOver;
            return menuButton;
        }

        private void InitToolBarUserInfoButton()
        {
            // No user-info button when the broker's common functions are disabled, or for guest
            // and offline users.
            if (ZenleTec.Modules.Interfaces.BrokerInfoExtensions.BrokerCommFuncDisabled(AppHelper.BrokerInfo)
                || DefineHelper.Instance.IsLoginUserGuestOrOffline)
            {
                return;
            }
            barUserInfo = new CustomCaptionButton()
            {
                Key = "barUserInfo",
                NormalState = BriviVik.Common.Resources.userInfo,
                // The user's name stands in for the image, which the resources here leave blank.
                Text = AuthenService.Instance.UserName,
                Type = CaptionButtonType.Text,
                Margin = new Padding(0, 0, 1, 1)
            };
            barUserInfo.Click += BarUserInfo_Click;
            this.CaptionButtons.Add(barUserInfo);
        }

        /// <summary>
        /// Opens the user information control as a dialog owned by this form.
        /// </summary>
        private void BarUserInfo_Click(object sender, EventArgs e)
        {
            UserInfoUC userInfoUC = new UserInfoUC();
            FormHelper.DialogUserControl(userInfoUC, new BriviVik.Common.Interface.FormOptions("用户信息", userInfoUC.Size, true, this));
        }

        /// <summary>
        /// Subclasses return false to leave out the expand and collapse arrows.
        /// </summary>
        protected virtual bool ShowUpDownButton => true;

        private void InitToolBarUpDownButton()
        {
            if (!ShowUpDownButton)
            {
                return;
            }

            // Up collapses and down expands; both share BarUpDownButton_Click. The down button
            // starts hidden because the bar starts expanded.
            barUpButton = new CustomCaptionButton()
            {
                Key = "barUpButton",
                NormalState = BriviVik.Common.Resources.arrow_up_16,
                Margin = new Padding(0, 0, 1, 1)
            };
            barUpButton.Click += BarUpDownButton_Click;
            this.CaptionButtons.Add(barUpButton);

            barDownButton = new CustomCaptionButton()
            {
                Key = "barDownButton",
                NormalState = BriviVik.Common.Resources.arrow_down_16,
                Margin = new Padding(0, 0, 1, 1),
                Visible = false
            };
            barDownButton.Click += BarUpDownButton_Click;
            this.CaptionButtons.Add(barDownButton);
        }

        /// <summary>
        /// Switches the title height between DpiH(77) expanded and DpiH(26) collapsed, shows the
        /// matching arrow and checks the nav menu button when expanded. It shows or hides every
        /// absolute toolbar button except those exactly 1 pixel tall, which keep their visibility.
        /// </summary>
        protected void ExpandTitleBar(bool isExpand)
        {
            this.TitleHeight = isExpand ? Win32Helper.DpiH(77) : Win32Helper.DpiH(26);
            if (barDownButton != null)
            {
                barDownButton.Visible = !isExpand;
            }
            if (barUpButton != null)
            {
                barUpButton.Visible = isExpand;
            }
            if (this.menuButtonNav != null)
            {
                this.menuButtonNav.Checked = isExpand;
            }

            foreach (var button in this.CaptionButtons.GetAbsoluteCaptionButtons())
            {
                if (button.Size.Height != 1)
                {
                    button.Visible = isExpand;
                }
            }
        }

        protected void BarUpDownButton_Click(object sender, EventArgs e)
        {
            // isExpand is true when the bar is currently collapsed, so every click toggles; the
            // window is repainted to apply the new height.
            var isExpand = this.TitleHeight == Win32Helper.DpiH(26);
            this.ExpandTitleBar(isExpand);
            this.InvalidateWindow();
        }

        /// <summary>
        /// Adds the theme button, which opens ThemeSetting when clicked.
        /// </summary>
        private void InitToolBarThemeButton()
        {
            barChangeTheme = new CustomCaptionButton()
            {
                Key = "barChangeTheme",
                NormalState = BriviVik.Common.Resources.theme,
                Margin = new Padding(0, 0, 1, 1)
            };
            barChangeTheme.Click += BarChangeTheme_Click;
            this.CaptionButtons.Add(barChangeTheme);
        }

        private void BarChangeTheme_Click(object sender, EventArgs e)
        {
            this.ThemeSetting();
        }

        /// <summary>
        /// Adds an item to a menu, stores the menu's owning button in the menu's Tag, and wires the
        /// open and close handlers that press and release that button. The handlers are attached
        /// again for each item added to the same menu; they only set the button state, so the
        /// repeated runs give the same result.
        /// </summary>
        protected ToolStripMenuItem AddToolStripMenuItem(string text, ContextMenuStrip contextMenuStrip, CustomCaptionButton parentMenu, EventHandler clickHandler, object itemTag = null)
        {
            ToolStripMenuItem toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(text);
            toolStripMenuItem.Tag = itemTag;
            toolStripMenuItem.Click += clickHandler;
            contextMenuStrip.Items.Add(toolStripMenuItem);
            contextMenuStrip.Tag = parentMenu;
            contextMenuStrip.Opened += ContextMenuStrip_Opened;
            contextMenuStrip.Closed += ContextMenuStrip_Closed;

            this.ToolStripMenuItems.Add(toolStripMenuItem);

            return toolStripMenuItem;
        }

        /// <summary>
        /// Rebuilds the overflow menu from left-aligned buttons marked Collapse, in caption order.
        /// Empty text becomes a separator. Other buttons become items that copy the button's
        /// enabled state, image (the checked image when checked) and font; clicking an item runs
        /// the button's own click.
        /// </summary>
        private void AddToolBarDropDownItems(ContextMenuStrip contextMenuStrip, CustomCaptionButton parentMenu)
        {
            contextMenuStrip.Items.Clear();
            foreach (var captionButton in this.CaptionButtons)
            {
                var button = captionButton as CustomCaptionButton;
                if (button != null && button.Collapse && button.AlignmentLeft)
                {
                    if (string.IsNullOrEmpty(button.Text))
                    {
                        contextMenuStrip.Items.Add(new ToolStripSeparator());
                    }
                    else
                    {
                        ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(button.Text) { ImageScaling = ToolStripItemImageScaling.None };
                        toolStripMenuItem.Enabled = button.Enabled;
                        toolStripMenuItem.Image = button.Checked ? button.CheckedState : button.NormalState;
                        toolStripMenuItem.Font = button.Font;
                        toolStripMenuItem.Click += (c, e) =>
                        {
                            button.OnClick();
                        };
                        contextMenuStrip.Items.Add(toolStripMenuItem);
                        contextMenuStrip.Tag = parentMenu;
                        contextMenuStrip.Opened += ContextMenuStrip_Opened;
                        contextMenuStrip.Closed += ContextMenuStrip_Closed;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the button's tooltip for one second just below it, shifted by the client padding.
        /// Buttons without tooltip text show nothing.
        /// </summary>
        private void MenuButton_MouseOver(object sender, EventArgs e)
        {
            var button = sender as CustomCaptionButton;
            var location = GetCaptionButtonBottomLocation(button);
            if (button != null && !string.IsNullOrWhiteSpace(button.ToolTipText))
            {
                location.X += ClientAreaPadding.Horizontal;
                location.Y += ClientAreaPadding.Vertical + ClientAreaPadding.Horizontal;
                button.ToolTip.Show(button.ToolTipText, this, location, 1000);
            }
        }

        /// <summary>
        /// Keeps the owning button drawn as pressed while its menu is open; ContextMenuStrip_Closed
        /// returns it to normal.
        /// </summary>
        private void ContextMenuStrip_Opened(object sender, EventArgs e)
        {
            ContextMenuStrip contextMenu = sender as ContextMenuStrip;
            if (contextMenu != null && contextMenu.Tag != null)
            {
                CaptionButton captionButton = contextMenu.Tag as CaptionButton;
                if (captionButton != null)
                {
                    captionButton.State = CaptionButtonState.Pressed;
                }
            }
        }

        private void ContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            ContextMenuStrip contextMenu = sender as ContextMenuStrip;
            if (contextMenu != null && contextMenu.Tag != null)
            {
                CaptionButton captionButton = contextMenu.Tag as CaptionButton;
                if (captionButton != null)
                {
                    captionButton.State = CaptionButtonState.Normal;
                }
            }
        }

        /// <summary>
        /// Hides the hover tooltip and shows the button's Tag menu under the button. If the Tag is
        /// not a menu, the click only hides the tooltip.
        /// </summary>
        protected void MenuButton_Click(object sender, EventArgs e)
        {
            var button = sender as CustomCaptionButton;
            var location = GetCaptionButtonBottomLocation(button);
            if (button != null && button.State == CaptionButtonState.Normal && !string.IsNullOrWhiteSpace(button.ToolTipText))
            {
                button.ToolTip.Hide(this);
            }

            var contextMenuStrip = button.Tag as ContextMenuStrip;
            contextMenuStrip?.Show(this, location);
        }

        private void MenuButtonCheck_Click(object sender, EventArgs e)
        {
            var button = sender as CustomCaptionButton;
            if (button == null) return;
            // Flips the Checked state of the clicked caption button.
            button.Checked = !button.Checked;
        }

        /// <summary>
        /// Point under a caption button in window coordinates: bottom edge + bottom padding − top
        /// padding, minus the bottom padding again when maximized. With Y 30, height 25 and both
        /// paddings 5, this gives 55 normally and 50 maximized. Without a button, the mouse
        /// position is used.
        /// </summary>
        private System.Drawing.Point GetCaptionButtonBottomLocation(CaptionButton captionButton)
        {
            if (captionButton == null) return PointToWindow(MousePosition);
            var Maximized = WindowState == FormWindowState.Maximized;
            var y = captionButton.Bounds.Y + captionButton.Bounds.Height + ClientAreaPadding.Bottom - ClientAreaPadding.Top;
            if (Maximized)
            {
                y -= ClientAreaPadding.Bottom;
            }
            return new Point(captionButton.Bounds.X, y);
        }

        /// <summary>
        /// Shows the trade-login menu item and its separator only when the login toolbar button has
        /// collapsed into the overflow, then rebuilds the overflow menu. It runs on every size
        /// change.
        /// </summary>
        protected void AdjustMainMenu()
        {
            bool isCollapseTrade = this.barBtnLogin != null && this.barBtnLogin.Collapse;
            if (toolStripMenuItemTradeLogin != null)
            {
                this.toolStripMenuItemTradeLogin.Visible = isCollapseTrade;
            }
            if (toolStripItemTradeLoginSep != null)
            {
                this.toolStripItemTradeLoginSep.Visible = isCollapseTrade;
            }
            this.AddToolBarDropDownItems(contextMenuMoreButton, barDropDownButton);
        }
        #endregion

        /// <summary>
        /// One-shot crash-dump prompt, polled every 400 ms after load. It waits until
        /// checkWeChartTask has finished and no BaseForm opened as a dialog
        /// (FormOptions.ShowDialog) is still open, restarting the timer until then. It then unhooks
        /// itself, asks about a new dump file and uploads if the user confirms and the upload
        /// config dialog passes. If the task field is already null when a tick arrives, the timer
        /// stays stopped and nothing is asked.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            var timer = sender as Timer;
            timer.Stop();
            if (checkWeChartTask != null)
            {
                if (!checkWeChartTask.IsCompleted)
                {
                    timer.Start();
                    return;
                }
                var hasDialogForm = false;
                foreach (Form form in Application.OpenForms)
                {
                    if (form.IsDisposed)
                    {
                        continue;
                    }
                    var basefrom = form as BriviVik.Modules.Common.Forms.BaseForm;
                    if (basefrom != null && basefrom.Tag != null)
                    {
                        var formOption = basefrom.Tag as BriviVik.Common.Interface.FormOptions;
                        if (formOption != null && formOption.ShowDialog)
                        {
                            hasDialogForm = true;
                            break;
                        }
                    }
                }
                if (hasDialogForm)
                {
                    timer.Start();
                    return;
                }
                if (checkWeChartTask != null)
                {
                    checkWeChartTask.Dispose();
                    checkWeChartTask = null;
                }
                timer.Tick -= Timer_Tick;
                TBDumpConfig tBDumpConfig;
                string strfile;
                bool isupload;
                var hasNewDumpFile = DumpFileHelper.HaveNewDumpFile(out tBDumpConfig, out strfile);
                isupload = false;
                if (hasNewDumpFile)
                {
                    if (MessageBox.Show("检测到：有新的崩溃文件，是否上传?", "崩溃文件上传确认"
                       , MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                    {
                        tBDumpConfig.IsCancel = false;
                        isupload = true;
                    }
                    else
                    {
                        tBDumpConfig.IsCancel = true;
                    }
                }
                // The dump config is written back even when there is no new dump file; IsCancel
                // records the user's answer.
                BriviVik.Common.Serializer.XmlSerializerToFile(tBDumpConfig, strfile);
                if (isupload)
                {
                    if (!DumpSenderExtensions.CheckQSSConfigDlg())
                    {
                        return;
                    }
                    DumpSenderExtensions.Manual();
                }
            }
        }

        private void checkProptWechart()
        {
        }

        private void ProptWarn()
        {
            // Runs on a pool task started by OnLoad; Invoke moves the warning dialog onto the UI
            // thread.
            this.Invoke(new Action(() =>
            {
                ServiceLocator.Current.GetInstance<IModuleService>().ShowWarnDlg(this);
            }));
        }

        protected virtual void InitOnLoad()
        {
        }
        #region Lifetime
        /// <summary>
        /// Shows the home page before the activation check, so it appears even when the check
        /// returns false and the rest is skipped. Otherwise it sets up custom quotes, starts the
        /// refresh timers (base data only if enabled, at the configured rate), runs the subclass
        /// hook, sets m_bLoaded to allow the idle check, starts the background task, warns when
        /// broker common functions are disabled and starts the dump-prompt timer.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            CyvaNix.Log.Logger.Info("MainFormBase_Load BEGIN");
            base.OnLoad(e);
            this.ShowDefaultPage();
            if (!ActivationHelper.CheckExpired())
            {
                return;
            }
            CustomQuoteHelper.Init();
            SysGlobals.GlobalRefreshTimer.Start();
            SysGlobals.RefreshBaseDataTimer.Interval = SysGlobals.GlSysSettings.SysQuoteSettings.ReadBaseDataRate;
            if (SysGlobals.GlSysSettings.SysQuoteSettings.IsEnableReadBaseData)
            {
                SysGlobals.RefreshBaseDataTimer.Start();
            }
            this.InitOnLoad();
            m_bLoaded = true;
            CyvaNix.Log.Logger.Info("MainFormBase_Load END");
            checkWeChartTask = Task.Run(() =>
            {
                checkProptWechart();
            });
            if (ZenleTec.Modules.Interfaces.BrokerInfoExtensions.BrokerCommFuncDisabled(AppHelper.BrokerInfo))
            {
                Task.Run(() =>
                {
                    ProptWarn();
                });
            }
            var timer = new System.Windows.Forms.Timer() { Interval = 400 };
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        protected override void OnActivated(EventArgs e)
        {
            // The page layout is refreshed before the base activation handling runs.
            this.RefreshLayout();
            base.OnActivated(e);
        }

        /// <summary>
        /// The message code and both command codes are parsed from hexadecimal strings. For the
        /// first command value, eligible top-level forms are set to Minimized; for the second, to
        /// Normal. The message is passed on only while this form is not disposed.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == int.Parse("112", System.Globalization.NumberStyles.AllowHexSpecifier))
            {
                if (m.WParam.ToInt32() == int.Parse("F020", System.Globalization.NumberStyles.AllowHexSpecifier))
                {
                    this.SetChildFormsState(FormWindowState.Minimized);
                }
                else if (m.WParam.ToInt32() == int.Parse("F120", System.Globalization.NumberStyles.AllowHexSpecifier))
                {
                    this.SetChildFormsState(FormWindowState.Normal);
                }
            }
            if (!this.IsDisposed)
            {
                base.WndProc(ref m);
            }

        }

        private void SetChildFormsState(FormWindowState windowState)
        {
            try
            {
                // Copies Application.OpenForms first, so changing window states cannot disturb the
                // loop. It skips this form, forms without a minimize box, MDI children and
                // DevExpress float document forms; errors are ignored.
                var forms = new List<Form>();
                foreach (Form form in Application.OpenForms)
                {
                    forms.Add(form);
                }
                foreach (var form in forms)
                {
                    if (form != this && form.MinimizeBox && !form.IsMdiChild && !(form is DevExpress.XtraBars.Docking2010.FloatDocumentForm))
                    {
                        form.WindowState = windowState;
                    }
                }
            }
            catch
            {
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Ignored before the window handle exists. Otherwise it rebuilds the overflow menu for
            // the new width, sets the status-bar height (taller when maximized) and records bounds
            // and state unless minimized.
            if (!this.IsHandleCreated) return;
            this.AdjustMainMenu();
            if (WindowState == FormWindowState.Maximized)
            {
                panelStatus.Location = new Point(panelStatus.Location.X, panelStatus.Location.Y - 8);
                panelStatus.Size = new Size(1190, Win32Helper.DpiH(25));
            }
            else
            {
                panelStatus.Size = new Size(1190, Win32Helper.DpiH(20));
            }


            if (WindowState != FormWindowState.Minimized)
            {
                this.normalBounds = Bounds;
                this.m_windowState = this.WindowState;
            }
        }
        /// <summary>
        /// Exits without asking. forceExit makes MainFormClosing save workspaces silently and allow
        /// the close; IsCancelClosing is cleared, the app task is told to force exit, and Close
        /// then runs the normal closing path.
        /// </summary>
        public void ForceExit()
        {
            this.forceExit = true;
            IsCancelClosing = false;
            App.AppTask.Instance.ForceExit();
            this.Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // With isExit true, MainFormClosing returns false after asking, so the close is
            // cancelled exactly when IsCancelClosing records a No. Accepted closes then run
            // MainWindowClosed.
            e.Cancel = this.MainFormClosing(null, true) || IsCancelClosing;
            if (!e.Cancel)
            {
                this.MainWindowClosed();
            }
            // Reset after every attempt, so the next close asks again.
            isClosing = false;
            IsCancelAll = false;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // The application is told to exit after the base handlers have run.
            App.AppTask.Instance.Exit();
        }
        #region exit
        public bool MainFormClosing(Form currentForm = null, bool isExit = false)
        {
            // forceExit: save silently and allow the close.
            if (this.forceExit)
            {
                this.SaveAllWorkspaceNotPopSave();
                return false;
            }
            // A call made while a close is already being handled returns the stored answer without
            // asking again.
            if (this.isClosing)
            {
                return IsCancelClosing;
            }
            this.isClosing = true;
            // No is the default button; IsCancelClosing is true when the user picks it.
            IsCancelClosing = MessageBox.Show(this,
                                      string.Format("您确定要退出{0}吗？", this.Text),
                                      BriviVik.Common.Resources.Confirm, MessageBoxButtons.YesNo,
                                      MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) ==
                                                      DialogResult.No;
            if (isExit)
            {
                return false;
            }
            // For callers other than OnClosing the result is the user's No or MainFormClosingEx.
            // Only OnClosing clears isClosing, so later calls keep returning the stored answer
            // until a close attempt runs.
            return IsCancelClosing || this.MainFormClosingEx();
        }

        protected virtual void SaveAllWorkspaceNotPopSave()
        {
        }

        /// <summary>
        /// The base returns true, so a non-exit call to MainFormClosing reports cancel unless a
        /// subclass overrides this.
        /// </summary>
        protected virtual bool MainFormClosingEx()
        {
            return true;
        }
        #endregion
        #endregion
        #region key event

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // KeyPreview is on for this form, so key presses reach it before the child control
            // that has focus.
            base.OnKeyPress(e);
            ProcessOnKeyPress(e);
        }

        public void ProcessOnKeyDown(KeyEventArgs e)
        {
        }

        public void ProcessOnKeyPress(KeyPressEventArgs e)
        {
            // A valid key typed outside an input context brings up the keyboard page: a visible
            // page titled 我的键盘 is activated; otherwise the ShowKeyboardForm hook receives the
            // found form, which may be null or hidden, together with the key.
            if (!ClientHelper.IsValidPressKey(e.KeyChar))
            {
                return;
            }
            if (ClientHelper.GetIsCanInput())
            {
                return;
            }
            var keyboardForm = GetPageForm("我的键盘");
            if (keyboardForm != null && keyboardForm.Visible)
            {
                keyboardForm.Activate();
                return;
            }
            this.ShowKeyboardForm(keyboardForm, e);
        }

        protected virtual void ShowKeyboardForm(Form keyboardForm, KeyEventArgs e, string keyValue)
        {
        }

        protected virtual void ShowKeyboardForm(Form keyboardForm, KeyPressEventArgs e)
        {
        }
        #endregion

        #region mvvm binding
        /// <summary>
        /// Snapshot of a form's state taken before the idle screen hid it.
        /// </summary>
        private class TBFormStatusInfo
        {
            public bool ShowInTaskbar { set; get; }
            public bool Visibile { set; get; }
            public bool Modal { set; get; }
            public System.Windows.Forms.Form Owner { set; get; }
        }

        /// <summary>
        /// Groups a module with the menu items, caption buttons and controls tied to it; all three
        /// lists start empty.
        /// </summary>
        public class EnableModuleModel
        {
            public EnableModuleModel()
            {
                this.Menus = new List<ToolStripMenuItem>();
                this.MenuButtons = new List<CustomCaptionButton>();
                this.Controls = new List<Control>();
            }

            public EnableModuleModel(ModuleItem item) : this()
            {
                this.ModuleItem = item;
            }

            public ModuleItem ModuleItem { get; set; }

            public List<ToolStripMenuItem> Menus { get; set; }

            public List<CustomCaptionButton> MenuButtons { get; set; }

            public List<Control> Controls { get; set; }
        }
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the quote-connection flag is handled. The two server icons sit at the same
            // spot, and exactly one is visible. BeginInvoke moves the update to the UI thread
            // without blocking the notifier; changes that arrive before the handle exists are
            // dropped.
            if (e.PropertyName == ClientUtils.GetPropertyName<MainFormViewModelBase>(x => x.QuoteServerIsConnected))
            {
                if (!this.IsHandleCreated) return;
                this.BeginInvoke(new Action(() =>
                 {
                     this.pictureServer.Visible = this.ViewModel.QuoteServerIsConnected;
                     this.pictureServerDisconnected.Visible = !this.ViewModel.QuoteServerIsConnected;
                 }));
            }
        }

        /// <summary>
        /// Account changes become linkage messages sent on the UI thread; changes that arrive
        /// before the handle exists are dropped.
        /// </summary>
        private void TradeAccountDataChanged(TradeAccountEntity tradeAccount, bool isRemove)
        {
            if (!this.IsHandleCreated) return;
            this.BeginInvoke(new Action(() =>
            {
                this.ViewModel.SendAccountGangedMsg(tradeAccount, isRemove);
            }));
        }

        #endregion
        /// <summary>
        /// Used in pairs around floating. Attaching without a matching detach would add the handler
        /// a second time, and it would then run twice per change.
        /// </summary>
        protected void RemoveEventHandlerSelectedPageChanged()
        {
            this.xtraTabbedMdiManager1.SelectedPageChanged -= this.XtraTabbedMdiManager1_SelectedPageChanged;
        }

        protected void AddEventHandlerSelectedPageChanged()
        {
            this.xtraTabbedMdiManager1.SelectedPageChanged += this.XtraTabbedMdiManager1_SelectedPageChanged;
        }

        /// <summary>
        /// Runs on every tab switch. It calls the subclass hook, removes tabs whose form is
        /// disposed or disposing (stepping the index back after each removal so none is skipped),
        /// then updates the global current page and module.
        /// </summary>
        private void XtraTabbedMdiManager1_SelectedPageChanged(object sender, EventArgs e)
        {
            this.MainTabSelectedPageChanged();
            for (int i = 0; i < this.xtraTabbedMdiManager1.Pages.Count; ++i)
            {
                Form form = this.xtraTabbedMdiManager1.Pages[i].MdiChild;
                if (form != null && (form.IsDisposed || form.Disposing))
                {
                    this.xtraTabbedMdiManager1.Pages.RemoveAt(i);
                    --i;
                }
            }
            // With no active child, every later step, including subscriptions and lock state, is
            // skipped.
            var activeChild = this.ActiveMdiChild;
            if (activeChild == null)
                return;
            lastPageText = activeChild.Text;

            // No IPage selected: a FormSysPage sets the globals from its own module and tells that
            // module it is active; otherwise the selection is the home page, which refreshes its
            // web view and module list and clears the current module.
            if (this.CurrentPage == null)
            {
                if (activeChild is FormSysPage)
                {
                    var pageActiveChild = activeChild as FormSysPage;
                    SysGlobals.CurrentPageCode = pageActiveChild.GetHashCode();
                    SysGlobals.CurrentModuleItem = pageActiveChild.ModuleItemInfo;
                    SysGlobals.CurrentModule = pageActiveChild.ModuleControl;
                    if (SysGlobals.CurrentModule != null)
                    {
                        if (SysGlobals.CurrentModule is BriviVik.Modules.Common.Forms.BaseUserControl)
                        {
                            (SysGlobals.CurrentModule as BriviVik.Modules.Common.Forms.BaseUserControl).OnActived(EventArgs.Empty);
                        }
                    }
                }
                else if (this.defaultPage != null)
                {
                    this.defaultPage.RefreshWeb();
                    this.RefreshModules();
                    SysGlobals.CurrentModuleItem = null;
                    SysGlobals.CurrentModule = null;
                }
            }
            else
            {
                // IPage selected: the globals come from the page, and every BaseUserControl module
                // on it is told it is active.
                SysGlobals.CurrentPageCode = this.CurrentPage.GetHashCode();
                SysGlobals.CurrentModuleItem = this.CurrentPage.GetCurrentModuleItem();

                SysGlobals.CurrentModule = this.CurrentPage.GetCurrentModule();
                foreach (var module in this.CurrentPage.GetModuleList())
                {
                    if (module is BriviVik.Modules.Common.Forms.BaseUserControl)
                    {
                        (module as BriviVik.Modules.Common.Forms.BaseUserControl).OnActived(EventArgs.Empty);
                    }
                }
            }

            // Follow-up for the new selection: market-data subscriptions, the add-module enabled
            // state, float panel handling, crosshair handling and suspending the home page
            // displays.
            this.SubscribeCurrentPage();

            this.SetIsLock();

            this.KeepViewStatusWhenSwitchMDI();

            this.ProcessCrosshairForm();

            this.HideWeb();
        }

        protected virtual void MainTabSelectedPageChanged()
        {
        }

        private void ResetXtraTabbedMdiManager()
        {
            this.xtraTabbedMdiManager1.ResetDocking();
        }

        private void HideWeb()
        {
            // Home page displays are suspended whenever a tab other than the home tab is selected.
            if (this.xtraTabbedMdiManager1.SelectedPage != null && this.xtraTabbedMdiManager1.SelectedPage.MdiChild != defaultForm && this.defaultPage != null)
            {
                defaultPage.SuspendDisplays();
            }
        }

        /// <summary>
        /// Alert windows are DpiSize(300, 100) when AutoHeight is set and DpiSize(300, 150)
        /// otherwise.
        /// </summary>
        private void alertControl_BeforeFormShow(object sender, AlertFormEventArgs e) => e.AlertForm.Size = CyvaNix.Common.Win32Helper.DpiSize(300, alertControl.AutoHeight ? 100 : 150);

        public void alertControl_FormClosing(object sender, AlertFormClosingEventArgs e) => alertControl.AutoFormDelay = -1;//修改自动关闭时，定时勾停

        private void alertControl_ButtonClick(object sender, AlertButtonClickEventArgs e)
        {
            // Matches the designer's alertButtonOpen button by its name.
            if (e.ButtonName.Contains("Open"))
            {
                BelriVia.Core.Common.Common.ShowQueryHistoryMsg();
            }
        }

        private void pictureMsgCenter_Click(object sender, EventArgs e)
        {
            BelriVia.Core.Common.Common.ShowQueryHistoryMsg();
        }

        private void pictureServer_Click(object sender, EventArgs e)
        {
            // Ignored until application initialisation has finished.
            if (!AppHelper.IsInitFinished) { return; }
            FormHelper.ShowForm(ModuleItemConstant.QuoteServerUC, this, true, false, false, false, false);
        }

        /// <summary>
        /// Visible tab children and visible float forms, excluding the home form.
        /// </summary>
        protected List<Form> ReadAllMDIFormList()
        {
            List<Form> formList = new List<Form>();
            foreach (XtraMdiTabPage page in this.xtraTabbedMdiManager1.Pages)
            {
                if (page.MdiChild != this.defaultForm && page.PageVisible)
                {
                    formList.Add(page.MdiChild);
                }
            }
            foreach (Form floatForm in this.xtraTabbedMdiManager1.FloatForms)
            {
                if (floatForm != this.defaultForm && floatForm.Visible)
                {
                    formList.Add(floatForm);
                }
            }
            return formList;
        }

        #region 贵宾-新增市场指数行情信息面板
        private void PanelLeft_Paint(object sender, PaintEventArgs e)
        {
            DrawMarketIndexInfo(e.Graphics);
        }

        /// <summary>
        /// Hit rectangles of the drawn index entries, keyed by display group and then by code id.
        /// They are written while painting and read on double-click.
        /// </summary>
        Dictionary<int, Dictionary<long, Rectangle>> statusBarMarketIndexRect = new Dictionary<int, Dictionary<long, Rectangle>>();
        /// <summary>
        /// Tick counter for rotating the index groups. Each global timer tick increases it, and the
        /// paint handler resets it.
        /// </summary>
        int marketUpdateTimes = 0;
        int indexGroup = 0;
        /// <summary>
        /// Requests a repaint and counts the tick; the paint happens later and reads the new count.
        /// </summary>
        void DrawMarketIndexInfo()
        {
            this.panelLeft.Invalidate();
            marketUpdateTimes++;
        }

        void DrawMarketIndexInfo(Graphics g)
        {
            // Nothing is drawn before soft login or when the status-bar info setting is off. A
            // status text, when set, replaces the whole index strip.
            if (!DataManager.Instance.IsAfterSoftLogin || !SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.ShowStatusBarInfo)
            {
                return;
            }
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.Clear(this.panelLeft.BackColor);
            int x = 10;
            int y = CyvaNix.Common.Win32Helper.DpiH(2);
            if (!string.IsNullOrWhiteSpace(this.statusInfo))
            {
                g.DrawString(this.statusInfo, this.statusFont, this.TextBrush, x, y);
                return;
            }

            // Indexes rotate through 3 groups, each shown for 5 ticks. With 7 symbols each group
            // holds 7 / 3 rounded up, which is 3: group 0 shows 0–2, group 1 shows 3–5 and group 2
            // shows 6. Ticks 0–4, 5–9 and 10–14 select the groups, and tick 15 resets to group 0.
            // With no symbols there is one slot at index 0, which the range check skips.
            int refrshInterval = 5;
            int pageCount = 3;
            var symbols = SubscribeHelper.GetMarketIndexCodeIDs();
            var pages = Math.Max(1, symbols.Count % pageCount == 0 ? symbols.Count / pageCount : symbols.Count / pageCount + 1);
            if (marketUpdateTimes >= refrshInterval * pageCount)
            {
                marketUpdateTimes = 0;
                indexGroup = 0;
            }
            else
            {
                indexGroup = marketUpdateTimes / refrshInterval;
            }
            for (int i = 0; i < pages; i++)
            {
                var index = indexGroup * pages + i;
                if (index < symbols.Count)
                {
                    var tick = CodeIDExtensions.GetTickDeepLevelEntity(symbols[index]);
                    DrawIndexTick(g, tick, indexGroup, ref x, ref y);
                }
            }
        }

        /// <summary>
        /// Draws name, last price, change, change percent and turnover from left to right,
        /// advancing x by each measured width plus DpiW(3), and by DpiW(10) after the turnover so
        /// the next index follows. The last price takes the tick colour and the two change fields
        /// the up/down colour. The brush returns to StatusForeColor for the turnover and stays that
        /// way for the next name.
        /// </summary>
        private void DrawIndexTick(Graphics g, TickDeepLevelEntity tick, int indexGroup, ref int x, ref int y)
        {
            string sname = tick.StrSymbolName;
            string slast = CommonHelper.FormatNumberString(tick.Last, tick.CodeID, false, 0);
            string sfluc = CommonHelper.FormatNumberString(tick.FluctuationC, tick.CodeID, false, 0);
            string sfluc_c = string.Format("{0:P}", tick.FluctuationCSpread);
            string stu = CommonHelper.TurnOverFormatString(tick.TurnOver, true);
            Font font = this.statusFont;
            int startX = x;
            int startY = y;
            int interval = Win32Helper.DpiW(3);
            int intervalU = Win32Helper.DpiW(10);
            SizeF size = g.MeasureString(sname, font);
            g.DrawString(sname, font, this.TextBrush, x, y);
            this.TextBrush.Color = CommonHelper.TickToColor(tick.Last, tick, isDarkText, false, true);
            x += (int)size.Width + interval;
            g.DrawString(slast, font, this.TextBrush, x, y);
            size = g.MeasureString(slast, font);
            x += (int)size.Width + interval;
            this.TextBrush.Color = CommonHelper.DataToColor(Convert.ToDouble(tick.FluctuationC), isDarkText);
            g.DrawString(sfluc, font, this.TextBrush, x, y);
            size = g.MeasureString(sfluc, font);
            x += (int)size.Width + interval;
            g.DrawString(sfluc_c, font, this.TextBrush, x, y);
            size = g.MeasureString(sfluc_c, font);
            x += (int)size.Width + interval;
            this.TextBrush.Color = this.StatusForeColor;
            g.DrawString(stu, font, this.TextBrush, x, y);
            size = g.MeasureString(stu, font);
            x += (int)size.Width + intervalU;
            if (!this.statusBarMarketIndexRect.ContainsKey(indexGroup))
            {
                statusBarMarketIndexRect[indexGroup] = new Dictionary<long, Rectangle>();
            }
            // The stored hit rectangle extends 2 above and 6 below the text, using the height
            // measured for the turnover string.
            statusBarMarketIndexRect[indexGroup][tick.CodeID.id] = Rectangle.FromLTRB(startX, startY - CyvaNix.Common.Win32Helper.GetDpiAwareY(2), x, startY + (int)size.Height + CyvaNix.Common.Win32Helper.GetDpiAwareY(6));
        }

        private void PanelStatus_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only the group currently shown is hit-tested; a hit opens the trade chart for that
            // code.
            if (!statusBarMarketIndexRect.ContainsKey(indexGroup))
            {
                return;
            }
            foreach (var codeID in statusBarMarketIndexRect[indexGroup].Keys)
            {
                if (statusBarMarketIndexRect[indexGroup][codeID].Contains(e.Location))
                {
                    IModuleService container = ServiceLocator.Current.GetInstance<IModuleService>();
                    container?.ShowTradeChart(codeID, false);
                    return;
                }
            }
        }

        #endregion

        /// <summary>
        /// Floating panels float only while their tab is active. For each inactive FormPage, its
        /// float documents are remembered in LastFloatControls and docked back. For the active
        /// FormPage with more than one document, the remembered controls are floated again. The
        /// list is kept, so switching back re-floats the same panels.
        /// </summary>
        private void KeepViewStatusWhenSwitchMDI()
        {
            foreach (XtraMdiTabPage page in this.xtraTabbedMdiManager1.Pages)
            {
                if (!ReferenceEquals(this.ActiveMdiChild, page.MdiChild))
                {
                    //Restore Whole View when it's InActiveMDIChild,should Drag it out windows when necessary
                    if (page.MdiChild is FormPage pageChild
                        && pageChild.TabbedView.FloatDocuments != null
                        && pageChild.TabbedView.FloatDocuments.Count > 0)
                    {
                        pageChild.LastFloatControls.Clear();
                        foreach (var floatDocument in pageChild.TabbedView.FloatDocuments)
                        {
                            pageChild.LastFloatControls.Add(floatDocument.Control);
                        }
                        foreach (var control in pageChild.LastFloatControls)
                        {
                            var item = pageChild.TabbedView.FloatDocuments.FindFirst(it => (it.Control == control));
                            if (item != null)
                            {
                                pageChild.TabbedView.Controller.Dock(item);
                            }
                        }
                    }
                }
                else
                {
                    //Restore Whole View when it's ActiveMDIChild
                    if (page.MdiChild is FormPage pageChild
                       && pageChild.TabbedView.Documents != null
                       && pageChild.TabbedView.Documents.Count > 1)
                    {
                        foreach (var control in pageChild.LastFloatControls)
                        {
                            var item = pageChild.TabbedView.Documents.FindFirst(it => (it.Control == control));
                            if (item != null)
                            {
                                pageChild.TabbedView.Controller.Float(item);
                            }
                        }
                    }
                }
            }
        }

        private void ProcessCrosshairForm()
        {
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            service.ProcessCrosshairForm(this);
        }

        protected void ToolStripItemUrl_Click(object sender, EventArgs e)
        {
            // Menu items carry their URL in Tag. The shop URL opens through its own helper; any
            // other URL opens through the user-token helper.
            var item = sender as ToolStripItem;
            if (item == null || item.Tag == null)
            {
                return;
            }
            var urlPath = item.Tag.ToString();
            if (!string.IsNullOrEmpty(urlPath))
            {
                if (DefineHelper.Instance.UrlInfo.ShopUrl.Equals(urlPath))
                {
                    CommonHelper.ExploerShopUrl();
                    return;
                }

                //! customer access, insert user and token params
                CommonHelper.ExploerUrlWithUserToken(urlPath);
            }
        }

        protected void WechatKf_Click(object sender, EventArgs e)
        {
            // Opens the static base URL with /kf appended and the user code as a parameter.
            CommonHelper.ExploerUrlWithUserToken(DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.StaticUrlBase) + "/kf", new List<string>() { "user=" + AppConfig.Instance.User.Code }, true);
        }
        protected void ToolStripMenuItemSysSetting_Click(object sender, EventArgs e)
        {
            this.ShowSystemSetting();
        }

        protected void ShowSystemSetting()
        {
            BelriVia.Core.Common.Common.ShowSysSettings(ModuleItemConstant.GenericSettings);
        }

        protected void CheckVersionUpdate_Click(object sender, EventArgs e)
        {
            // Manual check; the upgrade result is not acted on here, unlike the daily check, which
            // can force an exit.
            VersionHelper.CheckIfUpgrade(this, TestMode.UserManual);
        }

        protected void AboutUs_Click(object sender, EventArgs e)
        {
            this.ShowAboutUs();
        }
        #region controls

        private System.ComponentModel.IContainer components;
        protected BarManager barManager;
        protected XtraTabbedMdiManager xtraTabbedMdiManager1;
        protected System.Windows.Forms.Panel panelStatus;
        private DevExpress.XtraEditors.LabelControl labelVersion;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
        private DevExpress.XtraBars.Alerter.AlertControl alertControl;
        private System.Windows.Forms.PictureBox pictureServerDisconnected;
        private System.Windows.Forms.PictureBox pictureServer;
        private System.Windows.Forms.PictureBox pictureMsgCenter;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        protected System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Panel panelLeft;

        /// <summary>
        /// Disposes the designer container, which holds the tab manager, the bar manager and the
        /// alert control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout: a status panel docked at the bottom, split into the painted
        /// index strip (panelLeft, filling) and a right panel with the version label, server icons
        /// and message icon. Tabs float on drag but not on double-click, and close on middle-click
        /// release. The alert control shows one window at a time for 10 s. The form is an MDI
        /// container with key preview and a 1024 × 600 minimum size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFormBase));
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitForm), true, true);
            DevExpress.XtraBars.Alerter.AlertButton alertButton1 = new DevExpress.XtraBars.Alerter.AlertButton();
            xtraTabbedMdiManager1 = new XtraTabbedMdiManagerEx(this.components);
            barManager = new BarManager(this.components);
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.panelLeft = new LanroVik.PanelEx();
            this.panelRight = new System.Windows.Forms.Panel();
            this.labelVersion = new DevExpress.XtraEditors.LabelControl();
            this.pictureServer = new System.Windows.Forms.PictureBox();
            this.pictureServerDisconnected = new System.Windows.Forms.PictureBox();
            this.pictureMsgCenter = new System.Windows.Forms.PictureBox();
            this.alertControl = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabbedMdiManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.panelStatus.SuspendLayout();
            this.panelRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureServerDisconnected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureMsgCenter)).BeginInit();
            this.SuspendLayout();
            // 
            // splashScreenManager1
            // 
            this.splashScreenManager1.ClosingDelay = 500;
            // 
            // xtraTabbedMdiManager1 
            // 
            xtraTabbedMdiManager1.ClosePageButtonShowMode = DevExpress.XtraTab.ClosePageButtonShowMode.InAllTabPagesAndTabControlHeader;
            xtraTabbedMdiManager1.CloseTabOnMiddleClick = DevExpress.XtraTabbedMdi.CloseTabOnMiddleClick.OnMouseUp;
            xtraTabbedMdiManager1.FloatOnDoubleClick = DevExpress.Utils.DefaultBoolean.False;
            xtraTabbedMdiManager1.FloatOnDrag = DevExpress.Utils.DefaultBoolean.True;
            xtraTabbedMdiManager1.MdiParent = this;
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(1190, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 735);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(1190, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 735);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1190, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 735);
            // 
            // panelStatus
            // 
            this.panelStatus.Controls.Add(this.panelLeft);
            this.panelStatus.Controls.Add(this.panelRight);
            this.panelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelStatus.Location = new System.Drawing.Point(0, 713);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(1190, 22);
            this.panelStatus.TabIndex = 6;
            // 
            // panelLeft
            // 
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(840, 22);
            this.panelLeft.TabIndex = 113;
            this.panelLeft.Paint += this.PanelLeft_Paint;
            this.panelLeft.MouseDoubleClick += this.PanelStatus_MouseDoubleClick;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.labelVersion);
            this.panelRight.Controls.Add(this.pictureServer);
            this.panelRight.Controls.Add(this.pictureServerDisconnected);
            this.panelRight.Controls.Add(this.pictureMsgCenter);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(840, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(350, 22);
            this.panelRight.TabIndex = 113;
            // 
            // labelVersion
            // 
            this.labelVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelVersion.Location = new System.Drawing.Point(10, 3);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(0, 14);
            this.labelVersion.TabIndex = 2;
            // 
            // pictureServer
            // 
            this.pictureServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureServer.BackgroundImage = BriviVik.Common.ImageResUtils.GetImageofCommonImage("ServerConnecting");
            this.pictureServer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureServer.Location = new System.Drawing.Point(322, 3);
            this.pictureServer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pictureServer.Name = "pictureServer";
            this.pictureServer.Size = new System.Drawing.Size(16, 16);
            this.pictureServer.TabIndex = 106;
            this.pictureServer.TabStop = false;
            this.pictureServer.Click += new System.EventHandler(this.pictureServer_Click);
            // 
            // pictureServerDisconnected
            // 
            this.pictureServerDisconnected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureServerDisconnected.BackgroundImage = BriviVik.Common.ImageResUtils.GetImageofCommonImage("ServerDisconnect");
            this.pictureServerDisconnected.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureServerDisconnected.Location = new System.Drawing.Point(322, 3);
            this.pictureServerDisconnected.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pictureServerDisconnected.Name = "pictureServerDisconnected";
            this.pictureServerDisconnected.Size = new System.Drawing.Size(16, 16);
            this.pictureServerDisconnected.TabIndex = 106;
            this.pictureServerDisconnected.TabStop = false;
            this.pictureServerDisconnected.Visible = false;
            this.pictureServerDisconnected.Click += new System.EventHandler(this.pictureServer_Click);
            // 
            // pictureMsgCenter
            // 
            this.pictureMsgCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureMsgCenter.BackgroundImage = BriviVik.Common.ImageResUtils.GetImageofCommonImage("Message");
            this.pictureMsgCenter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureMsgCenter.Location = new System.Drawing.Point(296, 3);
            this.pictureMsgCenter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pictureMsgCenter.Name = "pictureMsgCenter";
            this.pictureMsgCenter.Size = new System.Drawing.Size(16, 16);
            this.pictureMsgCenter.TabIndex = 107;
            this.pictureMsgCenter.TabStop = false;
            this.pictureMsgCenter.Click += new System.EventHandler(this.pictureMsgCenter_Click);
            // 
            // alertControl
            // 
            this.alertControl.AutoFormDelay = 10000;
            alertButton1.Hint = "消息中心";
            alertButton1.Image = BriviVik.Common.ImageResUtils.GetImageofCommonImage("Message");
            alertButton1.Name = "alertButtonOpen";
            this.alertControl.Buttons.Add(alertButton1);
            this.alertControl.FormDisplaySpeed = DevExpress.XtraBars.Alerter.AlertFormDisplaySpeed.Fast;
            this.alertControl.FormMaxCount = 1;
            this.alertControl.ShowPinButton = false;
            this.alertControl.ButtonClick += new DevExpress.XtraBars.Alerter.AlertButtonClickEventHandler(this.alertControl_ButtonClick);
            this.alertControl.BeforeFormShow += new DevExpress.XtraBars.Alerter.AlertFormEventHandler(this.alertControl_BeforeFormShow);
            this.alertControl.FormClosing += new DevExpress.XtraBars.Alerter.AlertFormClosingEventHandler(this.alertControl_FormClosing);
            // 
            // BaseMainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.ClientSize = new System.Drawing.Size(1190, 735);
            this.Controls.Add(this.panelStatus);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(1024, 600);
            this.Name = "BaseMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "星河交易终端";
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabbedMdiManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureServerDisconnected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureMsgCenter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region dump

        public static void InitDumpInfo()
        {
            string strErrInfo = string.Empty;
            // Dump sending is initialised with the text returned through strErrInfo when the
            // storage config query succeeds, and with an empty string otherwise.
            DumpSenderExtensions.Init(DataManager.Instance.AuthenService.QryOssConfig(ref strErrInfo).Succcess ? strErrInfo : string.Empty);

        }
        /// <summary>
        /// Manual dump upload, only after the upload config dialog passes; DumpSender_Log_Click
        /// does the same for logs.
        /// </summary>
        protected void DumpSender_Click(object sender, EventArgs e)
        {
            if (!DumpSenderExtensions.CheckQSSConfigDlg())
            {
                return;
            }
            DumpSenderExtensions.Manual();
        }
        protected void DumpSender_Log_Click(object sender, EventArgs e)
        {
            if (!DumpSenderExtensions.CheckQSSConfigDlg())
            {
                return;
            }
            DumpSenderExtensions.Log();
        }
        #endregion
        #endregion
        #region 主题
        /// <summary>
        /// Opens the appearance dialog preset to the current theme; Cancel changes nothing.
        /// Otherwise the chosen theme is saved even if unchanged, applied only when it differs from
        /// before, and the window is repainted.
        /// </summary>
        private void ThemeSetting()
        {
            var appearanceSetting = new Setting.AppearanceSettingsUC();

            appearanceSetting.SysThemeType = SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType;

            if (FormHelper.DialogUserControl(appearanceSetting, new BriviVik.Common.Interface.FormOptions("外观设置", appearanceSetting.Size, true, this))
                == DialogResult.Cancel) return;
            var isChanged = SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType != appearanceSetting.SysThemeType;
            SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType = appearanceSetting.SysThemeType;
            SysGlobals.SaveFacadeSettings(SysGlobals.GlSysSettings.SysFacadeSettings);
            if (isChanged)
                ThemeColors.ApplyTheme(appearanceSetting.SysThemeType);
            this.InvalidateWindow();
        }
        private void SetTheme()
        {
            // Applies the saved theme now, then registers for later theme-change messages;
            // MainWindowClosed removes the registration.
            SetTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);
            Messenger.Default.Register<ThemeType>(this, MessageIDs.ThemeSettingChanged, SetTheme);
        }
        #endregion

        #region 公告
        /// <summary>
        /// Shows notices in a popup anchored to the main form. Init builds the close button, text
        /// view, URL view, content panel and flyout panel in that order, because each contains ones
        /// built before it, and then subscribes to notice messages. Each resize sets the panel,
        /// inner control, open popup, content panel and close button to one size together and
        /// records it as the last legal size.
        /// </summary>
        private class NoticeFlyoutPanelManager
        {
            private readonly Form main;
            private Size lastLegalFormSize;
            private const int CloseButtonWidth = 20;
            private const int CloseButtonHeight = 20;
            private Button buttonClose;
            private NoticeTextFlyoutUC noticeText;
            private NoticeUrlFlyoutUC noticeUrl;
            private Panel contentPanel;
            private MyFlyoutPanel flyoutPanel1;
            private FlyoutPanelControl flyoutPanelControl1;
            private const int FlyoutPanelHorzIndent = 10;
            private const int FlyoutPanelVertIndent = 10;
            private const int InitFlyoutPanelWidth = 400;
            private const int InitFlyoutPanelHeight = 300;
            private const int MinWidthHeightThreshold = 10;
            private static readonly Size InitFormSize = new Size(InitFlyoutPanelWidth, InitFlyoutPanelHeight);
            /// <summary>
            /// Default size for URL notices: a third of the primary screen's working width and half
            /// its height, fixed at construction.
            /// </summary>
            private Size urlDefaultSize = new Size(Screen.PrimaryScreen.WorkingArea.Width / 3, Screen.PrimaryScreen.WorkingArea.Height / 2);

            /// <summary>
            /// Subscribes to the main form's SizeChanged before Init creates the panel, so Init
            /// must run before the form is next resized; InitForm calls it straight away.
            /// </summary>
            public NoticeFlyoutPanelManager(Form main)
            {
                this.main = main;
                main.SizeChanged += Main_SizeChanged;
            }

            /// <summary>
            /// While the popup is open, a size that collapses to 10 pixels or less is undone by
            /// restoring the last legal size; otherwise the current panel size is remembered.
            /// </summary>
            private void Main_SizeChanged(object sender, EventArgs e)
            {
                if (IsCurrentFormSizeLegal())
                {
                    lastLegalFormSize = flyoutPanel1.Size;
                    return;
                }
                RestoreLastFormSize();
            }

            public void Init()
            {
                CreateCloseButton();
                CreateTextUC();
                CreateUrlUC();
                CreateContentPanel();
                CreateFlyoutPanel();
                main.Controls.Add(flyoutPanel1);
                InitNoticeService();
            }

            private void CreateCloseButton()
            {
                buttonClose = new Button() { BackColor = Color.Transparent };
                buttonClose.FlatAppearance.BorderColor = Color.Red;
                buttonClose.FlatAppearance.BorderSize = 0;
                buttonClose.FlatAppearance.MouseDownBackColor = Color.FromArgb(255, 128, 128);
                buttonClose.FlatAppearance.MouseOverBackColor = Color.Red;
                buttonClose.FlatStyle = FlatStyle.Flat;
                buttonClose.Image = BriviVik.Common.Resources.buttonClose;
                buttonClose.ImageAlign = ContentAlignment.MiddleCenter;
                // The close button sits in the top-right corner: with the initial 400-pixel width,
                // x = 400 − 20 − 4 = 376.
                SetCloseButtonLocation(InitFormSize);
                buttonClose.Name = "buttonClose";
                buttonClose.Size = new Size(CloseButtonWidth, CloseButtonHeight);
                buttonClose.TabIndex = 7;
                buttonClose.TabStop = false;
                buttonClose.UseVisualStyleBackColor = false;
                buttonClose.Click += ButtonClose_Click;
            }

            private void CreateTextUC()
            {
                noticeText = new NoticeTextFlyoutUC();
                SetStyle(noticeText);
            }

            private void CreateUrlUC()
            {
                noticeUrl = new NoticeUrlFlyoutUC();
                SetStyle(noticeUrl);
            }

            /// <summary>
            /// Both views fill the content panel and start hidden; the notice handler shows one and
            /// hides the other.
            /// </summary>
            private void SetStyle(UserControl userControl)
            {
                userControl.Dock = DockStyle.Fill;
                userControl.Location = new Point(0, 0);
                userControl.Size = new Size(InitFlyoutPanelWidth, InitFlyoutPanelHeight);
                userControl.Visible = false;
            }

            private void CreateContentPanel()
            {
                contentPanel = new Panel();
                contentPanel.Controls.Add(buttonClose);
                contentPanel.Controls.Add(noticeText);
                contentPanel.Controls.Add(noticeUrl);
                contentPanel.Dock = DockStyle.Fill;
                contentPanel.Location = new Point(0, 0);
                contentPanel.Name = "contentPanel";
                contentPanel.Size = new Size(InitFlyoutPanelWidth, InitFlyoutPanelHeight);
                contentPanel.TabIndex = 0;
            }

            private void CreateFlyoutPanel()
            {
                flyoutPanel1 = new MyFlyoutPanel();
                flyoutPanelControl1 = new FlyoutPanelControl();
                flyoutPanel1.Controls.Add(flyoutPanelControl1);
                // Fixed initial location; the panel is anchored to the main form with 10-pixel
                // horizontal and vertical indents.
                flyoutPanel1.Location = new Point(508, 207);
                flyoutPanel1.Name = "flyoutPanel1";
                flyoutPanel1.Options.AnchorType = default(PopupToolWindowAnchor);
                flyoutPanel1.Options.HorzIndent = FlyoutPanelHorzIndent;
                flyoutPanel1.Options.VertIndent = FlyoutPanelVertIndent;
                flyoutPanel1.OwnerControl = main;
                flyoutPanel1.Size = InitFormSize;
                flyoutPanel1.TabIndex = 0;
                flyoutPanelControl1.Controls.Add(contentPanel);
                flyoutPanelControl1.Dock = DockStyle.Fill;
                flyoutPanelControl1.FlyoutPanel = flyoutPanel1;
                flyoutPanelControl1.Location = new Point(0, 0);
                flyoutPanelControl1.Name = "flyoutPanelControl1";
                flyoutPanelControl1.Size = InitFormSize;
                flyoutPanelControl1.TabIndex = 0;
            }

            private void ButtonClose_Click(object sender, EventArgs e)
            {
                flyoutPanel1.HidePopup();
            }

            private void InitNoticeService()
            {
                Messenger.Default.Register<NotifyData>(this, MessageIDs.Notice, OnNoticeDataArrived);
            }

            /// <summary>
            /// Posted to the main form through TryBeginInvoke. Text notices use a size taken from
            /// the notice subtype, or the initial 400 × 300, grown in height to fit the text when
            /// no custom size applies. Link, browser and image notices use the subtype size and its
            /// scale, or else the URL default size; images are measured from their URL and scaled
            /// to fit. Any failure is shown as a fatal system notice instead of the popup.
            /// </summary>
            private void OnNoticeDataArrived(NotifyData notifyData)
            {
                main.TryBeginInvoke(() =>
                {
                    try
                    {
                        switch (notifyData.Type)
                        {
                            case NotifyDataTypeConsts.NotifyDataType.Text:
                                {
                                    bool isCustomSize = false;
                                    int width, height;
                                    if (NotifyDataTypeConsts.GetRegionSize(notifyData.Type_, out width, out height))
                                    {
                                        SetCustomFormSize(new Size(width, height));
                                        isCustomSize = true;
                                    }
                                    else
                                    {
                                        RestoreInitedFormSize();
                                    }
                                    noticeText.SetData(notifyData);
                                    int windowHeight = noticeText.WindowHeight;
                                    if (!isCustomSize && flyoutPanel1.Height < windowHeight)
                                    {
                                        SetCustomFormSize(new Size(flyoutPanel1.Width, windowHeight));
                                    }
                                    else if (isCustomSize)
                                    {
                                        noticeText.MeaseDisplay();
                                    }
                                    noticeUrl.Visible = false;
                                    noticeText.Visible = true;
                                    break;
                                }
                            case NotifyDataTypeConsts.NotifyDataType.TextLinkUrl:
                            case NotifyDataTypeConsts.NotifyDataType.BrowserUrl:
                            case NotifyDataTypeConsts.NotifyDataType.Image:
                                {
                                    int width, height;
                                    if (NotifyDataTypeConsts.GetRegionSize(notifyData.Type_, out width, out height))
                                    {
                                        double scale = SetCustomFormSize(new Size(width, height));
                                        noticeUrl.SetData(notifyData, scale);
                                    }
                                    else
                                    {
                                        RestoreUrlFormSize();
                                        if (notifyData.Type == NotifyDataTypeConsts.NotifyDataType.Image)
                                        {
                                            double scale = SetCustomFormSize(getImageSize(notifyData.Content));
                                            noticeUrl.SetData(notifyData, scale);
                                        }
                                        else
                                        {
                                            noticeUrl.SetData(notifyData);
                                        }
                                    }
                                    noticeText.Visible = false;
                                    noticeUrl.Visible = true;
                                    break;
                                }
                        }
                        // Other notice types match no case and reopen the popup with whichever
                        // view was last shown.
                        flyoutPanel1.ShowPopup();
                    }
                    catch (Exception ex)
                    {
                        ClientMessage.ShowMessage("公告", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Fatal, ex.Message);
                    }
                });
            }

            /// <summary>
            /// Downloads the image synchronously with a 200 ms timeout and returns its size plus 10
            /// pixels each way. Any failure gives half the working width by two thirds of the
            /// working height.
            /// </summary>
            private Size getImageSize(string imgUrl)
            {
                Size defaultSize = new Size(Screen.PrimaryScreen.WorkingArea.Width / 2, Screen.PrimaryScreen.WorkingArea.Height / 3 * 2);
                Size imageSize = defaultSize;
                HttpWebRequest request = WebRequest.CreateHttp(imgUrl);
                request.Timeout = 200;
                try
                {
                    using (Stream stream = ((HttpWebResponse)request.GetResponse()).GetResponseStream())
                    {
                        if (stream != null)
                        {
                            using (Image image = Image.FromStream(stream))
                            {
                                imageSize = new Size(image.Size.Width + 10, image.Size.Height + 10);
                            }
                        }
                    }
                }
                catch
                {
                    imageSize = defaultSize;
                }
                return imageSize;
            }

            private void RestoreLastFormSize()
            {
                SetFormSizeCore(lastLegalFormSize);
            }

            private void RestoreInitedFormSize()
            {
                SetFormSizeCore(InitFormSize);
            }

            private void RestoreUrlFormSize()
            {
                SetFormSizeCore(urlDefaultSize);
            }

            /// <summary>
            /// Returns fitted width divided by requested width, used as the scale for the URL view.
            /// On a 1920 × 1080 working area, 1200 × 900 gives limits of 960 × 720, ratio min(0.8,
            /// 0.8) = 0.8, a size of 960 × 720 and a scale of 0.8; a size that already fits gives a
            /// scale of 1.
            /// </summary>
            private double SetCustomFormSize(Size size)
            {
                Size fitableSize = getFitableSize(size);
                SetFormSizeCore(fitableSize);
                return fitableSize.Width * 1d / size.Width;
            }

            /// <summary>
            /// Only shrinks. Sizes within half the working width and two thirds of the working
            /// height are kept; larger ones are scaled down by a single ratio, which keeps the
            /// aspect ratio.
            /// </summary>
            private Size getFitableSize(Size size)
            {
                int MaxCustomHeight = Screen.PrimaryScreen.WorkingArea.Height * 2 / 3;
                int MaxCustomWidth = Screen.PrimaryScreen.WorkingArea.Width / 2;
                CyvaNix.Log.Logger.Info(string.Format("MainFormBase::getFitableSize MaxCustomHeight:{0}, MaxCustomWidth:{1}", MaxCustomHeight, MaxCustomWidth));
                Size result = size;
                if (IsFitable())
                {
                    return result;
                }
                double ratio = Math.Min(MaxCustomHeight * 1d / size.Height, MaxCustomWidth * 1d / size.Width);
                result.Width = (int)(size.Width * ratio);
                result.Height = (int)(size.Height * ratio);
                return result;

                bool IsFitable()
                {
                    return size.Height <= MaxCustomHeight && size.Width <= MaxCustomWidth;
                }
            }

            private void SetFormSizeCore(Size size)
            {
                flyoutPanel1.Size = size;
                flyoutPanelControl1.Size = size;
                // popForm exists only while the popup is shown; when it does, it is resized and
                // repositioned too.
                if (popForm != null)
                {
                    popForm.Size = size;
                    popForm.UpdateLocation();
                }
                SetCloseButtonLocation(size);
                contentPanel.Size = size;
                lastLegalFormSize = size;
            }

            private void SetCloseButtonLocation(Size panelSize)
            {
                buttonClose.Location = new Point(panelSize.Width - CloseButtonWidth - 4, 0);
            }

            private FlyoutPanelToolForm popForm
            {
                get
                {
                    return flyoutPanel1.FlyoutPanelState.Form;
                }
            }

            /// <summary>
            /// True when no popup is shown; otherwise both the panel and the popup must be larger
            /// than 10 pixels in each direction.
            /// </summary>
            private bool IsCurrentFormSizeLegal()
            {
                if (popForm == null)
                {
                    return true;
                }
                return flyoutPanel1.Width > MinWidthHeightThreshold && flyoutPanel1.Height > MinWidthHeightThreshold
                    && popForm.Width > MinWidthHeightThreshold && popForm.Height > MinWidthHeightThreshold;
            }
        }

        /// <summary>
        /// Flyout panel whose popup is a MyFlyoutPanelToolForm.
        /// </summary>
        private class MyFlyoutPanel : FlyoutPanel
        {
            protected override FlyoutPanelToolForm CreateToolFormCore(Control owner, FlyoutPanel content, FlyoutPanelOptions options)
            {
                return new MyFlyoutPanelToolForm(owner, content, options);
            }
        }

        private class MyFlyoutPanelToolForm : FlyoutPanelToolForm
        {
            public MyFlyoutPanelToolForm(Control owner, FlyoutPanel flyoutPanel, FlyoutPanelOptions options) : base(owner, flyoutPanel, options)
            {
            }

            /// <summary>
            /// Always lets the popup display, whatever form is passed in.
            /// </summary>
            protected override bool CanDisplayFlyout(Form form)
            {
                return true;
            }
        }
        #endregion
    }
}
