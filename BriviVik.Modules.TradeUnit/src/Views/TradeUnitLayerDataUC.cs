/*
 * Shows trade units and their goods rows as a two-level tree that mirrors the view model's
 * TradeUnits collection. The constructor resolves the view model through the service locator and
 * then, outside design mode, wires the tree list events and subscribes to CollectionChanged. An
 * added unit becomes a root node with one child per entry in its Layers, and htTacticTreeItem
 * records the root so later Remove and Move notifications can find it. Focus and selection changes
 * are written back to CurrentTradeUnit and SelectedTradeUnits, and profit cells and footers are
 * coloured red when positive and green when negative. Cleanup unhooks the method handlers once and
 * drops the view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using DevExpress.XtraTreeList;
using BriviVik.Modules.Common.Forms;
using DevExpress.XtraTreeList.Nodes;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class TradeUnitLayerDataUC : BaseUserControl
    {
        public TradeUnitLayerDataViewModel ViewModel { get; private set; }
        /// <summary>
        /// Maps each top-level unit to its root node. It is filled on Add, read on Remove and Move,
        /// and cleared on Reset; child goods rows are not tracked here.
        /// </summary>
        private Dictionary<LayerDataTreeUnitModel, TreeListNode> htTacticTreeItem = new Dictionary<LayerDataTreeUnitModel, TreeListNode>();
        public TradeUnitLayerDataUC()
        {
            InitializeComponent();
            // The view model must exist before LoadControls runs, because InitTreeList subscribes
            // to ViewModel.TradeUnits.
            ViewModel = ServiceLocator.Current.GetInstance<TradeUnitLayerDataViewModel>();
            this.LoadControls();
        }

        private void BindData()
        {
            this.InitTreeList();

        }

        private void LoadControls()
        {
            if (!this.DesignMode)
            {
                this.BindData();
            }

        }

        private void InitTreeList()
        {
            // Paints the blank area below the last row. It draws one light-gray vertical line per
            // column, one pixel left of the column's edge, and stops at the first column that
            // starts past the area's right edge. Handled = true replaces the default painting.
            this.tlSpace.CustomDrawEmptyArea += (sender, e) =>
            {
                TreeList tl = sender as TreeList;
                int yLine = e.EmptyRows.Y;
                int rightX = e.EmptyRows.X + e.EmptyRows.Width;
                int bottomY = e.EmptyRows.Height + e.EmptyRows.Y;
                Pen pen = Pens.LightGray;
                foreach (var col in tl.ViewInfo.ColumnsInfo.Columns)
                {
                    int x = col.Bounds.X - 1;
                    if (x > rightX)
                    {
                        break;
                    }
                    e.Cache.Graphics.DrawLine(pen, x, yLine, x, bottomY);
                }
                e.Handled = true;
            };
            
            // Several whole rows can be selected at once, and a right click leaves the current
            // selection unchanged.
            tlSpace.OptionsSelection.KeepSelectedOnClick = false;
            tlSpace.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            tlSpace.OptionsSelection.MultiSelect = true;
            tlSpace.OptionsSelection.SelectNodesOnRightClick = false;
            tlSpace.OptionsMenu.EnableColumnMenu = false;
            this.tlSpace.FocusedNodeChanged += this.TlTactics_FocusedNodeChanged;
            this.tlSpace.SelectionChanged += this.TlTactics_SelectionChanged;
            // Only units added after this subscription get nodes; anything already in TradeUnits
            // at this point is not drawn.
            this.ViewModel.TradeUnits.CollectionChanged += this.Tactics_CollectionChanged;

            // TodayProfit and PositionProfit stay in the default colour when IsZero accepts them
            // within 0.01, and TotalProfit within 0.0001, which is 0.01% at its P2 format.
            // Otherwise positive values are red and negative ones green, so -3.5 turns green and
            // 0.004 stays default. The casts need each cell to hold a boxed double.
            tlSpace.NodeCellStyle += (sender, e) =>
                {
                    switch (e.Column.FieldName)
                    {
                        case "BaseAccountTotalLong":
                        case "BaseAccountTotalShort":
                            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                            break;
                        case "TodayProfit":
                        case "PositionProfit":
                            double dy = (double)e.Node.GetValue(e.Column.AbsoluteIndex);
                            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                            if (CyvaNix.Common.NormalCommon.IsZero(dy, 0.01))
                            {
                            }
                            else if (dy > 0)
                            {
                                e.Appearance.ForeColor = Color.Red;
                            }
                            else
                            {
                                e.Appearance.ForeColor = Color.Green;
                            }
                            break;
                        case "TotalProfit":
                            double qj = (double)e.Node.GetValue(e.Column.AbsoluteIndex);
                            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                            if (CyvaNix.Common.NormalCommon.IsZero(qj, 0.0001))
                            {
                            }
                            else if (qj > 0)
                            {
                                e.Appearance.ForeColor = Color.Red;
                            }
                            else
                            {
                                e.Appearance.ForeColor = Color.Green;
                            }
                            break;
                    }
                };

            // Footer sums arrive as formatted text, so the colour is chosen by parsing that text
            // back, and text that fails to parse counts as 0 and keeps the default colour.
            // TotalProfit's footer uses {0:P2}, so the % sign is stripped first and the value is
            // compared in percent units: a sum of 0.1234 shows "12.34%" and parses as 12.34.
            tlSpace.CustomDrawFooterCell += (sender, e) =>
            {
                switch (e.Column.FieldName)
                {
                    case "TodayProfit":
                    case "PositionProfit":
                        double dym = 0;
                        if (!double.TryParse(e.Text, out dym))
                            dym = 0;
                        if (!CyvaNix.Common.NormalCommon.IsZero(dym, 0.01))
                        {
                            if (dym > 0)
                                e.Appearance.ForeColor = Color.Red;
                            else
                                e.Appearance.ForeColor = Color.Green;
                        }
                        break;
                    case "TotalProfit":
                        double qjm = 0;
                        if (!double.TryParse(e.Text.Replace("%",""), out qjm))
                            qjm = 0;
                        if (!CyvaNix.Common.NormalCommon.IsZero(qjm, 0.01))
                        {
                            if (qjm > 0)
                                e.Appearance.ForeColor = Color.Red;
                            else
                                e.Appearance.ForeColor = Color.Green;
                        }
                        break;
                }
            };
        }

        #region 树形表格事件处理
        /// <summary>
        /// The focused row's Tag, whether a root unit or a child goods entry, becomes
        /// CurrentTradeUnit.
        /// </summary>
        private void TlTactics_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            // Tag is null for a row whose unit was removed, because the Remove branch clears it.
            if (e.Node == null || e.Node.Tag == null)
            {
                this.ViewModel.CurrentTradeUnit = null;
            }
            else
            {
                this.ViewModel.CurrentTradeUnit = e.Node.Tag as LayerDataTreeGoodsModel;
            }

        }

        /// <summary>
        /// Rebuilds SelectedTradeUnits as the distinct units behind the selected rows, keeping the
        /// order of the selection. A child row counts as its parent's unit, so selecting unit A's
        /// root row and two of its goods rows yields just [A].
        /// </summary>
        private void TlTactics_SelectionChanged(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            this.ViewModel.SelectedTradeUnits.Clear();

            Dictionary<LayerDataTreeUnitModel, bool> htSelected = new Dictionary<LayerDataTreeUnitModel, bool>();
            for (int i = 0; i < this.tlSpace.Selection.Count; i++)
            {
                TreeListNode node = this.tlSpace.Selection[i];
                LayerDataTreeUnitModel unit;
                //防止重复
                if (node.Tag == null || !(node.Tag is LayerDataTreeUnitModel))
                {
                    unit = node.ParentNode.Tag as LayerDataTreeUnitModel;
                    if (htSelected.ContainsKey(unit))
                    {
                        continue;
                    }
                    else
                    {
                        htSelected.Add(unit, true);
                    }
                }
                else
                {
                    unit = node.Tag as LayerDataTreeUnitModel;
                    if (htSelected.ContainsKey(unit))
                    {
                        continue;
                    }
                    htSelected.Add(unit, true);
                }
                this.ViewModel.SelectedTradeUnits.Add(unit);
            }
        }

        #endregion
        #region 交易策略事件处理
        /// <summary>
        /// Keeps the tree in step with TradeUnits. Replace is ignored, so replaced items keep their
        /// old rows.
        /// </summary>
        void Tactics_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (LayerDataTreeUnitModel i in e.NewItems)
                    {
                        // The root row's Tag is the unit itself, and each child's Tag is its goods
                        // entry; the handlers above depend on this.
                        TreeListNode node = this.tlSpace.AppendNode(this.ConvertToRowData(i), null, i);
                        int count = i.Layers.Count;
                        for (int j = 0; j < count; j++)
                        {
                            LayerDataTreeGoodsModel obj = i.Layers[j];
                            this.tlSpace.AppendNode(this.ConvertToRowData(obj), node, obj);
                        }
                        this.htTacticTreeItem.Add(i, node);

                        // The root is expanded only when the unit asks for it and has at least one
                        // child row.
                        if (i.Expand)
                        {
                            if (node.Nodes.Count > 0)
                            {
                                node.Expand();
                            }
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (LayerDataTreeUnitModel item in e.OldItems)
                    {
                        TreeListNode node;
                        if (this.htTacticTreeItem.TryGetValue(item, out node))
                        {
                            this.htTacticTreeItem.Remove(item);
                            // The Tag is cleared before the node leaves the tree, so any handler
                            // that reads it during removal treats the row as empty.
                            node.Tag = null;
                            this.tlSpace.Nodes.Remove(node);
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    this.tlSpace.ClearNodes();
                    this.htTacticTreeItem.Clear();
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    foreach (LayerDataTreeUnitModel item in e.OldItems)
                    {
                        TreeListNode node;
                        if (this.htTacticTreeItem.TryGetValue(item, out node))
                        {
                            // Root nodes have a null ParentNode, so this reorders the node among
                            // the top-level rows to NewStartingIndex.
                            this.tlSpace.MoveNode(node, node.ParentNode, false, e.NewStartingIndex);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Array indices follow the order in which the columns were added to tlSpace.Columns, not
        /// their VisibleIndex. For example, BaseAccountTotalShort is at 7 and BaseAccountRatio at
        /// 8. Indices 0 to 11 are used, so the tree needs at least 12 columns.
        /// </summary>
        public object[] ConvertToRowData(LayerDataTreeUnitModel obj)
        {
            object[] value = new object[this.tlSpace.Columns.Count];
            value[0] = obj.Seq;
            value[1] = obj.GroupName;
            value[2] = obj.UnitName;
            value[3] = obj.GoodsCode;
            value[4] = obj.GoodsAbbr;
            value[5] = obj.TermDesc;
            value[6] = obj.BaseAccountTotalLong;
            value[7] = obj.BaseAccountTotalShort;
            value[8] = obj.BaseAccountRatio;
            value[9] = obj.TodayProfit;
            value[10] = obj.PositionProfit;
            value[11] = obj.TotalProfit;
            return value;
        }

        /// <summary>
        /// Child rows leave indices 0 to 2 (Seq, GroupName, UnitName) null, so those cells show
        /// blank under their unit.
        /// </summary>
        public object[] ConvertToRowData(LayerDataTreeGoodsModel obj)
        {
            object[] value = new object[this.tlSpace.Columns.Count];
            value[3] = obj.GoodsCode;
            value[4] = obj.GoodsAbbr;
            value[5] = obj.TermDesc;
            value[6] = obj.BaseAccountTotalLong;
            value[7] = obj.BaseAccountTotalShort;
            value[8] = obj.BaseAccountRatio;
            value[9] = obj.TodayProfit;
            value[10] = obj.PositionProfit;
            value[11] = obj.TotalProfit;
            return value;
        }

        #endregion

        /// <summary>
        /// ViewModel must still be set here, because its collection is dereferenced to unsubscribe.
        /// </summary>
        private void RemoveControlEventHandler()
        {
            this.tlSpace.FocusedNodeChanged -= this.TlTactics_FocusedNodeChanged;
            this.tlSpace.SelectionChanged -= this.TlTactics_SelectionChanged;
            this.ViewModel.TradeUnits.CollectionChanged -= this.Tactics_CollectionChanged;
        }

    

    
        /// <summary>
        /// These flags make the first-load path and Cleanup each run at most once.
        /// </summary>
        bool m_unload = false;
        bool m_loaded = false;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_loaded)
               return;
            var f = FindForm();
            this.m_loaded = true;
        }

        /// <summary>
        /// Handlers are removed before ViewModel is nulled, since RemoveControlEventHandler reads
        /// it. Any later event finds ViewModel null and returns early.
        /// </summary>
        public override void Cleanup()
        {
            if (m_unload)
               return;
            m_unload = true;
            base.Cleanup();

            RemoveControlEventHandler();

            this.ViewModel = null;
        }
    }
}
