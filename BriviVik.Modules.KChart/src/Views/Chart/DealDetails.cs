/*
 * Shows a trade-by-trade list and a bid/ask table for one contract, with all drawing and
 * hit-testing handed to a DealDetailsPainter and the data held in a DealDetailsViewModel. The
 * constructor wires three view-model delegates back to the control: GetMaxCount reads the
 * painter's row count, while RefreshUIAction and OnDealListAction post repaints to the UI thread.
 * Each paint feeds the painter the current height, sort order, trade list and tick before drawing.
 * Mouse events go to the painter first and then repaint; a click on a price row opens an order
 * through SetOpenPriceOrderAction or the module service. Workspace settings round-trip the group
 * ids and the contract as XML.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using CyvaNix;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public partial class DealDetails : BaseUserControl, IWorkspacePart
    {
        /// <summary>
        /// Makes OnLoad run its setup, settings load and background data load at most once, even if
        /// OnLoad fires again.
        /// </summary>
        private bool isLoaded;

        private UCGangedGroup ucGangedGroup;

        /// <summary>
        /// Popup host for the ganged-group selector in the context menu; Cleanup disposes it.
        /// </summary>
        private PopupControlContainer pccGangedGroup = new PopupControlContainer { AutoSize = true };

        public DealDetailsViewModel ViewModel { get => base.ViewModel as DealDetailsViewModel; private set => base.ViewModel = value; }

        /// <summary>
        /// The selector is built on first use and bound to this control's view model.
        /// </summary>
        private UCGangedGroup UCGangedGroup => ucGangedGroup ?? (ucGangedGroup = new UCGangedGroup(ViewModel));

        private DealDetailsPainter dealDetailsPainter = new DealDetailsPainter();

        /// <summary>
        /// These members forward to the painter, which holds the layout state, so changes here take
        /// effect on the next paint.
        /// </summary>
        public bool IsOnlyShowDeals { get => dealDetailsPainter.IsOnlyShowDeals; set => dealDetailsPainter.IsOnlyShowDeals = value; }

        public Point DealsLocation { get => dealDetailsPainter.DealsLocation; set => dealDetailsPainter.DealsLocation = value; }

        public int HeadWidth => dealDetailsPainter.HeadWidth;

        public int TickInfoHeight => dealDetailsPainter.TickInfoHeight;

        public Action TickInfoHeightChanged { get => dealDetailsPainter.TickInfoHeightChanged; set => dealDetailsPainter.TickInfoHeightChanged = value; }

        /// <summary>
        /// Read once in OnLoad through InitUIType and again in SetTheme, so it must be set before
        /// the control loads; any value other than Default fixes a light style that theme changes
        /// never override.
        /// </summary>
        public EDetailsType DetailsType { get; set; }

        private bool IsDefaultType => DetailsType == EDetailsType.Default;

        /// <summary>
        /// Passed to the view model as isSendMsg when a contract is picked from the keyboard, so
        /// true also broadcasts the new code to linked views.
        /// </summary>
        public bool UseInputCode { get; set; }

        public DealDetails(NativeCodeID codeID)
        {
            InitializeComponent();
            DoubleBuffered = true;
            UseThemeChanged = true;
            ModuleItemInfo = ModuleItemConstant.DealDetails;
            ViewModel = new DealDetailsViewModel(this, codeID);
            // OnDealLists calls this on every batch without a null check, so it must be assigned
            // before any subscription delivers data.
            ViewModel.GetMaxCount = GetMaxCount;
            // Quote updates call this off the UI thread: the repaint is posted to it.
            ViewModel.RefreshUIAction = () => this.TryBeginInvoke(Invalidate);
            // Receives the size of each received batch after the list has been updated.
            ViewModel.OnDealListAction = OnDealList;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (isLoaded) { return; }
            isLoaded = true;
            base.OnLoad(e);
            InitUIType();
            // Runs before the background task below, so the contract restored from the settings is
            // the one LoadInitData subscribes to.
            LoadWorkspaceSetting(ModuleItemInfo.SettingsXml);
            // The initial load and subscription run on a thread-pool thread; their repaint
            // requests reach the UI through RefreshUIAction.
            System.Threading.Tasks.Task.Run(() =>
            {
                ViewModel?.LoadInitData();
            });
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Uses the field rather than the UCGangedGroup property so cleanup never creates the
            // selector just to clean it up.
            ucGangedGroup?.Cleanup();
            pccGangedGroup.Dispose();
            dealDetailsPainter?.Dispose();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // The helper's result decides whether the key counts as handled; a contract picked in
            // the search arrives through InsertGoodsTactic_Inserted.
            e.Handled = ClientHelper.ShowInsertGoodsTactic(e, ESearchType.Goods, InsertGoodsTactic_Inserted);
        }

        private void InsertGoodsTactic_Inserted(object sender, InsertedEventArgs e)
        {
            // Only the first inserted item is used; a null or empty list leaves the contract
            // unchanged.
            if (ViewModel == null || e == null || e.InsertGoodsItems == null || e.InsertGoodsItems.Count <= 0) { return; }
            var item = e.InsertGoodsItems[0];
            NativeCodeID codeID = CLIConvertHelper.ConvertFrom(item.CodeID);
            ViewModel.ChangeCodeIDExecute(codeID, UseInputCode);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // e.Clicks < 2 limits the menu to a single right click.
            if (e.Button == MouseButtons.Right && e.Clicks < 2)
            {
                // When this control is nested inside another BaseUserControl, no menu is shown
                // here.
                if (OutermostBaseUC != this) { return; }
                ShowContextMenu(PointToScreen(e.Location));
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // The flag is inverted in reverse order: in NormalOrder a wheel-up Delta of 120 passes
            // true, while in reverse order a wheel-down Delta of -120 passes true.
            dealDetailsPainter.AdjustOffsetRows(ViewModel.NormalOrder ? e.Delta > 0 : e.Delta < 0);
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            dealDetailsPainter.OnMouseMove(e);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dealDetailsPainter.OnMouseDown(e);
            Invalidate();
            // The painter is updated first so CurrentBidAsk reflects the row under the cursor; a
            // null row opens nothing.
            ShowQuickOrder(dealDetailsPainter.BidAskTable.CurrentBidAsk);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            dealDetailsPainter.OnMouseLeave(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ViewModel == null || ViewModel.IsCleaned || dealDetailsPainter == null) { return; }
            // Height and order are passed on every paint, so a resize or a change of the order
            // setting needs only an Invalidate.
            dealDetailsPainter.UpdateParameter(Height, ViewModel.NormalOrder);
            dealDetailsPainter.UpdateData(ViewModel.DealList, ViewModel.CurrentTickEntity);
            dealDetailsPainter.Paint(e.Graphics);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Invalidate();
        }

        private void OnDealList(int addRows)
        {
            // The offset is reset on the calling thread; only the repaint is posted to the UI
            // thread.
            dealDetailsPainter?.ResetOffsetRows(addRows);
            this.TryBeginInvoke(() =>
            {
                Invalidate();
            });
        }

        private int GetMaxCount()
        {
            return dealDetailsPainter.RowCount;
        }

        private void ShowQuickOrder(BidAskRow bidAskRow)
        {
            if (bidAskRow == null) { return; }
            // An owner that sets SetOpenPriceOrderAction handles the clicked price and side
            // itself; otherwise the module service opens its place-order window for the current
            // contract.
            if (SetOpenPriceOrderAction != null)
            {
                SetOpenPriceOrderAction(bidAskRow.Price, dealDetailsPainter.BidAskTable.IsClickBuy);
            }
            else
            {
                ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(Form, ViewModel.CurrentTickEntity.CodeID, bidAskRow.Price, dealDetailsPainter.BidAskTable.IsClickBuy);
            }
        }

        public Action<double, bool> SetOpenPriceOrderAction { get; set; }

        private void InitUIType()
        {
            void InitDealDetailsPainter()
            {
                dealDetailsPainter.DetailsType = DetailsType;
                dealDetailsPainter.MaxVisibleCount = ViewModel.MaxVisibleCount;
            }
            InitDealDetailsPainter();
            // Non-default types get a fixed light gray background and the white style; SetTheme
            // then returns early for them.
            if (!IsDefaultType)
            {
                BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                dealDetailsPainter.InitWhiteStyle();
            }
            SetTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);
        }

        private void ShowContextMenu(Point pt)
        {
            if (ViewModel == null) { return; }
            // The menu is rebuilt on every show so the maximize label matches IsMaximize at that
            // moment.
            popupMenu.ItemLinks.Clear();
            popupMenu.ItemLinks.Add(ClientHelper.GetGroupIDMenuItem(pccGangedGroup, this.UCGangedGroup));
            BarButtonItem barItemZoom = DevWfHelper.CreateBarButtonMenuItem("弹出窗口", IsHideMenuShortcutKey ? null : "F3");
            barItemZoom.ItemClick += (o, e) => { ViewModel.ZoomWindowCmd.Execute(null); };
            // The true argument starts a new group, putting a separator before this item.
            popupMenu.ItemLinks.Add(barItemZoom, true);
            BarButtonItem barItemMaximize = DevWfHelper.CreateBarButtonMenuItem(IsMaximize ? "还原" : "最大化", IsHideMenuShortcutKey ? null : "F2");
            barItemMaximize.ItemClick += (o, e) => { MaximizeOrRestore(OutermostBaseUC); };
            popupMenu.ItemLinks.Add(barItemMaximize);
            popupMenu.ShowPopup(pt);
        }

        public bool WorkspaceIsChanged => CommonHelper.CompareXmlString(ModuleItemInfo.SettingsXml, GetWorkspaceSetting(WorkspaceName));

        public string GetWorkspaceSetting(string workspaceName)
        {
            // With no view model, an empty setting is serialized.
            WorkspacePartSetting setting = new WorkspacePartSetting();
            if (ViewModel != null)
            {
                setting.GroupIds = ViewModel.GroupIds.ToList();
                setting.CodeID = ViewModel.CurCodeID;
                setting.WorkspaceName = workspaceName;
            }
            return Serializer.XmlSerializer<WorkspacePartSetting>(setting);
        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
            // Settings apply only once; WorkspaceIsLoaded is set only after deserialization
            // returns a non-null setting, so a null result leaves a later load possible.
            if (WorkspaceIsLoaded) { return; }
            WorkspacePartSetting setting = Serializer.XmlDeserializer<WorkspacePartSetting>(settingsXml);
            if (setting == null) { return; }
            WorkspaceIsLoaded = true;
            WorkspaceName = setting.WorkspaceName;
            if (ViewModel == null) { return; }
            ViewModel.SetGroupIds(setting.GroupIds);
            // This assignment goes through the view-model setter, which falls back to a preset
            // contract on an empty code and refreshes the tick and caption but does not
            // resubscribe.
            ViewModel.CurCodeID = setting.CodeID;
        }

        public void SaveWorkspaceSetting(string workspaceName)
        {
            // Stored on ModuleItemInfo, the same XML that WorkspaceIsChanged compares against.
            ModuleItemInfo.SettingsXml = GetWorkspaceSetting(workspaceName);
        }

        public override void SetTheme(ThemeType themeType)
        {
            if (IsDefaultType == false) { return; }
            BackColor = ThemeColors.GetBackColor2(themeType);
            // ThemeType.Default maps to the white style; every other theme uses the dark style.
            if (themeType == ThemeType.Default)
            {
                dealDetailsPainter.InitWhiteStyle();
            }
            else
            {
                dealDetailsPainter.InitDarkStyle();
            }
        }

    }
}
