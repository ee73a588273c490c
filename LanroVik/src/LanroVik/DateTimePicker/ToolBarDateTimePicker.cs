/*
 * Hosts a date/time text box on a toolbar with a date and time drop-down, and keeps the typed
 * text, the drop-down's selected date and the display format in step. The Value setter is the hub:
 * it clamps the date, formats the text and pushes the date into the shared TBDateTimeDropDownItem.
 * The style properties forward their values into that item's date and time panels. Typed text is
 * parsed back only once it reaches MaxLength. A drop-down click re-reads the text before showing
 * the panel, and a pick in the panel reaches DropDownContainer_ValueChanged, which updates Value
 * and raises ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanroVik.Core;
using CyvaNix.Common;

namespace LanroVik.DateTimePicker
{
    public class ToolBarDateTimePicker : TBDropControl
    {
        private DateTimeType timeType = DateTimeType.DateTime; //显示样式
        private string dateFormat = "yyyy-MM-dd HH:mm:ss";     //日期格式化
        private readonly TBDateTimeDropDownItem dropDownItem;
        private bool showToday;
        /// <summary>
        /// Cached defaults such as this one reach the drop-down only when the matching property
        /// setter runs; until then the panels keep their own values.
        /// </summary>
        private int weekColumnHeight = 30;
        private Color weekLineColor = Color.DarkGray;

        private Color currTimeForeColor = Color.FromArgb(80, 160, 255);

        private Color noCurrTimeForeColor = Color.DarkGray;
        private Color currTimeBackColor;
        private IContainer components;

        public event DateTimeChangedDelegate ValueChanged;

        public TBDateTimeDropDownItem DropDownItem
        {
            get { return dropDownItem; }
        }

        public DateTime Value
        {
            get { return dropDownItem.Date; }
            set
            {
                // Earlier dates are raised to the 1900 floor, so DateTime.MinValue or any older
                // value never reaches the text or the drop-down.
                if (value < new DateTime(1900, 1, 1))
                {
                    value = new DateTime(1900, 1, 1);
                }
                // Text is written before the drop-down date, and that write may raise TextChanged,
                // which parses the same string back into Value.
                Text = value.ToString(DateFormat);
                dropDownItem.Date = value;

            }
        }

        public DateTimeType TimeType
        {
            get
            {
                return timeType;
            }
            set
            {
                timeType = value;
                SetTimeType(value);
            }
        }

        public string DateFormat
        {
            get { return dateFormat; }
            set
            {
                dateFormat = value;
                // The text is reformatted before MaxLength changes, so TextChanged compares the
                // new text with the old limit; a null format leaves MaxLength as it was.
                Text = Value.ToString(dateFormat);
                if (dateFormat != null)
                {
                    MaxLength = dateFormat.Length;
                }
            }
        }

        public int MaxLength
        {
            get { return InnerText.MaxLength; }
            // Clamped to at least 1, so a zero or negative value, such as the length of an empty
            // format, still allows one character.
            set { InnerText.MaxLength = Math.Max(value, 1); }

        }

        public bool ShowToday
        {
            get
            {
                return showToday;
            }
            set
            {
                showToday = value;
                dropDownItem.ShowToday = value;
            }
        }

        public Font TodayFont
        {
            get
            {
                return dropDownItem.TodayFont;
            }
            set
            {
                dropDownItem.TodayFont = value;
            }
        }

        public int WeekColumnHeight
        {
            get
            {
                return weekColumnHeight;
            }
            set
            {
                weekColumnHeight = value;
                dropDownItem.DateContainer.WeekColumnHeight = value;
            }
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                dropDownItem.BackColor = value;
                dropDownItem.DateContainer.BackColor = value;
                dropDownItem.TimeContainer.BackColor = value;
            }
        }

        public Color CurrTimeBackColor
        {
            get
            {
                return currTimeBackColor;
            }
            set
            {
                currTimeBackColor = value;
                dropDownItem.DateContainer.CurrTimeBackColor = value;
                dropDownItem.TimeContainer.CurrTimeBackColor = value;
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                dropDownItem.ForeColor = value;
                dropDownItem.DateContainer.ForeColor = value;
                dropDownItem.TimeContainer.ForeColor = value;
            }
        }

        public Color WeekLineColor
        {
            get
            {
                return weekLineColor;
            }
            set
            {
                weekLineColor = value;
                dropDownItem.DateContainer.WeekLineColor = value;
            }
        }

        public Color CurrTimeForeColor
        {
            get
            {
                return currTimeForeColor;
            }
            set
            {
                currTimeForeColor = value;
                dropDownItem.DateContainer.CurrTimeForeColor = value;
                dropDownItem.TimeContainer.CurrTimeForeColor = value;
            }
        }

        public Color NoCurrTimeForeColor
        {
            get
            {
                return noCurrTimeForeColor;
            }
            set
            {
                noCurrTimeForeColor = value;
                dropDownItem.DateContainer.NoCurrTimeForeColor = value;
                dropDownItem.TimeContainer.NoCurrTimeForeColor = value;
            }
        }


        public ToolBarDateTimePicker()
        {
            InitializeComponent();
            // The drop-down item must exist before InitUI, because the Value and ForeColor setters
            // write through to it.
            dropDownItem = new TBDateTimeDropDownItem(this);
            InitUI();
        }

        private void InitUI()
        {
            Value = DateTime.Now;
            ForeColor = Color.White;

            // Handlers are attached after the first Value is set, so formatting the initial text
            // does not trigger a parse.
            DropDownClick += ToolBarDateTimePicker_DropDownClick;
            TextChanged += ToolBarDateTimePicker_TextChanged;
            dropDownItem.ClearValue += DropDownItem_ClearValue;
        }
        private void ToolBarDateTimePicker_TextChanged(object sender, EventArgs e)
        {
            // Parsing waits until the text is exactly as long as the limit; in Date mode MaxLength
            // is 10, so a partly typed 9-character entry is left alone.
            if (Text.Length == MaxLength)
            {
                try
                {
                    DateTime dateTime;
                    // The exact format is tried first; if that fails or the format is null,
                    // Convert.ToDateTime parses with the current culture, and any exception falls
                    // back to today at midnight.
                    if (DateFormat == null || !DateTime.TryParseExact(Text, DateFormat, null, System.Globalization.DateTimeStyles.None, out dateTime))
                    {
                        dateTime = Convert.ToDateTime(Text);
                    }
                    Value = dateTime;
                }
                catch
                {
                    Value = DateTime.Now.Date;
                }
            }
        }

        private void DropDownItem_ClearValue(object sender, EventArgs e)
        {
            Text = string.Empty;
        }

        private void SetTimeType(DateTimeType timeType)
        {
            // Expects the drop-down container to be a ToolStrip whose first item is a
            // ToolStripControlHost; its width is resized to fit the panels left visible.
            ToolStripControlHost ctrlHost = ((ToolStrip)DropDownContainer).Items[0] as ToolStripControlHost;
            switch (timeType)
            {
                case DateTimeType.DateTime:
                    ShowToday = true;
                    ctrlHost.Width = Win32Helper.DpiW(446d);
                    dropDownItem.DateContainer.Visible = true;
                    dropDownItem.TimeContainer.Visible = true;
                    // The field is set directly instead of through DateFormat, so the existing
                    // text is not reformatted here; MaxLength is set to the format's length, 19
                    // characters.
                    dateFormat = "yyyy-MM-dd HH:mm:ss";
                    MaxLength = 19;
                    break;

                case DateTimeType.Date:
                    ShowToday = true;
                    ctrlHost.Width = Win32Helper.DpiW(296d);
                    dropDownItem.DateContainer.Visible = true;
                    dropDownItem.TimeContainer.Visible = false;
                    dateFormat = "yyyy-MM-dd";
                    MaxLength = 10;
                    break;

                case DateTimeType.Time:
                    ctrlHost.Width = Win32Helper.DpiW(130d);
                    dropDownItem.DateContainer.Visible = false;
                    dropDownItem.TimeContainer.Visible = true;
                    dateFormat = "HH:mm:ss";
                    MaxLength = 8;
                    break;

                default:
                    break;
            }
        }

        private void ToolBarDateTimePicker_DropDownClick(object sender, EventArgs e)
        {
            DateTime dateTime;
            // The looser TryParse is used here, and unparsable or empty text resets the picker to
            // the current moment before the panel opens.
            if (DateTime.TryParse(Text, out dateTime))
            {
                Value = dateTime;
            }
            else
            {
                Value = DateTime.Now;
            }
            dropDownItem.Date = Value;

            DropDownContainer.Show(this);
        }


        protected override void DropDownContainer_ValueChanged(object sender, object value)
        {
            // The event arguments are built before Value changes, so they carry both the picked
            // date and the one it replaces.
            var eventArgs = new DateTimeChangedEventArgs((DateTime)value, Value);

            Value = (DateTime)value;
            Text = Value.ToString(dateFormat);

            Invalidate();

            ValueChanged?.Invoke(this, eventArgs);
        }

        protected override void CreateDropDown()
        {
            // The container wraps the same dropDownItem this class configures, so colors and
            // layout set through the properties apply to the panel that is shown.
            DropDownContainer = new TBDropDown(dropDownItem);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        #region 组件设计器生成的代码
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true, that is on an explicit Dispose
            // rather than finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
