/*
 * Lets the user choose how an order's volume is set, in three linked parts: a main rule list, a
 * second list of sub-rules for the chosen main rule, and a row of ratio radio buttons. All three
 * read and write the TraderStockViewModel held by the shared BindingSource. OnLoad binds the main
 * list and selects the entries that match the view model's current rule before the selection
 * handlers are attached. Choosing a main rule reloads the sub-rule list, and the main rule is
 * written to the view model only when that list is empty. The OK button and the Enter key close
 * the popup through ClosePopup, while the Up and Down keys move focus between the radio row and
 * the main list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LanroVik.Extension;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.ViewModels;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Trade.SubItems
{
    public partial class TraderStockQtyUC : UserControl
    {
        BindingSource bs;
        private bool isLoaded;
        private bool isChecking;
        TraderStockViewModel ViewModel
        {
            // Read on every access, so it follows any later change to the BindingSource's
            // DataSource.
            get { return bs.DataSource as TraderStockViewModel; }
        }

        public TraderStockQtyUC(BindingSource bindingSource)
        {
            InitializeComponent();
            Init(bindingSource);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Guards against binding twice and attaching the handlers twice if OnLoad runs again.
            if (isLoaded) return;
            isLoaded = true;
            SetBindings();
            // Attached after SetBindings so the initial selection made there never reaches these
            // handlers.
            listBoxOrderRule.SelectedValueChanged += ListBoxOrderRule_SelectedValueChanged;
            listBoxOrderRule2.SelectedValueChanged += ListBoxOrderRule2_SelectedValueChanged;
            refreshRuleRadios();
        }

        private void Init(BindingSource bindingSource)
        {
            this.bs = bindingSource;
            this.ControlAutoSize(false);
            toolTip.SetToolTip(listBoxOrderRule, "双击选中并关闭");
            listBoxOrderRule.PreviewKeyDown += ListBoxOrderRule_PreviewKeyDown; 
        }

        /// <summary>
        /// Category that panel1's radio buttons were last built for; null until the first build,
        /// which forces one.
        /// </summary>
        ETraderVolumeRuleType? m_ruleType;
        /// <summary>
        /// Radio button matching the current value, used as the focus target by SetFocus and by the
        /// Up key.
        /// </summary>
        RadioButton m_defaultRadioBtn;
        /// <summary>
        /// True while InitSelectIndex runs, so selections made from code are not written to the
        /// view model.
        /// </summary>
        bool m_initSelecting = false;
        List<TraderVolumeRuleItem> m_rules2;
        private void ListBoxOrderRule_SelectedValueChanged(object sender, EventArgs e)
        {
            // A main rule that has sub-rules leaves the view model unchanged here; the choice is
            // completed in the second list.
            if (m_initSelecting) return;
            refreshRule2();
            if (m_rules2.Count > 0) return;

            ViewModel.SelectedPlaceOrderRuleType = (ETraderVolumeRule)listBoxOrderRule.SelectedValue;
            if (listBoxOrderRule2.SelectedIndex < 0 && !PlaceOrderRuleTypeList.IsAdjustRoot(ViewModel.SelectedPlaceOrderRuleType))
                ViewModel.CheckSetSelectedPlaceOrderRuleValue(ViewModel.SelectedPlaceOrderRuleType);
            refreshRuleRadios();
        }
        private void ListBoxOrderRule2_SelectedValueChanged(object sender, EventArgs e)
        {
            // The index is -1 when the second list is empty or has no selection.
            if (m_initSelecting || listBoxOrderRule2.SelectedIndex < 0)
                return;

            // The sub-rule becomes the rule type; its value is checked against the sub-rule itself
            // under an adjust root, otherwise against the root.
            ViewModel.SelectedPlaceOrderRuleType = (ETraderVolumeRule)listBoxOrderRule2.SelectedValue;
            ETraderVolumeRule root = (ETraderVolumeRule)listBoxOrderRule.SelectedValue;

            // 根不动，检查自己
            if (PlaceOrderRuleTypeList.IsAdjustRoot(root))
                ViewModel.CheckSetSelectedPlaceOrderRuleValue(ViewModel.SelectedPlaceOrderRuleType);
            // 根不为自定义，根传入
            else
                ViewModel.CheckSetSelectedPlaceOrderRuleValue(root);

            refreshRuleRadios();
        }


        private void refreshRuleRadios()
        {
            m_defaultRadioBtn = null;
            ETraderVolumeRuleType type = PlaceOrderRuleTypeList.RuleType(this.ViewModel.SelectedPlaceOrderRuleType);
            // Same category: the row is kept and only re-checked. The first button whose value
            // matches SelectedPlaceOrderRuleValue, compared with IsZero, is checked and every
            // other one is unchecked.
            if (m_ruleType.HasValue && m_ruleType.Value == type)
            {
                bool found = false;
                foreach (RadioButton rb in panel1.Controls)
                {
                    if (!found && (PlaceOrderRuleTypeList.Value((EStockRatioType)rb.Tag) - ViewModel.SelectedPlaceOrderRuleValue).IsZero())
                    {
                        m_defaultRadioBtn = rb;
                        found = rb.Checked = true;
                    }
                    else
                    {
                        rb.Checked = false;
                    }
                }
            }
            else
            {
                // New category: the row is rebuilt from the category's descriptions.
                m_ruleType = type;
                panel1.Controls.Clear();
                PlaceOrderRuleTypeList.TypeDescArray(type, true).ForEach(x =>
                {
                    RadioButton rb = new RadioButton();
                    rb.AutoSize = true;
                    rb.TabStop = false;
                    rb.Tag = x.Item1;
                    rb.Text = x.Item2;
                    rb.UseVisualStyleBackColor = true;
                    panel1.Controls.Add(rb);
                    if ((PlaceOrderRuleTypeList.Value(x.Item1) - ViewModel.SelectedPlaceOrderRuleValue).IsZero())
                    {
                        rb.Checked = true;
                    }
                    // Attached after Checked is set, so building the row does not write
                    // SelectedStockRatioType back.
                    rb.CheckedChanged += StockRatioType_CheckedChanged;
                    rb.PreviewKeyDown += Buttons_PreviewKeyDown;
                }
                );
            }
        }

        void SetBindings()
        {
            listBoxOrderRule.AddBinding("DataSource", bs, "StockOrderRules");
            InitSelectIndex();
        }

        public void InitSelectIndex()
        {
            m_initSelecting = true;
            // The current rule may be a sub-rule, so it is first mapped to its main-list entry;
            // FindIndex returns -1 if no entry matches.
            var rule = PlaceOrderRuleTypeList.GetStockVolumeRuleBy2(ViewModel.SelectedPlaceOrderRuleType);
            listBoxOrderRule.SelectedIndex = ViewModel.StockOrderRules.FindIndex(c => c.value == rule);
            refreshRule2();

            if (m_rules2.Count > 0)
                listBoxOrderRule2.SelectedIndex = m_rules2.FindIndex(c => c.value == ViewModel.SelectedPlaceOrderRuleType);
            refreshRuleRadios();
            m_initSelecting = false;
        }

        void refreshRule2()
        {
            List<TraderVolumeRuleItem> rules = listBoxOrderRule.SelectedValue is ETraderVolumeRule selectedRule
                ? ViewModel.GetOrderRuleTypes2(selectedRule)
                : new List<TraderVolumeRuleItem>();
            // Skips reassigning DataSource when old and new lists are both empty; the null check
            // makes the first call always assign.
            if (m_rules2 != null && m_rules2.Count == 0 && rules.Count == 0) return;

            listBoxOrderRule2.DataSource = m_rules2 = rules;
        }

        private void StockRatioType_CheckedChanged(object sender, EventArgs e)
        {
            var rb = sender as RadioButton;
            // Only the button being checked acts, not the one being unchecked. isChecking stops a
            // re-entrant call while the view model is updated.
            if (rb == null || !rb.Checked || isChecking) return;
            m_defaultRadioBtn = rb;

            if (ViewModel == null || m_initSelecting) return;
            isChecking = true;
            ViewModel.SelectedStockRatioType = (EStockRatioType)rb.Tag;
            isChecking = false;
        }

        private void ListBoxOrderRule_Click(object sender, EventArgs e)
        {
            // Handles btnOK's Click in the designer code.
            this.ClosePopup();
        }

        internal void SetFocus()
        {
            Action<ETraderVolumeRule> disableItem = rule =>
            {
                int ruleIndex = ViewModel.StockOrderRules.FindIndex(c => c.value == rule);
                // Rules that are not in the main list are skipped.
                if (ruleIndex >= 0) listBoxOrderRule.DisableItem(ruleIndex);
            };

            listBoxOrderRule.DisabledIndices.Clear();

            // With no trade account selected, the fund-based rules are disabled.
            if (ViewModel.SelectedTradeAccounts.Count == 0)
            {
                disableItem(ETraderVolumeRule.AvailableFunds);
                disableItem(ETraderVolumeRule.Equity);
            }
            // Position-based rules are disabled when there is no position, unless the current rule
            // is an adjust-custom rule.
            if (!PlaceOrderRuleTypeList.IsAdjustCustom(ViewModel.SelectedPlaceOrderRuleType)
                && !ViewModel.IsHavePosition)
            {
                disableItem(ETraderVolumeRule.UserPosRatio);
                disableItem(ETraderVolumeRule.AvailableCloseNet);
                disableItem(ETraderVolumeRule.AvailableCloseVolume);
            }

            // A disabled selection falls back to the first item; index 0 itself is not checked.
            if (listBoxOrderRule.SelectedIndex > 0
                && listBoxOrderRule.DisabledIndices.Contains(listBoxOrderRule.SelectedIndex))
            {
                listBoxOrderRule.SelectedIndex = 0;
            }

            // Nothing happens if no radio button matched the current value.
            m_defaultRadioBtn?.PerformTabKey();
        }

        private void Buttons_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                // Down moves from the radio row to the main list.
                this.listBoxOrderRule.Focus();
            }
            else if (e.KeyCode == Keys.Return)
            {
                this.ClosePopup();
            }
        }

        private void ListBoxOrderRule_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.ClosePopup();
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Up on the top item returns focus to the radio row.
                if (listBoxOrderRule.SelectedIndex == 0)
                    m_defaultRadioBtn?.Focus();
            }
        }

    }
}
