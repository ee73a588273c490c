/*
 * Builds the DevExpress TreeList columns for a list of orders and their fills, with one factory
 * property per column. Each property getter creates and configures a new TreeListColumn on every
 * read, sets its field binding, caption, width, filter, sort and appearance in one object
 * initializer, and returns it without caching. No state is shared between properties or between
 * instances. A caller reads the properties it wants and adds the returned columns to a tree list.
 * A caller that must refer to the same column later has to keep the returned object, because a
 * second read yields a different instance.
 */
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraTreeList.Columns;
using FixedStyle = DevExpress.XtraGrid.Columns.FixedStyle;
using BriviVik.Modules.Common;
using DevExpress.XtraDataLayout;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraLayout;
using System;
using CyvaNix.Common;


namespace DalnoTia.Modules.Account.View.DataList
{
    /// <summary>
    /// Serves only as an outer container: apart from an empty constructor it declares nothing of
    /// its own, and the column factories live in the nested class.
    /// </summary>
    public class TreeColumnDeclare
    {
        /// <summary>
        /// Does nothing, and creating a TreeColumnDeclare is not needed to use the nested class: C#
        /// lets a public nested type be referenced as TreeColumnDeclare.OrderTradeListColumnDeclare
        /// and instantiated without an outer instance.
        /// </summary>
        public TreeColumnDeclare()
        {


        }

        /// <summary>
        /// Has no fields and only the compiler-supplied parameterless constructor. Every property
        /// depends only on constant values and Win32Helper.ScaleX, so reading one property never
        /// affects another. The region name 通用列 means common columns.
        /// </summary>
        public class OrderTradeListColumnDeclare
        {

            #region 通用列
            /// <summary>
            /// Key column bound to the ID field. It sets no caption, Visible or VisibleIndex, so
            /// those stay at the TreeListColumn defaults. ReadOnly blocks in-place editing of the
            /// value.
            /// </summary>
            public TreeListColumn treeColID
            {
                get
                {
                    // A new column is built on each get, so two reads of treeColID are different
                    // objects and compare unequal by reference. Keep the first instance if the
                    // column must later be found or removed.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        FieldName = "ID",
                        Name = "treeColID",
                        OptionsColumn = 
                                    {
                                        ReadOnly = true
                                    }
                    };
                    // The column is returned without being added to any TreeList; attaching it is
                    // left to the caller.
                    return treeColumn;
                }
            }

            /// <summary>
            /// Narrow collapse/expand column (tooltip 收缩展开) pinned to the left edge. Width and
            /// MinWidth are a fixed 16 pixels, unlike treeColumnCancelOrder, which scales its
            /// width. AllowSize false stops the user from resizing it, and AllowMove false keeps it
            /// from being dragged out of its pinned place.
            /// </summary>
            public TreeListColumn ColumnExpand
            {
                get
                {
                    // DevExpress applies an appearance value only when its matching Use flag is
                    // set. That is why UseForeColor, UseBackColor and UseTextOptions accompany the
                    // white cell text, red header background and centred alignment; clearing one
                    // flag drops that setting back to the skin default. Fixed takes the FixedStyle
                    // alias of the XtraGrid enum.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        ForeColor = Color.White,
                                        Options = 
                                        {
                                            UseForeColor = true,
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Center }
                                    },
                        AppearanceHeader = 
                                    {
                                        BackColor = Color.Red,
                                        Options = 
                                        {
                                            UseBackColor = true,
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Center }
                                    },
                        Caption = "",
                        FieldName = "Expand",
                        Fixed = FixedStyle.Left,
                        MinWidth = 16,
                        Name = "treeColumnExpand",
                        OptionsColumn = 
                                    {
                                        AllowMove = false,
                                        AllowSize = false
                                    },
                        OptionsFilter = 
                                    {
                                        AllowFilter = false
                                    },
                        ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor,
                        ToolTip = "收缩展开",
                        Visible = true,
                        VisibleIndex = 0,
                        Width = 16
                    };
                    // The empty Caption leaves the header as a red block with no text. The node
                    // data must expose an Expand field for these cells to show a value.
                    return treeColumn;
                }
            }

           


            /// <summary>
            /// Left-pinned cancel-all column (caption 全撤, tooltip 自选撤单, selective cancel), styled
            /// exactly like ColumnExpand. Its width scales with Win32Helper.ScaleX, and the cast to
            /// int truncates: a ScaleX of 1.25 gives 54 × 1.25 = 67.5, so the width is 67, while
            /// 1.5 gives exactly 81.
            /// </summary>
            public TreeListColumn treeColumnCancelOrder
            {
                get
                {
                    // Width and MinWidth use the same expression and AllowSize is false, so the
                    // column keeps that one scaled width. If the base 54 changes, change it in
                    // both places, because the user has no way to adjust this column.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        ForeColor = Color.White,
                                        Options = 
                                        {
                                            UseForeColor = true,
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Center }
                                    },
                        AppearanceHeader = 
                                    {
                                        BackColor = Color.Red,
                                        Options = 
                                        {
                                            UseBackColor = true,
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Center }
                                    },
                        Caption = "全撤",
                        FieldName = "CancelOrder",
                        Fixed = FixedStyle.Left,
                        MinWidth = (int)(54 * Win32Helper.ScaleX),
                        Name = "treeColumnCancelOrder",
                        OptionsColumn = 
                                    {
                                        AllowMove = false,
                                        AllowSize = false
                                    },
                        OptionsFilter = 
                                    {
                                        AllowFilter = false
                                    },
                        ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor,
                        ToolTip = "自选撤单",
                        Visible = true,
                        VisibleIndex = 0,
                        Width = (int)(54 * Win32Helper.ScaleX)
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Column bound to IsOrder, set up like treeColID: read-only, with no caption, width or
            /// visible position of its own.
            /// </summary>
            public TreeListColumn treeColIsOrder
            {
                get
                {
                    // Only FieldName, Name and ReadOnly are set. Filtering, sorting and appearance
                    // all stay at the library defaults, unlike the captioned columns below.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        FieldName = "IsOrder",
                        Name = "treeColIsOrder",
                        OptionsColumn = 
                                    {
                                        ReadOnly = true
                                    }
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Fund account column (资金账户). It filters by DisplayText, so the filter popup lists and
            /// matches the text as it appears in the cell rather than the raw value. Contains makes
            /// the auto-filter row match any substring: typing 12 keeps accounts 8812 and 1299.
            /// </summary>
            public TreeListColumn treeColTradeId
            {
                get
                {
                    // Tag holds a TBColumnFilterCondition whose FilterType is String. Only this
                    // column, treeColTradeInvestor and treeColCodeID set a Tag, so code that reads
                    // this Tag must cope with columns whose Tag is unset.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "资金账户",
                        FieldName = "TradeId",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText,
                        Name = "treeColTradeId",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 1,
                        Width = 100,
                        Tag = new TBColumnFilterCondition { FilterType = ETBFilterColumnType.String }
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Account name column (账户名) at position 2, set up like treeColTradeId: display-text
            /// filtering, substring auto-filter, value sorting and the same String filter Tag.
            /// </summary>
            public TreeListColumn treeColTradeInvestor
            {
                get
                {
                    // The unqualified FilterPopupMode resolves to
                    // DevExpress.XtraTreeList.FilterPopupMode through the using directive, the
                    // same type the other columns name in full.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "账户名",
                        FieldName = "TradeInvestor",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText, 
                        Name = "treeColTradeInvestor",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 2,
                        Width = 100,
                        Tag = new TBColumnFilterCondition { FilterType = ETBFilterColumnType.String }
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Commodity name column (商品名称). It binds to CodeSymbolName, not to a field matching
            /// the property name. At 110 it is slightly wider than the two account columns before
            /// it.
            /// </summary>
            public TreeListColumn treeColCodeID
            {
                get
                {
                    // Sorting by Value while filtering by DisplayText means the sort follows the
                    // underlying CodeSymbolName values, while the filter popup works on the shown
                    // text.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "商品名称",
                        FieldName = "CodeSymbolName",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText, 
                        Name = "treeColCodeID",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 3,
                        Width = 110,
                        Tag = new TBColumnFilterCondition { FilterType = ETBFilterColumnType.String }
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Status column (状态) at position 4. It sets no Width, so it keeps the default
            /// TreeListColumn width. Filtering by Value makes the popup list the bound values,
            /// which can differ from the cell text if the caller attaches an editor that maps them.
            /// </summary>
            public TreeListColumn treeColStatus
            {
                get
                {
                    // ShowOnlyInEditor keeps editor buttons hidden until a cell enters edit mode,
                    // so a button editor the caller assigns later does not draw on every row.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "状态",
                        FieldName = "Status",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value, 
                        Name = "treeColStatus",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = FilterPopupMode.List
                                    },
                        ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor,
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 4
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Time column whose caption (委托/成交时间) covers both order and fill time. It binds to
            /// InsertTime and is 130 wide, the same as the other time columns.
            /// </summary>
            public TreeListColumn treeColInsertTime
            {
                get
                {
                    // With FilterMode Value and the List popup, the filter dropdown offers the
                    // distinct raw InsertTime values. Two rows that differ by one second therefore
                    // appear as separate entries.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "委托/成交时间",
                        FieldName = "InsertTime",
                        FilterMode =  DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColInsertTime",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor,
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 5,
                        Width = 130
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Order price column (委托价格), right-aligned. HAlignment Far puts text at the right edge
            /// in a left-to-right layout, and UseTextOptions must stay true or the alignment is
            /// ignored.
            /// </summary>
            public TreeListColumn treeColPrice
            {
                get
                {
                    // The numeric columns below repeat this same cell appearance block, so a
                    // change to numeric alignment has to be made in each of them.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        Options = 
                                        {
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Far }
                                    },
                        Caption = "委托价格",
                        FieldName = "Price",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColPrice",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 6,
                        Width = 100
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Fill price column (成交价) at position 7. It sets no Width and is otherwise styled like
            /// treeColPrice.
            /// </summary>
            public TreeListColumn treeColFillPrice
            {
                get
                {
                    // The cell appearance carries only alignment. There are no colour overrides,
                    // so price text keeps the default foreground.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        Options = 
                                        {
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Far }
                                    },
                        Caption = "成交价",
                        FieldName = "FillPrice",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColFillPrice",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 7
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Quantity column whose caption (委托/成交数量) covers both orders and fills. Among the
            /// right-aligned columns it is the only one that also sets ShowOnlyInEditor.
            /// </summary>
            public TreeListColumn treeColOrderVolume
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        Options = 
                                        {
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Far }
                                    },
                        Caption = "委托/成交数量",
                        FieldName = "OrderVolume",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColOrderVolume",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor,
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 8,
                        Width = 100
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Counterparty price column (对手价), right-aligned and 60 wide, the same width as
            /// treeColTheoryPrice at the next position.
            /// </summary>
            public TreeListColumn treeColCompetitorPrice
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        Options = 
                                        {
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Far }
                                    },
                        Caption = "对手价",
                        FieldName = "CompetitorPrice",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColCompetitorPrice",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 9,
                        Width = 60
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Theoretical price column (理论价) at position 10. Apart from caption, field, name and
            /// index it matches treeColCompetitorPrice.
            /// </summary>
            public TreeListColumn treeColTheoryPrice
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        Options = 
                                        {
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Far }
                                    },
                        Caption = "理论价",
                        FieldName = "TheoryPrice",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColTheoryPrice",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 10,
                        Width = 60
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Slippage column. Its caption 滑差%%/滑点 is assigned as a plain string, so both percent
            /// signs are kept as written. Its width of 95 matches treeColSlidePointEx.
            /// </summary>
            public TreeListColumn treeColSlidePoint
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        Options = 
                                        {
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Far }
                                    },
                        Caption = "滑差%%/滑点",
                        FieldName = "SlidePoint",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColSlidePoint",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 11,
                        Width = 95
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Slippage points column (滑点) bound to SlidePointEx. It matches treeColSlidePoint
            /// except for caption, field and name, and it uses the same VisibleIndex of 11.
            /// </summary>
            public TreeListColumn treeColSlidePointEx
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        Options = 
                                        {
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Far }
                                    },
                        Caption = "滑点",
                        FieldName = "SlidePointEx",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColSlidePointEx",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 11,
                        Width = 95
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Remaining quantity column (剩余数量) at position 12, right-aligned and with the default
            /// width.
            /// </summary>
            public TreeListColumn treeColSurplusVolume
            {
                get
                {
                    // Sorting by Value makes quantities order numerically when the bound field is
                    // numeric, so 9 comes before 10. Text ordering would put 10 first.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        Options = 
                                        {
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Far }
                                    },
                        Caption = "剩余数量",
                        FieldName = "SurplusVolume",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColSurplusVolume",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 12
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Buy/sell column (买卖), 50 wide, with editor buttons shown only in edit mode.
            /// FilterMode Value lets the popup list the distinct Direct values.
            /// </summary>
            public TreeListColumn treeColDirect
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "买卖",
                        FieldName = "Direct",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColDirect",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor,
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 13,
                        Width = 50
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Open/close column (开平), set up like treeColDirect but bound to PsType. It uses
            /// VisibleIndex 14, which treeColTradeCost also sets.
            /// </summary>
            public TreeListColumn treeColPsType
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "开平",
                        FieldName = "PsType",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColPsType",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor,
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 14,
                        Width = 50
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Filled quantity column (成交数量). VisibleIndex 23 puts it after treeColTradeNo at 22
            /// when both are shown, near the end of the order rather than beside
            /// treeColOrderVolume.
            /// </summary>
            public TreeListColumn treeColFilledVolume
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        Options = 
                                        {
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Far }
                                    },
                        Caption = "成交数量",
                        FieldName = "FilledVolume",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColFilledVolume",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 23
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Fill time column (成交时间). Position 24 is the highest index in this class, and its
            /// width of 130 matches treeColInsertTime and treeColCancelTime.
            /// </summary>
            public TreeListColumn treeColTradeTime
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "成交时间",
                        FieldName = "TradeTime",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColTradeTime",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor,
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 24,
                        Width = 130
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Fill amount column (成交额). It binds to FillAmount, not to a field matching the
            /// property name.
            /// </summary>
            public TreeListColumn treeColTradeCost
            {
                get
                {
                    // AllowFilter false removes the column from filtering, which is why it sets no
                    // FilterMode or auto-filter condition. SortMode Value still lets it be sorted.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        Options = 
                                        {
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Far }
                                    },
                      
                        Caption = "成交额",
                        FieldName = "FillAmount",
                        Name = "treeColTradeCost",
                        OptionsFilter = 
                                    {
                                        AllowFilter = false
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 14,
                        Width = 100
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Commission column (手续费), 60 wide at position 15. Like treeColTradeCost it can be
            /// sorted but not filtered.
            /// </summary>
            public TreeListColumn treeColCommissionCharge
            {
                get
                {
                    // This column keeps only the right alignment and the filter switch-off. There
                    // is no ShowButtonMode, so editor buttons follow the default mode.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        AppearanceCell = 
                                    {
                                        Options = 
                                        {
                                            UseTextOptions = true
                                        },
                                        TextOptions = { HAlignment = HorzAlignment.Far }
                                    },
                        Caption = "手续费",
                        FieldName = "CommissionCharge",
                        Name = "treeColCommissionCharge",
                        OptionsFilter = 
                                    {
                                        AllowFilter = false
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 15,
                        Width = 60
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Execution type column (执行类型). It binds to InstructionTypeDesc and so shows the
            /// description field rather than a raw type value.
            /// </summary>
            public TreeListColumn treeColInstructionType
            {
                get
                {
                    // It is created with Visible false while still carrying VisibleIndex 16. No
                    // Width is set, so if a caller shows it, it gets the default width.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "执行类型",
                        FieldName = "InstructionTypeDesc",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColInstructionType",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = false,
                        VisibleIndex = 16
                    };
                    return treeColumn;
                }
            }


            /// <summary>
            /// Order/trade number column (委托/成交编号), 100 wide at position 17. treeColTradeNo binds
            /// the separate TradeNo field.
            /// </summary>
            public TreeListColumn treeColOrderNo
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "委托/成交编号",
                        FieldName = "OrderNo",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColOrderNo",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 17,
                        Width = 100
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Order source column (委托来源), 100 wide at position 18, filtered and sorted by the raw
            /// OrderSource value.
            /// </summary>
            public TreeListColumn treeColOrderSource
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "委托来源",
                        FieldName = "OrderSource",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColOrderSource",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 18,
                        Width = 100
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Trade number column (成交编号). At 150 it is the widest column declared here.
            /// </summary>
            public TreeListColumn treeColTradeNo
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "成交编号",
                        FieldName = "TradeNo",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColTradeNo",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 22,
                        Width = 150
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// User column (用户) at position 19, bound to the User field, with the default width.
            /// </summary>
            public TreeListColumn treeColUser
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "用户",
                        FieldName = "User",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColUser",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 19
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Status message column (状态消息) at position 20, bound to FailReason. Contains in the
            /// auto-filter row matches any part of the message text, so a fragment of a long reason
            /// is enough.
            /// </summary>
            public TreeListColumn treeColFailReason
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "状态消息",
                        FieldName = "FailReason",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColFailReason",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 20
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Speculation/hedge column (投机/套保) at position 21, bound to AimType, with the default
            /// width.
            /// </summary>
            public TreeListColumn treeColAimType
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "投机/套保",
                        FieldName = "AimType",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColAimType",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = true,
                        VisibleIndex = 21
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Cancel time column (撤单时间). It is created hidden and sets no VisibleIndex, so it has
            /// no assigned place in the column order until the caller gives it one.
            /// </summary>
            public TreeListColumn treeColCancelTime
            {
                get
                {
                    // The width of 130 matches the other time columns. The same Value-based
                    // filtering as InsertTime lists each distinct cancel time separately.
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "撤单时间",
                        FieldName = "CancelTime",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColCancelTime",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = false,
                        Width = 130
                    };
                    return treeColumn;
                }
            }

            /// <summary>
            /// Cancel reason column (撤单原因), bound to CancelSource. It is hidden with no
            /// VisibleIndex like treeColCancelTime, and it is 80 wide.
            /// </summary>
            public TreeListColumn treeColCancelSource
            {
                get
                {
                    TreeListColumn treeColumn = new TreeListColumn()
                    {
                        Caption = "撤单原因",
                        FieldName = "CancelSource",
                        FilterMode = DevExpress.XtraGrid.ColumnFilterMode.Value,
                        Name = "treeColCancelSource",
                        OptionsFilter = 
                                    {
                                        AutoFilterCondition = AutoFilterCondition.Contains,
                                        FilterPopupMode = DevExpress.XtraTreeList.FilterPopupMode.List
                                    },
                        SortMode = DevExpress.XtraGrid.ColumnSortMode.Value,
                        Visible = false,
                        Width = 80
                    };
                    return treeColumn;
                }
            }
            #endregion
        }

    }
}
