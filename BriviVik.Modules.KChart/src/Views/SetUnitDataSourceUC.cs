/*
 * Lets the user edit a list of goods items in a grid and set the period, sample range, price
 * adjustment, chart data range and time-split options through data-bound controls. The constructor
 * creates the view model, and the first Load binds the controls through five BindingSources. It
 * also hands the view model four callbacks, with which the model refreshes the grid, moves the
 * current row, repaints period text and resets the radio pairs. Grid current-row and selection
 * changes flow back to the view model, and buttons forward to its commands; OK runs OkCommand
 * before closing the form. Cleanup does its work once: it disposes the bindings, closes the view
 * model, clears the callbacks and nulls ViewModel, which the flag-combo handler and
 * RefreshShowEndEnable check for.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.TradeUnit;
using BriviVik.Entities;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// Panel for editing the instrument list of a trading unit and the period, range and chart-data
    /// settings of the selected instrument. It binds to SetUnitDataSourceViewModel, which it
    /// creates itself.
    /// </summary>
    public class SetUnitDataSourceUC: BaseUserControl
    {
        #region Fields
        /// <summary>
        /// Wraps the view model itself and feeds the Enabled and Text bindings of the settings
        /// panel and the list buttons.
        /// </summary>
        private BindingSource m_bsVM = new BindingSource();
        /// <summary>
        /// Feeds the period combo and the N value box from the term settings object.
        /// </summary>
        private BindingSource m_bsTerm = new BindingSource();
        /// <summary>
        /// Feeds the sample count, start date and end date controls from the range setting object.
        /// </summary>
        private BindingSource m_bsRange = new BindingSource();
        /// <summary>
        /// Feeds the price adjustment, data range, CC and time-split controls.
        /// </summary>
        private BindingSource m_bsChartData = new BindingSource();
        /// <summary>
        /// Sits between GoodsItems and the grid, so the grid's current row and m_bsGoods.Current
        /// move together.
        /// </summary>
        private BindingSource m_bsGoods = new BindingSource();

        /// <summary>
        /// Set by the first Cleanup so that later calls return at once instead of disposing again
        /// and calling into a ViewModel that is already null.
        /// </summary>
        private bool m_unload = false;
        /// <summary>
        /// Set after the first Load. Adding the same bindings a second time would throw, because
        /// WinForms rejects two bindings to one property.
        /// </summary>
        private bool m_loaded = false;
        #endregion

        /// <summary>
        /// Assigned in the constructor and set to null by Cleanup; the private setter keeps callers
        /// from swapping it.
        /// </summary>
        public SetUnitDataSourceViewModel ViewModel { get; private set; }

        /// <summary>
        /// The view model exists from construction, but no binding is made until the first Load.
        /// </summary>
        public SetUnitDataSourceUC()
        {
            InitializeComponent();
            BriviVik.Modules.Common.ClientHelper.InitGridView(dgvGoods, enableSetTip:true);

            var goodsSettingService = ServiceLocator.Current.GetInstance<IGoodsSettingService>();

            // The DataRangeSettingViewModel is resolved from the service locator, while the view
            // model wrapping it is created new for each control.
            ViewModel = new SetUnitDataSourceViewModel(ServiceLocator.Current.GetInstance<DataRangeSettingViewModel>(), goodsSettingService);
            ControlAppearance.ControlAutoSize(this);
        }

        //绑定数据源
        private  void BindData()
        {
            m_bsVM.DataSource = ViewModel;
            // Each binding source captures the object reached through this path at bind time. If
            // the view model later replaces that object, the bindings keep the old one.
            m_bsTerm.DataSource = ViewModel.DataRangeSettingViewModel.GoodsDataRangeSettingViewModel.GoodsTermSettingViewModel;
            m_bsRange.DataSource = ViewModel.DataRangeSettingViewModel.GoodsDataRangeSettingViewModel.GoodsRangeSettingViewModel.DataRangeSetting;
            m_bsChartData.DataSource = ViewModel.DataRangeSettingViewModel.KChartGoodsDataSetting;
            m_bsGoods.DataSource = ViewModel.GoodsItems;

            // With generation off, the grid shows only the three designer columns, bound to
            // GoodsCode, GoodsName and TermDesc.
            dgvGoods.AutoGenerateColumns = false;
            dgvGoods.DataSource = m_bsGoods;

            // These callbacks let the view model drive the grid. Cleanup clears them so the model
            // can't call into a disposed control.
            ViewModel.RefreshGoodsAction = RefreshGoodsItems;
            ViewModel.RefreshRadioButtonAction = ResetRadioButtons;
            ViewModel.SetCurrentGoodsAction = SetCurrentGoods;
            ViewModel.RefreshTermsAction = RefreshTerms;

            // The list is assigned before the SelectedValue binding so that the initial
            // CurrentTerm can be matched against the items' Key values. The designer sets
            // ValueMember to Key and DisplayMember to Value.
            cmbTerm.DataSource = ViewModel.DataRangeSettingViewModel.GoodsDataRangeSettingViewModel.GoodsTermSettingViewModel.Terms;
            cmbTerm.DataBindings.Add("SelectedValue", m_bsTerm, "CurrentTerm", false, DataSourceUpdateMode.OnPropertyChanged);

            // Values outside the designer limits of 1 to 86400 are rejected by NumericUpDown. The
            // same applies to nudSample below, which accepts 1 to 99999999.
            nudNValue.DataBindings.Add("Value", m_bsTerm, "CurrentNValue", false, DataSourceUpdateMode.OnPropertyChanged);
            // Never makes this one-way: the control reads EnableNValue and writes nothing back.
            nudNValue.DataBindings.Add("Enabled", m_bsTerm, "EnableNValue", false, DataSourceUpdateMode.Never);

            nudSample.DataBindings.Add("Value", m_bsRange, "SampleValue", false, DataSourceUpdateMode.OnPropertyChanged);
            // Enabled follows the radio button, not the model. Only rbDate is bound, and rbSample
            // changes only because both sit in the same container.
            nudSample.DataBindings.Add("Enabled", rbSample, "Checked", false, DataSourceUpdateMode.Never);

            // Only the date option is bound. When IsRangeDate is false, rbDate is unchecked but
            // nothing checks rbSample, so ResetRadioButtons sets the pair explicitly.
            rbDate.DataBindings.Add("Checked", m_bsRange, "IsRangeDate", false, DataSourceUpdateMode.OnPropertyChanged);
            dtpStartDate.DataBindings.Add("Value", m_bsRange, "SampleStartDate", false, DataSourceUpdateMode.OnPropertyChanged);
            // Enabled is bound to another control, so the date picker follows rbDate as soon as
            // its Checked value changes.
            dtpStartDate.DataBindings.Add("Enabled", rbDate, "Checked", false, DataSourceUpdateMode.Never);
            // The check box is enabled only while the date option is checked, through the binding
            // on the next line.
            ckbEnableEnd.DataBindings.Add("Checked", m_bsRange, "EnableSampleEndDate", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbEnableEnd.DataBindings.Add("Enabled", rbDate, "Checked", false, DataSourceUpdateMode.Never);
            dtpEndDate.DataBindings.Add("Value", m_bsRange, "SampleEndDate", false, DataSourceUpdateMode.OnPropertyChanged);
            // The end date's Enabled comes from the model's IsEndDate, not directly from
            // ckbEnableEnd.
            dtpEndDate.DataBindings.Add("Enabled", m_bsRange, "IsEndDate", false, DataSourceUpdateMode.Never);

            // Only the adjusted option is bound. rbNoFormerRights is set by ResetRadioButtons and
            // by radio grouping.
            rbPreFormerRights.DataBindings.Add("Checked", m_bsChartData, "FormerRights", false, DataSourceUpdateMode.OnPropertyChanged);
            cmbKChartDataRange.DataSource = ViewModel.DataRangeSettingViewModel.KChartDataRanges;
            // EKChartDataRange receives the Key of the selected KChartDataRanges entry.
            cmbKChartDataRange.DataBindings.Add("SelectedValue", m_bsChartData, "eKChartDataRange", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbCCStart.DataBindings.Add("Checked", m_bsChartData, "EnableCC", false, DataSourceUpdateMode.OnPropertyChanged);

            rbKCutTradeTime.DataBindings.Add("Checked", m_bsChartData, "EnableKCutTradeTime", false, DataSourceUpdateMode.OnPropertyChanged);
            // Disabling this panel also disables the flag combo and the show-end check box inside
            // it.
            tlpKCutTradeTime.DataBindings.Add("Enabled", rbKCutTradeTime, "Checked", false, DataSourceUpdateMode.Never);
            // The combo has no SelectedValue binding. The flag is kept in step by index through
            // ResetRadioButtons and the SelectedIndexChanged handler.
            cmbKCutTradeTimeFlag.DataSource = ViewModel.DataRangeSettingViewModel.KCutTradeTimeFlags;
            // The check box is clickable only when its panel is enabled and RefreshShowEndEnable
            // has also enabled it.
            ckbKCutShowEndTime.DataBindings.Add("Checked", m_bsChartData, "EnableKCutShowEndTime", false, DataSourceUpdateMode.OnPropertyChanged);

            // When EnableUserChange is false, this panel and every settings control in it are
            // disabled.
            tableLayoutPanel5.DataBindings.Add("Enabled", m_bsVM, "EnableUserChange", false, DataSourceUpdateMode.Never);
            btBatchApply.DataBindings.Add("Text", m_bsVM, "BatchSettingStr", false, DataSourceUpdateMode.Never);

            // These buttons change only when the view model reports a change to the bound
            // properties.
            btRemove.DataBindings.Add("Enabled", m_bsVM, "IsCanDelete", false, DataSourceUpdateMode.Never);
            btMoveUp.DataBindings.Add("Enabled", m_bsVM, "IsCanMoveUp", false, DataSourceUpdateMode.Never);
            btMoveDown.DataBindings.Add("Enabled", m_bsVM, "IsCanMoveDown", false, DataSourceUpdateMode.Never);
        }

        //加载控件数据
        private  void LoadControls()
        {
            // No bindings are made while the control is hosted by the designer.
            if (!DesignMode)
            {
                BindData();
            }

            // Gives each radio pair, and the flag combo, a state that matches the model before any
            // handler is attached.
            ResetRadioButtons();

            // Subscribed last so that assigning DataSource and the initial index in
            // ResetRadioButtons does not write a value back into the model.
            cmbKCutTradeTimeFlag.SelectedIndexChanged += CmbKCutTradeTimeFlag_SelectedIndexChanged;          
        }

        #region Refresh
        /// <summary>
        /// Called by the view model through RefreshGoodsAction.
        /// </summary>
        private void RefreshGoodsItems() 
        {
            // Rereads the whole list so the grid rows match after the view model adds, removes or
            // reorders items.
            m_bsGoods.CurrencyManager.Refresh();
        }

        /// <summary>
        /// Called through SetCurrentGoodsAction. Column 0 is the goods code column.
        /// </summary>
        private void SetCurrentGoods(int nRowIndex)
        {
            // Out-of-range indexes are ignored, for example -1 when the list is empty.
            if(nRowIndex >= 0 && nRowIndex < dgvGoods.RowCount) 
            {
                // Moving the current cell raises CurrentCellChanged, which passes the new row back
                // to the view model as CurrentGoods.
                dgvGoods.CurrentCell = dgvGoods.Rows[nRowIndex].Cells[0];
            }
        }

        /// <summary>
        /// Called through RefreshTermsAction. A repaint rereads TermDesc for the visible rows.
        /// </summary>
        private void RefreshTerms()
        {
            // Only repaints, so a changed period description shows up without rebinding.
            dgvGoods.Refresh();
        }

        /// <summary>
        /// Called once at load and again through RefreshRadioButtonAction.
        /// </summary>
        private  void ResetRadioButtons()
        {
            // Checking one button of a pair unchecks the other, because each pair shares a
            // container. This holds for tableLayoutPanel6, tableLayoutPanel5 and
            // tableLayoutPanel7. For example, if IsRangeDate is false, checking rbSample unchecks
            // rbDate. The binding then writes false back, which matches the model.
            if (ViewModel.DataRangeSettingViewModel.DataRangeSetting.IsRangeDate)
            {
                rbDate.Checked = true;
            }
            else {
                rbSample.Checked = true;
            }

            // rbPreFormerRights writes FormerRights back through its binding, so the value written
            // always equals the value just read.
            if (ViewModel.DataRangeSettingViewModel.KChartGoodsDataSetting.FormerRights)
            {
                rbPreFormerRights.Checked = true;
            }
            else {
                rbNoFormerRights.Checked = true;
            }

            // rbKCutTradeTime's Checked value also drives the Enabled state of tlpKCutTradeTime.
            if (ViewModel.DataRangeSettingViewModel.KChartGoodsDataSetting.EnableKCutTradeTime)
            {
                rbKCutTradeTime.Checked = true;
            }
            else {
                rbKCutNormalTime.Checked = true;
            }

            // The index is the enum value. The order of KCutTradeTimeFlags must therefore match
            // EKCutTradeTimeFlag.
            cmbKCutTradeTimeFlag.SelectedIndex = (int)ViewModel.DataRangeSettingViewModel.KChartGoodsDataSetting.KCutTradeTimeFlag;

            // Runs here because at load time the SelectedIndexChanged handler is not yet attached
            // to do it.
            RefreshShowEndEnable();
        }

        /// <summary>
        /// Runs after every change of the flag index, from ResetRadioButtons and from the
        /// SelectedIndexChanged handler. For example, index 2 enables the check box, while index 0
        /// disables it.
        /// </summary>
        private void RefreshShowEndEnable()
        {
            // Index 0 is the first flag and -1 means no selection. In both cases the end-time
            // option is turned off.
            ckbKCutShowEndTime.Enabled = cmbKCutTradeTimeFlag.SelectedIndex > 0;
            // ViewModel is null after Cleanup.
            if (ViewModel != null)
                toolTip1.SetToolTip(cmbKCutTradeTimeFlag, ViewModel.DataRangeSettingViewModel.GetKCutTradeTimeFlagTip());
        }

        /// <summary>
        /// Attached only after the first ResetRadioButtons. On later resets the index comes from
        /// the model, so this handler writes the same flag back.
        /// </summary>
        private void CmbKCutTradeTimeFlag_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 occurs while the list is being rebound. Casting it would store an
            // invalid flag.
            if (ViewModel == null || cmbKCutTradeTimeFlag.SelectedIndex < 0)
                return;

            // The index is cast straight to the enum, so index 1 stores the flag whose numeric
            // value is 1.
            ViewModel.DataRangeSettingViewModel.KChartGoodsDataSetting.KCutTradeTimeFlag = (ZenleTec.Services.Model.GoodsProperty.EKCutTradeTimeFlag)cmbKCutTradeTimeFlag.SelectedIndex;
            RefreshShowEndEnable();
        }
        #endregion

        #region 事件、命令
        /// <summary>
        /// The grid is bound through m_bsGoods, so Current is the item behind the new current row.
        /// </summary>
        private void dgvGoods_CurrentCellChanged(object sender, EventArgs e)
        {
            // Becomes null when the list is empty.
            ViewModel.CurrentGoods = m_bsGoods.Current as GoodsSettingModel;
        }

        /// <summary>
        /// Selected rows are converted to GoodsItems entries and handed to SelectedChangedCommand.
        /// The list follows the order of SelectedRows, not the order of GoodsItems.
        /// </summary>
        private void dgvGoods_SelectionChanged(object sender, EventArgs e)
        {
            List<object> selectList = new List<object>();
            // Maps each row back to GoodsItems by index. Rows past the end of the list are
            // skipped.
            foreach (var item in dgvGoods.SelectedRows)
            {
                if (item is DataGridViewRow)
                {
                    // This relies on grid rows being in GoodsItems order, which the binding
                    // through m_bsGoods gives.
                    int nRowIndex = (item as DataGridViewRow).Index;
                    // With three items, a row whose index is 3 or more is not added.
                    if (nRowIndex >= 0 && nRowIndex < ViewModel.GoodsItems.Count)
                        selectList.Add(ViewModel.GoodsItems[nRowIndex]);
                }
            };
            // Sends an empty list when nothing is selected.
            ViewModel.SelectedChangedCommand.Execute(selectList);
        }

        /// <summary>
        /// Each button handler calls one command's Execute with a null parameter and does no
        /// CanExecute check; button availability comes from the bindings.
        /// </summary>
        private void btAddGoods_Click(object sender, EventArgs e)
        {
            ViewModel.AddCommand.Execute(null);
        }

        private void btAddByQuote_Click(object sender, EventArgs e)
        {
            ViewModel.AddByCustomQuoteCommand.Execute(null);
        }

        private void btAddByTree_Click(object sender, EventArgs e)
        {
            ViewModel.AddByTreeCommand.Execute(null);
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            ViewModel.DeleteCommand.Execute(null);
        }

        private void btMoveUp_Click(object sender, EventArgs e)
        {
            ViewModel.MoveUpCommand.Execute(null);
        }

        private void btMoveDown_Click(object sender, EventArgs e)
        {
            ViewModel.MoveDownCommand.Execute(null);
        }

        private void btImport_Click(object sender, EventArgs e)
        {
            ViewModel.ImportCommand.Execute(null);
        }

        private void btExport_Click(object sender, EventArgs e)
        {
            ViewModel.ExportCommand.Execute(null);
        }

        private void btBatchApply_Click(object sender, EventArgs e)
        {
            ViewModel.TradeUnitSetCommand.Execute(null);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // The command runs before DialogResult is set, because setting DialogResult closes a
            // modal form.
            ViewModel.OkCommand.Execute(null);

            // Requires the control to sit on a form, since FindForm returns null otherwise.
            FindForm().DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // No view-model command runs here; only the dialog result is set.
            FindForm().DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region 虚函数
        protected override void OnLoad(EventArgs e)
        {
            // The base call runs first, so Load event subscribers run before the bindings exist.
            base.OnLoad(e);

            // Load can fire again, for example when the control is reparented. Binding twice would
            // throw.
            if (m_loaded)
            {
                return;
            }

            LoadControls();
            // Set only after LoadControls returns, so if binding throws, a later Load tries again.
            m_loaded = true;
        }

        public override void Cleanup()
        {
            if(m_unload)
            {
                return;
            }

            m_unload = true;

            // Disposal order matters. The binding sources are released first, then the view model
            // is closed, then the callbacks are cleared. ViewModel is nulled last so the null
            // checks in the handlers stop further work.
            base.Cleanup();

            // Disposing the binding sources detaches them from the view-model objects before the
            // model is closed.
            m_bsVM.Dispose();
            m_bsTerm.Dispose();
            m_bsRange.Dispose();
            m_bsChartData.Dispose();
            m_bsGoods.Dispose();

            ViewModel.Close();

            // Clearing these four callbacks drops the view model's references to this control's
            // methods.
            ViewModel.RefreshGoodsAction = null;
            ViewModel.RefreshRadioButtonAction = null;
            ViewModel.SetCurrentGoodsAction = null;
            ViewModel.RefreshTermsAction = null;
            ViewModel = null;
        }
        #endregion

        #region Designer
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the designer container when one is present, then base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the outer table with a header label, the grid beside the settings panel, a row
        /// of add and remove buttons, and a bottom button row. BeginInit and EndInit let the
        /// NumericUpDown boxes receive Minimum, Maximum and Value in any order, with the range
        /// checked at EndInit.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetUnitDataSourceUC));
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel5 = new TableLayoutPanel();
            tableLayoutPanel7 = new TableLayoutPanel();
            tlpKCutTradeTime = new TableLayoutPanel();
            ckbKCutShowEndTime = new CheckBox();
            cmbKCutTradeTimeFlag = new ComboBox();
            rbKCutNormalTime = new RadioButton();
            rbKCutTradeTime = new RadioButton();
            label8 = new Label();
            label4 = new Label();
            label5 = new Label();
            label6 = new Label();
            label7 = new Label();
            cmbTerm = new ComboBox();
            nudNValue = new NumericUpDown();
            tableLayoutPanel6 = new TableLayoutPanel();
            ckbEnableEnd = new CheckBox();
            rbSample = new RadioButton();
            rbDate = new RadioButton();
            nudSample = new NumericUpDown();
            dtpStartDate = new DateTimePicker();
            dtpEndDate = new DateTimePicker();
            label1 = new Label();
            rbPreFormerRights = new RadioButton();
            rbNoFormerRights = new RadioButton();
            cmbKChartDataRange = new ComboBox();
            label10 = new Label();
            ckbCCStart = new CheckBox();
            btMoveUp = new Button();
            btMoveDown = new Button();
            label3 = new Label();
            dgvGoods = new DataGridView();
            ColumnCode = new DataGridViewTextBoxColumn();
            ColumnName = new DataGridViewTextBoxColumn();
            colTerm = new DataGridViewTextBoxColumn();
            btRemove = new Button();
            btOK = new Button();
            btCancel = new Button();
            btAddGoods = new Button();
            imageList1 = new ImageList();
            btAddByQuote = new Button();
            btAddByTree = new Button();
            btImport = new Button();
            btExport = new Button();
            btBatchApply = new Button();
            toolTip1 = new ToolTip();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            tableLayoutPanel7.SuspendLayout();
            tlpKCutTradeTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudNValue).BeginInit();
            tableLayoutPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudSample).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvGoods).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 8;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(tableLayoutPanel5, 4, 1);
            tableLayoutPanel1.Controls.Add(btMoveUp, 0, 3);
            tableLayoutPanel1.Controls.Add(btMoveDown, 0, 3);
            tableLayoutPanel1.Controls.Add(label3, 0, 0);
            tableLayoutPanel1.Controls.Add(dgvGoods, 0, 1);
            tableLayoutPanel1.Controls.Add(btRemove, 3, 2);
            tableLayoutPanel1.Controls.Add(btOK, 6, 3);
            tableLayoutPanel1.Controls.Add(btCancel, 7, 3);
            tableLayoutPanel1.Controls.Add(btAddGoods, 0, 2);
            tableLayoutPanel1.Controls.Add(btAddByQuote, 1, 2);
            tableLayoutPanel1.Controls.Add(btAddByTree, 2, 2);
            tableLayoutPanel1.Controls.Add(btImport, 2, 3);
            tableLayoutPanel1.Controls.Add(btExport, 3, 3);
            tableLayoutPanel1.Controls.Add(btBatchApply, 5, 3);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(685, 410);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 6;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel5, 4);
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel5.Controls.Add(tableLayoutPanel7, 3, 4);
            tableLayoutPanel5.Controls.Add(label8, 4, 0);
            tableLayoutPanel5.Controls.Add(label4, 0, 0);
            tableLayoutPanel5.Controls.Add(label5, 0, 1);
            tableLayoutPanel5.Controls.Add(label6, 0, 3);
            tableLayoutPanel5.Controls.Add(label7, 0, 5);
            tableLayoutPanel5.Controls.Add(cmbTerm, 1, 0);
            tableLayoutPanel5.Controls.Add(nudNValue, 5, 0);
            tableLayoutPanel5.Controls.Add(tableLayoutPanel6, 1, 1);
            tableLayoutPanel5.Controls.Add(label1, 0, 7);
            tableLayoutPanel5.Controls.Add(rbPreFormerRights, 2, 4);
            tableLayoutPanel5.Controls.Add(rbNoFormerRights, 0, 4);
            tableLayoutPanel5.Controls.Add(cmbKChartDataRange, 0, 6);
            tableLayoutPanel5.Controls.Add(label10, 3, 3);
            tableLayoutPanel5.Controls.Add(ckbCCStart, 2, 7);
            tableLayoutPanel5.Dock = DockStyle.Fill;
            tableLayoutPanel5.Location = new System.Drawing.Point(337, 27);
            tableLayoutPanel5.Margin = new Padding(0);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 10;
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel5.Size = new System.Drawing.Size(348, 316);
            tableLayoutPanel5.TabIndex = 17;
            // 
            // tableLayoutPanel7
            // 
            tableLayoutPanel7.ColumnCount = 1;
            tableLayoutPanel5.SetColumnSpan(tableLayoutPanel7, 3);
            tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel7.Controls.Add(tlpKCutTradeTime, 0, 2);
            tableLayoutPanel7.Controls.Add(rbKCutNormalTime, 0, 0);
            tableLayoutPanel7.Controls.Add(rbKCutTradeTime, 0, 1);
            tableLayoutPanel7.Dock = DockStyle.Fill;
            tableLayoutPanel7.Location = new System.Drawing.Point(180, 157);
            tableLayoutPanel7.Margin = new Padding(30, 0, 0, 0);
            tableLayoutPanel7.Name = "tableLayoutPanel7";
            tableLayoutPanel7.RowCount = 3;
            tableLayoutPanel5.SetRowSpan(tableLayoutPanel7, 6);
            tableLayoutPanel7.RowStyles.Add(new RowStyle());
            tableLayoutPanel7.RowStyles.Add(new RowStyle());
            tableLayoutPanel7.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel7.Size = new System.Drawing.Size(168, 159);
            tableLayoutPanel7.TabIndex = 17;
            // 
            // tlpKCutTradeTime
            // 
            tlpKCutTradeTime.ColumnCount = 1;
            tlpKCutTradeTime.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpKCutTradeTime.Controls.Add(ckbKCutShowEndTime, 0, 1);
            tlpKCutTradeTime.Controls.Add(cmbKCutTradeTimeFlag, 0, 0);
            tlpKCutTradeTime.Dock = DockStyle.Fill;
            tlpKCutTradeTime.Location = new System.Drawing.Point(20, 44);
            tlpKCutTradeTime.Margin = new Padding(20, 0, 0, 0);
            tlpKCutTradeTime.Name = "tlpKCutTradeTime";
            tlpKCutTradeTime.RowCount = 2;
            tlpKCutTradeTime.RowStyles.Add(new RowStyle());
            tlpKCutTradeTime.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpKCutTradeTime.Size = new System.Drawing.Size(148, 115);
            tlpKCutTradeTime.TabIndex = 10;
            // 
            // ckbKCutShowEndTime
            // 
            ckbKCutShowEndTime.AutoSize = true;
            ckbKCutShowEndTime.Location = new System.Drawing.Point(18, 29);
            ckbKCutShowEndTime.Margin = new Padding(18, 3, 3, 3);
            ckbKCutShowEndTime.Name = "ckbKCutShowEndTime";
            ckbKCutShowEndTime.Size = new System.Drawing.Size(96, 16);
            ckbKCutShowEndTime.TabIndex = 3;
            ckbKCutShowEndTime.Text = "应用结束时间";
            ckbKCutShowEndTime.UseVisualStyleBackColor = true;
            // 
            // cmbKCutTradeTimeFlag
            // 
            cmbKCutTradeTimeFlag.DisplayMember = "Value";
            cmbKCutTradeTimeFlag.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbKCutTradeTimeFlag.FormattingEnabled = true;
            cmbKCutTradeTimeFlag.Location = new System.Drawing.Point(3, 3);
            cmbKCutTradeTimeFlag.Name = "cmbKCutTradeTimeFlag";
            cmbKCutTradeTimeFlag.Size = new System.Drawing.Size(120, 20);
            cmbKCutTradeTimeFlag.TabIndex = 4;
            cmbKCutTradeTimeFlag.ValueMember = "Key";
            // 
            // rbKCutNormalTime
            // 
            rbKCutNormalTime.AutoSize = true;
            rbKCutNormalTime.Checked = true;
            rbKCutNormalTime.Location = new System.Drawing.Point(3, 3);
            rbKCutNormalTime.Name = "rbKCutNormalTime";
            rbKCutNormalTime.Size = new System.Drawing.Size(71, 16);
            rbKCutNormalTime.TabIndex = 0;
            rbKCutNormalTime.TabStop = true;
            rbKCutNormalTime.Text = "自然时间";
            toolTip1.SetToolTip(rbKCutNormalTime, "以0点为起点");
            rbKCutNormalTime.UseVisualStyleBackColor = true;
            // 
            // rbKCutTradeTime
            // 
            rbKCutTradeTime.AutoSize = true;
            rbKCutTradeTime.Location = new System.Drawing.Point(3, 25);
            rbKCutTradeTime.Name = "rbKCutTradeTime";
            rbKCutTradeTime.Size = new System.Drawing.Size(71, 16);
            rbKCutTradeTime.TabIndex = 1;
            rbKCutTradeTime.Text = "交易时间";
            toolTip1.SetToolTip(rbKCutTradeTime, "以开盘时间为起点");
            rbKCutTradeTime.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            label8.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(180, 0);
            label8.Margin = new Padding(3, 0, 0, 0);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(41, 27);
            label8.TabIndex = 6;
            label8.Text = " N值：";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(65, 27);
            label4.TabIndex = 1;
            label4.Text = "周期设置：";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(3, 27);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(65, 26);
            label5.TabIndex = 2;
            label5.Text = "范围设置：";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            label6.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(3, 145);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(65, 12);
            label6.TabIndex = 3;
            label6.Text = "复权方式：";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            label7.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(3, 187);
            label7.Margin = new Padding(3, 6, 3, 2);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(65, 12);
            label7.TabIndex = 4;
            label7.Text = "数据范围：";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbTerm
            // 
            tableLayoutPanel5.SetColumnSpan(cmbTerm, 3);
            cmbTerm.DisplayMember = "Value";
            cmbTerm.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTerm.FormattingEnabled = true;
            cmbTerm.Location = new System.Drawing.Point(74, 3);
            cmbTerm.Name = "cmbTerm";
            cmbTerm.Size = new System.Drawing.Size(100, 20);
            cmbTerm.TabIndex = 0;
            cmbTerm.ValueMember = "Key";
            // 
            // nudNValue
            // 
            nudNValue.Location = new System.Drawing.Point(224, 3);
            nudNValue.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            nudNValue.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudNValue.Name = "nudNValue";
            nudNValue.Size = new System.Drawing.Size(64, 21);
            nudNValue.TabIndex = 1;
            nudNValue.TextAlign = HorizontalAlignment.Right;
            nudNValue.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // tableLayoutPanel6
            // 
            tableLayoutPanel6.ColumnCount = 2;
            tableLayoutPanel5.SetColumnSpan(tableLayoutPanel6, 5);
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel6.Controls.Add(ckbEnableEnd, 0, 2);
            tableLayoutPanel6.Controls.Add(rbSample, 0, 0);
            tableLayoutPanel6.Controls.Add(rbDate, 0, 1);
            tableLayoutPanel6.Controls.Add(nudSample, 1, 0);
            tableLayoutPanel6.Controls.Add(dtpStartDate, 1, 1);
            tableLayoutPanel6.Controls.Add(dtpEndDate, 1, 3);
            tableLayoutPanel6.Location = new System.Drawing.Point(71, 27);
            tableLayoutPanel6.Margin = new Padding(0);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 4;
            tableLayoutPanel5.SetRowSpan(tableLayoutPanel6, 2);
            tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tableLayoutPanel6.Size = new System.Drawing.Size(246, 118);
            tableLayoutPanel6.TabIndex = 11;
            // 
            // ckbEnableEnd
            // 
            ckbEnableEnd.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            ckbEnableEnd.AutoSize = true;
            tableLayoutPanel6.SetColumnSpan(ckbEnableEnd, 2);
            ckbEnableEnd.Location = new System.Drawing.Point(23, 57);
            ckbEnableEnd.Margin = new Padding(23, 3, 3, 3);
            ckbEnableEnd.Name = "ckbEnableEnd";
            ckbEnableEnd.Size = new System.Drawing.Size(144, 21);
            ckbEnableEnd.TabIndex = 4;
            ckbEnableEnd.Text = "结束日期(不更新行情)";
            ckbEnableEnd.UseVisualStyleBackColor = true;
            // 
            // rbSample
            // 
            rbSample.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            rbSample.AutoSize = true;
            rbSample.Checked = true;
            rbSample.Location = new System.Drawing.Point(3, 3);
            rbSample.Name = "rbSample";
            rbSample.Size = new System.Drawing.Size(59, 21);
            rbSample.TabIndex = 0;
            rbSample.TabStop = true;
            rbSample.Text = "样本数";
            rbSample.UseVisualStyleBackColor = true;
            // 
            // rbDate
            // 
            rbDate.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            rbDate.AutoSize = true;
            rbDate.Location = new System.Drawing.Point(3, 30);
            rbDate.Name = "rbDate";
            rbDate.Size = new System.Drawing.Size(71, 21);
            rbDate.TabIndex = 2;
            rbDate.Text = "起始日期";
            rbDate.UseVisualStyleBackColor = true;
            // 
            // nudSample
            // 
            nudSample.Location = new System.Drawing.Point(80, 3);
            nudSample.Maximum = new decimal(new int[] { 99999999, 0, 0, 0 });
            nudSample.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudSample.Name = "nudSample";
            nudSample.Size = new System.Drawing.Size(160, 21);
            nudSample.TabIndex = 1;
            nudSample.TextAlign = HorizontalAlignment.Right;
            nudSample.Value = new decimal(new int[] { 1000, 0, 0, 0 });
            // 
            // dtpStartDate
            // 
            dtpStartDate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            dtpStartDate.Format = DateTimePickerFormat.Custom;
            dtpStartDate.Location = new System.Drawing.Point(80, 30);
            dtpStartDate.Name = "dtpStartDate";
            dtpStartDate.Size = new System.Drawing.Size(160, 21);
            dtpStartDate.TabIndex = 3;
            // 
            // dtpEndDate
            // 
            dtpEndDate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            dtpEndDate.Format = DateTimePickerFormat.Custom;
            dtpEndDate.Location = new System.Drawing.Point(80, 84);
            dtpEndDate.Name = "dtpEndDate";
            dtpEndDate.Size = new System.Drawing.Size(160, 21);
            dtpEndDate.TabIndex = 5;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 229);
            label1.Margin = new Padding(3, 2, 3, 2);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(65, 28);
            label1.TabIndex = 12;
            label1.Text = "  CC数据：";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbPreFormerRights
            // 
            rbPreFormerRights.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            rbPreFormerRights.AutoSize = true;
            rbPreFormerRights.Location = new System.Drawing.Point(88, 162);
            rbPreFormerRights.Margin = new Padding(3, 5, 3, 3);
            rbPreFormerRights.Name = "rbPreFormerRights";
            rbPreFormerRights.Size = new System.Drawing.Size(59, 16);
            rbPreFormerRights.TabIndex = 3;
            rbPreFormerRights.Text = "后复权";
            rbPreFormerRights.UseVisualStyleBackColor = true;
            // 
            // rbNoFormerRights
            // 
            rbNoFormerRights.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            rbNoFormerRights.AutoSize = true;
            rbNoFormerRights.Checked = true;
            tableLayoutPanel5.SetColumnSpan(rbNoFormerRights, 2);
            rbNoFormerRights.Location = new System.Drawing.Point(23, 162);
            rbNoFormerRights.Margin = new Padding(23, 5, 3, 3);
            rbNoFormerRights.Name = "rbNoFormerRights";
            rbNoFormerRights.Size = new System.Drawing.Size(59, 16);
            rbNoFormerRights.TabIndex = 2;
            rbNoFormerRights.TabStop = true;
            rbNoFormerRights.Text = "不复权";
            rbNoFormerRights.UseVisualStyleBackColor = true;
            // 
            // cmbKChartDataRange
            // 
            tableLayoutPanel5.SetColumnSpan(cmbKChartDataRange, 3);
            cmbKChartDataRange.DisplayMember = "Value";
            cmbKChartDataRange.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbKChartDataRange.FormattingEnabled = true;
            cmbKChartDataRange.Location = new System.Drawing.Point(23, 204);
            cmbKChartDataRange.Margin = new Padding(23, 3, 3, 3);
            cmbKChartDataRange.Name = "cmbKChartDataRange";
            cmbKChartDataRange.Size = new System.Drawing.Size(124, 20);
            cmbKChartDataRange.TabIndex = 4;
            cmbKChartDataRange.ValueMember = "Key";
            // 
            // label10
            // 
            label10.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label10.AutoSize = true;
            tableLayoutPanel5.SetColumnSpan(label10, 3);
            label10.Location = new System.Drawing.Point(163, 145);
            label10.Margin = new Padding(13, 0, 3, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(65, 12);
            label10.TabIndex = 16;
            label10.Text = "分割方式：";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ckbCCStart
            // 
            ckbCCStart.AutoSize = true;
            ckbCCStart.Location = new System.Drawing.Point(88, 235);
            ckbCCStart.Margin = new Padding(3, 8, 3, 8);
            ckbCCStart.Name = "ckbCCStart";
            ckbCCStart.Size = new System.Drawing.Size(48, 16);
            ckbCCStart.TabIndex = 13;
            ckbCCStart.Text = "启用";
            toolTip1.SetToolTip(ckbCCStart, "仅对期货商品有效");
            ckbCCStart.UseVisualStyleBackColor = true;
            // 
            // btMoveUp
            // 
            btMoveUp.Location = new System.Drawing.Point(8, 377);
            btMoveUp.Margin = new Padding(8, 3, 3, 8);
            btMoveUp.Name = "btMoveUp";
            btMoveUp.Size = new System.Drawing.Size(77, 25);
            btMoveUp.TabIndex = 5;
            btMoveUp.Text = "上移(&U)";
            btMoveUp.UseVisualStyleBackColor = true;
            btMoveUp.Click += btMoveUp_Click;
            // 
            // btMoveDown
            // 
            btMoveDown.Location = new System.Drawing.Point(91, 377);
            btMoveDown.Name = "btMoveDown";
            btMoveDown.Size = new System.Drawing.Size(77, 25);
            btMoveDown.TabIndex = 6;
            btMoveDown.Text = "下移(&D)";
            btMoveDown.UseVisualStyleBackColor = true;
            btMoveDown.Click += btMoveDown_Click;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label3.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(label3, 4);
            label3.Location = new System.Drawing.Point(8, 0);
            label3.Margin = new Padding(8, 0, 3, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(65, 27);
            label3.TabIndex = 3;
            label3.Text = "商品列表：";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dgvGoods
            // 
            dgvGoods.Columns.AddRange(new DataGridViewColumn[] { ColumnCode, ColumnName, colTerm });
            tableLayoutPanel1.SetColumnSpan(dgvGoods, 4);
            dgvGoods.Dock = DockStyle.Fill;
            dgvGoods.EnableHeadersVisualStyles = false;
            dgvGoods.Location = new System.Drawing.Point(8, 30);
            dgvGoods.Margin = new Padding(8, 3, 3, 3);
            dgvGoods.Name = "dgvGoods";
            dgvGoods.ReadOnly = true;
            dgvGoods.RowHeadersWidth = 20;
            dgvGoods.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvGoods.RowTemplate.Height = 23;
            dgvGoods.ScrollBars = ScrollBars.Vertical;
            dgvGoods.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvGoods.Size = new System.Drawing.Size(326, 310);
            dgvGoods.TabIndex = 0;
            dgvGoods.CurrentCellChanged += dgvGoods_CurrentCellChanged;
            dgvGoods.SelectionChanged += dgvGoods_SelectionChanged;
            // 
            // ColumnCode
            // 
            ColumnCode.DataPropertyName = "GoodsCode";
            ColumnCode.HeaderText = "商品代码";
            ColumnCode.Name = "ColumnCode";
            ColumnCode.ReadOnly = true;
            ColumnCode.Width = 110;
            // 
            // ColumnName
            // 
            ColumnName.DataPropertyName = "GoodsName";
            ColumnName.HeaderText = "商品名称";
            ColumnName.Name = "ColumnName";
            ColumnName.ReadOnly = true;
            ColumnName.Width = 110;
            // 
            // colTerm
            // 
            colTerm.DataPropertyName = "TermDesc";
            colTerm.HeaderText = "周期";
            colTerm.Name = "colTerm";
            colTerm.ReadOnly = true;
            colTerm.Width = 80;
            // 
            // btRemove
            // 
            btRemove.Location = new System.Drawing.Point(257, 346);
            btRemove.Name = "btRemove";
            btRemove.Size = new System.Drawing.Size(77, 25);
            btRemove.TabIndex = 4;
            btRemove.Text = "删除(&R)";
            btRemove.UseVisualStyleBackColor = true;
            btRemove.Click += btRemove_Click;
            // 
            // btOK
            // 
            btOK.Location = new System.Drawing.Point(517, 377);
            btOK.Name = "btOK";
            btOK.Size = new System.Drawing.Size(77, 25);
            btOK.TabIndex = 11;
            btOK.Text = "确定(&O)";
            btOK.UseVisualStyleBackColor = true;
            btOK.Click += btOK_Click;
            // 
            // btCancel
            // 
            btCancel.Location = new System.Drawing.Point(600, 377);
            btCancel.Margin = new Padding(3, 3, 8, 3);
            btCancel.Name = "btCancel";
            btCancel.Size = new System.Drawing.Size(77, 25);
            btCancel.TabIndex = 12;
            btCancel.Text = "取消(&C)";
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Click += btCancel_Click;
            // 
            // btAddGoods
            // 
            btAddGoods.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btAddGoods.ImageKey = "KeyBoard.png";
            btAddGoods.ImageList = imageList1;
            btAddGoods.Location = new System.Drawing.Point(8, 346);
            btAddGoods.Margin = new Padding(8, 3, 3, 3);
            btAddGoods.Name = "btAddGoods";
            btAddGoods.Size = new System.Drawing.Size(77, 25);
            btAddGoods.TabIndex = 1;
            btAddGoods.Text = "  添加";
            btAddGoods.UseVisualStyleBackColor = true;
            btAddGoods.Click += btAddGoods_Click;
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            imageList1.Images.SetKeyName(0, "KeyBoard.png");
            imageList1.Images.SetKeyName(1, "nav_icon_custom_quotes_16.png");
            imageList1.Images.SetKeyName(2, "ShowInvokeInfo.png");
            // 
            // btAddByQuote
            // 
            btAddByQuote.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btAddByQuote.ImageKey = "nav_icon_custom_quotes_16.png";
            btAddByQuote.ImageList = imageList1;
            btAddByQuote.Location = new System.Drawing.Point(91, 346);
            btAddByQuote.Name = "btAddByQuote";
            btAddByQuote.Size = new System.Drawing.Size(77, 25);
            btAddByQuote.TabIndex = 2;
            btAddByQuote.Text = "  添加";
            btAddByQuote.UseVisualStyleBackColor = true;
            btAddByQuote.Click += btAddByQuote_Click;
            // 
            // btAddByTree
            // 
            btAddByTree.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btAddByTree.ImageKey = "ShowInvokeInfo.png";
            btAddByTree.ImageList = imageList1;
            btAddByTree.Location = new System.Drawing.Point(174, 346);
            btAddByTree.Name = "btAddByTree";
            btAddByTree.Size = new System.Drawing.Size(77, 25);
            btAddByTree.TabIndex = 3;
            btAddByTree.Text = "  添加";
            btAddByTree.UseVisualStyleBackColor = true;
            btAddByTree.Click += btAddByTree_Click;
            // 
            // btImport
            // 
            btImport.Location = new System.Drawing.Point(174, 377);
            btImport.Name = "btImport";
            btImport.Size = new System.Drawing.Size(77, 25);
            btImport.TabIndex = 7;
            btImport.Text = "导入(&I)";
            btImport.UseVisualStyleBackColor = true;
            btImport.Click += btImport_Click;
            // 
            // btExport
            // 
            btExport.Location = new System.Drawing.Point(257, 377);
            btExport.Name = "btExport";
            btExport.Size = new System.Drawing.Size(77, 25);
            btExport.TabIndex = 8;
            btExport.Text = "导出(&E)";
            btExport.UseVisualStyleBackColor = true;
            btExport.Click += btExport_Click;
            // 
            // btBatchApply
            // 
            btBatchApply.Location = new System.Drawing.Point(411, 377);
            btBatchApply.Name = "btBatchApply";
            btBatchApply.Size = new System.Drawing.Size(100, 25);
            btBatchApply.TabIndex = 10;
            btBatchApply.Text = "批量应用";
            btBatchApply.UseVisualStyleBackColor = true;
            btBatchApply.Click += btBatchApply_Click;
            // 
            // SetUnitDataSourceUC
            // 
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanel1);
            Name = "SetUnitDataSourceUC";
            Size = new System.Drawing.Size(685, 410);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            tableLayoutPanel7.ResumeLayout(false);
            tableLayoutPanel7.PerformLayout();
            tlpKCutTradeTime.ResumeLayout(false);
            tlpKCutTradeTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudNValue).EndInit();
            tableLayoutPanel6.ResumeLayout(false);
            tableLayoutPanel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudSample).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvGoods).EndInit();
            ResumeLayout(false);
        }

        private TableLayoutPanel tableLayoutPanel1;
        private Label label3;
        private ImageList imageList1;
        /// <summary>
        /// Read-only and in full-row selection, so every selection change yields whole rows for
        /// dgvGoods_SelectionChanged.
        /// </summary>
        private DataGridView dgvGoods;
        private Button btAddGoods;
        private Button btAddByQuote;
        private Button btAddByTree;
        private Button btRemove;
        private Button btImport;
        private Button btExport;
        private Button btOK;
        private Button btCancel;
        private Button btMoveUp;
        private Button btMoveDown;
        private Button btBatchApply;
        /// <summary>
        /// Holds all per-item settings controls; its Enabled follows EnableUserChange.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel5;
        private Label label8;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private ComboBox cmbTerm;
        private NumericUpDown nudNValue;
        private RadioButton rbNoFormerRights;
        private RadioButton rbPreFormerRights;
        private ComboBox cmbKChartDataRange;
        private TableLayoutPanel tableLayoutPanel6;
        private CheckBox ckbEnableEnd;
        private RadioButton rbSample;
        private RadioButton rbDate;
        private NumericUpDown nudSample;
        private DateTimePicker dtpStartDate;
        private DateTimePicker dtpEndDate;
        private DataGridViewTextBoxColumn ColumnCode;
        private DataGridViewTextBoxColumn ColumnName;
        private DataGridViewTextBoxColumn colTerm;
        private Label label1;
        private CheckBox ckbCCStart;
        /// <summary>
        /// Holds fixed designer tips, plus the flag-combo tip that RefreshShowEndEnable replaces.
        /// </summary>
        private ToolTip toolTip1;
        private Label label10;
        private TableLayoutPanel tableLayoutPanel7;
        private RadioButton rbKCutNormalTime;
        private RadioButton rbKCutTradeTime;
        private TableLayoutPanel tlpKCutTradeTime;
        private CheckBox ckbKCutShowEndTime;
        /// <summary>
        /// Has no value binding; its index is kept in step with KCutTradeTimeFlag by code.
        /// </summary>
        private ComboBox cmbKCutTradeTimeFlag;
        #endregion
    }
}
