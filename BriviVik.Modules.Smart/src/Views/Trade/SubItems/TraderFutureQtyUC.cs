/*
 * Order-quantity rule picker for futures trading, bound through a shared BindingSource whose
 * DataSource is a TraderFutureViewModel. A primary rule list feeds a secondary list of sub-rules,
 * and the chosen rule decides which ratio radio buttons are built in the top strip. Selections are
 * written back into the view model, and a checkbox is bound to IsMinOne. Programmatic selection
 * runs under m_initSelecting so the change handlers ignore it. The SelectedValueChanged handlers
 * are attached only on the first load, after the initial selection is in place.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanroVik;
using LanroVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.ViewModels;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;
using LanroVik.Extension;


namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    /// <summary>
    /// 下单数量面板
    /// </summary>
    public class TraderFutureQtyUC : UserControl
    {
        /// <summary>
        /// Guards OnLoad so bindings and handlers are attached once, even if the control is loaded
        /// again.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Null when the binding source holds anything other than a TraderFutureViewModel.
        /// </summary>
        private TraderFutureViewModel ViewModel => bs.DataSource as TraderFutureViewModel;
        public TraderFutureQtyUC(BindingSource bindingSource)
        {
            InitializeComponent();
            Init(bindingSource);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // A second load would bind IsMinOne twice and attach each selection handler twice.
            if (isLoaded) return;

            isLoaded = true;
            SetBindings();

            // Attached after SetBindings so that filling and preselecting the lists does not write
            // back into the view model.
            listBoxOrderRule.SelectedValueChanged += ListBoxOrderRule_SelectedValueChanged;
            listBoxOrderRule2.SelectedValueChanged += ListBoxOrderRule2_SelectedValueChanged;
            refreshRuleRadios();
        }

        private BindingSource bs;
        private void Init(BindingSource bindingSource)
        {
            bs = bindingSource;
            ControlAppearance.ControlAutoSize(this);
            this.listBoxOrderRule.PreviewKeyDown += ListBoxOrderRule_PreviewKeyDown;
            this.checkBoxMinOne.PreviewKeyDown += Buttons_PreviewKeyDown;
        }

        private void ListBoxOrderRule_SelectedValueChanged(object sender, EventArgs e)
        {
            // A non-empty secondary list means the rule is completed by choosing there, so the
            // view model is left untouched.
            if (m_initSelecting) return;
            refreshRule2();
            if (m_rules2.Count > 0) return;
            ViewModel.SelectedPlaceOrderRuleType = (ETraderVolumeRule)listBoxOrderRule.SelectedValue;
            // Rules that are not adjust roots get a value check right away, because no sub-rule
            // will follow.
            if (listBoxOrderRule2.SelectedIndex < 0 && !PlaceOrderRuleTypeList.IsAdjustRoot(ViewModel.SelectedPlaceOrderRuleType))
            {
                ViewModel.CheckSetSelectedPlaceOrderRuleValue(ViewModel.SelectedPlaceOrderRuleType, true);
            }
            refreshRuleRadios();
        }

        private void ListBoxOrderRule2_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_initSelecting || listBoxOrderRule2.SelectedIndex < 0) return;
            ViewModel.SelectedPlaceOrderRuleType = (ETraderVolumeRule)listBoxOrderRule2.SelectedValue;
            var r1 = (ETraderVolumeRule)listBoxOrderRule.SelectedValue;
            // For an adjust-root primary the sub-rule is checked; otherwise the check runs against
            // the primary rule r1.
            if (PlaceOrderRuleTypeList.IsAdjustRoot(r1))
            {
                ViewModel.CheckSetSelectedPlaceOrderRuleValue(ViewModel.SelectedPlaceOrderRuleType , true);
            }
            else
            {
                ViewModel.CheckSetSelectedPlaceOrderRuleValue(r1, true);
            }
            refreshRuleRadios();
        }

        private void refreshRuleRadios()
        {
            // The radios are rebuilt only when the rule category changes; within the same category
            // only their checked state is synced.
            var ruleType = PlaceOrderRuleTypeList.RuleType(ViewModel.SelectedPlaceOrderRuleType);
            if (m_ruleType != null && m_ruleType.Value == ruleType)
            {
                // selectSet keeps at most one radio checked when several values lie within 1e-06
                // of SelectedPlaceOrderRuleValue.
                var selectSet = false;
                foreach (RadioButton rb in panel1.Controls)
                {
                    if (!selectSet && NormalCommon.IsZero(PlaceOrderRuleTypeList.Value((EStockRatioType)rb.Tag) - ViewModel.SelectedPlaceOrderRuleValue, 1e-06))
                    {
                        selectSet = rb.Checked = true;
                    }
                    else
                    {
                        rb.Checked = false;
                    }
                }
            }
            else
            {
                // m_ruleType starts null, so the first call always takes this branch and builds
                // the radios.
                m_ruleType = ruleType;
                panel1.Controls.Clear();
                PlaceOrderRuleTypeList.TypeDescArray(ruleType, false).ForEach(x =>
                {
                    RadioButton rb = new RadioButton();
                    rb.AutoSize = true;
                    // Radios are left out of the tab order; arrow keys move between them through
                    // Buttons_PreviewKeyDown instead.
                    rb.TabStop = false;
                    rb.Tag = x.Item1;
                    rb.Text = x.Item2;
                    rb.UseVisualStyleBackColor = true;
                    panel1.Controls.Add(rb);
                    if (NormalCommon.IsZero(PlaceOrderRuleTypeList.Value(x.Item1) - ViewModel.SelectedPlaceOrderRuleValue, 1e-06))
                    {
                        rb.Checked = true;
                    }
                    // Attached after the initial Checked assignment, so building a radio does not
                    // push a ratio type into the view model.
                    rb.CheckedChanged += StockRatioType_CheckedChanged;
                    rb.PreviewKeyDown += Buttons_PreviewKeyDown;
                });
            }
        }

        private void SetBindings()
        {
            // Order matters: the primary list needs its data source before InitSelectIndex can
            // find an index in it.
            ResetRuleSource();
            InitSelectIndex();
            checkBoxMinOne.AddBinding("Checked", bs, "IsMinOne");
        }

        public void ResetRuleSource()
        {
            m_initSelecting = true;
            // Disabled indices refer to positions in the previous list, so they are cleared before
            // it is replaced.
            listBoxOrderRule.DisabledIndices.Clear();
            listBoxOrderRule.DataSource = (bs.DataSource as TraderFutureViewModel).PlaceOrderRuleTypes;
            m_initSelecting = false;
        }

        public void InitSelectIndex()
        {
            m_initSelecting = true;
            // The stored rule may be a sub-rule, so it is mapped to its primary entry first. A
            // FindIndex result of -1 leaves no primary item selected.
            var rule = PlaceOrderRuleTypeList.GetFutureVolumeRuleBy2(ViewModel.SelectedPlaceOrderRuleType);
            listBoxOrderRule.SelectedIndex = ViewModel.PlaceOrderRuleTypes.FindIndex(c => c.value == rule);
            refreshRule2();
            if (m_rules2.Count > 0)
            {
                listBoxOrderRule2.SelectedIndex = m_rules2.FindIndex(c => c.value == ViewModel.SelectedPlaceOrderRuleType);
            }
            refreshRuleRadios();
            m_initSelecting = false;
        }

        private void refreshRule2()
        {
            // With no primary selection the secondary list is emptied.
            var rs = listBoxOrderRule.SelectedValue is ETraderVolumeRule selectedRule
                ? ViewModel.GetOrderRuleTypes2(selectedRule)
                : new List<TraderVolumeRuleItem>();
            // Skips rebinding when the list was empty and stays empty. m_rules2 is null before the
            // first call, so that call always assigns.
            if (this.m_rules2 != null && this.m_rules2.Count == 0 && rs.Count == 0)
            {
                return;
            }
            listBoxOrderRule2.DataSource = this.m_rules2 = rs;
        }

        private void ListBoxOrderRule_Click(object sender, EventArgs e)
        {
            // Wired to the OK button's Click in InitializeComponent.
            this.ClosePopup();
        }

        /// <summary>
        /// Prevents re-entry while SelectedVolumeRatioType is being set.
        /// </summary>
        private bool isChecking;
        /// <summary>
        /// Rule category the current radios were built for.
        /// </summary>
        private ETraderVolumeRuleType? m_ruleType;
        /// <summary>
        /// True while lists or radios are set from code, so their handlers skip the view-model
        /// update.
        /// </summary>
        private bool m_initSelecting;

        private void StockRatioType_CheckedChanged(object sender, EventArgs e)
        {
            var rb = sender as RadioButton;
            if (rb == null || !rb.Checked || this.ViewModel == null || m_initSelecting || isChecking) return;

            isChecking = true;
            ViewModel.SelectedVolumeRatioType = (EStockRatioType)rb.Tag;
            isChecking = false;
        }

        /// <summary>
        /// Sub-rules currently shown in the secondary list; null until refreshRule2 first runs.
        /// </summary>
        private List<TraderVolumeRuleItem> m_rules2;
        /// <summary>
        /// Recomputes which primary rules are unavailable each time the panel takes focus. With no
        /// trade account, AvailableSellVolume and AvailableFunds are disabled. Without a position,
        /// and unless the rule is a custom adjust, the close rules are disabled as well.
        /// </summary>
        public void SetFocus()
        {
            void disableItem(ETraderVolumeRule rule)
            {
                var i = ViewModel.PlaceOrderRuleTypes.FindIndex(c => c.value == rule);
                if (i >= 0)
                {
                    listBoxOrderRule.DisableItem(i);
                }
            }

            listBoxOrderRule.DisabledIndices.Clear();
            if (this.ViewModel.SelectedTradeAccounts.Count == 0)
            {
                disableItem(ETraderVolumeRule.AvailableSellVolume);
                disableItem(ETraderVolumeRule.AvailableFunds);
            }
            if (!PlaceOrderRuleTypeList.IsAdjustCustom(ViewModel.SelectedPlaceOrderRuleType) && !ViewModel.IsHavePosition)
            {
                disableItem(ETraderVolumeRule.AvailableCloseLong);
                disableItem(ETraderVolumeRule.AvailableCloseShort);
                disableItem(ETraderVolumeRule.AvailableCloseVolume);
            }
            // A disabled selection above index 0 falls back to the first item; index 0 itself is
            // never moved away from.
            if (this.listBoxOrderRule.SelectedIndex > 0 && this.listBoxOrderRule.DisabledIndices.Contains(this.listBoxOrderRule.SelectedIndex))
            {
                this.listBoxOrderRule.SelectedIndex = 0;
            }
            this.listBoxOrderRule.Focus();
        }

        /// <summary>
        /// Shared by the checkbox and the radios: Down steps to the next control, Up returns to the
        /// primary list, and Return closes the popup.
        /// </summary>
        private void Buttons_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            var c = sender as Control;
            if (e.KeyCode == Keys.Down)
            {
                c?.PerformTabKey();
            }
            else if (e.KeyCode == Keys.Up)
            {
                this.listBoxOrderRule.Focus();
            }
            else if (e.KeyCode == Keys.Return)
            {
                this.ClosePopup();
            }
        }

        private void ListBoxOrderRule_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Modified keys, such as Shift+Down, keep the list's default handling.
            if (e.Modifiers != Keys.None) return;

            if (e.KeyCode == Keys.Return)
            {
                this.ClosePopup();
            }
            else if (e.KeyCode == Keys.Down)
            {
                if (sender == this.listBoxOrderRule)
                {
                    // Down on the last item leaves the list for the checkbox; on any other item
                    // the list moves its selection as usual.
                    if (this.listBoxOrderRule.SelectedIndex == (listBoxOrderRule as ListBox).Items.Count - 1)
                    {
                        this.checkBoxMinOne.Focus();
                    }
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                this.listBoxOrderRule.Focus();
            }
        }

        private System.ComponentModel.IContainer components = null;
        private Panel panelPY;
        private CheckBox checkBoxMinOne;
        private Panel panelTop;
        private ToolTip toolTip;
        private Button btnOK;
        /// <summary>
        /// Holds the generated ratio radio buttons.
        /// </summary>
        private FlowLayoutPanel panel1;
        private ListBoxEx listBoxOrderRule;
        private ListBoxEx listBoxOrderRule2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: panelTop fills the control, with the radio strip docked top, the
        /// secondary list docked right at 126 wide, and the primary list filling the rest. The
        /// bottom strip holds the "at least one lot" checkbox and the OK button.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelPY = new Panel();
            this.btnOK = new Button();
            this.checkBoxMinOne = new CheckBox();
            this.panelTop = new Panel();
            this.panel1 = new FlowLayoutPanel();
            this.toolTip = new ToolTip();
            this.listBoxOrderRule2 = new ListBoxEx();
            this.listBoxOrderRule = new ListBoxEx();
            this.panelPY.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPY
            // 
            this.panelPY.Controls.Add(this.btnOK);
            this.panelPY.Controls.Add(this.checkBoxMinOne);
            this.panelPY.Dock = DockStyle.Bottom;
            this.panelPY.Location = new Point(0, 316);
            this.panelPY.Name = "panelPY";
            this.panelPY.Size = new Size(323, 28);
            this.panelPY.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(246, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(45, 27);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.ListBoxOrderRule_Click);
            // 
            // checkBoxMinOne
            // 
            this.checkBoxMinOne.AutoSize = true;
            this.checkBoxMinOne.Location = new Point(4, 3);
            this.checkBoxMinOne.Name = "checkBoxMinOne";
            this.checkBoxMinOne.Size = new Size(84, 24);
            this.checkBoxMinOne.TabIndex = 3;
            this.checkBoxMinOne.Text = "至少一手";
            this.checkBoxMinOne.UseVisualStyleBackColor = true;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.listBoxOrderRule);
            this.panelTop.Controls.Add(this.listBoxOrderRule2);
            this.panelTop.Controls.Add(this.panel1);
            this.panelTop.Dock = DockStyle.Fill;
            this.panelTop.Location = new Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new Padding(0, 0, 0, 2);
            this.panelTop.Size = new Size(323, 316);
            this.panelTop.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(323, 30);
            this.panel1.TabIndex = 8;
            // 
            // listBoxOrderRule2
            // 
            this.listBoxOrderRule2.BorderStyle = BorderStyle.None;
            this.listBoxOrderRule2.DisplayMember = "Description";
            this.listBoxOrderRule2.Dock = DockStyle.Right;
            this.listBoxOrderRule2.ItemHeight = 19;
            this.listBoxOrderRule2.Location = new Point(197, 30);
            this.listBoxOrderRule2.Name = "listBoxOrderRule2";
            this.listBoxOrderRule2.Size = new Size(126, 284);
            this.listBoxOrderRule2.TabIndex = 10;
            this.listBoxOrderRule2.ValueMember = "value";
            // 
            // listBoxOrderRule
            // 
            this.listBoxOrderRule.BorderStyle = BorderStyle.None;
            this.listBoxOrderRule.DisplayMember = "Description";
            this.listBoxOrderRule.Dock = DockStyle.Fill;
            this.listBoxOrderRule.ItemHeight = 19;
            this.listBoxOrderRule.Location = new Point(0, 30);
            this.listBoxOrderRule.Name = "listBoxOrderRule";
            this.listBoxOrderRule.Size = new Size(197, 284);
            this.listBoxOrderRule.TabIndex = 11;
            this.listBoxOrderRule.ValueMember = "value";
            // 
            // TraderFutureQtyUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelPY);
            this.Font = new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.Name = "TraderFutureQtyUC";
            this.Size = new Size(323, 310);
            this.panelPY.ResumeLayout(false);
            this.panelPY.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
