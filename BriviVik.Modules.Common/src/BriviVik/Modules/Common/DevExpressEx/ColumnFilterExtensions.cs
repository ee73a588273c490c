/*
 * Builds right-click filter menus for DevExpress grid views and tree lists, and carries out the
 * filter actions those menus offer. A column takes part only when its Tag holds a
 * TBColumnFilterCondition. Each action marks that tag as running, then applies a filter to the
 * control locally or sends a CellFilterMessage or RowFilterMessage through the MVVM Messenger.
 * Local filters replace the whole ActiveFilter with one column criterion and then refresh the
 * control. AddFilter can wait until the control has loaded, keeping the pending subscription in
 * the shared static dictionary keyed by the control.
 */
using DevExpress.Mvvm;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using BriviVik.Common.Interface;

namespace BriviVik.Modules.Common.DevExpressEx
{
    /// <summary>
    /// Static extension methods for GridView and TreeList. The running flag on a column's
    /// TBColumnFilterCondition is the state that links the menu builders, the filter handlers and
    /// the ClearCellFilter methods.
    /// </summary>
    public static class ColumnFilterExtensions
    {
        /// <summary>
        /// Pending deferred filters, keyed by the GridView or TreeList instance. A later AddFilter
        /// call for the same control disposes the earlier entry and replaces it, so at most one
        /// deferred filter per control is kept here.
        /// </summary>
        private static readonly Dictionary<object, IDisposable> loads = new Dictionary<object, IDisposable>();

        /// <summary>
        /// Appends filter items to popupMenu for the focused cell. It always considers a clear item
        /// first, then adds a submenu for the focused column if that column is filterable. Each
        /// item's click handler captures gridView and the flags as passed at build time, so the
        /// flags have no effect on items that are already built.
        /// </summary>
        public static void LoadFilterFocusedCellContextMenu(this GridView gridView, PopupMenu popupMenu
            , bool isHostory, bool isHavePatternFilter = false, bool fromPosition = false)
        {
            // True when any column's filter tag is still marked running. This lets the clear item
            // show even when a filter was sent by message and never reached ActiveFilter.
            bool isRuning = false;
            foreach (GridColumn column in gridView.Columns)
            {
                if (column.Tag != null)
                {
                    if ((column.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter && filter.IsRuning)
                    {
                        isRuning = true;
                        break;
                    }
                }
            }
            // The clear item is added when a tag is running or the grid's own ActiveFilter is
            // non-empty. Otherwise the menu has no clear entry.
            if (isRuning || (gridView.ActiveFilter != null && !gridView.ActiveFilter.IsEmpty))
            {
                BarButtonItem bsiFilterFocusedCell = new BarButtonItem() { Name = "bsiClearCellFilter", Caption = "清除单元过滤" };
                popupMenu.ItemLinks.Add(bsiFilterFocusedCell);
                bsiFilterFocusedCell.ItemClick += (o, e) =>
                {
                    // Sends a clear CellFilterMessage for this page. The grid's ActiveFilter is
                    // not touched here.
                    gridView.HandleClearCellFilterCondition(isHostory);
                    // Only the view named "gridViewPositionList", when built with
                    // isHavePatternFilter, also sends a RowFilterMessage with IsClear set. This
                    // clears the multi-column filter as well.
                    if (string.Compare(gridView.Name, "gridViewPositionList") == 0
                        && isHavePatternFilter)
                    {
                        Messenger.Default.Send(new DalnoTia.Modules.Entities.Account.RowFilterMessage
                        {
                            IsClear = true
                        });
                    }
                };
            }
            // The submenu requires a focused column whose tag is a TBColumnFilterCondition with
            // EnableFilter set.
            if (gridView.FocusedColumn != null && gridView.FocusedColumn.Tag != null)
            {
                if (gridView.FocusedColumn.Tag as TBColumnFilterCondition is TBColumnFilterCondition filter && filter.EnableFilter)
                {
                    // The submenu is created before the branch below, but it is added to popupMenu
                    // only on the paths that call ItemLinks.Add.
                    BarSubItem bsiFilterFocusedCell = new BarSubItem() { Name = "bsiFilterFocusedCell", Caption = $"过滤选中单元({gridView.FocusedColumn.Caption})" };
                    // The "StrategySource" column gets only multi-column items. If
                    // isHavePatternFilter is false, the submenu is never attached and the method
                    // returns, so the column gets no filter entries at all.
                    if (string.Compare(gridView.FocusedColumn.FieldName, "StrategySource") == 0)
                    {
                        if (isHavePatternFilter)
                        {
                            popupMenu.ItemLinks.Add(bsiFilterFocusedCell);
                            BarButtonItem bbiFilterCellConditionEq = new BarButtonItem() { Name = "bbiFilterCellConditionEq", Caption = "等于(仅模式)" };
                            bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionEq);
                            bbiFilterCellConditionEq.ItemClick += (o, e) =>
                            {
                                // Each pair maps a grid column (Item1) to the field name written
                                // into the message (Item2). For every selected row, this filters
                                // on the row's TradeId and Code values under AccountDesc and
                                // GoodsCode.
                                gridView.HandleMultiColumnFilterConditionEq(isHostory
                                    , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.Pattern
                                    , new List<Tuple<string, string>>
                                    {
                                    new Tuple<string, string>("TradeId","AccountDesc")
                                    , new Tuple<string, string>("Code","GoodsCode")
                                    });
                                // After the multi-column filter is sent, the module service is
                                // called with arguments 0 and 1. The single-column items below use
                                // 0 and 0, and only when isHavePatternFilter and fromPosition are
                                // both set.
                                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().ActiveOnAccountPage(0, 1);
                            };

                            BarButtonItem bbiFilterCellConditionNeq = new BarButtonItem() { Name = "bbiFilterCellConditionNeq", Caption = "不等于(仅模式)" };
                            bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionNeq);
                            bbiFilterCellConditionNeq.ItemClick += (o, e) =>
                            {
                                gridView.HandleMultiColumnFilterConditionNeq(isHostory
                                    , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.Pattern
                                    , new List<Tuple<string, string>>
                                    {
                                    new Tuple<string, string>("TradeId","AccountDesc")
                                    , new Tuple<string, string>("Code","GoodsCode")
                                    });
                                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().ActiveOnAccountPage(0, 1);
                            };
                        }
                        // This return skips the unrestricted Eq/Neq items and the numeric items,
                        // so "StrategySource" never gets them.
                        return;
                    }
                    else
                    {
                        // For every other filterable column, the submenu gets two items scoped to
                        // ECellFilterOpearateObject.Order first, then the unrestricted items
                        // below.
                        popupMenu.ItemLinks.Add(bsiFilterFocusedCell);
                        BarButtonItem bbiFilterCellConditionEq = new BarButtonItem() { Name = "bbiFilterCellConditionEq", Caption = "等于(仅委托)" };
                        bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionEq);
                        bbiFilterCellConditionEq.ItemClick += (o, e) =>
                        {
                            gridView.HandleFocusedColumnFilterConditionEq(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.Order);
                            // The page switch happens only for grids built with both
                            // isHavePatternFilter and fromPosition. Otherwise the filter is
                            // applied or sent and nothing else happens.
                            if (isHavePatternFilter && fromPosition)
                            {
                                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().ActiveOnAccountPage(0, 0);
                            }
                        };

                        BarButtonItem bbiFilterCellConditionNeq = new BarButtonItem() { Name = "bbiFilterCellConditionNeq", Caption = "不等于(仅委托)" };
                        bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionNeq);
                        bbiFilterCellConditionNeq.ItemClick += (o, e) =>
                        {
                            gridView.HandleFocusedColumnFilterConditionNeq(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.Order);
                            if (isHavePatternFilter && fromPosition)
                            {
                                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().ActiveOnAccountPage(0, 0);
                            }
                        };
                    }

                    // The same Eq/Neq actions scoped to ECellFilterOpearateObject.All. Their Name
                    // values repeat those of the Order-scoped items.
                    BarButtonItem bbiFilterCellConditionEq_ = new BarButtonItem() { Name = "bbiFilterCellConditionEq", Caption = "等于" };
                    bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionEq_);
                    bbiFilterCellConditionEq_.ItemClick += (o, e) =>
                    {
                        gridView.HandleFocusedColumnFilterConditionEq(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.All);
                        if (isHavePatternFilter && fromPosition)
                        {
                            Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().ActiveOnAccountPage(0, 0);
                        }
                    };

                    BarButtonItem bbiFilterCellConditionNeq_ = new BarButtonItem() { Name = "bbiFilterCellConditionNeq", Caption = "不等于" };
                    bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionNeq_);
                    bbiFilterCellConditionNeq_.ItemClick += (o, e) =>
                    {
                        gridView.HandleFocusedColumnFilterConditionNeq(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.All);
                        if (isHavePatternFilter && fromPosition)
                        {
                            Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().ActiveOnAccountPage(0, 0);
                        }
                    };
                    // Only Numberic columns get greater-than and less-than items, in both Order
                    // and All scope. Date and String columns keep just the equality items. These
                    // handlers do no page switch.
                    switch (filter.FilterType)
                    {
                        case ETBFilterColumnType.Date:
                            break;
                        case ETBFilterColumnType.Numberic:
                            BarButtonItem bbiFilterCellConditionGt = new BarButtonItem() { Name = "bbiFilterCellConditionGt", Caption = "大于(仅委托)" };
                            bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionGt);
                            bbiFilterCellConditionGt.ItemClick += (o, e) =>
                            {
                                gridView.HandleFocusedColumnFilterConditionGt(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.Order);
                            };

                            BarButtonItem bbiFilterCellConditionLt = new BarButtonItem() { Name = "bbiFilterCellConditionLt", Caption = "小于(仅委托)" };
                            bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionLt);
                            bbiFilterCellConditionLt.ItemClick += (o, e) =>
                            {
                                gridView.HandleFocusedColumnFilterConditionLt(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.Order);
                            };

                            BarButtonItem bbiFilterCellConditionGt_ = new BarButtonItem() { Name = "bbiFilterCellConditionGt", Caption = "大于" };
                            bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionGt_);
                            bbiFilterCellConditionGt_.ItemClick += (o, e) =>
                            {
                                gridView.HandleFocusedColumnFilterConditionGt(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.All);
                            };

                            BarButtonItem bbiFilterCellConditionLt_ = new BarButtonItem() { Name = "bbiFilterCellConditionLt", Caption = "小于" };
                            bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionLt_);
                            bbiFilterCellConditionLt_.ItemClick += (o, e) =>
                            {
                                gridView.HandleFocusedColumnFilterConditionLt(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.All);
                            };
                            break;
                        case ETBFilterColumnType.String:
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #region  组合过滤
        /// <summary>
        /// Sends one RowFilterMessage built from several columns of every selected row. Each
        /// selected row becomes a MultiCellFilterMessage holding one CellFilterMessage per mapped
        /// column.
        /// </summary>
        public static void HandleMultiColumnFilterConditionEq(this GridView gridView, bool isHostory
            , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject filterOpearateObject, List<Tuple<string, string>> fieldNames)
        {
            // Same guard as the single-column handlers: a focused column with a
            // TBColumnFilterCondition tag is required, and that tag is the one marked running.
            if (gridView.FocusedColumn == null || gridView.FocusedColumn.Tag == null)
            {
                return;
            }
            if (!((gridView.FocusedColumn.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter))
            {
                return;
            }

            // Each entry holds the grid column to read, the compare mode, and the field name to
            // put in the message. The list is sized to fieldNames.Count.
            List<Tuple<GridColumn, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode, string>> filterGridColumns
                = new List<Tuple<GridColumn, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode, string>>(fieldNames.Count);
            foreach (var fieldName in fieldNames)
            {
                // Columns are matched by exact, case-sensitive FieldName. If any mapped column is
                // missing, the method returns before marking the tag running, and no message is
                // sent.
                var column = gridView.Columns.FirstOrDefault(c => string.Compare(c.FieldName, fieldName.Item1) == 0);
                if (column == null)
                {
                    return;
                }
                else
                {
                    // TradeId values are compared with Contains and all other fields with EQ. With
                    // the menu's mapping this gives AccountDesc Contains plus GoodsCode EQ.
                    if (string.Compare(fieldName.Item1, "TradeId") == 0)
                    {
                        filterGridColumns.Add(new Tuple<GridColumn, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode, string>(column, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.Contains, fieldName.Item2));
                    }
                    else
                    {
                        filterGridColumns.Add(new Tuple<GridColumn, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode, string>(column, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.EQ, fieldName.Item2));
                    }
                }
            }

            // The tag is marked running before the message is built, so the next menu shows the
            // clear item.
            filter.IsRuning = true;
            var message = new DalnoTia.Modules.Entities.Account.RowFilterMessage();
            // Example: two selected rows with the two-pair mapping give two RowFilters, each
            // holding two CellFilters. Each CellFilter carries that row's display text both as
            // FilterText and as the single entry of FilterTextList.
            foreach (int row in gridView.GetSelectedRows())
            {
                DalnoTia.Modules.Entities.Account.MultiCellFilterMessage rowFilter = new DalnoTia.Modules.Entities.Account.MultiCellFilterMessage();
                message.RowFilters.Add(rowFilter);
                foreach (var column in filterGridColumns)
                {
                    // Display text is used instead of the raw cell value, so any formatting
                    // applied by the grid becomes part of the filter value.
                    var filterData = gridView.GetRowCellDisplayText(row, column.Item1);
                    var cellFilter = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
                    {
                        PageCode = gridView.PageCode(),
                        IsHistory = isHostory,
                        FieldName = column.Item3,
                        FilterCompareMode = column.Item2,
                        FilterText = filterData,
                        FilterTextList = new List<string> { filterData },
                        FilterObject = filterOpearateObject
                    };
                    rowFilter.CellFilters.Add(cellFilter);
                }
            }

            // The message is sent only when the focused column is "StrategySource". From any other
            // column the tag is still marked running, but nothing is sent.
            switch (gridView.FocusedColumn.FieldName)
            {
                case "StrategySource":
                    Messenger.Default.Send(message);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Same construction as HandleMultiColumnFilterConditionEq, except that the outer message
        /// has IsNeq set.
        /// </summary>
        public static void HandleMultiColumnFilterConditionNeq(this GridView gridView, bool isHostory
            , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject filterOpearateObject, List<Tuple<string, string>> fieldNames)
        {
            if (gridView.FocusedColumn == null || gridView.FocusedColumn.Tag == null)
            {
                return;
            }
            if (!((gridView.FocusedColumn.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter))
            {
                return;
            }

            List<Tuple<GridColumn, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode, string>> filterGridColumns
                = new List<Tuple<GridColumn, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode, string>>(fieldNames.Count);
            foreach (var fieldName in fieldNames)
            {
                var column = gridView.Columns.FirstOrDefault(c => string.Compare(c.FieldName, fieldName.Item1) == 0);
                if (column == null)
                {
                    return;
                }
                else
                {
                    if (string.Compare(fieldName.Item1, "TradeId") == 0)
                    {
                        filterGridColumns.Add(new Tuple<GridColumn, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode, string>(column, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.Contains, fieldName.Item2));
                    }
                    else
                    {
                        filterGridColumns.Add(new Tuple<GridColumn, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode, string>(column, DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.EQ, fieldName.Item2));
                    }
                }
            }

            filter.IsRuning = true;
            // Negation is carried only by IsNeq on the RowFilterMessage. Each cell keeps its
            // Contains or EQ mode.
            var message = new DalnoTia.Modules.Entities.Account.RowFilterMessage() { IsNeq = true };
            foreach (int row in gridView.GetSelectedRows())
            {
                DalnoTia.Modules.Entities.Account.MultiCellFilterMessage rowFilter = new DalnoTia.Modules.Entities.Account.MultiCellFilterMessage();
                message.RowFilters.Add(rowFilter);
                foreach (var column in filterGridColumns)
                {
                    var filterData = gridView.GetRowCellDisplayText(row, column.Item1);
                    var cellFilter = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
                    {
                        PageCode = gridView.PageCode(),
                        IsHistory = isHostory,
                        FieldName = column.Item3,
                        FilterCompareMode = column.Item2,
                        FilterText = filterData,
                        FilterTextList = new List<string> { filterData },
                        FilterObject = filterOpearateObject
                    };
                    rowFilter.CellFilters.Add(cellFilter);
                }
            }
            // As in the Eq variant, sending depends on the focused column being "StrategySource".
            switch (gridView.FocusedColumn.FieldName)
            {
                case "StrategySource":
                    Messenger.Default.Send(message);
                    break;
                default:
                    break;
            }
        }
        #endregion 

        #region GridView
        /// <summary>
        /// 等于 选中列字段 数据表筛选
        /// </summary>
        /// <param name="gridView"></param>
        /// <param name="isHostory"></param>
        /// <param name="filterOpearateObject"></param>
        public static void HandleFocusedColumnFilterConditionEq(this GridView gridView, bool isHostory
            , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject filterOpearateObject)
        {
            // Returns quietly when there is no focused column, when its Tag is null, or when the
            // Tag is not a TBColumnFilterCondition.
            if (gridView.FocusedColumn == null || gridView.FocusedColumn.Tag == null)
            {
                return;
            }
            if ((gridView.FocusedColumn.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter)
            {
                // The tag is marked running on both paths below, whether the filter is sent by
                // message or applied locally.
                filter.IsRuning = true;
                // FilterText is the focused cell's display text. FilterTextList holds the focused
                // column's display text from every selected row, so a multi-row selection yields
                // several values.
                var message = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
                {
                    PageCode = gridView.PageCode(),
                    IsHistory = isHostory,
                    FieldName = gridView.FocusedColumn.FieldName,
                    FilterCompareMode = DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.EQ,
                    FilterText = gridView.GetFocusedDisplayText(),
                    FilterTextList = ReadCellFilterList(gridView),
                    FilterObject = filterOpearateObject
                };

                // The four identifier columns are handled by whichever Messenger recipient takes
                // the message. Any other column is filtered in the grid itself, using the
                // expression the message produces through FilterExpString.
                switch (gridView.FocusedColumn.FieldName)
                {
                    case "TradeId":
                    case "Code":
                    case "CodeID":
                    case "CodeSymbolName":
                        Messenger.Default.Send(message);
                        break;
                    default:
                        gridView.AddCellFilter(message.FieldName, message.FilterExpString);
                        break;
                }

            }
        }

        /// <summary>
        /// 读取选中列的所有的值列表
        /// </summary>
        /// <param name="gridView"></param>
        /// <returns></returns>
        private static List<string> ReadCellFilterList(GridView gridView)
        {
            // Delegates to the column-specific overload using the currently focused column.
            return ReadCellFilterList(gridView, gridView.FocusedColumn);
        }

        /// <summary>
        /// 读取指定列的所有的值列表
        /// </summary>
        /// <param name="gridView"></param>
        /// <returns></returns>
        private static List<string> ReadCellFilterList(GridView gridView, GridColumn column)
        {
            List<string> list = new List<string>();
            // The list has one entry per selected row handle, in the order GetSelectedRows returns
            // them. The list is empty when nothing is selected.
            foreach (int row in gridView.GetSelectedRows())
            {
                list.Add(gridView.GetRowCellDisplayText(row, column));
            }
            return list;
        }

        /// <summary>
        /// 不等于 选中列字段 数据表筛选
        /// </summary>
        /// <param name="gridView"></param>
        /// <param name="isHostory"></param>
        /// <param name="filterOpearateObject"></param>
        public static void HandleFocusedColumnFilterConditionNeq(this GridView gridView, bool isHostory
            , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject filterOpearateObject)
        {
            // Mirrors HandleFocusedColumnFilterConditionEq, with NEQ as the compare mode and the
            // same split between messaged and local columns.
            if (gridView.FocusedColumn == null || gridView.FocusedColumn.Tag == null)
            {
                return;
            }
            if ((gridView.FocusedColumn.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter)
            {
                filter.IsRuning = true;
                var message = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
                {
                    PageCode = gridView.PageCode(),
                    IsHistory = isHostory,
                    FieldName = gridView.FocusedColumn.FieldName,
                    FilterCompareMode = DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.NEQ,
                    FilterText = gridView.GetFocusedDisplayText(),
                    FilterTextList = ReadCellFilterList(gridView),
                    FilterObject = filterOpearateObject
                };

                // The same four identifier columns go out by message. All others are filtered
                // locally.
                switch (gridView.FocusedColumn.FieldName)
                {
                    case "TradeId":
                    case "Code":
                    case "CodeID":
                    case "CodeSymbolName":
                        Messenger.Default.Send(message);
                        break;
                    default:
                        gridView.AddCellFilter(message.FieldName, message.FilterExpString);
                        break;
                }

            }
        }

        /// <summary>
        /// 大于 选中列字段 数据表筛选
        /// </summary>
        /// <param name="gridView"></param>
        /// <param name="isHostory"></param>
        /// <param name="filterOpearateObject"></param>
        public static void HandleFocusedColumnFilterConditionGt(this GridView gridView, bool isHostory
            , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject filterOpearateObject)
        {
            // Greater-than builds the same message shape with GT. It is only offered for Numberic
            // columns.
            if (gridView.FocusedColumn == null || gridView.FocusedColumn.Tag == null)
            {
                return;
            }
            if ((gridView.FocusedColumn.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter)
            {
                filter.IsRuning = true;
                var message = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
                {
                    PageCode = gridView.PageCode(),
                    IsHistory = isHostory,
                    FieldName = gridView.FocusedColumn.FieldName,
                    FilterCompareMode = DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.GT,
                    FilterText = gridView.GetFocusedDisplayText(),
                    FilterTextList = ReadCellFilterList(gridView),
                    FilterObject = filterOpearateObject
                };
                // GT is always applied locally through AddCellFilter and never sent, whatever the
                // column.
                gridView.AddCellFilter(message.FieldName, message.FilterExpString);
            }
        }

        /// <summary>
        ///  小于 选中列字段 数据表筛选
        /// </summary>
        /// <param name="gridView"></param>
        /// <param name="isHostory"></param>
        /// <param name="filterOpearateObject"></param>
        public static void HandleFocusedColumnFilterConditionLt(this GridView gridView, bool isHostory
            , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject filterOpearateObject)
        {
            // Less-than counterpart of the GT handler, with LT as the compare mode.
            if (gridView.FocusedColumn == null || gridView.FocusedColumn.Tag == null)
            {
                return;
            }
            if ((gridView.FocusedColumn.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter)
            {
                filter.IsRuning = true;
                var message = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
                {
                    PageCode = gridView.PageCode(),
                    IsHistory = isHostory,
                    FieldName = gridView.FocusedColumn.FieldName,
                    FilterCompareMode = DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.LT,
                    FilterText = gridView.GetFocusedDisplayText(),
                    FilterTextList = ReadCellFilterList(gridView),
                    FilterObject = filterOpearateObject
                };
                // LT, like GT, is always applied to the grid's own filter.
                gridView.AddCellFilter(message.FieldName, message.FilterExpString);
            }
        }

        /// <summary>
        /// Sends a clear request for this view's page. The request has an empty FieldName and
        /// FilterText, and leaves FilterTextList and FilterObject unset.
        /// </summary>
        public static void HandleClearCellFilterCondition(this GridView gridView, bool isHostory)
        {
            var message = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
            {
                PageCode = gridView.PageCode(),
                IsHistory = isHostory,
                FieldName = string.Empty,
                FilterCompareMode = DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.EQ,
                FilterText = string.Empty
            };
            // Recipients receive only the page code and history flag to decide what to clear. The
            // grid and its tags are not changed here.
            Messenger.Default.Send(message);
        }

        /// <summary>
        /// Finds the page code of the nearest BaseUserControl that contains this view's
        /// GridControl. Returns 0 when the grid has no control or parent, or when no such ancestor
        /// exists.
        /// </summary>
        public static int PageCode(this GridView gridView)
        {
            if (gridView.GridControl != null && gridView.GridControl.Parent != null)
            {
                // The search starts at the GridControl's parent, so the GridControl itself is
                // never tested.
                var baseUserControl = GetBaseUserControlByParent(gridView.GridControl.Parent);
                if (baseUserControl == null)
                {
                    return 0;
                }
                else
                {
                    return baseUserControl.PageCode;
                }
            }
            return 0;
        }

        /// <summary>
        /// Walks up the Control.Parent chain recursively and returns the first BaseUserControl
        /// found, including control itself. Returns null at the top of the chain.
        /// </summary>
        private static BriviVik.Modules.Common.Forms.BaseUserControl GetBaseUserControlByParent(Control control)
        {
            if (control is BriviVik.Modules.Common.Forms.BaseUserControl uc)
            {
                return uc;
            }
            else
            {
                if (control.Parent != null)
                {
                    return GetBaseUserControlByParent(control.Parent);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Removes from ActiveFilter only the columns whose tag is marked running, resets those
        /// flags, and then refreshes. Filters on other columns stay in place.
        /// </summary>
        public static void ClearCellFilter(this GridView gridView)
        {
            var filter = gridView.ActiveFilter;

            foreach (GridColumn column in gridView.Columns)
            {
                if (column.Tag != null)
                {
                    // Columns without a TBColumnFilterCondition tag, or whose tag is not running,
                    // are skipped. Their filters are kept.
                    if ((column.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter_column && filter_column.IsRuning)
                    {
                        filter_column.IsRuning = false;
                        filter.Remove(column);
                    }
                }
            }
            // The refresh always runs, even when no column was removed.
            UpdateFilter();

            // Reapplies the column filters, reloads the rows, forces the grid control to
            // initialize, and redraws the layout, so the change is visible at once.
            void UpdateFilter()
            {
                gridView.ApplyColumnsFilter();
                gridView.RefreshData();
                gridView.GridControl.ForceInitialize();
                gridView.LayoutChanged();
            }
        }

        /// <summary>
        /// Replaces the view's active filter with a single column criterion. filterString is the
        /// criteria text produced by a CellFilterMessage's FilterExpString.
        /// </summary>
        public static void AddCellFilter(this GridView gridView, string fieldName, string filterString)
        {
            var filter = gridView.ActiveFilter;
            // Clearing comes first, so at most one column filter created here is active at any
            // time.
            filter.Clear();

            var column = gridView.Columns[fieldName];
            // If fieldName names no column, or the column has no TBColumnFilterCondition tag, the
            // filter has already been cleared and no refresh step runs.
            if (column != null && column.Tag != null)
            {
                if ((column.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter_column)
                {
                    filter_column.IsRuning = true;
                    // DisplayText mode makes the criterion compare against the formatted cell
                    // text, which matches the display text the handlers collected.
                    column.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
                    filter.Add(column, new ColumnFilterInfo(filterString, string.Empty));

                    UpdateFilter();
                }
            }


            void UpdateFilter()
            {
                gridView.ApplyColumnsFilter();
                gridView.RefreshData();
                gridView.GridControl.ForceInitialize();
                gridView.LayoutChanged();
            }
        }

        /// <summary>
        /// Filters fieldName to any of keys, either now or once the GridControl has loaded. Calling
        /// it again before loading replaces the pending request, so only the last one is applied.
        /// </summary>
        public static void AddFilter(this GridView gridView, string fieldName, IEnumerable<string> keys)
        {
            // Before loading, the request is stored as a GridViewLoad that listens for the
            // control's Load event.
            if (!gridView.GridControl.IsLoaded)
            {
                // Disposing the old entry unsubscribes its Load handler before the new request
                // takes its place in the dictionary.
                if (loads.TryGetValue(gridView, out IDisposable load))
                {
                    loads.Remove(gridView);
                    load.Dispose();
                }
                loads.Add(gridView, new GridViewLoad(gridView, fieldName, keys));
                return;
            }
            // When the control is already loaded, the filter is applied synchronously.
            gridView.AddFilterCore(fieldName, keys);
        }

        /// <summary>
        /// Clears the active filter and sets an OR list of equality criteria on one column.
        /// Precondition: fieldName names a column of the view, because the lookup result is used
        /// without a null check.
        /// </summary>
        private static void AddFilterCore(this GridView gridView, string fieldName, IEnumerable<string> keys)
        {
            var filter = gridView.ActiveFilter;
            filter.Clear();
            var column = gridView.Columns[fieldName];
            column.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            // For example, fieldName "Code" with keys "A" and "B" adds the criterion "[Code] = 'A'
            // OR [Code] = 'B'".
            filter.Add(column, new ColumnFilterInfo(GenerateFilterString(fieldName, keys), string.Empty));
            UpdateFilter();

            void UpdateFilter()
            {
                gridView.ApplyColumnsFilter();
                gridView.RefreshData();
                gridView.GridControl.ForceInitialize();
                gridView.LayoutChanged();
            }
        }

        /// <summary>
        /// GridView加载功能实现
        /// </summary>
        private class GridViewLoad : IDisposable
        {
            /// <summary>
            /// The view, column name and keys are captured at construction. keys is kept as the
            /// enumerable itself and is enumerated only when the Load event fires.
            /// </summary>
            private readonly GridView gridView;
            private readonly string fieldName;
            private readonly IEnumerable<string> keys;

            /// <summary>
            /// Subscribing in the constructor means creating the object is enough to arm it.
            /// Dispose is the only way to disarm it before the Load event.
            /// </summary>
            public GridViewLoad(GridView gridView, string fieldName, IEnumerable<string> keys)
            {
                this.gridView = gridView;
                this.fieldName = fieldName;
                this.keys = keys;
                gridView.GridControl.Load += Gc_Load;
            }

            public void Dispose()
            {
                gridView.GridControl.Load -= Gc_Load;
            }

            /// <summary>
            /// Applies the deferred filter on the first Load. It then unsubscribes itself, so the
            /// filter is applied at most once per instance.
            /// </summary>
            private void Gc_Load(object sender, EventArgs e)
            {
                gridView.AddFilterCore(fieldName, keys);
                this.Dispose();
            }
        }

        #endregion




        #region TreeList

        /// <summary>
        /// TreeList version of the grid menu builder. It has no special "StrategySource" branch, no
        /// pattern or position flags, and no page switching.
        /// </summary>
        public static void LoadFilterFocusedCellContextMenu(this TreeList treeList, DevExpress.XtraBars.PopupMenu popupMenu
            , bool isHostory)
        {
            bool isRuning = false;
            foreach (TreeListColumn column in treeList.Columns)
            {
                if (column.Tag != null)
                {
                    if ((column.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter && filter.IsRuning)
                    {
                        isRuning = true;
                        break;
                    }
                }
            }
            // The clear item appears when a tag is running or the tree list's ActiveFilter is
            // non-empty.
            if (isRuning || (treeList.ActiveFilter != null && !treeList.ActiveFilter.IsEmpty))
            {
                BarButtonItem bsiFilterFocusedCell = new BarButtonItem() { Name = "bsiClearCellFilter", Caption = "清除单元过滤" };
                popupMenu.ItemLinks.Add(bsiFilterFocusedCell);
                bsiFilterFocusedCell.ItemClick += (o, e) =>
                {
                    // Clearing only sends the page-scoped clear message. No RowFilterMessage is
                    // sent for tree lists.
                    treeList.HandleClearCellFilterCondition(isHostory);
                };
            }
            if (treeList.FocusedColumn != null && treeList.FocusedColumn.Tag != null)
            {
                // Filterable columns always get Order-scoped Eq/Neq, then All-scoped Eq/Neq.
                // Numberic columns also get GT/LT in both scopes.
                if (treeList.FocusedColumn.Tag as TBColumnFilterCondition is TBColumnFilterCondition filter && filter.EnableFilter)
                {
                    BarSubItem bsiFilterFocusedCell = new BarSubItem() { Name = "bsiFilterFocusedCell", Caption = $"过滤选中单元({treeList.FocusedColumn.Caption})" };
                    popupMenu.ItemLinks.Add(bsiFilterFocusedCell);
                    BarButtonItem bbiFilterCellConditionEq = new BarButtonItem() { Name = "bbiFilterCellConditionEq", Caption = "等于(仅委托)" };
                    bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionEq);
                    bbiFilterCellConditionEq.ItemClick += (o, e) =>
                    {
                        treeList.HandleFocusedColumnFilterConditionEq(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.Order);
                    };

                    BarButtonItem bbiFilterCellConditionNeq = new BarButtonItem() { Name = "bbiFilterCellConditionNeq", Caption = "不等于(仅委托)" };
                    bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionNeq);
                    bbiFilterCellConditionNeq.ItemClick += (o, e) =>
                    {
                        treeList.HandleFocusedColumnFilterConditionNeq(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.Order);
                    };

                    BarButtonItem bbiFilterCellConditionEq_ = new BarButtonItem() { Name = "bbiFilterCellConditionEq", Caption = "等于" };
                    bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionEq_);
                    bbiFilterCellConditionEq_.ItemClick += (o, e) =>
                    {
                        treeList.HandleFocusedColumnFilterConditionEq(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.All);
                    };

                    BarButtonItem bbiFilterCellConditionNeq_ = new BarButtonItem() { Name = "bbiFilterCellConditionNeq", Caption = "不等于" };
                    bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionNeq_);
                    bbiFilterCellConditionNeq_.ItemClick += (o, e) =>
                    {
                        treeList.HandleFocusedColumnFilterConditionNeq(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.All);
                    };
                    switch (filter.FilterType)
                    {
                        case ETBFilterColumnType.Date:
                            break;
                        case ETBFilterColumnType.Numberic:
                            BarButtonItem bbiFilterCellConditionGt = new BarButtonItem() { Name = "bbiFilterCellConditionGt", Caption = "大于(仅委托)" };
                            bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionGt);
                            bbiFilterCellConditionGt.ItemClick += (o, e) =>
                            {
                                treeList.HandleFocusedColumnFilterConditionGt(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.Order);
                            };

                            BarButtonItem bbiFilterCellConditionLt = new BarButtonItem() { Name = "bbiFilterCellConditionLt", Caption = "小于(仅委托)" };
                            bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionLt);
                            bbiFilterCellConditionLt.ItemClick += (o, e) =>
                            {
                                treeList.HandleFocusedColumnFilterConditionLt(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.Order);
                            };

                            BarButtonItem bbiFilterCellConditionGt_ = new BarButtonItem() { Name = "bbiFilterCellConditionGt", Caption = "大于" };
                            bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionGt_);
                            bbiFilterCellConditionGt_.ItemClick += (o, e) =>
                            {
                                treeList.HandleFocusedColumnFilterConditionGt(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.All);
                            };

                            BarButtonItem bbiFilterCellConditionLt_ = new BarButtonItem() { Name = "bbiFilterCellConditionLt", Caption = "小于" };
                            bsiFilterFocusedCell.ItemLinks.Add(bbiFilterCellConditionLt_);
                            bbiFilterCellConditionLt_.ItemClick += (o, e) =>
                            {
                                treeList.HandleFocusedColumnFilterConditionLt(isHostory, DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject.All);
                            };
                            break;
                        case ETBFilterColumnType.String:
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 等于 选中列字段 数据表筛选
        /// </summary>
        /// <param name="treeList"></param>
        /// <param name="isHostory"></param>
        /// <param name="filterOpearateObject"></param>
        public static void HandleFocusedColumnFilterConditionEq(this TreeList treeList, bool isHostory
            , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject filterOpearateObject)
        {
            // Same flow as the grid Eq handler. The value list comes from the tree list's node
            // selection and the node's entity type, instead of from row handles.
            if (treeList.FocusedColumn == null || treeList.FocusedColumn.Tag == null)
            {
                return;
            }
            if ((treeList.FocusedColumn.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter)
            {
                // The tag is marked running whether the message is sent or the filter is applied
                // locally.
                filter.IsRuning = true;
                var message = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
                {
                    PageCode = treeList.PageCode(),
                    IsHistory = isHostory,
                    FieldName = treeList.FocusedColumn.FieldName,
                    FilterCompareMode = DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.EQ,
                    FilterText = treeList.GetFocusedDisplayText(),
                    FilterTextList = ReadCellFilterList(treeList),
                    FilterObject = filterOpearateObject
                };

                // TradeId, Code, CodeID and CodeSymbolName are sent by Messenger. Other columns
                // are filtered in the tree list itself.
                switch (treeList.FocusedColumn.FieldName)
                {
                    case "TradeId":
                    case "Code":
                    case "CodeID":
                    case "CodeSymbolName":
                        Messenger.Default.Send(message);
                        break;
                    default:
                        treeList.AddCellFilter(message.FieldName, message.FilterExpString);
                        break;
                }

            }
        }

        /// <summary>
        /// 读取选中列的所有的值列表
        /// </summary>
        /// <param name="treeList"></param>
        /// <returns></returns>
        private static List<string> ReadCellFilterList(this TreeList treeList)
        {
            // Collects one value per selected node, depending on the entity in the node's Tag.
            List<string> list = new List<string>();
            foreach (TreeListNode row in treeList.Selection)
            {
                // Nodes with a null Tag, or with a Tag that is neither an OrderEntity nor a
                // TradeEntity, add nothing. The list can therefore be shorter than the selection.
                if (row.Tag != null)
                {
                    // For order nodes, the focused column's display text is used unchanged.
                    if (row.Tag is BriviVik.Modules.Entities.OrderEntity order)
                    {
                        //委托
                        list.Add(treeList.GetRowCellDisplayText(row, treeList.FocusedColumn));
                    }
                    else
                    {
                        // For trade nodes, some columns take entity properties instead of display
                        // text. Example: with CodeID focused, three selected nodes holding an
                        // OrderEntity, a TradeEntity and no tag give two entries: the order's
                        // CodeID display text and the trade's CodeSymbolName.
                        if (row.Tag is BriviVik.Modules.Entities.TradeEntity trade)
                        {
                            switch (treeList.FocusedColumn.FieldName)
                            {
                                case "CodeID":
                                    list.Add(trade.CodeSymbolName);
                                    break;
                                case "TradeId":
                                    list.Add(trade.TradeId);
                                    break;
                                default:
                                    list.Add(treeList.GetRowCellDisplayText(row, treeList.FocusedColumn));
                                    break;
                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 不等于 选中列字段 数据表筛选
        /// </summary>
        /// <param name="treeList"></param>
        /// <param name="isHostory"></param>
        /// <param name="filterOpearateObject"></param>
        public static void HandleFocusedColumnFilterConditionNeq(this TreeList treeList, bool isHostory
            , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject filterOpearateObject)
        {
            // NEQ counterpart of the TreeList Eq handler, with the same split between messaged and
            // local columns.
            if (treeList.FocusedColumn == null || treeList.FocusedColumn.Tag == null)
            {
                return;
            }
            if ((treeList.FocusedColumn.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter)
            {
                filter.IsRuning = true;
                var message = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
                {
                    PageCode = treeList.PageCode(),
                    IsHistory = isHostory,
                    FieldName = treeList.FocusedColumn.FieldName,
                    FilterCompareMode = DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.NEQ,
                    FilterText = treeList.GetFocusedDisplayText(),
                    FilterTextList = ReadCellFilterList(treeList),
                    FilterObject = filterOpearateObject

                };

                switch (treeList.FocusedColumn.FieldName)
                {
                    case "TradeId":
                    case "Code":
                    case "CodeID":
                    case "CodeSymbolName":
                        Messenger.Default.Send(message);
                        break;
                    default:
                        treeList.AddCellFilter(message.FieldName, message.FilterExpString);
                        break;
                }

            }
        }

        /// <summary>
        /// 大于 选中列字段 数据表筛选
        /// </summary>
        /// <param name="treeList"></param>
        /// <param name="isHostory"></param>
        /// <param name="filterOpearateObject"></param>
        public static void HandleFocusedColumnFilterConditionGt(this TreeList treeList, bool isHostory
            , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject filterOpearateObject)
        {
            // Greater-than for tree lists, built with GT and the node-based value list.
            if (treeList.FocusedColumn == null || treeList.FocusedColumn.Tag == null)
            {
                return;
            }
            if ((treeList.FocusedColumn.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter)
            {
                filter.IsRuning = true;
                var message = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
                {
                    PageCode = treeList.PageCode(),
                    IsHistory = isHostory,
                    FieldName = treeList.FocusedColumn.FieldName,
                    FilterCompareMode = DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.GT,
                    FilterText = treeList.GetFocusedDisplayText(),
                    FilterTextList = ReadCellFilterList(treeList),
                    FilterObject = filterOpearateObject
                };
                // GT is always applied to the tree list's own filter.
                treeList.AddCellFilter(message.FieldName, message.FilterExpString);
            }
        }

        /// <summary>
        ///  小于 选中列字段 数据表筛选
        /// </summary>
        /// <param name="treeList"></param>
        /// <param name="isHostory"></param>
        /// <param name="filterOpearateObject"></param>
        public static void HandleFocusedColumnFilterConditionLt(this TreeList treeList, bool isHostory
            , DalnoTia.Modules.Entities.Account.ECellFilterOpearateObject filterOpearateObject)
        {
            // Less-than counterpart of the TreeList GT handler.
            if (treeList.FocusedColumn == null || treeList.FocusedColumn.Tag == null)
            {
                return;
            }
            if ((treeList.FocusedColumn.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter)
            {
                filter.IsRuning = true;
                var message = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
                {
                    PageCode = treeList.PageCode(),
                    IsHistory = isHostory,
                    FieldName = treeList.FocusedColumn.FieldName,
                    FilterCompareMode = DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.LT,
                    FilterText = treeList.GetFocusedDisplayText(),
                    FilterTextList = ReadCellFilterList(treeList),
                    FilterObject = filterOpearateObject
                };
                treeList.AddCellFilter(message.FieldName, message.FilterExpString);
            }
        }

        /// <summary>
        /// Sends the same empty clear message as the grid version, with this tree list's page code.
        /// The tree list's own filter is left unchanged.
        /// </summary>
        public static void HandleClearCellFilterCondition(this TreeList treeList, bool isHostory)
        {
            var message = new DalnoTia.Modules.Entities.Account.CellFilterMessage()
            {
                PageCode = treeList.PageCode(),
                IsHistory = isHostory,
                FieldName = string.Empty,
                FilterCompareMode = DalnoTia.Modules.Entities.Account.ECellFilterCompareMode.EQ,
                FilterText = string.Empty
            };
            Messenger.Default.Send(message);
        }

        /// <summary>
        /// Looks for the nearest BaseUserControl starting at the tree list's parent. Returns 0 when
        /// the tree list or its parent is null, or when no such ancestor exists.
        /// </summary>
        public static int PageCode(this TreeList treeList)
        {
            if (treeList != null && treeList.Parent != null)
            {
                var baseUserControl = GetBaseUserControlByParent(treeList.Parent);
                if (baseUserControl == null)
                {
                    return 0;
                }
                else
                {
                    return baseUserControl.PageCode;
                }
            }
            return 0;
        }

        /// <summary>
        /// Unlike the grid version, this removes every column from ActiveFilter. Running tags are
        /// reset on the way, so all column filters are gone afterwards.
        /// </summary>
        public static void ClearCellFilter(this TreeList treeList)
        {
            // For tree lists the refresh step is a plain Refresh call.
            void UpdateFilter()
            {
                treeList.Refresh();
            }
            var filter = treeList.ActiveFilter;

            // Both branches remove the column, and the continue only keeps a running column from
            // being removed twice. The running branch also resets the tag's flag.
            foreach (TreeListColumn column in treeList.Columns)
            {
                if (column.Tag != null)
                {
                    if ((column.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter_column && filter_column.IsRuning)
                    {
                        filter_column.IsRuning = false;
                        filter.Remove(column);
                        continue;
                    }
                }
                filter.Remove(column);
            }
            UpdateFilter();
        }

        /// <summary>
        /// Replaces the tree list's active filter with one criterion on fieldName and refreshes the
        /// tree list.
        /// </summary>
        public static void AddCellFilter(this TreeList treeList, string fieldName, string filterString)
        {
            void UpdateFilter()
            {
                treeList.Refresh();
            }
            var filter = treeList.ActiveFilter;
            // The filter is cleared before the column lookup. When fieldName is not found, the
            // method returns with an empty filter and no refresh.
            filter.Clear();

            var column = treeList.Columns[fieldName];
            if(column==null)
            {
                return;
            }
            // Unlike the grid version, the filter is applied even to a column without a
            // TBColumnFilterCondition tag. In that case there is simply no flag to set.
            if (column.Tag != null)
            {
                if ((column.Tag as TBColumnFilterCondition) is TBColumnFilterCondition filter_column)
                {
                    filter_column.IsRuning = true;
                }
            }
            // This path compares against values, while AddFilterCore for tree lists and both grid
            // paths use display text.
            column.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value;
            filter.Add(column, new TreeListColumnFilterInfo(filterString, string.Empty));
            UpdateFilter();

        }

        /// <summary>
        /// The caller states through treeListLoaded whether the tree list has loaded. When it has
        /// not, the request is deferred to the tree list's Load event, replacing any earlier
        /// pending request for the same tree list.
        /// </summary>
        public static void AddFilter(this TreeList treeList, string fieldName, IEnumerable<string> keys, bool treeListLoaded)
        {
            if (!treeListLoaded)
            {
                if (loads.TryGetValue(treeList, out IDisposable load))
                {
                    loads.Remove(treeList);
                    load.Dispose();
                }
                loads.Add(treeList, new TreeListLoad(treeList, fieldName, keys));
                return;
            }
            // When treeListLoaded is true, the OR filter is applied immediately.
            treeList.AddFilterCore(fieldName, keys);
        }

        /// <summary>
        /// Clears the filter and sets an OR list of equality criteria in DisplayText mode.
        /// Precondition: fieldName names a column of the tree list, because the lookup result is
        /// used without a null check.
        /// </summary>
        private static void AddFilterCore(this TreeList treeList, string fieldName, IEnumerable<string> keys)
        {
            void UpdateFilter()
            {
                treeList.Refresh();
            }
            var filter = treeList.ActiveFilter;
            filter.Clear();
            var column = treeList.Columns[fieldName];
            column.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            filter.Add(column, new TreeListColumnFilterInfo(GenerateFilterString(fieldName, keys), string.Empty));
            UpdateFilter();
        }

        /// <summary>
        /// TreeList加载
        /// </summary>
        private class TreeListLoad : IDisposable
        {
            /// <summary>
            /// Captured state for one deferred tree-list filter. keys is enumerated only when the
            /// filter is finally built.
            /// </summary>
            private readonly TreeList treeList;
            private readonly string fieldName;
            private readonly IEnumerable<string> keys;

            public TreeListLoad(TreeList treeList, string fieldName, IEnumerable<string> keys)
            {
                this.treeList = treeList;
                this.fieldName = fieldName;
                this.keys = keys;
                // Subscribes to the tree list's own Load event. Dispose removes this handler.
                treeList.Load += Gc_Load;
            }

            public void Dispose()
            {
                treeList.Load -= Gc_Load;
            }

            /// <summary>
            /// Applies the stored filter and then unsubscribes, so the filter runs at most once per
            /// instance.
            /// </summary>
            private void Gc_Load(object sender, EventArgs e)
            {
                treeList.AddFilterCore(fieldName, keys);
                this.Dispose();
            }
        }
        #endregion




        /// <summary>
        /// 生成过滤字符串
        /// 类似：  [合约] = 'IF2006' OR [合约] = 'IF2007' OR [合约] = 'mif2006'
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="keys"></param>
        /// <returns></returns>
        private static string GenerateFilterString(string fieldName, IEnumerable<string> keys)
        {
            // Joins one equality term per key with " OR ". Empty keys give an empty string, and a
            // single key gives one term with no OR.
            StringBuilder sb = new StringBuilder();
            int index = 0;
            foreach (var item in keys)
            {
                // index is 0 only for the first key, so the separator goes between terms and never
                // before the first one.
                if (index != 0)
                {
                    sb.Append(" OR ");
                }
                // The field name is wrapped in brackets and the key in single quotes, inserted
                // exactly as given.
                sb.AppendFormat("[{0}] = '{1}'", fieldName, item);
                index++;
            }
            return sb.ToString();
        }
    }
}
