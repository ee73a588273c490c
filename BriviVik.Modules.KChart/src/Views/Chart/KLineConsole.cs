/*
 * Shows a read-only DevExpress grid of console messages for a K-line chart, with a toolbar to
 * clear the list, export the selected rows to a text file, pick one of three background palettes
 * and toggle following the newest row. The chart passed to the constructor receives row-location
 * requests. A view model built there holds the bound item list, the scroll flags and the chosen
 * background. The designer controls exist only after CheckInitializeComponent has run, and OnLoad
 * and the theme methods use them, so it must be called before the control loads. Row-position
 * snapshots, refreshed on each top-row change, let ScrollToView decide whether new items should
 * pull the view to the end.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using LanroVik;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.Model;
using BriviVik.Modules.Common;
using BriviVik.Modules.KChart.Interface;
using CyvaNix;
using CyvaNix.Common;
using DevExpress.XtraEditors.Controls;
#endregion

namespace BriviVik.Modules.KChart.Views.Chart
{
    public class KLineConsole : BaseUserControl, IKLineConsole
    {
        /// <summary>
        /// Set once by CheckInitializeComponent. While it is false, SingleCheck and ReFreshBg
        /// return at once because the menu items and grid they touch have not been created yet.
        /// </summary>
        private bool isInitedComponent = false;
        /// <summary>
        /// Current background palette. It starts as Black, is replaced only by SingleCheck from the
        /// checked menu item's Tag, and is read by ReFreshBg and GetBgType.
        /// </summary>
        private EBgType bgType = EBgType.Black;
        private System.ComponentModel.IContainer components;

        public IKLineChart KLineChart
        {
            get;
            private set;
        }

        /// <summary>
        /// TopRowIndex, RowCount and VisibleRowCountOnScreen are snapshots refreshed by
        /// MainView_TopRowChanged and compared in ScrollToView. Unless set from outside, they stay
        /// zero until the grid first reports a top-row change.
        /// </summary>
        public int TopRowIndex { get; set; }

        public int RowCount { get; set; }

        public int VisibleRowCountOnScreen { get; set; }

        /// <summary>
        /// Typed access to the base class's ViewModel. The 'as' cast yields null when the base
        /// holds a view model of another type, which is why callers below check for null.
        /// </summary>
        public KLineConsoleViewModel ViewModel
        {
            get
            {
                return base.ViewModel as KLineConsoleViewModel;
            }
            set
            {
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// Keeps the chart used by LocateKline and builds a view model bound to this console. No
        /// designer controls are created here.
        /// </summary>
        public KLineConsole(IKLineChart klineChart)
        {
            this.KLineChart = klineChart;
            ViewModel = new KLineConsoleViewModel(this);
        }

        /// <summary>
        /// Runs after CheckInitializeComponent has created the controls. The palette tags set by
        /// LoadToolBarImage are what SetTheme reads through SingleCheck, and handlers are attached
        /// last.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitWfComponent();
            LoadToolBarImage();
            BingDataSource(ViewModel.ConsoleItemList);
            SetTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);
            AddEvents();

        }

        /// <summary>
        /// Called only from OnLoad. Calling it again would subscribe both handlers a second time.
        /// </summary>
        private void AddEvents()
        {
            tsFix.Click += new EventHandler(TsFix_Click);
            mainView.TopRowChanged += new EventHandler(MainView_TopRowChanged);
        }

        private void MainView_TopRowChanged(object sender, EventArgs e)
        {
            // Counts only GridDataRowInfo entries among the rows the view has laid out, which
            // gives the number of data rows now on screen.
            this.TopRowIndex = this.mainView.TopRowIndex;
            this.RowCount = this.mainView.RowCount;
            this.VisibleRowCountOnScreen = (this.mainView.GetViewInfo() as GridViewInfo).RowsInfo.OfType<GridDataRowInfo>().Count();
        }

        void TsFix_Click(object sender, EventArgs e)
        {
            // Flips the pin button and copies its state into the view model. When the pin is
            // turned on, the view jumps straight to the last row rather than waiting for the next
            // ScrollToView.
            this.tsFix.Checked = !this.tsFix.Checked;
            ViewModel.IsRequireScroll = this.tsFix.Checked;
            if (ViewModel.IsRequireScroll)
            {
                ScrollRow();
            }
        }

        /// <summary>
        /// The first call builds the designer controls and applies the system theme; later calls
        /// return at once. It must run before the control loads.
        /// </summary>
        public void CheckInitializeComponent()
        {
            if (isInitedComponent)
            {
                return;
            }

            isInitedComponent = true;

            InitializeComponent();
            SetTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);
        }

        /// <summary>
        /// Re-assigns the palette tags the designer also sets and swaps in the pin icon from
        /// resources. It also makes the pin button show the view model's IsRequireScroll instead of
        /// the designer's default checked state.
        /// </summary>
        private void LoadToolBarImage()
        {
            tsMiBlack.Tag = EBgType.Black;
            tsMiWhite.Tag = EBgType.White;
            tsMiModernBlack.Tag = EBgType.MBlack;
            tsFix.Image = Resources.nav_icon_fixed_16;
            tsFix.Checked = this.ViewModel.IsRequireScroll;
        }

        /// <summary>
        /// Forwards new items to the view model. It does nothing when no view model of the expected
        /// type is attached.
        /// </summary>
        public void AddConsoleItemList(List<ConsoleItem> consoleItemList)
        {
            if (ViewModel == null)
            {
                return;
            }

            ViewModel.AddConsoleItem(consoleItemList);
        }

        /// <summary>
        /// Configures the grid view created by InitializeComponent. These dark defaults overwrite
        /// what the theme call in CheckInitializeComponent applied, and OnLoad calls SetTheme again
        /// afterwards to reapply the chosen palette.
        /// </summary>
        private void InitWfComponent()
        {
            // Tooltips take the hovered item's Info text, supplied on demand by
            // ToolTipController_GetActiveObjectInfo.
            dgConsole.ToolTipController.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(ToolTipController_GetActiveObjectInfo);
            mainView.OptionsView.ShowIndicator = false;
            mainView.OptionsSelection.MultiSelect = false;
            mainView.BorderStyle = BorderStyles.NoBorder;
            mainView.OptionsView.RowAutoHeight = true;
            mainView.OptionsView.ColumnAutoWidth = false;
            mainView.OptionsView.ShowGroupPanel = false;
            ///////////////////////////////////////////////////////////////////////
            //Quote默认配色//
            ///////////////////////////////////////////////////////////////////////
            mainView.Appearance.Preview.BackColor = Color.Black;
            mainView.Appearance.Preview.Options.UseBackColor = true;

            //表格线条// 
            mainView.Appearance.FixedLine.BackColor = mainView.Appearance.HorzLine.BackColor;
            mainView.Appearance.VertLine.Options.UseBackColor = true;
            mainView.Appearance.HorzLine.Options.UseBackColor = true;
            mainView.Appearance.FixedLine.Options.UseBackColor = true;
            mainView.FixedLineWidth = 1;

            //表格行颜色//
            mainView.Appearance.Row.BackColor = ThemeColors.ColorDefaultBgQuote;
            mainView.Appearance.Empty.BackColor = ThemeColors.ColorDefaultBgQuote;
            //默认关注字体颜色//
            mainView.Appearance.Row.ForeColor = ThemeColors.QuoteNormalTextColor;
            mainView.Appearance.FocusedRow.ForeColor = mainView.Appearance.Row.ForeColor;

            //默认选中行底色//
            mainView.Appearance.SelectedRow.BackColor = ThemeColors.ColorSelectedRowQuote;
            mainView.Appearance.FocusedRow.BackColor = mainView.Appearance.SelectedRow.BackColor;
            mainView.Appearance.FocusedCell.BackColor = mainView.Appearance.FocusedRow.BackColor;
            mainView.Appearance.FocusedCell.ForeColor = mainView.Appearance.Row.ForeColor;

            ///////////////////////////////////////////////////////////////////////
            //设置应用通用配色//
            ///////////////////////////////////////////////////////////////////////
            mainView.Appearance.Row.Options.UseForeColor = true;
            mainView.Appearance.Row.Options.UseBackColor = true;
            mainView.Appearance.Empty.Options.UseBackColor = true;

            mainView.Appearance.FocusedRow.Options.UseForeColor = true;
            mainView.Appearance.SelectedRow.Options.UseBackColor = true;
            mainView.Appearance.FocusedRow.Options.UseBackColor = true;
            mainView.Appearance.FocusedCell.Options.UseBackColor = true;
            mainView.Appearance.FocusedCell.Options.UseForeColor = true;

            //行焦点设置//
            mainView.OptionsSelection.EnableAppearanceHideSelection = false;
            mainView.OptionsSelection.EnableAppearanceFocusedCell = false;

            //Quote默认配色//
            mainView.Appearance.Row.Options.UseFont = true;

            // Cells cannot be edited, and rows are neither kept focused nor repositioned as the
            // bound list changes.
            mainView.OptionsBehavior.Editable = false;
            mainView.OptionsBehavior.ReadOnly = false;
            mainView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
            mainView.OptionsBehavior.ImmediateUpdateRowPosition = false;

            mainView.OptionsFind.AllowFindPanel = false;

            // Double-clicking a row asks the chart to locate the matching K-line.
            mainView.DoubleClick += new EventHandler(MainView_DoubleClick);
        }

        /// <summary>
        /// 设置工具提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == null)
            {
                return;
            }
            ToolTipControlInfo toolTipInfo = null;
            // Only cells of rows with a non-negative handle get a tooltip, and the row handle
            // serves as the tooltip's object so the tip stays tied to that row. Any other hit
            // leaves e.Info unchanged.
            GridHitInfo info = mainView.CalcHitInfo(e.ControlMousePosition);
            if (info.InRowCell && info.RowHandle >= 0)
            {
                ConsoleItem item = mainView.GetRow(info.RowHandle) as ConsoleItem;
                if (item == null)
                {
                    return;
                }
                string tipText = item.Info;

                toolTipInfo = new ToolTipControlInfo(info.RowHandle, tipText);
            }

            if (toolTipInfo != null)
            {
                e.Info = toolTipInfo;
            }
        }

        private void MainView_DoubleClick(object sender, EventArgs e)
        {
            LocateKline();
        }

        /// <summary>
        /// 定位最近一笔k线
        /// </summary>
        private void LocateKline()
        {
            if (this.KLineChart == null)
            {
                return;
            }

            // Nothing happens when there is no chart or no selection. With MultiSelect off, only
            // the first selected row is passed to GangeLocateKLine.
            int[] selectedRows = this.mainView.GetSelectedRows();
            if (selectedRows.Count() == 0)
            {
                return;
            }

            ConsoleItem consoleItem = this.mainView.GetRow(selectedRows[0]) as ConsoleItem;
            this.KLineChart.GangeLocateKLine(consoleItem);
        }

        private void tsBtnGange_Click(object sender, EventArgs e)
        {
            // Same action as double-clicking a row. The designer hides this button.
            LocateKline();
        }

        private void tsBtnClear_Click(object sender, EventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            // Clearing goes through the view model, which holds the list bound to the grid.
            ViewModel.ClearConsoleDatas();
        }

        private void tsBtnCopy_Click(object sender, EventArgs e)
        {
            if (ViewModel == null || ViewModel.ConsoleItemList == null)
            {
                return;
            }
            // An empty name means the dialog produced no file, so nothing is written.
            string fileName = ClientHelper.GetFileDialogFileName("控制台数据", "txt", "控制台数据文件|*.txt", ExportType.Export, "保存控制台数据", true);
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            var path = Path.GetFullPath(Path.Combine(SystemConfig.DataPrefix, Path.GetFileName(fileName)));
            try
            {
                // Overwrites the chosen file in the platform's default encoding. Each selected row
                // becomes one line of InfoKey, InfoType and Info separated by single spaces.
                StreamWriter toFile = new StreamWriter(fileName, false, Encoding.Default);

                int[] selectedRows = this.mainView.GetSelectedRows();

                foreach (int index in selectedRows)
                {
                    ConsoleItem consoleItem = this.mainView.GetRow(index) as ConsoleItem;
                    string sContent = consoleItem.Info;

                    toFile.WriteLine(string.Format("{0} {1} {2}", consoleItem.InfoKey, consoleItem.InfoType, sContent));
                }
                toFile.Flush();
                toFile.Close();
                // The success message appears only after every row is written and the file is
                // flushed and closed. Any exception instead shows a failure message and logs the
                // exception text.
                CyvaNix.Common.ClientMessage.ShowMessage(Resources.Prompt, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Info, "保存成功！");
            }
            catch (Exception ioe)
            {
                CyvaNix.Common.ClientMessage.ShowMessage(Resources.Prompt, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, "保存失败！");
                CyvaNix.Log.Logger.Error(ioe.Message);
            }

        }

        private void tsMiBlack_Click(object sender, EventArgs e)
        {
            // Shared click handler for all three palette items, as wired in InitializeComponent.
            // SingleCheck records the item's Tag in bgType, then ReFreshBg applies it.
            ToolStripMenuItem tsi = sender as ToolStripMenuItem;
            if (tsi == null)
            {
                return;
            }

            SingleCheck(tsi);

            ReFreshBg(bgType);
        }

        private void ReFreshBg(EBgType bgType)
        {
            // The parameter shadows the field; callers pass the field itself. It does nothing
            // until the controls exist.
            if (isInitedComponent == false)
            {
                return;
            }

            // Each case recolours the toolbar text and the grid's row, empty, selection and focus
            // colours. Black uses the theme's black-palette text colour on the toolbar and on the
            // focused row, MBlack uses plain white on the toolbar, and White puts black text on
            // white.
            switch (bgType)
            {
                case EBgType.Black:
                    {
                        tsMain.BackColor = Color.Black;
                        toolStripLabelTitle.ForeColor = ThemeColors.ColorBlackForeColor;
                        tsBtnGange.ForeColor = ThemeColors.ColorBlackForeColor;
                        tsDDbtnBg.ForeColor = ThemeColors.ColorBlackForeColor;
                        tsBtnClear.ForeColor = ThemeColors.ColorBlackForeColor;
                        tsBtnCopy.ForeColor = ThemeColors.ColorBlackForeColor;
                        mainView.Appearance.Preview.BackColor = Color.Black;
                        mainView.Appearance.Row.BackColor = ThemeColors.ColorDefaultBgQuote;
                        mainView.Appearance.Empty.BackColor = ThemeColors.ColorDefaultBgQuote;

                        mainView.Appearance.Row.ForeColor = ThemeColors.QuoteNormalTextColor;
                        mainView.Appearance.FocusedRow.ForeColor = ThemeColors.ColorBlackForeColor;
                        mainView.Appearance.SelectedRow.BackColor = ThemeColors.ColorSelectedRow;
                        mainView.Appearance.FocusedRow.BackColor = mainView.Appearance.SelectedRow.BackColor;
                        mainView.Appearance.FocusedCell.BackColor = mainView.Appearance.FocusedRow.BackColor;
                        mainView.Appearance.FocusedCell.ForeColor = mainView.Appearance.Row.ForeColor;
                        // Each palette assigns a fresh renderer so the toolbar repaints with the
                        // new colours.
                        this.tsMain.Renderer = new ToolStripRender();
                        break;
                    }
                case EBgType.White:
                    {
                        tsMain.BackColor = Color.White;
                        toolStripLabelTitle.ForeColor = Color.Black;
                        tsBtnGange.ForeColor = Color.Black;
                        tsDDbtnBg.ForeColor = Color.Black;
                        tsBtnClear.ForeColor = Color.Black;
                        tsBtnCopy.ForeColor = Color.Black;
                        mainView.Appearance.Preview.BackColor = Color.White;
                        mainView.Appearance.Row.BackColor = Color.White;
                        mainView.Appearance.Empty.BackColor = Color.White;
                        mainView.Appearance.Row.ForeColor = Color.Black;
                        mainView.Appearance.FocusedRow.ForeColor = mainView.Appearance.Row.ForeColor;
                        mainView.Appearance.SelectedRow.BackColor = ThemeColors.ColorSelectedRowWhite;
                        mainView.Appearance.FocusedRow.BackColor = mainView.Appearance.SelectedRow.BackColor;
                        mainView.Appearance.FocusedCell.BackColor = mainView.Appearance.FocusedRow.BackColor;
                        mainView.Appearance.FocusedCell.ForeColor = mainView.Appearance.Row.ForeColor;
                        this.tsMain.Renderer = new ToolStripRender();
                        break;
                    }
                case EBgType.MBlack:
                    {
                        tsMain.BackColor = Color.Black;
                        toolStripLabelTitle.ForeColor = Color.White;
                        tsBtnGange.ForeColor = Color.White;
                        tsDDbtnBg.ForeColor = Color.White;
                        tsBtnClear.ForeColor = Color.White;
                        tsBtnCopy.ForeColor = Color.White;
                        mainView.Appearance.Preview.BackColor = Color.Black;
                        mainView.Appearance.Row.BackColor = ThemeColors.ColorDefaultBgQuote;
                        mainView.Appearance.Empty.BackColor = ThemeColors.ColorDefaultBgQuote;

                        mainView.Appearance.Row.ForeColor = ThemeColors.QuoteNormalTextColor;
                        mainView.Appearance.FocusedRow.ForeColor = mainView.Appearance.Row.ForeColor;
                        mainView.Appearance.SelectedRow.BackColor = ThemeColors.ColorSelectedRow;
                        mainView.Appearance.FocusedRow.BackColor = mainView.Appearance.SelectedRow.BackColor;
                        mainView.Appearance.FocusedCell.BackColor = mainView.Appearance.FocusedRow.BackColor;
                        mainView.Appearance.FocusedCell.ForeColor = mainView.Appearance.Row.ForeColor;
                        this.tsMain.Renderer = new ToolStripRender();                      
                        break;
                    }
                default:
                    break;
            }

            // The view model is told the new palette after the controls are recoloured. An unknown
            // value changes nothing on screen but is still passed on.
            if (ViewModel != null)
            {
                ViewModel.UpdateConsoleBgType(bgType);
            }
        }

        /// <summary>
        /// 更新界面样式根据不同的皮肤
        /// </summary>
        /// <param name="themeType"></param>
        public override void SetTheme(ThemeType themeType)
        {
            ToolStripMenuItem tsi = null;
            // Dark maps to the classic black item and White to the classic white item. The modern
            // black palette is reachable only from the menu.
            switch (themeType)
            {
                case ThemeType.Dark:
                    {
                        tsi = tsMiBlack;
                        break;
                    }
                case ThemeType.White:
                    {
                        tsi = tsMiWhite;
                        break;
                    }
            }

            SingleCheck(tsi);

            ReFreshBg(bgType);
        }

        /// <summary>
        /// 工具菜单单一选择
        /// </summary>
        /// <param name="sender"></param>
        private void SingleCheck(ToolStripMenuItem sender)
        {
            if (isInitedComponent == false)
            {
                return;
            }

            // Unchecks all three items before checking the sender, so exactly one palette shows as
            // selected. An item without a Tag keeps the previous bgType.
            this.tsMiBlack.Checked = false;
            this.tsMiWhite.Checked = false;
            this.tsMiModernBlack.Checked = false;
            sender.Checked = true;

            if (sender.Tag == null)
            {
                return;
            }

            EBgType bgType = (EBgType)sender.Tag;
            this.bgType = bgType;
        }

        public override void Cleanup()
        {
            // Base cleanup runs first, then the view model's own cleanup.
            base.Cleanup();
            if (this.ViewModel != null)
            {
                this.ViewModel.Cleanup();
            }
        }

        public void BingDataSource(IList<ConsoleItem> dataSource)
        {
            // Calls made before the handle exists or during disposal are dropped.
            if (this.IsDisposed || this.Disposing || !this.IsHandleCreated)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                try
                {
                    // From another thread it re-enters itself synchronously on the UI thread
                    // through Invoke. Shutdown races that surface as
                    // InvalidAsynchronousStateException or ObjectDisposedException are ignored.
                    this.Invoke(new Action(() =>
                    {
                        this.BingDataSource(dataSource);
                    }));
                }
                catch (InvalidAsynchronousStateException)
                { }
                catch (ObjectDisposedException)
                { }
            }
            else
            {
                this.dgConsole.DataSource = dataSource;
            }
        }

        public EBgType GetBgType()
        {
            return this.bgType;
        }

        /// <summary>
        /// 滚动到行
        /// </summary>
        /// <param name="rowHandle"></param>
        private void ScrollRow(int rowHandle = -1)
        {
            if (this.IsDisposed || this.Disposing || !this.IsHandleCreated)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                try
                {
                    // Unlike BingDataSource this uses BeginInvoke, so a call from another thread
                    // returns before the scroll happens.
                    this.BeginInvoke(new Action(() =>
                    {
                        this.ScrollRow(rowHandle);
                    }));
                }
                catch (InvalidAsynchronousStateException)
                { }
                catch (ObjectDisposedException)
                { }
            }
            else
            {
                // The default of -1 means the last row: with 50 rows, TopRowIndex becomes 49. Any
                // other value is taken as the row to put at the top.
                if (rowHandle == -1)
                {
                    this.mainView.TopRowIndex = this.mainView.RowCount - 1;
                }
                else
                {
                    this.mainView.TopRowIndex = rowHandle;
                }
            }
        }

        public void ScrollToView()
        {
            // Acts only when pinning is on and the view model has flagged a pending scroll. The
            // flag is cleared before the position check, so one request yields at most one scroll.
            if (ViewModel == null || !ViewModel.IsRequireScroll || !ViewModel.IsScroll)
            {
                return;
            }

            ViewModel.IsScroll = false;
            //最后一条点位于最新滚动处可视区域
            if ((this.TopRowIndex + this.VisibleRowCountOnScreen) >= this.RowCount)
            {
                // Example: with snapshots TopRowIndex 40, 10 visible rows and 50 rows, 50 >= 50
                // and the view follows to the end. After the user scrolls back to TopRowIndex 20,
                // 30 < 50 and the position is kept.
                ScrollRow();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container's components before base disposal. Controls in the
            // Controls collection are disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: a docked grid with one header-less column bound to the items'
        /// FormatInfo property, drawn through a memo editor with HTML drawing enabled. Above it
        /// sits a toolbar whose locate and export buttons start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KLineConsole));
            this.repositoryItemMemoEditContent = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.toolTipConsole = new DevExpress.Utils.ToolTipController();
            this.dgConsole = new DevExpress.XtraGrid.GridControl();
            this.mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcInfo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tsMain = new LanroVik.ToolStripEx();
            this.toolStripLabelTitle = new System.Windows.Forms.ToolStripLabel();
            this.tsBtnGange = new System.Windows.Forms.ToolStripButton();
            this.tsDDbtnBg = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsMiBlack = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMiWhite = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMiModernBlack = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnClear = new System.Windows.Forms.ToolStripButton();
            this.tsBtnCopy = new System.Windows.Forms.ToolStripButton();
            this.tsFix = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEditContent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgConsole)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainView)).BeginInit();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // repositoryItemMemoEditContent
            // 
            this.repositoryItemMemoEditContent.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            this.repositoryItemMemoEditContent.Name = "repositoryItemMemoEditContent";
            // 
            // dgConsole
            // 
            this.dgConsole.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgConsole.Location = new System.Drawing.Point(0, 25);
            this.dgConsole.MainView = this.mainView;
            this.dgConsole.Name = "dgConsole";
            this.dgConsole.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoEditContent});
            this.dgConsole.Size = new System.Drawing.Size(637, 357);
            this.dgConsole.TabIndex = 5;
            this.dgConsole.ToolTipController = this.toolTipConsole;
            this.dgConsole.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.mainView});
            // 
            // mainView
            // 
            this.mainView.AutoFillColumn = this.gcInfo;
            this.mainView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcInfo});
            this.mainView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.mainView.GridControl = this.dgConsole;
            this.mainView.Name = "mainView";
            this.mainView.OptionsView.ShowColumnHeaders = false;
            // 
            // gcInfo
            // 
            this.gcInfo.Caption = "信息内容";
            this.gcInfo.ColumnEdit = this.repositoryItemMemoEditContent;
            this.gcInfo.FieldName = "FormatInfo";
            this.gcInfo.Name = "gcInfo";
            this.gcInfo.Visible = true;
            this.gcInfo.VisibleIndex = 0;
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelTitle,
            this.tsBtnGange,
            this.tsDDbtnBg,
            this.tsBtnClear,
            this.tsBtnCopy,
            this.tsFix});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(637, 25);
            this.tsMain.TabIndex = 10;
            this.tsMain.Text = "toolStrip1";
            // 
            // toolStripLabelTitle
            // 
            this.toolStripLabelTitle.Name = "toolStripLabelTitle";
            this.toolStripLabelTitle.Size = new System.Drawing.Size(64, 22);
            this.toolStripLabelTitle.Text = "K线控制台";
            // 
            // tsBtnGange
            // 
            this.tsBtnGange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnGange.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnGange.Image")));
            this.tsBtnGange.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnGange.Name = "tsBtnGange";
            this.tsBtnGange.Size = new System.Drawing.Size(36, 22);
            this.tsBtnGange.Text = "联动";
            this.tsBtnGange.Visible = false;
            this.tsBtnGange.Click += new System.EventHandler(this.tsBtnGange_Click);
            // 
            // tsDDbtnBg
            // 
            this.tsDDbtnBg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsDDbtnBg.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsMiBlack,
            this.tsMiWhite,
            this.tsMiModernBlack});
            this.tsDDbtnBg.Image = ((System.Drawing.Image)(resources.GetObject("tsDDbtnBg.Image")));
            this.tsDDbtnBg.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsDDbtnBg.Name = "tsDDbtnBg";
            this.tsDDbtnBg.Size = new System.Drawing.Size(45, 22);
            this.tsDDbtnBg.Text = "背景";
            // 
            // tsMiBlack
            // 
            this.tsMiBlack.Name = "tsMiBlack";
            this.tsMiBlack.Size = new System.Drawing.Size(124, 22);
            this.tsMiBlack.Tag = BriviVik.Modules.KChart.Models.EBgType.Black;
            this.tsMiBlack.Text = "经典黑色";
            this.tsMiBlack.Click += new System.EventHandler(this.tsMiBlack_Click);
            // 
            // tsMiWhite
            // 
            this.tsMiWhite.Name = "tsMiWhite";
            this.tsMiWhite.Size = new System.Drawing.Size(124, 22);
            this.tsMiWhite.Tag = BriviVik.Modules.KChart.Models.EBgType.White;
            this.tsMiWhite.Text = "经典白色";
            this.tsMiWhite.Click += new System.EventHandler(this.tsMiBlack_Click);
            // 
            // tsMiModernBlack
            // 
            this.tsMiModernBlack.Name = "tsMiModernBlack";
            this.tsMiModernBlack.Size = new System.Drawing.Size(124, 22);
            this.tsMiModernBlack.Tag = BriviVik.Modules.KChart.Models.EBgType.MBlack;
            this.tsMiModernBlack.Text = "现代黑色";
            this.tsMiModernBlack.Click += new System.EventHandler(this.tsMiBlack_Click);
            // 
            // tsBtnClear
            // 
            this.tsBtnClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnClear.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnClear.Image")));
            this.tsBtnClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnClear.Name = "tsBtnClear";
            this.tsBtnClear.Size = new System.Drawing.Size(36, 22);
            this.tsBtnClear.Text = "清除";
            this.tsBtnClear.Click += new System.EventHandler(this.tsBtnClear_Click);
            // 
            // tsBtnCopy
            // 
            this.tsBtnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnCopy.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnCopy.Image")));
            this.tsBtnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnCopy.Name = "tsBtnCopy";
            this.tsBtnCopy.Size = new System.Drawing.Size(36, 22);
            this.tsBtnCopy.Text = "复制";
            this.tsBtnCopy.Visible = false;
            this.tsBtnCopy.Click += new System.EventHandler(this.tsBtnCopy_Click);
            // 
            // tsFix
            // 
            this.tsFix.Checked = true;
            this.tsFix.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsFix.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsFix.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.tsFix.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsFix.Name = "tsFix";
            this.tsFix.Size = new System.Drawing.Size(23, 22);
            this.tsFix.Text = "滚动到最新记录";
            // 
            // KLineConsole
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.dgConsole);
            this.Controls.Add(this.tsMain);
            this.Name = "KLineConsole";
            this.Size = new System.Drawing.Size(637, 382);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEditContent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgConsole)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainView)).EndInit();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Designer-created controls. They are null until InitializeComponent runs through
        /// CheckInitializeComponent.
        /// </summary>
        private DevExpress.XtraGrid.GridControl dgConsole;
		private DevExpress.Utils.ToolTipController toolTipConsole;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEditContent;
		private DevExpress.XtraGrid.Views.Grid.GridView mainView;
		private DevExpress.XtraGrid.Columns.GridColumn gcInfo;
		private ToolStripEx tsMain;
		private System.Windows.Forms.ToolStripLabel toolStripLabelTitle;
		private System.Windows.Forms.ToolStripButton tsBtnGange;
		private System.Windows.Forms.ToolStripDropDownButton tsDDbtnBg;
		private System.Windows.Forms.ToolStripButton tsBtnClear;
		private System.Windows.Forms.ToolStripButton tsBtnCopy;
		private System.Windows.Forms.ToolStripMenuItem tsMiBlack;
		private System.Windows.Forms.ToolStripMenuItem tsMiWhite;
		private System.Windows.Forms.ToolStripMenuItem tsMiModernBlack;
		/// <summary>
		/// Pin toggle. Once the control is loaded, its Checked state follows the view model's
		/// IsRequireScroll.
		/// </summary>
		private System.Windows.Forms.ToolStripButton tsFix;
    }
}
