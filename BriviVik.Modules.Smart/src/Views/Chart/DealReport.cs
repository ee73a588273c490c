/*
 * Shows the trade records in ViewModel.DealList as a paged, multi-column table painted by hand on
 * panelItems, with five sub-columns per display column. Each size change of panelItems recomputes
 * the columns, rows per column and page count. RefreshData then re-derives the paging and
 * invalidates the panel, and the Paint handler draws the header grid and then the current page's
 * records. The header buttons, the PageUp/PageDown/Home/End keys and the mouse wheel all move
 * CurrentPageId and call RefreshData; while the last page is shown, it stays shown as the list
 * grows. Other keys, ganged messages and loaded workspace settings change the view model's code.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.KChart.Interface;
using BriviVik.Modules.Smart.ViewModels;
using DevExpress.XtraGrid.Columns;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using BriviVik.Modules.Entities;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Model;
using torsafen;
using BriviVik.Modules.Interfaces;
using DevExpress.XtraTreeList.Nodes.Operations;
using CyvaNix.Common;
using BriviVik.Modules.Services;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using BriviVik.Modules.Common;
using BriviVik.Modules.KChart.Services;

namespace BriviVik.Modules.Smart.Views.Chart
{
    /// <summary>
    /// 明细表
    /// </summary>
    public partial class DealReport : BaseUserControl, IDealDetails, IUserControl, IWorkspacePart
    {
        #region 辅助属性

        /// <summary>
        /// 每列的最小宽度
        /// </summary>
        private static readonly int COL_MIN_WIDTH = 280;

        //列头高度
        public int ColHeaderHeight { get; set; } = 25;

        //列宽
        private int ColumnWidth { get; set; }

        //行高
        public int RowHeight { get; set; } = 22;

        //列数
        private int ColumnNum { get; set; } = 1;
        //行数
        private int RowNum { get; set; } = 1;

        //页面显示的行数
        private int PageRowCount { get; set; } = 1;

        //是否显示最后一页
        private bool isLastPage = false;

        //高亮显示的时间
        private DateTime highLightTime;

        //高亮显示记录下标
        private int highLightIndex = -1;

        //高亮显示时所处的页数
        private int highLigthPageId = 0;

        //第一次载入
        private bool isFirstLoad = true;

        //当前页
        public int CurrentPageId { get; set; } = 0;

        /// <summary>
        /// 总页数
        /// </summary>
        private int PageCount { get; set; } = 0;

        //字体大小
        private float fontSize = 10;

        /// <summary>
        /// Header captions for the sub-columns. LoadHeader walks this array, while DrawItems walks
        /// SubColumnWidth and switches on indexes 0 to 4, so both arrays and that switch must
        /// change together.
        /// </summary>
        private readonly string[] SubColumnName = new string[] { "时间", "价格", "现手", "增仓", "性质" };
        /// <summary>
        /// Both painters add each width before drawing right-aligned text, so each running total is
        /// a sub-column's right edge: 60, 130, 180, 230 and 270, which fits inside the 280 minimum
        /// column width.
        /// </summary>
        private readonly int[] SubColumnWidth = new int[] { 60, 70, 50, 50, 40 };

        /// <summary>
        /// Host handed, together with the ganged group control, to ClientHelper.GetGroupIDMenuItem
        /// each time the context menu is rebuilt.
        /// </summary>
        PopupControlContainer pccGangedGroup = new PopupControlContainer { AutoSize = true };

        UCGangedGroup ucGangedGroup = null;

        /// <summary>
        /// Created on first use and reused afterwards, so it holds whichever ViewModel was set at
        /// that moment.
        /// </summary>
        UCGangedGroup UCGangedGroup => ucGangedGroup ?? (ucGangedGroup = new UCGangedGroup(ViewModel));

        /// <summary>
        /// Keeps the typed field and the base control's ViewModel on the same object; assign
        /// through this property so neither is left stale.
        /// </summary>
        public MarketDetailsViewModel ViewModel
        {
            get => viewModel;
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }
        MarketDetailsViewModel viewModel;

        #endregion

        public DealReport(NativeCodeID codeId)
        {
            // InitializeComponent must run first so the controls exist. The view model must be set
            // before Init, which binds lbCodeName to it and installs the ganged message callback
            // on it.
            InitializeComponent();
            this.ViewModel = new MarketDetailsViewModel(this, codeId, true, DateTime.Today) { MaxVisibleCount = 0 };

            Init();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Builds the menu once on load; ShowContextMenu rebuilds it again before every popup.
            LoadMenuItem();
        }

        /// <summary>
        /// Clears and refills the menu each time, so the maximize item's caption matches the
        /// current state. That state is read from OutermostBaseUC when there is one, otherwise from
        /// this control.
        /// </summary>
        private void LoadMenuItem()
        {
            popupMenu.ItemLinks.Clear();
            popupMenu.ItemLinks.Add(ClientHelper.GetGroupIDMenuItem(pccGangedGroup, UCGangedGroup), true);
            var menuItem = new BarButtonItem()
            {
                Name = "bbiZoomWindow",
                Caption = "弹出窗口"
            };
            menuItem.ItemClick += (o, e) =>
            {
                ViewModel.ZoomWindowCmd.Execute(null);
            };
            popupMenu.ItemLinks.Add(menuItem);

            bool IsMaximize = OutermostBaseUC == null ? this.IsMaximize : OutermostBaseUC.IsMaximize;

            var menuItem1 = new BarButtonItem
            {
                Name = "bbiMax",
                Caption = IsMaximize ? "还原" : "最大化"
            };
            menuItem1.ItemClick += (o, e) =>
            {
                MaximizeOrRestore(this);
            };
            popupMenu.ItemLinks.Add(menuItem1);
        }

        private void Init()
        {
            BackColor = Color.Black;
            panelHeader.BackColor = Color.Black;
            panelItems.BackColor = Color.Black;
            ModuleItemInfo = ModuleItemConstant.DealReport;
            // The wheel handler sits on the control itself, but the key, mouse-down and size
            // handlers sit on panelItems, so paging keys only arrive while panelItems has focus.
            this.MouseWheel += DealReport_MouseWheel;

            this.panelItems.KeyDown += DealReport_KeyDown;
            this.panelItems.MouseDown += DealReport_MouseDown;
            this.panelItems.SizeChanged += DealReport_SizeChanged;

            //元素绑定
            lbCodeName.DataBindings.Add("Text", this.ViewModel, "CodeIdtip");

            InitEvent();
            this.ControlAutoSize(false, false, false, false);
        }

        /// <summary>
        /// 显示右键菜单
        /// </summary>
        /// <param name="pt"></param>
        private void ShowContextMenu(Point pt)
        {
            LoadMenuItem();
            popupMenu.ShowPopup(pt);
        }

        /// <summary>
        /// 大小改变后重新计算
        /// </summary>
        private void DealReport_SizeChanged(object sender, EventArgs e)
        {
            // Sizes are taken from panelItems, so the header strip above it is excluded from the
            // row count.
            if (sender is Panel panel && ViewModel != null)
            {
                SetSizeInfo(panel.Width, panel.Height, ViewModel.DealList.Count);
            }
            // Only the first size change jumps to the last page; later resizes keep the current
            // page, which ResetPageCount clamps to the new page count.
            if (isFirstLoad)
            {
                isFirstLoad = false;
                CurrentPageId = PageCount - 1;
            }
            RefreshData();
        }

        /// <summary>
        /// 设置尺寸信息
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="dataCount"></param>
        private void SetSizeInfo(double width, double height, int dataCount)
        {
            // Worked example with the designer size of panelItems, 770 by 451: ColumnNum = 770/280
            // = 2, ColumnWidth = 385, RowNum = (451-25)/22 = 19, so PageRowCount = 38. Anything
            // narrower than 280 or shorter than one row is forced to 1 column or 1 row.
            ColumnNum = (int)(width / COL_MIN_WIDTH);
            ColumnNum = ColumnNum == 0 ? 1 : ColumnNum;
            ColumnWidth = (int)width / ColumnNum;

            RowNum = (int)((height - ColHeaderHeight) / RowHeight);
            RowNum = RowNum == 0 ? 1 : RowNum;

            PageRowCount = ColumnNum * RowNum;

            ResetPageCount(dataCount);
        }

        /// <summary>
        /// 设置高亮记录
        /// </summary>
        /// <param name="time"></param>
        public void SetHightLightRecord(DateTime time)
        {
            this.highLightTime = time;
            // Matching is tried at three precisions: the exact DateTime, then equal date, hour,
            // minute and second, then only down to the minute. Each pass takes the first matching
            // record; for example, 10:31:05.500 misses a record stamped 10:31:05.000 in the first
            // pass and hits it in the second.
            highLightIndex = this.ViewModel.DealList.FindIndex(item => item.GetTime() == highLightTime);

            if (highLightIndex < 0)
            {
                highLightIndex = this.ViewModel.DealList.FindIndex(
                  item =>
                  {
                      if (item.GetTime().Date == highLightTime.Date)
                      {
                          if (item.GetTime().Hour == highLightTime.Hour)
                          {
                              if (item.GetTime().Minute == highLightTime.Minute)
                              {
                                  if (item.GetTime().Second == highLightTime.Second)
                                      return true;
                              }
                          }
                      }
                      return false;
                  });
            }

            if (highLightIndex < 0)
            {
                highLightIndex = this.ViewModel.DealList.FindIndex(
                    item =>
                    {
                        if (item.GetTime().Date == highLightTime.Date)
                        {
                            if (item.GetTime().Hour == highLightTime.Hour)
                            {
                                if (item.GetTime().Minute == highLightTime.Minute)
                                {
                                    return true;
                                }
                            }
                        }
                        return false;
                    });
            }

            // If no pass matches, highLightIndex stays -1 and no refresh is made. Otherwise the
            // record's page is shown, and clearing isLastPage stops ResetPageCount from snapping
            // back to the last page.
            if (highLightIndex >= 0)
            {
                // Page under plain paging; for example, index 50 with 38 records per page gives
                // page 1.
                highLigthPageId = highLightIndex / PageRowCount;
                CurrentPageId = highLigthPageId;
                isLastPage = false;
                RefreshData();
            }
        }

        /// <summary>
        /// 按键响应
        /// </summary>
        private void DealReport_KeyDown(object sender, KeyEventArgs e)
        {
            bool isHandle = false;
            // Only unmodified paging keys are consumed here. Every other key, or any key with a
            // modifier, goes to ClientHelper.ShowInsertGoodsTactic with
            // InsertGoodsService_Inserted as its callback.
            if (e.Modifiers == Keys.None)
            {
                if (e.KeyCode == Keys.PageUp)
                {
                    LoadPrevPage();
                    isHandle = true;
                }
                else if (e.KeyCode == Keys.PageDown)
                {
                    LoadNextPage();
                    isHandle = true;
                }
                else if (e.KeyCode == Keys.Home)
                {
                    LoadHomePage();
                    isHandle = true;
                }
                else if (e.KeyCode == Keys.End)
                {
                    LoadEndPage();
                    isHandle = true;
                }

                if (isHandle)
                {
                    e.Handled = isHandle;
                    return;
                }
            }

            ClientHelper.ShowInsertGoodsTactic(e, ESearchType.Goods, InsertGoodsService_Inserted, false, false, false);
        }

        /// <summary>
        /// 键盘输入后加载商品
        /// </summary>
        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                // Only the first inserted item is used; its code is applied to this view model and
                // also passed on through SendCodeId.
                var codeID = e.InsertGoodsItems.First().CodeID.nCodeID.GetCodeID();
                ViewModel.ChangeCodeIDExecute(codeID);
                ViewModel.SendCodeId(codeID);
            }
        }

        /// <summary>
        /// 滚动事件
        /// </summary>
        private void DealReport_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel up pages back; a zero or negative delta pages forward.
            if (e.Delta > 0)
            {
                LoadPrevPage();
            }
            else
            {
                LoadNextPage();
            }
        }

        private void DealReport_MouseDown(object sender, MouseEventArgs e)
        {
            // Focus moves to panelItems because the paging key handler is attached there.
            this.panelItems.Focus();
            if (e.Button == MouseButtons.Right)
            {
                ShowContextMenu(this.panelItems.PointToScreen(e.Location));
            }
        }
        private void InitEvent()
        {
            // Callback stored on the view model; Cleanup clears it again.
            this.ViewModel.ActionReceiveGangedMsg = ActionReceiveGangedMsgMehod;
            this.btnPageUp.Click += BtnPageUp_Click;
            this.btnPageDown.Click += BtnPageDown_Click;
            this.btnHome.Click += BtnHome_Click;
            this.btnEnd.Click += BtnEnd_Click;
            this.panelItems.Paint += PanelItems_Paint;
        }

        private void ActionReceiveGangedMsgMehod(NativeCodeID codeID)
        {
            // Messages that come before the handle exists or after disposal are dropped; otherwise
            // the code change is run through TryBeginInvoke.
            if (!IsHandleCreated || IsDisposed) return;

            this.TryBeginInvoke(() =>
            {
                this.ViewModel.ChangeCodeIDExecute(codeID);
            });
        }

        private void BtnPageUp_Click(object sender, EventArgs e)
        {
            LoadPrevPage();
        }

        private void BtnPageDown_Click(object sender, EventArgs e)
        {
            LoadNextPage();
        }

        private void BtnHome_Click(object sender, EventArgs e)
        {
            LoadHomePage();
        }

        private void BtnEnd_Click(object sender, EventArgs e)
        {
            LoadEndPage();
        }

        private void PanelItems_Paint(object sender, PaintEventArgs e)
        {
            // The header grid is drawn first and the records over it.
            Graphics g = e.Graphics;
            LoadHeader(g);
            LoadItems(g);
        }

        /// <summary>
        /// 重置页数
        /// </summary>
        /// <param name="dataCount"></param>
        private void ResetPageCount(int dataCount)
        {
            // Guards the divisions below against zero. PageCount is the ceiling of dataCount /
            // PageRowCount: 65 records at 30 per page give 3 pages, and an empty list gives 0.
            PageRowCount = PageRowCount > 0 ? PageRowCount : 1;
            PageCount = dataCount / PageRowCount;
            if (dataCount % PageRowCount > 0)
                PageCount++;

            // While the last page was shown, new records keep the view on the new last page, and a
            // page past the end is pulled back. With no records this sets CurrentPageId to -1, for
            // which nothing is drawn.
            if (isLastPage || CurrentPageId > PageCount - 1)
                CurrentPageId = PageCount - 1;
        }

        /// <summary>
        /// 绘制数据信息
        /// </summary>
        /// <param name="g"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <param name="padingColNum"></param>
        private void DrawItems(Graphics g, int startIndex, int endIndex, int padingColNum)
        {
            if (ViewModel == null || !Visible) return;

            var semiGreen = new SolidBrush(CommonHelper.DataToColor(true, false));
            var semiRed = new SolidBrush(CommonHelper.DataToColor(true, false));
            var semiWhite = new SolidBrush(CommonHelper.DataToColor(false, false));
            var curCodeID = this.ViewModel.CurCodeID;

            //绘制选中
            if (CurrentPageId == highLigthPageId && highLightIndex >= 0)
            {
                // The highlight appears only on the page stored by SetHightLightRecord. It uses
                // the same padding as the records so it lands on their cell, is painted before the
                // text so the text stays on top, and has a literal height of 22.
                var ptHighLight = GetPointByIndex(highLightIndex, padingColNum);

                var recHightLight = new Rectangle(
                             Win32Helper.DpiW(ptHighLight.X + 2),
                             Win32Helper.DpiH(ptHighLight.Y),
                             Win32Helper.DpiW(ColumnWidth - 4),
                             Win32Helper.DpiH(22));

                g.FillRectangle(Brushes.Blue, recHightLight);
            }

            //data分页展示
            for (int i = startIndex; i < endIndex; i++)
            {
                // Stops at a negative start or at the end of DealList.
                if (startIndex < 0 || i >= this.ViewModel.DealList.Count)
                    break;

                var pt = GetPointByIndex(i, padingColNum);

                int x = 0;

                var dealInfo = this.ViewModel.DealList[i];

                // semiGreen is the brush reused for price, open-interest change and type. IsUp
                // true takes semiRed's colour, false takes semiWhite's, and a null IsUp keeps the
                // colour left by the previous record.
                if (dealInfo.IsUp != null)
                    semiGreen.Color = (bool)dealInfo.IsUp ? semiRed.Color : semiWhite.Color;

                for (int j = 0; j < SubColumnWidth.Length; j++)
                {
                    string text = null;
                    Brush brush = null;

                    // The width is added before drawing so the right-aligned text ends at the
                    // sub-column's right edge.
                    x += SubColumnWidth[j];

                    switch (j)
                    {
                        case 0:
                            text = dealInfo.GetTime().ToString("HH:mm:ss");
                            brush = Brushes.White;
                            break;
                        case 1:
                            text = CommonHelper.FormatNumberString(dealInfo.Price, curCodeID).ToString();
                            brush = semiGreen;
                            break;
                        case 2:
                            text = dealInfo.Volume.ToString();
                            brush = Brushes.White;
                            break;
                        case 3:
                            text = dealInfo.OpenIntChg.ToString();
                            brush = semiGreen;
                            break;
                        case 4:
                            text = CommonHelper.GetDealFutureTypeString(dealInfo.FutureType);
                            brush = semiGreen;
                            break;
                    }

                    if (text != null)
                    {
                        var font = new Font(NormalCommon.AppFontFamily, fontSize, GraphicsUnit.Point);//标题字体
                        var stringFormat = new StringFormat { Alignment = StringAlignment.Far };//右对齐
                        g.DrawString(text, font, brush, new Point(Win32Helper.DpiW(pt.X + x), Win32Helper.DpiH(pt.Y + 2)), stringFormat);
                        stringFormat.Dispose();
                        font.Dispose();
                    }
                }
            }

            semiWhite.Dispose();
            semiRed.Dispose();
            semiGreen.Dispose();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        private void RefreshData()
        {
            // Nothing is recomputed or repainted while the control is hidden.
            if (!Visible) return;
            //重新计算页数
            if (ViewModel != null)
            {
                ResetPageCount(this.ViewModel.DealList.Count);
            }
            // Records whether the view is on the last page so the next ResetPageCount follows list
            // growth; the paging methods clear it beforehand for that reason.
            isLastPage = CurrentPageId == PageCount - 1;
            // Invalidation leads to PanelItems_Paint, which does the drawing.
            panelItems.Invalidate();
        }

        /// <summary>
        /// 根据下标获取X，Y
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private Point GetPointByIndex(int index, int padingColNum)
        {
            Point pt = new Point();

            // Worked example with 3 columns of 10 rows and 2 padding columns. Index 40 maps to
            // slot 10+20 = 30, which is column 0, row 0. Index 60 maps to slot 0+20 = 20, which is
            // column 2, row 0. The modulo by ColumnNum wraps slots pushed past the last column
            // back to the left.
            var _index = (index % PageRowCount + padingColNum * RowNum);
            var col = (_index / RowNum) % ColumnNum;
            var row = _index % RowNum;


            pt.X = col * ColumnWidth;
            pt.Y = ColHeaderHeight + row * RowHeight;

            return pt;
        }

        /// <summary>
        /// 加载Header 
        /// </summary>
        private void LoadHeader(Graphics g)
        {
            //边框
            int top = 1;
            int left = 1;
            // The border is inset inside the panel; a panel too small for it gets a zero-sized
            // border instead of a negative one.
            int width = panelItems.Width - 5;
            int height = panelItems.Height - 5;

            width = width < 0 ? 0 : width;
            height = height < 0 ? 0 : height;

            var pen = Pens.Red;
            g.DrawRectangle(pen, new Rectangle(Win32Helper.DpiW(left), Win32Helper.DpiH(top), Win32Helper.DpiW(width), Win32Helper.DpiH(height)));

            //header
            g.DrawLine(pen, new Point(Win32Helper.DpiW(left), Win32Helper.DpiH(ColHeaderHeight - 1)), new Point(Win32Helper.DpiW(width + 1), Win32Helper.DpiH(ColHeaderHeight - 1)));

            //列标题
            var font = new Font(NormalCommon.AppFontFamily, fontSize, GraphicsUnit.Point);//标题字体
            var stringFormat = new StringFormat { Alignment = StringAlignment.Far };//右对齐
            // Captions repeat for every display column, right-aligned like the records, and a
            // vertical separator is drawn at the left edge of each column after the first.
            for (int i = 0; i < ColumnNum; i++)
            {
                int x = 0;
                for (int j = 0; j < SubColumnName.Length; j++)
                {
                    x += SubColumnWidth[j];
                    g.DrawString(SubColumnName[j], font, Brushes.White, new Point(Win32Helper.DpiW(x + i * ColumnWidth), Win32Helper.DpiH(5)), stringFormat);
                }

                if (i > 0)
                {
                    g.DrawLine(pen, new Point(Win32Helper.DpiW(i * ColumnWidth), Win32Helper.DpiH(top)), new Point(Win32Helper.DpiW(i * ColumnWidth), Win32Helper.DpiH(height + 1)));
                }
            }

            stringFormat.Dispose();
            font.Dispose();
        }

        /// <summary>
        /// 加载items数据
        /// </summary>
        private void LoadItems(Graphics g)
        {
            int recordCount = ViewModel == null ? 0 : ViewModel.DealList.Count;

            int start = CurrentPageId * PageRowCount;

            // On a short final page, end is capped at the list size.
            int end = (recordCount - start) < PageRowCount
                 ? recordCount
                 : (start + PageRowCount);
            int padingColNum = 0;

            // On the last page, the columns left empty are counted as padingColNum and filled with
            // records from the page before, so the newest record sits in the last column. With 3
            // columns of 10 rows and 65 records, page 2 holds 5 records in 1 column, so
            // padingColNum = 2, start moves from 60 to 40, and records 40 to 64 are drawn.
            if (CurrentPageId == PageCount - 1)
            {
                //根据余数计算空缺多少列
                var leftNum = end - start;
                int floor = leftNum / RowNum;
                if ((leftNum % RowNum) > 0)
                {
                    floor++;
                }
                padingColNum = ColumnNum - floor;
                start = start - padingColNum * RowNum;
                // If the list is too short to fill the padding, start falls below 0, and padding
                // shrinks one column at a time until start is 0 or more.
                while (start < 0 && RowNum > 0)
                {
                    padingColNum--;
                    start = start + RowNum;
                }
            }
            DrawItems(g, start, end, padingColNum);
        }

        /// <summary>
        /// 加载上一页
        /// </summary>
        private void LoadPrevPage()
        {
            // Stays at page 0. Clearing isLastPage keeps ResetPageCount from snapping back to the
            // end.
            if (CurrentPageId > 0)
            {
                CurrentPageId--;
                isLastPage = false;
            }
            RefreshData();
        }

        /// <summary>
        /// 加载下一页
        /// </summary>
        private void LoadNextPage()
        {
            // Stops at the last page; RefreshData sets isLastPage again once that page is reached.
            if (CurrentPageId < PageCount - 1)
            {
                CurrentPageId++;
                isLastPage = false;
            }
            RefreshData();
        }

        /// <summary>
        /// 加载第一页
        /// </summary>
        public void LoadHomePage()
        {
            CurrentPageId = 0;
            isLastPage = false;
            RefreshData();
        }

        /// <summary>
        /// 加载最后一页
        /// </summary>
        public void LoadEndPage()
        {
            // With an empty list PageCount is 0, so this sets -1; RefreshData then marks
            // isLastPage true again.
            CurrentPageId = PageCount - 1;
            isLastPage = false;
            RefreshData();
        }

        /// <summary>
        /// 获取显示最大的行数
        /// </summary>
        /// <returns></returns>
        public int GetMaxCount()
        {
            return 0;
        }

        public void LocateTopRowIndex()
        {
            // Can be called from any thread: it does nothing before the handle exists or after
            // disposal, and otherwise runs RefreshData on the control's thread.
            if (!IsHandleCreated || IsDisposed) return;

            if (this.InvokeRequired)
                this.BeginInvoke(new Action(() =>
                 {
                     RefreshData();
                 }));
            else
                RefreshData();
        }

        #region 工作空间

        /// <summary>
        /// 当前工作空间是否更改了
        /// </summary>
        public bool WorkspaceIsChanged => CommonHelper.CompareXmlString(ModuleItemInfo.SettingsXml, GetWorkspaceSetting(WorkspaceName));

        /// <summary>
        /// 获取项目的设置(由Workspace管理器调用)
        /// </summary>
        /// <returns></returns>
        public string GetWorkspaceSetting(string workspaceName)
        {
            // WorkspaceIsChanged compares this output with ModuleItemInfo.SettingsXml. With no
            // ViewModel, an empty settings object is serialized.
            var settingsObj = new WorkspacePartSetting();

            if (ViewModel != null)
            {
                settingsObj.GroupIds = ViewModel.GroupIds.ToList();
                settingsObj.CodeID = ViewModel.CurCodeID;
                settingsObj.WorkspaceName = workspaceName;
            }

            var settingsXml = Serializer.XmlSerializer(settingsObj);

            return settingsXml;
        }

        /// <summary>
        /// 载入项目的设置(由Workspace管理器调用)
        /// </summary>
        /// <param name="settingsXml"></param>
        public void LoadWorkspaceSetting(string settingsXml)
        {
            // Settings are applied at most once. A null deserialization result leaves
            // WorkspaceIsLoaded false, so a later call can try again.
            if (WorkspaceIsLoaded)
                return;

            var settingsObj = Serializer.XmlDeserializer<WorkspacePartSetting>(settingsXml);
            if (settingsObj != null)
            {
                WorkspaceIsLoaded = true;
                WorkspaceName = settingsObj.WorkspaceName;

                if (ViewModel != null)
                {
                    ViewModel.SetGroupIds(settingsObj.GroupIds);
                    // The trades are those of the saved contract too: the ones loaded since the panel was built
                    // (the page's contract then) are replaced.
                    ViewModel.ChangeCodeIDExecute(settingsObj.CodeID);
                }
            }
        }

        /// <summary>
        /// 保存项目的设置(由Workspace管理器调用)
        /// </summary>
        /// <param name="workspaceName"></param>
        public void SaveWorkspaceSetting(string workspaceName)
        {
            // Stores the XML that WorkspaceIsChanged later compares against.
            ModuleItemInfo.SettingsXml = GetWorkspaceSetting(workspaceName);
        }

        #endregion

        public override void Cleanup()
        {
            base.Cleanup();
            // Detaches the ganged message callback so the view model stops calling into this
            // control.
            ViewModel.ActionReceiveGangedMsg = null;
        }
    }
}
