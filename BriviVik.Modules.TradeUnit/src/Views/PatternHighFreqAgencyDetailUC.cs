/*
 * Shows the view model's HighFreqInfos in a DevExpress grid and lets the view model drive that
 * grid through delegates it is handed: best-fit columns, focus the first row, read the focused
 * row, and set or clear the Source filter. The context menu is rebuilt each time it opens, from
 * the selected rows and the current pattern unit's HighFreqManager, and its items send parameters
 * or event items back through the view model. Cleanup detaches every delegate and drops the view
 * model, after which handlers guard with null-conditional access.
 */
namespace BriviVik.Modules.TradeUnit.Views
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using Microsoft.Practices.ServiceLocation;

    using BriviVik.Common.Interface;
    using BriviVik.Modules.Common;
    using BriviVik.Modules.Common.Forms;
    using BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels;

    using ZenleTec.Modules.Entities.TradeUnit;

    using CyvaNix.Log;

    #endregion

    public partial class PatternHighFreqAgencyDetailUC : BaseUserControl, ICleanup
    {
        #region fields
        
        /// <summary>发布信息列表是否位于底部</summary>
        private readonly bool IsPatternHighFreqAgencyDetailUCBottom;

        /// <summary>卸载标志符</summary>
        private bool m_unload;
        #endregion
        #region ctor & init

        /// <summary>构造函数</summary>
        /// <param name="isPatternHighFreqAgencyDetailUCBottom">发布信息列表是否位于底部</param>
        public PatternHighFreqAgencyDetailUC(bool isPatternHighFreqAgencyDetailUCBottom)
        {
            this.IsPatternHighFreqAgencyDetailUCBottom = isPatternHighFreqAgencyDetailUCBottom;
            this.InitializeComponent();
            // The view model must exist before BindData runs, because BindData reads HighFreqInfos
            // and assigns callbacks on it.
            this.ViewModel = ServiceLocator.Current.GetInstance<PatternHighFreqAgencyDetailViewModel>();
            if (!this.DesignMode)
            {
                this.BindData();
            }

            // At the bottom the header panel is moved under the grid and its title hidden;
            // otherwise the panel keeps its designer dock at the top.
            if (this.IsPatternHighFreqAgencyDetailUCBottom)
            {
                this.panel1.Dock = DockStyle.Bottom;
                this.label1.Visible = false;
            }
            else
            {
                this.label1.Visible = true;
            }

            ControlAppearance.ControlAutoSize(this, true, false, false, true);
        }

        /// <summary>Raises the <see cref="UserControl.Load"/> event.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        private void BindData()
        {
            this.gcInfos.InitGridControl(false, "", "", false, true, null, null);
            this.gvInfos.BorderStyle = BorderStyles.Default;
            this.gvInfos.OptionsView.ShowFooter = false;
            this.gvInfos.OptionsView.ColumnAutoWidth = false; //此行代码一定要放在设置数据源前面
            this.gvInfos.TopRowChanged += gvInfos_TopRowChanged;
            this.gcInfos.SizeChanged += this.gcInfos_SizeChanged;
            this.gvInfos.OptionsView.ShowIndicator = true;//显示行指示器
            this.gvInfos.IndicatorWidth = 45;//指定新的指示器宽度。
            this.gvInfos.CustomDrawRowIndicator += this.HandleCustomDrawRowIndicator;
            // Every delegate assigned here is set back to null in Cleanup, so the view model stops
            // calling into this control once it is cleaned up.
            this.gcInfos.DataSource = this.ViewModel.HighFreqInfos;
            this.ViewModel.BestFitColumnsAction = this.BestFitColumns;
            this.ViewModel.SetFocusedRowHandleAction = this.SetInfosFocusedRowHandle;
            this.ViewModel.ReadCurrentHighFreqInfoFunc = this.ReadCurrentHighFreqInfo;
            this.ViewModel.SetAutoFilterValueAction = this.SetAutoFilterValue;
            this.ViewModel.ClearColumnsFilterAction = this.ClearColumnsFilter;
        }

        /// <summary>自动最适列</summary>
        private void BestFitColumns()
        {
            // Best fit is deferred by a 50 ms WinForms timer, so it runs on the UI thread after
            // the current scroll or layout pass; each call makes its own timer, which stops and
            // disposes itself on its first tick.
            var _timer = new Timer();
            _timer.Interval = 50;
            _timer.Tick += (obj, ev) =>
                           {
                               _timer.Stop();
                               this.gvInfos.BestFitColumnContentWidth();
                               _timer.Enabled = false;
                               _timer.Dispose();
                           };
            _timer.Start();
        }

        /// <summary>设置信息焦点行</summary>
        private void SetInfosFocusedRowHandle()
        {
            // Handle 0 is the first visible row in the view's current sort and filter order.
            this.gvInfos.FocusedRowHandle = 0;
        }

        /// <summary>清除所有列过滤条件</summary>
        private void ClearColumnsFilter()
        {
            this.gvInfos.ClearColumnsFilter();
        }

        /// <summary>设置自动过滤值</summary>
        private void SetAutoFilterValue(string highFreqInfoSource)
        {
            // An Equals condition on the Source column; cmInfo_Opening reads this same filter
            // value to choose between filtering and clearing.
            this.gvInfos.SetAutoFilterValue(
                this.gridColumnSource, highFreqInfoSource, AutoFilterCondition.Equals);
        }

        /// <summary>读取当前行列</summary>
        /// <returns>获取当前选中的情报行</returns>
        private CPatternHighFreqInfo ReadCurrentHighFreqInfo()
        {
            // A negative handle means no data row is focused, so callers get null.
            if (this.gvInfos.FocusedRowHandle < 0)
            {
                return null;
            }

            return gvInfos.GetRow(gvInfos.FocusedRowHandle) as CPatternHighFreqInfo;
        }

        /// <summary>发布信息的行会变化</summary>
        private void gvInfos_TopRowChanged(object sender, EventArgs e)
        {
            this.BestFitColumns();
        }

        /// <summary>发布信息列表发生尺寸变化</summary>
        private void gcInfos_SizeChanged(object sender, EventArgs e)
        {
            // Reports the new visible row count; the null-conditional covers resize events after
            // Cleanup has cleared ViewModel.
            this.ViewModel?.GetVisibleRowCountCommand.Execute(gvInfos.GetVisibleRowCount());
        }

        private void cmInfo_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Items are removed and re-added on every opening, so the menu always reflects the
            // current selection and filter state.
            cmInfo.Items.Clear();
            // Any break in this chain (no unit, a different unit type, no manager) yields null,
            // and the menu is not shown.
            var manager = ((this.ViewModel?.TradeUint.CurrentTradeUnit as PatternTreeUnitModel)
                ?.DataObject as PatternUnitModel)?.HighFreqManager;
            if (manager == null)
            {
                e.Cancel = true;
                return;
            }

            var lsInfos = this.gvInfos.GetSelectedRows().Select(c => this.gvInfos.GetRow(c) as CPatternHighFreqInfo).ToList();
            if (lsInfos.Count == 0)
            {
                e.Cancel = true;
                return;
            }

            this.cmInfo.Items.Add(tsmiParamEventSend);
            // With no Source filter the item offers to filter and is enabled only when a row is
            // focused; with a filter it offers to clear. The click handler passes the current
            // filter value, null or not, so the command can tell the two cases apart.
            if (this.gvInfos.GetAutoFilterValue(gridColumnSource) == null)
            {
                this.tsmiFilterEventSource.Text = "过滤选中操作源";
                this.tsmiFilterEventSource.Enabled = this.ReadCurrentHighFreqInfo() != null;
            }
            else
            {
                this.tsmiFilterEventSource.Text = "清除过滤";
            }

            this.cmInfo.Items.Add(this.tsmiFilterEventSource);
            HashSet<UnitNameItem> hs = null;
            var dic = new Dictionary<string, List<UnitNameItem>>();
            foreach (var lsInfo in lsInfos)
            {
                // If any selected row has no registered events, the menu shows only the two fixed
                // items, because returning here does not cancel it.
                if (!manager.DtEvents.TryGetValue(lsInfo.InfoKey, out hs) || hs == null || hs.Count == 0)
                {
                    return;
                }

                List<UnitNameItem> ls = null;
                foreach (var un in hs.ToList())
                {
                    // Items are grouped by "WorkSpaceName@GroupName", and every selected row
                    // appends its matching items to the same list.
                    var key = un.WorkSpaceName + "@" + un.GroupName;
                    if (!dic.TryGetValue(key, out ls))
                    {
                        dic.Add(key, ls = new List<UnitNameItem>());
                    }
                    ls.Add(un);
                }
            }

            // Only groups whose list holds as many items as there are selected rows are offered.
            // Example: with 3 rows selected, a key gathering 3 items is kept, while one gathering
            // 2 is dropped.
            var lsExists = dic.Values.Where(c => c.Count == lsInfos.Count).ToList();
            if (lsExists.Count == 0)
            {
                return;
            }

            this.cmInfo.Items.Add(this.toolStripSeparator3);
            foreach (var ls in lsExists)
            {
                // The caption comes from the first item; the whole list travels in Tag to
                // EventItemMenu_Click.
                var tsmi = new ToolStripMenuItem(ls[0].GroupName);
                tsmi.Tag = ls;
                tsmi.Click += this.EventItemMenu_Click;
                this.cmInfo.Items.Add(tsmi);
            }
        }

        private void tsmiParamEventSend_Click(object sender, EventArgs e)
        {
            var lsInfos = this.gvInfos.GetSelectedRows().Select(c => this.gvInfos.GetRow(c) as CPatternHighFreqInfo).ToList();
            if (lsInfos.Count == 0)
            {
                return;
            }

            var pu = (this.ViewModel?.TradeUint.CurrentTradeUnit as PatternTreeUnitModel)?.DataObject as PatternUnitModel;
            if (pu == null)
            {
                return;
            }

            // The dialog is opened in unit-parameter mode for the current pattern unit; a null
            // result or an empty parameter list means nothing is sent.
            var param = ServiceLocator.Current.GetInstance<IModuleService>().ShowHighFreqParamSetting(this.FindForm(), new CPatternHighFreqParamSetting
                                                                                                                                     {
                                                                                                                                         IsUnitParamSend = true,
                                                                                                                                         PatternUnit = pu
                                                                                                                                     });
            if (param?.Parameters == null || param.Parameters.Count == 0)
            {
                return;
            }

            this.ViewModel?.SendParamEvent(lsInfos, param);
        }

        private void tsmiFilterEventSource_Click(object sender, EventArgs e)
        {
            // Passes the Source column's current filter value, which is null when no filter is
            // set.
            this.ViewModel.MiFilterEventSourceCommand.Execute(this.gvInfos.GetAutoFilterValue(this.gridColumnSource));
        }

        private void EventItemMenu_Click(object sender, EventArgs e)
        {
            // The Tag list built in cmInfo_Opening is sent only after the user confirms with OK.
            var lsUn = (sender as ToolStripMenuItem)?.Tag as List<UnitNameItem>;
            if (lsUn == null || lsUn.Count == 0)
            {
                return;
            }

            if (MessageBox.Show("确认向代理单元发送[" + lsUn[0].GroupName + "]指令?", "确认发送", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                this.ViewModel?.SendEventItem(lsUn);
            }
        }

        /// <summary>处理行指示器自绘制</summary>
        private void HandleCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Ignore the default row indicator.   
            if (e.RowHandle < 0)
            {
                return;
            }
            // Row numbers are 1-based: handle 0 is drawn as "1".
            var indicator = (e.RowHandle + 1).ToString();
            // The format is cloned so the right alignment set below changes only this copy and not
            // the format held by the appearance.
            var centerFormat = (e.Appearance.GetStringFormat().Clone() as System.Drawing.StringFormat);
            centerFormat.Alignment = System.Drawing.StringAlignment.Far;

            var bounds = e.Bounds;
            // The text area is shrunk by 4 px left and right and 2 px top and bottom, while the
            // separator lines use the full bounds along the right and bottom edges.
            bounds.Inflate(-4, -2);
            e.Graphics.DrawLines(e.Appearance.GetBackPen(e.Cache), new[]
            {
                new System.Drawing.Point(e.Bounds.Right - 1, e.Bounds.Top),
                new System.Drawing.Point(e.Bounds.Right - 1, e.Bounds.Bottom - 1),
                new System.Drawing.Point(e.Bounds.Left, e.Bounds.Bottom - 1)
            });
            e.Cache.DrawString(indicator, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache),
                bounds, centerFormat);
            // Marking the event handled stops the grid from drawing its default indicator over
            // this one.
            e.Handled = true;
        }

        #endregion

        #region ICleanup Members

        /// <summary>释放并清除内存</summary>
        public override void Cleanup()
        {
            // m_unload makes cleanup run only once; later calls return at once.
            if (this.m_unload)
            {
                return;
            }

            this.m_unload = true;
            base.Cleanup();
            Logger.Info("PatternHighFreqAgencyDeUC.Cleanup Start...");
            // The lock is taken on the view model instance before the property is cleared, so it
            // stays on the same object throughout.
            lock (this.ViewModel)
            {
                this.ViewModel.BestFitColumnsAction = null;
                this.ViewModel.SetFocusedRowHandleAction = null;
                this.ViewModel.ReadCurrentHighFreqInfoFunc = null;
                this.ViewModel.SetAutoFilterValueAction = null;
                this.ViewModel.ClearColumnsFilterAction = null;
                this.ViewModel = null;
            }
            Logger.Info("PatternHighFreqAgencyDeUC.Cleanup End");
        }

        #endregion

        #region properties

        public PatternHighFreqAgencyDetailViewModel ViewModel { get; set; }

        #endregion

    }
}
