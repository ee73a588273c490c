/*
 * A WinForms user control that shows the view model's tactic items as a two-level DevExpress tree.
 * Each TacticTreeItemModel in ViewModel.Tactics becomes a root node, and each of its Params
 * becomes a child node, with the model kept in the node's Tag. The constructor hides optional
 * columns, creates the view model and wires the tree, editor and view-model events;
 * Tactics_CollectionChanged then keeps the nodes in step with the collection. Edits flow back into
 * the models: check boxes set StrategyEnable or bSelected and run view-model commands, the value
 * column writes strValue, and focus and selection changes refresh CurrentTactic and
 * SelectedTactics. Two column headers carry custom-drawn check boxes whose bounds are remembered
 * so a click on them toggles AllSelect or StrategyAllSelect, and Cleanup detaches everything.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Insert;
using ESearchType = ZenleTec.Modules.Entities.Insert.ESearchType;
using BriviVik.Modules.Common.Forms;
using DevExpress.Utils.Drawing;

namespace BriviVik.Modules.KChart.Views
{
    public partial class TacticParamItemsUC : BaseUserControl
    {
        #region private

        /// <summary>
        /// Bounds of the header check box last drawn for colStrategyEnable, set in DrawCheckBox and
        /// hit-tested in TlTactics_MouseUp; it stays an empty rectangle until the header is first
        /// painted, and an empty rectangle contains no point, so earlier clicks do nothing.
        /// </summary>
        private Rectangle checkStrategyColumnHeaderRect;
        /// <summary>
        /// Same as checkStrategyColumnHeaderRect, but for the header check box of colSelected.
        /// </summary>
        private Rectangle checkColumnHeaderRect;

        /// <summary>
        /// Maps each root item to its node so that Remove and Move notifications can find the node;
        /// child param nodes are not tracked here. Adding the same model twice makes Dictionary.Add
        /// throw.
        /// </summary>
        private readonly Dictionary<TacticTreeItemModel, TreeListNode> htTacticTreeItem = new Dictionary<TacticTreeItemModel, TreeListNode>();

        /// <summary>
        /// Created in the constructor and set to null by Cleanup; handlers that test ViewModel for
        /// null return early once that has happened.
        /// </summary>
        public TacticParamItemsViewModel ViewModel { get; private set; }

        /// <summary>
        /// Default layout: the select column and the ParamName column are shown and the
        /// strategy-enable column is hidden.
        /// </summary>
        public TacticParamItemsUC()
            : this(false, false, false)
        {

        }

        /// <summary>
        /// InitializeComponent leaves every column visible, so the flags only ever hide columns:
        /// hideSelectCol hides colSelected, hideParamCodeCol hides treeListColumn3 (field
        /// ParamName), and a false showStrategyEnable hides colStrategyEnable.
        /// </summary>
        public TacticParamItemsUC(bool hideSelectCol, bool hideParamCodeCol = false, bool showStrategyEnable = false)
        {
            InitializeComponent();
            if (hideSelectCol)
            {
                colSelected.Visible = false;
            }
            if (hideParamCodeCol)
            {
                treeListColumn3.Visible = false;
            }
            if (!showStrategyEnable)
            {
                colStrategyEnable.Visible = false;
            }
            // The view model has to exist before InitTreeList subscribes to its Tactics collection
            // and PropertyChanged event.
            ViewModel = new TacticParamItemsViewModel();
            if (!this.DesignMode)
            {
                InitTreeList();
            }
        }

        /// <summary>
        /// Changes visibility only when it differs from the requested value, so repeated calls with
        /// the same value leave the column untouched.
        /// </summary>
        public void SetStrategyEnableColVisible(bool visible)
        {
            if (this.colStrategyEnable.Visible != visible)
            {
                this.colStrategyEnable.Visible = visible;
            }
        }

        /// <summary>
        /// Some settings here override the designer, e.g. AutoWidth becomes true where
        /// InitializeComponent set false. Double-click expansion is turned off so that a
        /// double-click only opens the value dialog in TlTactics_MouseDoubleClick and does not also
        /// expand or collapse the node. RemoveControlEventHandler undoes these subscriptions.
        /// </summary>
        private void InitTreeList()
        {
            this.colStrategyEnable.OptionsFilter.AllowFilter = false;
            this.colStrategyEnable.OptionsColumn.AllowSort = false;
            this.colSelected.OptionsFilter.AllowFilter = false;
            this.colSelected.OptionsColumn.AllowSort = false;
            this.tlTactics.OptionsSelection.KeepSelectedOnClick = false;
            this.tlTactics.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            this.tlTactics.OptionsSelection.MultiSelect = true;
            this.tlTactics.OptionsView.AutoWidth = true;
            this.tlTactics.OptionsSelection.SelectNodesOnRightClick = false;
            this.tlTactics.OptionsMenu.EnableColumnMenu = false;
            this.tlTactics.CustomDrawColumnHeader += TlTactics_CustomDrawColumnHeader;
            this.tlTactics.FocusedNodeChanged += TlTactics_FocusedNodeChanged;
            this.tlTactics.SelectionChanged += TlTactics_SelectionChanged;
            this.tlTactics.MouseUp += TlTactics_MouseUp;
            this.tlTactics.MouseDoubleClick += TlTactics_MouseDoubleClick;
            this.tlTactics.OptionsBehavior.AllowExpandOnDblClick = false;
            this.tlTactics.CustomDrawNodeCell += TlTactics_CustomDrawNodeCell;
            this.itemCheckEditStrategyEnable.EditValueChanged += ItemCheckEditStrategyEnable_EditValueChanged;
            this.itemCheckEditSelected.EditValueChanged += RepositoryItemCheckEdit1_EditValueChanged;
            this.itemTextEditParamValue.EditValueChanged += ItemTextEditParamValue_EditValueChanged;
            this.itemTextEditParamValue.EditValueChanging += ItemTextEditParamValue_EditValueChanging;
            this.tlTactics.ShowingEditor += TlTactics_ShowingEditor;
            this.ViewModel.Tactics.CollectionChanged += Tactics_CollectionChanged;
            this.ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        /// <summary>
        /// Blanks check boxes in rows where they have no meaning: colSelected cells whose Tag is
        /// not a TacticBaseModel or whose strShow is empty, and colStrategyEnable cells whose Tag
        /// is not a TacticTreeItemModel. Setting Handled stops the default painting, so the cell
        /// shows no editor.
        /// </summary>
        private void TlTactics_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            if (e.Column == colSelected)
            {
                TacticBaseModel model = e.Node.Tag as TacticBaseModel;
                if (model == null || string.IsNullOrEmpty(model.strShow))
                {
                    e.Graphics.DrawLine(Pens.White, 0, 0, 0, 0);
                    e.Handled = true;
                }
            }
            else if (e.Column == colStrategyEnable)
            {
                TacticTreeItemModel model = e.Node.Tag as TacticTreeItemModel;
                if (model == null)
                {
                    e.Graphics.DrawLine(Pens.White, 0, 0, 0, 0);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Only the value column (treeListColumn4) on a TacticBaseModel row is handled; other cells
        /// return without cancelling and keep the normal editor rules. Rows with bEnableParam false
        /// cannot be edited. Otherwise the parameter kind picks a dialog, tested in this order so
        /// that the first matching branch wins: enum or date/datetime values, then symbol,
        /// industry, industry ID, and basic-data key. Each branch cancels the inline editor and
        /// writes the result to both the cell and model.strValue so that display and model match.
        /// Any other kind opens the plain text editor.
        /// </summary>
        private void TlTactics_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (this.tlTactics.FocusedNode == null ||
                !(this.tlTactics.FocusedNode.Tag is TacticBaseModel) ||
                this.tlTactics.FocusedColumn != this.treeListColumn4)
            {
                return;
            }
            TacticBaseModel model = (TacticBaseModel)tlTactics.FocusedNode.Tag;
            if (model == null || !model.bEnableParam)
            {
                e.Cancel = true;
                return;
            }
            CTacticsParameter parameter = model.TacticsParameterSelect.Parameter;
            // For example, a parameter with three enum values opens the pop-up setting dialog
            // listing them instead of a text box.
            if (parameter.GetEnumValues().Count > 0
                || CPatternItem.IsDefaultDateParam(parameter.DataType, parameter.Name)
                || CPatternItem.IsDefaultDateTimeParam(parameter.DataType, parameter.Name))
            {
                e.Cancel = true;
                var service = ServiceLocator.Current.GetInstance<IModuleService>();
                var result = service.ShowTacticParamPopSetting(model.TacticsParameterSelect.strTacticCode, model.strShow, parameter.DataType,
                    model.strNotes, model.strValue, parameter.GetEnumValues(), false);
                if (result.IsOk)
                {
                    this.tlTactics.FocusedNode.SetValue(treeListColumn4, result.Value);
                    model.strValue = result.Value;
                }
            }
            else if (CPatternItem.IsDefaultSymbolParam(parameter.DataType, parameter.Name, false))
            {
                e.Cancel = true; //不让进编辑，否则显示文本框
                // The goods picker returns its result later through InsertGoodsService_Inserted
                // rather than here.
                ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods, InsertGoodsService_Inserted,
                    true, true, true);
            }
            //添加行业类别
            else if (CPatternItem.IsDefaultIndustryParam(parameter.DataType, parameter.Name))
            {
                e.Cancel = true;
                var service = ServiceLocator.Current.GetInstance<IModuleService>();
                string strIndustryID;
                // GoodsCode mode is used here; the industry-ID branch below asks the same dialog
                // for board IDs.
                bool bSuccess = service.ShowQuotesTypesDialog(this.FindForm(), QuotesTypeResultMode.QuotesTypeResultMode_GoodsCode, model.strValue, out strIndustryID);
                if (bSuccess)
                {
                    this.tlTactics.FocusedNode.SetValue(treeListColumn4, strIndustryID);
                    model.strValue = strIndustryID;
                }
            }
            else if (CPatternItem.IsDefaultIndustryIDParam(parameter.DataType, parameter.Name))
            {
                e.Cancel = true;
                var service = ServiceLocator.Current.GetInstance<IModuleService>();
                string strIndustryID;
                bool bSuccess = service.ShowQuotesTypesDialog(this.FindForm(), QuotesTypeResultMode.QuotesTypeResultMode_BoardID, model.strValue, out strIndustryID);
                if (bSuccess)
                {
                    this.tlTactics.FocusedNode.SetValue(treeListColumn4, strIndustryID);
                    model.strValue = strIndustryID;
                }
            }
            else if (CPatternItem.IsDefaultBasicDataKeyParam(parameter.DataType, parameter.Name))
            {
                e.Cancel = true;
                var service = ServiceLocator.Current.GetInstance<IModuleService>();
                string strValue;
                bool bSuccess = service.ShowBasicDataSelectDialog(this.FindForm(), model.strValue, out strValue);
                if (bSuccess)
                {
                    this.tlTactics.FocusedNode.SetValue(treeListColumn4, strValue);
                    model.strValue = strValue;
                }
            }
        }

        //插入商品
        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            // Called back by the goods picker. Focus may have moved while the picker was open, so
            // the row, column and bEnableParam checks from TlTactics_ShowingEditor are repeated.
            // Only the first picked item is used: picking three goods writes the GoodsEx of the
            // first one.
            if (e.InsertGoodsItems == null || e.InsertGoodsItems.Count < 1)
            {
                return;
            }
            if (this.tlTactics.FocusedNode == null 
                || !(this.tlTactics.FocusedNode.Tag is TacticBaseModel) 
                || this.tlTactics.FocusedColumn != this.treeListColumn4)
            {
                return;
            }
            TacticBaseModel model = (TacticBaseModel)tlTactics.FocusedNode.Tag;
            if (model == null || !model.bEnableParam)
            {
                return;
            }
            CTacticsParameter parameter = model.TacticsParameterSelect.Parameter;
            string strResult = e.InsertGoodsItems.First().CodeID.GoodsEx;
            this.tlTactics.FocusedNode.SetValue(treeListColumn4, strResult);
            model.strValue = strResult;
        }

        //参数值双击进入文本设置
        private void TlTactics_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A left double-click anywhere on a TacticBaseModel row with bEnableParam opens the
            // pop-up setting dialog, whichever column was hit. The row comes from the hit test
            // rather than from the focused node, and OK writes the value to both the cell and
            // strValue.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            TreeList tList = sender as TreeList;
            var point = new Point(e.X, e.Y);
            TreeListHitInfo hitInfo = tList.CalcHitInfo(point);
            TreeListNode focusedNode = hitInfo.Node;
            if (focusedNode == null)
            {
                return;
            }
            TacticBaseModel model = focusedNode.Tag as TacticBaseModel;
            if (model == null || !model.bEnableParam)
            {
                return;
            }

            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            var result = service.ShowTacticParamPopSetting(model.TacticsParameterSelect.strTacticCode, model.strShow, model.TacticsParameterSelect.Parameter.DataType,
                    model.strNotes, model.strValue, model.TacticsParameterSelect.Parameter.GetEnumValues(), false);
            if (result.IsOk)
            {
                focusedNode.SetValue(treeListColumn4, result.Value);
                model.strValue = result.Value;
            }
        }

        /// <summary>
        /// Handles clicks on the two header check boxes. MouseUp fires for any left click in these
        /// columns, including clicks on cells, so the point is tested against the bounds stored
        /// when the header was drawn.
        /// </summary>
        private void TlTactics_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            TreeList tList = sender as TreeList;
            var point = new Point(e.X, e.Y);
            TreeListHitInfo hitInfo = tList.CalcHitInfo(point);
            if (hitInfo.Column == null)
            {
                return;
            }
            ColumnInfo columnInfo = tList.ViewInfo.ColumnsInfo[hitInfo.Column];
            if (columnInfo.Column == colSelected)
            {
                if (!checkColumnHeaderRect.Contains(point))
                {
                    return;
                }
                // Toggling AllSelect goes through the view model. The loops then copy each model's
                // bSelected back into the cells of root nodes and their direct children, so
                // whatever the view model changed becomes visible. Every such Tag must be a
                // TacticBaseModel here.
                ViewModel.AllSelect = !ViewModel.AllSelect;
                foreach (TreeListNode node in tList.Nodes)
                {
                    node.SetValue(colSelected, (node.Tag as TacticBaseModel).bSelected);
                    foreach (TreeListNode childNode in node.Nodes)
                    {
                        childNode.SetValue(colSelected, (childNode.Tag as TacticBaseModel).bSelected);
                    }
                }
            }
            else if (columnInfo.Column == colStrategyEnable)
            {
                if (!checkStrategyColumnHeaderRect.Contains(point))
                {
                    return;
                }
                // The strategy header first copies the toggled StrategyEnable of every root into
                // its cell. It then forces AllSelect to the same state, so enabling all strategies
                // also selects every row and disabling them clears the selection. Root Tags must
                // be TacticTreeItemModel here.
                ViewModel.StrategyAllSelect = !ViewModel.StrategyAllSelect;
                foreach (TreeListNode node in tList.Nodes)
                {
                    node.SetValue(colStrategyEnable, (node.Tag as TacticTreeItemModel).StrategyEnable);
                }
                ViewModel.AllSelect = ViewModel.StrategyAllSelect;
                foreach (TreeListNode node in tList.Nodes)
                {
                    node.SetValue(colSelected, (node.Tag as TacticBaseModel).bSelected);
                    foreach (TreeListNode childNode in node.Nodes)
                    {
                        childNode.SetValue(colSelected, (childNode.Tag as TacticBaseModel).bSelected);
                    }
                }
            }
        }

        /// <summary>
        /// Repaints the matching header so that its drawn check box follows the flag; other
        /// property names are ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string pName = e.PropertyName;
            switch (pName)
            {
                case "AllSelect":
                    tlTactics.InvalidateColumnHeader(colSelected);
                    break;
                case "StrategyAllSelect":
                    tlTactics.InvalidateColumnHeader(colStrategyEnable);
                    break;
            }
        }

        //树结点选中变化后
        private void TlTactics_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // A node without a Tag makes both check columns read-only. Otherwise the strategy
            // column becomes editable, and the select column becomes editable only when the model
            // has a non-empty strShow, matching the cells that TlTactics_CustomDrawNodeCell leaves
            // blank. CurrentTactic becomes null when the Tag is not a TacticBaseModel.
            if (ViewModel == null)
            {
                return;
            }
            if (e.Node == null || e.Node.Tag == null)
            {
                ViewModel.CurrentTactic = null;
                this.colStrategyEnable.OptionsColumn.AllowEdit = false;
                this.colSelected.OptionsColumn.AllowEdit = false;
            }
            else
            {
                ViewModel.CurrentTactic = e.Node.Tag as TacticBaseModel;
                this.colStrategyEnable.OptionsColumn.AllowEdit = true;
                this.colSelected.OptionsColumn.AllowEdit = ViewModel.CurrentTactic != null
                    && !string.IsNullOrEmpty(ViewModel.CurrentTactic.strShow);
            }
        }

        /// <summary>
        /// Rebuilds SelectedTactics from the tree selection, in selection order. A selected param
        /// row stands for its parent item, and htTemp records items reached through a child so that
        /// further children of the same item are skipped. For example, selecting two params of A
        /// and one of B gives [A, B]. Rows with neither a TacticTreeItemModel Tag nor such a parent
        /// are ignored.
        /// </summary>
        private void TlTactics_SelectionChanged(object sender, EventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            ViewModel.SelectedTactics.Clear();
            Dictionary<TacticTreeItemModel, bool> htTemp = new Dictionary<TacticTreeItemModel, bool>();
            for (int i = 0; i < this.tlTactics.Selection.Count; i++)
            {
                TreeListNode node = tlTactics.Selection[i];
                TacticTreeItemModel model;
                if (node.Tag == null || !(node.Tag is TacticTreeItemModel))
                {
                    model = node.ParentNode == null ? null : node.ParentNode.Tag as TacticTreeItemModel;
                    if (model == null)
                    {
                        continue;
                    }
                    if (!htTemp.ContainsKey(model))
                    {
                        htTemp.Add(model, true);
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    model = node.Tag as TacticTreeItemModel;
                }
                ViewModel.SelectedTactics.Add(model);
            }
        }

        /// <summary>
        /// Add creates a root node with the model as Tag and one child per Params entry, registers
        /// the root in htTacticTreeItem, and expands it only when model.Expand is set and it has
        /// children. Remove clears the node's Tag before detaching it, so handlers that test Tag
        /// treat it as empty. Reset empties both the tree and the map. Move repositions a root to
        /// NewStartingIndex. Replace notifications change no nodes.
        /// </summary>
        private void Tactics_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (TacticTreeItemModel model in e.NewItems)
                        {
                            TreeListNode node = tlTactics.AppendNode(ConvertToRowData(model), null, model);
                            for (int i = 0; i < model.Params.Count; i++)
                            {
                                TacticTreeParamModel paramObj = model.Params[i];
                                TreeListNode node1 = tlTactics.AppendNode(ConvertToRowData(paramObj), node, paramObj);
                            }
                            htTacticTreeItem.Add(model, node);
                            if (model.Expand && node.Nodes.Count > 0)
                            {
                                node.Expand(); //进来作为多选子项的不用展开
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (TacticTreeItemModel model in e.OldItems)
                        {
                            TreeListNode node;
                            if (htTacticTreeItem.TryGetValue(model, out node))
                            {
                                htTacticTreeItem.Remove(model);
                                node.Tag = null;
                                tlTactics.Nodes.Remove(node);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    tlTactics.ClearNodes();
                    htTacticTreeItem.Clear();
                    break;
                case NotifyCollectionChangedAction.Move:
                    {
                        foreach (TacticTreeItemModel model in e.OldItems)
                        {
                            TreeListNode node;
                            if (htTacticTreeItem.TryGetValue(model, out node))
                            {
                                tlTactics.MoveNode(node, node.ParentNode, false, e.NewStartingIndex);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills values in the order of the Columns collection, not in VisibleIndex order:
        /// StrategyEnable, Desc, Selected, ParamName, ParamNotes, ParamType, ParamValue. So strShow
        /// lands in ParamName and strValue in ParamValue even though ParamValue shows as the last
        /// column. Adding or reordering columns in the designer shifts this mapping.
        /// </summary>
        public object[] ConvertToRowData(TacticTreeItemModel obj)
        {
            object[] rowData = new object[this.tlTactics.Columns.Count];
            int i = 0;
            rowData[i++] = obj.StrategyEnable;
            rowData[i++] = obj.Desc;
            rowData[i++] = obj.bSelected;
            rowData[i++] = obj.strShow;
            rowData[i++] = obj.strNotes;
            rowData[i++] = obj.strType;
            rowData[i++] = obj.strValue;
            return rowData;
        }

        /// <summary>
        /// Param rows start at index 2, leaving StrategyEnable and Desc null, so a child row has no
        /// strategy flag or description; its strategy cell is also blanked by
        /// TlTactics_CustomDrawNodeCell.
        /// </summary>
        public object[] ConvertToRowData(TacticTreeParamModel obj)
        {
            object[] rowData = new object[this.tlTactics.Columns.Count];
            int i = 2;
            rowData[i++] = obj.bSelected;
            rowData[i++] = obj.strShow;
            rowData[i++] = obj.strNotes;
            rowData[i++] = obj.strType;
            rowData[i++] = obj.strValue;
            return rowData;
        }

        /// <summary>
        /// For the two check columns the default header is drawn first and the check box is drawn
        /// on top; Handled then stops DevExpress from painting the header again over it.
        /// </summary>
        private void TlTactics_CustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
        {
            if (e.Column == colSelected)
            {
                ObjectPainter.DrawObject(e.Cache, e.Painter, e.ObjectArgs);
                DrawCheckBox(e, ViewModel.AllSelect, false);
                e.Handled = true;
            }
            else if (e.Column == colStrategyEnable)
            {
                ObjectPainter.DrawObject(e.Cache, e.Painter, e.ObjectArgs);
                DrawCheckBox(e, ViewModel.StrategyAllSelect, true);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 画列头复选框, 并记下其区域供 TlTactics_MouseUp 判断点击
        /// </summary>
        private void DrawCheckBox(CustomDrawColumnHeaderEventArgs e, bool isChecked, bool isStrategy)
        {
            // Each header repaint refreshes the stored bounds, so after a column resize the hit
            // area follows on the next paint.
            Rectangle rect = e.DrawCheckBox(isChecked);
            if (isStrategy)
                checkStrategyColumnHeaderRect = rect;
            else
                checkColumnHeaderRect = rect;
        }

        /// <summary>
        /// Applies only to root rows. The new value is read from the active CheckEdit, stored in
        /// StrategyEnable, and passed with the model to StrategyCheckedCommand or
        /// StrategyUnCheckedCommand. UpdateParamSelected then copies the same value to the row's
        /// select cell and to all of its children.
        /// </summary>
        private void ItemCheckEditStrategyEnable_EditValueChanged(object sender, System.EventArgs e)
        {
            if (this.tlTactics.FocusedNode == null || !(this.tlTactics.FocusedNode.Tag is TacticTreeItemModel))
            {
                return;
            }
            TacticTreeItemModel model = this.tlTactics.FocusedNode.Tag as TacticTreeItemModel;
            DevExpress.XtraEditors.CheckEdit edit = sender as DevExpress.XtraEditors.CheckEdit;
            if (edit == null)
            {
                return;
            }
            if ((bool)edit.EditValue)
            {
                model.StrategyEnable = true;
                ViewModel.StrategyCheckedCommand.Execute(model);
                UpdateParamSelected(this.tlTactics.FocusedNode, true);
            }
            else
            {
                model.StrategyEnable = false;
                ViewModel.StrategyUnCheckedCommand.Execute(model);
                UpdateParamSelected(this.tlTactics.FocusedNode, false);
            }
        }

        /// <summary>
        /// Each call makes its own WinForms Timer that fires once after about 10 ms, on the UI
        /// thread, after the current edit event has returned. The tick stops and disposes the
        /// timer, writes the root's strategy and select cells and every direct child's select cell,
        /// then commits with EndCurrentEdit. The node and value are captured by the closure.
        /// </summary>
        private void UpdateParamSelected(TreeListNode treeListNode, bool selected)
        {
            // 为了减轻阻塞，并且解决BUG：如果不延时，treeListNode的值会只改变一部分，用Timer延时解决的
            Timer _timer = new Timer();
            _timer.Interval = 10;
            _timer.Tick += delegate (object obj, EventArgs ev)
            {
                _timer.Stop();
                _timer.Enabled = false;
                this.tlTactics.SetRowCellValue(treeListNode, this.colStrategyEnable, selected);
                this.tlTactics.SetRowCellValue(treeListNode, this.colSelected, selected);
                foreach (TreeListNode childNode in treeListNode.Nodes)
                {
                    this.tlTactics.SetRowCellValue(childNode, this.colSelected, selected);
                }
                this.tlTactics.EndCurrentEdit();
                _timer.Dispose();
            };
            _timer.Start();
        }

        /// <summary>
        /// Works for any TacticBaseModel row, root or param. bSelected is updated and
        /// CheckedCommand or UnCheckedCommand runs with a null parameter, so the command is not
        /// told which row changed.
        /// </summary>
        private void RepositoryItemCheckEdit1_EditValueChanged(object sender, System.EventArgs e)
        {
            if (this.tlTactics.FocusedNode == null || !(this.tlTactics.FocusedNode.Tag is TacticBaseModel))
            {
                return;
            }
            TacticBaseModel model = this.tlTactics.FocusedNode.Tag as TacticBaseModel;
            DevExpress.XtraEditors.CheckEdit edit = sender as DevExpress.XtraEditors.CheckEdit;
            if (edit == null)
            {
                return;
            }
            if ((bool)edit.EditValue)
            {
                model.bSelected = true;
                ViewModel.CheckedCommand.Execute(null);
            }
            else
            {
                model.bSelected = false;
                ViewModel.UnCheckedCommand.Execute(null);
            }
        }

        private void ItemTextEditParamValue_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {

        }

        /// <summary>
        /// Normalizes the typed text for the parameter's DataType with
        /// COptimizeParameter.GetValueWithDataType and stores the result in strValue. When
        /// normalization changes the text, it is written back to the editor; that assignment raises
        /// this handler again with the normalized text.
        /// </summary>
        private void ItemTextEditParamValue_EditValueChanged(object sender, System.EventArgs e)
        {
            if (this.tlTactics.FocusedNode == null || !(this.tlTactics.FocusedNode.Tag is TacticBaseModel))
            {
                return;
            }
            TacticBaseModel model = this.tlTactics.FocusedNode.Tag as TacticBaseModel;
            DevExpress.XtraEditors.TextEdit edit = sender as DevExpress.XtraEditors.TextEdit;
            if (edit == null)
            {
                return;
            }
            string strValue = COptimizeParameter.GetValueWithDataType(edit.EditValue as string, model.TacticsParameterSelect.Parameter.DataType);
            if (!strValue.Equals(edit.EditValue as string))
            {
                edit.EditValue = strValue;
            }
            model.strValue = strValue;
        }

        /// <summary>
        /// Reads ViewModel, so it has to run before Cleanup clears that property.
        /// </summary>
        private void RemoveControlEventHandler()
        {
            this.tlTactics.CustomDrawColumnHeader -= TlTactics_CustomDrawColumnHeader;
            this.tlTactics.FocusedNodeChanged -= TlTactics_FocusedNodeChanged;
            this.tlTactics.SelectionChanged -= TlTactics_SelectionChanged;
            this.tlTactics.MouseUp -= TlTactics_MouseUp;
            this.tlTactics.CustomDrawNodeCell -= TlTactics_CustomDrawNodeCell;
            this.itemCheckEditStrategyEnable.EditValueChanged -= ItemCheckEditStrategyEnable_EditValueChanged;
            this.itemCheckEditSelected.EditValueChanged -= RepositoryItemCheckEdit1_EditValueChanged;
            this.itemTextEditParamValue.EditValueChanged -= ItemTextEditParamValue_EditValueChanged;
            this.itemTextEditParamValue.EditValueChanging -= ItemTextEditParamValue_EditValueChanging;

            this.ViewModel.Tactics.CollectionChanged -= Tactics_CollectionChanged;
            this.ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }




        #endregion

        /// <summary>
        /// Set by the first Cleanup call; a second call returns at once instead of detaching
        /// handlers from a ViewModel that is already null.
        /// </summary>
        private bool m_unload;
        /// <summary>
        /// Order matters: base cleanup runs, then handlers are detached while ViewModel still
        /// exists, and only then is ViewModel dropped.
        /// </summary>
        public override void Cleanup()
        {
            if (this.m_unload == true)
                return;

            this.m_unload = true;

            base.Cleanup();

            this.RemoveControlEventHandler();

            ViewModel = null;
        }

        /// <summary>
        /// Set on the first OnLoad after base.OnLoad runs; later loads return early, and nothing
        /// else happens after the flag.
        /// </summary>
        private bool m_loaded;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this.m_loaded == true)
                return;

            this.m_loaded = true;




        }

    }
}
