/*
 * Caches plot items by paint ID. Each entry is either a clone of a paint item or a container whose
 * Shapes map each legend to a cached shape item. AddCachePlotItem merges an incoming item into its
 * entry and records its style under a code-and-legend key. If the item is a paint item or has a
 * known plot type, it then fills the item's missing parts from the cache and appends it to
 * ReadyList. Later partial updates are completed this way from earlier ones. The class only
 * appends to ReadyList, and Clear leaves that list as it is.
 */
using System.Collections.Generic;
using System.Linq;
using torsafen;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Enums;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Plot;

namespace BriviVik.Modules.KChart.Plot
{
    public class TBPlotItemCache : Dictionary<long, WrapTBPlotItem>
    {
        /// <summary>
        /// Per-legend styles, filled through UpdatePlotStyleCache for non-paint items only.
        /// </summary>
        private PlotStyleCache plotStyles = new PlotStyleCache();

        /// <summary>
        /// Holds incoming items after SetPlotItemByCache has filled them, in the order
        /// AddCachePlotItem pushed them.
        /// </summary>
        private List<WrapTBPlotItem> readyList = new List<WrapTBPlotItem>();

        public PlotStyleCache PlotStyles => plotStyles;

        public List<WrapTBPlotItem> ReadyList => readyList;


        /// <summary>
        /// Returns the cached entry when the paint ID was already present. On the first call for an
        /// ID it returns the passed-in item, not the clone stored in the cache.
        /// </summary>
        public WrapTBPlotItem AddCachePlotItem(WrapTBPlotItem plotItem,string code)
        {
            WrapTBPlotItem retPlotItem = plotItem;
            if (!ContainsKey(plotItem.PaintID))
            {
                WrapTBPlotItem pItem = null;
                // A paint item is cached whole as a clone. A non-paint item gets a container that
                // holds only the grouping and layout fields, and the item itself is stored under
                // its legend.
                if (plotItem.IsPaint)
                {
                    pItem = plotItem.Clone();
                    Add(plotItem.PaintID, pItem);
                }
                else
                {
                    pItem = new WrapTBPlotItem();
                    pItem.PaintID = plotItem.PaintID;
                    pItem.GroupID = plotItem.GroupID;
                    pItem.IsFigure = plotItem.IsFigure;
                    pItem.PlotLayout = plotItem.PlotLayout;
                    pItem.Seq = plotItem.Seq;
                    pItem.LayerId = plotItem.LayerId;
                    Add(plotItem.PaintID, pItem);

                    // The clone argument is true only when the item's plot type is unknown.
                    WrapTBPlotItem refPlotItem = plotItem.Clone(IsRequireCacheData(plotItem));
                    pItem.Shapes[plotItem.Legend] = refPlotItem;
                }
            }
            else
            {
                retPlotItem = this[plotItem.PaintID];

                if (plotItem.IsPaint)
                {
                    UpdatePaintPlotItemCache(retPlotItem, plotItem);
                }
                else
                {
                    // This is the first item with this legend under the paint ID.
                    if (!retPlotItem.Shapes.ContainsKey(plotItem.Legend))
                    {
                        WrapTBPlotItem refPlotItem = plotItem.Clone(IsRequireCacheData(plotItem));
                        retPlotItem.Shapes[plotItem.Legend] = refPlotItem;
                    }
                    else
                    {
                        WrapTBPlotItem refPlotItem = retPlotItem.Shapes[plotItem.Legend];
                        // An incoming item with an unknown type takes its type and control type
                        // from the cached shape. CanPush then sees a known type and pushes it.
                        // Because the type is now known, IsRequireCacheData returns false inside
                        // UpdateShapePlotItemCache, so this update's data is not copied into the
                        // cache.
                        if (refPlotItem != null && refPlotItem.PlotType != NativeTBPlotItemType.PlotType_UnKnown && plotItem.PlotType == NativeTBPlotItemType.PlotType_UnKnown)
                        {
                            plotItem.PlotType = refPlotItem.PlotType;
                            plotItem.ControlType = refPlotItem.ControlType;
                        }

                        UpdateShapePlotItemCache(refPlotItem, plotItem);
                    }
                }

            }

            // Paint items are skipped inside UpdatePlotStyleCache, so only shape items add styles.
            UpdatePlotStyleCache(code + "-" + plotItem.Legend, plotItem);


            // An item whose type is still unknown after the merge only updates the cache and is
            // not pushed.
            if (CanPush(plotItem))
            {
                // The pushed object is the incoming item, filled from the cache, and not the
                // cached entry itself.
                SetPlotItemByCache(plotItem);
                ReadyList.Add(plotItem);
            }

            return retPlotItem;
        }

        /// <summary>
        /// Without a shape name this returns the top-level entry. With a shape name it returns that
        /// legend's shape. It returns null when either is missing.
        /// </summary>
        public WrapTBPlotItem GetCachePlotItem(long pid,string shapeName = null)
        {
            WrapTBPlotItem plotItem = null;
            if (ContainsKey(pid))
            {
                if (string.IsNullOrEmpty(shapeName))
                {
                    plotItem = this[pid];
                }
                else
                {
                    var pItem = this[pid];
                    if (pItem.Shapes.ContainsKey(shapeName))
                    {
                        plotItem = pItem.Shapes[shapeName];
                    }
                }
            }
            return plotItem;
        }

        /// <summary>
        /// Group-level fields come from the top-level entry and shape-level fields from the legend
        /// entry, so a shape's own show status replaces the group one.
        /// </summary>
        private void SetPlotItemByCache(WrapTBPlotItem plotItem)
        {
            var fullPlot = GetCachePlotItem(plotItem.PaintID);
            if (fullPlot != null)
            {
                fullPlot.UpdatePlotLayoutInfo(plotItem);
                plotItem.IsFigure = fullPlot.IsFigure;
                plotItem.GroupID = fullPlot.GroupID;
                plotItem.Seq = fullPlot.Seq;
                plotItem.LayerId = fullPlot.LayerId;
                // Cloned so the pushed item does not share the cached status object. If the cache
                // has no status, the item's status becomes null.
                plotItem.PlotShowStatusInfo = fullPlot.PlotShowStatusInfo?.Clone();

            }

            var shapePlot = GetCachePlotItem(plotItem.PaintID, plotItem.Legend);
            if (shapePlot != null)
            {
                plotItem.PlotType = shapePlot.PlotType;
                plotItem.ControlType = shapePlot.ControlType;
                plotItem.XType = shapePlot.XType;
                plotItem.YType = shapePlot.YType;
                plotItem.BottomOcType = shapePlot.BottomOcType;
                plotItem.TopOcType = shapePlot.TopOcType;
                plotItem.MaringinTop = shapePlot.MaringinTop;
                plotItem.MaringinBottom = shapePlot.MaringinBottom;
                // The item gets a style object first if it lacks one, and the cached style is then
                // copied into it.
                if (shapePlot.PlotItemStyle != null)
                {
                    if (plotItem.PlotItemStyle == null)
                    {
                        plotItem.PlotItemStyle = new TBPlotItemStyle();
                    }
                    shapePlot.PlotItemStyle.CopyTo(plotItem.PlotItemStyle);
                }
                if (shapePlot.PlotShowStatusInfo != null)
                {
                    if (plotItem.PlotShowStatusInfo == null)
                    {
                        plotItem.PlotShowStatusInfo = new TBPlotShowStatusInfo();
                    }
                    shapePlot.PlotShowStatusInfo.CopyTo(plotItem.PlotShowStatusInfo);
                }
                plotItem.DataPagination = shapePlot.DataPagination;
                plotItem.TableTitle = shapePlot.TableTitle;
                plotItem.KeyColumn = shapePlot.KeyColumn;

                #region 拷贝渲染数据
                // Stored render data is copied only when the cached shape reports it has some.
                if (shapePlot.HasStoreData)
                {
                    plotItem.CopyDataFrom(shapePlot);
                }

                #endregion

            }
        }

        /// <summary>
        /// 清除数据指定图元数据
        /// </summary>
        public void DeleteCachePlotItem(long pid, string shapeName = null)
        {
            // Without a shape name the whole entry goes, with all its shapes. Otherwise only that
            // legend is removed. Unknown IDs and legends are ignored.
            if (ContainsKey(pid))
            {
                if (string.IsNullOrEmpty(shapeName))
                {
                    Remove(pid);
                }
                else
                {
                    var pItem = this[pid];
                    if (pItem.Shapes.ContainsKey(shapeName))
                    {
                        pItem.Shapes.Remove(shapeName);
                    }
                }
            }
        }

        private bool CanPush(WrapTBPlotItem plotItem)
        {
            bool canPush = false;
            if (plotItem.IsPaint|| plotItem.PlotType != NativeTBPlotItemType.PlotType_UnKnown)
            {
                canPush = true;
            }
            return canPush;
        }

        /// <summary>
        /// IsFigure can only be set to true here, never back to false. GroupID changes only when
        /// the incoming one has a value. Override paint IDs are added without duplicates, and show
        /// status is cloned.
        /// </summary>
        private void UpdatePaintPlotItemCache(WrapTBPlotItem toPlotItem,WrapTBPlotItem fromPlotItem)
        {
            fromPlotItem.UpdatePlotLayoutInfo(toPlotItem);

            if (fromPlotItem.IsFigure)
            {
                toPlotItem.IsFigure = fromPlotItem.IsFigure;
            }
            if (fromPlotItem.GroupID.HasValue)
            {
                toPlotItem.GroupID = fromPlotItem.GroupID;
            }

            if (fromPlotItem.OverridePlotDic.Count > 0)
            {
                foreach (long paintID in fromPlotItem.OverridePlotDic)
                {
                    if (!toPlotItem.OverridePlotDic.Contains(paintID))
                    {
                        toPlotItem.OverridePlotDic.Add(paintID);
                    }
                }
            }

            //判断显示状态
            if (fromPlotItem.PlotShowStatusInfo != null)
            {
                toPlotItem.PlotShowStatusInfo = fromPlotItem.PlotShowStatusInfo.Clone();
            }
        }


        /// <summary>
        /// A null target is ignored. Unlike the paint merge, the show status object is assigned,
        /// not cloned, so the cached shape shares it with the incoming item.
        /// </summary>
        private void UpdateShapePlotItemCache(WrapTBPlotItem toShapePlotItem, WrapTBPlotItem fromShapePlotItem)
        {
            if (toShapePlotItem==null)
            {
                return ;
            }    

            // An unknown type or unknown X scale never overwrites a known one.
            if (fromShapePlotItem.PlotType != NativeTBPlotItemType.PlotType_UnKnown)
            {
                toShapePlotItem.PlotType = fromShapePlotItem.PlotType;
                toShapePlotItem.ControlType = fromShapePlotItem.ControlType;
            }
        
            if (fromShapePlotItem.XType!=XScaleType.Unkown)
            {
                toShapePlotItem.XType = fromShapePlotItem.XType;
            }

            //判断显示状态
            if (fromShapePlotItem.PlotShowStatusInfo != null )
            {
                toShapePlotItem.PlotShowStatusInfo = fromShapePlotItem.PlotShowStatusInfo;
            }

            //图元样式
            if (fromShapePlotItem.PlotItemStyle != null)
            {
                // Style is merged field by field, including LineDisplay, so only fields that have
                // a value replace cached ones.
                if (toShapePlotItem.PlotItemStyle == null)
                {
                    toShapePlotItem.PlotItemStyle = new TBPlotItemStyle();
                }
                if (fromShapePlotItem.PlotItemStyle.Color.HasValue)
                {
                    toShapePlotItem.PlotItemStyle.Color = fromShapePlotItem.PlotItemStyle.Color;
                }
                if (fromShapePlotItem.PlotItemStyle.FontSize.HasValue)
                {
                    toShapePlotItem.PlotItemStyle.FontSize = fromShapePlotItem.PlotItemStyle.FontSize;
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

            // Column info is passed on every time, with no value check.
            fromShapePlotItem.UpdateColumnInfo(toShapePlotItem);
            //数据分页
            if (fromShapePlotItem.DataPagination.HasValue)
            {
                toShapePlotItem.DataPagination = fromShapePlotItem.DataPagination;
            }
            //动态表格变量
            if (!string.IsNullOrEmpty(fromShapePlotItem.KeyColumn))
            {
                toShapePlotItem.KeyColumn = fromShapePlotItem.KeyColumn;
            }

            // Data is copied only when the incoming item's plot type is unknown.
            if (IsRequireCacheData(fromShapePlotItem))
            {
                fromShapePlotItem.CopyDataTo(toShapePlotItem, IsRequireCacheData(fromShapePlotItem));
            }
        }


        /// <summary>
        /// True exactly when the plot type is PlotType_UnKnown.
        /// </summary>
        private bool IsRequireCacheData(WrapTBPlotItem plotItem)
        {
            return plotItem.PlotType == NativeTBPlotItemType.PlotType_UnKnown ? true : false;
        }

        public void UpdatePlotStyleCache(string key, WrapTBPlotItem plotItem)
        {
            if (plotItem == null || plotItem.IsPaint)
            {
                return;
            }
            this.PlotStyles.AddPlotStyle(key, plotItem);
        }

        /// <summary>
        /// Declared with new, so only calls made through a TBPlotItemCache reference run this.
        /// Calls through a Dictionary reference run the base Clear and keep the override lists and
        /// styles.
        /// </summary>
        public new void Clear()
        {
            foreach (var item in Values)
            {
                // Override lists are emptied while the entries are still reachable, before the
                // base Clear drops them.
                item.OverridePlotDic.Clear();
            }
            base.Clear();
            PlotStyles.ClearPlotStyle();
        }

    }

}
