/*
 * Draws a Windows Forms calendar picker that swaps between a 4×3 year grid, a 4×3 month grid and a
 * 7×6 day grid inside one container. Each grid is painted by hand and hit-tested by dividing the
 * pointer position by the cell size. Year, Month and the private date are the shared state: the
 * Year setter refreshes the year list and header, SetYearMonth rebuilds the 42 days, and
 * SWitchContent shows one grid and loads its data. Clicking the header climbs from days to months
 * to years, and clicking a cell goes back down. Arrow buttons step by month, year or decade within
 * DateTime's range, and a day click stores the date and, in DateTimeType.Date mode, calls
 * DoSelectedDateTime on the owning TBDateTimeDropDownItem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LanroVik.DateTimePicker
{
    public partial class TBDateUC : UserControl
    {


        /// <summary>
        /// Set once by the constructor; DayPanel_MouseClick goes through it, and through its own
        /// Owner, to read TimeType and to call DoSelectedDateTime.
        /// </summary>
        private TBDateTimeDropDownItem owner;
        /// <summary>
        /// 父容器
        /// </summary>
        public TBDateTimeDropDownItem Owner { get { return owner; } }


        /// <summary>
        /// 当前选择时间
        /// </summary>
        public DateTime Date
        {
            get => date;
            set
            {
                date = value;
                // Year is assigned first because its setter rewrites the header with the decade
                // range; SetYearMonth below then replaces that with the year-and-month text, e.g.
                // 2021年7月.
                this.Year = date.Year;
                this.Month = date.Month;
                this.SetYearMonth(Year, Month);
                // Returns to the day grid; when it is already showing, the setter does nothing
                // more, and the repaint comes from SetYearMonth.
                PanelType = TimePanelType.Day;
            }
        }

        /// <summary>
        /// 当前面板类型
        /// </summary>
        public TimePanelType PanelType
        {
            get => panelType;
            set
            {
                // An unchanged value returns early, so assigning the current panel neither reloads
                // data nor toggles visibility.
                if (panelType == value)
                {
                    return;
                }
                panelType = value;
                SWitchContent(panelType);
            }
        }

        /// <summary>
        /// Hover indices are cell positions in each grid, with -1 for none; the paint loops compare
        /// them with the cell index, so a value outside the grid highlights nothing.
        /// </summary>
        private int hoverDay = -1;
        private int hoverMonth = -1;
        private int hoverYear = -1;

        /// <summary>
        /// 年列表列数
        /// </summary>
        private int yearColCount = 4;
        /// <summary>
        /// 年列表行数
        /// </summary>
        private int yearRowCount = 3;

        /// <summary>
        /// 月列表列数
        /// </summary>
        private int monthColCount = 4;
        /// <summary>
        /// 月列表行数
        /// </summary>
        private int monthRowCount = 3;

        /// <summary>
        /// 日列表列数
        /// </summary>
        private int dayColCount = 7;
        /// <summary>
        /// 日列表行数
        /// </summary>
        private int dayRowCount = 6;

        /// <summary>
        /// 年列表
        /// </summary>
        private readonly List<int> years = new List<int>();
        /// <summary>
        /// 月列表
        /// </summary>
        private readonly List<string> months = new List<string>();
        /// <summary>
        /// 日列表
        /// </summary>
        private readonly List<DateTime> days = new List<DateTime>();
        /// <summary>
        /// 周列表
        /// </summary>
        private readonly List<string> weeks = new List<string> { "周日", "周一", "周二", "周三", "周四", "周五", "周六" };

        /// <summary>
        /// 年panel
        /// </summary>
        private PanelEx yearPanel = new PanelEx() { Dock = DockStyle.Fill, Visible = false };
        /// <summary>
        /// 月panel
        /// </summary>
        private PanelEx monthPanel = new PanelEx() { Dock = DockStyle.Fill, Visible = false };
        /// <summary>
        /// 日panel
        /// </summary>
        private PanelEx dayPanel = new PanelEx() { Dock = DockStyle.Fill, Visible = true };
        /// <summary>
        /// 周panel
        /// </summary>
        private PanelEx weekPanel = new PanelEx();

        /// <summary>
        /// 当前日期
        /// </summary>
        private DateTime date = DateTime.Now;

        /// <summary>
        /// 当前年
        /// </summary>
        private int year;

        /// <summary>
        /// 当前面板类型
        /// </summary>
        private TimePanelType panelType = TimePanelType.Day;

        /// <summary>
        /// 周高度
        /// </summary>
        private int weekColumnHeight = 30;

        /// <summary>
        /// 周与天之间的线条颜色
        /// </summary>
        private Color weekLineColor = Color.DarkGray;

        /// <summary>
        /// 当前时间文字颜色
        /// </summary>
        private Color currTimeForeColor = Color.FromArgb(80, 160, 255);
        /// <summary>
        /// 当前时间背景颜色
        /// </summary>
        private Color currTimeBackColor = Color.FromArgb(80, 160, 255);
        /// <summary>
        /// 非当前时间文字颜色
        /// </summary>
        private Color noCurrTimeForeColor = Color.DarkGray;

        /// <summary>
        /// 背景颜色
        /// </summary>
        public override Color BackColor
        {
            get => base.BackColor;
            set
            {
                // Each grid fills its cells with its own BackColor, so the color is pushed down to
                // all three panels to keep unhovered cells matching the control.
                base.BackColor = value;
                yearPanel.BackColor = value;
                monthPanel.BackColor = value;
                dayPanel.BackColor = value;
            }
        }

        /// <summary>
        /// 周与天之间的线条颜色
        /// </summary>
        public Color WeekLineColor
        {
            // These setters only store the color; it takes effect the next time a grid is painted.
            get => weekLineColor;
            set => weekLineColor = value;
        }

        /// <summary>
        /// 当前时间文字颜色
        /// </summary>
        public Color CurrTimeForeColor
        {
            get => currTimeForeColor;
            set => currTimeForeColor = value;
        }

        /// <summary>
        /// 当前时间背景颜色
        /// </summary>
        public Color CurrTimeBackColor
        {
            get => currTimeBackColor;
            set => currTimeBackColor = value;
        }

        /// <summary>
        /// 非当前时间文字颜色
        /// </summary>
        public Color NoCurrTimeForeColor
        {
            get => noCurrTimeForeColor;
            set => noCurrTimeForeColor = value;
        }


        /// <summary>
        /// InitializeComponent must run first so the header buttons and plSwichContainer exist
        /// before InitUI configures them, and LoadMonths fills the names that MonthPanel_Paint and
        /// ConvertMonthStr index. The days list is still empty here, and DayPanel_Paint reads 42
        /// entries from it, so Date must be set (which calls LoadDays) before the day grid paints.
        /// </summary>
        public TBDateUC(TBDateTimeDropDownItem owner)
        {
            InitializeComponent();
            this.owner = owner;
            InitUI();
            LoadMonths();
        }

        /// <summary>
        /// Wires paint and mouse handlers for the three grids and docks all of them into one
        /// container; SWitchContent keeps only one visible.
        /// </summary>
        private void InitUI()
        {
            //开启双缓存
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // The single-arrow buttons change the month and the double-arrow buttons change the
            // year or decade, as the click handlers below show.
            btnMRe.ButtonType = DateButtonType.Left;
            btnMInc.ButtonType = DateButtonType.Right;
            btnYRe.ButtonType = DateButtonType.DLeft;
            btnYInc.ButtonType = DateButtonType.DRight;

            yearPanel.Paint += YearPanel_Paint;
            yearPanel.MouseClick += YearPanel_MouseClick;
            yearPanel.MouseMove += YearPanel_MouseMove;
            yearPanel.MouseLeave += YearPanel_MouseLeave;

            monthPanel.Paint += MonthPanel_Paint;
            monthPanel.MouseClick += MonthPanel_MouseClick;
            monthPanel.MouseMove += MonthPanel_MouseMove;
            monthPanel.MouseLeave += MonthPanel_MouseLeave;

            dayPanel.Paint += DayPanel_Paint;
            dayPanel.MouseClick += DayPanel_MouseClick;
            dayPanel.MouseMove += DayPanel_MouseMove;
            dayPanel.MouseLeave += DayPanel_MouseLeave;

            this.plSwichContainer.Controls.Add(yearPanel);
            this.plSwichContainer.Controls.Add(monthPanel);
            this.plSwichContainer.Controls.Add(dayPanel);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Has an effect only if another panel was chosen before the handle existed, because
            // the setter ignores a value equal to the current one.
            PanelType = TimePanelType.Day;
        }

        /// <summary>
        /// 切换内容
        /// </summary>
        private void SWitchContent(TimePanelType panelType)
        {
            // All three grids are hidden first so that exactly one is visible after the switch.
            this.yearPanel.Visible = false;
            this.monthPanel.Visible = false;
            this.dayPanel.Visible = false;

            switch (panelType)
            {
                case TimePanelType.Year:
                    // The year list is rebuilt from Year itself, not from its decade start; e.g.
                    // Year 2023 gives 2022 through 2033.
                    LoadYears(Year);
                    this.yearPanel.Visible = true;
                    // The month arrows only apply to the day grid, so they are hidden on the year
                    // and month grids.
                    this.btnMInc.Visible = false;
                    this.btnMRe.Visible = false;
                    break;
                case TimePanelType.Month:
                    LoadMonths();
                    this.monthPanel.Visible = true;
                    this.btnMInc.Visible = false;
                    this.btnMRe.Visible = false;
                    break;
                case TimePanelType.Day:
                    LoadDays(Year, Month);
                    this.dayPanel.Visible = true;
                    this.btnMInc.Visible = true;
                    this.btnMRe.Visible = true;
                    break;
            }

            // Written here as well as in the PanelType setter because YearPanel_MouseClick calls
            // this method directly, and the field must still record which grid is shown.
            this.panelType = panelType;
        }

        /// <summary>
        /// 加载月列表
        /// </summary>
        private void LoadMonths()
        {
            // Clearing first keeps exactly twelve names with January at index 0, the order that
            // ConvertMonthStr and the month click mapping rely on.
            months.Clear();
            months.Add("一月");
            months.Add("二月");
            months.Add("三月");
            months.Add("四月");
            months.Add("五月");
            months.Add("六月");
            months.Add("七月");
            months.Add("八月");
            months.Add("九月");
            months.Add("十月");
            months.Add("十一月");
            months.Add("十二月");
        }

        /// <summary>
        /// 转换字符串月份
        /// </summary>
        /// <param name="month"></param>
        /// <returns></returns>
        private string ConvertMonthStr(int month)
        {
            // Month starts at 0 until something sets it; that value, or any other out-of-range
            // value, returns an empty string, which matches no name, so MonthPanel_Paint
            // highlights nothing.
            if (month < 1 || month > 12)
            {
                return string.Empty;
            }
            return months[month - 1];
        }


        /// <summary>
        /// 设置年份
        /// </summary>
        public int Year
        {
            get => year;
            set
            {
                year = value;
                int innerYear = year / 10 * 10; //当前页的第一个数字，比如1999 取的就是1990，2022取的就是2020
                // SetYear also overwrites the header with the decade range, so any path that wants
                // year-month or year-only text must set the label after assigning Year, as the
                // Date setter and the button handlers do.
                SetYear(innerYear);
            }
        }

        /// <summary>
        /// 月份
        /// </summary>
        public int Month { get; set; }

        /// <summary>
        /// 加载年列表
        /// </summary>
        /// <param name="year"></param>
        private void LoadYears(int year)
        {
            // Builds twelve entries to fill the 4×3 grid: the year before the page, ten page
            // years, and the year after. E.g. 2020 gives 2019, 2020–2029 and 2030, and cells 0 and
            // 11 are drawn dimmed.
            years.Clear();
            years.Add(year - 1);
            for (int i = 0; i < 10; i++)
            {
                years.Add(year + i);
            }
            years.Add(year + 10);
        }

        public int WeekColumnHeight
        {
            get => weekColumnHeight;
            set => weekColumnHeight = value;
        }

        /// <summary>
        /// 加载天列表
        /// </summary>
        /// <param name="setYear">设置的年份</param>
        /// <param name="setMonth">设置的月份</param>
        private void LoadDays(int setYear, int setMonth)
        {
            days.Clear();

            DateTime fistDay = new DateTime(setYear, setMonth, 1); //当年当月的第一天
            int firstDayOfWeek = (int)fistDay.DayOfWeek;

            bool stopLoad = false;
            // Grid rows start on Sunday to match the weeks header, and a month that begins on a
            // Sunday backs up a full week so the first row always shows the previous month.
            // Example: 1 July 2021 is a Thursday (DayOfWeek 4), so the grid starts on 27 June and
            // its 42 cells run to 7 August.
            DateTime startDate = firstDayOfWeek == 0 ? fistDay.AddDays(-7) : fistDay.AddDays(-firstDayOfWeek); //一个月中展示的第一天
            // Forty-two cells are six rows of seven, which equals dayRowCount × dayColCount, the
            // count the paint and click handlers index.
            for (int i = 1; i <= 42; i++)
            {
                DateTime temDate;
                if (!stopLoad)
                {
                    temDate = startDate.AddDays(i - 1);
                    temDate = temDate.Date;
                    // Once the computed date reaches 31 December 9999, a further AddDays would
                    // pass DateTime.MaxValue and throw, so computing stops there.
                    if (temDate.Equals(DateTime.MaxValue.Date))
                    {
                        stopLoad = true;
                    }
                }

                if (!stopLoad)
                {
                    DateTime sddate = startDate.AddDays(i - 1);
                    days.Add(sddate);
                }
                else
                {
                    // That last date and every cell after it hold DateTime.MaxValue.Date, so the
                    // list still has 42 entries; DayPanel_Paint draws only the first of them.
                    days.Add(DateTime.MaxValue.Date);
                }
            }
        }

        /// <summary>
        /// 添加年列表
        /// </summary>
        /// <param name="year">当前页的起始年份</param>
        private void SetYear(int year)
        {
            LoadYears(year);
            // The header shows the ten-year page, e.g. 2020 gives 2020年 - 2029年, even though the
            // list also holds the neighbouring years.
            lblTopYear.Text = $"{year}年 - {year + 9}年";
            yearPanel.Invalidate();
        }

        /// <summary>
        /// 添加月列表
        /// </summary>
        /// <param name="setYear">设置的年份</param>
        /// <param name="setMonth">设置的月份</param>
        private void SetYearMonth(int setYear, int setMonth)
        {
            // Rebuilds the day list and repaints the day grid; the header text is taken from the
            // Year and Month properties, not from the parameters.
            LoadDays(setYear, setMonth);
            lblTopYear.Text = $"{Year}年{Month}月";
            dayPanel.Invalidate();
        }

        #region 年列表
        private void YearPanel_Paint(object sender, PaintEventArgs e)
        {
            // Cell size comes from integer division, e.g. a 296×156 panel gives 74×52 cells; any
            // leftover pixels on the right and bottom belong to no cell.
            int columnWidth = yearPanel.Width / yearColCount;
            int columnHeight = yearPanel.Height / yearRowCount;
            for (int j = 0; j < yearRowCount * yearColCount; j++)
            {
                int x = columnWidth * (j % yearColCount);
                int y = columnHeight * (j / yearColCount);

                SizeF size = e.Graphics.MeasureString(years[j].ToString(), this.Font);

                // Cells 0 and 11 hold the years just outside the ten-year page and are dimmed.
                Color fColor = j == 0 || j == yearRowCount * yearColCount - 1 ? NoCurrTimeForeColor : this.ForeColor;
                Color bColor = this.yearPanel.BackColor;
                //年份与当前面板年份相等的时候
                if (years[j] == Year)
                {
                    fColor = CurrTimeForeColor;
                    bColor = CurrTimeBackColor;
                }

                //鼠标Hover
                if (j == hoverYear)
                {
                    fColor = CurrTimeForeColor;
                    bColor = CurrTimeBackColor;
                }
                // A new pair of brushes is created for each cell's colors and disposed as soon as
                // that cell is drawn.
                using (SolidBrush sbrush = new SolidBrush(fColor))
                using (SolidBrush bcBrush = new SolidBrush(bColor))
                {
                    Rectangle rect = new Rectangle()
                    {
                        X = x,
                        Y = y,
                        Width = columnWidth,
                        Height = columnHeight,
                    };
                    e.Graphics.FillRectangle(bcBrush, rect);
                    // Text is centered by offsetting it by half the gap between the cell size and
                    // the measured string size.
                    e.Graphics.DrawString(years[j].ToString(), this.Font, sbrush, x + (columnWidth - size.Width) / 2, y + (columnHeight - size.Height) / 2);
                }
            }
        }

        private void YearPanel_MouseClick(object sender, MouseEventArgs e)
        {
            int columnWidth = yearPanel.Width / yearColCount;
            int columnHeight = yearPanel.Height / yearRowCount;

            // Example: a click at (150, 60) on 74×52 cells gives column 2 and row 1, so index 2 +
            // 1×4 = 6.
            int xC = e.Location.X / columnWidth;
            int yR = e.Location.Y / columnHeight;

            int index = xC + yR * yearColCount; //点击的行列，转换为一个数据索引
            // Positions below the last row produce an index of 12 or more and are ignored.
            if (index < 0 || index >= yearRowCount * yearColCount)
            {
                return;
            }

            // Years above 9999 cannot form a DateTime, so the trailing cell of the last page
            // (10000) is capped; the Year setter then reloads the list for that year's decade.
            Year = years[index] > 9999 ? 9999 : years[index];
            hoverYear = -1;
            // SWitchContent is called directly, and it records Month as the panel type.
            SWitchContent(TimePanelType.Month);

            yearPanel.Invalidate();
        }

        private void YearPanel_MouseMove(object sender, MouseEventArgs e)
        {
            int columnWidth = yearPanel.Width / yearColCount;
            int columnHeight = yearPanel.Height / yearRowCount;

            int xC = e.Location.X / columnWidth;
            int yR = e.Location.Y / columnHeight;

            int index = xC + yR * yearColCount; //点击的行列，转换为一个数据索引
            // Repaints only when the pointer moves into a different cell, not on every mouse move.
            if (hoverYear != index)
            {
                hoverYear = index;
                yearPanel.Invalidate();
            }

        }

        private void YearPanel_MouseLeave(object sender, EventArgs e)
        {
            // Clearing the index on leave removes the highlight once the pointer exits the grid.
            hoverYear = -1;
            yearPanel.Invalidate();
        }
        #endregion

        #region 月列表
        private void MonthPanel_Paint(object sender, PaintEventArgs e)
        {
            // Cells come from the months list, so this grid shows nothing until LoadMonths has
            // run, which the constructor does.
            int columnWidth = monthPanel.Width / monthColCount;
            int columnHeight = monthPanel.Height / monthRowCount;
            for (int j = 0; j < months.Count; j++)
            {
                int x = columnWidth * (j % monthColCount);
                int y = columnHeight * (j / monthColCount);

                SizeF size = e.Graphics.MeasureString(months[j], this.Font);

                Color fColor = this.ForeColor;
                Color bColor = this.monthPanel.BackColor;
                //当月份
                if (months[j] == ConvertMonthStr(Month))
                {
                    // The current month is found by comparing names through
                    // ConvertMonthStr(Month).
                    fColor = CurrTimeForeColor;
                    bColor = CurrTimeBackColor;
                }

                //鼠标Hover
                if (j == hoverMonth)
                {
                    fColor = CurrTimeForeColor;
                    bColor = CurrTimeBackColor;
                }
                using (SolidBrush sbrush = new SolidBrush(fColor))
                using (SolidBrush bcBrush = new SolidBrush(bColor))
                {
                    Rectangle rect = new Rectangle()
                    {
                        X = x,
                        Y = y,
                        Width = columnWidth,
                        Height = columnHeight,
                    };
                    e.Graphics.FillRectangle(bcBrush, rect);
                    e.Graphics.DrawString(months[j], this.Font, sbrush, x + (columnWidth - size.Width) / 2, y + (columnHeight - size.Height) / 2);
                }
            }
        }

        private void MonthPanel_MouseClick(object sender, MouseEventArgs e)
        {
            int columnWidth = monthPanel.Width / monthColCount;
            int columnHeight = monthPanel.Height / monthRowCount;

            int xC = e.Location.X / columnWidth;
            int yR = e.Location.Y / columnHeight;

            // The 1-based cell number is the month; e.g. column 2 and row 1 give 2 + 1×4 + 1 = 7,
            // July.
            Month = xC + yR * monthColCount + 1;
            // Positions beyond the twelve cells return without reloading days or leaving the month
            // grid.
            if (Month <= 0 || Month > monthRowCount * monthColCount)
            {
                return;
            }

            // Reloads the days and sets the header before switching to the day grid, and the
            // switch loads the same days again.
            SetYearMonth(Year, Month);
            hoverMonth = -1;
            SWitchContent(TimePanelType.Day);
        }

        private void MonthPanel_MouseMove(object sender, MouseEventArgs e)
        {
            int columnWidth = monthPanel.Width / monthColCount;
            int columnHeight = monthPanel.Height / monthRowCount;

            int xC = e.Location.X / columnWidth;
            int yR = e.Location.Y / columnHeight;

            int index = xC + yR * monthColCount; //点击的行列，转换为一个数据索引
            if (hoverMonth != index)
            {
                hoverMonth = index;
                monthPanel.Invalidate();
            }
        }

        private void MonthPanel_MouseLeave(object sender, EventArgs e)
        {
            hoverMonth = -1;
            monthPanel.Invalidate();
        }
        #endregion

        #region 日列表
        private void DayPanel_Paint(object sender, PaintEventArgs e)
        {
            int columnWidth = dayPanel.Width / dayColCount;
            // The week-name header takes WeekColumnHeight pixels from the top and the six rows
            // share the rest; e.g. 156 − 30 = 126 gives 21-pixel rows, and 296 / 7 gives 42-pixel
            // columns.
            int columnHeight = (dayPanel.Height - WeekColumnHeight) / dayRowCount;
            {    //日列表头部信息
                // Every name is centered using the width of the first, which fits because all
                // seven names have two characters.
                SizeF size = e.Graphics.MeasureString(weeks[0], this.Font);

                using (SolidBrush sbrush = new SolidBrush(this.ForeColor))
                {
                    for (int i = 0; i < weeks.Count; i++)
                    {
                        string week = weeks[i];
                        e.Graphics.DrawString(week, this.Font, sbrush, columnWidth * i + (columnWidth - size.Width) / 2, (WeekColumnHeight - size.Height) / 2);
                    }
                }

                using (Pen p = new Pen(WeekLineColor, 1.0f))
                {
                    // This line separates the header from the first row of days.
                    e.Graphics.DrawLine(p, 0, WeekColumnHeight, dayPanel.Width, WeekColumnHeight);
                }
            }

            // Becomes true after the first cell holding 31 December 9999 is drawn, so the padding
            // cells after it stay blank.
            bool andBe = false;
            for (int j = 0; j < dayColCount * dayRowCount; j++)
            {
                int x = columnWidth * (j % dayColCount);
                int y = columnHeight * (j / dayColCount);

                SizeF size = e.Graphics.MeasureString(days[j].Day.ToString(), this.Font);

                Color fColor = Color.Black;
                Color bColor = this.dayPanel.BackColor;
                //其他月 开始 结束日期
                if (days[j].Month == Month)
                {
                    // Days that belong to the neighbouring months take the dimmed color below.
                    fColor = this.ForeColor;
                }
                else
                {
                    fColor = this.NoCurrTimeForeColor;
                }
                //今天
                if (days[j].ToString() == date.ToString())
                {
                    // The selected date is matched by comparing ToString text, which includes the
                    // time of day; grid entries are at midnight, so a date with a nonzero time
                    // matches no cell.
                    fColor = this.CurrTimeForeColor;
                    bColor = this.CurrTimeBackColor;
                }
                //鼠标Hover
                if (hoverDay == j)
                {
                    fColor = CurrTimeForeColor;
                    bColor = CurrTimeBackColor;
                }

                if (!andBe)
                    using (SolidBrush sbrush = new SolidBrush(fColor))
                    using (SolidBrush bcBrush = new SolidBrush(bColor))
                    {
                        Rectangle rect = new Rectangle()
                        {
                            X = x,
                            Y = y + WeekColumnHeight,
                            Width = columnWidth,
                            Height = columnHeight,
                        };
                        e.Graphics.FillRectangle(bcBrush, rect);
                        // The rectangle and text are shifted down by WeekColumnHeight so they sit
                        // below the header.
                        e.Graphics.DrawString(days[j].Day.ToString(), this.Font, sbrush, x + (columnWidth - size.Width) / 2, y + WeekColumnHeight + (columnHeight - size.Height) / 2);
                    }

                if (!andBe && days[j].Date.Equals(DateTime.MaxValue.Date))
                {
                    andBe = true;
                }
            }
        }

        private void DayPanel_MouseClick(object sender, MouseEventArgs e)
        {
            int columnWidth = dayPanel.Width / dayColCount;
            int columnHeight = (dayPanel.Height - WeekColumnHeight) / dayRowCount;


            int xC = e.Location.X / columnWidth;
            // The header height is subtracted before dividing. Integer division truncates toward
            // zero, so a click up to one row height above the header line still yields row 0.
            int yR = (e.Location.Y - WeekColumnHeight) / columnHeight;

            int index = xC + yR * dayColCount; //点击的行列，转换为一个数据索引
            // The Y test rejects clicks on the header, which would otherwise map to a first-row
            // day.
            if (e.Location.Y < WeekColumnHeight || index < 0 || index >= dayColCount * dayRowCount)
            {
                return;
            }
            // The day is stored without a time, so the day grid's string comparison can highlight
            // it.
            this.date = days[index].Date;

            PanelType = TimePanelType.Day;

            // When TimeType is DateTimeType.Date, the owner's DoSelectedDateTime is called at
            // once; otherwise only the stored date changes.
            if (this.Owner.Owner.TimeType == DateTimeType.Date)
            {
                Owner.DoSelectedDateTime();
            }


        }

        private void DayPanel_MouseMove(object sender, MouseEventArgs e)
        {
            int columnWidth = dayPanel.Width / dayColCount;
            int columnHeight = (dayPanel.Height - WeekColumnHeight) / dayRowCount;

            int xC = e.Location.X / columnWidth;
            // Uses the same mapping as a click but without the header check; negative or too-large
            // indices match no cell in DayPanel_Paint.
            int yR = (e.Location.Y - WeekColumnHeight) / columnHeight;

            int index = xC + yR * dayColCount; //点击的行列，转换为一个数据索引
            if (hoverDay != index)
            {
                hoverDay = index;
                dayPanel.Invalidate();
            }
        }

        private void DayPanel_MouseLeave(object sender, EventArgs e)
        {
            hoverDay = -1;
            dayPanel.Invalidate();
        }
        #endregion

        private void lblTopYear_Click(object sender, EventArgs e)
        {
            // Clicking the header climbs one level, from the day grid to the month grid and from
            // the month grid to the year grid; on the year grid it does nothing.
            if (PanelType == TimePanelType.Day)
            {
                PanelType = TimePanelType.Month;
                // Set after the switch, because switching leaves the year-and-month header text in
                // place.
                lblTopYear.Text = $"{Year}年";
            }
            else if (PanelType == TimePanelType.Month)
            {
                PanelType = TimePanelType.Year;
                // SetYear receives Year itself rather than its decade start, so the header range
                // begins at that year; e.g. 2023 shows 2023年 - 2032年.
                SetYear(this.Year);
            }
        }

        private void btnMRe_Click(object sender, EventArgs e)
        {
            // Built on day 1, which is valid in every month, so only the year and month matter.
            DateTime date = new DateTime(Year, Month, 1);

            // January of year 1 is the earliest month a DateTime can hold, so stepping back stops
            // there.
            if (date.Year == DateTime.MinValue.Year && date.Month == DateTime.MinValue.Month)
            {
                return;
            }

            // Example: January 2022 becomes December 2021, which changes both Year and Month.
            date = date.AddMonths(-1);

            Year = date.Year;
            Month = date.Month;

            // Runs after Year is assigned, so the year-month text replaces the decade range that
            // the Year setter wrote.
            SetYearMonth(Year, Month);
        }

        private void btnMInc_Click(object sender, EventArgs e)
        {
            DateTime date = new DateTime(Year, Month, 1);

            // December 9999 is the last month a DateTime can hold, so stepping forward stops
            // there.
            if (date.Year == DateTime.MaxValue.Year && date.Month == DateTime.MaxValue.Month)
            {
                return;
            }

            date = date.AddMonths(1);

            Year = date.Year;
            Month = date.Month;

            SetYearMonth(Year, Month);
        }

        private void btnYInc_Click(object sender, EventArgs e)
        {
            // The double arrows move by a decade on the year grid and by one year on the month and
            // day grids.
            switch (PanelType)
            {
                case TimePanelType.Year:
                    {
                        // Snaps to the decade start first; e.g. Year 2023 becomes 2020 and then
                        // 2030, and the header shows 2030年 - 2039年.
                        Year = year / 10 * 10;
                        // 9990 begins the last page a DateTime can reach, so no later page is
                        // offered.
                        if (year == 9990)
                        {
                            return;
                        }
                        Year += 10;
                        SetYear(Year);
                    }
                    break;
                case TimePanelType.Month:
                    {
                        // Year 9999 is the upper limit, so it is checked before incrementing.
                        if (Year == 9999)
                        {
                            return;
                        }
                        Year += 1;
                        // Rewritten after the increment because the Year setter left the decade
                        // range in the header.
                        lblTopYear.Text = $"{Year}年";
                    }
                    break;
                case TimePanelType.Day:
                    {
                        if (Year == 9999)
                        {
                            return;
                        }
                        Year += 1;
                        // Rebuilds the day grid for the same month in the following year.
                        this.SetYearMonth(Year, Month);
                    }
                    break;
            }


        }

        private void btnYRe_Click(object sender, EventArgs e)
        {
            switch (PanelType)
            {
                case TimePanelType.Year:
                    {
                        // Example: Year 2023 snaps to 2020 and then moves to 2010.
                        Year = year / 10 * 10;
                        Year -= 10;
                        this.SetYear(Year);
                    }
                    break;
                case TimePanelType.Month:
                    {
                        Year -= 1;
                        // As with the forward button, the header is reset to year-only text after
                        // the Year setter changes it.
                        lblTopYear.Text = $"{Year}年";

                    }
                    break;
                case TimePanelType.Day:
                    {
                        Year -= 1;
                        // Rebuilds the day grid for the same month in the previous year.
                        this.SetYearMonth(Year, Month);
                    }
                    break;
            }

        }

    }
}
