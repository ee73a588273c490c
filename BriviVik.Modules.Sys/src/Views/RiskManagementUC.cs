/*
 * A WinForms panel that edits risk-management settings held in a view model and hands them to a
 * settings service. The constructor builds the view model and fills its model from the global
 * trade settings. The first OnLoad binds every control to that model and links some controls'
 * Enabled to master checkboxes. After that, the two category buttons forward to view-model
 * commands. OK passes the same model object the bindings edited to ISysSettingService and closes
 * the host form, while Cancel only closes it.
 */
using ZenleTec.Modules.Sys.ViewModels;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenleTec.Modules.Interfaces.Sys;
using Microsoft.Practices.ServiceLocation;

namespace ZenleTec.Modules.Sys.Views
{
    /// <summary>
    /// Risk settings panel. Its controls edit ViewModel.SysSettingModel through two-way bindings,
    /// and nothing reaches ISysSettingService until OK is pressed.
    /// </summary>
    public class RiskManagementUC : UserControl
    {
        /// <summary>
        /// One-way guard for OnLoad. Only the first load sets it, and no shown code clears it, so a
        /// reload or re-parenting skips SetBinding.
        /// </summary>
        private bool isLoaded = false;

        /// <summary>
        /// This is the data source for every binding path in SetBinding and the object handed to
        /// ApplyRiskSetting. The setter is private, so the constructor is the only place it is
        /// assigned.
        /// </summary>
        public RiskManagementViewModel ViewModel { get; private set; }

        /// <summary>
        /// InitializeComponent must run first, because the constructor's later steps and SetBinding
        /// use the child controls it creates.
        /// </summary>
        public RiskManagementUC()
        {
            InitializeComponent();

            try
            {
                this.ViewModel = new RiskManagementViewModel();
                // The model starts from the global risk settings. Any exception here is swallowed,
                // so the panel still opens.
                ViewModel.SysSettingModel.CopyFrom(BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.RiskManageSetting);
            }
            catch (Exception)
            {
            }

            // This call sits outside the try block, so it runs even when reading the global
            // settings failed.
            ControlAppearance.ControlAutoSize(this, false, true, true, false);
        }


        /// <summary>
        /// base.OnLoad runs before the guard, so Load subscribers always fire, and on first load
        /// they see the controls before any binding is attached.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // WinForms throws ArgumentException when a second binding targets the same control
            // property, so bindings and Click handlers are attached only on the first load.
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;
            // Bindings read their first values from the model here, so the panel shows whatever
            // the model holds at load time, not at construction.
            this.SetBinding();
        }

        /// <summary>
        /// Each Checked or Value binding uses a dotted path through ViewModel to one
        /// SysSettingModel property, with formatting disabled. The Enabled bindings tie dependent
        /// controls to a master checkbox: chkEnableOpenExitSwitch controls three controls, and the
        /// other masters control one each.
        /// </summary>
        private void SetBinding()
        {
            // OnPropertyChanged pushes each click or keystroke into the model at once. Cancel only
            // closes the form and does not reset the model.
            this.chkEnableSingleCap.DataBindings.Add("Checked", this.ViewModel, "SysSettingModel.EnableSingleCap", false,
                DataSourceUpdateMode.OnPropertyChanged);
            this.chkEnableNoDealChechan.DataBindings.Add("Checked", this.ViewModel,
                "SysSettingModel.EnableNoDealChechan", false, DataSourceUpdateMode.OnPropertyChanged);
            this.chkEnablePositionLimited.DataBindings.Add("Checked", this.ViewModel,
                "SysSettingModel.EnablePositionLimited", false, DataSourceUpdateMode.OnPropertyChanged);

            this.chkEnableOpenExitSwitch.DataBindings.Add("Checked", this.ViewModel, "SysSettingModel.EnableOpenExitSwitch", false,
                DataSourceUpdateMode.OnPropertyChanged);

            this.chkEnableExitTodayHold.DataBindings.Add("Checked", this.ViewModel, "SysSettingModel.EnableExitTodayHolding",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // Enabled follows another checkbox's Checked, so this option is greyed out while the
            // master is cleared. Disabling leaves its own Checked value, and the model field, as
            // they were.
            this.chkEnableExitTodayHold.DataBindings.Add("Enabled", this.chkEnableOpenExitSwitch, "Checked", false,
                DataSourceUpdateMode.OnPropertyChanged);

            this.chkEnableMarginLimitClose.DataBindings.Add("Checked", this.ViewModel,
                "SysSettingModel.EnableMarginLimitClose", false, DataSourceUpdateMode.OnPropertyChanged);
            // This gets the same master as chkEnableExitTodayHold, so both sub-options grey out
            // together when the open/close switch is cleared.
            this.chkEnableMarginLimitClose.DataBindings.Add("Enabled", this.chkEnableOpenExitSwitch, "Checked", false,
                DataSourceUpdateMode.OnPropertyChanged);

            this.chkEnableNetPositionTrad.DataBindings.Add("Checked", this.ViewModel,
                "SysSettingModel.EnableNetPositionTrading", false, DataSourceUpdateMode.OnPropertyChanged);

            // The range is 0 to 10000 with no decimals, from the designer's Minimum and Maximum.
            // PreMarketValuePercent has the same range.
            numDClockOpenCap.DataBindings.Add("Value", ViewModel, "SysSettingModel.ClockOpenCap", false,
                DataSourceUpdateMode.OnPropertyChanged);
            this.nudPreMarketValuePercent.DataBindings.Add("Value", this.ViewModel, "SysSettingModel.PreMarketValuePercent", false, DataSourceUpdateMode.OnPropertyChanged);
            // Two decimal places. Maximum is decimal(new[]{1410065408, 2, 0, 0}) = 2 × 2^32 +
            // 1410065408 = 10,000,000,000.
            this.nudMarketValueWan.DataBindings.Add("Value", this.ViewModel, "SysSettingModel.MarketValueWan", false, DataSourceUpdateMode.OnPropertyChanged);

            // The maximum is the same 10,000,000,000 as MarketValueWan, with no decimals.
            // PositionLimited below uses the same range.
            numDSingleCap.DataBindings.Add("Value", ViewModel, "SysSettingModel.SingleCap", false,
                DataSourceUpdateMode.OnPropertyChanged);
            // The Value binding above stays live while the box is disabled, so SingleCap is still
            // sent on OK even when chkEnableSingleCap is cleared.
            numDSingleCap.DataBindings.Add("Enabled", chkEnableSingleCap, "Checked", false,
                DataSourceUpdateMode.OnPropertyChanged);
            numDPositionLimited.DataBindings.Add("Value", ViewModel, "SysSettingModel.PositionLimited", false,
                DataSourceUpdateMode.OnPropertyChanged);
            // This follows the same pattern as SingleCap. The limit box is editable only while
            // chkEnablePositionLimited is checked, but its value is always kept in the model.
            numDPositionLimited.DataBindings.Add("Enabled", chkEnablePositionLimited, "Checked", false,
                DataSourceUpdateMode.OnPropertyChanged);

            // The box is ReadOnly, so in practice this binding only shows StrAttachGoods from the
            // view model. The net-position box below works the same way.
            this.txtStrAttachGoods.DataBindings.Add("Text", this.ViewModel, "StrAttachGoods", false,
                DataSourceUpdateMode.OnPropertyChanged);

            // Only the button is gated. The read-only goods box above stays enabled and keeps
            // showing StrAttachGoods when the switch is off.
            this.btnCategorySetting.DataBindings.Add("Enabled", this.chkEnableOpenExitSwitch, "Checked", false,
                DataSourceUpdateMode.OnPropertyChanged);

            this.txtStrNetPosionAttachGoods.DataBindings.Add("Text", this.ViewModel, "StrNetPosionAttachGoods", false,
                DataSourceUpdateMode.OnPropertyChanged);

            // This gate belongs to the net-position checkbox, not to the open/close switch, so
            // each category button depends on its own group's master.
            this.btnNetPositionCategorySet.DataBindings.Add("Enabled", this.chkEnableNetPositionTrad, "Checked", false,
                DataSourceUpdateMode.OnPropertyChanged);

            // These are attached here rather than in InitializeComponent, so the buttons do
            // nothing before the first load. The load guard keeps each handler attached once.
            this.btnCategorySetting.Click += BtnCategorySetting_Click;
            this.btnNetPositionCategorySet.Click += BtnNetPositionCategorySet_Click;
        }

        /// <summary>
        /// The handler passes a null parameter and leaves all category work to the view model's
        /// command.
        /// </summary>
        private void BtnNetPositionCategorySet_Click(object sender, EventArgs e)
        {
            this.ViewModel.NetPositionCategorySettingCommand.Execute(null);
        }

        private void BtnCategorySetting_Click(object sender, EventArgs e)
        {
            this.ViewModel.CategorySettingCommand.Execute(null);
        }

        /// <summary>
        /// The service is resolved from ServiceLocator.Current on every click rather than held in a
        /// field, so whatever is registered at that moment receives the model.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Settings are applied before the form closes. If ApplyRiskSetting throws, the form
            // stays open.
            ServiceLocator.Current.GetInstance<ISysSettingService>().ApplyRiskSetting(this.ViewModel.SysSettingModel);
            // FindForm returns null when the control is not hosted in a form. In that case only
            // the apply runs.
            this.FindForm()?.Close();
        }

        /// <summary>
        /// Without a host form this handler does nothing visible.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.FindForm()?.Close();
        }

        /// <summary>
        /// The child controls live in this control's Controls collection, so the base Dispose call
        /// releases them along with the control.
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
        /// Builds a one-column table. The three group boxes sit in rows 0, 2 and 4, with 10-pixel
        /// spacer rows between them, and the OK/Cancel panel in row 5 takes the remaining percent
        /// height. Only OK and Cancel get Click handlers here. BeginInit and EndInit wrap the
        /// numeric boxes so their Maximum values are in place before layout resumes.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkEnablePositionLimited = new System.Windows.Forms.CheckBox();
            this.chkEnableNoDealChechan = new System.Windows.Forms.CheckBox();
            this.chkEnableSingleCap = new System.Windows.Forms.CheckBox();
            this.gBoxGeneric = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.nudPreMarketValuePercent = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.nudMarketValueWan = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.numDPositionLimited = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numDClockOpenCap = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numDSingleCap = new System.Windows.Forms.NumericUpDown();
            this.gBoxStart = new System.Windows.Forms.GroupBox();
            this.btnCategorySetting = new System.Windows.Forms.Button();
            this.txtStrAttachGoods = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.chkEnableMarginLimitClose = new System.Windows.Forms.CheckBox();
            this.chkEnableExitTodayHold = new System.Windows.Forms.CheckBox();
            this.chkEnableOpenExitSwitch = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gBoxOther = new System.Windows.Forms.GroupBox();
            this.btnNetPositionCategorySet = new System.Windows.Forms.Button();
            this.txtStrNetPosionAttachGoods = new System.Windows.Forms.TextBox();
            this.chkEnableNetPositionTrad = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.gBoxGeneric.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreMarketValuePercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMarketValueWan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDPositionLimited)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDClockOpenCap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDSingleCap)).BeginInit();
            this.gBoxStart.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.gBoxOther.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(400, 45);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(77, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 411);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(565, 73);
            this.panel1.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(485, 45);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkEnablePositionLimited
            // 
            this.chkEnablePositionLimited.AutoSize = true;
            this.chkEnablePositionLimited.Location = new System.Drawing.Point(17, 138);
            this.chkEnablePositionLimited.Name = "chkEnablePositionLimited";
            this.chkEnablePositionLimited.Size = new System.Drawing.Size(168, 16);
            this.chkEnablePositionLimited.TabIndex = 6;
            this.chkEnablePositionLimited.Text = "中金所股指日内开仓不超过";
            this.chkEnablePositionLimited.UseVisualStyleBackColor = true;
            // 
            // chkEnableNoDealChechan
            // 
            this.chkEnableNoDealChechan.AutoSize = true;
            this.chkEnableNoDealChechan.Location = new System.Drawing.Point(17, 114);
            this.chkEnableNoDealChechan.Name = "chkEnableNoDealChechan";
            this.chkEnableNoDealChechan.Size = new System.Drawing.Size(288, 16);
            this.chkEnableNoDealChechan.TabIndex = 5;
            this.chkEnableNoDealChechan.Text = "自动交易、头寸监控发单使用不成交即撤单指令(防止自成交)";
            this.chkEnableNoDealChechan.UseVisualStyleBackColor = true;
            // 
            // chkEnableSingleCap
            // 
            this.chkEnableSingleCap.AutoSize = true;
            this.chkEnableSingleCap.Location = new System.Drawing.Point(17, 90);
            this.chkEnableSingleCap.Name = "chkEnableSingleCap";
            this.chkEnableSingleCap.Size = new System.Drawing.Size(180, 16);
            this.chkEnableSingleCap.TabIndex = 3;
            this.chkEnableSingleCap.Text = "使用单笔上限，每笔交易上限";
            this.chkEnableSingleCap.UseVisualStyleBackColor = true;
            // 
            // gBoxGeneric
            // 
            this.gBoxGeneric.Controls.Add(this.label10);
            this.gBoxGeneric.Controls.Add(this.label11);
            this.gBoxGeneric.Controls.Add(this.nudPreMarketValuePercent);
            this.gBoxGeneric.Controls.Add(this.label4);
            this.gBoxGeneric.Controls.Add(this.label5);
            this.gBoxGeneric.Controls.Add(this.nudMarketValueWan);
            this.gBoxGeneric.Controls.Add(this.label9);
            this.gBoxGeneric.Controls.Add(this.label6);
            this.gBoxGeneric.Controls.Add(this.numDPositionLimited);
            this.gBoxGeneric.Controls.Add(this.label3);
            this.gBoxGeneric.Controls.Add(this.numDClockOpenCap);
            this.gBoxGeneric.Controls.Add(this.label2);
            this.gBoxGeneric.Controls.Add(this.numDSingleCap);
            this.gBoxGeneric.Controls.Add(this.chkEnablePositionLimited);
            this.gBoxGeneric.Controls.Add(this.chkEnableNoDealChechan);
            this.gBoxGeneric.Controls.Add(this.chkEnableSingleCap);
            this.gBoxGeneric.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxGeneric.Location = new System.Drawing.Point(3, 3);
            this.gBoxGeneric.Name = "gBoxGeneric";
            this.gBoxGeneric.Size = new System.Drawing.Size(645, 190);
            this.gBoxGeneric.TabIndex = 0;
            this.gBoxGeneric.TabStop = false;
            this.gBoxGeneric.Text = "风险控制";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(17, 68);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(173, 12);
            this.label10.TabIndex = 23;
            this.label10.Text = "合约持仓净市值大于该合约昨日全市场持仓市值";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(361, 68);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(71, 12);
            this.label11.TabIndex = 22;
            this.label11.Text = "%  不可开仓";
            // 
            // nudPreMarketValuePercent
            // 
            this.nudPreMarketValuePercent.Location = new System.Drawing.Point(279, 64);
            this.nudPreMarketValuePercent.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudPreMarketValuePercent.Name = "nudPreMarketValuePercent";
            this.nudPreMarketValuePercent.Size = new System.Drawing.Size(80, 21);
            this.nudPreMarketValuePercent.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 42);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(113, 12);
            this.label4.TabIndex = 20;
            this.label4.Text = "合约持仓净市值大于";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(220, 42);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 12);
            this.label5.TabIndex = 19;
            this.label5.Text = "万 不可开仓";
            // 
            // nudMarketValueWan
            // 
            this.nudMarketValueWan.DecimalPlaces = 2;
            this.nudMarketValueWan.Location = new System.Drawing.Point(137, 40);
            this.nudMarketValueWan.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.nudMarketValueWan.Name = "nudMarketValueWan";
            this.nudMarketValueWan.Size = new System.Drawing.Size(80, 21);
            this.nudMarketValueWan.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(17, 20);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(101, 12);
            this.label9.TabIndex = 17;
            this.label9.Text = "账户资金风险大于";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(283, 140);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(17, 12);
            this.label6.TabIndex = 13;
            this.label6.Text = "手";
            // 
            // numDPositionLimited
            // 
            this.numDPositionLimited.Location = new System.Drawing.Point(199, 136);
            this.numDPositionLimited.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numDPositionLimited.Name = "numDPositionLimited";
            this.numDPositionLimited.Size = new System.Drawing.Size(80, 21);
            this.numDPositionLimited.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(220, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "%  不可开仓";
            // 
            // numDClockOpenCap
            // 
            this.numDClockOpenCap.Location = new System.Drawing.Point(137, 16);
            this.numDClockOpenCap.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numDClockOpenCap.Name = "numDClockOpenCap";
            this.numDClockOpenCap.Size = new System.Drawing.Size(80, 21);
            this.numDClockOpenCap.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(281, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "手/股";
            // 
            // numDSingleCap
            // 
            this.numDSingleCap.Location = new System.Drawing.Point(199, 88);
            this.numDSingleCap.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numDSingleCap.Name = "numDSingleCap";
            this.numDSingleCap.Size = new System.Drawing.Size(80, 21);
            this.numDSingleCap.TabIndex = 4;
            // 
            // gBoxStart
            // 
            this.gBoxStart.Controls.Add(this.btnCategorySetting);
            this.gBoxStart.Controls.Add(this.txtStrAttachGoods);
            this.gBoxStart.Controls.Add(this.label8);
            this.gBoxStart.Controls.Add(this.chkEnableMarginLimitClose);
            this.gBoxStart.Controls.Add(this.chkEnableExitTodayHold);
            this.gBoxStart.Controls.Add(this.chkEnableOpenExitSwitch);
            this.gBoxStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxStart.Location = new System.Drawing.Point(3, 209);
            this.gBoxStart.Name = "gBoxStart";
            this.gBoxStart.Size = new System.Drawing.Size(565, 100);
            this.gBoxStart.TabIndex = 1;
            this.gBoxStart.TabStop = false;
            this.gBoxStart.Text = "交易规则：开平仓互转";
            // 
            // btnCategorySetting
            // 
            this.btnCategorySetting.Location = new System.Drawing.Point(478, 65);
            this.btnCategorySetting.Name = "btnCategorySetting";
            this.btnCategorySetting.Size = new System.Drawing.Size(75, 23);
            this.btnCategorySetting.TabIndex = 4;
            this.btnCategorySetting.Text = "品种设置";
            this.btnCategorySetting.UseVisualStyleBackColor = true;
            // 
            // txtStrAttachGoods
            // 
            this.txtStrAttachGoods.Location = new System.Drawing.Point(80, 66);
            this.txtStrAttachGoods.Name = "txtStrAttachGoods";
            this.txtStrAttachGoods.ReadOnly = true;
            this.txtStrAttachGoods.Size = new System.Drawing.Size(385, 21);
            this.txtStrAttachGoods.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 70);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 3;
            this.label8.Text = "关联品种：";
            // 
            // chkEnableMarginLimitClose
            // 
            this.chkEnableMarginLimitClose.AutoSize = true;
            this.chkEnableMarginLimitClose.Location = new System.Drawing.Point(129, 44);
            this.chkEnableMarginLimitClose.Name = "chkEnableMarginLimitClose";
            this.chkEnableMarginLimitClose.Size = new System.Drawing.Size(426, 16);
            this.chkEnableMarginLimitClose.TabIndex = 2;
            this.chkEnableMarginLimitClose.Text = "保证金不足时允许平仓(先设置策略交易-交易成本设置对应品种的保证金率)";
            this.chkEnableMarginLimitClose.UseVisualStyleBackColor = true;
            // 
            // chkEnableExitTodayHold
            // 
            this.chkEnableExitTodayHold.AutoSize = true;
            this.chkEnableExitTodayHold.Location = new System.Drawing.Point(129, 21);
            this.chkEnableExitTodayHold.Name = "chkEnableExitTodayHold";
            this.chkEnableExitTodayHold.Size = new System.Drawing.Size(300, 16);
            this.chkEnableExitTodayHold.TabIndex = 1;
            this.chkEnableExitTodayHold.Text = "(中金所股指期货)单品种日内开仓超限后允许平今仓";
            this.chkEnableExitTodayHold.UseVisualStyleBackColor = true;
            // 
            // chkEnableOpenExitSwitch
            // 
            this.chkEnableOpenExitSwitch.AutoSize = true;
            this.chkEnableOpenExitSwitch.Location = new System.Drawing.Point(17, 32);
            this.chkEnableOpenExitSwitch.Name = "chkEnableOpenExitSwitch";
            this.chkEnableOpenExitSwitch.Size = new System.Drawing.Size(108, 16);
            this.chkEnableOpenExitSwitch.TabIndex = 0;
            this.chkEnableOpenExitSwitch.Text = "启用开平仓互转";
            this.chkEnableOpenExitSwitch.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gBoxGeneric, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gBoxStart, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.gBoxOther, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 5);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(15, 17);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(571, 487);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // gBoxOther
            // 
            this.gBoxOther.Controls.Add(this.btnNetPositionCategorySet);
            this.gBoxOther.Controls.Add(this.txtStrNetPosionAttachGoods);
            this.gBoxOther.Controls.Add(this.chkEnableNetPositionTrad);
            this.gBoxOther.Controls.Add(this.label1);
            this.gBoxOther.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxOther.Location = new System.Drawing.Point(3, 325);
            this.gBoxOther.Name = "gBoxOther";
            this.gBoxOther.Size = new System.Drawing.Size(565, 80);
            this.gBoxOther.TabIndex = 0;
            this.gBoxOther.TabStop = false;
            this.gBoxOther.Text = "交易规则：净头寸交易(关联品种与开平仓互转的关联品种互斥)";
            // 
            // btnNetPositionCategorySet
            // 
            this.btnNetPositionCategorySet.Location = new System.Drawing.Point(478, 47);
            this.btnNetPositionCategorySet.Name = "btnNetPositionCategorySet";
            this.btnNetPositionCategorySet.Size = new System.Drawing.Size(75, 23);
            this.btnNetPositionCategorySet.TabIndex = 3;
            this.btnNetPositionCategorySet.Text = "品种设置";
            this.btnNetPositionCategorySet.UseVisualStyleBackColor = true;
            // 
            // txtStrNetPosionAttachGoods
            // 
            this.txtStrNetPosionAttachGoods.Location = new System.Drawing.Point(80, 48);
            this.txtStrNetPosionAttachGoods.Name = "txtStrNetPosionAttachGoods";
            this.txtStrNetPosionAttachGoods.ReadOnly = true;
            this.txtStrNetPosionAttachGoods.Size = new System.Drawing.Size(385, 21);
            this.txtStrNetPosionAttachGoods.TabIndex = 2;
            // 
            // chkEnableNetPositionTrad
            // 
            this.chkEnableNetPositionTrad.AutoSize = true;
            this.chkEnableNetPositionTrad.Location = new System.Drawing.Point(17, 24);
            this.chkEnableNetPositionTrad.Name = "chkEnableNetPositionTrad";
            this.chkEnableNetPositionTrad.Size = new System.Drawing.Size(264, 16);
            this.chkEnableNetPositionTrad.TabIndex = 0;
            this.chkEnableNetPositionTrad.Text = "启用国内期货净头寸交易(可减少保证金占用)";
            this.chkEnableNetPositionTrad.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "关联品种：";
            // 
            // RiskManagementUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "RiskManagementUC";
            this.Size = new System.Drawing.Size(680, 520);
            this.panel1.ResumeLayout(false);
            this.gBoxGeneric.ResumeLayout(false);
            this.gBoxGeneric.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPreMarketValuePercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMarketValueWan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDPositionLimited)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDClockOpenCap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDSingleCap)).EndInit();
            this.gBoxStart.ResumeLayout(false);
            this.gBoxStart.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.gBoxOther.ResumeLayout(false);
            this.gBoxOther.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Master checkbox whose Checked drives numDPositionLimited.Enabled.
        /// </summary>
        private System.Windows.Forms.CheckBox chkEnablePositionLimited;
        private System.Windows.Forms.CheckBox chkEnableNoDealChechan;
        private System.Windows.Forms.CheckBox chkEnableSingleCap;
        private System.Windows.Forms.GroupBox gBoxGeneric;
        private System.Windows.Forms.GroupBox gBoxStart;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.NumericUpDown numDSingleCap;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numDClockOpenCap;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numDPositionLimited;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Master checkbox whose Checked drives Enabled on chkEnableExitTodayHold,
        /// chkEnableMarginLimitClose and btnCategorySetting.
        /// </summary>
        private System.Windows.Forms.CheckBox chkEnableOpenExitSwitch;
        private System.Windows.Forms.CheckBox chkEnableExitTodayHold;
        private System.Windows.Forms.CheckBox chkEnableMarginLimitClose;
        private System.Windows.Forms.Label label8;
        /// <summary>
        /// This box is bound to a view-model string rather than to a SysSettingModel property.
        /// </summary>
        private System.Windows.Forms.TextBox txtStrAttachGoods;
        private System.Windows.Forms.Button btnCategorySetting;
        private System.Windows.Forms.GroupBox gBoxOther;
        private System.Windows.Forms.TextBox txtStrNetPosionAttachGoods;
        /// <summary>
        /// Master checkbox whose Checked drives btnNetPositionCategorySet.Enabled.
        /// </summary>
        private System.Windows.Forms.CheckBox chkEnableNetPositionTrad;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnNetPositionCategorySet;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// The only numeric box here with decimal places, two of them. The others accept whole
        /// numbers only.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudMarketValueWan;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown nudPreMarketValuePercent;
    }
}
