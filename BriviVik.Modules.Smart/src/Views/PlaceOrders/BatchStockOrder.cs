/*
 * Batch stock order panel that connects a BatchStockOrderViewModel to WinForms and DevExpress
 * controls: an order-settings column on the left, a grid of target instruments, and a collapsible
 * grid of category weights on the right. The constructor builds the controls, creates the view
 * model with this control as its view, and attaches events; OnLoad then initialises the view
 * model, adds the data bindings and sizes the host form, and it does so only once. Cell edits in
 * either grid become view-model calls that carry the value held before the edit. The view model's
 * IsUpdating, IsReadOnly and IsToCodeType flags guard these calls so only one grid drives an
 * update at a time. The public members implement IBatchOrderView, through which the view model
 * reaches the screen for account lists, radio states, confirmation dialogs and grid summaries, and
 * calls from other threads are marshalled onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using LanroVik.Common;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.Interface;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.View.Setting;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public partial class BatchStockOrder : BaseUserControl, IBatchOrderView
    {
        /// <summary>
        /// Strongly typed view model that the rest of this class reads; the ViewModel property
        /// below writes to it.
        /// </summary>
        public BatchStockOrderViewModel viewModel { get; set; }
        /// <summary>
        /// Hides the base ViewModel property with a typed one. The setter stores the instance here
        /// and also in the base class, so both views of the property always refer to the same
        /// object.
        /// </summary>
        public new BatchStockOrderViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }
        /// <summary>
        /// Single binding source over the view model; every simple control binding in SetBinding
        /// goes through it.
        /// </summary>
        private BindingSource bs = new BindingSource();
        /// <summary>
        /// Weight of the focused target row before the current edit, captured on focus change and
        /// passed to the view model as the old value.
        /// </summary>
        private double saveOldWeight;
        private double saveOldBaseLever;
        /// <summary>
        /// Category-grid counterpart of saveOldWeight, used for the category Weight column.
        /// </summary>
        private double saveOldCtWeight;
        /// <summary>
        /// Confirmation dialog while it is open. Its Closed handler sets this back to null, and
        /// HideConfirmPlaceOrder uses it to close the dialog from code.
        /// </summary>
        private Form confirmPlaceOrderWin;
        /// <summary>
        /// Content control returned with the confirmation dialog. UpdateTotalSummary uses it to
        /// refresh the dialog's totals.
        /// </summary>
        private IConfirmPlaceOrder confirmOrderUc;
        /// <summary>
        /// True while a radio handler is pushing a selection to the view model.
        /// SetSelectedBatchOrderType and SetPlaceOrderRuleType ignore calls during that time, so a
        /// call back from the view model cannot set the radios again in a loop.
        /// </summary>
        private bool isChecking;
        /// <summary>
        /// Makes the body of OnLoad run only on the first load.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Popup and its content are created on the first call to ShowAccountUserDefMultiple and
        /// reused after that.
        /// </summary>
        private Popup popupAccMultiple;
        private AccountUserDefMultiple accountUserDefMultiple;
        public BatchStockOrder()
        {
            InitializeComponent();
            // The view model must exist before it becomes the binding source's data and before
            // Init attaches handlers that read it.
            ViewModel = new BatchStockOrderViewModel(this);

            bs.DataSource = ViewModel;
            ModuleItemInfo = ModuleItemConstant.BatchOrder;
            // Init only attaches handlers and configures the grids; data bindings are added later
            // in OnLoad, after the view model has loaded its lists.
            Init();
            ControlAutoSize();
        }

        /// <summary>
        /// 自动调整控件
        /// </summary>
        private void ControlAutoSize()
        {
            ControlAppearance.ControlAutoSize(this, false, false, false, true);
            // Pins the 12-pixel-wide toggle button to the right edge of the target panel, with
            // width and offset scaled by DPI.
            buttonRight.Location = new Point((int) (panelTargetCp.Width - 12 * Win32Helper.ScaleX), (int) (169 * Win32Helper.ScaleY));
        }

        /// <summary>
        /// 更改过窗口大小
        /// </summary>
        public bool FormSizeChanged { get; set; }

        /// <summary>
        /// Set when either grid gains focus and switched by SetStatus. While true, plain keys typed
        /// in the target grid open the goods-search wizard rather than editing a cell.
        /// </summary>
        bool isShowKeyboardWizard = false;//是否显示键盘精灵
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (isLoaded)
                return;
            isLoaded = true;

            // Must run before SetBinding, because the bindings and grid data sources read
            // TradeAccList, TargetCpList and the other view-model lists.
            ViewModel.InitOnLoad();

            SetBinding();
            // Applies the decimal places that match the rule type restored by the view model.
            ChangedPorSpinEditMask();
            CheckPlaceOrderType();

            // The host form is resized to the module's default size only once; later resizes are
            // left to the user or to ShowCodeType.
            if (!FormSizeChanged)//还没自动调整过窗口大小
            {
                ResetFormSize();
                FormSizeChanged = true;
            }
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Keeps the toggle button centred vertically; for example, with a height of 370 and a
            // 40-pixel button, Top becomes 165.
            buttonRight.Top = (Height - buttonRight.Height) / 2;
        }
        private void LoadMenuItem()
        {

        }
        #region Init
        private void Init()
        {
            // Order matters: InitGrid copies the focused-row colour from gvTargetCp's selected-row
            // colour, so gvTargetCp must be configured first for the category grid to get the same
            // colour.
            InitGrid(gvTargetCp);
            InitGrid(gvTargetCodeType);
            toolTip.SetToolTip(buttonRight, "显示/隐藏分类");
            comboBoxTradeAccList.CustomDisplayText += ComboBoxTradeAccList_CustomDisplayText;
            comboBoxTradeAccList.EditValueChanged += ComboBoxTradeAccList_EditValueChanged;
            AttachEvent();
        }
        /// <summary>
        /// Applies the shared look and behaviour to a grid view: multi-select, no column menu, no
        /// group or find panel, no indicator column, and row, header and footer heights of 24
        /// pixels scaled by DPI.
        /// </summary>
        private void InitGrid(GridView gridView)
        {
            gridView.OptionsMenu.EnableColumnMenu = false;
            gridView.OptionsView.ShowIndicator = false;
            gridView.OptionsSelection.MultiSelect = true;
            gridView.OptionsView.ColumnAutoWidth = false;
            gridView.OptionsView.RowAutoHeight = false;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.FixedLineWidth = 1;
            // Keeps the focused row and its position stable when the bound entities change during
            // an edit, so the saved old value stays paired with the same row.
            gridView.OptionsBehavior.KeepFocusedRowOnUpdate = true;
            gridView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            gridView.OptionsFind.AllowFindPanel = false;
            gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            gridView.OptionsSelection.EnableAppearanceFocusedCell = true;
            gridView.Appearance.SelectedRow.BackColor = Color.FromArgb(64, 1, 115, 199);
            gridView.Appearance.FocusedRow.BackColor = gvTargetCp.Appearance.SelectedRow.BackColor;
            gridView.Appearance.FocusedCell.BackColor = Color.White;
            gridView.ColumnPanelRowHeight = (int)(24 * Win32Helper.ScaleY);
            gridView.FooterPanelHeight = (int)(24 * Win32Helper.ScaleY);
            gridView.RowHeight = (int)(24 * Win32Helper.ScaleY);
        }
        #endregion
        #region SetBinding
        private void SetBinding()
        {
            //同一批交易账户数据更新直接替换新对象，不再有老（无值）对象,不再需要判断对象是否为同一个，或ref绑定
            BindTradeAccounts(ViewModel.TradeAccList);
            // The grids bind directly to the view-model lists rather than through bs, so rows come
            // from those collections and the display-text handlers index into them by
            // ListSourceRowIndex.
            gdTargetCp.DataSource = ViewModel.TargetCpList;
            gdTargetCodeType.DataSource = ViewModel.TargetCodeTypeList;
            // All bindings use OnPropertyChanged, so a change in a control is written to the view
            // model at once instead of waiting for validation.
            comboBoxSingleTradeAcc.DataBindings.Add("DataSource", bs, "SingleTradeAccList", false, DataSourceUpdateMode.OnPropertyChanged);
            // Import, batch add, delete and clear are all enabled from IsNoLockCodeType, so
            // locking the categories freezes the instrument list.
            btnImport.DataBindings.Add("Enabled", bs, "IsNoLockCodeType", false, DataSourceUpdateMode.OnPropertyChanged);
            btnBatchAdd.DataBindings.Add("Enabled", bs, "IsNoLockCodeType", false, DataSourceUpdateMode.OnPropertyChanged);
            btnDel.DataBindings.Add("Enabled", bs, "IsNoLockCodeType", false, DataSourceUpdateMode.OnPropertyChanged);
            btnClear.DataBindings.Add("Enabled", bs, "IsNoLockCodeType", false, DataSourceUpdateMode.OnPropertyChanged);
            chkIsLockCodeType.DataBindings.Add("Checked", bs, "IsLockCodeType", false, DataSourceUpdateMode.OnPropertyChanged);
            npdPriceLever.DataBindings.Add("Value", bs, "SelectedPlaceOrderRuleValue", false, DataSourceUpdateMode.OnPropertyChanged);
            labelG.DataBindings.Add("Text", bs, "Unit", false, DataSourceUpdateMode.OnPropertyChanged);
            numericUpDownPY.DataBindings.Add("Value", bs, "PriceOffset", false, DataSourceUpdateMode.OnPropertyChanged);
            // DataSource is bound before SelectedValue so that the price-type list exists when the
            // selected value is applied.
            comboBoxPriceType.DataBindings.Add("DataSource", bs, "StockPriceTypes", false, DataSourceUpdateMode.OnPropertyChanged);
            comboBoxPriceType.DataBindings.Add("SelectedValue", bs, "OpenPlaceOrderPriceType", false, DataSourceUpdateMode.OnPropertyChanged);
            chkBeishu.DataBindings.Add("Checked", bs, "UsePlaceOrderRuleSetting", false, DataSourceUpdateMode.OnPropertyChanged);
            checkBoxOrderDlg.DataBindings.Add("Checked", bs, "IsShowOrderDialog", false, DataSourceUpdateMode.OnPropertyChanged);
            checkBoxTemplate.DataBindings.Add("Checked", bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
            // The template settings button is enabled only while template trading is enabled.
            btnMBSZ.DataBindings.Add("Enabled", bs, "EnableTemplate", false, DataSourceUpdateMode.OnPropertyChanged);
        }
        #endregion
        #region AttachEvent
        private void AttachEvent()
        {
            gvTargetCp.CustomColumnDisplayText += GvTargetCp_CustomColumnDisplayText;
            gvTargetCp.FocusedColumnChanged += GvTargetCp_FocusedColumnChanged;
            gvTargetCp.FocusedRowChanged += GvTargetCp_FocusedRowChanged;
            gvTargetCp.CellValueChanging += GvTargetCp_CellValueChanging;
            gvTargetCp.KeyDown += GvTargetCp_KeyDown;
            gvTargetCp.GotFocus += GvTargetCp_GotFocus;

            gvTargetCodeType.CustomColumnDisplayText += GvTargetCodeType_CustomColumnDisplayText;
            gvTargetCodeType.FocusedColumnChanged += GvTargetCodeType_FocusedColumnChanged;
            gvTargetCodeType.FocusedRowChanged += GvTargetCodeType_FocusedRowChanged;
            gvTargetCodeType.CellValueChanging += GvTargetCodeType_CellValueChanging;
            // The category grid uses the target grid's KeyDown handler, so Delete pressed there
            // deletes the rows selected in the target grid.
            gvTargetCodeType.KeyDown += GvTargetCp_KeyDown;
            gvTargetCodeType.GotFocus += GvTargetCodeType_GotFocus;

            chkIsLockCodeType.CheckedChanged += ChkIsLockCodeType_CheckedChanged;
            rdbtnMarketValue.CheckedChanged += PlaceOrderRuleType_CheckedChanged;
            rdBtnLevel.CheckedChanged += PlaceOrderRuleType_CheckedChanged;
            rdBtnBuy.CheckedChanged += BatchOrderType_CheckedChanged;
            rdBtnSell.CheckedChanged += BatchOrderType_CheckedChanged;
            rdBtnAdjustByCodeID.CheckedChanged += BatchOrderType_CheckedChanged;
            rdBtnAdjustByAccount.CheckedChanged += BatchOrderType_CheckedChanged;
            // Clicking an order-type radio calls CheckPlaceOrderType; CheckedChanged, attached
            // above, pushes the new type to the view model.
            foreach (RadioButton rdo in new RadioButton[] { rdBtnBuy, rdBtnSell, rdBtnAdjustByCodeID, rdBtnAdjustByAccount })
            {
                rdo.Click += delegate
                {
                    CheckPlaceOrderType();
                };
            }
            chkBeishu.Click += BtnBeishu_Click;
            btnSetting.Click += BtnSetting_Click;
            btnMBSZ.Click += BtnMBSZ_Click;
            this.btnImport.Click += BtnImport_Click;
            this.btnExport.Click += BtnExport_Click;
            this.btnBatchAdd.Click += BtnBatchAdd_Click;
            this.btnDel.Click += BtnDel_Click;
            this.btnClear.Click += BtnClear_Click;

            this.miAutoWeightCJE.Click += MiAutoWeightCJE_Click;

            this.buttonRight.Click += ButtonRight_Click;

            this.buttonPD.Click += ButtonPD_Click;
            // SelectionChangeCommitted fires only for a user choice, so when SelectTradeAccount
            // sets SelectedItem from code, no account command is raised.
            comboBoxSingleTradeAcc.SelectionChangeCommitted += ComboBoxTradeAccList_SelectionChangeCommitted;
        }
        #endregion
        /// <summary>
        /// 设置分类内容来源
        /// </summary>
        private void GvTargetCodeType_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Rows are looked up in the view-model list by source index. Out-of-range indexes,
            // such as those for the new-item row, keep the grid's default text.
            if (ViewModel == null || ViewModel.TargetCodeTypeList == null || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= ViewModel.TargetCodeTypeList.Count)
                return;
            var targetCodeTypeEntity = ViewModel.TargetCodeTypeList[e.ListSourceRowIndex];
            if (targetCodeTypeEntity == null) return;

            // Formats the numeric fields: F2 for weights and levers, P2 for the normalised weight
            // (0.25 shows as a percentage with two decimals), and F0 for market value (12345.6
            // shows as 12346). Any other field keeps the default text.
            switch (e.Column.FieldName)
            {
                case "Weight":
                    e.DisplayText = string.Format("{0:F2}", targetCodeTypeEntity.Weight);
                    break;
                case "NormalizedWeight":
                    e.DisplayText = string.Format("{0:P2}", targetCodeTypeEntity.NormalizedWeight);
                    break;
                case "BaseLever":
                    e.DisplayText = string.Format("{0:F2}", targetCodeTypeEntity.BaseLever);
                    break;
                case "Lever":
                    e.DisplayText = string.Format("{0:F2}", targetCodeTypeEntity.Lever);
                    break;
                case "MarketValue":
                    e.DisplayText = string.Format("{0:F0}", targetCodeTypeEntity.MarketValue);
                    break;
            }
        }
        private void GvTargetCodeType_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            SetTCTOldValue();
        }
        private void GvTargetCodeType_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            SetTCTOldValue();
        }
        /// <summary>
        /// Saves the focused category row's weight before an edit starts and updates the keyboard
        /// and read-only state for the focused column.
        /// </summary>
        private void SetTCTOldValue()
        {
            if (gvTargetCodeType.FocusedColumn == null) return;

            var targetCodeTypeEntity = gvTargetCodeType.GetRow(gvTargetCodeType.FocusedRowHandle) as TargetCodeTypeEntity;
            if (targetCodeTypeEntity == null) return;
            if (gvTargetCodeType.FocusedColumn == gridColCtWeight)
                saveOldCtWeight = targetCodeTypeEntity.Weight;

            // Only the Weight column can be edited in this grid. Focusing it turns off the
            // keyboard wizard and clears IsReadOnly; any other column does the reverse, which
            // makes CellValueChanging return early.
            if (gvTargetCodeType.FocusedColumn == gridColCtWeight)
                SetStatus(false, false);
            else
                SetStatus(true, true);
        }
        /// <summary>
        /// Sends live edits of a category weight to the view model. The handler can fire for each
        /// step of the spin editor, so each call passes the previous step's value as the old value.
        /// </summary>
        private void GvTargetCodeType_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (ViewModel == null || ViewModel.IsReadOnly || ViewModel.IsUpdating)
                return;
            // IsToCodeType works as an owner flag: null means no grid is updating, true means this
            // category grid owns the update, and false means the target grid does. An update
            // already driven from the target grid is ignored here.
            if (this.ViewModel.IsToCodeType == false)
                return;
            if (this.ViewModel.IsToCodeType == null)
                this.ViewModel.IsToCodeType = true;

            if (gvTargetCodeType.FocusedColumn == null) return;
            TargetCodeTypeEntity targetCodeTypeEntity = null;
            if (gvTargetCodeType.RowCount > 0)
                targetCodeTypeEntity = gvTargetCodeType.GetRow(e.RowHandle) as TargetCodeTypeEntity;
            if (targetCodeTypeEntity == null) return;
            double oldValue = 0;
            double newValue = 0;
            newValue = Convert.ToDouble(e.Value);
            // IsUpdating blocks both handlers while the view model rewrites rows in response to
            // this edit, so those changes do not come back in as new user edits.
            this.ViewModel.IsUpdating = true;

            if (gvTargetCodeType.FocusedColumn == gridColCtWeight)
            {
                targetCodeTypeEntity.Weight = newValue;
                oldValue = saveOldCtWeight;
                // Moves the saved value forward. For example, if the weight was 2 at focus and the
                // spinner goes to 2.5 and then 3, the view model receives old values of 2 and then
                // 2.5.
                saveOldCtWeight = targetCodeTypeEntity.Weight;
                this.ViewModel.UpdateTargetCodeTypeWeight(targetCodeTypeEntity, oldValue);
            }
            this.ViewModel.IsUpdating = false;
            // Releases ownership so the next edit in either grid can claim it.
            this.ViewModel.IsToCodeType = null;
        }
        /// <summary>
        /// Sends live edits of a target instrument's Weight or BaseLever to the view model along
        /// with the value before this step. It mirrors the category handler but claims ownership
        /// with IsToCodeType set to false.
        /// </summary>
        private void GvTargetCp_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (ViewModel == null) return;
            if (this.ViewModel.IsToCodeType == true)
                return;
            if (ViewModel.IsReadOnly || ViewModel.IsUpdating)
                return;
            if (this.ViewModel.IsToCodeType == null)
                this.ViewModel.IsToCodeType = false;
            if (gvTargetCp.FocusedColumn == null) return;
            TargetCpEntity targetCpe = null;
            if (gvTargetCp.RowCount > 0)
                targetCpe = gvTargetCp.GetRow(e.RowHandle) as TargetCpEntity;
            if (targetCpe == null) return;

            double oldValue = 0;
            double newValue = 0;
            newValue = Convert.ToDouble(e.Value);
            this.ViewModel.IsUpdating = true;

            if (gvTargetCp.FocusedColumn == gridColWeight)
            {
                targetCpe.Weight = newValue;
                // Records which row is being edited before the change call, for the view model's
                // use during the update.
                this.ViewModel.CurrUpdateTargetCpe = targetCpe;
                oldValue = saveOldWeight;
                saveOldWeight = targetCpe.Weight;
                this.ViewModel.ChangeTargetCpWeight(targetCpe, oldValue);
            }
            else if (gvTargetCp.FocusedColumn == gridColBaseLever)
            {
                targetCpe.BaseLever = newValue;
                this.ViewModel.CurrUpdateTargetCpe = targetCpe;
                oldValue = saveOldBaseLever;
                saveOldBaseLever = targetCpe.BaseLever;
                this.ViewModel.ChangeTargetCpBaseLever(targetCpe, oldValue);
            }
            this.ViewModel.IsUpdating = false;
            this.ViewModel.IsToCodeType = null;
        }
        private void GvTargetCp_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            SetCpOldValue();
        }
        private void GvTargetCp_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            SetCpOldValue();
        }
        /// <summary>
        /// 更新当前权重或杠杆
        /// </summary>
        private void SetCpOldValue()
        {
            if (gvTargetCp.FocusedColumn == null) return;

            var targetCpe = gvTargetCp.GetRow(gvTargetCp.FocusedRowHandle) as TargetCpEntity;
            if (targetCpe == null) return;

            if (gvTargetCp.FocusedColumn == gridColWeight)
            {
                saveOldWeight = targetCpe.Weight;
            }
            else if (gvTargetCp.FocusedColumn == gridColBaseLever)
            {
                saveOldBaseLever = targetCpe.BaseLever;
            }

            if (gvTargetCp.FocusedColumn == gridColWeight || gvTargetCp.FocusedColumn == gridColBaseLever)
                SetStatus(false, false);
            else
                SetStatus(true, true);
        }
        /// <summary>
        /// 设置交易类别
        /// </summary>
        private void CheckPlaceOrderType()
        {

        }
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            ShowSaveDlg();
        }
        /// <summary>
        /// Reacts only to the radio that became checked; the one that was unchecked also raises
        /// CheckedChanged but returns at the Checked test.
        /// </summary>
        private void BatchOrderType_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radio = sender as RadioButton;
            if (radio == null || !radio.Checked || ViewModel == null)
                return;
            // isChecking stays true during the assignment, so a call back into
            // SetSelectedBatchOrderType does nothing.
            isChecking = true;
            if (radio.Equals(rdBtnBuy))
                ViewModel.SelectedBatchOrderType = BatchOrderType.Open;
            else if (radio.Equals(rdBtnSell))
                ViewModel.SelectedBatchOrderType = BatchOrderType.Cover;
            else if (radio.Equals(rdBtnAdjustByCodeID))
                ViewModel.SelectedBatchOrderType = BatchOrderType.AdjustByCodeID;
            else if (radio.Equals(rdBtnAdjustByAccount))
                ViewModel.SelectedBatchOrderType = BatchOrderType.AdjustByAccount;
            isChecking = false;
        }
        private void ChkIsLockCodeType_CheckedChanged(object sender, EventArgs e)
        {
            if (ViewModel == null) return;
            // Locking the categories also makes the category Weight column read-only, in addition
            // to the button bindings in SetBinding.
            gridColCtWeight.OptionsColumn.ReadOnly = chkIsLockCodeType.Checked;
        }
        /// <summary>
        /// Maps the market-value and lever radios to the view model's volume rule, using the same
        /// isChecking guard as the order-type handler.
        /// </summary>
        private void PlaceOrderRuleType_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radio = sender as RadioButton;
            if (radio == null || !radio.Checked || ViewModel == null)
                return;
            isChecking = true;
            if (radio.Equals(rdbtnMarketValue))
                ViewModel.SelectedPlaceOrderRuleType = ETraderVolumeRule.MarketValue;
            else if (radio.Equals(rdBtnLevel))
                ViewModel.SelectedPlaceOrderRuleType = ETraderVolumeRule.Lever;
            isChecking = false;
        }
        #region event
        private void ComboBoxTradeAccList_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            if (ViewModel != null)
            {
                // The closed editor shows the view model's summary of the selected accounts
                // instead of the default list of checked items.
                e.DisplayText = ViewModel.SelectedTradeInfo;
            }
        }
        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            if (ViewModel == null) return;
            // Each change to the checked accounts goes through the view model's
            // CheckTradeAccountCmd.
            ViewModel.CheckTradeAccountCmd.Execute(null);
        }
        /// <summary>
        /// Delete removes the selected target rows, Ctrl combinations are ignored, and other keys
        /// open the goods-search wizard only while isShowKeyboardWizard is true.
        /// </summary>
        private void GvTargetCp_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                DelTargetCp();
                e.Handled = true;
            }
            else if (e.Modifiers == Keys.Control)
            {

            }
            else
            {
                if (isShowKeyboardWizard)
                    e.Handled = ClientHelper.ShowInsertGoodsTactic(e, ESearchType.TradeGoods, InsertGoodsService_Inserted, false, false, false);
            }
        }
        private void GvTargetCp_GotFocus(object sender, EventArgs e)
        {
            isShowKeyboardWizard = true;
        }
        /// <summary>
        /// Only the first inserted item is added when the wizard returns several.
        /// </summary>
        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count >= 1)
            {
                var codeID = e.InsertGoodsItems.FirstOrDefault().CodeID.nCodeID.GetCodeID();
                ViewModel.InsertGoods(codeID);
            }
        }
        private void GvTargetCp_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (this.ViewModel == null || this.ViewModel.TargetCpList == null || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= this.ViewModel.TargetCpList.Count)
                return;

            var targetCpEntity = this.ViewModel.TargetCpList[e.ListSourceRowIndex];
            if (targetCpEntity == null) return;
            switch (e.Column.FieldName)
            {
                case "Weight":
                    e.DisplayText = string.Format("{0:F2}", targetCpEntity.Weight);
                    break;
                case "NormalizedWeight":
                    e.DisplayText = string.Format("{0:P2}", targetCpEntity.NormalizedWeight);
                    break;
                case "BaseLever":
                    e.DisplayText = string.Format("{0:F2}", targetCpEntity.BaseLever);
                    break;
                case "Lever":
                    e.DisplayText = string.Format("{0:F2}", targetCpEntity.Lever);
                    break;
                case "MarketValue":
                    e.DisplayText = string.Format("{0:F0}", targetCpEntity.MarketValue);
                    break;
                case "Direct":
                    e.DisplayText = CommonHelper.GetWeightDirectStr(targetCpEntity.Direct, true);
                    break;
            }
        }
        private void GvTargetCodeType_GotFocus(object sender, EventArgs e)
        {
            isShowKeyboardWizard = true;
        }
        /// <summary>
        /// Runs on Click, after the check state has toggled, so the account settings open only when
        /// the box has just been checked.
        /// </summary>
        private void BtnBeishu_Click(object sender, EventArgs e)
        {
            if (chkBeishu.Checked)
                ViewModel?.ShowAccountTradeSettingsCmd.Execute(null);
        }
        private void BtnSetting_Click(object sender, EventArgs e)
        {
            // Sets a single true parameter on the shared module item before opening the
            // multi-account trade settings.
            BriviVik.Common.ModuleItemConstant.MutiAccTradeSettings.Parameters = new object[] { true };
            ServiceLocator.Current.GetInstance<IModuleService>().ShowSysSettings(BriviVik.Common.ModuleItemConstant.MutiAccTradeSettings);
        }
        private void BtnMBSZ_Click(object sender, EventArgs e)
        {
            if (ViewModel == null)
                return;
            ViewModel.TemplateSettingCommand.Execute(null);
        }
        private void BtnImport_Click(object sender, EventArgs e)
        {
            ImportExportData(ExportType.Import);
        }
        private void BtnExport_Click(object sender, EventArgs e)
        {
            ImportExportData(ExportType.Export);
        }
        /// <summary>
        /// Opens a modal contract tree. Only an OK result with at least one checked code adds
        /// instruments; each code is wrapped in a BoCP and the whole batch is sent to
        /// AddDefineWeight.
        /// </summary>
        private void BtnBatchAdd_Click(object sender, EventArgs e)
        {
            var codeTreeView = new ContractTree(true);

            FormOptions frmoption = new FormOptions("商品选择")
            {
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                PressEscKeyToClose = false,
                FormSize = new System.Drawing.Size(480, 500),
                ShowDialog = true,
                Owner = ClientHelper.GetOwnerForm(this),
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(codeTreeView, frmoption) == DialogResult.OK)
            {
                if (codeTreeView.CheckedCodeIDList != null && codeTreeView.CheckedCodeIDList.Count > 0)
                {
                    if (ViewModel != null)
                    {
                        List<BoCP> cpCodes = new List<BoCP>();
                        foreach (var it in codeTreeView.CheckedCodeIDList)
                        {
                            cpCodes.Add(new BoCP() { BoCodeID = it });
                        }
                        viewModel.AddDefineWeight(cpCodes);
                    }
                }
            }
        }
        private void BtnDel_Click(object sender, EventArgs e)
        {
            DelTargetCp();
        }

        private void BtnClear_Click(object sender, EventArgs e)
        {
            if (ViewModel == null || ViewModel.TradeAccList == null)
                return;
            // Collects the code of every target row and removes them all without a confirmation
            // message.
            var codeIDList = ViewModel.TargetCpList.Select(it => it.CodeID).ToList<torsafen.NativeCodeID>();
            ViewModel.DelCpWithoutMsg(codeIDList);
        }
        /// <summary>
        /// 股票自动调整权重
        /// </summary>
        private void MiAutoWeightCJE_Click(object sender, EventArgs e)
        {
            if (ViewModel == null)
                return;
            ViewModel.AutoWeightCJECmd.Execute(null);
        }
        private void MiAutoWeightCCE_Click(object sender, EventArgs e)
        {
            if (ViewModel == null)
                return;
            ViewModel.AutoWeightCCECmd.Execute(null);
        }


        private void ButtonRight_Click(object sender, EventArgs e)
        {
            ShowCodeType();
        }
        /// <summary>
        /// Toggles the category panel and its arrow, then recomputes the host form size for the new
        /// width.
        /// </summary>
        private void ShowCodeType()
        {
            panelCodeType.Visible = !panelCodeType.Visible;
            buttonRight.Text = panelCodeType.Visible ? "<" : ">";
            ResetFormSize();
        }
        /// <summary>
        /// Sets the panel's visibility from outside together with explicit minimum and current
        /// sizes. It does nothing when the panel is already in the requested state.
        /// </summary>
        public void CheckResetCodeTypeVisible(bool bShow, Size mini, Size size)
        {
            if (panelCodeType.Visible == bShow)
                return;
            panelCodeType.Visible = bShow;
            buttonRight.Text = bShow ? "<" : ">";
            MinimumSize = mini;
            Size = size;
        }
        public bool IsCodeTypeShowing
        {
            get {
                // Reads the state from the arrow text, so every place that changes the panel's
                // visibility must update buttonRight.Text as well.
                return buttonRight.Text == "<";
            }
        }
        /// <summary>
        /// 恢复窗口大小
        /// </summary>
        public void ResetFormSize()
        {
            // Sizes the host form from the module's default size. MDI children and controls with
            // no host form are left alone.
            Form form = Form;
            if (form == null || form.IsMdiChild) return;
            // When the category panel is hidden, its width is subtracted. For example, with a
            // module width of 1030 and a panel width of 370, the initial width is 660. The minimum
            // width always leaves out the panel, and both sizes are DPI-scaled.
            float width = panelCodeType.Visible ? ModuleItemInfo.Width : ModuleItemInfo.Width - panelCodeType.Width;
            int height = ModuleItemInfo.Height;
            Size minSize = Win32Helper.DpiSize(ModuleItemInfo.Width - panelCodeType.Width, ModuleItemInfo.Height);
            Size initSize = Win32Helper.DpiSize(width, height);
            if (form != null) FormExtentions.ResetFormSize(form, initSize, minSize);
        }
        private void MiAutoWeightCJECCE_Click(object sender, EventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.AutoWeightCJECCECmd.Execute(null);
        }
        private void ButtonPD_Click(object sender, EventArgs e)
        {
            if (ViewModel == null)
                return;
            ViewModel.BatchPlaceOrderCmd.Execute(null);
        }
        /// <summary>
        /// Changes the displayed account only when the user picks an item other than the current
        /// one.
        /// </summary>
        private void ComboBoxTradeAccList_SelectionChangeCommitted(object sender, EventArgs e)
        {
            TradeAccountEntity model = comboBoxSingleTradeAcc.SelectedItem as TradeAccountEntity;
            if (model == null)
                return;
            if (ViewModel.SelectSingleTradeAcc != model)
                ViewModel.SelecteTradeAccCmd.Execute(model);
        }
        #endregion

        /// <summary>
        /// Asks for a CSV file name, using the dialog kind that matches the export type. A
        /// cancelled dialog gives an empty name and nothing happens; otherwise the view model
        /// imports or exports the file.
        /// </summary>
        public void ImportExportData(ExportType exportType)
        {
            if (ViewModel == null) return;

            var fileName = ClientHelper.GetFileDialogFileName("目标品种设置", "csv", "*.csv|*.csv|所有(*.*)|*.*",
                exportType);
            if (!string.IsNullOrEmpty(fileName))
            {
                switch (exportType)
                {
                    case ExportType.Import :
                        ViewModel.ImportCsv(fileName);
                        break;
                    case ExportType.Export:
                        ViewModel.ExportCsv(fileName);
                        break;
                }
            }
        }

        /// <summary>
        /// Removes the rows selected in the target grid without a message. With no selection, an
        /// empty list is passed on.
        /// </summary>
        private void DelTargetCp()
        {
            if (ViewModel == null)
                return;
            var codeIDList = new List<torsafen.NativeCodeID>();
            var targetCps = GetSelectedTargetCps();
            if (targetCps != null)
            {
                foreach (TargetCpEntity targetCpEntity in targetCps)
                {
                    codeIDList.Add(targetCpEntity.CodeID);
                }
            }
            ViewModel.DelCpWithoutMsg(codeIDList);
        }

        /// <summary>
        /// Turns the selected row handles into entities and skips handles that do not map to a
        /// TargetCpEntity.
        /// </summary>
        public IList<TargetCpEntity> GetSelectedTargetCps()
        {
            IList<TargetCpEntity> targetCps = new List<TargetCpEntity>();
            foreach (var handle in gvTargetCp.GetSelectedRows())
            {
                var targetCp = gvTargetCp.GetRow(handle) as TargetCpEntity;
                if (targetCp != null)
                    targetCps.Add(targetCp);
            }
            return targetCps;
        }

        public void ReloadData(List<torsafen.NativeCodeID> codeIDList)
        {
            if (ViewModel == null || codeIDList == null)
                return;
            // Duplicate codes are dropped before loading, so each code is loaded once.
            var codeidList = codeIDList.Distinct().ToList<torsafen.NativeCodeID>();
            this.ViewModel.LoadTargetCpList(codeidList);
        }
        /// <summary>
        /// Sets the keyboard wizard and the view model's read-only flag together; the grid edit
        /// handlers return while IsReadOnly is true.
        /// </summary>
        private void SetStatus(bool isShowKeyboard, bool isReadOnly)
        {
            if (ViewModel == null)
                return;
            isShowKeyboardWizard = isShowKeyboard;
            ViewModel.IsReadOnly = isReadOnly;
        }
        /// <summary>
        /// 清除占用资源
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
        }
        /// <summary>
        /// 绑定交易账户数据
        /// </summary>
        /// <param name="tradeAccList"></param>
        public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList)
        {
            // Rebuilds the checked account list. BeginUpdate and EndUpdate batch the changes, and
            // a cleaned-up view model or a null list leaves the current items in place.
            if (ViewModel == null || ViewModel.IsCleaned || tradeAccList == null)
                return;

            comboBoxTradeAccList.Properties.Items.BeginUpdate();
            comboBoxTradeAccList.Properties.Items.Clear();
            foreach (var tradeAccEntity in tradeAccList)
            {
                // An account is checked only if it is both marked checked and enabled; disabled
                // accounts are added but cannot be toggled.
                comboBoxTradeAccList.Properties.Items.Add(tradeAccEntity, tradeAccEntity.TradeId, tradeAccEntity.IsChecked && tradeAccEntity.IsEnabled ? CheckState.Checked : CheckState.Unchecked, tradeAccEntity.IsEnabled);
            }
            comboBoxTradeAccList.Properties.Items.EndUpdate();
        }
        /// <summary>
        /// 更新显示内容
        /// </summary>
        public void UpdateDisplayText()
        {
            comboBoxTradeAccList.Refresh();
        }


        /// <summary>
        /// 改变top spinEdit mask
        /// </summary>
        public void ChangedPorSpinEditMask()
        {
            if (ViewModel == null)
                return;
            // Market value is shown as a whole number and lever with three decimals; any other
            // rule keeps the current setting.
            switch (ViewModel.SelectedPlaceOrderRuleType)
            {
                case ETraderVolumeRule.MarketValue:
                    npdPriceLever.DecimalPlaces = 0;
                    break;
                case ETraderVolumeRule.Lever:
                    npdPriceLever.DecimalPlaces = 3;
                    break;
            }
        }
        /// <summary>
        /// 重新计算合计
        /// </summary>
        public void UpdateTargetCpSummary()
        {
            // Recomputes the footer sums once the view model has changed rows without going
            // through the grid editor.
            if (gvTargetCp.DataSource == null) return;

            gvTargetCp.UpdateTotalSummary();
        }

        /// <summary>
        ///重新计算合计
        /// </summary>
        public void UpdateTargetCodeTypeSummary()
        {
            if (gvTargetCodeType.DataSource == null) return;

            gvTargetCodeType.UpdateTotalSummary();
        }
        //-------------------------------------------Ext
        public void FocuseToView()
        {
            var form = Form;
            if (form != null)
                form.Activate();
        }
        /// <summary>
        /// 设置交易类型
        /// </summary>
        /// <param name="batchOrderType"></param>
        public void SetSelectedBatchOrderType(BatchOrderType batchOrderType)
        {
            // Setting Checked raises CheckedChanged, which writes the type back to the view model.
            // The isChecking test stops this call while such a write is already under way.
            if (isChecking) return;
            switch (batchOrderType)
            {
                case BatchOrderType.AdjustByCodeID:
                    rdBtnAdjustByCodeID.Checked = true;
                    break;
                case BatchOrderType.AdjustByAccount:
                    rdBtnAdjustByAccount.Checked = true;
                    break;
                case BatchOrderType.Open:
                    rdBtnBuy.Checked = true;
                    break;
                case BatchOrderType.Cover:
                    rdBtnSell.Checked = true;
                    break;
            }
        }
        /// <summary>
        /// 设置算法交易类别
        /// </summary>
        /// <param name="placeOrderRuleType"></param>
        public void SetPlaceOrderRuleType(ETraderVolumeRule placeOrderRuleType)
        {
            if (isChecking) return;
            switch (placeOrderRuleType)
            {
                // Both radios are set explicitly, so the result does not depend on grouping
                // between them.
                case ETraderVolumeRule.MarketValue:
                    rdbtnMarketValue.Checked = true;
                    rdBtnLevel.Checked = false;
                    break;
                case ETraderVolumeRule.Lever:
                    rdbtnMarketValue.Checked = false;
                    rdBtnLevel.Checked = true;
                    break;
            }
        }
        /// <summary>
        /// 更新交易账户
        /// </summary>
        /// <param name="tradeAccountEntity"></param>
        /// <param name="isRomove"></param>
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            // May be called from a non-UI thread. BeginInvoke queues the work on the UI thread
            // without waiting, so the cleaned-up check is repeated inside the delegate, which runs
            // later.
            if (!IsHandleCreated || IsDisposed)
                return;
            BeginInvoke(new Action(delegate
            {
                if (ViewModel == null || ViewModel.IsCleaned)
                    return;
                ViewModel.UpdateTradeAccountData(tradeAccountEntity, isRomove);
            }));
        }
        /// <summary>
        ///  隐藏交易确认框
        /// </summary>
        public void HideConfirmPlaceOrder()
        {
            // Setting DialogResult closes the modal confirmation dialog, so its ShowDialog call
            // returns OK.
            if (confirmPlaceOrderWin != null)
                confirmPlaceOrderWin.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 显示账户多交易设置窗口
        /// </summary>
        public void ShowAccountUserDefMultiple()
        {
            // Creates the account multiple-settings popup on first use and shows it above and to
            // the right of the multiple checkbox.
            if (accountUserDefMultiple == null)
            {
                accountUserDefMultiple = new AccountUserDefMultiple(EShowTradeAccountMode.Stock | EShowTradeAccountMode.Future) { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
                accountUserDefMultiple.ResetSize();
                popupAccMultiple = new Popup(accountUserDefMultiple);
                popupAccMultiple.DefaultDropDownDirection = ToolStripDropDownDirection.AboveRight;
            }
            accountUserDefMultiple.ResetSize();
            popupAccMultiple.Show(chkBeishu, new Rectangle(0, -2, 0, 0));
            accountUserDefMultiple.SetFocus();
        }
        /// <summary>
        /// 显示批量交易确认框
        /// </summary>
        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane)
        {
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            // The service returns the dialog's content control through the out parameter;
            // UpdateTotalSummary uses it while the dialog is open.
            confirmPlaceOrderWin = service.ShowConfirmPlaceOrder(viewModel, placeOrderPane, out confirmOrderUc);
            confirmPlaceOrderWin.Closed += (o, e) => { confirmPlaceOrderWin = null; };
            // Blocks until the dialog closes and returns true only for an OK result; this method
            // never returns null.
            return confirmPlaceOrderWin.ShowDialog() == DialogResult.OK;
        }
        /// <summary>
        /// 更新下单页面的订单汇总信息
        /// </summary>
        public void UpdateTotalSummary()
        {
            confirmOrderUc?.UpdateDgTotalSummary();
        }
        /// <summary>
        /// 选择交易账户
        /// </summary>
        /// <param name="tradeAccount"></param>
        public void SelectTradeAccount(TradeAccountEntity tradeAccount)
        {
            if (!IsHandleCreated || IsDisposed)
                return;
            // A call from another thread is re-run on the UI thread with Invoke, which waits for
            // it to finish before returning.
            if (InvokeRequired)
            {
                Invoke(new Action(() => { SelectTradeAccount(tradeAccount); }));
                return;
            }
            if (comboBoxSingleTradeAcc.SelectedItem != tradeAccount)
                comboBoxSingleTradeAcc.SelectedItem = tradeAccount;
        }

        /// <summary>
        /// 刷新全部的显示文本
        /// </summary>
        public void RefreshDiaplayText()
        {
            comboBoxTradeAccList.Refresh();
        }
        /// <summary>
        /// 获取选中的交易账户
        /// </summary>
        /// <param name="tradeAccList"></param>
        /// <returns></returns>
        public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList)
        {
            // When the checked list has no items yet, the given list is returned as it stands.
            // Otherwise only items that are both checked and enabled are returned, each marked
            // IsChecked; unchecked items are not cleared.
            if (comboBoxTradeAccList.Properties.Items.Count == 0 && tradeAccList != null)
                return tradeAccList;
            var selectedTradeAccList = new List<TradeAccountEntity>();
            foreach (var item in comboBoxTradeAccList.Properties.Items)
            {
                var listItem = item as CheckedListBoxItem;
                if (listItem != null && listItem.CheckState == CheckState.Checked && listItem.Enabled)
                {
                    var tradeAcc = listItem.Value as TradeAccountEntity;
                    tradeAcc.IsChecked = true;
                    selectedTradeAccList.Add(tradeAcc);
                }
            }
            return selectedTradeAccList;
        }

        /// <summary>
        /// 显示保存提示框
        /// </summary>
        private void ShowSaveDlg()
        {
            // Offers the CSV export only when there is at least one target row; Yes opens the
            // export file dialog.
            if (ViewModel == null || ViewModel.TargetCpList.Count <= 0)
                return;
            if (MessageBox.Show(string.Format("{0}", "是否导出目标品种数据？"), Resources.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) ==
                DialogResult.Yes)
            {
                ImportExportData(ExportType.Export);
            }
        }
        #region NotImplemented


        /// <summary>
        /// 订阅行情
        /// </summary>
        /// <param name="tickEntitys"></param>
        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
        }
        public void ShowAccPositionList(bool isShow)
        {
        }

        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
        }

        #endregion
    }
}
