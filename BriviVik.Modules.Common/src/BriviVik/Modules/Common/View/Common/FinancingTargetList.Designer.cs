namespace BriviVik.Modules.Common.View.Common
{
    partial class FinancingTargetList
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gdFinancingTarget = new DevExpress.XtraGrid.GridControl();
            this.gvFinancingTarget = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gcTradeAcc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcStrSymbolName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCollateralRatio = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcLongMarginRatio = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdFinancingTarget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvFinancingTarget)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.gdFinancingTarget, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(800, 460);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gdFinancingTarget
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.gdFinancingTarget, 3);
            this.gdFinancingTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdFinancingTarget.Location = new System.Drawing.Point(8, 8);
            this.gdFinancingTarget.MainView = this.gvFinancingTarget;
            this.gdFinancingTarget.Margin = new System.Windows.Forms.Padding(8);
            this.gdFinancingTarget.Name = "gdFinancingTarget";
            this.gdFinancingTarget.Size = new System.Drawing.Size(784, 409);
            this.gdFinancingTarget.TabIndex = 0;
            this.gdFinancingTarget.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvFinancingTarget});
            // 
            // gvFinancingTarget
            // 
            this.gvFinancingTarget.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcTradeAcc,
            this.gcCode,
            this.gcStrSymbolName,
            this.gcCollateralRatio,
            this.gcLongMarginRatio});
            this.gvFinancingTarget.GridControl = this.gdFinancingTarget;
            this.gvFinancingTarget.Name = "gvFinancingTarget";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(632, 428);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(77, 25);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "确定(&O)";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(715, 428);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // gcTradeAcc
            // 
            this.gcTradeAcc.Caption = "账户";
            this.gcTradeAcc.Name = "gcTradeAcc";
            this.gcTradeAcc.FieldName = "TradeAcc";
            this.gcTradeAcc.Visible = true;
            this.gcTradeAcc.VisibleIndex = 0;
            this.gcTradeAcc.Width = 200;
            // 
            // gcCode
            // 
            this.gcCode.Caption = "代码";
            this.gcCode.Name = "gcCode";
            this.gcCode.FieldName = "CurrentCPEntity.Code";
            this.gcCode.Visible = true;
            this.gcCode.VisibleIndex = 1;
            this.gcCode.Width = 80;
            // 
            // gcStrSymbolName
            // 
            this.gcStrSymbolName.Caption = "名称";
            this.gcStrSymbolName.Name = "gcStrSymbolName";
            this.gcStrSymbolName.FieldName = "CurrentCPEntity.StrSymbolName";
            this.gcStrSymbolName.Visible = true;
            this.gcStrSymbolName.VisibleIndex = 2;
            this.gcStrSymbolName.Width = 130;
            // 
            // gcCollateralRatio
            // 
            this.gcCollateralRatio.Caption = "股票折算率";
            this.gcCollateralRatio.Name = "gcCollateralRatio";
            this.gcCollateralRatio.FieldName = "CollateralRatio";
            this.gcCollateralRatio.Visible = true;
            this.gcCollateralRatio.VisibleIndex = 3;
            this.gcCollateralRatio.Width = 100;
            // 
            // gcLongMarginRatio
            // 
            this.gcLongMarginRatio.Caption = "保证金比例";
            this.gcLongMarginRatio.Name = "gcLongMarginRatio";
            this.gcLongMarginRatio.FieldName = "LongMarginRatio";
            this.gcLongMarginRatio.Visible = true;
            this.gcLongMarginRatio.VisibleIndex = 4;
            this.gcLongMarginRatio.Width = 100;
            // 
            // FinancingTargetList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FinancingTargetList";
            this.Size = new System.Drawing.Size(800, 460);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdFinancingTarget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvFinancingTarget)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl gdFinancingTarget;
        private DevExpress.XtraGrid.Views.Grid.GridView gvFinancingTarget;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private DevExpress.XtraGrid.Columns.GridColumn gcTradeAcc;
        private DevExpress.XtraGrid.Columns.GridColumn gcCode;
        private DevExpress.XtraGrid.Columns.GridColumn gcStrSymbolName;
        private DevExpress.XtraGrid.Columns.GridColumn gcCollateralRatio;
        private DevExpress.XtraGrid.Columns.GridColumn gcLongMarginRatio;
    }
}
