/*
 * Shows positions grouped by code type in a DevExpress grid, with a check column, two custom-drawn
 * profit columns, footer values taken from the view model, and a right-click menu for display
 * style, ganged group, export, zoom and maximize. The constructor builds the columns, calls the
 * Init hook and then InternalInit, which loads the layout and wires view-model and messenger
 * callbacks. OnLoad attaches the grid event handlers once. Row data and layout storage come from
 * virtual hooks that subclasses override. The isCheckedAll field is shared by header drawing,
 * header clicks, double-clicks and ResetIsCheckedAll.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Export;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using BriviVik.Common;
using BriviVik.Common.Interface;
using static BriviVik.Common.SysGlobals;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;
using DalnoTia.Modules.Account.ViewModel;
using DalnoTia.Modules.Account.ViewModel.DataList;
using CyvaNix.Common;

namespace DalnoTia.Modules.Account.View.DataList
{
    public partial class BaseCodeTypePositionList : BaseUserControl, IDataList
    {
        /// <summary>
        /// State of the check box drawn in the check column header. It starts true, is flipped by a
        /// header click, set to false by a row double-click, and recomputed from the rows by
        /// ResetIsCheckedAll.
        /// </summary>
        private bool isCheckedAll = true;
        /// <summary>
        /// 显示风格菜单项
        /// </summary>
        protected Dictionary<BriviVik.Modules.Model.EDisplayType, BarCheckItem> htDisplayItem = new Dictionary<EDisplayType, BarCheckItem>();
        /// <summary>
        /// Ganged-group control hosted inside pccGangedGroup. It is created the first time the
        /// context menu is built, so it stays null until then, and Cleanup checks for that.
        /// </summary>
        private UCGangedGroup ucGangedGroup;
        /// <summary>
        /// Gap in pixels between the two strings drawn side by side in a profit cell.
        /// </summary>
        const int pWidth = 5;
        /// <summary>
        /// Per-column widths remembered by GetDrawMaxWidth, used to keep the right-hand string of a
        /// profit cell in a stable slot.
        /// </summary>
        Dictionary<GridColumn, int> initWidth = new Dictionary<GridColumn, int>();
        /// <summary>
        /// Column objects come from GridColumnDeclare in CreateGridColumn; the rest of the class
        /// compares event columns against these references.
        /// </summary>
        protected GridColumn gridColumnCheck, gridColumnCodeType, gridColNetAbsLever, gridColPosLever, gridColTotalLever, gridColumnLeverWeight, gridColumnTodayProfit, gridColumnTodayProfitType, gridColTotalMarketValue, gridColAmassProfit;

        private CodeTypePositionListViewModel viewModel;

        /// <summary>
        /// Drop-down container for the "联动分组" menu button. AutoSize lets it take the size of the
        /// hosted ganged-group control.
        /// </summary>
        PopupControlContainer pccGangedGroup = new PopupControlContainer()
        {
            AutoSize = true
        };

        /// <summary>
        /// One brush reused for every custom-drawn cell; only its Color is changed per cell.
        /// </summary>
        System.Drawing.SolidBrush mainBrush = new System.Drawing.SolidBrush(Color.Black);

        /// <summary>
        /// Hides the base ViewModel with a typed one. The setter writes both the typed field and
        /// base.ViewModel, so setting null in Cleanup clears both.
        /// </summary>
        public new CodeTypePositionListViewModel ViewModel
        {
            get { return this.viewModel; }
            set
            {
                this.viewModel = value;
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// 当前显示的布局配置
        /// </summary>
        public TBLayoutConfig CurrentLayoutConfig { get; set; }

        /// <summary>
        /// Order matters: columns must exist before InternalInit applies the layout. Init must
        /// leave ViewModel non-null, because InternalInit and LoadLayoutConfig dereference it at
        /// once.
        /// </summary>
        public BaseCodeTypePositionList()
        {
            InitializeComponent();
            // Columns are created only outside design mode, so the designer surface shows an empty
            // grid.
            if (!this.DesignMode)
            {
                CreateGridColumn();
            }
            // Subclass hook; this is where a derived list is expected to assign ViewModel before
            // InternalInit runs.
            Init();
            InternalInit();
        }

        /// <summary>
        /// Takes the ten column objects from the declaration helper, attaches the check editor to
        /// the check column, and applies the thousand-separator footer format. It then adds the
        /// columns to the view. The format call must come after gridColumnTodayProfit and
        /// gridColTotalMarketValue are assigned, since ChangeDisplayThousand writes to their
        /// summary items.
        /// </summary>
        protected virtual void CreateGridColumn()
        {
            GridColumnDeclare.CodeTypePositionDeclare declare = new GridColumnDeclare.CodeTypePositionDeclare();

            this.gridColumnCheck = declare.ColumnIsChecked;
            this.gridColumnCheck.ColumnEdit = this.repositoryItemCheckEditCheck;
            this.gridColumnCodeType = declare.ColumnCodeType;
            this.gridColNetAbsLever = declare.ColumnNetAbsLever;
            this.gridColPosLever = declare.ColumnPosLever;
            this.gridColTotalLever = declare.ColumnTotalLever;
            this.gridColumnLeverWeight = declare.ColumnLeverWeight;
            this.gridColumnTodayProfit = declare.ColumnTodayProfit;
            this.gridColumnTodayProfitType = declare.ColumnTodayProfitType;
            this.gridColTotalMarketValue = declare.ColumnTotalMarketValue;
            this.gridColAmassProfit = declare.ColumnAmassProfit;

            // 处理千分位显示
            ChangeDisplayThousand(GlSysSettings.SysTradeSettings.DisplayThousand);
            // Keeps footer formats in step with the setting while the control lives; Cleanup
            // removes this handler.
            GlSysSettings.SysTradeSettings.PropertyChanged += SysTradeSettings_PropertyChanged;
            // ----end

            gridViewTypePositionList.BeginInit(); // DO NOT CHANGE THE ORDER OF STATEMENTS
            // Adding the columns between BeginInit and EndInit lets the view apply them as one
            // batch.
            this.gridViewTypePositionList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gridColumnCheck,this.gridColumnCodeType,gridColNetAbsLever,gridColPosLever,gridColTotalLever,
                gridColumnLeverWeight,gridColumnTodayProfit,gridColumnTodayProfitType,gridColTotalMarketValue,gridColAmassProfit});
            gridViewTypePositionList.EndInit(); // DO NOT CHANGE THE ORDER OF STATEMENTS
        }

        private void SysTradeSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the DisplayThousand property is acted on; other property changes are ignored.
            switch (e.PropertyName)
            {
                case "DisplayThousand":
                    ChangeDisplayThousand(GlSysSettings.SysTradeSettings.DisplayThousand);
                    break;
            }
        }

        /// <summary>
        /// 刷新账户过滤
        /// </summary>
        /// <param name="tradeAccountList"></param>
        public void HandleAccountFilter(List<TradeAccountEntity> tradeAccountList)
        {
            // Forwards the account list to the view model; throws if ViewModel is null, as after
            // Cleanup.
            this.ViewModel.HandleAccountFilter(tradeAccountList);
        }

        /// <summary>
        /// Runs after the columns exist and before InternalInit; the base version does nothing.
        /// </summary>
        protected virtual void Init()
        {
        }

        /// <summary>
        /// 读取当前布局
        /// </summary>
        /// <returns>布局列数集合</returns>
        protected virtual TBLayoutConfig ReadCurrentLayoutConfig()
        {
            // Callers ignore this return value and read CurrentLayoutConfig, so an override must
            // set that property. The base leaves it null.
            return null;
        }

        /// <summary>
        /// Called by RestoreDisplayLayout before the columns are re-adjusted; an override should
        /// put the default layout into CurrentLayoutConfig.
        /// </summary>
        protected virtual void ResetCurrentLayoutConfig()
        {
        }

        /// <summary>
        /// Called after SaveDisplayLayout has copied the grid's column state into
        /// CurrentLayoutConfig.
        /// </summary>
        protected virtual void SaveCurrentLayoutConfig()
        {
        }

        /// <summary>
        /// Row lookup used by clicks, double-clicks, drawing and ResetIsCheckedAll. With this base
        /// version returning null, custom cell drawing falls back to default painting, and
        /// ResetIsCheckedAll always yields true.
        /// </summary>
        protected virtual CodeTypePositionEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            return null;
        }

        /// <summary>
        /// Called after SetData and SetChoseTradeAccount so a subclass can rebind the grid to
        /// refreshed view-model data.
        /// </summary>
        protected virtual void RefreshUIDataSource()
        {
        }

        /// <summary>
        /// Called on a freshly cleared menu, so items added here appear above the display-style
        /// submenu.
        /// </summary>
        protected virtual void InsertRealContextMenus(PopupMenu popupMenu)
        {
        }

        /// <summary>
        /// 清除控件，取消注册
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            // The view model is cleaned up and then released; the ViewModel setter also clears
            // base.ViewModel. In the designer half, Dispose(true) calls this method.
            if (this.ViewModel != null)
            {
                this.ViewModel.Cleanup();
                this.ViewModel = null;
            }
            // Only present if the context menu has been opened at least once.
            if (ucGangedGroup != null)
            {
                ucGangedGroup.Cleanup();
            }
            // Undoes the messenger registration from InternalInit and the settings subscription
            // from CreateGridColumn.
            Messenger.Default.Unregister<EDisplayType>(this, MessageIDs.RefreshDataListDisplayType);
            GlSysSettings.SysTradeSettings.PropertyChanged -= SysTradeSettings_PropertyChanged;
        }

        /// <summary>
        /// Loads the layout, hands the view model its save-flag callback, registers for
        /// display-type broadcasts, and attaches layout-change handling to the grid. Every step
        /// needs ViewModel to be set already.
        /// </summary>
        private void InternalInit()
        {
            ControlAppearance.ControlAutoSize(this, false);
            // 先读布局配置
            this.LoadLayoutConfig();

            // The view model reports the save flag through this delegate; SetCodeTypeDgSaveFlag
            // marshals itself onto the UI thread when needed.
            this.ViewModel.SetCodeTypeDgSaveFlagAction = SetCodeTypeDgSaveFlag;

            // A clone, so later changes to this control's ModuleItemInfo do not alter the shared
            // constant. The value is null if the clone is not a ModuleItem.
            this.ModuleItemInfo = ModuleItemConstant.CodeTypePositionList.Clone() as ModuleItem;

            // Display-type changes broadcast under RefreshDataListDisplayType, including those
            // sent by SelectDisplayType, end up in SetDisplayType.
            Messenger.Default.Register<EDisplayType>(this, MessageIDs.RefreshDataListDisplayType, this.SetDisplayType);

            // Bundles the bar manager and the three layout callbacks so the grid's layout handling
            // can restore, save or open the column editor for this list.
            GridControlTag tag = new GridControlTag()
            {
                Tag = this.barManager1,
                RestoreDisplayLayoutAction = this.RestoreDisplayLayout,
                SaveDisplayLayoutAction = this.SaveDisplayLayout,
                PopColumnEditorAction = this.PopColumnEditorDlg,
            };

            this.gridControlTypePositionList.AttachLayoutChangedEvent(true, tag);
        }

        //--------------------按照COLUMN EDITOR更新布局---------------
        private void LoadLayoutConfig()
        {
            // The style tip comes first, then the hook fills CurrentLayoutConfig, then the grid
            // columns are adjusted from it. A null config reaches AdjustColumn unchanged.
            this.viewModel.DiffStyleTip();
            this.ReadCurrentLayoutConfig();
            this.gridViewTypePositionList.AdjustColumn(this.CurrentLayoutConfig);
        }

        private void RestoreDisplayLayout()
        {
            // Reset must come first so AdjustColumn sees the default configuration.
            this.ResetCurrentLayoutConfig();
            this.gridViewTypePositionList.AdjustColumn(this.CurrentLayoutConfig);
        }

        private void SaveDisplayLayout()
        {
            // The grid state is copied into the config before saving; swapping the steps would
            // save the previous layout.
            this.gridViewTypePositionList.UpdateColumn(this.CurrentLayoutConfig);
            this.SaveCurrentLayoutConfig();
        }

        private void PopColumnEditorDlg()
        {
            // The editor is built from the current trade component, region, display type and
            // layout, so each display type edits its own field set.
            PopColumnEditor popUpHelper = new PopColumnEditor(this.ViewModel.TradeCompement, this.ViewModel.TradeRegion, this.ViewModel.DisplayType, this.CurrentLayoutConfig);
            ColumnEditorViewModel columnEditorModel = popUpHelper.CreateEditorViewModel();
            // The using block disposes the dialog after it closes; the edits are saved only when
            // the editor reports success, and the layout is then reloaded.
            using (PopColumnEditor.ShowDlg(this.Form, @"分类持仓---字段管理器", columnEditorModel))
            {
                if (columnEditorModel.Succeed)
                {
                    popUpHelper.SaveEditorViewModel(columnEditorModel);
                    this.LoadLayoutConfig();
                }
            }
        }

        private string GetLayoutFileName()
        {
            // Builds "{UserLayoutFilePath}\{module content name}{DisplayType}.xml", so each
            // display type gets its own file; for DisplayType Normal the name ends in
            // "Normal.xml".
            return string.Format(@"{0}\{1}{2}.xml", SystemConfig.UserLayoutFilePath, this.GetModuleContentName(), this.ViewModel.DisplayType);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // GetControlLoadedFlag guards against running this setup twice, which would attach
            // every handler below a second time.
            if (SysGlobals.GetControlLoadedFlag(this))
            {
                return;
            }

            // The view model is initialized before any grid events can fire.
            this.ViewModel.InitOnLoad();

            // 设置基础可用性
            this.gridViewTypePositionList.OptionsBehavior.Editable = true;
            gridViewTypePositionList.OptionsBehavior.ReadOnly = false;
            gridViewTypePositionList.OptionsView.ShowFooter = true;
            // 设置Grid的基础参数
            this.gridControlTypePositionList.DoubleClick += this.GridControlTypePositionList_DoubleClick;
            // The tooltip controller is the grid's ToolTipController (set in the designer half),
            // so this handler supplies header hints.
            this.MainGvTool.GetActiveObjectInfo += this.MainGvTool_GetActiveObjectInfo;

            gridViewTypePositionList.CustomDrawCell += GridViewTypePositionList_CustomDrawCell;
            gridViewTypePositionList.CustomColumnDisplayText += GridViewTypePositionList_CustomColumnDisplayText;
            gridViewTypePositionList.CustomDrawColumnHeader += GridViewTypePositionList_CustomDrawColumnHeader;
            gridViewTypePositionList.CustomDrawFooterCell += GridViewTypePositionList_CustomDrawFooterCell;
            gridViewTypePositionList.Click += this.GridViewTypePositionList_Click;
            gridViewTypePositionList.MouseUp += this.GridViewTypePositionList_MouseUp;
            this.repositoryItemCheckEditCheck.Click += this.RepositoryItemCheckEditCheck_Click;
        }

        /// <summary>
        /// Only column headers get a hint; anywhere else the hint is hidden. The hint text is
        /// looked up by the column's FieldName in the view model's explanation dictionary.
        /// </summary>
        private void MainGvTool_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            GridHitInfo info = gridViewTypePositionList.CalcHitInfo(e.ControlMousePosition);
            if (info.Column == null || info.HitTest != GridHitTest.Column)
            {
                MainGvTool.HideHint();
                return;
            }
            e.Info = new ToolTipControlInfo(info.Column, ClientHelper.GetChineseTips(this.ViewModel.ChineseExplaineDic, info.Column.FieldName));
        }

        private void RepositoryItemCheckEditCheck_Click(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.CheckEdit checkEdit = sender as DevExpress.XtraEditors.CheckEdit;
            if (this.ViewModel == null || checkEdit == null)
            {
                return;
            }
            var dataRow = this.GetRowData(this.gridViewTypePositionList.FocusedRowHandle, false);
            // The new value is taken as the opposite of the editor's Checked, the state it had
            // when the click came in.
            bool currentValue = !checkEdit.Checked;
            if (dataRow != null)
            {
                // The row is updated before the command runs; the command is executed even when no
                // row is found, and then receives null.
                dataRow.IsChecked = currentValue;
            }
            this.ViewModel.CheckCodeTypeCmd.Execute(dataRow);
            // After one row changes, the header box is recomputed from all rows.
            this.ResetIsCheckedAll();
            // Focus is moved off the check column onto the code-type column.
            this.gridViewTypePositionList.FocusedColumn = this.gridColumnCodeType;
        }

        private void gridViewTypePositionList_TopRowChanged(object sender, EventArgs e)
        {
            // Runs on every top-row change while scrolling; the actual best-fit is deferred by
            // BestFitColumns.
            this.BestFitColumns();
        }

        /// <summary>
        /// Defers BestFitColumnContentWidth by a one-shot 10 ms timer and then BeginInvoke, so the
        /// view finishes its own update first. Each call makes its own timer, which stops and
        /// disposes itself in its first Tick.
        /// </summary>
        private void BestFitColumns()
        {
            System.Windows.Forms.Timer _timer = new Timer { Interval = 10 };
            _timer.Tick += (obj, ev) =>
            {
                _timer.Stop();
                _timer.Enabled = false;
                this.BeginInvoke(new Action(() =>
                {
                    this.gridViewTypePositionList.BestFitColumnContentWidth();
                }));
                _timer.Dispose();
            };
            _timer.Start();
        }

        /// <summary>
        /// The header counts as checked unless some row is found unchecked; rows that GetRowData
        /// returns null for are skipped. An empty grid, or all-null rows, gives true. Row handles 0
        /// to RowCount-1 are scanned and the first unchecked row stops the loop.
        /// </summary>
        private void ResetIsCheckedAll()
        {
            bool isCheckedAll = true;
            for (int i = 0; i < this.gridViewTypePositionList.RowCount; i++)
            {
                var row = GetRowData(i, false);
                if (row != null && !row.IsChecked)
                {
                    isCheckedAll = false;
                    break;
                }
            }
            this.isCheckedAll = isCheckedAll;
        }

        private void GridViewTypePositionList_Click(object sender, EventArgs e)
        {
            // When the helper reports a click on the check column header, the state flips and the
            // new value is sent to the view model as a check-all or uncheck-all.
            if (DevWfHelper.ClickGridCheckBox(sender as GridView, gridColumnCheck.FieldName, this.isCheckedAll))
            {
                this.isCheckedAll = !this.isCheckedAll;
                if (this.ViewModel != null)
                {
                    this.ViewModel.CheckAllCodeTypeCmd.Execute(this.isCheckedAll);
                }
            }
        }

        private void GridControlTypePositionList_DoubleClick(object sender, EventArgs e)
        {
            // Hits on the footer, column headers or empty space are ignored; only row areas go on.
            GridHitInfo info = gridViewTypePositionList.CalcHitInfo(this.PointToClient(System.Windows.Forms.Control.MousePosition));
            if (info.HitTest == GridHitTest.Footer || info.HitTest == GridHitTest.Column || info.HitTest == GridHitTest.EmptyRow)
            {
                return;
            }
            // After a double-click the header is shown unchecked. With no focused row data,
            // CheckAllCodeTypeCmd receives false, which unchecks every row.
            this.isCheckedAll = false;
            CodeTypePositionEntity entity = this.GetRowData(this.gridViewTypePositionList.FocusedRowHandle, false);
            if (entity != null)
            {
                // CheckOneCodeType receives the focused row entity.
                this.ViewModel.CheckOneCodeType(entity);
            }
            else
            {
                this.ViewModel.CheckAllCodeTypeCmd.Execute(this.isCheckedAll);
            }
            // Forces the grid to re-read values changed by the view model.
            this.gridViewTypePositionList.RefreshData();
        }

        private void GridViewTypePositionList_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            // The standard header is painted first, then the check box is drawn over it; Handled
            // stops a second default paint.
            if (e.Column == this.gridColumnCheck)
            {
                e.Painter.DrawObject(e.Info);
                DevWfHelper.DrawCheckBox(e, this.isCheckedAll);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Paints two strings in each of the two profit columns, both aligned to the bottom of the
        /// cell. The right string is right-aligned to the cell edge; the left one ends pWidth
        /// pixels before a slot of width drawWidth. Example: Bounds.Right 200, drawWidth 50, sMoney
        /// width 60 gives x = 200 - 50 - 5 - 60 = 85. Other columns keep default drawing.
        /// </summary>
        private void GridViewTypePositionList_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column != this.gridColumnTodayProfit && e.Column != this.gridColumnTodayProfitType)
            {
                return;
            }
            CodeTypePositionEntity dataInfo = this.GetRowData(e.RowHandle, false);
            if (dataInfo == null)
            {
                return;
            }
            // Drawing is clipped to the cell so long strings cannot paint over neighbours; the
            // original clip is restored at the end.
            Region clipRegion = e.Graphics.Clip; //获取原有的剪切区域，这个后面要重新设回去的
            Region tempClipRegion = new Region(e.Bounds); //创建剪切刷新区域
            e.Graphics.Clip = tempClipRegion; //设置剪切刷新区域
            double dValue = 0;
            // Rows not yet loaded show a NotLoadedObject placeholder, and null and placeholder
            // values count as 0. Any other value must be a boxed double or the cast throws.
            if (e.CellValue != null && !(e.CellValue is DevExpress.Data.NotLoadedObject))
            {
                dValue = (double)e.CellValue;
            }
            // The colour comes from this column's own cell value, so in the profit-type column it
            // follows that column's value, not TodayProfit.
            this.mainBrush.Color = BriviVik.Common.CommonHelper.DataToColor(dValue);
            Font fCell = e.Appearance.Font;
            if (e.Column == this.gridColumnTodayProfit)
            {
                bool isDisplayThousand = GlSysSettings.SysTradeSettings.DisplayThousand;
                string sMoney = this.FormatValueString(dataInfo.TodayProfit, isDisplayThousand);
                // The "P" format multiplies by 100, so 0.0123 becomes 1.23% in the en-US culture.
                string sRatio = dataInfo.ProfitRatio.ToString("P");
                SizeF sizeMoney = e.Graphics.MeasureString(sMoney, fCell);
                SizeF sizeRatio = e.Graphics.MeasureString(sRatio, fCell);
                // The slot for the right-hand ratio comes from GetDrawMaxWidth, so the amount does
                // not shift as ratio widths vary from row to row.
                var drawWidth = GetDrawMaxWidth(e.Column, (int)sizeRatio.Width);

                e.Graphics.DrawString(sMoney, fCell, this.mainBrush, new Point((int)(e.Bounds.Right - drawWidth - pWidth - sizeMoney.Width), (int)(e.Bounds.Bottom - sizeMoney.Height)));
                e.Graphics.DrawString(sRatio, fCell, this.mainBrush, new PointF(e.Bounds.Right - sizeRatio.Width, e.Bounds.Bottom - sizeRatio.Height));
                e.Handled = true;
            }
            else if (e.Column == this.gridColumnTodayProfitType)
            {
                string sRatio = dataInfo.TodayProfitType.ToString("P");
                string sRatioAccount = dataInfo.TodayProfitAccount.ToString("P");
                SizeF sizeRatio = e.Graphics.MeasureString(sRatio, fCell);
                SizeF sizeRatioAccount = e.Graphics.MeasureString(sRatioAccount, fCell);
                var drawWidth = GetDrawMaxWidth(e.Column, (int)sizeRatioAccount.Width);

                e.Graphics.DrawString(sRatio, fCell, this.mainBrush, new Point((int)(e.Bounds.Right - drawWidth - pWidth - sizeRatio.Width), (int)(e.Bounds.Bottom - sizeRatio.Height)));
                e.Graphics.DrawString(sRatioAccount, fCell, this.mainBrush, new PointF(e.Bounds.Right - sizeRatioAccount.Width, e.Bounds.Bottom - sizeRatioAccount.Height));
                e.Handled = true;
            }

            e.Graphics.Clip = clipRegion; //设置原有剪切区域
            tempClipRegion.Dispose();  //释放显存
        }

        /// <summary>
        /// Returns the width stored for the column before this call and stores the larger of it and
        /// the new width. On the first call it stores and returns the given width. Example: calls
        /// with 40, 52, 30 return 40, 40, 52, and the stored width ends at 52.
        /// </summary>
        private int GetDrawMaxWidth(GridColumn column, int width)
        {
            int nWidth = width;
            if (this.initWidth.ContainsKey(column))
            {
                var oldWidth = this.initWidth[column];
                nWidth = oldWidth;
                if (width > oldWidth)
                {
                    this.initWidth[column] = width;
                }
            }
            else
            {
                this.initWidth.Add(column, nWidth);
            }
            return nWidth;
        }

        private void GridViewTypePositionList_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
        {
            // Footer values come from the view model's summary entity, not from the grid's own
            // totals; with no summary, the default footer stays.
            CodeTypePositionEntity summaryCodeType = this.ViewModel?.CodeTypePositionSummary;
            if (summaryCodeType == null)
            {
                return;
            }
            string colName = e.Column.FieldName;
            switch (colName)
            {
                case nameof(CodeTypePositionEntity.CodeType):
                    // Each value is formatted by the column's SummaryItem, whose DisplayFormat
                    // ChangeDisplayThousand sets for TodayProfit and TotalMarketValue.
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(summaryCodeType.CodeType, true);
                    break;
                case nameof(CodeTypePositionEntity.NetAbsLever):
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(summaryCodeType.NetAbsLever, true);
                    break;
                case nameof(CodeTypePositionEntity.TotalLever):
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(summaryCodeType.TotalLever, true);
                    break;
                case nameof(CodeTypePositionEntity.TodayProfit):
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(summaryCodeType.TodayProfit, true);
                    break;
                // The profit-type footer shows the account-level figure TodayProfitAccount, not
                // TodayProfitType.
                case nameof(CodeTypePositionEntity.TodayProfitType):
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(summaryCodeType.TodayProfitAccount, true);
                    break;
                case nameof(CodeTypePositionEntity.AmassProfit):
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(summaryCodeType.AmassProfit, true);
                    break;
                case nameof(CodeTypePositionEntity.TotalMarketValue):
                    e.Info.DisplayText = e.Column.SummaryItem.GetDisplayText(summaryCodeType.TotalMarketValue, true);
                    break;
            }
        }

        /// <summary>
        /// Both formats round to whole numbers: 1234567.8 becomes "1234568" without separators and
        /// "1,234,568" with them in the en-US culture.
        /// </summary>
        private string FormatValueString(double dValue, bool isDisplayThousand)
        {
            if (!isDisplayThousand)
            {
                return dValue.ToString("F0");
            }
            return dValue.ToString("###,0");
        }

        private void GridViewTypePositionList_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // 必须有判断值存在
            if (e.Value == null || this.ViewModel == null || e.Value is DevExpress.Data.NotLoadedObject || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= this.ViewModel.CodeTypePositionList.Count)
            {
                return;
            }
            var isDisplayThousand = GlSysSettings.SysTradeSettings.DisplayThousand;
            if (e.Column == this.gridColTotalMarketValue || e.Column == this.gridColAmassProfit)
            {
                // Market value and accumulated profit follow the thousand-separator setting; the
                // casts need the values to be doubles.
                e.DisplayText = this.FormatValueString((double)e.Value, isDisplayThousand);
            }
            else if (e.Column == this.gridColumnTodayProfitType)
            {
                // P10 shows ten decimal places after multiplying by 100, so 0.0123 reads
                // 1.2300000000%.
                e.DisplayText = string.Format("{0:P10}", (double)e.Value);
            }
            else if (e.Column == this.gridColumnTodayProfit)
            {
                e.DisplayText = string.Format("{0:F6}", (double)e.Value);
            }
        }

        private void GridViewTypePositionList_MouseUp(object sender, MouseEventArgs e)
        {
            // Reacts only to a single right-click.
            if (e.Button != MouseButtons.Right || e.Clicks != 1)
            {
                return;
            }
            GridHitInfo hitInfo = this.gridViewTypePositionList.CalcHitInfo(new Point(e.X, e.Y));
            // The menu opens over a row, the empty area below the rows, or the footer; headers and
            // other areas are ignored.
            if (!hitInfo.InRow && hitInfo.HitTest != GridHitTest.EmptyRow && hitInfo.HitTest != GridHitTest.Footer)
            {
                return;
            }
            // The grid fills this control from its top-left corner, so the grid's mouse position
            // converts to screen coordinates through this control.
            Point pt = this.PointToScreen(e.Location);
            this.ShowContextMenu(pt);
        }

        /// <summary>
        /// The menu is rebuilt on every opening: subclass items, the display-style submenu, the
        /// ganged-group drop-down, export, pop-out window, then maximize or restore. The true
        /// argument on Add starts a new group.
        /// </summary>
        private void ShowContextMenu(Point pt)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            this.popupMenu.ItemLinks.Clear();
            this.InsertRealContextMenus(this.popupMenu);
            // 添加风格菜单
            BarSubItem bsiDisplayType = new BarSubItem() { Name = "bsiDisplayType", Caption = "显示风格" };
            this.popupMenu.ItemLinks.Add(bsiDisplayType);
            this.CreateDisplayStyleMenu(bsiDisplayType);
            this.popupMenu.ItemLinks.Add(this.GetGroupIDMenuItem(this.ViewModel), true);
            // 添加导出、隐藏、放大、还原
            if (!(this.ViewModel is HistoryCodeTypePositionListViewModel))
            {
                BarButtonItem bbiExport = new BarButtonItem()
                {
                    Name = "bbiExportCSVFile",
                    Caption = "导出",
                    ImageIndex = 3
                };
                bbiExport.ItemClick += (o, e) =>
                {
                    this.ExportToCsvFile();
                };
                this.popupMenu.ItemLinks.Add(bbiExport);
            }

            BarButtonItem bbiZoomWindow = new BarButtonItem()
            {
                Name = "bbiZoomWindow",
                Caption = "弹出窗口",
                ShortcutKeyDisplayString = this.IsHideMenuShortcutKey ? null : "F3"
            };
            bbiZoomWindow.ItemClick += (o, e) =>
            {
                // The popup is hidden after the command so it does not stay over the new window.
                this.ViewModel.ZoomWindowCmd.Execute(null);
                this.popupMenu.HidePopup();
            };
            this.popupMenu.ItemLinks.Add(bbiZoomWindow, true);
            // The caption reads "还原" when either this control or its outermost container is
            // maximized, otherwise "最大化".
            BarButtonItem bbiMax = new BarButtonItem()
            {
                Name = "bbiMax",
                Caption = this.IsMaximize || base.OutermostBaseUC.IsMaximize ? "还原" : "最大化",
                ShortcutKeyDisplayString = this.IsHideMenuShortcutKey ? null : "F2",
            };
            bbiMax.ItemClick += (o, e) =>
            {
                this.MaximizeOrRestore(this.OutermostBaseUC);
            };
            this.popupMenu.ItemLinks.Add(bbiMax);

            this.popupMenu.ShowPopup(pt);
        }

        /// <summary>
        /// Adds the restore-layout item, then Normal (starting a new group), Futures and FuturesS
        /// when the broker's common functions are enabled, Stocks, and Common under the same
        /// condition. Items found in htDisplayItem are reused, otherwise they are created with a
        /// click handler that calls SelectDisplayType. The item matching the current DisplayType is
        /// checked.
        /// </summary>
        protected BarSubItem CreateDisplayStyleMenu(BarSubItem bsiDisplayType)
        {
            Action<BriviVik.Modules.Model.EDisplayType> CreateMenuItem = (type) =>
            {
                BarCheckItem bciItem = null;
                if (this.htDisplayItem.ContainsKey(type))
                {
                    bciItem = this.htDisplayItem[type];
                }
                else
                {
                    bciItem = new BarCheckItem() { Name = string.Format("barCheckItemType{0}", type), Caption = NormalCommon.GetDesciption(type) };
                    bciItem.ItemClick += (o, e) =>
                    {
                        this.SelectDisplayType(type);
                    };
                }
                if (type == EDisplayType.Normal)
                {
                    bsiDisplayType.ItemLinks.Add(bciItem, true);
                }
                else
                {
                    bsiDisplayType.ItemLinks.Add(bciItem);
                }
                bciItem.Checked = this.ViewModel?.DisplayType == type;
            };
            ItemClickEventHandler RestoreDisplayLayoutItemClick = (o, eventArgs) =>
            {
                this.RestoreDisplayLayout();
            };

            BarButtonItem bbiRestoreDisplayLayout = new BarButtonItem() { Caption = "恢复当前风格字段默认布局" };
            bbiRestoreDisplayLayout.ItemClick += RestoreDisplayLayoutItemClick;
            bsiDisplayType.ItemLinks.Add(bbiRestoreDisplayLayout);
            CreateMenuItem(EDisplayType.Normal);
            if (!ImageConsts.BrokerInfo.BrokerCommFuncDisabled())
            {
                CreateMenuItem(EDisplayType.Futures);
                CreateMenuItem(EDisplayType.FuturesS);
            }
            CreateMenuItem(EDisplayType.Stocks);
            if (!ImageConsts.BrokerInfo.BrokerCommFuncDisabled())
            {
                CreateMenuItem(EDisplayType.Common);
            }
            return bsiDisplayType;
        }

        /// <summary>
        /// Reuses the ganged-group control already in the container; the vmCore argument is used
        /// only when the control is first created. The status is refreshed on every call so the
        /// drop-down shows the current group.
        /// </summary>
        public BarButtonItem GetGroupIDMenuItem(BaseGangedViewModel vmCore)
        {
            BarButtonItem bbiGroupID = new BarButtonItem() { Name = "bsiGroupID", Caption = "联动分组" };
            bbiGroupID.ActAsDropDown = true;
            bbiGroupID.ButtonStyle = BarButtonStyle.DropDown;
            if (this.pccGangedGroup.Controls.Count > 0)
            {
                ucGangedGroup = this.pccGangedGroup.Controls[0] as UCGangedGroup;
            }
            else
            {
                ucGangedGroup = new UCGangedGroup(vmCore);
                this.pccGangedGroup.Controls.Add(ucGangedGroup);
            }
            ucGangedGroup.RefreshStatus();
            bbiGroupID.DropDownControl = this.pccGangedGroup;
            return bbiGroupID;
        }

        /// <summary>
        /// Sets the footer format for today's profit and total market value; 1234567 shows as
        /// "1,234,567" or "1234567".
        /// </summary>
        public void ChangeDisplayThousand(bool isDisplayThousand)
        {
            string formaterStr = isDisplayThousand ? "{0:###,0}" : "{0:F0}";
            this.gridColumnTodayProfit.SummaryItem.DisplayFormat = formaterStr;
            this.gridColTotalMarketValue.SummaryItem.DisplayFormat = formaterStr;
        }

        public void SetDisplayType(BriviVik.Modules.Model.EDisplayType displayType)
        {
            // Switching type reloads the layout, because layouts are kept per display type.
            this.ViewModel.DisplayType = displayType;
            this.LoadLayoutConfig();
        }

        /// <summary>
        /// Applies the type here, broadcasts it to other lists, saves the trade settings and then
        /// saves the grid layout.
        /// </summary>
        private void SelectDisplayType(EDisplayType displayType)
        {
            this.SetDisplayType(displayType);
            Messenger.Default.Send<EDisplayType>(displayType, MessageIDs.RefreshDataListDisplayType);
            SysGlobals.SaveSysTradeSettings();
            this.gridControlTypePositionList.SaveGridControlLayout();
        }

        private void SetNormalDisplayType()
        {
            SetFuturesDisplayType();
        }

        /// <summary>
        /// Futures captions and visibility: today's profit is captioned S for FuturesS and C
        /// otherwise, total and net leverage are shown, position leverage and accumulated profit
        /// are hidden.
        /// </summary>
        private void SetFuturesDisplayType()
        {
            this.gridColTotalMarketValue.Caption = "总市值";
            this.gridColumnTodayProfit.Caption = this.ViewModel.DisplayType == EDisplayType.FuturesS ? "当日盈亏S" : "当日盈亏C";
            this.gridColTotalLever.Visible = true;
            this.gridColNetAbsLever.Visible = true;
            this.gridColPosLever.Visible = false;
            this.gridColAmassProfit.Visible = false;

            // Places total leverage right after position leverage, and market value right after
            // the profit-type column.
            this.gridColTotalLever.VisibleIndex = this.gridColPosLever.VisibleIndex + 1;
            this.gridColTotalMarketValue.VisibleIndex = this.gridColumnTodayProfitType.VisibleIndex + 1;
        }

        public void SetData(List<CapitalEntity> lsCapitals, List<TradeEntity> lsTrades, List<PositionSizeEntity> lsDatas)
        {
            // The view model is filled and recomputed before the UI hook rebinds the grid.
            this.ViewModel.SetData(lsCapitals, lsTrades, lsDatas);
            this.ViewModel.RefreshData();
            this.RefreshUIDataSource();
        }

        public void SetChoseTradeAccount(torsafen.NativeTradeAccountID choseTradeAcc)
        {
            this.ViewModel.SetChoseTradeAccount(choseTradeAcc);
            this.RefreshUIDataSource();
        }

        public void SetSelectedCodeType(string codeType)
        {

        }

        public void ExportToCsvFile()
        {
            // The export blanks the check column's cells so the CSV carries only data values.
            CsvExportOptionsEx csvExportOptions = new CsvExportOptionsEx();
            csvExportOptions.CustomizeCell += ExportOptions_CustomizeCell;
            this.gridControlTypePositionList.ExportCSVFile(csvExportOptions, this.Title);
        }

        void ExportOptions_CustomizeCell(DevExpress.Export.CustomizeCellEventArgs e)
        {
            if (e.AreaType != SheetAreaType.DataArea)
                return;

            var dataAwareCell = e as DevExpress.Export.CustomizeCellEventArgsExtended;
            // The check column is matched by its header caption, so another column with the same
            // caption would be blanked too.
            if (dataAwareCell != null && dataAwareCell.Column.Header == this.gridColumnCheck.Caption)
            {
                e.Value = null;
                e.Handled = true;
            }
        }

        public void SwitchColumnVisible(string columnName)
        {

        }

        public void ScrollGridToDataRow(object data)
        {

        }

        public void RestoreDefaultLayout()
        {

        }

        /// <summary>
        /// 设置CodeTypeDG存储标志
        /// </summary>
        /// <param name="isSaveFlag"></param>
        private void SetCodeTypeDgSaveFlag(bool isSaveFlag)
        {
            // Skips the update once the control is disposed or cleaned up.
            if (this.IsDisposed || this.IsCleared)
            {
                return;
            }
            // Calls from other threads are re-posted to the UI thread through BeginInvoke and run
            // this method again there.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.SetCodeTypeDgSaveFlag(isSaveFlag);
                }));
                return;
            }
            this.ResetIsCheckedAll();
            // The flag is stored only when the grid's Tag holds a GridControlTag; otherwise it is
            // dropped.
            if (this.gridControlTypePositionList.Tag is GridControlTag tag)
            {
                tag.IsSaveFlag = isSaveFlag;
            }
        }
    }
}
