/*
 * Shows search results in a DevExpress grid bound to a SearchInfoViewModel resolved from the
 * service locator. The Code column draws an icon chosen from the TacticType value held in the
 * row's Content pairs. On its first load the control clears ViewModel.Infos and subscribes to the
 * tactic manager's SearchInfosChanged event. It then runs the handler once so that existing
 * results appear at once. Each change is marshalled to the UI thread before
 * ViewModel.RefreshUIData runs, and a left double-click sends the row object to
 * ViewModel.OpenCommand.
 */
using DevExpress.Data;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Tactic.Properties;
using torsafen;

namespace ZenleTec.Modules.Tactic.Views.OutInfoSubItems
{
    public partial class SearchInfoUC : UserControl
    {
        /// <summary>
        /// Makes sure the first-load work, the clear and the event subscription, runs only once, so
        /// the handler is never attached twice by this control.
        /// </summary>
        private bool m_bFirst = true;
        public SearchInfoUC()
        {
            InitializeComponent();
            this.ViewModel = ServiceLocator.Current.GetInstance<SearchInfoViewModel>();
            // Column setup and binding run only outside design mode; ViewModel is assigned before
            // this check either way.
            if (!this.DesignMode)
            {
                this.CreateGridColumns();
                this.BindData();
            }           
        }

        private void CreateGridColumns()
        {
            int controlIndex = 0;
            ((System.ComponentModel.ISupportInitialize)(this.gridSearchs)).BeginInit();

            DevWfHelper.InitGridViewOptions(this.viewMain);

            this.viewMain.OptionsView.ShowIndicator = true;
            this.viewMain.IndicatorWidth = 45;
            // Draws 1-based row numbers aligned to the right and paints its own right and bottom
            // borders, because Handled turns off the default indicator drawing.
            this.viewMain.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler((sender, e) =>
            {
                if (e.RowHandle < 0)
                    return;
                string indicator_text = (e.RowHandle + 1).ToString();
                StringFormat indicator_format = e.Appearance.GetStringFormat().Clone() as StringFormat;
                indicator_format.Alignment = StringAlignment.Far;
                Rectangle indicator_rect = e.Bounds;
                indicator_rect.Inflate(-4, -2);

                e.Graphics.DrawLines(
                    e.Appearance.GetBackPen(e.Cache),
                    new Point[] {
                    new Point(e.Bounds.Right-1,e.Bounds.Top),
                    new Point(e.Bounds.Right-1,e.Bounds.Bottom-1),
                    new Point(e.Bounds.Left,e.Bounds.Bottom-1),
                    });

                e.Cache.DrawString(
                    indicator_text, 
                    e.Appearance.Font, 
                    e.Appearance.GetForeBrush(e.Cache), 
                    indicator_rect, 
                    indicator_format);
                e.Handled = true;
            });

            this.viewMain.CustomDrawCell += (sender, e) =>
            {
                // Only the Code cell receives an icon, and its text stays visible beside it.
                if (string.Compare(e.Column.FieldName, "Code") != 0)
                    return;

                TextEditViewInfo img = (e.Cell as GridCellInfo).ViewInfo as DevExpress.XtraEditors.ViewInfo.TextEditViewInfo;
                if (img != null)
                {
                    // The row is fetched by handle. A missing row, a row that is not a
                    // RealTimeProxyForObject, or one with null Content falls back to FuncLogo.
                    RealTimeProxyForObject obj = viewMain.GetRow(e.RowHandle) as RealTimeProxyForObject;
                    if (obj == null || obj.Content == null)
                    {
                        img.ContextImage = Resources.FuncLogo;
                    }
                    else
                    {
                        // Takes the value paired with the property descriptor named TacticType
                        // from the row's Content.
                        KeyValuePair<RealTimePropertyDescriptor, object> descKV = obj.Content.Where(n => n.Key.Name == "TacticType").FirstOrDefault();
                        NativeStrategyType nt = (NativeStrategyType)descKV.Value;
                        // SysFunc and EmbedFormula types get FormularLogo; all other types get
                        // FuncLogo.
                        if (nt == NativeStrategyType.EStrategyType_SysFunc || nt == NativeStrategyType.EStrategyType_EmbedFormula)
                        {
                            img.ContextImage = Resources.FormularLogo;
                        }
                        else
                        {
                            img.ContextImage = Resources.FuncLogo;
                        }
                    }
                
                    // Recomputes the cell layout so that the new image is accounted for.
                    img.CalcViewInfo();
                }      
            };

            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("Author", "来源", controlIndex++, 80));
            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("Code", "简称", controlIndex++, 130));
            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("TypeDesc", "类型", controlIndex++, 50));
            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("LineNum", "行号", controlIndex++, 40));
            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("ColNum", "列号", controlIndex++, 40));
            GridColumn gcScriptBlock = DevWfHelper.CreateGridColumn("ScriptBlock", "脚本", controlIndex++, 200);
            // The ScriptBlock column takes any remaining width of the grid.
            this.viewMain.AutoFillColumn = gcScriptBlock;
            viewMain.Columns.Add(gcScriptBlock);      

            ((System.ComponentModel.ISupportInitialize)(this.gridSearchs)).EndInit();
        }

        #region 属性

        public SearchInfoViewModel ViewModel { get; set; }

        #endregion

        #region bind data

        private void BindData()
        {
            this.gridSearchs.DataSource = ViewModel.Datas;
        }
        #endregion

        #region 上下文菜单事件

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_bFirst)
            {
                m_bFirst = false;
                ViewModel.Infos.Clear();

                ITacticManagerService srv = ServiceLocator.Current.GetInstance<ITacticManagerService>();

                srv.SearchInfosChanged += TacticManagerService_SearchInfosChanged;
                // Called directly once so that results already held by the service appear without
                // waiting for the next change.
                TacticManagerService_SearchInfosChanged(null, e);
            }
        }

        private void TacticManagerService_SearchInfosChanged(object sender, EventArgs e)
        {
            // The event can be raised off the UI thread. BeginInvoke queues the refresh on the UI
            // thread without blocking the thread that raised it.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler((a, b) => 
                {
                    InternalUpdateSearchInfos();
                }));
                return;
            }
            InternalUpdateSearchInfos();
        }

        private void InternalUpdateSearchInfos()
        {
            ViewModel.RefreshUIData();
        }

        private void gridSearchs_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            GridHitInfo info = viewMain.CalcHitInfo(e.Location);
            // Clicks on headers or empty grid space are ignored.
            if (info.InRow || info.InRowCell)
            {
                object data = viewMain.GetRow(info.RowHandle);
                ViewModel.OpenCommand.Execute(data);
            }
        }
        #endregion
    }
}
