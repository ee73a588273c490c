/*
 * Shows error entries in a DevExpress grid bound to an ErrorInfoViewModel resolved from the
 * service locator. The constructor builds the columns, a numbered row indicator and an icon-only
 * TacticType cell, then binds the grid to ViewModel.Datas. On its first load the control clears
 * ViewModel.Infos. A left double-click on a row passes that row object to ViewModel.OpenCommand.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Tactic.Properties;
using torsafen;

namespace ZenleTec.Modules.Tactic.Views.OutInfoSubItems
{
    public partial class ErrorInfoUC : UserControl
    {
        /// <summary>
        /// Set to false on the first OnLoad, so ViewModel.Infos is cleared only once for each
        /// instance.
        /// </summary>
        private bool m_bFirst = true;
        public ErrorInfoUC()
        {
            InitializeComponent();
            // Resolved before the DesignMode check, so ViewModel is set even when the grid setup
            // below is skipped.
            this.ViewModel = ServiceLocator.Current.GetInstance<ErrorInfoViewModel>();
            if (!this.DesignMode)
            {
                this.CreateGridColumns();
                // Columns are created first; their field names must match the properties of the
                // items in ViewModel.Datas.
                this.BindData();
            }
        }

        private void CreateGridColumns()
        {
            int controlIndex = 0;
            ((System.ComponentModel.ISupportInitialize)(this.gridErrors)).BeginInit();

            // The settings below come after this call, so they override any values it sets for the
            // same options.
            DevWfHelper.InitGridViewOptions(this.viewMain);

            this.viewMain.OptionsView.ShowIndicator = true;
            this.viewMain.IndicatorWidth = 45;
            this.viewMain.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler((sender, e) =>
            {
                // Negative handles are not data rows, for example group rows, so they keep the
                // default drawing.
                if (e.RowHandle < 0)
                    return;
                // Row numbers start at 1: handle 0 shows "1" and handle 9 shows "10".
                string indicator_text = (e.RowHandle + 1).ToString();
                // The format is cloned so that changing its alignment does not alter the
                // appearance's own format.
                StringFormat indicator_format = e.Appearance.GetStringFormat().Clone() as StringFormat;
                indicator_format.Alignment = StringAlignment.Far;
                Rectangle indicator_rect = e.Bounds;
                // Shrinks the text area by 4 px on the left and right and 2 px on the top and
                // bottom, so right-aligned numbers stay clear of the border.
                indicator_rect.Inflate(-4, -2);

                // Only the right and bottom border lines are drawn, because e.Handled below
                // suppresses the default painting.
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
                // Only the TacticType column is redrawn; every other cell is painted normally.
                if (string.Compare(e.Column.FieldName, "TacticType") != 0)
                    return;
                if (e.CellValue == null)
                    return;

                TextEditViewInfo img = (e.Cell as GridCellInfo).ViewInfo as TextEditViewInfo;
                if (img != null)
                {
                    NativeStrategyType nt = (NativeStrategyType)e.CellValue;
                    // SysFunc and EmbedFormula types get FormularLogo; every other type gets
                    // FuncLogo.
                    if (nt == NativeStrategyType.EStrategyType_SysFunc || nt == NativeStrategyType.EStrategyType_EmbedFormula)
                    {
                        img.ContextImage = Resources.FormularLogo;
                    }
                    else
                    {
                        img.ContextImage = Resources.FuncLogo;
                    }

                    // The text is cleared so that only the image shows, and CalcViewInfo
                    // recomputes the layout after these changes.
                    img.SetDisplayText(string.Empty);
                    img.CalcViewInfo();
                }
            };

            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("Level", "级别", controlIndex++, 60));
            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("Desc", "描述", controlIndex++, 360));
            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("ErrorNo", "错误号", controlIndex++, 50));
            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("LineNum", "行号", controlIndex++, 40));
            // An icon-only column, 25 px wide, with no caption, sorting or filtering.
            GridColumn gcTacticType = DevWfHelper.CreateGridColumn("TacticType", " ", controlIndex++, 25);
            gcTacticType.OptionsColumn.AllowSort = DefaultBoolean.False;
            gcTacticType.OptionsColumn.ShowCaption = false;
            gcTacticType.OptionsFilter.AllowAutoFilter = false;
            gcTacticType.OptionsFilter.AllowFilter = false;
            viewMain.Columns.Add(gcTacticType);
            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("Author", "来源", controlIndex++, 80));
            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("Code", "简称", controlIndex++, 130));
            viewMain.Columns.Add(DevWfHelper.CreateGridColumn("TypeDesc", "类型", controlIndex++, 50));

            ((System.ComponentModel.ISupportInitialize)(this.gridErrors)).EndInit();
        }

        #region 属性

        public ErrorInfoViewModel ViewModel { get; set; }

        #endregion

        #region bind data

        private void BindData()
        {
            this.gridErrors.DataSource = ViewModel.Datas;
        }
        #endregion

        #region 事件

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_bFirst)
            {
                m_bFirst = false;
                ViewModel.Infos.Clear();
            }
        }

        private void gridErrors_MouseDoubleClick(object sender, MouseEventArgs e)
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
