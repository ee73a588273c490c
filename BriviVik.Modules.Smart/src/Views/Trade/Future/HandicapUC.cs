/*
 * Shows a futures order book as a price ladder in a data-bound grid and hands clicks and
 * cancel-button presses to a HandicapViewModel. The constructor builds the grid and wires events,
 * SetDataContext attaches the view model, bindings and row list, and OnLoad adds two header
 * controls and centres the latest-price row. From then on the view model calls RefreshHandicap and
 * RefreshActualTradePrice, which marshal work onto the UI thread. CellFormatting picks text and
 * colours for each row, and CellPainting draws every cell itself: backgrounds, a volume bar, a
 * trade-price line and borders. The shared IsScroll trade setting gates all automatic centring.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.XtraBars;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Common.Theme;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Common;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Model;
using BriviVik.Modules.Smart.ViewModel;
using BriviVik.Modules.Smart.ViewModels.Trade.Future;
using DalnoTia.Modules.Trader;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Trade.Future
{
    /// <summary>
    ///     盘口UC
    /// </summary>
    public partial class HandicapUC : BriviVik.Modules.Common.Forms.BaseUserControl, IHandicap
    {
        #region 字段、属性

        /// <summary>
        /// 是否只显示 最新价，委买价，委卖价
        /// </summary>
        private bool isOnlyDetails;

        /// <summary>
        /// 是否是深色背景
        /// </summary>
        private bool isDarkBackground;

        /// <summary>
        /// Opaque blue brush for the volume bar in the first column; rectProgress is reused and
        /// rewritten on each bar paint.
        /// </summary>
        private SolidBrush sbProgress = new SolidBrush(Color.FromArgb(255, 0, 174, 255));
        private Rectangle rectProgress = new Rectangle(0, 0, 1, 1);

        /// <summary>
        /// These brushes and the pen are recoloured on every cell paint, so no colour carries over
        /// from one cell to the next. Cleanup disposes them.
        /// </summary>
        private SolidBrush backSb = new SolidBrush(Color.White);
        private SolidBrush volumBackSb = new SolidBrush(Color.White);
        private Pen borderPen = new Pen(Color.Gray, 1f);
        /// <summary>
        /// Row-height spinner and centre check box. They are created here but only placed over the
        /// grid's column headers by AddGridControl at load.
        /// </summary>
        private NumericUpDown numericUpDownRowHeight = new NumericUpDown();
        private CheckBox chkCenter = new CheckBox();
        /// <summary>
        /// Taken from the shared GDIResHelper.Instance and not disposed in Cleanup, unlike the
        /// brushes above.
        /// </summary>
        private StringFormat sfVolume = GDIResHelper.Instance.LeftFormat;
        private Font font8 = GDIResHelper.Instance.Font8;

        private HandicapViewModel viewModel;
        private BindingSource bs = new BindingSource();
        public HandicapViewModel ViewModel
        {
            get
            {
                return viewModel;
            }

            // Keeps the typed field and the base control's ViewModel pointing at the same object.
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        #endregion

        #region 构造方法、加载

        public HandicapUC()
        {
            // Init reads designer-created columns and controls, so it has to run after
            // InitializeComponent.
            InitializeComponent();
            Init();
        }


        /// <summary>
        /// 带参数的构造方法
        /// </summary>
        /// <param name="isOnlyDetails">是否只显示明细，即显示最新价，委买价，委卖价</param>
        /// <param name="isDarkBackground">是否是暗黑背景</param>
        public HandicapUC(bool isOnlyDetails, bool isDarkBackground) : this()
        {
            // Both flags are set before the helpers below run, because GenerateDetailsView passes
            // isOnlyDetails to the new view model and SetBindings reads it.
            this.isDarkBackground = isDarkBackground;
            this.isOnlyDetails = isOnlyDetails;

            if (isDarkBackground)
            {
                SetDarkBackground();
            }

            if (isOnlyDetails)
            {
                // The details view supplies its own view model, with no professional view model,
                // and hides the order panel and the buy and sell columns.
                GenerateDetailsView();
            }

            ControlAppearance.ControlAutoSize(this, true, false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Header cell rectangles and the centring row are read here, when the control loads,
            // rather than in the constructor.
            InitOnLoad();
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            ModuleItemInfo = ModuleItemConstant.HandicapOrder;
            // The header height is DPI-scaled. GetVisibleRowCount subtracts it from the grid
            // height.
            BriviVik.Modules.Common.ClientHelper.InitGridView(dvHandicap, false, false);
            dvHandicap.ColumnHeadersHeight = Win32Helper.DpiH(27);
            dvHandicap.ReadOnly = true;
            dvHandicap.MultiSelect = false;

            toolTip1.SetToolTip(chkCenter, "最新价居中");

            ColMiddle.DefaultCellStyle.Font = GDIResHelper.Instance.Font10B;
            ColWBuy.DefaultCellStyle.Font = GDIResHelper.Instance.Font9;
            ColWSell.DefaultCellStyle.Font = GDIResHelper.Instance.Font9;

            // Handlers are attached in the constructor, so later property changes in
            // AddGridControl already raise them.
            AttachEvent();
        }

        /// <summary>
        /// 设置深色背景
        /// </summary>
        private void SetDarkBackground()
        {
            // Narrows the two volume columns and paints rows, alternating rows and the grid
            // background black with white text.
            ColWBuy.Width = ColWSell.Width = 45;
            dvHandicap.AlternatingRowsDefaultCellStyle = new DataGridViewCellStyle { BackColor = Color.Black };
            dvHandicap.RowTemplate.DefaultCellStyle.BackColor = Color.Black;
            dvHandicap.BackgroundColor = Color.Black;
            dvHandicap.ForeColor = Color.White;
            dvHandicap.GridColor = Color.FromArgb(64, 64, 64);
        }

        /// <summary>
        /// 生成只显示明细的视图
        /// </summary>
        private void GenerateDetailsView()
        {
            var detailsViewModel = new HandicapViewModel(isOnlyDetails);
            // SetDataContext runs here, inside the constructor, so the grid gets its rows before
            // load. The full view waits for an outside caller instead.
            SetDataContext(detailsViewModel, null);
            panelBottom.Visible = false;
            ColBuy.Visible = false;
            ColSell.Visible = false;
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Only the spinner and check-box handlers are detached here.
            ClearEventHandle();

            bs.Dispose();

            this.backSb.Dispose();
            this.borderPen.Dispose();
            this.sbProgress.Dispose();
            this.volumBackSb.Dispose();
        }

        /// <summary>
        /// 初始化UC的时候加载数据
        /// </summary>
        private void InitOnLoad()
        {
            // AddGridControl runs first so the spinner already holds the row height when InitData
            // centres the latest-price row.
            AddGridControl();
            InitData();
        }

        private void SetBindings()
        {
            // Every binding below goes through this one BindingSource, so it has to point at the
            // current view model first.
            bs.DataSource = this.ViewModel;

            this.chkCenter.AddBinding("Checked", bs, "IsChkCenter");

            // 实际成交价，下单数量，买卖价精度转换
            if (!isOnlyDetails)
            {
                // The actual-trade label and the two order-total boxes exist only in the full
                // view; in details mode their panel is hidden.
                lbActualTradePrice.AddBinding("Text", bs, "FormatActualTradePrice");
                txtBuyOrderNum.AddBinding("Text", bs, "TotalBuyOrderNum");
                txtSellOrderNum.AddBinding("Text", bs, "TotalSellOrderNum");
            }
        }

        /// <summary>
        ///     增加设置行高，最新价居中控件
        /// </summary>
        private void AddGridControl()
        {
            // Column index 0 with row -1 is the first column's header cell. The spinner covers it
            // exactly, sized to the column width and header height.
            var rect = dvHandicap.GetCellDisplayRectangle(0, -1, true);
            numericUpDownRowHeight.Size = new Size(dvHandicap.Columns[0].Width, dvHandicap.ColumnHeadersHeight);
            numericUpDownRowHeight.Location = rect.Location;
            // Assigning Value raises ValueChanged, because AttachEvent already ran. The handler
            // does nothing while the grid has no rows. The spinner starts at the template height
            // (30 from the designer) and is then limited to 16–100.
            numericUpDownRowHeight.Value = dvHandicap.RowTemplate.Height;
            numericUpDownRowHeight.Minimum = 16;
            numericUpDownRowHeight.Maximum = 100;

            rect = dvHandicap.GetCellDisplayRectangle(ColMiddle.DisplayIndex, -1, true);
            chkCenter.Size = Win32Helper.DpiSize(16, 23);
            // Sits at the left of the ColMiddle header. The designer pads that header text with
            // leading spaces so the text clears the box.
            chkCenter.Location = new Point(rect.X + Win32Helper.DpiW(5), rect.Y + Win32Helper.DpiH(2));

            dvHandicap.Controls.Add(chkCenter);
            dvHandicap.Controls.Add(numericUpDownRowHeight);
        }

        private void AttachEvent()
        {
            numericUpDownRowHeight.ValueChanged += NumericUpDownRowHeight_ValueChanged;
            chkCenter.CheckedChanged += ChkCenter_CheckedChanged;
            // An empty handler keeps the grid from showing its default error dialog when a bound
            // value can't be shown.
            dvHandicap.DataError += (o, e) => { };
            dvHandicap.RowHeightInfoNeeded += DvHandicap_RowHeightInfoNeeded;
            // Selection borders are drawn by CellPainting across the whole row, so the grid is
            // repainted when the selection changes.
            dvHandicap.SelectionChanged += (o, e) => { dvHandicap.Refresh(); };
            dvHandicap.CellClick += DvHandicap_CellClick;
            dvHandicap.CellPainting += DvHandicap_CellPainting;
            dvHandicap.CellFormatting += DvHandicap_CellFormatting;
            btnCancleBuyOrder.Click += BtnCancleBuyOrder_Click;
            btnCancleAllOrder.Click += BtnCancleAllOrder_Click;
            btnCancleSellOrder.Click += CancleSellOrder_Click;
        }


        private void ClearEventHandle()
        {
            numericUpDownRowHeight.ValueChanged -= NumericUpDownRowHeight_ValueChanged;
            chkCenter.CheckedChanged -= ChkCenter_CheckedChanged;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            if (this.ViewModel != null)
            {
                // Centres once at load. Later resizes recentre too, because the visible row count
                // depends on the grid's height.
                LocateCenter(this.ViewModel.HeRowIndex);
            }

            this.SizeChanged += (o, e) =>
            {
                if (this.ViewModel != null)
                {
                    LocateCenter(this.ViewModel.HeRowIndex);
                }
            };
        }

        /// <summary>
        /// 设置 数据上下文
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="professionalVM">专业盘ViewModel</param>
        public void SetDataContext(HandicapViewModel viewModel, BaseHandicapOrderViewModel professionalVM)
        {
            // Order matters: the property has to be set before SetBindings reads it, and the grid
            // gets its DataSource last, once the view model knows this view.
            this.ViewModel = viewModel;
            this.SetBindings();
            viewModel.SetView(this);
            viewModel.SetProfessionalViewModel(professionalVM);
            dvHandicap.DataSource = this.ViewModel.HandicapList;
        }

        /// <summary>
        /// 刷新盘口数据（委托到UI线程执行）
        /// </summary>
        public void RefreshHandicap()
        {
            // Invalidates the grid even when the early return below skips the tick update.
            dvHandicap.Invalidate();

            if (this.ViewModel == null || !IsHandleCreated || IsDisposed)
                return;

            BeginInvoke(new Action(() =>
            {
                // A contract set before its first quote came has no limits and so no rows: they are laid
                // out when its quote comes.
                if (this.ViewModel?.HandicapList.Count == 0) this.ViewModel.InitHandicapDataForCodeId();
                // OnTick runs on the UI thread with the view model's own current tick, not with a
                // value captured when the call was made.
                this.ViewModel?.OnTick(this.ViewModel?.CurrentTickEntity);
            }));
        }

        public override bool? ShowConfirmDialog(string confirmMsg)
        {
            // OK gives true and Cancel or closing gives false, so this override never returns
            // null.
            return MessageBox.Show(confirmMsg, Resources.Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1) == DialogResult.OK;
        }

        #region 事件方法

        /// <summary>
        ///     设置行高生效
        /// </summary>
        private void NumericUpDownRowHeight_ValueChanged(object sender, EventArgs e)
        {
            if (numericUpDownRowHeight.Value <= 0 || dvHandicap.RowCount <= 0)
            {
                return;
            }
            // Asks the grid to requery row heights from row 0 to the end. Each answer comes from
            // DvHandicap_RowHeightInfoNeeded, which returns the spinner value.
            dvHandicap.UpdateRowHeightInfo(0, true);
            dvHandicap.Refresh();
            numericUpDownRowHeight.Focus();

            // 需定位，否则当前tick所在行会无法填充满可见区域
            if (this.ViewModel != null)
            {
                LocateCenter(this.ViewModel.HeRowIndex);
            }
        }

        /// <summary>
        /// 设置当前tick居中显示
        /// </summary>
        private void ChkCenter_CheckedChanged(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            bool checkState = false;
            var chk = (CheckBox)sender;

            if (chk == null)
                return;

            checkState = chk.Checked;

            // Stores the choice in the shared IsScroll setting, which LocateCenter checks.
            // Unchecking stops all automatic centring, including on resize and tick updates, and
            // the setting is saved at once.
            SysGlobals.GlSysSettings.SysTradeSettings.IsScroll = checkState;

            if (checkState)
            {
                LocateCenter(this.ViewModel.HeRowIndex);
            }

            SysGlobals.SaveSysTradeSettings();
        }

        private void DvHandicap_RowHeightInfoNeeded(object sender, DataGridViewRowHeightInfoNeededEventArgs e)
        {
            // Every row gets the same height: the spinner value, truncated to int.
            e.Height = (int)numericUpDownRowHeight.Value;
        }

        /// <summary>
        /// 盘口Grid点击事件（买卖）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DvHandicap_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header row or row-header clicks (index -1) and clicks on an empty grid are ignored.
            if (-1 == e.RowIndex || -1 == e.ColumnIndex || 0 == dvHandicap.RowCount)
            {
                return;
            }

            var handicap = dvHandicap.Rows[e.RowIndex].DataBoundItem as HandicapEntity;
            if (handicap == null)
            {
                return;
            }

            // Only the 买 and 卖 columns act. Each sends the clicked row's HandicapEntity to the
            // matching command, and clicks in other columns do nothing.
            if (e.ColumnIndex == this.ColBuy.Index)
            {
                this.ViewModel.HandicapBuyCmd.Execute(handicap);
            }
            else if (e.ColumnIndex == this.ColSell.Index)
            {
                this.ViewModel.HandicapSellCmd.Execute(handicap);
            }
        }

        /// <summary>
        /// 绘制盘口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DvHandicap_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells and the row-header column keep the grid's default painting. Every other
            // cell is drawn in full below, and Handled is set at the end.
            if (-1 == e.RowIndex || -1 == e.ColumnIndex || 0 == dvHandicap.RowCount)
            {
                return;
            }

            var handicap = dvHandicap.Rows[e.RowIndex].DataBoundItem as HandicapEntity;

            // 绘制成交量进度条
            void DrawVolumProgress()
            {
                // Example: in a 55×30 cell the bar is 27 px tall and at most 54 px wide, 1 px
                // below the top. A VolumeRatio of 0.5 gives 27 px, and the drawn height is 26.
                int progressHeight = e.CellBounds.Height - 3;
                int progressMaxWidth = e.CellBounds.Width - 1;
                rectProgress.X = e.CellBounds.X;
                rectProgress.Y = e.CellBounds.Y + (e.CellBounds.Height - progressHeight) / 2;
                rectProgress.Width = (int)(handicap.VolumeRatio * progressMaxWidth);
                rectProgress.Height = progressHeight - 1;
                e.Graphics.FillRectangle(sbProgress, rectProgress);

                // The volume text is written only for positive volumes, in white on dark
                // backgrounds and black otherwise.
                if (ClientUtils.DoubleGreaterThan(handicap.Volume, 0))
                {
                    volumBackSb.Color = isDarkBackground ? Color.White : Color.Black;
                    RectangleF cellRect = e.CellBounds;
                    e.Graphics.DrawString(handicap.Volume.ToString(), font8, volumBackSb, Win32Helper.DpiRectF(cellRect), sfVolume);
                }
            }

            // 获取最新价所在行的背景色
            Color GetHandicapPriceBgColor(double newPrice)
            {
                // Only the row whose price equals the latest price gets a semi-transparent blue
                // highlight. Other rows get Transparent, which leaves the plain background.
                if (ClientUtils.DoubleEquals(newPrice, handicap.Price))
                {
                    return Color.FromArgb(100, 0, 174, 255);
                }

                return Color.Transparent;
            }

            if (handicap == null)
                return;

            // backRect is one pixel narrower than the cell, so the plain fill does not cover the
            // right border line drawn later.
            backSb.Color = e.CellStyle.BackColor;
            borderPen.Color = dvHandicap.GridColor;
            Rectangle backRect = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width - 1, e.CellBounds.Height);
            // Selected rows keep the foreground colour that CellFormatting chose.
            e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
            backSb.Color = e.CellStyle.BackColor;

            volumBackSb.Color = e.CellStyle.BackColor;
            e.Graphics.FillRectangle(backSb, backRect);

            if (e.ColumnIndex == RowHeight.Index)
            {
                DrawVolumProgress();
            }
            else if (e.ColumnIndex == ColBuy.Index || isOnlyDetails && e.ColumnIndex == ColWBuy.Index)
            {
                backSb.Color = GetBuySellColor(handicap, false, true);
                e.Graphics.FillRectangle(backSb, backRect);
            }
            else if (e.ColumnIndex == ColMiddle.Index)
            {
                backSb.Color = GetHandicapPriceBgColor(handicap.NewPrice);
                e.Graphics.FillRectangle(backSb, e.CellBounds);

                if (handicap.ActualFlag)
                {
                    // The line's height is measured up from the cell's bottom. Example: a ratio of
                    // 0.25 in a 30 px cell bottoming at 300 puts the line at 300 − 7 = 293.
                    int startYPosition = e.CellBounds.Bottom - (int)(handicap.ActualTradePriceRatio * e.CellBounds.Height);
                    // 计算线的Y轴坐标（从底部往上				
                    e.Graphics.DrawLine(isDarkBackground ? Pens.White : Pens.Black, e.CellBounds.X, startYPosition, e.CellBounds.Right, startYPosition);
                }
            }
            else if (e.ColumnIndex == ColSell.Index || isOnlyDetails && e.ColumnIndex == ColWSell.Index)
            {
                backSb.Color = GetBuySellColor(handicap, false, false);
                e.Graphics.FillRectangle(backSb, backRect);
            }

            // Each cell gets a right edge in the grid colour. borderPen was reset to GridColor
            // above, because the selection branch recolours it.
            e.Graphics.DrawLine(borderPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);

            if (dvHandicap.Rows[e.RowIndex].Selected)
            {
                // Selected rows get a top and bottom line in yellow (dark) or gray. The first
                // column also gets a left edge, and the last visible column gets a right edge,
                // which boxes the whole row.
                borderPen.Color = isDarkBackground ? Color.Yellow : Color.Gray;
                e.Graphics.DrawLine(borderPen, e.CellBounds.Left, e.CellBounds.Top - 1, e.CellBounds.Right - 1, e.CellBounds.Top - 1);
                e.Graphics.DrawLine(borderPen, e.CellBounds.Left, e.CellBounds.Bottom - 2, e.CellBounds.Right - 1, e.CellBounds.Bottom - 2);

                if (e.ColumnIndex == 0)
                {
                    e.Graphics.DrawLine(borderPen, e.CellBounds.Left, e.CellBounds.Top - 1, e.CellBounds.Left, e.CellBounds.Bottom - 1);
                }
                else if (e.ColumnIndex == ColSell.Index || isOnlyDetails && e.ColumnIndex == ColWSell.Index)
                {
                    e.Graphics.DrawLine(borderPen, e.CellBounds.Right - 1, e.CellBounds.Top - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                }
            }
            else
            {
                e.Graphics.DrawLine(borderPen, e.CellBounds.Left, e.CellBounds.Top - 1, e.CellBounds.Right - 1, e.CellBounds.Top - 1);
                e.Graphics.DrawLine(borderPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
            }

            if (e.Value != null)
            {
                // The cell's content is painted over the custom background. Cells with no value
                // keep only the background and borders.
                e.PaintContent(e.CellBounds);
            }

            e.Handled = true;
        }

        /// <summary>
        /// 设置盘口格式
        /// </summary>
        private void DvHandicap_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {

            // Nothing is formatted before the first tick, because price formatting needs the
            // tick's CodeID.
            if (-1 == e.RowIndex || this.ViewModel?.CurrentTickEntity == null)
            {
                return;
            }

            var handicap = dvHandicap.Rows[e.RowIndex].DataBoundItem as HandicapEntity;

            if (handicap == null)
                return;
            // The 买 and 卖 columns are left unformatted and show their bound values as they are.
            if (e.ColumnIndex == RowHeight.Index)
            {
                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                e.Value = GetHandicapVolume(handicap.TickVol);
            }
            else if (e.ColumnIndex == this.ColWBuy.Index)
            {
                e.CellStyle.ForeColor = GetHandicapPriceBidAskFlagColor(handicap.BidFlag);
                e.Value = GetHandicapVolume(handicap.BidVolume);
            }
            else if (e.ColumnIndex == this.ColMiddle.Index)
            {
                e.CellStyle.ForeColor = GetHandicapPriceConverterColor(handicap.NewPrice, handicap, this.ViewModel.CurrentTickEntity);

                // Prices are formatted for the current contract through
                // CommonHelper.FormatNumberString.
                e.Value = CommonHelper.FormatNumberString(handicap.Price, this.ViewModel.CurrentTickEntity.CodeID);
            }
            if (e.ColumnIndex == ColWSell.Index)
            {
                e.CellStyle.ForeColor = GetHandicapPriceBidAskFlagColor(handicap.AskFlag);
                e.Value = GetHandicapVolume(handicap.AskVolume);
            }
        }

        /// <summary>
        /// 获取盘口卖价数量字体颜色
        /// </summary>
        /// <param name="isFlag"></param>
        /// <returns></returns>
        private Color GetHandicapPriceBidAskFlagColor(bool isFlag)
        {
            // A set flag gives text that contrasts with the background: black on light, white on
            // dark. A clear flag gives the opposite pair.
            if (isFlag)
            {
                if (!isDarkBackground)
                {
                    return Color.Black;
                }
                else
                {
                    return Color.White;
                }
            }
            else
            {
                if (!isDarkBackground)
                {
                    return Color.White;
                }
                else
                {
                    return Color.Black;
                }
            }
        }

        /// <summary>
        /// 获取盘口买卖价数量字体颜色
        /// </summary>
        /// <param name="newPrice">最新价</param>
        /// <param name="handicap"></param>
        /// <param name="tick">当前tick</param>
        /// <returns></returns>
        private Color GetHandicapPriceConverterColor(double newPrice, HandicapEntity handicap, TickDeepLevelEntity tick)
        {
            // Checks run in order: the latest-price row (or missing data) gets default text, a
            // price equal to PreSettlePrice gets the neutral colour, and then above or below it.
            // Example: with PreSettlePrice 3500, a 3510 row is coloured up and a 3490 row down.
            if (tick == null || handicap == null || ClientUtils.DoubleEquals(newPrice, handicap.Price))
            {
                if (!isDarkBackground)
                {
                    return ThemeColors.GetElementColor(EElementColor.TextDefaultBlack);
                }
                else
                {
                    return ThemeColors.GetElementColor(EElementColor.TextDefaultWhite);
                }
            }

            if (ClientUtils.DoubleEquals(handicap.Price, tick.PreSettlePrice))
            {
                if (!isDarkBackground)
                {
                    return ThemeColors.GetElementColor(EElementColor.QuoteNormalTextDark);
                }
                else
                {
                    return ThemeColors.GetElementColor(EElementColor.QuoteNormalText);
                }
            }

            if (handicap.Price > tick.PreSettlePrice)
            {
                if (!isDarkBackground)
                {
                    return ThemeColors.GetElementColor(EElementColor.TextUpRedDark);
                }
                else
                {
                    return ThemeColors.GetElementColor(EElementColor.QuoteTextUp);
                }
            }
            else
            {
                if (!isDarkBackground)
                {
                    return ThemeColors.GetElementColor(EElementColor.TextDownGreenDark);
                }
                else
                {
                    return ThemeColors.GetElementColor(EElementColor.QuoteTextDown);
                }
            }
        }

        /// <summary>
        ///	获取买价卖价背景色 
        /// </summary>
        /// <param name="tick"></param>
        /// <param name="isDark"></param>
        /// <param name="isBuy"></param>
        /// <returns></returns>
        private Color GetBuySellColor(HandicapEntity tick, bool isDark, bool isBuy)
        {
            var rescolor = Color.Empty;
            if (isBuy)
            {
                // Buy side: rows priced above Bid0 get a neutral grey, and rows at or below it are
                // tinted red. Example: with Bid0 at 3500, the 3501 row is grey and the 3500 row is
                // tinted. The isDark argument picks the pale tint; both callers in this file pass
                // false.
                if (ClientUtils.DoubleLessThan(tick.Bid0, tick.Price))
                {
                    rescolor = isDarkBackground ? Color.FromArgb(32, 32, 32) : Color.FromArgb(240, 240, 240);
                }
                else
                {
                    rescolor = isDark ? Color.FromArgb(255, 235, 235) : (isDarkBackground ? Color.FromArgb(200, 100, 100) : Color.FromArgb(255, 192, 192));
                }
            }
            else
            {
                // Sell side mirrors this: rows priced below Ask0 are grey, and rows at or above it
                // are tinted green.
                if (ClientUtils.DoubleGreaterThan(tick.Ask0, tick.Price))
                {
                    rescolor = isDarkBackground ? Color.FromArgb(32, 32, 32) : Color.FromArgb(240, 240, 240);
                }
                else
                {
                    rescolor = isDark ? Color.FromArgb(211, 255, 217) : (isDarkBackground ? Color.FromArgb(100, 180, 100) : Color.FromArgb(155, 255, 167));
                }
            }

            return rescolor;
        }

        /// <summary>
        ///	获取盘口成交量格式化 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetHandicapVolume(double value)
        {
            // NaN and zero volumes show as blank cells instead of "0" or "NaN".
            if (double.IsNaN(value) || ClientUtils.EqualsZero(value))
            {
                return string.Empty;
            }
            return value.ToString();
        }

        /// <summary>
        ///	撤买单命令事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancleBuyOrder_Click(object sender, EventArgs e)
        {
            // The cancel handlers call the view model's commands with no argument. They expect
            // SetDataContext to have run; in the details view the buttons are hidden.
            this.ViewModel.CancleBuyOrderCmd.Execute(null);
        }

        /// <summary>
        ///	全撤命令事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancleAllOrder_Click(object sender, EventArgs e)
        {
            this.ViewModel.CancleAllOrderCmd.Execute(null);
        }

        /// <summary>
        ///	撤卖单命令事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancleSellOrder_Click(object sender, EventArgs e)
        {
            this.ViewModel.CancleSellOrderCmd.Execute(null);
        }
        #endregion

        #endregion

        #region 滚动条定位

        /// <summary>
        ///     居中定位
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="isFirstScroll"></param>
        public void LocateCenter(int rowIndex, bool isFirstScroll = false)
        {
            // Does nothing unless the IsScroll setting is on. The 100 ms delay off the UI thread
            // lets pending layout settle before the row count is read.
            if (SysGlobals.GlSysSettings.SysTradeSettings.IsScroll)
            {
                Task.Run(async () =>
                {
                    await Task.Delay(100);
                    // The task can finish after the control's handle is gone, so BeginInvoke is
                    // only called while a handle exists.
                    if (!IsHandleCreated)
                    {
                        return;
                    }

                    BeginInvoke(new Action(() =>
                    {
                        var visibleCount = GetVisibleRowCount();
                        if (visibleCount <= 0)
                        {
                            return;
                        }

                        // 当前tick定位展示在盘口中间
                        var newIndex = visibleCount % 2 == 0 ? visibleCount / 2 - 1 : visibleCount / 2;
                        var des = rowIndex - newIndex;

                        // 设置盘口展示在当前盘口中间
                        var index = des >= 0 ? des : rowIndex;
                        SetTopIndex(index);
                    }));
                });
            }
        }

        private void SetTopIndex(int des)
        {
            int index = des;

            // Out-of-range indexes are ignored, so an index past the end, or a call on an empty
            // list, leaves the scroll position unchanged.
            if (dvHandicap.Rows.Count > 0 && index >= 0 && index < dvHandicap.Rows.Count)
            {
                dvHandicap.FirstDisplayedScrollingRowIndex = index;
                // Mono's grid only keeps that index: moving the current cell to the view's last row and then
                // to its first scrolls the grid there on either runtime; the cell leaves no selection box.
                dvHandicap.CurrentCell = dvHandicap.Rows[Math.Min(index + GetVisibleRowCount() - 1, dvHandicap.Rows.Count - 1)].Cells[ColMiddle.Index];
                dvHandicap.CurrentCell = dvHandicap.Rows[index].Cells[ColMiddle.Index];
                dvHandicap.ClearSelection();
            }
        }

        /// <summary>
        ///     获取当前盘口可视区行数范围
        /// </summary>
        public int[] GetMaxMinRowIndex()
        {
            int[] maxminindex = new int[2];
            int pading = 1;
            // Returns {0, 0} when there is no view model or no visible row.
            if (ViewModel == null)
            {
                return maxminindex;
            }

            var visibleRows = 0;
            int maxIndex = 0;
            int minIndex = 0;
            visibleRows = GetVisibleRowCount();

            if (visibleRows == 0)
            {
                return maxminindex;
            }

            // Element 0 holds the last row and element 1 the first, each pulled one row inside the
            // view. Example: top row 10 and 16 visible rows give {25, 11}. The last row is capped
            // at HandicapList.Count − 1.
            minIndex = dvHandicap.FirstDisplayedScrollingRowIndex + pading;
            maxIndex = dvHandicap.FirstDisplayedScrollingRowIndex + visibleRows - pading;

            maxminindex[0] = maxIndex < ViewModel.HandicapList.Count ? maxIndex : ViewModel.HandicapList.Count - 1;
            maxminindex[1] = minIndex > 0 ? minIndex : 0;

            return maxminindex;
        }

        private int GetGridDataAreaHeight()
        {
            // With the designer sizes this is 520 − 27 = 493 px. The count below truncates, so a
            // partly shown last row does not count.
            return dvHandicap.Height - dvHandicap.ColumnHeadersHeight;
        }

        private int GetVisibleRowCount()
        {
            // A zero template height is treated as 1 so the division stays finite. Example: a 520
            // px grid minus a 27 px header over 30 px rows gives 16 rows. The count uses the
            // applied spinner value, falling back to RowTemplate.Height while it is unset.
            double rowHeight = numericUpDownRowHeight.Value > 0 ? (double)numericUpDownRowHeight.Value : (dvHandicap.RowTemplate.Height != 0 ? dvHandicap.RowTemplate.Height : 1);
            return (int)(GetGridDataAreaHeight() / rowHeight);
        }

        #endregion

        #region 实际成交价
        /// <summary>
        ///     刷新实际成交价
        /// </summary>
        public void RefreshActualTradePrice()
        {
            // Like RefreshHandicap, this may be called off the UI thread, so it returns once the
            // handle is gone and otherwise posts the colour change with BeginInvoke.
            if (this.ViewModel == null || !IsHandleCreated || IsDisposed)
                return;

            BeginInvoke(new Action(() =>
            {
                // Only the label's colour is set here. Its text comes from the
                // FormatActualTradePrice binding set in SetBindings.
                lbActualTradePrice.ForeColor = CommonHelper.TickToColor(this.ViewModel.ActualTradePrice, this.ViewModel.CurrentTickEntity);
            }));
        }

        #endregion
    }
}
