/*
 * A WinForms control that lists strategy-unit positions in a DevExpress grid. The constructor
 * builds the layout through InitializeComponent, which uses SetupPositionColumn for every column,
 * and then hides the two pending/unfinished columns. The Load handler then configures the grid
 * once and binds it to the ViewModel created with the control. Custom cell drawing is attached
 * only if a caller has made the optional columns visible between construction and Load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using BriviVik.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using ZenleTec.Modules.Trade.Views;
using ZenleTec.Modules.Interfaces.Trade;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Common;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// Read-only grid of per-unit signal positions, pending orders and unsent quantities, bound to
    /// ViewModel.Infos when the control loads.
    /// </summary>
    public class PositionMonitorUnitSysPositionUC : UserControl
    {
        public PositionMonitorUnitSysPositionUC()
        {
            InitializeComponent();
            // InitializeComponent makes these two columns visible, so this hides them again; a
            // caller must show them before Load for the custom drawing below to be attached.
            colUnFinishLong.Visible = false;
            colUnFinishShort.Visible = false;
            Load += UserControl_Load;

            this.ControlAutoSize(false, false, false, true);
        }

        private void UserControl_Load(object sender, EventArgs e)
        {
            // Unhooked so the setup runs only once; a second Load would subscribe CustomDrawCell
            // twice and rebind the grid.
            Load -= UserControl_Load;
            // These view settings come after the helper call, so they take effect over any values
            // the helper set for the same options.
            DevWfHelper.InitGridControl(gcInfos, false, "", "", false, true, null, null);
            gvInfos.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            gvInfos.OptionsView.ShowFooter = false;
            gvInfos.OptionsView.ColumnAutoWidth = true;

            // This is true only if a caller set the column visible after the constructor hid it.
            // The short column is assumed to follow the long one.
            if(colUnFinishLong.Visible)
            {
                this.colUnFinishLong.ToolTip = "挂单量/未完成量";
                this.colUnFinishShort.ToolTip = "挂单量/未完成量";
                this.gvInfos.CustomDrawCell += GvInfos_CustomDrawCell;
            }

            // The data source is bound last, after the columns and the draw handler are ready.
            // Because the Load handler is removed, a later ViewModel change is not rebound.
            gcInfos.DataSource = this.ViewModel.Infos;
        }

        /// <summary>
        /// Draws the optional columns as "active/unfinished", for example 3 active and 1 unfinished
        /// long shows "3/1".
        /// </summary>
        private void GvInfos_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // CustomDrawCell fires for every cell in the view, so all other columns keep their
            // default drawing.
            if(e.Column != this.colUnFinishLong && e.Column != this.colUnFinishShort)
            {
                return;
            }
            // Rows that are not CUnitSysPositionData are left to the grid's default drawing.
            ZenleTec.Modules.Entities.Trade.CUnitSysPositionData data = this.gvInfos.GetRow(e.RowHandle) as ZenleTec.Modules.Entities.Trade.CUnitSysPositionData;
            if(data == null)
            {
                return;
            }

            string strText = string.Empty;
            if(e.Column == this.colUnFinishLong)
            {
                strText = string.Format("{0}/{1}", data.nActLongPosition, data.nUnFinishLongPosition);
            }
            else
            {
                strText = string.Format("{0}/{1}", data.nActShortPosition, data.nUnFinishShortPosition);
            }

            Font font = gvInfos.Appearance.Row.Font;
            // The measured size drives the placement below. With a 20-pixel cell and 14-pixel
            // text, the top offset is 3. With a right edge at 300 and text 25 pixels wide, drawing
            // starts at x 275.
            SizeF size = e.Graphics.MeasureString(strText, font);
            // Clipped to the cell so long text cannot paint over neighbouring cells, then the
            // shared Graphics clip is restored.
            Region oldClip = e.Graphics.Clip;
            Region newClip = new Region(e.Bounds);
            e.Graphics.Clip = newClip;
            // Centres the text vertically; clamped at 0 so text taller than the cell starts at its
            // top edge.
            float y = Math.Max(0, (e.Bounds.Size.Height - size.Height) / 2);
            // Right-aligned flush to the cell edge, matching the Far header alignment.
            e.Graphics.DrawString(strText, font, Brushes.Black, new PointF(e.Bounds.Right - size.Width, e.Bounds.Top + y));
            e.Graphics.Clip = oldClip;
            // A new Region is created for each drawn cell, so it is released here instead of
            // waiting for the finalizer.
            newClip.Dispose();
            newClip = null;
            // Suppresses default drawing, which would show only the unfinished field.
            e.Handled = true;
        }

        /// <summary>
        /// The ViewModel is created with the control and has a private setter. The grid therefore
        /// binds to this instance's Infos.
        /// </summary>
        public PositionMonitorUnitSysPositionViewModel ViewModel { get; private set; } = new PositionMonitorUnitSysPositionViewModel();

        /// <summary>
        /// Stays null in the shown InitializeComponent, so the check in Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gcInfos;
        private DevExpress.XtraGrid.Views.Grid.GridView gvInfos;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn colUnFinishLong;
        private DevExpress.XtraGrid.Columns.GridColumn colUnFinishShort;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn9;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the fixed read-only layout every column shares: no editing, moving, hiding or
        /// filtering.
        /// </summary>
        private static void SetupPositionColumn(DevExpress.XtraGrid.Columns.GridColumn column, string caption, string fieldName, string name, int visibleIndex, int width, bool rightAligned)
        {
            // Every column except the unit name passes true. The header is aligned the same way as
            // its cells.
            if(rightAligned)
            {
                column.AppearanceCell.Options.UseTextOptions = true;
                column.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                column.AppearanceHeader.Options.UseTextOptions = true;
                column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            }
            column.Caption = caption;
            // FieldName must match a property name on the bound row objects, or the column shows
            // empty cells.
            column.FieldName = fieldName;
            column.Name = name;
            column.OptionsColumn.AllowEdit = false;
            column.OptionsColumn.AllowMove = false;
            column.OptionsColumn.AllowShowHide = false;
            column.OptionsFilter.AllowAutoFilter = false;
            column.OptionsFilter.AllowFilter = false;
            // Every column is made visible here, which is why the constructor hides the two
            // optional ones afterwards.
            column.Visible = true;
            column.VisibleIndex = visibleIndex;
            column.Width = width;
        }

        /// <summary>
        /// The grid and view are wrapped in BeginInit/EndInit, and layout is suspended, while
        /// columns are added and configured. Visible indices run from 0 to 10: the unsent columns
        /// take 7 and 8 even though they are set up last, and the optional pair takes 9 and 10. The
        /// column order in the AddRange call matches these indices.
        /// </summary>
        private void InitializeComponent()
        {
            this.gcInfos = new DevExpress.XtraGrid.GridControl();
            this.gvInfos = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnFinishLong = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnFinishShort = new DevExpress.XtraGrid.Columns.GridColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn9 = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gcInfos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvInfos)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gcInfos
            // 
            this.gcInfos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcInfos.Location = new System.Drawing.Point(3, 3);
            this.gcInfos.MainView = this.gvInfos;
            this.gcInfos.Name = "gcInfos";
            this.gcInfos.Size = new System.Drawing.Size(794, 470);
            this.gcInfos.TabIndex = 0;
            this.gcInfos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvInfos});
            // 
            // gvInfos
            // 
            this.gvInfos.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn7,
            this.gridColumn6,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4,
            this.gridColumn5,
            this.gridColumn9,
            this.gridColumn8,
            this.colUnFinishLong,
            this.colUnFinishShort});
            this.gvInfos.GridControl = this.gcInfos;
            this.gvInfos.Name = "gvInfos";
            this.gvInfos.OptionsCustomization.AllowColumnMoving = false;
            this.gvInfos.OptionsCustomization.AllowFilter = false;
            this.gvInfos.OptionsCustomization.AllowGroup = false;
            this.gvInfos.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvInfos.OptionsDetail.EnableMasterViewMode = false;
            this.gvInfos.OptionsView.ShowGroupPanel = false;
            // 
            // columns
            // 
            SetupPositionColumn(this.gridColumn1, "策略单元名称", "strUnit", "gridColumn1", 0, 200, false);
            SetupPositionColumn(this.gridColumn7, "信号昨多", "nYesLongPosition", "gridColumn7", 1, 60, true);
            SetupPositionColumn(this.gridColumn6, "信号昨空", "nYesShortPosition", "gridColumn6", 2, 58, true);
            SetupPositionColumn(this.gridColumn2, "信号多", "nLongPosition", "gridColumn2", 3, 45, true);
            SetupPositionColumn(this.gridColumn3, "信号空", "nShortPosition", "gridColumn3", 4, 45, true);
            SetupPositionColumn(this.gridColumn4, "挂单多", "nActiveLongPosition", "gridColumn4", 5, 45, true);
            SetupPositionColumn(this.gridColumn5, "挂单空", "nActiveShortPosition", "gridColumn5", 6, 45, true);
            SetupPositionColumn(this.colUnFinishLong, "挂单多", "nUnFinishLongPosition", "colUnFinishLong", 9, 74, true);
            SetupPositionColumn(this.colUnFinishShort, "挂单空", "nUnFinishShortPosition", "colUnFinishShort", 10, 54, true);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 482);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "注：只显示当日仓数据";
            this.label1.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gcInfos, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(800, 500);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // gridColumn8, gridColumn9
            // 
            SetupPositionColumn(this.gridColumn8, "待委托空", "nUnsendShortPosition", "gridColumn8", 8, 60, true);
            SetupPositionColumn(this.gridColumn9, "待委托多", "nUnsendLongPosition", "gridColumn9", 7, 60, true);
            // 
            // PositionMonitorUnitSysPositionUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PositionMonitorUnitSysPositionUC";
            this.Size = new System.Drawing.Size(800, 500);
            ((System.ComponentModel.ISupportInitialize)(this.gcInfos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvInfos)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
