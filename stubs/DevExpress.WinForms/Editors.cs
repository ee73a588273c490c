// Stand-in for DevExpress WinForms (DevExpress.XtraEditors and .Controls/.Repository): editors built on
// Windows Forms controls; no vendor code, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Glyph, Ellipsis, Delete, OK, Close, Right, Left, Up, Down, Undo, Redo, Plus, Minus, Combo, SpinUp, SpinDown, SpinLeft, SpinRight, DropDown, Search, Clear, Separator }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
    public enum CheckStyles { Standard, Radio, UserDefined }
    public enum BestFitMode { None, BestFit, BestFitResizePopup }
    public enum PopupFilterMode { Default, StartsWith, Contains }
    public enum SpinStyles { Vertical, Horizontal }
    public enum ShowMenu { Default, True, False }
    public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }

    public class EditorButtonImageOptions
    {
        public Image Image { get; set; }
        public Image SvgImage { get; set; }
        public ImageList Images { get; set; }
        public int ImageIndex { get; set; } = -1;
    }

    /// <summary>A button at the edge of a button edit.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; Enabled = true; Visible = true; Width = -1; }
        public EditorButton(ButtonPredefines kind, string caption) : this(kind) { Caption = caption; }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            EditorButtonImageOptions imageOptions, KeyShortcut shortcut, AppearanceObject appearance, AppearanceObject appearanceHovered,
            AppearanceObject appearancePressed, AppearanceObject appearanceDisabled, string toolTip, object tag, SuperToolTip superTip, ToolTipAnchor toolTipAnchor)
            : this(kind, caption)
        {
            Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft; ImageOptions = imageOptions ?? new EditorButtonImageOptions();
            Shortcut = shortcut; Appearance = appearance; ToolTip = toolTip; Tag = tag;
        }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public bool IsLeft { get; set; }
        public bool IsDefaultButton { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public KeyShortcut Shortcut { get; set; }
        public AppearanceObject Appearance { get; set; } = new AppearanceObject();
        public EditorButtonImageOptions ImageOptions { get; set; } = new EditorButtonImageOptions();
        public Image Image { get { return ImageOptions.Image; } set { ImageOptions.Image = value; } }
        public int Index { get; internal set; }
    }

    public class EditorButtonCollection : ItemCollection<EditorButton>
    {
        /// <summary>The button a new editor starts with; a designer's list of buttons (AddRange) takes its place.</summary>
        internal EditorButton Default;
        public void AddRange(EditorButton[] buttons) { if (Count == 1 && List[0] == Default) Clear(); foreach (var b in buttons) Add(b); }
        public int IndexOf(EditorButton button) { return List.IndexOf(button); }
    }

    /// <summary>A plain list base for the editor collections.</summary>
    public class ItemCollection<T> : CollectionBase, IEnumerable<T>
    {
        public T this[int index] { get { return (T)List[index]; } set { List[index] = value; } }
        public virtual int Add(T item) { return List.Add(item); }
        public bool Contains(T item) { return List.Contains(item); }
        public void Remove(T item) { List.Remove(item); }
        public void Insert(int index, T item) { List.Insert(index, item); }
        public int BeginUpdateCount;
        public void BeginUpdate() { BeginUpdateCount++; }
        public void EndUpdate() { if (BeginUpdateCount > 0) BeginUpdateCount--; OnChanged(); }
        public event EventHandler CollectionChanged;
        protected void OnChanged() { if (BeginUpdateCount == 0) CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void OnInsertComplete(int index, object value) { OnChanged(); }
        protected override void OnRemoveComplete(int index, object value) { OnChanged(); }
        protected override void OnClearComplete() { OnChanged(); }
        IEnumerator<T> IEnumerable<T>.GetEnumerator() { foreach (T item in List) yield return item; }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; private set; }
        public object NewValue { get; set; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; private set; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(bool accept) { AcceptValue = accept; }
        public bool AcceptValue { get; set; }
        public object Value { get; set; }
    }

    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

    public class QueryPopUpEventArgs : CancelEventArgs { }

    /// <summary>An item of a combo box with a value and a text.</summary>
    public class ListBoxItem
    {
        public ListBoxItem() { }
        public ListBoxItem(object value) { Value = value; }
        public object Value { get; set; }
        public override string ToString() { return Convert.ToString(Value); }
    }


    public class CheckedListBoxItem : ListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) : base(value) { }
        public CheckedListBoxItem(object value, bool isChecked) : base(value) { CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }
        public CheckedListBoxItem(object value, string description) : base(value) { Description = description; }
        public CheckedListBoxItem(object value, string description, CheckState checkState) : this(value, description) { CheckState = checkState; }
        public CheckedListBoxItem(object value, string description, CheckState checkState, bool enabled) : this(value, description, checkState) { Enabled = enabled; }
        public string Description { get; set; }
        public CheckState CheckState { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public bool Checked { get { return CheckState == CheckState.Checked; } set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; } }
        public override string ToString() { return Description ?? base.ToString(); }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public RadioGroupItem(object value, string description, bool enabled) : this(value, description) { Enabled = enabled; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
    }

    public class ComboBoxItemCollection : ItemCollection<object>
    {
        public void AddRange(object[] items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        public void AddRange(ICollection items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        public int IndexOf(object item) { return List.IndexOf(item); }
    }

    public class CheckedListBoxItemCollection : ItemCollection<CheckedListBoxItem>
    {
        public int Add(object value) { return base.Add(value as CheckedListBoxItem ?? new CheckedListBoxItem(value)); }
        public int Add(object value, bool isChecked) { return base.Add(new CheckedListBoxItem(value, isChecked)); }
        public int Add(object value, string description) { return base.Add(new CheckedListBoxItem(value, description)); }
        public int Add(object value, string description, CheckState state, bool enabled) { return base.Add(new CheckedListBoxItem(value, description, state, enabled)); }
        public void AddRange(CheckedListBoxItem[] items) { BeginUpdate(); foreach (var i in items) Add(i); EndUpdate(); }
        public new CheckedListBoxItem this[int index] { get { return base[index]; } set { base[index] = value; } }
        public CheckedListBoxItem this[object value] { get { return this.Cast<CheckedListBoxItem>().FirstOrDefault(i => Equals(i.Value, value)); } }
        public IEnumerable<CheckedListBoxItem> GetCheckedValues() { return this.Cast<CheckedListBoxItem>().Where(i => i.Checked); }
    }

    public class RadioGroupItemCollection : ItemCollection<RadioGroupItem>
    {
        public void AddRange(RadioGroupItem[] items) { foreach (var i in items) Add(i); }
        public int GetItemIndexByValue(object value) { for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i; return -1; }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; }
        public LookUpColumnInfo(string fieldName, string caption) : this(fieldName) { Caption = caption; }
        public LookUpColumnInfo(string fieldName, string caption, int width) : this(fieldName, caption) { Width = width; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class LookUpColumnInfoCollection : ItemCollection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] items) { foreach (var i in items) Add(i); }
        public LookUpColumnInfo this[string fieldName] { get { return this.Cast<LookUpColumnInfo>().FirstOrDefault(c => c.FieldName == fieldName); } }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool IgnoreMaskBlank { get; set; } = true;
        public bool BeepOnError { get; set; }
        public bool SaveLiteral { get; set; } = true;
        public bool ShowPlaceHolders { get; set; } = true;
        public char PlaceHolder { get; set; } = '_';
        public System.Globalization.CultureInfo Culture { get; set; }
        public AutoCompleteType AutoComplete { get; set; }
    }

    public enum AutoCompleteType { Default, None, Strong, Optimistic }
}
