/*
 * Hosts a bottom-docked toolbar for the time-sharing chart with an "指标" group: a restore button
 * plus one check item per indicator from the list built with false. The group is built on the
 * first OnLoad. An indicator click reads the item's own Checked value and either switches to that
 * strategy or deletes it, while restore clears every strategy. SyncIndexBarItemCheckedStatus can
 * re-derive the check marks from the strategy names the view model reports.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LanroVik.ExtendToolBar;
using BriviVik.Common;
using BriviVik.Modules.KChart.Views.Chart.IndexBar;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public partial class TimeSharingIndexBarUC : UserControl
    {
        private KLineIndexData chartIndexData = new KLineIndexData(false);
        private TimeSharingChart tChart;

        public TimeSharingIndexBarUC(TimeSharingChart tChart)
        {
            InitializeComponent();

            this.tChart = tChart;
            Dock = DockStyle.Bottom;
            Margin = new Padding(0);
        }

        /// <summary>
        /// Guards OnLoad so that a repeated load returns before base.OnLoad, and Load handlers and
        /// the toolbar build run once.
        /// </summary>
        private bool isLoaded;

        protected override void OnLoad(EventArgs e)
        {
            if (isLoaded)
                return;
            isLoaded = true;
            base.OnLoad(e);

            InitToolBar();
        }
        #region【工具条】

        private ExtendButtonBarItem barIndexItem, barTempItem;
        private List<ButtonBarItem> tempBarItems = new List<ButtonBarItem>();

        private void InitToolBar()
        {
            AddIndexBarItems();
        }

        /// <summary>
        /// Returns if the group already exists. Items are the restore button followed by one tagged
        /// check item per indicator, in list order; the style is applied before the group is
        /// expanded.
        /// </summary>
        public void AddIndexBarItems()
        {
            if (barIndexItem != null)
                return;
            barIndexItem = new ExtendButtonBarItem("指标");
            extendBar.Items.Add(barIndexItem);

            List<ButtonBarItem> items = new List<ButtonBarItem>();
            ButtonBarItem retoreItem = new ButtonBarItem("恢复默认");
            retoreItem.ItemClick += RetoreItem_ItemClick;
            items.Add(retoreItem);

            foreach (ChartIndexInfo indexInfo in chartIndexData.ChartIndexs)
            {
                CheckBarItem indexBarItem = new CheckBarItem(indexInfo.IndexTitle);
                indexBarItem.Tag = indexInfo;
                indexBarItem.BorderWidth = 0;
                indexBarItem.ItemClick += IndexBarItem_ItemClick;
                items.Add(indexBarItem);
            }

            barIndexItem.Items.AddRange(items);

            ExtendBarEx.SetBarStyle(extendBar);

            extendBar.ExPandChildItems(barIndexItem);
        }
        /// <summary>
        /// The first call creates the "模板" group with a single "标准" item. Later calls remove from
        /// that group the items listed in tempBarItems and add nothing new. The bar style is
        /// reapplied each time.
        /// </summary>
        public void AddTempBarItems()
        {
            List<ButtonBarItem> items = new List<ButtonBarItem>();
            if (barTempItem == null)
            {
                barTempItem = new ExtendButtonBarItem("模板");
                extendBar.Items.Add(barTempItem);

                ButtonBarItem normalTempItem = new ButtonBarItem("标准");
                normalTempItem.ItemClick += (sender, e) =>
                {
                };
                items.Add(normalTempItem);
            }               
            else            
                tempBarItems.ForEach(x => barTempItem.Items.Remove(x));
                
            barTempItem.Items.AddRange(items);

            ExtendBarEx.SetBarStyle(extendBar);
        }

        /// <summary>
        /// Ignored unless a view model exists and the sender is a CheckBarItem tagged with a
        /// ChartIndexInfo. The item's Checked value at click time selects SwitchStrategy when
        /// checked and DeleteStrategy when unchecked.
        /// </summary>
        private void IndexBarItem_ItemClick(object sender, BarItemClickEventArgs e)
        {
            if (tChart?.ViewModel == null || !(sender is CheckBarItem indexBarItem) || !(indexBarItem.Tag is ChartIndexInfo indexInfo))
                return;

            if (indexBarItem.Checked)
                tChart.ViewModel.SwitchStrategy(indexInfo.IndexCode);
            else
                tChart.ViewModel.DeleteStrategy(indexInfo.IndexCode);
        }
        /// <summary>
        /// Clears all strategies on the view model; the check marks are not resynced here.
        /// </summary>
        private void RetoreItem_ItemClick(object sender, BarItemClickEventArgs e)
        {
            tChart.ViewModel.ClearStrategyes();
        }

        /// <summary>
        /// Checks each tagged CheckBarItem whose code matches a strategy name, compared
        /// case-insensitively. barIndexItem must already exist, since it is read without a check.
        /// </summary>
        public void SyncIndexBarItemCheckedStatus()
        {
            var strategies = new List<string>(tChart.ViewModel.GetStrategys());
            foreach (var subItem in barIndexItem.Items)
            {
                if (subItem is CheckBarItem checkItem)
                {
                    var chartIndexInfo = subItem.Tag as ChartIndexInfo;
                    if (chartIndexInfo != null)
                    {
                        checkItem.Checked = strategies.Exists(x => string.Compare(x, chartIndexInfo.IndexCode, true) == 0);
                    }
                }
            }
        }

        #endregion

        #region 【皮肤相关】
        /// <summary>
        /// 设置皮肤风格
        /// </summary>
        public void SetTheme(ThemeType themeType)
        {
            // Theme changes reach the inner toolbar only.
            ExtendBarEx.SetTheme(extendBar, themeType);
        }
        #endregion
    }
}
