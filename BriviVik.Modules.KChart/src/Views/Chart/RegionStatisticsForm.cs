/*
 * Shows statistics for a chart region. Assigning StatisticsInfo writes its times, prices, volume,
 * turnover and counts into the date pickers, read-only text boxes and labels. Each visibility
 * change sets isLoaded and reapplies the display format for Term and the locked state of the
 * controls. The start picker's ValueChanged raises DateValueChanged with both picker values, but
 * only while isLoaded is true, so value changes made before the form is shown are not reported.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BriviVik.Modules.KChart.Models;
using CyvaNix.Common;
using static System.Windows.Forms.ControlAppearance;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public partial class RegionStatisticsForm : LanroVik.Forms.SingleFormBase
    {
		/// <summary>
		/// Receives the start and end picker values. It is raised only from the start picker's
		/// handler, and it may be left null because it is invoked with ?.
		/// </summary>
		public DateValueChangedDelegate DateValueChanged;
        #region fields
        /// <summary>
        /// Mirrors Visible through the VisibleChanged handler, and is also cleared on closing when
        /// IsHideWindow is set. It gates DateValueChanged.
        /// </summary>
        private bool isLoaded;
        #endregion


        #region properties
        /// <summary>
        /// Read only by UpdateControlInfo, so changing it while the form is shown has no effect
        /// until the next visibility change or a direct UpdateControlInfo call.
        /// </summary>
        public ZenleTec.Services.Model.GoodsProperty.ETerm Term
        {
            get;
            set;
        }

        public int TermValue
        {
            get;
            set;
        }

        private StatisticsItem statisticsInfo;
        public StatisticsItem StatisticsInfo
        {
            get { return statisticsInfo; }
            // The setter refreshes the controls immediately. It requires a non-null value, because
            // UpdatestatisticsInfo reads members of StatisticsInfo without checking.
            set { statisticsInfo = value;UpdatestatisticsInfo(); }
        }
        #endregion

        #region constructor
        public RegionStatisticsForm()
        {
            // Must run before Init, which attaches handlers to controls that InitializeComponent
            // creates.
            InitializeComponent();
            Init();
        }
        #endregion

        #region Override methods
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        #endregion

        #region private methods
        private void Init()
        {
            this.ControlAutoSize(false, false, true, false);
            DoubleBuffered = true;
            // With Manual, the form opens at whatever Location the caller sets before showing it.
            StartPosition = FormStartPosition.Manual;
            this.VisibleChanged += RegionStatisticsForm_VisibleChanged;

            TitleHeight = Win32Helper.GetDpiAwareY(25);
            TitleColor = Color.White;
            TitleBackColor = Color.FromArgb(30, 80, 120);
            BorderBrush = new SolidBrush(Color.FromArgb(120, 120, 120));

            InitCaptionButtons();
            this.btnClose.Click += BtnClose_Click;
            // Only the start picker is hooked, so a change to the end value alone raises nothing.
            this.dateTimePickerStart.ValueChanged += DateTimePickerStart_ValueChanged;
        }

        private void RegionStatisticsForm_VisibleChanged(object sender, EventArgs e)
        {
            isLoaded = this.Visible;
            // Runs on both show and hide, reapplying the format and the locked state each time.
            UpdateControlInfo();
        }

        private void DateTimePickerStart_ValueChanged(object sender, EventArgs e)
        {
            DateTime start = dateTimePickerStart.Value;
            DateTime end = dateTimePickerEnd.Value;

            if (isLoaded)
            {
                DateValueChanged?.Invoke(start, end);
            }
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitCaptionButtons()
        {
            // Keeps only the button at index 0. For example, with three buttons, index 1 is
            // removed twice.
            while (CaptionButtons.Count > 1)
            {
                CaptionButtons.RemoveAt(1);
            }
        }
        #endregion

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // Clears the gate at closing time, so DateValueChanged stops being raised before any
            // visibility change arrives.
            if (IsHideWindow)
            {
                isLoaded = false;
            }
        }

        public void UpdateControlInfo()
        {
            // Defaults to a date-only format. The two tick terms show the day plus time with
            // milliseconds, and minute or hour terms add hours and minutes. For example, Hour
            // gives "yyyy-MM-dd HH:mm", and any other term keeps "yyyy-MM-dd".
            string GetTermFormatString(ZenleTec.Services.Model.GoodsProperty.ETerm term)
            {
                var fmtStr = "yyyy-MM-dd";
                switch (term)
                {
                    case ZenleTec.Services.Model.GoodsProperty.ETerm.Kline500Tick:
                    case ZenleTec.Services.Model.GoodsProperty.ETerm.Kline1000Tick:
                        fmtStr = "dd日HH:mm:ss.fff";
                        break;
                    case ZenleTec.Services.Model.GoodsProperty.ETerm.Minitus:
                    case ZenleTec.Services.Model.GoodsProperty.ETerm.Hour:
                        fmtStr = "yyyy-MM-dd HH:mm";
                        break;
                }
                return fmtStr;
            };

            this.dateTimePickerStart.CustomFormat = GetTermFormatString(this.Term);
            this.dateTimePickerEnd.CustomFormat = GetTermFormatString(this.Term);
            // With the pickers disabled and the boxes read-only, the shown values change only
            // through StatisticsInfo.
            this.dateTimePickerStart.Enabled = false;
            this.dateTimePickerEnd.Enabled = false;

            this.txtPreClose.ReadOnly = true;
            this.txtOpen.ReadOnly = true;
            this.txtHigh.ReadOnly = true;
            this.txtLow.ReadOnly = true;
            this.txtClose.ReadOnly = true;
            this.txtVol.ReadOnly = true;
            this.txtTurnOver.ReadOnly = true;
        }

        /// <summary>
        /// Writes the current StatisticsInfo into the dialog; setting the start picker here can
        /// fire DateTimePickerStart_ValueChanged, which isLoaded gates, so the end picker is set
        /// first and the handler sends the new end with the new start.
        /// </summary>
        private void UpdatestatisticsInfo()
        {
            this.dateTimePickerEnd.Value = StatisticsInfo.EndTime;
            this.dateTimePickerStart.Value = StatisticsInfo.StartTime;
            this.txtPreClose.Text = $"{StatisticsInfo.PreClose}";
            this.txtOpen.Text = $"{StatisticsInfo.Open}";
            this.txtHigh.Text = $"{StatisticsInfo.High}";
            this.txtLow.Text = $"{StatisticsInfo.Low}";
            this.txtClose.Text = $"{StatisticsInfo.Close}";
            this.txtVol.Text = $"{StatisticsInfo.Vol}";
            this.txtTurnOver.Text = $"{StatisticsInfo.TurnOver}";

            // Each count gets a unit suffix: the natural-day count uses 天 and every other count
            // uses 个, matching the designer's placeholder texts.
            this.lblCycelVal.Text = $"{StatisticsInfo.CycleNumber}个";
            this.lblNaturalVal.Text = $"{StatisticsInfo.NaturalNumber}天";
            this.lblMaleVal.Text = $"{StatisticsInfo.MaleNumber}个";
            this.lblVaginalVal.Text = $"{StatisticsInfo.VaginalNumber}个";
            this.lblBalanceVal.Text = $"{StatisticsInfo.BalanceNumber}个";
            this.lblUPVal.Text = $"{StatisticsInfo.UpNumber}个";
            this.lblDownVal.Text = $"{StatisticsInfo.DownNumber}个";
            this.lblBalancePVal.Text = $"{StatisticsInfo.BalancePNumber}个";
        }
    }
}
