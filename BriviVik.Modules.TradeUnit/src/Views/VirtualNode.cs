/*
 * Exposes a tree of trading-unit rows to a DevExpress TreeList in virtual mode, with each level
 * held in a BindingList. The TreeList pulls cell values and child lists through the
 * IVirtualTreeListData members, matching columns by FieldName, and writes edits back the same way.
 * Each ProjectNode carries its own Childs list, and those lists serve the nested levels through
 * the same interface. Inserting a node records the list as its Owner. Later property changes then
 * call ResetItem on that list, which raises a ListChanged event for just that row so bound views
 * can refresh it.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using CyvaNix.Common;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// One level of the tree. The same list type is both the root data source and every node's
    /// child collection.
    /// </summary>
    public class VirtualNode : BindingList<ProjectNode>, TreeList.IVirtualTreeListData
    {
        /// <summary>
        /// Add, Insert and AddNew on a BindingList all pass through InsertItem, so every node
        /// placed in this list gets its Owner set. It is set before the base call, so the node is
        /// already linked when the insert's ListChanged event fires.
        /// </summary>
        protected override void InsertItem(int index, ProjectNode item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
        }

        /// <summary>
        /// The TreeList calls this for each visible cell. A column's FieldName must equal the
        /// ProjectNode property name exactly, because the cases are built with nameof.
        /// </summary>
        void TreeList.IVirtualTreeListData.VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info)
        {
            ProjectNode node = info.Node as ProjectNode;

            switch (info.Column.FieldName)
            {
                case nameof(node.WorkSpace):
                    info.CellData = node.WorkSpace;
                    break;
                case nameof(node.TradeAccount):
                    info.CellData = node.TradeAccount;
                    break;
                case nameof(node.UnitName):
                    info.CellData = node.UnitName;
                    break;
                case nameof(node.GoodsCode):
                    info.CellData = node.GoodsCode;
                    break;
                case nameof(node.FormularDesc):
                    info.CellData = node.FormularDesc;
                    break;
                case nameof(node.Equity):
                    info.CellData = node.Equity;
                    break;
                case nameof(node.Rate):
                    info.CellData = node.Rate;
                    break;
                case nameof(node.DayProfit):
                    info.CellData = node.DayProfit;
                    break;
                case nameof(node.PositionProfit):
                    info.CellData = node.PositionProfit;
                    break;
                case nameof(node.WeekProfit):
                    info.CellData = node.WeekProfit;
                    break;
                case nameof(node.MonthProfit):
                    info.CellData = node.MonthProfit;
                    break;
                case nameof(node.TotalProfit):
                    info.CellData = node.TotalProfit;
                    break;
                case nameof(node.MaxRetreat):
                    info.CellData = node.MaxRetreat;
                    break;
                case nameof(node.BarEndTime):
                    info.CellData = node.BarEndTime;
                    break;
                case nameof(node.BarClose):
                    info.CellData = node.BarClose;
                    break;

                // Columns whose FieldName matches no property leave CellData unset, so they show
                // no value.
                default:
                    break;
            }
        }


        /// <summary>
        /// Hands the TreeList the node's own child list. An empty Childs list makes the node a
        /// leaf. Because Childs is another VirtualNode, the same three members answer for every
        /// depth.
        /// </summary>
        void TreeList.IVirtualTreeListData.VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info)
        {
            ProjectNode node = info.Node as ProjectNode;
            info.Children = node.Childs;
        }

        /// <summary>
        /// Called after an edit is committed. String fields are read with "as", so a non-string
        /// value is stored as null. Numeric fields unbox with a (double) cast, so the cell value
        /// must be a boxed double: a boxed int or decimal throws InvalidCastException.
        /// </summary>
        void TreeList.IVirtualTreeListData.VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info)
        {
            ProjectNode node = info.Node as ProjectNode;

            switch (info.Column.FieldName)
            {
                case nameof(node.WorkSpace):
                    node.WorkSpace = info.NewCellData as string;
                    break;
                case nameof(node.TradeAccount):
                    node.TradeAccount = info.NewCellData as string;
                    break;
                case nameof(node.UnitName):
                    node.UnitName = info.NewCellData as string;
                    break;
                case nameof(node.GoodsCode):
                    node.GoodsCode = info.NewCellData as string;
                    break;
                case nameof(node.FormularDesc):
                    node.FormularDesc = info.NewCellData as string;
                    break;
                case nameof(node.Equity):
                    node.Equity = (double)info.NewCellData;
                    break;
                case nameof(node.Rate):
                    node.Rate = (double)info.NewCellData;
                    break;
                case nameof(node.DayProfit):
                    node.DayProfit = (double)info.NewCellData;
                    break;
                case nameof(node.PositionProfit):
                    node.PositionProfit = (double)info.NewCellData;
                    break;
                case nameof(node.WeekProfit):
                    node.WeekProfit = (double)info.NewCellData;
                    break;
                case nameof(node.MonthProfit):
                    node.MonthProfit = (double)info.NewCellData;
                    break;
                case nameof(node.TotalProfit):
                    node.TotalProfit = (double)info.NewCellData;
                    break;
                case nameof(node.MaxRetreat):
                    node.MaxRetreat = (double)info.NewCellData;
                    break;
                case nameof(node.BarEndTime):
                    node.BarEndTime = info.NewCellData as string;
                    break;
                case nameof(node.BarClose):
                    node.BarClose = (double)info.NewCellData;
                    break;
                default:
                    break;


            }
        }
    }

    /// <summary>
    /// One row of the tree. Every property setter skips unchanged values and otherwise notifies the
    /// list that owns the row.
    /// </summary>
    public class ProjectNode
    {
        /// <summary>
        /// The list this node was inserted into. It stays null until InsertItem assigns it, so
        /// changes made before insertion raise no notification.
        /// </summary>
        VirtualNode owner = null;

        private string workSpace = string.Empty;
        private string tradeAccount = string.Empty;
        private string unitName = string.Empty;
        private string goodsCode = string.Empty;
        private string formulardesc = string.Empty;
        private double equity = 0;
        private double rate = 0;
        private double dayProfit = 0;
        private double positionProfit = 0;
        private double weekProfit = 0;
        private double monthProfit = 0;
        private double totalProfit = 0;
        private double maxRetreat = 0;
        private string barEndTime = string.Empty;
        private double barClose = 0;

        public VirtualNode Owner
        {
            set { owner = value; }
            get { return owner; }
        }

        /// <summary>
        /// Finds this node's position in its owner and calls ResetItem for that index. ResetItem
        /// raises a ListChanged event of type ItemChanged for that single row, so a bound grid
        /// redraws the row and not the whole list.
        /// </summary>
        private void OnChange()
        {
            if (owner == null)
                return;
            var index = owner.IndexOf(this);
            owner.ResetItem(index);
        }

        /// <summary>
        /// Each node starts with its own empty child list. Nodes added to it get that child list as
        /// their Owner, so a change in a child notifies the child list and not this node's list.
        /// </summary>
        public VirtualNode Childs { get; private set; } = new VirtualNode();

        public string WorkSpace
        {
            get { return workSpace; }
            set
            {
                // Plain string equality. Assigning the same text again neither stores nor
                // notifies, which avoids redundant ResetItem calls during bulk updates.
                if (workSpace == value)
                    return;
                workSpace = value;
                OnChange();
            }
        }

        public string TradeAccount
        {
            get { return tradeAccount; }
            set
            {
                if (tradeAccount == value)
                    return;
                tradeAccount = value;
                OnChange();
            }
        }

        public string UnitName
        {
            get { return unitName; }
            set
            {
                if (unitName == value)
                    return;
                unitName = value;
                OnChange();
            }
        }

        public string GoodsCode
        {
            get { return goodsCode; }
            set
            {
                if (goodsCode == value)
                    return;
                goodsCode = value;
                OnChange();
            }
        }

        public string FormularDesc
        {
            get { return formulardesc; }
            set
            {
                if (formulardesc == value)
                    return;
                formulardesc = value;
                OnChange();
            }
        }

        public double Equity
        {
            get { return equity; }
            set
            {
                // The setter returns before storing when NormalCommon.IsZero accepts the
                // difference with tolerance 1e-6, so the old value is kept as well as the event
                // being skipped. For example, if differences under 1e-6 count as zero, setting
                // 100.0 to 100.0000005 leaves 100.0 stored. The other numeric setters follow the
                // same rule.
                if (NormalCommon.IsZero(equity - value, 1e-6))
                    return;
                equity = value;
                OnChange();
            }
        }
        public double Rate
        {
            get { return rate; }
            set
            {
                if (NormalCommon.IsZero(rate - value, 1e-6))
                    return;
                rate = value;
                OnChange();
            }
        }
        public double DayProfit
        {
            get { return dayProfit; }
            set
            {
                if (NormalCommon.IsZero(dayProfit - value, 1e-6))
                    return;
                dayProfit = value;
                OnChange();
            }
        }
        
        public double PositionProfit
        {
            get { return positionProfit; }
            set
            {
                if (NormalCommon.IsZero(positionProfit - value, 1e-6))
                    return;
                positionProfit = value;
                OnChange();
            }
        }

        public double WeekProfit
        {
            get { return weekProfit; }
            set
            {
                if (NormalCommon.IsZero(weekProfit - value, 1e-6))
                    return;
                weekProfit = value;
                OnChange();
            }
        }

        public double MonthProfit
        {
            get { return monthProfit; }
            set
            {
                if (NormalCommon.IsZero(monthProfit - value, 1e-6))
                    return;
                monthProfit = value;
                OnChange();
            }
        }

        public double TotalProfit
        {
            get { return totalProfit; }
            set
            {
                if (NormalCommon.IsZero(totalProfit - value, 1e-6))
                    return;
                totalProfit = value;
                OnChange();
            }
        }

        public double MaxRetreat
        {
            get { return maxRetreat; }
            set
            {
                if (NormalCommon.IsZero(maxRetreat - value, 1e-6))
                    return;
                maxRetreat = value;
                OnChange();
            }
        }

        public string BarEndTime
        {
            get { return barEndTime; }
            set
            {
                // This setter has no equality check, so every assignment calls OnChange, even when
                // the same timestamp string is assigned again.
                barEndTime = value;
                OnChange();
            }
        }

        public double BarClose
        {
            get { return barClose; }
            set
            {
                // Uses the same 1e-6 tolerance as the other numeric setters. A close price that
                // differs only within that band is not stored.
                if (NormalCommon.IsZero(barClose - value, 1e-6))
                    return;
                barClose = value;
                OnChange();
            }
        }
    }
}
