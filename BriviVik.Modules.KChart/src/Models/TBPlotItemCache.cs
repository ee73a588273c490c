/*
 * Keeps a cached entry for each paint ID that remembers a plot item's layout, panel and style
 * settings, so later pushes that leave those settings out can have them filled back in.
 * AddCachePlotItem takes each pushed item and creates or merges its cached entry. It then updates
 * the line-style cache under a key built from the code and the legend. When the item can be drawn,
 * it copies the cached settings onto the pushed item and queues it in ReadyList. Paint items are
 * stored directly as dictionary values, while non-paint items become shapes, keyed by legend,
 * under a group entry that carries the shared layout fields. Merges overwrite only the settings a
 * push actually carries, so a partial update keeps the earlier values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Entities;
using BriviVik.Modules.Trade;
using CyvaNix.Log;
using torsafen;
using SELREREX.TradeChart.Enums;

namespace BriviVik.Modules.KChart.Models
{
    /// <summary>
    /// Dictionary keyed by PaintID; each value is either a clone of a paint item or a group entry
    /// whose Shapes map holds one clone per Legend.
    /// </summary>
    public class TBPlotItemCache : Dictionary<long, WrapTBPlotItem>
    {
        /// <summary>
        /// Line-style cache keyed by "code-legend"; filled through UpdatePlotStyleCache and emptied
        /// by Clear.
        /// </summary>
        PlotStyleCache plotStyles = new PlotStyleCache();
        public PlotStyleCache PlotStyles
        {
            get
            {
                return plotStyles;
            }
        }
        /// <summary>
        /// Items accepted by CanPush are appended here after being filled from the cache; Clear
        /// does not empty this list.
        /// </summary>
        List<WrapTBPlotItem> readyList = new List<WrapTBPlotItem>();
        public List<WrapTBPlotItem> ReadyList
        {
            get
            {
                return readyList;
            }
        }
        /// <summary>
        /// On the first push for a PaintID the pushed item itself is returned; on later pushes the
        /// cached value is returned (the group entry for non-paint items). The passed item can be
        /// changed: its PlotType may be taken from the cache, and its settings are overwritten
        /// before it is queued.
        /// </summary>
        public WrapTBPlotItem AddCachePlotItem(WrapTBPlotItem plotItem, string code)
        {
            WrapTBPlotItem key = plotItem;
            if (!this.ContainsKey(plotItem.PaintID))
            {
                WrapTBPlotItem shapePlotItem = null;
                //Value
                if (plotItem.IsPaint)
                {
                    shapePlotItem = plotItem.Clone(false);//>>保证缓存对象, 不出现任何k值数据!
                    this.Add(plotItem.PaintID, shapePlotItem);
                }
                else
                {
                    // A non-paint item gets a fresh group entry holding only the shared layout
                    // fields; its own clone is stored under Shapes by legend.
                    shapePlotItem = new WrapTBPlotItem();
                    shapePlotItem.PaintID = plotItem.PaintID;
                    shapePlotItem.GroupID = plotItem.GroupID;
                    shapePlotItem.IsFigure = plotItem.IsFigure;
                    shapePlotItem.PlotLayout = plotItem.PlotLayout;
                    shapePlotItem.Seq = plotItem.Seq;
                    shapePlotItem.LayerId = plotItem.LayerId;

                    this.Add(plotItem.PaintID, shapePlotItem);
                    // The flag passed to Clone is true only when PlotType is NONE, as decided by
                    // IsRequireCacheData.
                    WrapTBPlotItem clonePlotItem = plotItem.Clone(IsRequireCacheData(plotItem));
                    shapePlotItem.Shapes[plotItem.Legend] = clonePlotItem;
                }

            }
            else
            {
                // A later push merges into the existing entry instead of replacing it, so settings
                // sent once survive pushes that leave them out.
                key = this[plotItem.PaintID];
                if (plotItem.IsPaint)
                {
                    //update plotlayout and figure!
                    UpdatePaintPlotItemCache(key, plotItem);
                }
                else
                {
                    // The first push of a new legend under an existing group adds its shape clone;
                    // later pushes of that legend are merged into that clone.
                    if (!key.Shapes.ContainsKey(plotItem.Legend))
                    {
                        WrapTBPlotItem clonePlotItem = plotItem.Clone(IsRequireCacheData(plotItem));
                        key.Shapes[plotItem.Legend] = clonePlotItem;
                    }
                    else
                    {
                        //update shapes item
                        WrapTBPlotItem oldPlotItem = key.Shapes[plotItem.Legend];
                        if (oldPlotItem != null && oldPlotItem.PlotType != NativeTBPlotItemType.TB_S_PLOTYPE_NONE && plotItem.PlotType == NativeTBPlotItemType.TB_S_PLOTYPE_NONE)//从服务器传递过来的数据，线性无法知道, 由本地维护
                        {
                            // Example: the cached shape is STICKLINE and the push says NONE. The
                            // push is relabelled STICKLINE, so the merge below does not cache its
                            // data and CanPush lets it through.
                            plotItem.PlotType = oldPlotItem.PlotType;
                        }
                        UpdateShapePlotItemCache(oldPlotItem, plotItem);
                    }

                }

            }
            //缓存指标线样式
            UpdatePlotStyleCache(code + "-" + plotItem.Legend, plotItem);

            //推送的数据需要判断，指标是否需要画出
            if (CanPush(plotItem))
            {
                // Runs after the merge above, so the pushed item receives the settings just
                // updated in the cache, including stored data through CopyDataFrom.
                SetPlotItemByCache(plotItem);
                ReadyList.Add(plotItem);
            }
            return key;
        }
        /// <summary>
        /// A null or empty shapeName returns the top-level cached value; otherwise it returns the
        /// shape stored under that legend. The result is null when either the PaintID or the legend
        /// is missing.
        /// </summary>
        public WrapTBPlotItem GetCachePlotItem(long pid, String shapeName = null)
        {
            WrapTBPlotItem plotItem = null;
            if (this.ContainsKey(pid))
            {
                if (string.IsNullOrEmpty(shapeName))
                {
                    plotItem = this[pid];
                }
                else//>>是否为指标本身，还是绘图线
                {
                    WrapTBPlotItem parentPlotItem = this[pid];
                    if (parentPlotItem.Shapes.ContainsKey(shapeName))
                    {
                        plotItem = parentPlotItem.Shapes[shapeName];
                    }
                }
            }
            return plotItem;
        }

        //将由本地维护的属性填充到wrapplotItem
        private void SetPlotItemByCache(WrapTBPlotItem plotItem)
        {
            // Cached group fields replace the pushed values unconditionally, even when the cached
            // value is null.
            WrapTBPlotItem groupPlotItem = GetCachePlotItem(plotItem.PaintID);
            if (groupPlotItem != null)
            {
                plotItem.PlotLayout = groupPlotItem.PlotLayout;
                plotItem.IsFigure = groupPlotItem.IsFigure;
                plotItem.GroupID = groupPlotItem.GroupID;
                plotItem.Seq = groupPlotItem.Seq;
                plotItem.LayerId = groupPlotItem.LayerId;
            }
            // Shape-level settings then override the pushed ones. Styles and show-status info go
            // to CopyTo with the pushed item's own object as the target, and that object is
            // created when missing.
            WrapTBPlotItem shapePlotItem = GetCachePlotItem(plotItem.PaintID, plotItem.Legend);
            if (shapePlotItem != null)
            {
                plotItem.PlotType = shapePlotItem.PlotType;
                plotItem.XType = shapePlotItem.XType;
                plotItem.YType = shapePlotItem.YType;
                plotItem.BottomOcType = shapePlotItem.BottomOcType;
                plotItem.BottomOcType = shapePlotItem.BottomOcType;
                plotItem.MaringinTop = shapePlotItem.MaringinTop;
                plotItem.MaringinBottom = shapePlotItem.MaringinBottom;
                if (shapePlotItem.PlotItemStyle != null)
                {
                    if (plotItem.PlotItemStyle == null)
                    {
                        plotItem.PlotItemStyle = new TBPlotItemStyle();
                    }
                    shapePlotItem.PlotItemStyle.CopyTo(plotItem.PlotItemStyle);
                }
                if (shapePlotItem.PlotShowStatusInfo != null)
                {
                    if (plotItem.PlotShowStatusInfo == null)
                    {
                        plotItem.PlotShowStatusInfo = new TBPlotShowStatusInfo();
                    }
                    shapePlotItem.PlotShowStatusInfo.CopyTo(plotItem.PlotShowStatusInfo);
                }
                plotItem.DataPagination = shapePlotItem.DataPagination;
                plotItem.KeyColumn = shapePlotItem.KeyColumn;

                // Data is copied back only when the cached shape holds stored data, which the
                // merge fills only from pushes whose type is NONE.
                if (shapePlotItem.HasStoreData)
                {
                    plotItem.CopyDataFrom(shapePlotItem);
                }
            }
        }

        /// <summary>
        /// Paint items always pass. A non-paint item passes only once its PlotType is known, either
        /// sent in the push or copied in from the cached shape during the merge.
        /// </summary>
        private bool CanPush(WrapTBPlotItem plotItem)
        {
            bool canPlot = false;
            if (plotItem.IsPaint || plotItem.PlotType != NativeTBPlotItemType.TB_S_PLOTYPE_NONE)
            {
                canPlot = true;
            }
            return canPlot;
        }
        /// <summary>
        /// Merges a repeated paint push into its cached clone. A null layout, a false IsFigure or
        /// an empty GroupID leave the cached value alone, so an IsFigure that was once true stays
        /// true. Override paint IDs are added to the cached list, and IDs already present are
        /// skipped.
        /// </summary>
        private void UpdatePaintPlotItemCache(WrapTBPlotItem toPlotItem, WrapTBPlotItem fromPlotItem)
        {
            if (fromPlotItem.PlotLayout != null)
            {
                toPlotItem.PlotLayout = fromPlotItem.PlotLayout;
            }

            if (fromPlotItem.IsFigure)//>>是否显示面板
            {
                toPlotItem.IsFigure = fromPlotItem.IsFigure;
            }
            if(fromPlotItem.GroupID.HasValue)
            {
                toPlotItem.GroupID = fromPlotItem.GroupID;                
            }
            if (fromPlotItem.OverridePlotDic.Count > 0)
            {
                foreach (long overridePaintId in fromPlotItem.OverridePlotDic)
                {
                    if (!toPlotItem.OverridePlotDic.Contains(overridePaintId))
                        toPlotItem.OverridePlotDic.Add(overridePaintId);
                }
            }

        }
        /// <summary>
        /// Merges a repeated shape push field by field. A NONE plot type, the STD x scale, null
        /// style parts, a pagination without a value and an empty key column all count as not sent,
        /// and the cached value is kept.
        /// </summary>
        private void UpdateShapePlotItemCache(WrapTBPlotItem toShapePlotItem, WrapTBPlotItem fromShapePlotItem)
        {
            if (toShapePlotItem == null)
            {
                return;
            }

            if (fromShapePlotItem.PlotType != NativeTBPlotItemType.TB_S_PLOTYPE_NONE)
            {
                toShapePlotItem.PlotType = fromShapePlotItem.PlotType;
            }

            if (fromShapePlotItem.XType != XScaleType.STD)
            {
                toShapePlotItem.XType = fromShapePlotItem.XType;
            }

            if (fromShapePlotItem.PlotShowStatusInfo != null)
            {
                toShapePlotItem.PlotShowStatusInfo = fromShapePlotItem.PlotShowStatusInfo;
            }
            // Each style field is copied only when it has a value, so a push carrying only Width
            // keeps the cached Color, LineType, Style and LineDisplay.
            if (fromShapePlotItem.PlotItemStyle != null)
            {
                if (toShapePlotItem.PlotItemStyle == null)
                {
                    toShapePlotItem.PlotItemStyle = new TBPlotItemStyle();
                }
                if (fromShapePlotItem.PlotItemStyle.Color.HasValue)
                {
                    // A cached shape without a style is given an empty one above, so the
                    // pushed values are merged into it.
                    toShapePlotItem.PlotItemStyle.Color = fromShapePlotItem.PlotItemStyle.Color;
                }
                if (fromShapePlotItem.PlotItemStyle.LineType.HasValue)
                {
                    toShapePlotItem.PlotItemStyle.LineType = fromShapePlotItem.PlotItemStyle.LineType;
                }
                if (fromShapePlotItem.PlotItemStyle.Style.HasValue)
                {
                    toShapePlotItem.PlotItemStyle.Style = fromShapePlotItem.PlotItemStyle.Style;
                }
                if (fromShapePlotItem.PlotItemStyle.Width.HasValue)
                {
                    toShapePlotItem.PlotItemStyle.Width = fromShapePlotItem.PlotItemStyle.Width;
                }
                if (fromShapePlotItem.PlotItemStyle.LineDisplay.HasValue)
                {
                    toShapePlotItem.PlotItemStyle.LineDisplay = fromShapePlotItem.PlotItemStyle.LineDisplay;
                }
            }
            if (fromShapePlotItem.DataPagination.HasValue)
            {
                toShapePlotItem.DataPagination = fromShapePlotItem.DataPagination;
            }
            if (!string.IsNullOrEmpty(fromShapePlotItem.KeyColumn))
            {
                toShapePlotItem.KeyColumn = fromShapePlotItem.KeyColumn;
            }
            // Only pushes whose type is NONE bring data into the cache, so the second argument is
            // always true here.
            if (IsRequireCacheData(fromShapePlotItem))
            {
                fromShapePlotItem.CopyDataTo(toShapePlotItem, IsRequireCacheData(fromShapePlotItem));
            }
        }
        /// <summary>
        /// True for items whose type is NONE. This one test decides both whether a new clone keeps
        /// its data and whether merged data is copied into the cache.
        /// </summary>
        private bool IsRequireCacheData(WrapTBPlotItem plotItem)
        {
            return plotItem.PlotType == NativeTBPlotItemType.TB_S_PLOTYPE_NONE;
        }

        /// <summary>
        /// Null and paint items are ignored, so only shape lines reach the style cache.
        /// </summary>
        public void UpdatePlotStyleCache(string key, WrapTBPlotItem plotItem)
        {
            if (plotItem == null ||plotItem.IsPaint)
            {
                return;
            }
            PlotStyles.AddPlotStyle(key, plotItem);
        }
        /// <summary>
        /// Hides Dictionary.Clear rather than overriding it, so calling Clear through a Dictionary
        /// reference skips the override-list and style cleanup.
        /// </summary>
        public void Clear()
        {
            foreach (WrapTBPlotItem item in this.Values)
            { item.OverridePlotDic.Clear(); }
            base.Clear();
            PlotStyles.ClearPlotStyle();
        }
    }

    /// <summary>
    /// Merges line styles per string key: the first style seen for a key creates the entry, and
    /// later styles overwrite only the fields they carry.
    /// </summary>
    public class PlotStyleCache
    {
        Dictionary<string, TBPlotItemStyle> plotStyleDic = new Dictionary<string, TBPlotItemStyle>();
        /// <summary>
        /// 增加指标线样式
        /// </summary>
        public void AddPlotStyle(string key, WrapTBPlotItem plotItem)
        {
            if (plotItem == null || plotItem.PlotItemStyle == null)
            {
                return;
            }
            TBPlotItemStyle plotStyle = GetPlotStyle(key);
            if (plotStyle == null)
            {
                // A new entry copies Color, LineType, Style and Width into a separate object, so
                // later merges do not change the item's own style; LineDisplay is not kept in this
                // cache.
                plotStyle = new TBPlotItemStyle()
                {
                    Color = plotItem.PlotItemStyle.Color,
                    LineType = plotItem.PlotItemStyle.LineType,
                    Style = plotItem.PlotItemStyle.Style,
                    Width = plotItem.PlotItemStyle.Width
                };                
                plotStyleDic[key] = plotStyle;
            }
            else
            {
                if (plotItem.PlotItemStyle.Color.HasValue)
                {
                    plotStyle.Color = plotItem.PlotItemStyle.Color;
                }
                if (plotItem.PlotItemStyle.LineType.HasValue)
                {
                    plotStyle.LineType = plotItem.PlotItemStyle.LineType;
                }
                if (plotItem.PlotItemStyle.Style.HasValue)
                {
                    plotStyle.Style = plotItem.PlotItemStyle.Style;
                }
                if (plotItem.PlotItemStyle.Width.HasValue)
                {
                    plotStyle.Width = plotItem.PlotItemStyle.Width;
                }
            }
        }
        /// <summary>
        /// 获取指标线样式
        /// </summary>
        public TBPlotItemStyle GetPlotStyle(string key)
        {
            // Returns null for an unknown key instead of throwing, which AddPlotStyle relies on to
            // decide between creating and merging.
            TBPlotItemStyle plotStyle = null;
            if (plotStyleDic.ContainsKey(key))
            {
                plotStyle = plotStyleDic[key];
            }
            return plotStyle;
        }
        /// <summary>
        /// 清除指标线缓存
        /// </summary>
        public void ClearPlotStyle()
        {
            plotStyleDic.Clear();
        }
    }
}
