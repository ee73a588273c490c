using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Interface;
using BriviVik.Common.Theme;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Rpt;
using DalnoTia.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using CyvaNix.Log;
using BarButtonItem = DevExpress.XtraBars.BarButtonItem;
using BarItemLink = DevExpress.XtraBars.BarItemLink;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 实时量价图显示界面
    /// </summary>
    public class QuantReadTapeUC : BaseUserControl, IWorkspacePart
    {
        #region 构造函数和变量

        /// <summary>
        /// This is a Windows Forms timer, so ticks run on the UI thread every 300 ms once InitTimer
        /// has been called.
        /// </summary>
        private System.Windows.Forms.Timer timer = null;
        /// <summary>
        /// 绑定的数据源
        /// </summary>
        private BindingSource m_bsVM = new BindingSource();
        /// <summary>
        /// 量价视图界面
        /// </summary>
        public QuantReadTapeModel ViewModel { get; private set; }
        /// <summary>
        /// 工具栏自定义按钮
        /// </summary>
        private Dictionary<string, BarItemLink> m_dtCustomToolBars = new Dictionary<string, BarItemLink>();
        private ToolStripMenuItem m_tsmiMaxOrRestore;
        /// <summary>
        /// This flag is true only while Timer_Tick invalidates the recorded outline cells.
        /// </summary>
        private bool isCellInvalidating = false;
        /// <summary>
        /// This flag becomes true at the end of the first OnLoad. Until then the timer, digit and
        /// style handlers do nothing.
        /// </summary>
        private bool m_loaded = false;
        /// <summary>
        /// 需要绘制刷新时间的行
        /// </summary>
        private Dictionary<int, Dictionary<GridColumn, bool>> dicCustomDrawCells = new Dictionary<int, Dictionary<GridColumn, bool>>();
        /// <summary>
        /// 涨跌红色画笔
        /// </summary>
        private Pen pen = new Pen(Color.Black);
        public QuantReadTapeUC()
        {
            InitializeComponent();
            bsiTotalRows.Visibility = BarItemVisibility.Never;
            // LoadDefaultSetting below writes to ViewModel.Config, so the ViewModel has to be
            // resolved first.
            ViewModel = ServiceLocator.Current.GetInstance<QuantReadTapeModel>();
            ViewModel.RefreshCaptionAction = RefreshCaption;//ViewModel的Name变化时，更新Document的显示名
            LoadDefaultSetting();
            LoadToolBarImage();
            ControlAutoSize();
        }
        /// <summary>
        /// 设置要刷新数据的模块
        /// </summary>
        /// <param name="moduleName">qutoeread-实时报价表、strategyquote-策略量价图</param>
        /// <param name="showKChartAction"></param>
        public void SetWithModule(string moduleName,Action<List<DataRow>> showKChartAction)
        {
            // In module mode the toolbar is hidden, and the context menu keeps only the K-chart
            // and maximize items.
            barQuantRead.Visible = false;
           
            ViewModel.SetWithModule(moduleName, showKChartAction);            
            cmMain.Items.Clear();
            {
                m_tsmiMaxOrRestore = new ToolStripMenuItem("最大化");
                m_tsmiMaxOrRestore.Click += M_tsmiMaxOrRestore_Click;
                cmMain.Items.Add(tsmiOpenKChart);
                cmMain.Items.Add(m_tsmiMaxOrRestore);
            }
        }

        private void M_tsmiMaxOrRestore_Click(object sender, EventArgs e)
        {
            var parent = this.Parent as BaseUserControl;
            MaximizeOrRestore(parent);
            // IsMaximize is read after the toggle, so the text offers the opposite action.
            m_tsmiMaxOrRestore.Text = IsMaximize ? "还原" : "最大化";
        }
        /// <summary>
        /// 设置列的筛选
        /// </summary>
        /// <param name="fieldName">列名（windcode）</param>
        /// <param name="value">筛选值</param>
        public void SetColumnFilter(string fieldName, string value)
        {
            // A null or empty field name clears every column filter.
            if (string.IsNullOrEmpty(fieldName))
            {
                gvDatas.ClearColumnsFilter();
                return;
            }
            GridColumn gcInfo = gvDatas.Columns.ColumnByFieldName(fieldName);
            if (gcInfo != null)
            {
                // InitGridControl turns filtering off, so it is turned on here only when a filter
                // is actually requested.
                if (!gvDatas.OptionsCustomization.AllowFilter)
                {
                    gvDatas.OptionsCustomization.AllowFilter = true;
                }
                if (!gcInfo.OptionsFilter.AllowFilter)
                {
                    gcInfo.OptionsFilter.AllowAutoFilter = true;
                    gcInfo.OptionsFilter.AllowFilter = true;
                }
                gvDatas.SetAutoFilterValue(gcInfo, value, AutoFilterCondition.Equals);
            }
        }
        /// <summary>
        /// 获取ViewModel中的DataTable数据内容
        /// 并获取对应列的Columns
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataTableItems(List<GridColumn> lsColumns)
        {
            // Columns are appended to the caller's list, which is not cleared first.
            foreach (GridColumn col in gvDatas.Columns)
            {
                lsColumns.Add(col);
            }
            return ViewModel?.DataTableItems;
        }
        public int? GetDataTableItemsCount()
        {
            return ViewModel?.DataTableItems?.Rows?.Count;
        }
        private void ControlAutoSize()
        {
            ControlAppearance.ControlAutoSize(this, false, false, false, false);
            // The height scales with ScaleY. For example, 20 at 1.5 gives 30.
            barChangeName.Size = new Size(0, (int)(20 * Win32Helper.ScaleY));//系统默认的Size为0,20
        }
        /// <summary>
        /// 加载工具栏图片
        /// </summary>
        private void LoadToolBarImage()
        {
            barIcon.ImageOptions.Image = BriviVik.Common.Resources.nav_35_16;//设置图片
            barChangeName.ImageOptions.Image = BriviVik.Common.Resources.changeName;
            barDeleteData.ImageOptions.Image = BriviVik.Common.Resources.delete_16;
            barClearData.ImageOptions.Image = BriviVik.Common.Resources.OptimizeReport_Clear;
            barOpenKChart.ImageOptions.Image = BriviVik.Common.Resources.KChart;
            barStyle.ImageOptions.Image = BriviVik.Common.Resources.Template_16;
        }
        /// <summary>
        ///绑定数据源
        /// </summary>
        private void BindData()
        {
            m_bsVM.DataSource = ViewModel;
            barIcon.DataBindings.Add("Caption", m_bsVM, "Name", false, DataSourceUpdateMode.Never);
            barDeleteData.DataBindings.Add("Enabled", m_bsVM, "EnableDelete", false, DataSourceUpdateMode.Never);//有名称才允许删除数据
            InitGridControl();
            beiDigit.EditValueChanged += BeiDigit_EditValueChanged;
            cmMain.Opening += CmMain_Opening;
        }

        private void CmMain_Opening(object sender, CancelEventArgs e)
        {
            // For named views, delete and add-to-custom follow EnableDelete, and the add-to-custom
            // submenu is rebuilt on every opening. Other views show the K-chart item only when
            // rows are selected.
            if (ViewModel.EnableName)
            {
                tsmiAdd2Custom.Enabled = tsmiDelete.Enabled = ViewModel.EnableDelete;
                tsmiAdd2Custom.DropDownItems.Clear();
                if (tsmiAdd2Custom.Enabled)
                {
                    LoadCustomQuoteMenuItem();
                }
            }
            else
            {
                tsmiOpenKChart.Visible = gvDatas.SelectedRowsCount > 0;
            }
        }

        private void LoadCustomQuoteMenuItem()
        {
            CustomQuoteHelper.LoadCustomQuoteMenuItem(tsmiAdd2Custom,x=>
            {
                ViewModel.Add2Custom(x);
            });
            
        }
        /// <summary>
        /// 更新Document显示名称
        /// </summary>
        private void RefreshCaption()
        {
            if (Document != null && ViewModel!=null)
            {
                Document.Caption = ViewModel.Name;
            }
        }
        /// <summary>
        /// 精度响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeiDigit_EditValueChanged(object sender, EventArgs e)
        {
            // Changes are ignored before the first load and while workspace settings are being
            // applied.
            if (!m_loaded)
            {
                return;
            }
            // The ViewModel's digit is updated before ApplyDigit, and the default file is saved
            // last.
            ViewModel.Config.CiDigit.Value = GetDigitValue();
            ApplyDigit();
            SaveDefaultSetting();
        }
        /// <summary>
        /// 加载控件数据
        /// </summary>
        private void LoadControls()
        {
            if (DesignMode)
            {
                return;
            }
            BindData();
        }
        #endregion
        #region GridControl Setting

        /// <summary>
        /// GridControl列表初始化
        /// </summary>
        private void InitGridControl()
        {
            DevWfHelper.InitGridControl(gcDatas, false);           
            gvDatas.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            //不显示底部合计行
            gvDatas.OptionsView.ShowFooter = false;
            //不支持列的拖拽
            gvDatas.OptionsCustomization.AllowColumnMoving = false;
            //不支持列的筛选
            gvDatas.OptionsCustomization.AllowFilter = false;
            //不支持列的组合
            gvDatas.OptionsCustomization.AllowGroup = false;
            //显示行指示器
            gvDatas.OptionsView.ShowIndicator = true;
            //行指示器显示行号
            gvDatas.CustomDrawRowIndicator += GvDatas_CustomDrawRowIndicator;
            //增加行或刷新的时候重设行指示器列宽
            gvDatas.RowCountChanged += GvDatas_RowCountChanged;
            // Columns[0] is read right after this binding, so the bound table must supply at least
            // one column by then.
            gcDatas.DataBindings.Add("DataSource", m_bsVM, "DataTableItems", false, DataSourceUpdateMode.Never);
            //第一列特殊处理
            SetCol(gvDatas.Columns[0], false);
            gvDatas.Columns[0].Fixed = FixedStyle.Left;
            ResetFirstColumnCaptionVisible(false, string.Empty, true);
            //第一列的参数信息关联
            ViewModel.Config.RstFstColVsbCapAction = ResetFirstColumnCaptionVisible;
            //总行数显示刷新
            ViewModel.Config.RefreshTotalRowCountAction = null;
            ViewModel.Config.AddColsAction = AddCols;
            ViewModel.Config.RemoveColsAction = RemoveCols;
            ViewModel.Config.CheckSortAction = CheckSortOnAddRow;
            //工具栏
            ViewModel.Config.AddToolBarAction = AddStrategyToolBar;
            ViewModel.Config.RemoveToolBarCsAction = RemoveStrategyToolBarCs;
            //基础控制
            ViewModel.Config.CiWidth.SetValueAction = SetColumnWidth;
            ViewModel.Config.CiDigit.SetValueAction = SetColumnDigit;
            ViewModel.Config.SetColDigitAction = SetColDigit;
            ViewModel.Config.SetColFontSizeAction = SetColFontSize;
            ViewModel.Config.SetColAlignAction = SetColAlign;
            ViewModel.Config.SetColIndexAction = SetColIndex;
            ViewModel.Config.SetColWidthAction = SetColWidth;
            ViewModel.Config.SetColHideAction = SetColHide;
            //单元格的字体
            gvDatas.Appearance.Row.Font = GetSizeFont(10.5f);
            //单元格行高
            gvDatas.RowHeight = (int)(29 * Win32Helper.ScaleY);
            //列头的字体
            gvDatas.Appearance.HeaderPanel.Font = GetSizeFont(10.5f);
            //行涨跌
            gvDatas.CustomDrawCell += GvDatas_CustomDrawCell;
            //定位到k线图
            gcDatas.MouseDoubleClick += GcDatas_MouseDoubleClick;
            gcDatas.KeyUp += GcDatas_KeyUp;
            //不可命名时改为标准风格
            if (!ViewModel.EnableName)
            {
                barBtnDefault.Checked = true;
            }
            ShowStyle();
        }

        /// <summary>
        /// 重设第一列的是否显示标题,清空的时候设置为空字符串
        /// </summary>
        private void ResetFirstColumnCaptionVisible(bool bVisible, string caption, bool bClear)
        {
            if (gvDatas.Columns.Count < 1)
            {
                return;
            }
            if (bClear)
            {
                //添加了带参数按钮的需要先清空，空的情况下不能新增按钮
                ClearStrategyToolBars();
                // Every column except the first, which holds the row key, is removed.
                while (gvDatas.Columns.Count > 1)
                {
                    gvDatas.Columns.RemoveAt(1);
                }
                gvDatas.ClearSorting();
            }
            GridColumn gc = gvDatas.Columns[0];
            // The "*" keeps the caption from ever being empty. ClearDatas relies on a caption of
            // exactly "*" to recognise the cleared state.
            gc.Caption = caption+"*";//不能为空，不然列头的高度不会显示
            if (gc.Visible == bVisible)
            {
                return;
            }
            gc.Visible = bVisible;
            if (bVisible) //第一列的位置默认是不显示标题的
            {
                gc.VisibleIndex = 0;
            }
        }
        #region 工具栏上附加按钮逻辑

        #region 添加自定义按钮

        private void AddStrategyToolBar(CStrategyToolBarCtrl tbc)
        {
            string strKey = tbc.GetStrKey();
            BarItemLink barLink;
            // A button already registered under this key is reused when type and values match:
            // only its create sources are merged. Otherwise the old link is removed and the button
            // is rebuilt.
            if (m_dtCustomToolBars.TryGetValue(strKey, out barLink))
            {
                CStrategyToolBarCtrl oldTbc = barLink.Item.Tag as CStrategyToolBarCtrl;
                if (oldTbc.EqualTypeAndValues(tbc))
                {
                    oldTbc.CheckAddSources(tbc.CreateSources);
                    return;
                }
                m_dtCustomToolBars.Remove(strKey);
                barQuantRead.RemoveLink(barLink);
            }
            if (tbc.ControlType == PlotControlType.CombBox)
            {
                BarEditItem cmbBarItem = new BarEditItem();
                RepositoryItemComboBox cmbEdit = new RepositoryItemComboBox();
                cmbEdit.AutoHeight = false;// 统一高度
                cmbEdit.TextEditStyle = TextEditStyles.HideTextEditor;
                tbc.CtrlValues.ForEach(x =>
                {
                    cmbEdit.Items.Add(x);
                });
                cmbBarItem.Id = barManager1.MaxItemId;
                cmbBarItem.Edit = cmbEdit;// 添加Edit      
                cmbBarItem.PaintStyle = BarItemPaintStyle.Caption;
                cmbBarItem.EditWidth = Win32Helper.DpiW(100d);//所有下拉框宽度设置为100
                cmbBarItem.Size = new Size(0, 20);
                cmbBarItem.Tag = tbc;
                cmbBarItem.Caption = tbc.CtrlKey;// 设置标题
                barLink = barQuantRead.ItemLinks.Add(cmbBarItem, true);
                // The index is range-checked, so a missing or stale selection leaves the combo
                // empty.
                if (tbc.CtrlSelectIndex >= 0 && tbc.CtrlSelectIndex < tbc.CtrlValues.Count)
                {
                    cmbBarItem.EditValue = tbc.CtrlValues[tbc.CtrlSelectIndex];
                }
                cmbEdit.SelectedIndexChanged += (o, e) =>
                {
                    OnCustomBtnClick(cmbBarItem.Tag as CStrategyToolBarCtrl, cmbBarItem.EditValue.ToString());
                };
            }
            else
            {
                BarButtonItem cmbBarItem = new BarButtonItem();
                cmbBarItem.Id = barManager1.MaxItemId;
                cmbBarItem.Size = new Size(0, 20);
                cmbBarItem.ItemClick += (o, e) =>
                {
                    OnCustomBtnClick(e.Item.Tag as CStrategyToolBarCtrl, string.Empty);
                };
                cmbBarItem.Tag = tbc;
                cmbBarItem.Caption = tbc.CtrlKey;// 设置标题
                barLink = barQuantRead.ItemLinks.Add(cmbBarItem, true);
            }
            m_dtCustomToolBars.Add(strKey, barLink);
        }
        #endregion

        #region 清空相应按钮和新策略的整体清空
        /// <summary>
        /// 删除相应按钮
        /// </summary>
        /// <param name="createSource"></param>
        private void RemoveStrategyToolBarCs(string createSource)
        {
            if (m_dtCustomToolBars.Count == 0 || string.IsNullOrEmpty(createSource))
            {
                return;
            }
            // Keys are collected and removed after the loop, because a Dictionary cannot be
            // changed while it is enumerated.
            List<string> lsNeedRemoveItems = new List<string>();
            foreach (var di in m_dtCustomToolBars)
            {
                CStrategyToolBarCtrl cstbc = di.Value.Item.Tag as CStrategyToolBarCtrl;
                // A button shared by several strategies stays until its last create source is
                // removed.
                cstbc.CreateSources.Remove(createSource);//移除关联的策略名称
                if (cstbc.CreateSources.Count == 0)
                {
                    barQuantRead.RemoveLink(di.Value);
                    lsNeedRemoveItems.Add(di.Key);
                }
            }
            lsNeedRemoveItems.ForEach(x =>
            {
                m_dtCustomToolBars.Remove(x);
            });
        }
        private void ClearStrategyToolBars()
        {
            if (m_dtCustomToolBars.Count == 0)
            {
                return;
            }
            foreach (var di in m_dtCustomToolBars)
            {
                barQuantRead.RemoveLink(di.Value);
            }
            m_dtCustomToolBars.Clear();
        }
        #endregion

        #region 按钮点击信息
        /// <summary>
        /// 按钮事件
        /// </summary>
        /// <param name="tbc"></param>
        private void OnCustomBtnClick(CStrategyToolBarCtrl tbc, string data)
        {
            Dictionary<string, string> hDatas = new Dictionary<string, string>();
            // An empty data string falls back to the first value. That requires CtrlValues to hold
            // at least one entry; with none, indexing throws.
            hDatas.Add(tbc.CtrlKey, string.IsNullOrEmpty(data) ? tbc.CtrlValues[0] : data);
            ServiceLocator.Current.GetInstance<ISysGeneralEventService>().publishEvent(tbc.CtrlEvent, hDatas, tbc.CreateSources);
        }
        #endregion
        #endregion
        /// <summary>
        /// 返回总条数显示
        /// </summary>
        /// <param name="totalRowsText"></param>
        private void RefreshTotalRowCount(string totalRowsText)
        {
            bsiTotalRows.Caption = totalRowsText;
        }
        private Font GetSizeFont(float size)
        {
            return new Font("微软雅黑", size);
        }
        /// <summary>
        /// 显示默认的序号行指示器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvDatas_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                // Row handles start at 0 and the indicator shows numbers from 1. Negative handles
                // keep their default text.
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
            }
        }
        /// <summary>
        /// 根据需要容纳的行数确定行指示器列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvDatas_RowCountChanged(object sender, EventArgs e)
        {
            int rowLen = gvDatas.RowCount.ToString().Length;
            // The width grows with the digit count of the row number and never drops below 50. For
            // example, 5 rows give 26 + 10 = 36, so 50 is used; 100000 rows give 26 + 60 = 86.
            gvDatas.IndicatorWidth = Math.Max(50, 26 + rowLen * 10);
        }
        #region 风格切换，分开模式和经典模式
        /// <summary>
        /// 应用标准风格
        /// </summary>
        private void rBtnDefaultComponent()
        {
            gvDatas.Appearance.Preview.BackColor = Color.White;
            gvDatas.Appearance.HorzLine.BackColor = Color.FromArgb(255, 211, 211, 211);
            gvDatas.Appearance.VertLine.BackColor= gvDatas.Appearance.HorzLine.BackColor;
            gvDatas.Appearance.Row.BackColor = Color.White;
            gvDatas.Appearance.Empty.BackColor = Color.White;
            gvDatas.Appearance.Row.ForeColor = Color.FromArgb(255, 0, 0, 0);
            gvDatas.Appearance.HeaderPanel.ForeColor = Color.FromArgb(255, 0, 0, 0);
            gvDatas.Appearance.SelectedRow.BackColor = Color.FromArgb(64, 1, 115, 199);
            gvDatas.Appearance.FocusedRow.BackColor = gvDatas.Appearance.SelectedRow.BackColor;
            gvDatas.Appearance.FocusedCell.BackColor = gvDatas.Appearance.FocusedRow.BackColor;
            gvDatas.Appearance.FocusedCell.ForeColor = gvDatas.Appearance.Row.ForeColor;
        }          

        private void GvDatas_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            //如果是重绘红色方框，就不继续触发，但是列之间还是会触发多次，所以记录那里触发失效即可  
            if (isCellInvalidating)
            {
                return;
            }
            // The row key is the first cell of the underlying DataRow.
            string windcode = (gvDatas.GetRow(e.RowHandle) as DataRowView)?.Row?.ItemArray[0] as string;
             Dictionary<string, bool> dicEles;

            if (ViewModel.DicUpOrDownCells.TryGetValue(windcode, out dicEles))
            {
                bool bUp;
                if (dicEles.TryGetValue(e.Column.FieldName, out bUp))
                {
                    // Standard style uses fixed red for up and green for down. Classic style takes
                    // its colours from the theme.
                    if (barBtnDefault.Checked)
                    {
                        pen.Color = bUp ? Color.Red : Color.LawnGreen;
                    }
                    else
                    {
                        pen.Color = ThemeColors.GetElementColor(
                                     bUp ? EElementColor.QuoteTextUp : EElementColor.QuoteTextDown);
                    }
                    //画框
                    Rectangle rc = e.Bounds;
                    // The box shrinks 2 px at the top and 2 px at the bottom and keeps its width.
                    // For example, a 25 px high cell gets a 21 px box.
                    rc.Inflate(0, -2);//上下收缩
                    if (!rc.IsEmpty)
                    {
                        e.Graphics.DrawRectangle(pen, rc);
                    }
                    //记录
                    Dictionary<GridColumn, bool> dicCells;
                    // Each outlined cell is recorded by row handle and column, so the next tick
                    // can invalidate exactly these cells.
                    if (!dicCustomDrawCells.TryGetValue(e.RowHandle, out dicCells))
                    {
                        dicCustomDrawCells.Add(e.RowHandle, dicCells = new Dictionary<GridColumn, bool>());
                    }
                    dicCells[e.Column] = true;
                }
            }
        }

        /// <summary>
        /// 应用风格
        /// </summary>
        private void RtnStyleComponent()
        {
            gvDatas.OptionsView.ShowHorizontalLines = DefaultBoolean.False;
            gvDatas.OptionsView.ShowVerticalLines = DefaultBoolean.False;
            gvDatas.Appearance.Row.BackColor = ThemeColors.ColorDefaultBgQuote;//改为默认色
            gvDatas.Appearance.Empty.BackColor = ThemeColors.ColorDefaultBgQuote;
            gvDatas.Appearance.Row.ForeColor = ThemeColors.QuoteNormalTextColor;
            gvDatas.Appearance.HeaderPanel.ForeColor = Color.FromArgb(255, 0, 0, 0);
            gvDatas.Appearance.FocusedRow.ForeColor = ThemeColors.QuoteNormalTextColor;
            gvDatas.Appearance.SelectedRow.ForeColor = ThemeColors.QuoteNormalTextColor;
            gvDatas.Appearance.SelectedRow.BackColor = ThemeColors.ColorSelectedRowQuote;
            gvDatas.Appearance.FocusedRow.BackColor = ThemeColors.ColorSelectedRowQuote;
            gvDatas.Appearance.FocusedCell.BackColor = ThemeColors.ColorSelectedRowQuote;
            gvDatas.Appearance.FocusedCell.ForeColor = ThemeColors.QuoteNormalTextColor;
            //设置选中行不存在失去焦点样式
            gvDatas.OptionsSelection.EnableAppearanceHideSelection = false;
        }
        #endregion

        #region Strategy和QuotePlot的配置竹筒倒豆子执行方法*

        /// <summary>
        /// 移除指定列
        /// </summary>
        /// <param name="lsColKeys"></param>
        private void RemoveCols(List<string> lsColKeys)
        {
            foreach (string ck in lsColKeys)
            {
                if (string.IsNullOrEmpty(ck))
                {
                    continue;
                }
                GridColumn gc = getColByName(ck);
                if (gc != null)
                {
                    gvDatas.Columns.Remove(gc);
                }
            }
        }
        /// <summary>
        /// 增加列
        /// </summary>
        /// <param name="dtCols"></param>
        private void AddCols(Dictionary<string, Type> dtCols)
        {
            Type bType = typeof(Double);
            Type iType = typeof(long);
            List<KeyValuePair<GridColumn, int>> lsNeedReIndexCols = new List<KeyValuePair<GridColumn, int>>();
            // Index 0 is the first column and is skipped. Configured columns with Index > 0 are
            // collected before new columns are added, because adding columns shifts visible
            // positions. All of them are placed again afterwards.
            for (int i = 1; i < gvDatas.Columns.Count; i++)
            {
                GridColumn gc = gvDatas.Columns[i];
                CStrategyQuotePlotColumn cc;
                if (ViewModel.Config.DtConfigColumns.TryGetValue(gc.FieldName, out cc) && cc != null && cc.Index > 0)
                {
                    lsNeedReIndexCols.Add(new KeyValuePair<GridColumn, int>(gc, cc.Index));
                }
            }
            foreach (var di in dtCols)
            {
                GridColumn gc = new GridColumn();
                gc.Caption = di.Key;
                gc.FieldName = di.Key;
                gvDatas.Columns.Add(gc);
                // Double and long columns are right-aligned numeric columns. Long columns always
                // use N0, and doubles use the configured format.
                SetCol(gc, di.Value == bType || di.Value == iType, di.Value == iType, lsNeedReIndexCols);
            }
            if (lsNeedReIndexCols.Count > 0)
            {
                // Sorting ascending makes lower indexes get placed first, so later assignments do
                // not push them out of position.
                lsNeedReIndexCols.Sort((a, b) =>
                {
                    return a.Value.CompareTo(b.Value);
                });
                bool firstVisable = gvDatas.Columns[0].Visible;
                foreach (var di in lsNeedReIndexCols)
                {
                    // A configured Index counts the first column. When that column is hidden, the
                    // index drops by one. For example, Index 3 becomes VisibleIndex 3 when the
                    // first column is shown, and 2 when it is hidden.
                    di.Key.VisibleIndex = firstVisable ? di.Value : di.Value - 1;
                }
            }
        }
        /// <summary>
        /// 设置列的属性
        /// </summary>
        /// <param name="col">列</param>
        /// <param name="bNumric">是否为数值型</param>
        private void SetCol(GridColumn col, bool bNumric, bool bLong = false, List<KeyValuePair<GridColumn, int>> lsNeedReIndex = null)
        {
            bool bNewColumn;
            CStrategyQuotePlotColumn columnConfig;
            bNewColumn = ViewModel.Config.DtConfigColumns.TryGetValue(col.FieldName, out columnConfig);
            // This second assignment decides the value: true only when a non-null config entry
            // exists for this field.
            bNewColumn = (columnConfig != null);//新建的情况为empty
            if (bNumric)
            {
                col.AppearanceHeader.Options.UseTextOptions = true;
                col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
                col.AppearanceCell.Options.UseTextOptions = true;
                col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                col.DisplayFormat.FormatType = FormatType.Numeric;
                col.DisplayFormat.FormatString = bLong ? "N0" : ViewModel.Config.GetNumricColumnFormatStr(col.FieldName);
            }
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.AllowMove = false;
            col.OptionsColumn.AllowSort = DefaultBoolean.True;
            col.OptionsColumn.ReadOnly = true;
            col.OptionsFilter.AllowAutoFilter = false;
            col.OptionsFilter.AllowFilter = false;
            // A configured width above zero wins over the global CiWidth. The result is scaled by
            // ScaleX with a 30 px minimum. For example, 80 at ScaleX 1.25 gives 100, and 20 at 1.0
            // gives 30.
            col.Width = Math.Max(30, (int)((bNewColumn && columnConfig.Width > 0 ? columnConfig.Width : ViewModel.Config.CiWidth.Value) * Win32Helper.ScaleX));
            // Only the call for the first column passes no list, so only that column is doubled.
            // For example, 60 becomes 120.
            if (lsNeedReIndex == null) //这里扩大一下宽度
            {
                col.Width *= 2;
            }
            // Columns without a config entry are always shown. Configured columns follow
            // IsVisible, and hidden ones are never queued for reordering.
            bool bShow = !bNewColumn || columnConfig.IsVisible;
            //配置列独有属性
            if (bNewColumn)
            {
                if (bShow && lsNeedReIndex != null && columnConfig.Index > 0)
                {
                    lsNeedReIndex.Add(new KeyValuePair<GridColumn, int>(col, columnConfig.Index));
                }
                if (columnConfig.FontSize > 0)
                {
                    col.AppearanceCell.Font = GetSizeFont(columnConfig.FontSize);
                    col.AppearanceCell.Options.UseFont = true;
                }
                if (columnConfig.Align != EStrategyQuoteColAlign.none)
                {
                    HorzAlignment hAlign = convertToDevAlign(columnConfig.Align);
                    col.AppearanceHeader.Options.UseTextOptions = true;
                    col.AppearanceHeader.TextOptions.HAlignment = hAlign;
                    col.AppearanceCell.Options.UseTextOptions = true;
                    col.AppearanceCell.TextOptions.HAlignment = hAlign;
                }
            }
            col.Visible = bShow;
        }
        /// <summary>
        /// 把对齐方式转换为Dev的
        /// </summary>
        /// <param name="align"></param>
        /// <returns></returns>
        private HorzAlignment convertToDevAlign(EStrategyQuoteColAlign align)
        {
            switch (align)
            {
                case EStrategyQuoteColAlign.left:
                    return HorzAlignment.Near;
                case EStrategyQuoteColAlign.right:
                    return HorzAlignment.Far;
                case EStrategyQuoteColAlign.center:
                    return HorzAlignment.Center;
                default:
                    return HorzAlignment.Default;
            }
        }
        /// <summary>
        /// 添加行之后检测是否需要重新排序
        /// </summary>
        private void CheckSortOnAddRow()
        {
            if (gvDatas.SortedColumns.Count < 1)
            {
                return;
            }
            // An empty Begin/End pair makes the grid re-sort by the current sort columns. When
            // nothing is sorted, this is skipped.
            gvDatas.BeginSort();
            gvDatas.EndSort();
        }
        /// <summary>
        /// 配置修改列宽
        /// </summary>
        /// <param name="value"></param>
        private void SetColumnWidth(int value)
        {
            if (value <= 0)
            {
                return;
            }
            //没有被单独修改的列则刷新宽度
            int valueX = (int)(value * CyvaNix.Common.Win32Helper.ScaleX);
            CStrategyQuotePlotColumn cc = null;
            foreach (GridColumn gc in gvDatas.Columns)
            {
                // Columns with their own configured width keep it. For example, value 80 at ScaleX
                // 1.5 sets 120 on all other columns.
                if (ViewModel.Config.DtConfigColumns.TryGetValue(gc.FieldName, out cc) && cc != null && cc.Width > 0)
                {
                    continue;
                }
                gc.Width = valueX;
            }
        }
        /// <summary>
        /// 配置修改小数位数   
        /// </summary>
        /// <param name="value"></param>
        private void SetColumnDigit(int value)
        {
            if (value < 0)
            {
                return;
            }
            // Comparing first means a value that came from the spin editor is not written back to
            // it, so the editor, CiDigit and this callback do not feed each other again.
            if (GetDigitValue() != value)
            {
                beiDigit.EditValue = (decimal)value;
            }
        }
        private GridColumn getColByName(string colName)
        {
            if (string.IsNullOrEmpty(colName))
            {
                // An empty name means the first column, or null when the grid has no columns.
                return gvDatas.Columns.Count > 0 ? gvDatas.Columns[0] : null;
            }
            return gvDatas.Columns.ColumnByFieldName(colName);
        }
        /// <summary>
        /// 设置列的宽度
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="value"></param>
        private void SetColWidth(string colName, int value)
        {
            GridColumn gc = getColByName(colName);
            if (gc == null)
            {
                return;
            }
            gc.Width = (int)(value * Win32Helper.ScaleX);
        }
        /// <summary>
        /// 设置单个列的精度
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="value"></param>
        private void SetColDigit(string colName, int value)
        {
            GridColumn gc = getColByName(colName);
            if (gc == null)
            {
                return;
            }
            if (gc.DisplayFormat.FormatType == FormatType.Numeric)
            {
                gc.DisplayFormat.FormatString = String.Format("N{0}", value);
            }
        }
        /// <summary>
        /// 设置列的隐藏
        /// </summary>
        /// <param name="value"></param>
        private void SetColHide(string colName, bool value)
        {
            GridColumn gc = getColByName(colName);
            if (gc == null)
            {
                return;
            }
            // The value means "hide". Visibility changes only when it does not already match. For
            // example, value true on a visible column hides it.
            if (gc.Visible == value)
            {
                gc.Visible = !value;
            }
        }
        /// <summary>
        /// 设置单个列的字体大小
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="value"></param>
        private void SetColFontSize(string colName, int value)
        {
            GridColumn gc = getColByName(colName);
            if (gc == null)
            {
                return;
            }
            gc.AppearanceCell.Font = GetSizeFont(value);
            gc.AppearanceCell.Options.UseFont = true;
        }
        /// <summary>
        /// 设置单个列的对齐方式，除了第一列EStrategyQuoteColAlign.None 默认第一列为居中
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="value"></param>
        private void SetColAlign(string colName, EStrategyQuoteColAlign value)
        {
            GridColumn gc = getColByName(colName);
            if (gc == null)
            {
                return;
            }
            HorzAlignment hAlign = convertToDevAlign(value);
            gc.AppearanceHeader.Options.UseTextOptions = true;
            gc.AppearanceHeader.TextOptions.HAlignment = hAlign;
            gc.AppearanceCell.Options.UseTextOptions = true;
            gc.AppearanceCell.TextOptions.HAlignment = hAlign;
        }
        /// <summary>
        /// 设置列索引
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="value"></param>
        private void SetColIndex(string colName, int value)
        {
            // Index 0 is reserved for the first column, so values below 1 are ignored.
            if (string.IsNullOrEmpty(colName) || value < 1)
            {
                return;
            }
            GridColumn gc = getColByName(colName);
            if (gc == null)
            {
                return;
            }
            //索引从0开始，但排除第一列(windcode)后从-1开始
            bool firstVisable = gvDatas.Columns.Count > 0 ? gvDatas.Columns[0].Visible : false;
            gc.VisibleIndex = firstVisable ? value : value - 1;
        }
        #endregion

        #endregion

        #region 实时量价图量价刷新事件响应
        /// <summary>
        /// 定时执行的函数
        /// </summary>
        private void InitTimer()
        {
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 300;
            timer.Tick += Timer_Tick;
            timer.Start();
        }
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (!m_loaded)
            {
                return;
            }
            // Stopping the timer while the work runs means a slow refresh cannot overlap the next
            // tick. The finally block restarts it even after an exception.
            timer.Stop();
            try
            {
                if (ViewModel != null)
                {
                    if(!ViewModel.EnableName || GetPageIsActive())
                    {
                        isCellInvalidating = true;
                        // The order matters. The up/down marks are dropped first, so each outlined
                        // cell repaints with no mark and loses its outline. The record is then
                        // emptied and ViewModel.Refresh runs last. At a 300 ms interval an outline
                        // lasts roughly one tick.
                        ViewModel.DicUpOrDownCells.Clear();
                        foreach (var rowCells in dicCustomDrawCells)
                        {
                            foreach (var cell in rowCells.Value)
                            {
                                gvDatas.InvalidateRowCell(rowCells.Key,cell.Key);
                            }
                        }
                        dicCustomDrawCells.Clear();
                        isCellInvalidating = false;
                        ViewModel.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("QuantReadTapeUC.Timer_Tick 发生异常:", ex);
            }
            finally
            {
                timer.Start();
            }
        }
        #endregion

        #region Override Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The caption is refreshed on every load. Everything below runs only on the first one.
            RefreshCaption();
            if (m_loaded)
            {
                return;
            }
            ViewModel.Config.WorkSpaceName = WorkspaceName;
            // LimitWorkSpaceName is set only when ImportSetting is signed.
            if (ModuleItem.IsSigned(ImportSetting))
            {
                ViewModel.Config.LimitWorkSpaceName = WorkspaceName;
            }
            LoadControls();
            InitTimer();
            m_loaded = true;
        }
        private bool m_unload = false;
        public override void Cleanup()
        {
            if (m_unload)
            {
                return;
            }
            // The flag is set before any work, so a second call returns at once.
            m_unload = true;
            // The timer is detached first, so no tick can run against the ViewModel that is
            // released below.
            if (timer != null)
            {
                timer.Tick -= Timer_Tick;
                timer.Stop();
            }
            ViewModel.RemoveName();
            ViewModel.Config.RstFstColVsbCapAction = null;
            ViewModel.Config.RefreshTotalRowCountAction = null;
            ViewModel.RefreshCaptionAction = null;
            ViewModel.Config.AddColsAction = null;
            ViewModel.Config.RemoveColsAction = null;
            ViewModel.Config.CheckSortAction = null;
            ViewModel.Config.AddToolBarAction = null;
            ViewModel.Config.RemoveToolBarCsAction = null;
            ViewModel.Config.ServiceObj = null;
            ViewModel.Config.CiWidth.SetValueAction = null;
            ViewModel.Config.CiDigit.SetValueAction = null;
            ViewModel.Config.SetColAlignAction = null;
            ViewModel.Config.SetColDigitAction = null;
            ViewModel.Config.SetColFontSizeAction = null;
            ViewModel.Config.SetColIndexAction = null;
            ViewModel.Config.SetColWidthAction = null;
            // Config is dropped only after every callback on it has been cleared.
            ViewModel.Config = null;
            base.Cleanup();
            pen.Dispose();
            m_bsVM.Dispose();
            // The ViewModel is closed after base.Cleanup, and the reference is cleared last.
            ViewModel.Close();
            ViewModel = null;
        }

        protected override void OnWorkspaceNameChanged()
        {
            if (ViewModel != null && ViewModel.Config != null)
            {
                ViewModel.Config.WorkSpaceName = WorkspaceName;
            }
            base.OnWorkspaceNameChanged();
        }
        #endregion
        #region IWorkspacePart Methods

        public bool WorkspaceIsChanged
        {
            // Any difference between the stored XML and a fresh serialization counts as a change.
            get { return string.Compare(this.ModuleItemInfo.SettingsXml, this.GetWorkspaceSetting(this.WorkspaceName)) != 0; }
        }

        public string GetWorkspaceSetting(string workspaceName)
        {
            return Serializer.XmlSerializer<QuantReadTapeSaveInfo>(
                new QuantReadTapeSaveInfo()
                {
                    Name = ViewModel.Name,
                    ID = ViewModel.Config.ID,
                    Style = this.barBtnStyle.Checked,
                    Digit = GetDigitValue(),
                    Config = ViewModel.Config
                });
        }

        public void SaveWorkspaceSetting(string workspaceName)
        {

        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
            QuantReadTapeSaveInfo info = null;
            try
            {
                info = Serializer.XmlDeserializer<QuantReadTapeSaveInfo>(settingsXml);
            }
            catch
            {

            }
            if (info != null)
            {
                bool oldLoad = m_loaded;
                // Clearing m_loaded mutes BeiDigit_EditValueChanged, so applying the workspace
                // digit does not also overwrite the default settings file. The flag is restored
                // only if it was already set, so a load before OnLoad leaves it false. ShowStyle
                // and ApplyDigit are then called directly, because the muted handler will not call
                // them.
                m_loaded = false;
                barBtnStyle.Checked = info.Style;
                barBtnDefault.Checked = !info.Style;
                beiDigit.EditValue = (decimal)info.Digit;
                if (oldLoad)
                {
                    m_loaded = true;
                }
                ShowStyle();
                ApplyDigit();
                ViewModel.LoadConfig(info.Name, info.ID, info.Config);
            }
            else
            {
                // When the XML cannot be read as a saved panel, the raw string is passed on as the
                // name, with an empty ID and no config.
                ViewModel.LoadConfig(settingsXml, string.Empty, null);
            }
            // Taking the snapshot after loading makes WorkspaceIsChanged report false until the
            // user changes something.
            this.ModuleItemInfo.SettingsXml = this.GetWorkspaceSetting(this.WorkspaceName);
        }
        /// <summary>
        /// 加载默认的实时量价表配置
        /// </summary>
        private void LoadDefaultSetting()
        {
            // A missing or unreadable file gives null, and a fresh QuantReadTapeSaveInfo with
            // default digit and style is used. This runs in the constructor, before the digit
            // handler is attached.
            QuantReadTapeSaveInfo info = Serializer.XmlDeserializerFromFile<QuantReadTapeSaveInfo>(SystemConfig.QuoteReadTapeFile);
            if (info == null)
            {
                info = new QuantReadTapeSaveInfo();
            }
            beiDigit.EditValue = (decimal)info.Digit;
            ViewModel.Config.CiDigit.Value = info.Digit;
            barBtnStyle.Checked = info.Style;
            barBtnDefault.Checked = !info.Style;
        }
        /// <summary>
        /// 保存默认的实时量价表配置
        /// </summary>
        private void SaveDefaultSetting()
        {
            // Only the style and the digit count go to the default file.
            Serializer.XmlSerializerToFile(
                new QuantReadTapeSaveInfo( this.barBtnStyle.Checked, GetDigitValue()),
                SystemConfig.QuoteReadTapeFile);
        }
        #endregion
        #region Event Methods

        private void gvDatas_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            int[] selectIndex = gvDatas.GetSelectedRows();
            List<DataRow> dataRows = new List<DataRow>();
            foreach (var t in selectIndex)
            {
                DataRowView row = gvDatas.GetRow(t) as DataRowView;
                if (row != null && row.Row != null)
                {
                    dataRows.Add(row.Row);
                }
            }
            ViewModel.SetSelectRows(dataRows);
        }
        /// <summary>
        /// 定位到K线图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GcDatas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            GridHitInfo info = gvDatas.CalcHitInfo(new Point(e.X, e.Y));
            // The action continues only for a hit on a data row with a column.
            if (!info.InRow || ViewModel == null || info.Column == null)
            {
                return;
            }
            DataRowView row = gvDatas.GetRow(info.RowHandle) as DataRowView;
            if (row == null || row.Row == null)
            {
                return;
            }
            ViewModel.ShowKChart(row.Row[0] as string, info.Column.FieldName);
        }

        /// <summary>
        /// 定位到K线图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GcDatas_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                DataRowView row = gvDatas.GetFocusedRow() as DataRowView;
                if (row == null || row.Row == null)
                {
                    return;
                }
                ViewModel.ShowKChart(row.Row[0] as string, gvDatas.Columns[0].FieldName);
            }
        }
        private void btChangeName_Click(object sender, ItemClickEventArgs e)
        {
            ViewModel.ShowRename();
        }

        private void btDeleteData_Click(object sender, ItemClickEventArgs e)
        {
            if (gvDatas.SelectedRowsCount<1)
            {
                return;
            }
            if (MessageBox.Show("确定要删除选中行的数据？","删除确认", MessageBoxButtons.OKCancel,MessageBoxIcon.Question)!= DialogResult.OK)
            {
                return;
            }
            ViewModel.DeleteDatas();
        }

        private void btClearData_Click(object sender, ItemClickEventArgs e)
        {
            ClearDatas(true);
        }
        public void ClearDatas(bool msg=false)
        {
            // This matches the state left by a previous clear: no strategy buttons, only the first
            // column with caption "*", and no rows. In that case the confirmation prompt is
            // skipped.
            if (m_dtCustomToolBars.Count == 0 && gvDatas.Columns.Count == 1 && ViewModel.DataTableItems.Rows.Count == 0 && gvDatas.Columns[0].Caption == "*")
            {
                return;
            }
            if (msg && MessageBox.Show("确定要清空数据？", "清空确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            ClearStrategyToolBars();
            ViewModel.ClearDatas();
            ResetFirstColumnCaptionVisible(false, string.Empty, true);
            ViewModel.DicUpOrDownCells.Clear();
            dicCustomDrawCells.Clear();
        }

        private void AllRadio_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (!m_loaded)
            {
                return;
            }
            ShowStyle();
            SaveDefaultSetting();
        }

        #region 切换样式
        public void ShowStyle()
        {
            if (barBtnStyle.Checked)
            {
                RtnStyleComponent();
            }
            else
            {
                rBtnDefaultComponent();
            }
        }
        #endregion
        private void ApplyDigit()
        {
            string strFormat=string.Format("N{0}", GetDigitValue());
            CStrategyQuotePlotColumn cc = null;
            foreach (GridColumn gc in gvDatas.Columns)
            {
                if (gc.DisplayFormat.FormatType != FormatType.Numeric)
                {
                    continue;
                }
                // Only numeric columns change. Columns whose config sets Digit to 0 or more keep
                // their own format.
                if (ViewModel.Config.DtConfigColumns.TryGetValue(gc.FieldName, out cc) && cc != null && cc.Digit >= 0)//有配置了的就不修改
                {
                    continue;
                }
                gc.DisplayFormat.FormatString = strFormat;
            }
        }

        private int GetDigitValue()
        {
            try
            {
                // The designer sets EditValue to the string "2", which this unboxing cast cannot
                // convert. A null value cannot be unboxed either. In both cases the catch returns
                // 2. The spin editor caps the value at 6.
                return (int)(decimal)beiDigit.EditValue;
            }
            catch
            {
                return 2;
            }

        }

        private void barOpenKChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Named views open the focused row. Other views pass every selected row to
            // ShowKChartAction, if one was supplied.
            if (ViewModel.EnableName)
            {
                //先确定是哪个焦点行
                DataRowView row = gvDatas.GetFocusedRow() as DataRowView;
                if (row == null || row.Row == null)
                {
                    return;
                }
                ViewModel.ShowKChart(row.Row[0] as string, gvDatas.Columns[0].FieldName);
            }
            else
            {
                ViewModel.ShowKChartAction?.Invoke(ViewModel.SelectRows);
            }
        }

        private void tsmiRename_Click(object sender, EventArgs e)
        {
            btChangeName_Click(null, null);
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            btDeleteData_Click(null, null);
        }

        private void tsmiClear_Click(object sender, EventArgs e)
        {
            btClearData_Click(null, null);
        }

        private void tsmiOpenKChart_Click(object sender, EventArgs e)
        {
            barOpenKChart_ItemClick(null, null);
        }
        #endregion

        #region 组件设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private BarManager barManager1;
        private Bar barQuantRead;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarStaticItem barIcon;
        private BarButtonItem barChangeName;
        private BarButtonItem barDeleteData;
        private BarButtonItem barClearData;
        private BarSubItem barStyle;
        private BarCheckItem barBtnStyle;
        private BarCheckItem barBtnDefault;
        private GridControl gcDatas;
        private GridView gvDatas;
        private BarButtonItem barOpenKChart;
        private System.Windows.Forms.Panel panelTopLine;
        private BarEditItem beiDigit;
        private RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private BarStaticItem bsiTotalRows;
        private ContextMenuStrip cmMain;
        private ToolStripMenuItem tsmiRename;
        private ToolStripMenuItem tsmiDelete;
        private ToolStripMenuItem tsmiClear;
        private ToolStripMenuItem tsmiOpenKChart;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem tsmiAdd2Custom;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            barManager1 = new BarManager(components);
            barQuantRead = new Bar();
            barIcon = new BarStaticItem();
            barChangeName = new BarButtonItem();
            barDeleteData = new BarButtonItem();
            barClearData = new BarButtonItem();
            barOpenKChart = new BarButtonItem();
            beiDigit = new BarEditItem();
            repositoryItemSpinEdit1 = new RepositoryItemSpinEdit();
            barStyle = new BarSubItem();
            barBtnStyle = new BarCheckItem();
            barBtnDefault = new BarCheckItem();
            bsiTotalRows = new BarStaticItem();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            gvDatas = new GridView();
            gcDatas = new GridControl();
            panelTopLine = new System.Windows.Forms.Panel();
            cmMain = new ContextMenuStrip(components);
            tsmiRename = new ToolStripMenuItem();
            tsmiDelete = new ToolStripMenuItem();
            tsmiClear = new ToolStripMenuItem();
            tsmiOpenKChart = new ToolStripMenuItem();
            tsmiAdd2Custom = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripSeparator2 = new ToolStripSeparator();
            toolStripSeparator3 = new ToolStripSeparator();
            ((ISupportInitialize)barManager1).BeginInit();
            ((ISupportInitialize)repositoryItemSpinEdit1).BeginInit();
            ((ISupportInitialize)gvDatas).BeginInit();
            ((ISupportInitialize)gcDatas).BeginInit();
            cmMain.SuspendLayout();
            SuspendLayout();
            // 
            // barManager1
            // 
            barManager1.Bars.AddRange(new Bar[] { barQuantRead });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new BarItem[] {
                barIcon,
                barChangeName,
                barDeleteData,
                barClearData,
                barStyle,
                barBtnStyle,
                barBtnDefault,
                barOpenKChart,
                beiDigit,
                bsiTotalRows});
            barManager1.MaxItemId = 10;
            barManager1.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemSpinEdit1 });
            // 
            // barQuantRead
            // 
            barQuantRead.BarName = "Tools";
            barQuantRead.DockCol = 0;
            barQuantRead.DockRow = 0;
            barQuantRead.DockStyle = BarDockStyle.Top;
            barQuantRead.HideWhenMerging = DefaultBoolean.False;
            barQuantRead.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barIcon),
                new LinkPersistInfo(barChangeName),
                new LinkPersistInfo(barDeleteData, true),
                new LinkPersistInfo(barClearData),
                new LinkPersistInfo(barOpenKChart, true),
                new LinkPersistInfo(beiDigit, true),
                new LinkPersistInfo(barStyle, true),
                new LinkPersistInfo(bsiTotalRows, true)});
            barQuantRead.OptionsBar.AllowQuickCustomization = false;
            barQuantRead.OptionsBar.DisableClose = true;
            barQuantRead.OptionsBar.DrawDragBorder = false;
            barQuantRead.OptionsBar.RotateWhenVertical = false;
            barQuantRead.Text = "Tools";
            // 
            // barIcon
            // 
            barIcon.Id = 0;
            barIcon.Name = "barIcon";
            barIcon.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barIcon.Size = new Size(0, 20);
            // 
            // barChangeName
            // 
            barChangeName.Caption = "修改名称";
            barChangeName.Id = 1;
            barChangeName.Name = "barChangeName";
            barChangeName.Size = new Size(0, 20);
            barChangeName.ItemClick += btChangeName_Click;
            // 
            // barDeleteData
            // 
            barDeleteData.Caption = "删除选中";
            barDeleteData.Id = 2;
            barDeleteData.Name = "barDeleteData";
            barDeleteData.Size = new Size(0, 20);
            barDeleteData.ItemClick += btDeleteData_Click;
            // 
            // barClearData
            // 
            barClearData.Caption = "清空数据";
            barClearData.Id = 3;
            barClearData.Name = "barClearData";
            barClearData.Size = new Size(0, 20);
            barClearData.ItemClick += btClearData_Click;
            // 
            // barOpenKChart
            // 
            barOpenKChart.Caption = "打开K线";
            barOpenKChart.Id = 7;
            barOpenKChart.Name = "barOpenKChart";
            barOpenKChart.Size = new Size(0, 20);
            barOpenKChart.ItemClick += barOpenKChart_ItemClick;
            // 
            // beiDigit
            // 
            beiDigit.Caption = "小数位数:";
            beiDigit.Edit = repositoryItemSpinEdit1;
            beiDigit.EditValue = "2";
            beiDigit.Id = 8;
            beiDigit.Name = "beiDigit";
            beiDigit.PaintStyle = BarItemPaintStyle.Caption;
            // 
            // repositoryItemSpinEdit1
            // 
            repositoryItemSpinEdit1.AutoHeight = false;
            repositoryItemSpinEdit1.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            repositoryItemSpinEdit1.Mask.EditMask = "N0";
            repositoryItemSpinEdit1.Mask.UseMaskAsDisplayFormat = true;
            repositoryItemSpinEdit1.MaxValue = new decimal(new int[] { 6, 0, 0, 0 });
            repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // barStyle
            // 
            barStyle.Hint = "模板选择";
            barStyle.Id = 4;
            barStyle.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barBtnStyle),
                new LinkPersistInfo(barBtnDefault)});
            barStyle.Name = "barStyle";
            barStyle.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barStyle.Size = new Size(0, 20);
            // 
            // barBtnStyle
            // 
            barBtnStyle.BindableChecked = true;
            barBtnStyle.Caption = "经典";
            barBtnStyle.Checked = true;
            barBtnStyle.GroupIndex = 1;
            barBtnStyle.Id = 5;
            barBtnStyle.Name = "barBtnStyle";
            barBtnStyle.Size = new Size(0, 20);
            barBtnStyle.ItemClick += AllRadio_CheckedChanged;
            // 
            // barBtnDefault
            // 
            barBtnDefault.Caption = "标准";
            barBtnDefault.GroupIndex = 1;
            barBtnDefault.Id = 6;
            barBtnDefault.Name = "barBtnDefault";
            barBtnDefault.Size = new Size(0, 20);
            barBtnDefault.ItemClick += AllRadio_CheckedChanged;
            // 
            // bsiTotalRows
            // 
            bsiTotalRows.Caption = "总行数：0";
            bsiTotalRows.Id = 9;
            bsiTotalRows.Name = "bsiTotalRows";
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new Point(0, 0);
            barDockControlTop.Manager = barManager1;
            barDockControlTop.Margin = new System.Windows.Forms.Padding(2);
            barDockControlTop.Size = new Size(544, 31);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new Point(0, 337);
            barDockControlBottom.Manager = barManager1;
            barDockControlBottom.Margin = new System.Windows.Forms.Padding(2);
            barDockControlBottom.Size = new Size(544, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new Point(0, 31);
            barDockControlLeft.Manager = barManager1;
            barDockControlLeft.Margin = new System.Windows.Forms.Padding(2);
            barDockControlLeft.Size = new Size(0, 306);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new Point(544, 31);
            barDockControlRight.Manager = barManager1;
            barDockControlRight.Margin = new System.Windows.Forms.Padding(2);
            barDockControlRight.Size = new Size(0, 306);
            // 
            // gvDatas
            // 
            gvDatas.GridControl = gcDatas;
            gvDatas.Name = "gvDatas";
            gvDatas.SelectionChanged += gvDatas_SelectionChanged;
            // 
            // gcDatas
            // 
            gcDatas.ContextMenuStrip = cmMain;
            gcDatas.Dock = DockStyle.Fill;
            gcDatas.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
            gcDatas.Location = new Point(0, 31);
            gcDatas.MainView = gvDatas;
            gcDatas.Margin = new System.Windows.Forms.Padding(2);
            gcDatas.Name = "gcDatas";
            gcDatas.Size = new Size(544, 306);
            gcDatas.TabIndex = 0;
            gcDatas.ViewCollection.AddRange(new BaseView[] { gvDatas });
            // 
            // panelTopLine
            // 
            panelTopLine.BackColor = Color.FromArgb(166, 166, 166);
            panelTopLine.Dock = DockStyle.Top;
            panelTopLine.Location = new Point(0, 31);
            panelTopLine.Name = "panelTopLine";
            panelTopLine.Size = new Size(544, 1);
            panelTopLine.TabIndex = 5;
            // 
            // cmMain
            // 
            cmMain.Items.AddRange(new ToolStripItem[] {
                tsmiRename,
                toolStripSeparator1,
                tsmiDelete,
                tsmiClear,
                toolStripSeparator2,
                tsmiOpenKChart,
                toolStripSeparator3,
                tsmiAdd2Custom});
            cmMain.Name = "cmMain";
            cmMain.Size = new Size(181, 154);
            // 
            // tsmiRename
            // 
            tsmiRename.Name = "tsmiRename";
            tsmiRename.Size = new Size(180, 22);
            tsmiRename.Text = "修改名称";
            tsmiRename.Click += tsmiRename_Click;
            // 
            // tsmiDelete
            // 
            tsmiDelete.Name = "tsmiDelete";
            tsmiDelete.Size = new Size(180, 22);
            tsmiDelete.Text = "删除选中";
            tsmiDelete.Click += tsmiDelete_Click;
            // 
            // tsmiClear
            // 
            tsmiClear.Name = "tsmiClear";
            tsmiClear.Size = new Size(180, 22);
            tsmiClear.Text = "清空数据";
            tsmiClear.Click += tsmiClear_Click;
            // 
            // tsmiOpenKChart
            // 
            tsmiOpenKChart.Name = "tsmiOpenKChart";
            tsmiOpenKChart.Size = new Size(180, 22);
            tsmiOpenKChart.Text = "打开K线";
            tsmiOpenKChart.Click += tsmiOpenKChart_Click;
            // 
            // tsmiAdd2Custom
            // 
            tsmiAdd2Custom.Name = "tsmiAdd2Custom";
            tsmiAdd2Custom.Size = new Size(180, 22);
            tsmiAdd2Custom.Text = "添加到自选";
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(177, 6);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(177, 6);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(177, 6);
            // 
            // QuantReadTapeUC
            // 
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(panelTopLine);
            Controls.Add(gcDatas);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Margin = new System.Windows.Forms.Padding(2);
            Name = "QuantReadTapeUC";
            Size = new Size(544, 337);
            ((ISupportInitialize)barManager1).EndInit();
            ((ISupportInitialize)repositoryItemSpinEdit1).EndInit();
            ((ISupportInitialize)gvDatas).EndInit();
            ((ISupportInitialize)gcDatas).EndInit();
            cmMain.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
