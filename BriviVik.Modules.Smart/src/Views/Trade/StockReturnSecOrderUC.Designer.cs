namespace BriviVik.Modules.Smart.Views.Trade
{
    partial class StockReturnSecOrderUC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelMain = new System.Windows.Forms.Panel();
            this.contractPropertyInput = new BriviVik.Modules.Common.View.Common.SearchItemInput();
            this.buttonCang = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.labelDM = new System.Windows.Forms.Label();
            this.pictureBoxLock = new System.Windows.Forms.PictureBox();
            this.comboBoxTradeAccList = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.panelAccSetting = new System.Windows.Forms.Panel();
            this.gdReturnSec = new DevExpress.XtraGrid.GridControl();
            this.gvReturnSec = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColTradeAcc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColReturnedQuantity = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColKeHuanQuantity = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColNeedReturnQuantity = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riSpinEditNeedReturnQuantity = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.panelHq = new System.Windows.Forms.Panel();
            this.btnHq = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).BeginInit();
            this.panelAccSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdReturnSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvReturnSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riSpinEditNeedReturnQuantity)).BeginInit();
            this.panelHq.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.contractPropertyInput);
            this.panelMain.Controls.Add(this.buttonCang);
            this.panelMain.Controls.Add(this.label3);
            this.panelMain.Controls.Add(this.labelDM);
            this.panelMain.Controls.Add(this.pictureBoxLock);
            this.panelMain.Controls.Add(this.comboBoxTradeAccList);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(804, 67);
            this.panelMain.TabIndex = 0;
            // 
            // contractPropertyInput
            // 
            this.contractPropertyInput.Location = new System.Drawing.Point(91, 10);
            this.contractPropertyInput.Name = "contractPropertyInput1";
            this.contractPropertyInput.Size = new System.Drawing.Size(200, 23);
            this.contractPropertyInput.TextBoxWidth = 80;
            this.contractPropertyInput.TabIndex = 115;
            // 
            // buttonCang
            // 
            this.buttonCang.Location = new System.Drawing.Point(57, 8);
            this.buttonCang.Name = "buttonCang";
            this.buttonCang.Size = new System.Drawing.Size(28, 25);
            this.buttonCang.TabIndex = 122;
            this.buttonCang.Text = "仓";
            this.buttonCang.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 120;
            this.label3.Text = "账户:";
            // 
            // labelDM
            // 
            this.labelDM.AutoSize = true;
            this.labelDM.Location = new System.Drawing.Point(16, 14);
            this.labelDM.Name = "labelDM";
            this.labelDM.Size = new System.Drawing.Size(35, 12);
            this.labelDM.TabIndex = 0;
            this.labelDM.Text = "代码:";
            // 
            // pictureBoxLock
            // 
            this.pictureBoxLock.Location = new System.Drawing.Point(366, 13);
            this.pictureBoxLock.Name = "pictureBoxLock";
            this.pictureBoxLock.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxLock.TabIndex = 116;
            this.pictureBoxLock.TabStop = false;
            // 
            // comboBoxTradeAccList
            // 
            this.comboBoxTradeAccList.Location = new System.Drawing.Point(57, 39);
            this.comboBoxTradeAccList.Name = "comboBoxTradeAccList";
            this.comboBoxTradeAccList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxTradeAccList.Properties.DisplayMember = "TradeId";
            this.comboBoxTradeAccList.Properties.EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List;
            this.comboBoxTradeAccList.Properties.PopupFormMinSize = new System.Drawing.Size(0, 400);
            this.comboBoxTradeAccList.Properties.SelectAllItemCaption = "全部";
            this.comboBoxTradeAccList.Properties.ShowButtons = false;
            this.comboBoxTradeAccList.Properties.ShowPopupCloseButton = false;
            this.comboBoxTradeAccList.Size = new System.Drawing.Size(330, 20);
            this.comboBoxTradeAccList.TabIndex = 103;
            // 
            // panelAccSetting
            // 
            this.panelAccSetting.Controls.Add(this.gdReturnSec);
            this.panelAccSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAccSetting.Location = new System.Drawing.Point(12, 67);
            this.panelAccSetting.Name = "panelAccSetting";
            this.panelAccSetting.Padding = new System.Windows.Forms.Padding(13, 0, 0, 10);
            this.panelAccSetting.Size = new System.Drawing.Size(804, 217);
            this.panelAccSetting.TabIndex = 1;
            // 
            // gdReturnSec
            // 
            this.gdReturnSec.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdReturnSec.Location = new System.Drawing.Point(13, 0);
            this.gdReturnSec.MainView = this.gvReturnSec;
            this.gdReturnSec.Name = "gdReturnSec";
            this.gdReturnSec.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riSpinEditNeedReturnQuantity});
            this.gdReturnSec.Size = new System.Drawing.Size(791, 217);
            this.gdReturnSec.TabIndex = 43;
            this.gdReturnSec.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvReturnSec});
            // 
            // gvReturnSec
            // 
            this.gvReturnSec.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColTradeAcc,
            this.gridColReturnedQuantity,
            this.gridColKeHuanQuantity,
            this.gridColNeedReturnQuantity});
            this.gvReturnSec.GridControl = this.gdReturnSec;
            this.gvReturnSec.Name = "gvReturnSec";
            // 
            // gridColTradeAcc
            // 
            this.gridColTradeAcc.Caption = "资金账户";
            this.gridColTradeAcc.FieldName = "TradeId";
            this.gridColTradeAcc.Name = "gridColTradeAcc";
            this.gridColTradeAcc.OptionsColumn.ReadOnly = true;
            this.gridColTradeAcc.OptionsColumn.AllowEdit = false;
            this.gridColTradeAcc.Visible = true;
            this.gridColTradeAcc.VisibleIndex = 0;
            // 
            // gridColReturnedQuantity
            // 
            this.gridColReturnedQuantity.Caption = "待还数";
            this.gridColReturnedQuantity.FieldName = "ReturnedQuantity";
            this.gridColReturnedQuantity.Name = "gridColReturnedQuantity";
            this.gridColReturnedQuantity.OptionsColumn.ReadOnly = true;
            this.gridColReturnedQuantity.OptionsColumn.AllowEdit = false;
            this.gridColReturnedQuantity.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "NormalizedWeight", "{0:P2}")});
            this.gridColReturnedQuantity.Visible = true;
            this.gridColReturnedQuantity.VisibleIndex = 1;
            // 
            // gridColKeHuanQuantity
            // 
            this.gridColKeHuanQuantity.Caption = "可还数";
            this.gridColKeHuanQuantity.FieldName = "KeHuanQuantity";
            this.gridColKeHuanQuantity.Name = "gridColKeHuanQuantity";
            this.gridColKeHuanQuantity.OptionsColumn.ReadOnly = true;
            this.gridColKeHuanQuantity.OptionsColumn.AllowEdit = false;
            this.gridColKeHuanQuantity.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Lever", "{0:F2}")});
            this.gridColKeHuanQuantity.Visible = true;
            this.gridColKeHuanQuantity.VisibleIndex = 2;
            // 
            // gridColNeedReturnQuantity
            // 
            this.gridColNeedReturnQuantity.Caption = "还券数";
            this.gridColNeedReturnQuantity.ColumnEdit = this.riSpinEditNeedReturnQuantity;
            this.gridColNeedReturnQuantity.FieldName = "NeedReturnQuantity";
            this.gridColNeedReturnQuantity.Name = "gridColNeedReturnQuantity";
            this.gridColNeedReturnQuantity.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gridColNeedReturnQuantity.Visible = true;
            this.gridColNeedReturnQuantity.VisibleIndex = 3;
            // 
            // riSpinEditNeedReturnQuantity
            // 
            this.riSpinEditNeedReturnQuantity.AutoHeight = false;
            this.riSpinEditNeedReturnQuantity.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.riSpinEditNeedReturnQuantity.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.riSpinEditNeedReturnQuantity.DisplayFormat.FormatString = "#######0";
            this.riSpinEditNeedReturnQuantity.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.riSpinEditNeedReturnQuantity.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.riSpinEditNeedReturnQuantity.Mask.EditMask = "#######0";
            this.riSpinEditNeedReturnQuantity.Name = "riSpinEditNeedReturnQuantity";
            // 
            // panelHq
            // 
            this.panelHq.Controls.Add(this.btnHq);
            this.panelHq.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelHq.Location = new System.Drawing.Point(0, 284);
            this.panelHq.Name = "panelHq";
            this.panelHq.Size = new System.Drawing.Size(804, 47);
            this.panelHq.TabIndex = 2;
            // 
            // btnHq
            // 
            this.btnHq.BackColor = System.Drawing.Color.FromArgb(43, 177, 99);
            this.btnHq.FlatAppearance.BorderSize = 0;
            this.btnHq.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(8, 108, 20);
            this.btnHq.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(95, 137, 95);
            this.btnHq.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHq.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnHq.ForeColor = System.Drawing.Color.White;
            this.btnHq.Location = new System.Drawing.Point(12, 3);
            this.btnHq.Name = "btnHq";
            this.btnHq.Size = new System.Drawing.Size(376, 30);
            this.btnHq.TabIndex = 1;
            this.btnHq.Text = "还券";
            this.btnHq.UseVisualStyleBackColor = true;
            // 
            // StockReturnSecOrderUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelAccSetting);
            this.Controls.Add(this.panelHq);
            this.Controls.Add(this.panelMain);
            this.Name = "ReturnSecOrder";
            this.Size = new System.Drawing.Size(804, 331);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).EndInit();
            this.panelAccSetting.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdReturnSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvReturnSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riSpinEditNeedReturnQuantity)).EndInit();
            this.panelHq.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Button buttonCang;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelDM;
        private System.Windows.Forms.PictureBox pictureBoxLock;
        private DevExpress.XtraEditors.CheckedComboBoxEdit comboBoxTradeAccList;
        private BriviVik.Modules.Common.View.Common.SearchItemInput contractPropertyInput;
        private System.Windows.Forms.Panel panelAccSetting;
        private System.Windows.Forms.Panel panelHq;
        private System.Windows.Forms.Button btnHq;
        private DevExpress.XtraGrid.GridControl gdReturnSec;
        private DevExpress.XtraGrid.Views.Grid.GridView gvReturnSec;
        private DevExpress.XtraGrid.Columns.GridColumn gridColTradeAcc;
        private DevExpress.XtraGrid.Columns.GridColumn gridColReturnedQuantity;
        private DevExpress.XtraGrid.Columns.GridColumn gridColKeHuanQuantity;
        private DevExpress.XtraGrid.Columns.GridColumn gridColNeedReturnQuantity;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riSpinEditNeedReturnQuantity;
    }
}
