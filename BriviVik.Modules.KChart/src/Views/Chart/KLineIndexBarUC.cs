/*
 * Hosts a bottom-docked toolbar for the K-line chart with an "指标" group: a restore-default button,
 * one check item per indicator from the K-line indicator list, a "更多指标" button and a "模板"
 * drop-down. The group is built once, on load, and only for a non-blank chart. Every click is
 * routed to the chart view, which is found lazily through the view model of the owning KLineChart.
 * After an indicator click or a restore, the check marks are rebuilt from the formulas the trade
 * model holds, so they follow the model and not the click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanroVik.ExtendToolBar;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.KChart.Views.Chart.IndexBar;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Model.Templates;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Services.Tactic;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// k线图指标工具条
    /// </summary>
    public partial class KLineIndexBarUC : UserControl
    {
        /// <summary>
        /// Resolved through kLineChart.ViewModel.ViewAction.View and cached in _kChart on the first
        /// non-null result. While any link in that chain is null, each access returns null and
        /// tries again on the next access.
        /// </summary>
        private KChartGraphUserControl kChart
        {
            get { return _kChart ?? (_kChart = kLineChart?.ViewModel?.ViewAction?.View); }
        }
        private KChartGraphUserControl _kChart;
        public bool IsInited { get; set; }
        private KLineChart kLineChart;
        /// <summary>
        /// Indicator list for the K-line bar, built with true; the time-sharing bar builds its list
        /// with false.
        /// </summary>
        private KLineIndexData chartIndexData = new KLineIndexData(true);

        /// <summary>
        /// The designer starts the control hidden, and the toolbar is built only in OnLoad, so the
        /// control stays invisible until InitToolBar shows it.
        /// </summary>
        public KLineIndexBarUC(KLineChart kLineChart)
        {
            InitializeComponent();

            this.kLineChart = kLineChart;
            Dock = DockStyle.Bottom;
            Margin = new Padding(0);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitToolBar();
        }
        #region 【工具栏及子项】

        ExtendButtonBarItem barIndexItem;
        ContextMenuStrip templateMenuStrip = new ContextMenuStrip();
        List<ButtonBarItem> tempBarItems = new List<ButtonBarItem>();

        /// <summary>
        /// The inner bar's visibility follows IsBlankChart on every call. A blank chart returns
        /// before IsInited is set, so a later call can still build the toolbar once. A non-blank
        /// chart builds it exactly once and makes the control visible.
        /// </summary>
        private void InitToolBar()
        {
            extendBar.Visible = !kLineChart.IsBlankChart;
            if (IsInited || kLineChart.IsBlankChart) return;
            IsInited = true;
            AddIndexBarItems();
            this.Visible = true;
        }
        /// <summary>
        /// Returns at once if the group already exists, so repeated calls add nothing. Items are
        /// added in a fixed order: restore, one check item per indicator in list order, more
        /// indicators, then templates. The style is applied only after all items exist, and the
        /// group is expanded last.
        /// </summary>
        public void AddIndexBarItems()
        {
            if (barIndexItem != null)
                return;
            barIndexItem = new ExtendButtonBarItem("指标");
            extendBar.Items.Add(barIndexItem);

            List<BarItemBase> items = new List<BarItemBase>();
            ButtonBarItem retoreItem = new ButtonBarItem("恢复默认");
            retoreItem.ItemClick += RetoreItem_ItemClick;
            items.Add(retoreItem);


            // Each item carries its ChartIndexInfo in Tag; the click handler and the check-state
            // sync read the indicator code back from there.
            foreach (ChartIndexInfo indexInfo in chartIndexData.ChartIndexs)
            {
                CheckBarItem indexBarItem = new CheckBarItem(indexInfo.IndexTitle);
                indexBarItem.Tag = indexInfo;
                indexBarItem.BorderWidth = 0;
                indexBarItem.ItemClick += IndexBarItem_ItemClick;
                items.Add(indexBarItem);
            }

            var more = new ButtonBarItem("更多指标");
            more.ItemClick += MoreIndexItem_ItemClick;
            items.Add(more);

            DropDownBarItem manageItem = new DropDownBarItem();
            manageItem.Direction = ButtonDirection.Down;
            manageItem.Caption = "模板";
            manageItem.ItemClick += TemplateBarItem_ItemClick;
            items.Add(manageItem);

            barIndexItem.Items.AddRange(items);

            ExtendBarEx.SetBarStyle(extendBar);

            extendBar.ExPandChildItems(barIndexItem);
        }

        /// <summary>
        /// Delegates to InitToolBar, so it shares the same build-once and blank-chart rules.
        /// </summary>
        public void AddTempBarItems()
        {
            InitToolBar();
        }
        /// <summary>
        /// A null or empty relation does nothing, and so does a template id the module service
        /// cannot resolve. Otherwise the division heights are copied onto the trade chart first,
        /// and then the view model applies the template.
        /// </summary>
        private void ApplyKChartTemplate(KChartRelationItem relationItem)
        {
            if (relationItem == null || relationItem.IsTemplateEmpty())
            {
                return;
            }

            var templateData = ServiceLocator.Current.GetInstance<IModuleService>()
                .GetKChartTemplateData(relationItem.KChartTemplateId);

            if (templateData != null)
            {
                kChart.KLineChart.tradeChart.ChartDivHeightSet = templateData.ChartDivHeightSet.ToList();
                kChart.ViewModel.ApplyKChartTemplate(relationItem,templateData);
            }
        }

        private void BarItemManage_ItemClick(object sender, BarItemClickEventArgs e)
        {
            kChart?.ApplyTemplate();
        }

        /// <summary>
        /// Ignored unless the view model exists, the sender is a ButtonBarItem tagged with a
        /// ChartIndexInfo, and its code resolves to a formula. The check marks are resynced
        /// afterwards in every case, so clicking an indicator the model already holds re-checks it
        /// rather than removing it.
        /// </summary>
        private void IndexBarItem_ItemClick(object sender, BarItemClickEventArgs e)
        {
            if (kChart?.ViewModel == null || !(sender is ButtonBarItem indexBarItem) || !(indexBarItem.Tag is ChartIndexInfo chartIndexInfo))
                return;

            if (!ChartHelper.GetFormular(chartIndexInfo.IndexCode, out var findModel))
                return;

            // Decides whether the new indicator may be inserted, and may delete one existing
            // formula to make room. Trace: with A shown in main, B and C not, and C the current
            // indicator, clicking child D collects [B, C], deletes C and inserts D.
            bool CanInsertStrategyes()
            {
                var isMain = findModel.ShowMode == ETacticShowMode.Main;

                var existFormulars = kChart.ViewModel.TradeModel.ReadAllFormular();
                var removeFormulars = new List<ZenleTec.Modules.Entities.TradeUnit.TradeFormularModel>();
                // Returns false if the code is already loaded.
                if (existFormulars.Exists(x => x.Code == chartIndexInfo.IndexCode)) 
                    return false;
                foreach (var m in existFormulars)
                {
                    // A formula whose tactic cannot be found counts as not shown in main. For a
                    // main indicator, the first such main-area formula is deleted and the loop
                    // stops, so removeFormulars may stay partial.
                    var isCrossPic = TacticService.Instance.GetTactic(m.TacticSetting.Master.NativeStrategyKey)?.IsShowInMain() == true;
                    if (isCrossPic)
                    {
                        if (isMain)
                        {
                            kChart.ViewModel.DeleteStrategy(m.Code);
                            break;
                        }
                        continue;
                    }
                    removeFormulars.Add(m);
                }
                if (isMain) return true;

                // The selection is reset with -1 before the current indicator graph is read below.
                kChart.KLineChart?.SelectCurrentIndicator(-1);

                // The new child indicator takes the display index of the current indicator graph.
                if (kChart.KLineChart?.CurrentIndicatorGraph?.Indicatorinfo != null)
                {
                    kChart.KLineChart.GetIndicatorDisplayIndex();
                    var fhi = kChart.KLineChart.GetIndicatorDisplayIndex(kChart.KLineChart.CurrentIndicatorGraph.Indicatorinfo.Code);
                    kChart.KLineChart.SetIndicatorDisplayIndex(chartIndexInfo.IndexCode, fhi);
                }


                var codeToDelete = kChart.KLineChart?.CurrentIndicatorGraph?.Indicatorinfo?.Code;
                // Falls back to the last collected non-main formula when there is no current
                // indicator or it is a main one.
                if (string.IsNullOrEmpty(codeToDelete) || kChart.KLineChart.CurrentIndicatorGraph.Indicatorinfo.ShowMode == ETacticShowMode.Main)                
                    codeToDelete = removeFormulars.LastOrDefault()?.Code;

                // Only a formula that resolves as a Child is deleted; after that deletion,
                // insertion is allowed.
                if (!string.IsNullOrEmpty(codeToDelete) && ChartHelper.GetFormular(codeToDelete, out var model) && model.ShowMode == ETacticShowMode.Child)
                {
                    kChart.ViewModel.DeleteStrategy(codeToDelete);
                    return true;
                }
                
                // When nothing was deleted, insertion is allowed only if no non-main formula
                // exists.
                return removeFormulars.Count == 0;
            }
            if (CanInsertStrategyes())            
                kChart.ViewModel.InsertStrategyesByCode(chartIndexInfo.IndexCode);
           

            SyncIndexBarItemCheckedStatus();
        }
        /// <summary>
        /// Checks each tagged CheckBarItem when the trade model holds a formula with the same code,
        /// compared case-insensitively. kChart and barIndexItem are dereferenced without checks, so
        /// call this only after the toolbar is built and the view is resolved.
        /// </summary>
        public void SyncIndexBarItemCheckedStatus()
       {
            var formulars = kChart.ViewModel.TradeModel.ReadAllFormular();
            foreach (var subItem in barIndexItem.Items)
            {
                if (subItem is CheckBarItem checkItem)
                {
                    var chartIndexInfo = subItem.Tag as ChartIndexInfo;
                    if (chartIndexInfo != null)
                    {
                        checkItem.Checked = formulars.Exists(x => string.Compare(x.Code, chartIndexInfo.IndexCode, true) == 0);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the trade model's own relation item. If it has none, the module service supplies
        /// the default by category, exchange and classify id. The template is then applied and the
        /// check marks resynced.
        /// </summary>
        private void RetoreItem_ItemClick(object sender, BarItemClickEventArgs e)
        {
            KChartRelationItem getDefaultTemplateRelation()
            {
                var d = kChart.ViewModel.TradeModel.RelationItem;
                if (d==null) d = ServiceLocator.Current.GetInstance<IModuleService>().GetKChartTemplateRelation(kChart.ViewModel.CurCodeID.category, kChart.ViewModel.CurCodeID.exch, ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodeCategoryOrClassifyID(kChart.ViewModel.CurCodeID), true);
                return d;
            }

            var defaultItem = getDefaultTemplateRelation();
            ApplyKChartTemplate(defaultItem);
            SyncIndexBarItemCheckedStatus();
        }
       
        /// <summary>
        /// Runs the view model's insert command with a null parameter; does nothing if the view or
        /// view model is missing.
        /// </summary>
        private void MoreIndexItem_ItemClick(object sender, BarItemClickEventArgs e)
        {
            kChart?.ViewModel?.InsertTaticsCommand.Execute(null);
        }
        /// <summary>
        /// The menu items are reloaded from the chart on each click. The click point is raised by
        /// half the item height (e.g. an item 22 high moves it up 11), converted to screen
        /// coordinates from extendBar, and the menu opens above-right of it.
        /// </summary>
        private void TemplateBarItem_ItemClick(object sender, BarItemClickEventArgs e)
        {
            var locPointer = e.Location;
            locPointer.Y -= (e.Item.Height / 2);
            kChart?.LoadFormularTemplate(templateMenuStrip.Items, true);
            templateMenuStrip.Show(extendBar.PointToScreen(locPointer), ToolStripDropDownDirection.AboveRight);
        }
        #endregion

        #region 【皮肤相关】
        /// <summary>
        /// 设置皮肤风格
        /// </summary>
        public void SetTheme(ThemeType themeType)
        {
            // The theme is applied to the inner toolbar only.
            ExtendBarEx.SetTheme(extendBar, themeType);
        }
        #endregion
    }
}
