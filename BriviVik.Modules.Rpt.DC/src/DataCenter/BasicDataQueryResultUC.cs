/*
 * Shows query results from a BasicDataQueryResultViewModel in a tree, with a progress bar and
 * queue label at the bottom, and opens a detail popup when a value cell is double-clicked.
 * SetCotrolModel must run before the control loads: it stores the view model and gives it
 * RefreshData and RefreshProgress as callbacks. OnLoad then builds the columns from the model's
 * ValueColumns and binds the controls to the model. Callbacks that arrive off the UI thread are
 * marshalled onto it before they touch BasicDatas or the bound properties. When the host form
 * closes, the callbacks are detached and the model reference is dropped.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Rpt;
using DevExpress.XtraTreeList.Columns;
using System.Windows.Forms;
using ZenleTec.Modules.Rpt.DC;
using BriviVik.Modules.Common;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm;
using DevExpress.XtraTreeList;

namespace ZenleTec.Modules.Rpt.Views.DataCenter
{

    public partial class BasicDataQueryResultUC : BriviVik.Modules.Common.Forms.BaseUserControl
    {
        /// <summary>
        /// Set at the end of the first OnLoad so columns, bindings and the FormClosed handler are
        /// created only once. The refresh methods also read it to decide how to handle updates that
        /// arrive before a window handle exists.
        /// </summary>
        private bool bLoaded;

        public BasicDataQueryResultViewModel ControlModel { get; set; }

        public BasicDataQueryResultUC()
        {
            InitializeComponent();
            ControlAppearance.ControlAutoSize(this, false, false, true, false);
        }
        public void SetCotrolModel(BasicDataQueryResultViewModel viewModel)
        {
            this.ControlModel = viewModel;
            // The view model pushes results and progress through these delegates, which stay set
            // until the host form closes.
            this.ControlModel.UIRefreshAction = new Action<List<CBasicStrategyTreeData>>(RefreshData);
            this.ControlModel.UIRefreshProgress = new Action<int, int>(RefreshProgress);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (bLoaded)
            {
                return;
            }
            // CreateTreeColumns reads ControlModel.ValueColumns and BindData binds to
            // ControlModel, so SetCotrolModel has to have been called before the control loads.
            CreateTreeColumns();
            BindData();
            // The form's FormClosed event runs the cleanup in BasicDataQueryResultUC_FormClosed.
            this.FindForm().FormClosed += BasicDataQueryResultUC_FormClosed;
            bLoaded = true;
        }

        private void RefreshData(List<CBasicStrategyTreeData> lsDatas)
        {
            try
            {
                // BeginInvoke needs a window handle. Updates that arrive before the first OnLoad
                // has finished are applied to the model directly on the calling thread, and later
                // ones are dropped.
                if (this.IsDisposed || !this.IsHandleCreated)
                {
                    if (!bLoaded)
                    {
                        InternalRefreshData(lsDatas);
                    }
                    return;
                }
                // A call from a worker thread is queued onto the UI thread, because BasicDatas
                // feeds the tree and the model properties feed the bottom panel's bindings.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new EventHandler((a, b) =>
                    {
                        InternalRefreshData(lsDatas);
                    }));
                }
                else
                {
                    InternalRefreshData(lsDatas);
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised here are logged and not rethrown to the caller.
                CyvaNix.Log.Logger.Info(ex.Message);
            }
        }
        private void InternalRefreshData(List<CBasicStrategyTreeData> lsDatas)
        {
            // Once results arrive, the bottom panel is hidden through the ProcessBarVisible
            // binding set up in BindData.
            this.ControlModel.ProcessBarVisible = false;
            // BasicDatas is the tree's data source, so it is cleared and refilled in place and the
            // tree stays bound to the same list.
            this.ControlModel.BasicDatas.Clear();
            foreach (var item in lsDatas)
            {
                this.ControlModel.BasicDatas.Add(item);
            }
        }

        /// <summary>
        /// Follows the same thread and load rules as RefreshData.
        /// </summary>
        private void RefreshProgress(int progress, int queuePos)
        {
            try
            {
                if (this.IsDisposed || !this.IsHandleCreated)
                {
                    if (!bLoaded)
                    {
                        InternalRefreshProgress(progress, queuePos);
                    }
                    return;
                }
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new EventHandler((a, b) =>
                    {
                        InternalRefreshProgress(progress, queuePos);
                    }));
                }
                else
                {
                    InternalRefreshProgress(progress, queuePos);
                }
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Info(ex.Message);
            }
        }
        private void InternalRefreshProgress(int progress, int queuePos)
        {
            this.ControlModel.Progress = progress;
            // The queue position is shown only while the query is waiting with no progress.
            // Progress 0 with queuePos 3 gives 排队3, while progress 40 with queuePos 3, or any
            // progress with queuePos 0, gives the percentage, such as 40%.
            if (queuePos == 0)
            {
                this.ControlModel.QueueDesc = string.Format("{0}%", progress);
            }
            else if (progress == 0)
            {
                this.ControlModel.QueueDesc = string.Format("排队{0}", queuePos);
            }
            else
            {
                this.ControlModel.QueueDesc = string.Format("{0}%", progress);
            }
        }

        private void BasicDataQueryResultUC_FormClosed(object sender, FormClosedEventArgs e)
        {
            ((Form)sender).FormClosed -= BasicDataQueryResultUC_FormClosed;
            // The model is marked Closed and CloseReqID is called first. Clearing the two
            // delegates then stops the model from calling RefreshData and RefreshProgress on this
            // control.
            this.ControlModel.Closed = true;
            this.ControlModel.CloseReqID();
            this.ControlModel.UIRefreshAction = null;
            this.ControlModel.UIRefreshProgress = null;
            this.ControlModel = null;
        }

        private void CreateTreeColumns()
        {
            int nCol = 0;
            this.treeResult.BeginInit();
            DevWfHelper.InitTreeListOptions(this.treeResult);
            this.treeResult.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.CellSelect;
            this.treeResult.OptionsSelection.MultiSelect = false;
            // With AutoWidth off, the widths given below are kept and extra value columns scroll
            // sideways instead of being squeezed.
            this.treeResult.OptionsView.AutoWidth = false;

            TreeListColumn colSelected = DevWfHelper.CreateTreeColumn("Seq", "序号", nCol++, 60, false, DevExpress.Utils.HorzAlignment.Near);
            // Image 0 (Collapse.png) is drawn in the Seq header; TreeResult_MouseClick swaps it
            // with image 1 to show the expand-all state.
            colSelected.ImageIndex = 0;
            colSelected.OptionsColumn.AllowSort = false;
            treeResult.Columns.Add(colSelected);

            treeResult.Columns.Add(DevWfHelper.CreateTreeColumn("strName", "关联标的", nCol++, 120, false, DevExpress.Utils.HorzAlignment.Near));
            treeResult.Columns.Add(DevWfHelper.CreateTreeColumn("strPlate", "说明", nCol++, 130, false, DevExpress.Utils.HorzAlignment.Near));
            treeResult.Columns.Add(DevWfHelper.CreateTreeColumn("PublishTimeDesc", "发布时间", nCol++, 160, false, DevExpress.Utils.HorzAlignment.Near));
            treeResult.Columns.Add(DevWfHelper.CreateTreeColumn("DataTimeDesc", "数据时间", nCol++, 160, false, DevExpress.Utils.HorzAlignment.Near));

            // At this point only the five fixed columns exist, so this loop covers them; each
            // value column gets the same options below.
            for (int i = 0; i < this.treeResult.Columns.Count; i++)
            {
                this.treeResult.Columns[i].OptionsColumn.AllowSort = false;
                this.treeResult.Columns[i].OptionsFilter.AllowFilter = false;
            }

            foreach (var valCol in ControlModel.ValueColumns)
            {
                // Each ValueColumns entry gives the caption as Key and the field name as Value.
                // Value columns come after the five fixed columns, which
                // treeResult_MouseDoubleClick relies on.
                TreeListColumn colVal = DevWfHelper.CreateTreeColumn(valCol.Value, valCol.Key, nCol++, 200, false, DevExpress.Utils.HorzAlignment.Near);
                colVal.OptionsColumn.AllowFocus = true;
                colVal.OptionsColumn.AllowSort = false;
                colVal.OptionsFilter.AllowFilter = false;
                colVal.Tag = true;
                treeResult.Columns.Add(colVal);
            }

            this.treeResult.MouseClick += TreeResult_MouseClick;
            // CustomDrawNodeIndent applies each record's Expand flag to its node as it is drawn,
            // and AfterExpand and AfterCollapse store the node's state back on the record. This
            // way a node's expanded state follows its record after BasicDatas is refilled.
            this.treeResult.CustomDrawNodeIndent += TreeResult_CustomDrawNodeIndent;
            this.treeResult.AfterCollapse += TreeResult_AfterCollapse;
            this.treeResult.AfterExpand += TreeResult_AfterExpand;

            this.treeResult.EndInit();

        }

        private void TreeResult_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            System.Drawing.Point pt = new System.Drawing.Point(e.X, e.Y);
            TreeListHitInfo hitInfo = treeResult.CalcHitInfo(pt);
            if (hitInfo.Column == null)
            {
                return;
            }
            if (hitInfo.HitInfoType == HitInfoType.Column)
            {
                // Only a 16-pixel strip starting 2 pixels inside the Seq header's left edge, where
                // the header image sits, toggles expansion. Clicks elsewhere in the header are
                // ignored here.
                if (String.Compare(hitInfo.Column.FieldName, "Seq") == 0)
                {
                    DevExpress.XtraTreeList.ViewInfo.ColumnInfo clmInfo = treeResult.ViewInfo.ColumnsInfo[hitInfo.Column];
                    System.Drawing.Rectangle rctIndicator = new System.Drawing.Rectangle(clmInfo.Bounds.Left + 2, clmInfo.Bounds.Top, 16, clmInfo.Bounds.Height);
                    if (rctIndicator.Contains(pt))
                    {
                        // The command runs first and the result is read from IsExpand: true sets
                        // image 1 and calls ExpandAll, false sets image 0 and calls CollapseAll.
                        ControlModel.ExpandAllTradeUnitCommand.Execute(null);
                        if (ControlModel.IsExpand)
                        {
                            hitInfo.Column.ImageIndex = 1;
                            treeResult.ExpandAll();
                        }
                        else
                        {
                            hitInfo.Column.ImageIndex = 0;
                            treeResult.CollapseAll();
                        }
                    }
                }
            }
        }

        private void treeResult_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            System.Drawing.Point pt = new System.Drawing.Point(e.X, e.Y);
            TreeListHitInfo hitInfo = treeResult.CalcHitInfo(pt);
            if (hitInfo.Column == null)
            {
                return;
            }
            // Only cells and row indicators on an existing node can open a popup.
            if (hitInfo.HitInfoType != HitInfoType.Cell && hitInfo.HitInfoType != HitInfoType.RowIndicator)
            {
                return;
            }
            if (hitInfo.Node == null)
            {
                return;
            }
            // Five fixed columns (Seq, strName, strPlate, PublishTimeDesc, DataTimeDesc) come
            // before the value columns, so a visible index below 5 holds no key value.
            int colNeedLoc = 5;
            if (hitInfo.Column.VisibleIndex < colNeedLoc)
            {
                return;
            }
            CBasicStrategyData basicData = treeResult.GetRow(hitInfo.Node.Id) as CBasicStrategyData;
            if (basicData == null)
            {
                return;
            }
            TreeListColumn clm = hitInfo.Column;
            // The clicked column's field name is the key used to look up the value on the record.
            CBasicKeyValueData data = basicData.GetPropertyData(clm.FieldName);
            if (data == null || data.NativeData == null)
            {
                return;
            }
            // Only one- or two-dimensional values with at least one entry open a popup; any other
            // value type returns here.
            switch (data.ValueType)
            {
                case EBasicKeyValueDataType.Value1D:
                    if (data.NativeData.value1D.Count < 1)
                    {
                        return;
                    }
                    break;
                case EBasicKeyValueDataType.Value2D:
                    if (data.NativeData.value2D.Count < 1)
                    {
                        return;
                    }
                    break;
                default:
                    return;
            }
            // For a child record, name and plate come from its parent; for a top-level record they
            // come from the record itself. The times always come from the clicked record.
            CBasicStrategyTreeData treeData = ((basicData.ParentData == null) ? basicData : basicData.ParentData) as CBasicStrategyTreeData; ;
            if (treeData == null)
            {
                return;
            }
            if (this.ControlModel != null)
            {
                CBasicStrategyPopData popData = new CBasicStrategyPopData()
                {
                    strName = treeData.strName,
                    strPlate = treeData.strPlate,
                    PublishTimeDesc = basicData.PublishTimeDesc,
                    DataTimeDesc = basicData.DataTimeDesc,
                    strKeyDesc = clm.Caption,
                    Data = data,
                };
                // The second argument is the column's position among the value columns, so a click
                // in visible column 7 passes 2.
                this.ControlModel.ShowPopData(popData, clm.VisibleIndex - colNeedLoc);
            }
        }

        private void TreeResult_AfterExpand(object sender, NodeEventArgs e)
        {
            var basicData = treeResult.GetDataRecordByNode(e.Node) as CBasicStrategyData;
            if (basicData != null)
            {
                basicData.Expand = e.Node.Expanded;
            }
        }

        private void TreeResult_AfterCollapse(object sender, NodeEventArgs e)
        {
            CBasicStrategyData basicData = treeResult.GetDataRecordByNode(e.Node) as CBasicStrategyData;
            if (basicData != null)
            {
                basicData.Expand = e.Node.Expanded;
            }
        }

        private void TreeResult_CustomDrawNodeIndent(object sender, CustomDrawNodeIndentEventArgs e)
        {
            var basicData = treeResult.GetDataRecordByNode(e.Node) as CBasicStrategyData;
            if (basicData != null)
            {
                if (e.Node.Expanded != basicData.Expand)
                {
                    e.Node.Expanded = basicData.Expand;
                }
            }
        }

        private void BindData()
        {
            // Each binding keeps a control in step with one model property: ProcessBarVisible
            // shows or hides the whole bottom panel, Progress sets the bar and QueueDesc sets the
            // queue label. OnPropertyChanged writes any control-side change back to the model at
            // once.
            this.tlpBottom.DataBindings.Add("Visible", this.ControlModel, "ProcessBarVisible", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.pbMain.DataBindings.Add("Value", this.ControlModel, "Progress", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.lblQueue.DataBindings.Add("Text", this.ControlModel, "QueueDesc", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.treeResult.DataSource = this.ControlModel.BasicDatas;
        }
    }
}
