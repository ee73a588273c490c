// Stand-in for DevExpress WinForms (DevExpress.XtraEditors controls): each editor hosts the closest
// Windows Forms control; no vendor code, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public DefaultBoolean AllowFormGlass { get; set; }
        public bool AllowMdiBar { get; set; }
        public bool ShowMdiChildCaptionInParentTitle { get; set; }
        public Font DefaultAppearanceFont { get { return Font; } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class XtraUserControl : UserControl
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class BaseControl : Control
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public string ToolTip { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public object StyleController { get; set; }
    }

    /// <summary>An editor of one value (EditValue) with its settings in Properties.</summary>
    public class BaseEdit : BaseControl, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        private object editValue;
        private readonly RepositoryItem properties;
        protected bool updating;

        public BaseEdit() { properties = CreateRepositoryItem(); properties.OwnerEdit = this; Size = new Size(100, 20); }

        protected virtual RepositoryItem CreateRepositoryItem() { return new RepositoryItem(); }
        public RepositoryItem Properties { get { return properties; } }

        public object OldEditValue { get; private set; }
        public bool IsModified { get; set; }
        public bool EnterMoveNextControl { get; set; }
        public string ErrorText { get; set; }
        public bool InplaceType { get; set; }
        public object MenuManager { get; set; }
        public bool ReadOnly { get { return properties.ReadOnly; } set { properties.ReadOnly = value; OnReadOnlyChanged(); } }

        public event EventHandler EditValueChanged { add { properties.EditValueChanged += value; } remove { properties.EditValueChanged -= value; } }
        public event ChangingEventHandler EditValueChanging { add { properties.EditValueChanging += value; } remove { properties.EditValueChanging -= value; } }
        public event CustomDisplayTextEventHandler CustomDisplayText { add { properties.CustomDisplayText += value; } remove { properties.CustomDisplayText -= value; } }

        public virtual object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                if (!properties.RaiseEditValueChanging(this, editValue, value)) return;
                OldEditValue = editValue;
                editValue = value;
                IsModified = true;
                updating = true;
                try { OnEditValueShown(); } finally { updating = false; }
                properties.RaiseEditValueChanged(this);
            }
        }

        /// <summary>Shows the current value in the hosted control.</summary>
        protected virtual void OnEditValueShown() { base.Text = DisplayText; }
        protected virtual void OnReadOnlyChanged() { }

        /// <summary>Called by the hosted control when the user changed the value.</summary>
        protected void SetValueFromUser(object value) { if (!updating) EditValue = value; }

        public virtual string DisplayText { get { return properties.GetDisplayText(editValue); } }

        public override string Text { get { return DisplayText; } set { EditValue = value; } }

        public bool DoValidate() { var e = new CancelEventArgs(); OnValidating(e); if (!e.Cancel) OnValidated(EventArgs.Empty); return !e.Cancel; }
        public void Reset() { EditValue = null; }
        public virtual void SelectAll() { }
        public void RefreshEditValue() { bool was = updating; updating = true; try { OnEditValueShown(); } finally { updating = was; } }
        public void SendKey(Message message, KeyEventArgs e) { }

        /// <summary>The name the editor is registered under.</summary>
        public virtual string EditorTypeName { get { return GetType().Name; } }
        /// <summary>Whether the editor keeps the key instead of the control that hosts it.</summary>
        public virtual bool IsNeededKey(KeyEventArgs e) { return false; }
        protected override bool IsInputKey(Keys keyData) { return IsNeededKey(new KeyEventArgs(keyData)) || base.IsInputKey(keyData); }
    }

    /// <summary>Hosts an inner Windows Forms control that fills the editor.</summary>
    public class HostEdit<TInner> : BaseEdit where TInner : Control, new()
    {
        protected readonly TInner Inner;
        public HostEdit()
        {
            Inner = new TInner { Dock = DockStyle.Fill };
            Controls.Add(Inner);
            Inner.Click += (s, e) => { Properties.RaiseClick(this, e); OnClick(e); };
            Inner.DoubleClick += (s, e) => { Properties.RaiseDoubleClick(this, e); OnDoubleClick(e); };
            Inner.KeyDown += (s, e) => { Properties.RaiseKeyDown(this, e); OnKeyDown(e); };
            Inner.KeyPress += (s, e) => { Properties.RaiseKeyPress(this, e); OnKeyPress(e); };
            Inner.MouseDown += (s, e) => { Properties.RaiseMouseDown(this, e); OnMouseDown(e); };
            Inner.MouseUp += (s, e) => { Properties.RaiseMouseUp(this, e); OnMouseUp(e); };
            Inner.Enter += (s, e) => Properties.RaiseEnter(this);
            Inner.Leave += (s, e) => Properties.RaiseLeave(this);
        }
        public override Font Font { get { return base.Font; } set { base.Font = value; Inner.Font = value; } }
        public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; Inner.BackColor = value; } }
        public override Color ForeColor { get { return base.ForeColor; } set { base.ForeColor = value; Inner.ForeColor = value; } }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Inner.Enabled = Enabled; }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Inner.Focus(); }
    }

    public class TextEdit : HostEdit<TextBox>
    {
        public TextEdit()
        {
            Inner.TextChanged += (s, e) => { if (!updating) { SetValueFromUser(Inner.Text); OnTextChanged(e); } };
            Inner.Validated += (s, e) => OnEditValueShown();
        }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTextEdit(); }
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }
        protected override void OnEditValueShown()
        {
            var p = Properties;
            Inner.ReadOnly = p.ReadOnly;
            if (p.PasswordChar != '\0') Inner.PasswordChar = p.PasswordChar;
            Inner.UseSystemPasswordChar = p.UseSystemPasswordChar;
            if (p.MaxLength > 0) Inner.MaxLength = p.MaxLength;
            if (!Inner.Focused) Inner.Text = DisplayText;
        }
        protected override void OnReadOnlyChanged() { Inner.ReadOnly = Properties.ReadOnly; }
        protected override void OnCreateControl() { base.OnCreateControl(); RefreshEditValue(); }
        public override void SelectAll() { Inner.SelectAll(); }
        public int SelectionStart { get { return Inner.SelectionStart; } set { Inner.SelectionStart = value; } }
        public int SelectionLength { get { return Inner.SelectionLength; } set { Inner.SelectionLength = value; } }
        public string SelectedText { get { return Inner.SelectedText; } set { Inner.SelectedText = value; } }
        public void DeselectAll() { Inner.SelectionLength = 0; }
        public void ScrollToCaret() { Inner.ScrollToCaret(); }
        public void Select(int start, int length) { Inner.Select(start, length); }
    }

    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = Padding.Empty };

        public ButtonEdit()
        {
            Controls.Add(buttonPanel);
            Properties.Buttons.CollectionChanged += (s, e) => LayoutButtons();
            LayoutButtons();
        }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemButtonEdit(); }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
        public event ButtonPressedEventHandler ButtonClick { add { Properties.ButtonClick += value; } remove { Properties.ButtonClick -= value; } }
        public event ButtonPressedEventHandler ButtonPressed { add { Properties.ButtonPressed += value; } remove { Properties.ButtonPressed -= value; } }

        /// <summary>One small button per visible editor button; a click raises ButtonClick with it.</summary>
        protected virtual void LayoutButtons()
        {
            buttonPanel.Controls.Clear();
            buttonPanel.Visible = Properties.ShowButtons;
            int i = 0;
            foreach (EditorButton eb in Properties.Buttons)
            {
                eb.Index = i++;
                if (!eb.Visible) continue;
                var b = new Button { Text = ButtonText(eb), Image = eb.Image, Width = eb.Width > 0 ? eb.Width : 20, Height = 18, Margin = Padding.Empty, Enabled = eb.Enabled, FlatStyle = FlatStyle.Flat };
                var button = eb;
                b.Click += (s, e) => OnEditorButtonClick(button);
                buttonPanel.Controls.Add(b);
            }
        }

        protected virtual void OnEditorButtonClick(EditorButton button) { Properties.RaiseButtonClick(this, button); }

        private static string ButtonText(EditorButton b)
        {
            if (!string.IsNullOrEmpty(b.Caption) || b.Image != null) return b.Caption;
            switch (b.Kind)
            {
                case ButtonPredefines.Combo: case ButtonPredefines.DropDown: case ButtonPredefines.Down: return "▾";
                case ButtonPredefines.Ellipsis: return "…";
                case ButtonPredefines.Delete: case ButtonPredefines.Close: case ButtonPredefines.Clear: return "×";
                case ButtonPredefines.Plus: return "+";
                case ButtonPredefines.Minus: return "-";
                default: return "";
            }
        }
    }

    /// <summary>A button edit that opens a drop-down with its popup control.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        private ToolStripDropDown dropDown;

        public PopupBaseEdit() { Inner.ReadOnly = true; }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPopupBase(); }
        public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }
        public event EventHandler Popup { add { Properties.Popup += value; } remove { Properties.Popup -= value; } }
        public event CloseUpEventHandler CloseUp { add { Properties.CloseUp += value; } remove { Properties.CloseUp -= value; } }
        public event CancelEventHandler QueryPopUp { add { Properties.QueryPopUp += value; } remove { Properties.QueryPopUp -= value; } }
        public bool IsPopupOpen { get { return dropDown != null && dropDown.Visible; } }

        protected override void OnEditorButtonClick(EditorButton button)
        {
            base.OnEditorButtonClick(button);
            if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown) ShowPopup();
        }

        protected virtual Control CreatePopupControl() { return null; }
        protected virtual void OnPopupClosed(bool accept) { }

        public virtual void ShowPopup()
        {
            if (IsPopupOpen || !Properties.RaiseQueryPopUp(this)) return;
            var content = CreatePopupControl();
            if (content == null) return;
            var min = Properties.PopupFormMinSize;
            content.Size = new Size(Math.Max(Width, Math.Max(min.Width, content.Width)), Math.Max(min.Height, content.Height));
            dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = Properties.CloseOnOuterMouseClick };
            dropDown.Items.Add(new ToolStripControlHost(content) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = content.Size });
            dropDown.Closed += (s, e) => { OnPopupClosed(true); Properties.RaiseCloseUp(this, new CloseUpEventArgs(true) { Value = EditValue }); };
            Properties.RaisePopup(this);
            dropDown.Show(this, new Point(0, Height));
        }

        public virtual void ClosePopup() { if (IsPopupOpen) dropDown.Close(); }
        public void CancelPopup() { ClosePopup(); }
    }

    public class ComboBoxEdit : HostEdit<ComboBox>
    {
        public ComboBoxEdit()
        {
            Properties.Items.CollectionChanged += (s, e) => FillItems();
            Inner.SelectedIndexChanged += (s, e) => { if (!updating) { SetValueFromUser(Inner.SelectedIndex >= 0 ? Properties.Items[Inner.SelectedIndex] : null); Properties.RaiseSelectedIndexChanged(this); } };
            Inner.TextChanged += (s, e) => { if (!updating && Inner.DropDownStyle == ComboBoxStyle.DropDown && Inner.SelectedIndex < 0) SetValueFromUser(Inner.Text); };
        }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemComboBox(); }
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }
        public event EventHandler SelectedIndexChanged { add { Properties.SelectedIndexChanged += value; } remove { Properties.SelectedIndexChanged -= value; } }
        public event EventHandler SelectedValueChanged { add { Properties.SelectedValueChanged += value; } remove { Properties.SelectedValueChanged -= value; } }
        public int SelectedIndex { get { return Properties.Items.IndexOf(EditValue); } set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; } }
        public object SelectedItem { get { return SelectedIndex >= 0 ? EditValue : null; } set { EditValue = value; } }

        private void FillItems()
        {
            updating = true;
            Inner.Items.Clear();
            foreach (var i in Properties.Items) Inner.Items.Add(Properties.GetItemDisplayText(i));
            Inner.SelectedIndex = Properties.Items.IndexOf(EditValue);
            updating = false;
        }

        protected override void OnEditValueShown()
        {
            Inner.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            if (Inner.Items.Count != Properties.Items.Count) FillItems();
            int i = Properties.Items.IndexOf(EditValue);
            Inner.SelectedIndex = i;
            if (i < 0 && Inner.DropDownStyle == ComboBoxStyle.DropDown) Inner.Text = DisplayText;
        }
        protected override void OnCreateControl() { base.OnCreateControl(); updating = true; OnEditValueShown(); updating = false; }
        public void ShowPopup() { Inner.DroppedDown = true; }
        public void ClosePopup() { Inner.DroppedDown = false; }
    }

    /// <summary>A combo whose drop-down is a checked list; EditValue holds the checked values.</summary>
    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        private CheckedListBoxControl list;

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCheckedComboBoxEdit(); }
        public new RepositoryItemCheckedComboBoxEdit Properties { get { return (RepositoryItemCheckedComboBoxEdit)base.Properties; } }

        /// <summary>The list shown in the open drop-down.</summary>
        public CheckedListBoxControl InternalListBox { get { return list; } }

        private int offset;
        private bool filling;

        /// <summary>One list for the editor's life (callers hook its events once), filled again at each opening.</summary>
        protected override Control CreatePopupControl()
        {
            if (list == null)
            {
                list = new CheckedListBoxControl { CheckOnClick = true };
                list.ItemCheck += (s, e) =>
                {
                    if (filling) return;
                    // A disabled item keeps its check.
                    if (e.Index >= offset && !Properties.Items[e.Index - offset].Enabled) e.NewValue = e.CurrentValue;
                    else { int n = offset; BeginInvoke(new Action(() => OnListCheck(e.Index, n))); }
                };
            }
            filling = true;
            list.Items.Clear();
            list.Height = Math.Min(Properties.DropDownRows + 1, Properties.Items.Count + 1) * 18 + 8;
            if (Properties.SelectAllItemVisible) list.Items.Add(Properties.SelectAllItemCaption, Properties.Items.Count > 0 && Properties.Items.GetCheckedValues().Count() == Properties.Items.Count);
            offset = list.Items.Count;
            foreach (CheckedListBoxItem item in Properties.Items) list.Items.Add(item, item.Checked);
            filling = false;
            return list;
        }

        private void OnListCheck(int index, int offset)
        {
            if (offset == 1 && index == 0)
            {
                bool all = list.GetItemChecked(0);
                for (int i = 1; i < list.Items.Count; i++) list.SetItemChecked(i, all);
            }
            else if (offset == 1)
            {
                // The select-all row reads whether every item is checked.
                filling = true;
                list.SetItemChecked(0, Enumerable.Range(1, list.Items.Count - 1).All(list.GetItemChecked));
                filling = false;
            }
            for (int i = offset; i < list.Items.Count; i++) Properties.Items[i - offset].Checked = list.GetItemChecked(i);
            RefreshEditValue();
        }

        /// <summary>Sets EditValue from the checked items.</summary>
        public new void RefreshEditValue() { EditValue = Properties.GetCheckedItems(); base.RefreshEditValue(); }

        public override string DisplayText { get { return Properties.GetDisplayText(EditValue); } }
        /// <summary>The text is not typed here, so it follows the checks even while the editor has the focus.</summary>
        protected override void OnEditValueShown() { base.OnEditValueShown(); Inner.Text = DisplayText; }
        /// <summary>Repaints with the text for the items as they are now checked.</summary>
        public override void Refresh() { base.RefreshEditValue(); base.Refresh(); }

        /// <summary>Checks the items whose values EditValue names.</summary>
        public void SetEditValue(object value)
        {
            var values = value is string s ? s.Split(Properties.SeparatorChar).Select(v => v.Trim()).Cast<object>().ToList()
                : (value as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            foreach (CheckedListBoxItem item in Properties.Items)
                item.Checked = values.Any(v => Equals(v, item.Value) || Equals(Convert.ToString(v), Convert.ToString(item.Value)));
            RefreshEditValue();
        }

        public override object EditValue { get { return base.EditValue; } set { base.EditValue = value; } }

        public void CheckAll() { foreach (CheckedListBoxItem i in Properties.Items) i.Checked = true; RefreshEditValue(); }
        public void UnCheckAll() { foreach (CheckedListBoxItem i in Properties.Items) i.Checked = false; RefreshEditValue(); }
    }

    public class SpinEdit : HostEdit<NumericUpDown>
    {
        public SpinEdit()
        {
            Inner.Minimum = decimal.MinValue; Inner.Maximum = decimal.MaxValue;
            Inner.ValueChanged += (s, e) => SetValueFromUser(Inner.Value);
            // A number typed is taken when the box loses focus (to a button too), as on Windows.
            Inner.Leave += (s, e) => { if (decimal.TryParse(Inner.Text, out decimal typed)) Inner.Value = Math.Max(Inner.Minimum, Math.Min(Inner.Maximum, typed)); };
            base.EditValue = 0m;
        }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemSpinEdit(); }
        public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }
        public decimal Value { get { return Convert.ToDecimal(EditValue ?? 0m); } set { EditValue = value; } }
        public override object EditValue { get { return base.EditValue; } set { base.EditValue = value == null || value is DBNull ? value : (object)Clamp(Convert.ToDecimal(value)); } }
        public event EventHandler ValueChanged { add { EditValueChanged += value; } remove { EditValueChanged -= value; } }

        private decimal Clamp(decimal v)
        {
            var p = Properties;
            if (p.MaxValue > p.MinValue) v = Math.Max(p.MinValue, Math.Min(p.MaxValue, v));
            return p.IsFloatValue ? v : Math.Round(v);
        }

        protected override void OnEditValueShown()
        {
            var p = Properties;
            Inner.DecimalPlaces = p.IsFloatValue ? Math.Max(DecimalsOf(p.DisplayFormat.FormatString), DecimalsOf(p.Mask.EditMask)) : 0;
            Inner.Increment = p.Increment;
            Inner.ReadOnly = p.ReadOnly;
            if (p.MaxValue > p.MinValue) { Inner.Minimum = p.MinValue; Inner.Maximum = p.MaxValue; }
            Inner.Value = Math.Max(Inner.Minimum, Math.Min(Inner.Maximum, Value));
        }

        private static int DecimalsOf(string format)
        {
            if (string.IsNullOrEmpty(format)) return 0;
            if ((format[0] == 'n' || format[0] == 'N' || format[0] == 'f' || format[0] == 'F') && int.TryParse(format.Substring(1), out int d)) return d;
            int dot = format.IndexOf('.');
            return dot < 0 ? 0 : format.Length - dot - 1;
        }

        protected override void OnCreateControl() { base.OnCreateControl(); updating = true; OnEditValueShown(); updating = false; }
    }

    public class CheckEdit : HostEdit<CheckBox>
    {
        public CheckEdit()
        {
            Inner.AutoSize = false;
            Inner.CheckStateChanged += (s, e) =>
            {
                if (updating) return;
                var p = Properties;
                SetValueFromUser(Inner.CheckState == CheckState.Checked ? p.ValueChecked : Inner.CheckState == CheckState.Unchecked ? p.ValueUnchecked : p.ValueGrayed);
                p.RaiseCheckedChanged(this);
            };
            base.EditValue = false;
        }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCheckEdit(); }
        public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }
        public event EventHandler CheckedChanged { add { Properties.CheckedChanged += value; } remove { Properties.CheckedChanged -= value; } }
        public event EventHandler CheckStateChanged { add { Properties.CheckedChanged += value; } remove { Properties.CheckedChanged -= value; } }
        public bool Checked { get { return CheckState == CheckState.Checked; } set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; } }
        public CheckState CheckState
        {
            get { return Equals(EditValue, Properties.ValueChecked) ? CheckState.Checked : Equals(EditValue, Properties.ValueUnchecked) || EditValue == null ? CheckState.Unchecked : CheckState.Indeterminate; }
            set
            {
                bool was = Checked;
                EditValue = value == CheckState.Checked ? Properties.ValueChecked : value == CheckState.Unchecked ? Properties.ValueUnchecked : Properties.ValueGrayed;
                if (was != Checked) Properties.RaiseCheckedChanged(this);
            }
        }
        public override string Text { get { return Properties.Caption; } set { Properties.Caption = value; Inner.Text = value; } }
        protected override void OnEditValueShown() { Inner.Text = Properties.Caption; Inner.ThreeState = Properties.AllowGrayed; Inner.CheckState = CheckState; Inner.AutoCheck = !Properties.ReadOnly; }
        protected override void OnCreateControl() { base.OnCreateControl(); updating = true; OnEditValueShown(); updating = false; }
    }

    public class DateEdit : HostEdit<DateTimePicker>
    {
        public DateEdit()
        {
            Inner.Format = DateTimePickerFormat.Short;
            Inner.ValueChanged += (s, e) => SetValueFromUser(Inner.Value);
        }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemDateEdit(); }
        public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }
        public DateTime DateTime { get { return EditValue is DateTime d ? d : DateTime.MinValue; } set { EditValue = value; } }
        public event EventHandler DateTimeChanged { add { EditValueChanged += value; } remove { EditValueChanged -= value; } }
        protected override void OnEditValueShown()
        {
            var f = Properties.DisplayFormat.FormatString;
            if (!string.IsNullOrEmpty(f) && f.Length > 1) { Inner.Format = DateTimePickerFormat.Custom; Inner.CustomFormat = f; }
            if (EditValue is DateTime d && d >= DateTimePicker.MinimumDateTime && d <= DateTimePicker.MaximumDateTime) Inner.Value = d;
        }
        protected override void OnCreateControl() { base.OnCreateControl(); updating = true; OnEditValueShown(); updating = false; }
    }

    public class TimeEdit : HostEdit<DateTimePicker>
    {
        public TimeEdit()
        {
            Inner.Format = DateTimePickerFormat.Time; Inner.ShowUpDown = true;
            Inner.ValueChanged += (s, e) => SetValueFromUser(Inner.Value);
            base.EditValue = DateTime.Today;
        }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTimeEdit(); }
        public new RepositoryItemTimeEdit Properties { get { return (RepositoryItemTimeEdit)base.Properties; } }
        public DateTime Time { get { return EditValue is DateTime d ? d : DateTime.MinValue; } set { EditValue = value; } }
        protected override void OnEditValueShown()
        {
            var f = Properties.Mask.EditMask;
            if (string.IsNullOrEmpty(f)) f = Properties.DisplayFormat.FormatString;
            if (!string.IsNullOrEmpty(f) && f.Length > 1) { Inner.Format = DateTimePickerFormat.Custom; Inner.CustomFormat = f; }
            if (EditValue is DateTime d && d >= DateTimePicker.MinimumDateTime) Inner.Value = d;
            else if (EditValue is TimeSpan t) Inner.Value = DateTime.Today + t;
        }
        protected override void OnCreateControl() { base.OnCreateControl(); updating = true; OnEditValueShown(); updating = false; }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Inner.Multiline = true; Inner.ScrollBars = ScrollBars.Vertical; Inner.AcceptsReturn = true; }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMemoEdit(); }
        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }
        public string[] Lines { get { return Inner.Lines; } set { EditValue = string.Join(Environment.NewLine, value); } }
        protected override void OnEditValueShown() { Inner.WordWrap = Properties.WordWrap; Inner.ScrollBars = Properties.ScrollBars; base.OnEditValueShown(); }
    }

    /// <summary>Picks a row of its data source; EditValue is the row's ValueMember.</summary>
    public class LookUpEdit : HostEdit<ComboBox>
    {
        public LookUpEdit()
        {
            Inner.DropDownStyle = ComboBoxStyle.DropDownList;
            Inner.SelectedIndexChanged += (s, e) =>
            {
                var rows = Properties.Rows();
                if (rows != null && Inner.SelectedIndex >= 0 && Inner.SelectedIndex < rows.Count)
                    SetValueFromUser(RepositoryItemCheckedComboBoxEdit.Member(rows[Inner.SelectedIndex], Properties.ValueMember));
            };
        }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemLookUpEdit(); }
        public new RepositoryItemLookUpEdit Properties { get { return (RepositoryItemLookUpEdit)base.Properties; } }
        public object GetSelectedDataRow() { return Properties.GetDataSourceRowByKeyValue(EditValue); }
        public int ItemIndex { get { return Inner.SelectedIndex; } set { Inner.SelectedIndex = value; } }
        protected override void OnEditValueShown()
        {
            var rows = Properties.Rows();
            Inner.Items.Clear();
            if (rows == null) return;
            int sel = -1, i = 0;
            foreach (var r in rows)
            {
                Inner.Items.Add(Convert.ToString(RepositoryItemCheckedComboBoxEdit.Member(r, Properties.DisplayMember)));
                if (Equals(RepositoryItemCheckedComboBoxEdit.Member(r, Properties.ValueMember), EditValue)) sel = i;
                i++;
            }
            Inner.SelectedIndex = sel;
        }
        protected override void OnCreateControl() { base.OnCreateControl(); updating = true; OnEditValueShown(); updating = false; }
    }

    public class MarqueeProgressBarControl : HostEdit<ProgressBar>
    {
        public MarqueeProgressBarControl() { Inner.Style = ProgressBarStyle.Marquee; }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemProgressBar(); }
        public new RepositoryItemProgressBar Properties { get { return (RepositoryItemProgressBar)base.Properties; } }
    }

    /// <summary>Shows a colour; a click opens the colour dialog.</summary>
    public class ColorPickEdit : HostEdit<Button>
    {
        public ColorPickEdit()
        {
            Inner.FlatStyle = FlatStyle.Flat;
            Inner.Click += (s, e) =>
            {
                if (Properties.ReadOnly) return;
                using (var dlg = new ColorDialog { Color = Color })
                    if (dlg.ShowDialog(FindForm()) == DialogResult.OK) Color = dlg.Color;
            };
            base.EditValue = Color.Black;
        }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemColorPickEdit(); }
        public new RepositoryItemColorPickEdit Properties { get { return (RepositoryItemColorPickEdit)base.Properties; } }
        public Color Color { get { return EditValue is Color c ? c : EditValue is int i ? Color.FromArgb(i) : Color.Empty; } set { EditValue = Properties.StoreColorAsInteger ? (object)value.ToArgb() : value; } }
        public event EventHandler ColorChanged { add { EditValueChanged += value; } remove { EditValueChanged -= value; } }
        protected override void OnEditValueShown() { Inner.BackColor = Color.IsEmpty ? Properties.AutomaticColor : Color; }
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LabelAutoSizeMode AutoSizeMode { get { return AutoSize ? LabelAutoSizeMode.Default : LabelAutoSizeMode.None; } set { AutoSize = value != LabelAutoSizeMode.None; } }
        public bool AllowHtmlString { get; set; }
        public bool LineVisible { get; set; }
        public string ToolTip { get; set; }
        public ToolTipController ToolTipController { get; set; }
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Appearance.Options.UseFont) Font = Appearance.Font;
            if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
            if (Appearance.Options.UseTextOptions) TextAlign = Appearance.TextOptions.HAlignment == HorzAlignment.Far ? ContentAlignment.MiddleRight
                : Appearance.TextOptions.HAlignment == HorzAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
        }
    }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class SimpleButton : Button
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
        public BorderStyles ButtonStyle { get; set; }
        public bool AllowFocus { get; set; } = true;
        public string ToolTip { get; set; }
        public bool AllowHtmlDraw { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (ImageOptions.Image != null) Image = ImageOptions.Image;
            if (Appearance.Options.UseFont) Font = Appearance.Font;
            if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
        }
    }

    public class SimpleButtonImageOptions
    {
        public Image Image { get; set; }
        public ImageLocation Location { get; set; }
    }

    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
        public static DialogResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(text, caption, buttons); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
        public static DialogResult Show(IWin32Window owner, string text) { return MessageBox.Show(owner, text); }
        public static DialogResult Show(IWin32Window owner, string text, string caption) { return MessageBox.Show(owner, text, caption); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(owner, text, caption, buttons); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(owner, text, caption, buttons, icon); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) { return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton); }
    }

    public enum SplitPanelVisibility { Both, Panel1, Panel2 }
    public enum SplitFixedPanel { None, Panel1, Panel2 }

    public class SplitGroupPanel : Panel
    {
        public bool ShowCaption { get; set; }
        public string Text2 { get; set; }
        public int MinSize { get; set; }
    }

    /// <summary>Two panels with a splitter, on a SplitContainer.</summary>
    public class SplitContainerControl : SplitContainer
    {
        private readonly SplitGroupPanel panel1 = new SplitGroupPanel { Dock = DockStyle.Fill }, panel2 = new SplitGroupPanel { Dock = DockStyle.Fill };
        public SplitContainerControl() { base.Panel1.Controls.Add(panel1); base.Panel2.Controls.Add(panel2); }
        public new SplitGroupPanel Panel1 { get { return panel1; } }
        public new SplitGroupPanel Panel2 { get { return panel2; } }
        public bool Horizontal { get { return Orientation == Orientation.Vertical; } set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; } }
        public int SplitterPosition { get { return SplitterDistance; } set { if (value > 0) try { SplitterDistance = value; } catch (Exception) { } } }
        public new SplitFixedPanel FixedPanel { get { return (SplitFixedPanel)(int)base.FixedPanel; } set { base.FixedPanel = (System.Windows.Forms.FixedPanel)(int)value; } }
        public SplitPanelVisibility PanelVisibility
        {
            get { return Panel1Collapsed ? SplitPanelVisibility.Panel2 : Panel2Collapsed ? SplitPanelVisibility.Panel1 : SplitPanelVisibility.Both; }
            set { Panel1Collapsed = value == SplitPanelVisibility.Panel2; Panel2Collapsed = value == SplitPanelVisibility.Panel1; }
        }
        public new BorderStyles BorderStyle { get; set; }
        public bool ShowSplitGlyph { get; set; }
        public event EventHandler SplitterPositionChanged { add { SplitterMoved += (s, e) => value(s, e); } remove { } }
    }

    public class SplitterControl : Splitter
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class BaseListBoxControl : ListBox { }

    public class BaseCheckedListBoxControl : System.Windows.Forms.CheckedListBox
    {
        private DevExpress.XtraEditors.ViewInfo.CheckedListBoxViewInfo viewInfo;
        protected DevExpress.XtraEditors.ViewInfo.CheckedListBoxViewInfo ViewInfo { get { return viewInfo ?? (viewInfo = new DevExpress.XtraEditors.ViewInfo.CheckedListBoxViewInfo(this)); } }
        public void CheckAll() { for (int i = 0; i < Items.Count; i++) SetItemChecked(i, true); }
        public void UnCheckAll() { for (int i = 0; i < Items.Count; i++) SetItemChecked(i, false); }
    }

    public class CheckedListBoxControl : BaseCheckedListBoxControl { }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    public class CheckedItemInfoArgs
    {
        public int Index { get; set; }
        public object Item { get; set; }
    }

    /// <summary>Finds the item of a checked list under a point.</summary>
    public class CheckedListBoxViewInfo
    {
        private readonly System.Windows.Forms.CheckedListBox list;
        public CheckedListBoxViewInfo(System.Windows.Forms.CheckedListBox list) { this.list = list; }
        public CheckedItemInfoArgs GetItemInfoByPoint(System.Drawing.Point pt)
        {
            int i = list.IndexFromPoint(pt);
            return i < 0 ? null : new CheckedItemInfoArgs { Index = i, Item = list.Items[i] };
        }
        public CheckedItemInfoArgs GetItemByIndex(int index) { return new CheckedItemInfoArgs { Index = index, Item = list.Items[index] }; }
        /// <summary>Checks the item the mouse acted on.</summary>
        public void UpdateItemActionState(System.Windows.Forms.MouseEventArgs e, CheckedItemInfoArgs item) { list.SetItemChecked(item.Index, true); }
    }

    /// <summary>What an in-place editor shows in a cell: its text, and (text edit) an image before it, (button edit) its buttons.</summary>
    public class BaseEditViewInfo
    {
        public BaseEditViewInfo(DevExpress.XtraEditors.Repository.RepositoryItem item) { Item = item; }
        public DevExpress.XtraEditors.Repository.RepositoryItem Item { get; private set; }
        public System.Drawing.Rectangle Bounds { get; set; }
        public object EditValue { get; set; }
        public string DisplayText { get; private set; }
        public void SetDisplayText(string displayText) { DisplayText = displayText; }
        public virtual void CalcViewInfo() { }

        /// <summary>Draws the editor's contents into Bounds.</summary>
        public virtual void Draw(System.Drawing.Graphics g, System.Drawing.Font font, System.Drawing.Color foreColor)
        {
            System.Windows.Forms.TextRenderer.DrawText(g, DisplayText, font, Bounds, foreColor,
                System.Windows.Forms.TextFormatFlags.VerticalCenter | System.Windows.Forms.TextFormatFlags.Left | System.Windows.Forms.TextFormatFlags.EndEllipsis);
        }
    }

    public class TextEditViewInfo : BaseEditViewInfo
    {
        public TextEditViewInfo(DevExpress.XtraEditors.Repository.RepositoryItem item) : base(item) { }
        public System.Drawing.Image ContextImage { get; set; }
        public override void Draw(System.Drawing.Graphics g, System.Drawing.Font font, System.Drawing.Color foreColor)
        {
            var r = Bounds;
            if (ContextImage != null)
            {
                int h = System.Math.Min(ContextImage.Height, r.Height);
                int w = ContextImage.Height == 0 ? 0 : ContextImage.Width * h / ContextImage.Height;
                g.DrawImage(ContextImage, r.X + 2, r.Y + (r.Height - h) / 2, w, h);
                Bounds = new System.Drawing.Rectangle(r.X + w + 4, r.Y, System.Math.Max(0, r.Width - w - 4), r.Height);
            }
            base.Draw(g, font, foreColor);
            Bounds = r;
        }
    }

    public class ButtonEditViewInfo : TextEditViewInfo
    {
        public ButtonEditViewInfo(DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit item) : base(item)
        {
            foreach (DevExpress.XtraEditors.Controls.EditorButton b in item.Buttons)
                if (b.Visible) RightButtons.Add(new DevExpress.XtraEditors.Drawing.EditorButtonObjectInfoArgs(b) { State = b.Enabled ? DevExpress.Utils.Drawing.ObjectState.Normal : DevExpress.Utils.Drawing.ObjectState.Disabled });
        }
        public System.Collections.Generic.List<DevExpress.XtraEditors.Drawing.EditorButtonObjectInfoArgs> RightButtons { get; } = new System.Collections.Generic.List<DevExpress.XtraEditors.Drawing.EditorButtonObjectInfoArgs>();

        /// <summary>Draws the buttons from the right edge (in their states), then the text in what is left.</summary>
        public override void Draw(System.Drawing.Graphics g, System.Drawing.Font font, System.Drawing.Color foreColor)
        {
            var r = Bounds;
            int right = r.Right;
            foreach (var b in RightButtons)
            {
                string caption = b.Button.Caption ?? "";
                int w = b.Button.Width > 0 ? b.Button.Width : System.Math.Max(r.Height, System.Windows.Forms.TextRenderer.MeasureText(caption, font).Width + 8);
                right -= w;
                b.Bounds = new System.Drawing.Rectangle(right, r.Y + 1, w, r.Height - 2);
                System.Windows.Forms.ButtonRenderer.DrawButton(g, b.Bounds, caption, font, false, b.State == DevExpress.Utils.Drawing.ObjectState.Disabled
                    ? System.Windows.Forms.VisualStyles.PushButtonState.Disabled : System.Windows.Forms.VisualStyles.PushButtonState.Normal);
            }
            Bounds = new System.Drawing.Rectangle(r.X, r.Y, System.Math.Max(0, right - r.X), r.Height);
            base.Draw(g, font, foreColor);
            Bounds = r;
        }
    }
}

namespace DevExpress.XtraEditors.Container
{
    /// <summary>A control that hosts in-place editors (the base of grids).</summary>
    public class EditorContainer : System.Windows.Forms.Control
    {
        public EditorContainer() { }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical, User1, User2, User3, User4, User5, User6, User7, User8, User9 }

    public class DXErrorProvider : System.ComponentModel.Component
    {
        private readonly System.Windows.Forms.ErrorProvider provider = new System.Windows.Forms.ErrorProvider();
        public DXErrorProvider() { }
        public DXErrorProvider(System.ComponentModel.IContainer container) { container?.Add(this); }
        public System.Windows.Forms.ContainerControl ContainerControl { get { return provider.ContainerControl; } set { provider.ContainerControl = value; } }
        public bool HasErrors { get; private set; }
        public void SetError(System.Windows.Forms.Control control, string errorText) { SetError(control, errorText, ErrorType.Default); }
        public void SetError(System.Windows.Forms.Control control, string errorText, ErrorType errorType) { provider.SetError(control, errorText); if (!string.IsNullOrEmpty(errorText)) HasErrors = true; }
        public string GetError(System.Windows.Forms.Control control) { return provider.GetError(control); }
        public void ClearErrors() { provider.Clear(); HasErrors = false; }
    }
}

namespace DevExpress.XtraEditors.Popup { public class PopupBaseForm : System.Windows.Forms.Form { } }
namespace DevExpress.XtraEditors.Drawing
{
    public class BaseEditPainter { }

    /// <summary>One button of a button editor as drawn in a cell.</summary>
    public class EditorButtonObjectInfoArgs : DevExpress.Utils.Drawing.ObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(DevExpress.XtraEditors.Controls.EditorButton button) { Button = button; }
        public DevExpress.XtraEditors.Controls.EditorButton Button { get; private set; }
    }
}
namespace DevExpress.XtraEditors.Filtering { public class FilterControl : System.Windows.Forms.Control { } }
namespace DevExpress.XtraEditors.CheckedListBox { public class CheckedListBoxItemInfoArgs { } }
namespace DevExpress.XtraEditors.SearchControl { public class SearchControlQueryParamsEventArgs : System.EventArgs { } }
