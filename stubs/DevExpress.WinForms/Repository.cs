// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Repository): the editor settings that grids
// and editors share; no vendor code, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

// The grid stand-in raises a button column's ButtonClick for a click on its cell.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DevExpress.XtraGrid")]

namespace DevExpress.XtraEditors.Repository
{
    public enum EditValueTypeCollection { CSV, List, Delimited }

    /// <summary>Settings of an editor; a grid column uses one to show and edit its cells.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public RepositoryItem()
        {
            Appearance = new AppearanceObject(); AppearanceFocused = new AppearanceObject();
            AppearanceDisabled = new AppearanceObject(); AppearanceReadOnly = new AppearanceObject();
            DisplayFormat = new FormatInfo(); EditFormat = new FormatInfo(); AutoHeight = true;
        }
        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public bool ReadOnly { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public AppearanceObject AppearanceFocused { get; private set; }
        public AppearanceObject AppearanceDisabled { get; private set; }
        public AppearanceObject AppearanceReadOnly { get; private set; }
        public FormatInfo DisplayFormat { get; private set; }
        public FormatInfo EditFormat { get; private set; }
        public string NullText { get; set; } = "";
        public bool AllowFocused { get; set; } = true;
        public DefaultBoolean AllowHtmlDraw { get; set; }
        public Control OwnerEdit { get; internal set; }
        public virtual string EditorTypeName { get { return GetType().Name.Replace("RepositoryItem", ""); } }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event KeyEventHandler KeyDown;
        public event KeyPressEventHandler KeyPress;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event EventHandler Leave;
        public event EventHandler Enter;
        public event EventHandler Validating;
        public event EventHandler Modified;

        internal void RaiseEditValueChanged(object sender) { EditValueChanged?.Invoke(sender, EventArgs.Empty); }
        internal bool RaiseEditValueChanging(object sender, object oldValue, object newValue)
        {
            if (EditValueChanging == null) return true;
            var e = new ChangingEventArgs(oldValue, newValue);
            EditValueChanging(sender, e);
            return !e.Cancel;
        }
        internal void RaiseClick(object sender, EventArgs e) { Click?.Invoke(sender, e); }
        internal void RaiseDoubleClick(object sender, EventArgs e) { DoubleClick?.Invoke(sender, e); }
        internal void RaiseKeyDown(object sender, KeyEventArgs e) { KeyDown?.Invoke(sender, e); }
        internal void RaiseKeyPress(object sender, KeyPressEventArgs e) { KeyPress?.Invoke(sender, e); }
        internal void RaiseMouseDown(object sender, MouseEventArgs e) { MouseDown?.Invoke(sender, e); }
        internal void RaiseMouseUp(object sender, MouseEventArgs e) { MouseUp?.Invoke(sender, e); }
        internal void RaiseLeave(object sender) { Leave?.Invoke(sender, EventArgs.Empty); }
        internal void RaiseEnter(object sender) { Enter?.Invoke(sender, EventArgs.Empty); }

        /// <summary>The text an editor of these settings shows for the value.</summary>
        public virtual string GetDisplayText(object editValue) { return GetDisplayText(DisplayFormat, editValue); }

        public virtual string GetDisplayText(FormatInfo format, object editValue)
        {
            string text = editValue == null || editValue is DBNull ? NullText : (format ?? DisplayFormat).GetDisplayText(editValue);
            if (CustomDisplayText != null)
            {
                var e = new CustomDisplayTextEventArgs(editValue, text);
                CustomDisplayText(this, e);
                text = e.DisplayText;
            }
            return text;
        }

        public virtual void Assign(RepositoryItem item)
        {
            ReadOnly = item.ReadOnly; AutoHeight = item.AutoHeight; BorderStyle = item.BorderStyle; NullText = item.NullText;
            Appearance.Assign(item.Appearance); DisplayFormat.Assign(item.DisplayFormat); EditFormat.Assign(item.EditFormat);
            EditValueChanged = item.EditValueChanged; EditValueChanging = item.EditValueChanging; CustomDisplayText = item.CustomDisplayText;
        }

        public virtual RepositoryItem Clone()
        {
            var copy = (RepositoryItem)Activator.CreateInstance(GetType());
            copy.Assign(this);
            return copy;
        }

        public virtual BaseEdit CreateEditor() { return new TextEdit(); }

        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemCollection : CollectionBase
    {
        public RepositoryItemCollection() { }
        public RepositoryItemCollection(object owner) { }
        public RepositoryItem this[int index] { get { return (RepositoryItem)List[index]; } }
        public RepositoryItem this[string name] { get { return List.Cast<RepositoryItem>().FirstOrDefault(i => i.Name == name); } }
        public int Add(RepositoryItem item) { return List.Contains(item) ? List.IndexOf(item) : List.Add(item); }
        public RepositoryItem Add(string editorName)
        {
            var t = typeof(RepositoryItem).Assembly.GetType("DevExpress.XtraEditors.Repository.RepositoryItem" + editorName);
            var item = (RepositoryItem)Activator.CreateInstance(t ?? typeof(RepositoryItemTextEdit));
            Add(item);
            return item;
        }
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(RepositoryItem item) { List.Remove(item); }
        public bool Contains(RepositoryItem item) { return List.Contains(item); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; } = new MaskProperties();
        public int MaxLength { get; set; }
        public char PasswordChar { get; set; }
        public bool UseSystemPasswordChar { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public bool HideSelection { get; set; } = true;
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }
        public bool AllowNullInput { get; set; }
        public bool ValidateOnEnterKey { get; set; }
        public bool AutoSize { get; set; }
        public ContextImageOptions ContextImageOptions { get; } = new ContextImageOptions();
        public override BaseEdit CreateEditor() { return new TextEdit(); }
    }

    public class ContextImageOptions
    {
        public Image Image { get; set; }
        public ContextImageAlignment Alignment { get; set; }
    }

    public enum ContextImageAlignment { Near, Far }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit() { Buttons.Add(Buttons.Default = new EditorButton()); }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
        public bool ShowButtons { get; set; } = true;
        public BorderStyles ButtonsStyle { get; set; }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        internal void RaiseButtonClick(object sender, EditorButton b)
        {
            var e = new ButtonPressedEventArgs(b);
            ButtonPressed?.Invoke(sender, e);
            ButtonClick?.Invoke(sender, e);
        }
        public override BaseEdit CreateEditor() { return new ButtonEdit(); }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupBase() { Buttons.Clear(); Buttons.Add(Buttons.Default = new EditorButton(ButtonPredefines.Combo)); }
        public Size PopupFormMinSize { get; set; }
        public Size PopupFormSize { get; set; }
        public bool ShowPopupCloseButton { get; set; } = true;
        public bool ShowPopupShadow { get; set; }
        public PopupBorderStyles PopupBorderStyle { get; set; }
        public bool CloseOnOuterMouseClick { get; set; } = true;
        public ShowDropDown ShowDropDown { get; set; }
        public ResizeMode PopupResizeMode { get; set; }
        public event EventHandler Popup;
        public event CloseUpEventHandler CloseUp;
        public event EventHandler Closed;
        public event CancelEventHandler QueryPopUp;
        public event CancelEventHandler QueryCloseUp;
        internal void RaisePopup(object sender) { Popup?.Invoke(sender, EventArgs.Empty); }
        internal bool RaiseQueryPopUp(object sender) { var e = new CancelEventArgs(); QueryPopUp?.Invoke(sender, e); return !e.Cancel; }
        internal void RaiseCloseUp(object sender, CloseUpEventArgs e) { CloseUp?.Invoke(sender, e); Closed?.Invoke(sender, EventArgs.Empty); }
    }

    public enum PopupBorderStyles { Default, Simple, Flat, Style3D, NoBorder }
    public enum ShowDropDown { SingleClick, DoubleClick, Never }
    public enum ResizeMode { Default, FrameResize, LiveResize }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public int DropDownRows { get; set; } = 7;
        public bool Sorted { get; set; }
        public bool AutoComplete { get; set; } = true;
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        public event CustomItemDisplayTextEventHandler CustomItemDisplayText;

        /// <summary>The text an item shows in the list.</summary>
        public string GetItemDisplayText(object item)
        {
            var e = new CustomItemDisplayTextEventArgs(item, Convert.ToString(item));
            CustomItemDisplayText?.Invoke(this, e);
            return e.DisplayText;
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            return CustomItemDisplayText != null && editValue != null ? GetItemDisplayText(editValue) : base.GetDisplayText(format, editValue);
        }
        internal void RaiseSelectedIndexChanged(object sender) { SelectedIndexChanged?.Invoke(sender, EventArgs.Empty); SelectedValueChanged?.Invoke(sender, EventArgs.Empty); }
        public override BaseEdit CreateEditor() { return new ComboBoxEdit(); }
    }

    public class CustomItemDisplayTextEventArgs : EventArgs
    {
        public CustomItemDisplayTextEventArgs(object item, string displayText) { Item = item; DisplayText = displayText; }
        public object Item { get; private set; }
        public object Value { get { return Item; } }
        public string DisplayText { get; set; }
    }

    public delegate void CustomItemDisplayTextEventHandler(object sender, CustomItemDisplayTextEventArgs e);

    public class LookUpCustomDrawEventArgs : EventArgs
    {
        public LookUpCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, object row, string displayText) { Cache = cache; Bounds = bounds; Row = row; DisplayText = displayText; }
        public GraphicsCache Cache { get; private set; }
        public Graphics Graphics { get { return Cache.Graphics; } }
        public Rectangle Bounds { get; private set; }
        public object Row { get; private set; }
        public string DisplayText { get; set; }
        public bool Handled { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public delegate void LookUpCustomDrawEventHandler(object sender, LookUpCustomDrawEventArgs e);

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public string SelectAllItemCaption { get; set; } = "(Select All)";
        public bool SelectAllItemVisible { get; set; } = true;
        public EditValueTypeCollection EditValueType { get; set; }
        public char SeparatorChar { get; set; } = ',';
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public int DropDownRows { get; set; } = 7;
        public bool AllowMultiSelect { get; set; }
        public bool IncrementalSearch { get; set; }
        public bool ShowAllItemVisible { get; set; }

        private object dataSource;
        /// <summary>The items follow a binding list's changes (filled again, unchecked, as when the source is set).</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource is IBindingList old) old.ListChanged -= OnDataSourceChanged;
                dataSource = value;
                if (value is IBindingList now) now.ListChanged += OnDataSourceChanged;
                OnDataSourceChanged(value, null);
            }
        }

        private void OnDataSourceChanged(object sender, ListChangedEventArgs e)
        {
            Items.BeginUpdate();
            Items.Clear();
            var list = dataSource as IEnumerable ?? (dataSource as IListSource)?.GetList();
            if (list != null)
                foreach (var row in list)
                    Items.Add(new CheckedListBoxItem(Member(row, ValueMember), Convert.ToString(Member(row, DisplayMember))));
            Items.EndUpdate();
        }

        internal static object Member(object row, string name)
        {
            if (row == null || string.IsNullOrEmpty(name)) return row;
            var p = TypeDescriptor.GetProperties(row)[name];
            return p != null ? p.GetValue(row) : row;
        }

        /// <summary>All items of the list.</summary>
        public CheckedListBoxItemCollection GetItems() { return Items; }

        /// <summary>The values of the checked items, as the edit value type says.</summary>
        public object GetCheckedItems()
        {
            var values = Items.GetCheckedValues().Select(i => i.Value).ToList();
            if (EditValueType == EditValueTypeCollection.List) return values;
            return string.Join(SeparatorChar + " ", values.Select(v => Convert.ToString(v)));
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            var checkedItems = Items.GetCheckedValues().ToList();
            string text = checkedItems.Count == Items.Count && Items.Count > 0 && SelectAllItemVisible ? string.Join(SeparatorChar + " ", checkedItems.Select(i => i.ToString()))
                : string.Join(SeparatorChar + " ", checkedItems.Select(i => i.ToString()));
            return base.GetDisplayText(new FormatInfo(), text);
        }

        public override BaseEdit CreateEditor() { return new CheckedComboBoxEdit(); }
    }

    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public BestFitMode BestFitMode { get; set; }
        public PopupFilterMode PopupFilterMode { get; set; }
        public int DropDownRows { get; set; } = 7;
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;

        internal IList Rows() { return DataSource as IList ?? (DataSource as IListSource)?.GetList() ?? (DataSource as IEnumerable)?.Cast<object>().ToList(); }

        public object GetDataSourceRowByKeyValue(object keyValue)
        {
            var rows = Rows();
            return rows?.Cast<object>().FirstOrDefault(r => Equals(RepositoryItemCheckedComboBoxEdit.Member(r, ValueMember), keyValue));
        }

        public object GetDataSourceValue(string fieldName, int rowIndex)
        {
            var rows = Rows();
            return rows == null || rowIndex < 0 || rowIndex >= rows.Count ? null : RepositoryItemCheckedComboBoxEdit.Member(rows[rowIndex], fieldName);
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            var row = GetDataSourceRowByKeyValue(editValue);
            return row != null ? Convert.ToString(RepositoryItemCheckedComboBoxEdit.Member(row, DisplayMember)) : base.GetDisplayText(format, editValue);
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public bool ShowLines { get; set; } = true;
        public event LookUpCustomDrawEventHandler CustomDrawCell;
        public override BaseEdit CreateEditor() { return new LookUpEdit(); }
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit() { DisplayFormat.FormatType = FormatType.DateTime; DisplayFormat.FormatString = "d"; EditFormat.FormatType = FormatType.DateTime; }
        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
        public DateTime NullDate { get; set; }
        public DefaultBoolean ShowClear { get; set; }
        public bool ShowToday { get; set; } = true;
        public DefaultBoolean ShowWeekNumbers { get; set; }
        public DateEditCalendarViewType VistaCalendarViewStyle { get; set; }
        public DefaultBoolean VistaDisplayMode { get; set; }
        public DefaultBoolean VistaEditTime { get; set; }
        public RepositoryItemTimeEdit VistaTimeProperties { get; } = new RepositoryItemTimeEdit();
        public RepositoryItemTimeEdit CalendarTimeProperties { get { return VistaTimeProperties; } }
        public DateEditCalendarViewType CalendarView { get; set; }
        public override BaseEdit CreateEditor() { return new DateEdit(); }
    }

    public enum DateEditCalendarViewType { Default, Classic, Vista, TouchUI }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit() { Buttons.Clear(); Buttons.Add(new EditorButton(ButtonPredefines.SpinUp)); DisplayFormat.FormatType = FormatType.DateTime; DisplayFormat.FormatString = "T"; }
        public bool TimeEditStyle { get; set; }
        public override BaseEdit CreateEditor() { return new TimeEdit(); }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemSpinEdit() { Buttons.Clear(); Buttons.Add(new EditorButton(ButtonPredefines.SpinUp)); }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1m;
        public bool IsFloatValue { get; set; } = true;
        public bool AllowMouseWheel { get; set; } = true;
        public SpinStyles SpinStyle { get; set; }
        public event EventHandler ValueChanged { add { EditValueChanged += value; } remove { EditValueChanged -= value; } }
        public override BaseEdit CreateEditor() { return new SpinEdit(); }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
        public bool WordWrap { get; set; } = true;
        public bool AcceptsReturn { get; set; } = true;
        public bool AcceptsTab { get; set; }
        public int LinesCount { get; set; }
        public override BaseEdit CreateEditor() { return new MemoEdit(); }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; } = "";
        public CheckStyles CheckStyle { get; set; }
        public bool AllowGrayed { get; set; }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public Image PictureChecked { get; set; }
        public Image PictureUnchecked { get; set; }
        public int RadioGroupIndex { get; set; } = -1;
        public CheckBoxOptions CheckBoxOptions { get; } = new CheckBoxOptions();
        public event EventHandler CheckedChanged;
        public event CancelEventHandler QueryCheckStateByValue;
        internal void RaiseCheckedChanged(object sender) { CheckedChanged?.Invoke(sender, EventArgs.Empty); }
        public override string GetDisplayText(FormatInfo format, object editValue) { return Caption; }
        public override BaseEdit CreateEditor() { return new CheckEdit(); }
    }

    public class CheckBoxOptions { public CheckBoxStyle Style { get; set; } }
    public enum CheckBoxStyle { Default, CheckBox, Radio, SvgCheckBox1, SvgToggle1, SvgRadio1, SvgRadio2, Custom }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get; set; }
        public bool EnableFocusRect { get; set; }
        public event EventHandler SelectedIndexChanged;
        internal void RaiseSelectedIndexChanged(object sender) { SelectedIndexChanged?.Invoke(sender, EventArgs.Empty); }
        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            var item = Items.Cast<RadioGroupItem>().FirstOrDefault(i => Equals(i.Value, editValue));
            return item != null ? item.Description : base.GetDisplayText(format, editValue);
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }
        public DevExpress.XtraEditors.Controls.ShowMenu ShowMenu { get; set; }
        public bool ShowZoomSubMenu { get; set; }
        public ContentAlignment PictureAlignment { get; set; }
        public int PictureStoreMode { get; set; }
        public override string GetDisplayText(FormatInfo format, object editValue) { return ""; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public int Step { get; set; } = 10;
        public bool ShowTitle { get; set; }
        public bool PercentView { get; set; } = true;
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public ProgressViewStyle ProgressViewStyle { get; set; }
        public ProgressKind ProgressKind { get; set; }
        public bool FlowAnimationEnabled { get; set; }
    }

    public enum ProgressViewStyle { Broken, Solid }
    public enum ProgressKind { Horizontal, Vertical }

    public class RepositoryItemColorPickEdit : RepositoryItemPopupBase
    {
        public bool StoreColorAsInteger { get; set; }
        public Color AutomaticColor { get; set; } = Color.Black;
        public bool ShowSystemColors { get; set; } = true;
        public bool ShowWebColors { get; set; } = true;
        public override BaseEdit CreateEditor() { return new ColorPickEdit(); }
    }

}
