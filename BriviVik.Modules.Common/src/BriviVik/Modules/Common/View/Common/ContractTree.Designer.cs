namespace BriviVik.Modules.Common.View.Common
{
    partial class ContractTree
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabCtrlContractTree = new System.Windows.Forms.TabControl();
            this.tabAll = new System.Windows.Forms.TabPage();
            this.treeListAll = new DevExpress.XtraTreeList.TreeList();
            this.tabPageQuotesType = new System.Windows.Forms.TabPage();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkIndexContract = new System.Windows.Forms.CheckBox();
            this.chkMainContract = new System.Windows.Forms.CheckBox();
            this.chkMainContractCode = new System.Windows.Forms.CheckBox();
            this.chkSecondContractCode = new System.Windows.Forms.CheckBox();
            this.chkSecondContract = new System.Windows.Forms.CheckBox();
            this.treeListType = new DevExpress.XtraTreeList.TreeList();
            this.tabCtrlContractTree.SuspendLayout();
            this.tabAll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListAll)).BeginInit();
            this.tabPageQuotesType.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListType)).BeginInit();
            this.SuspendLayout();
            // 
            // tabCtrlContractTree
            // 
            this.tabCtrlContractTree.Controls.Add(this.tabAll);
            this.tabCtrlContractTree.Controls.Add(this.tabPageQuotesType);
            this.tabCtrlContractTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrlContractTree.Location = new System.Drawing.Point(0, 0);
            this.tabCtrlContractTree.Name = "tabCtrlContractTree";
            this.tabCtrlContractTree.SelectedIndex = 0;
            this.tabCtrlContractTree.Size = new System.Drawing.Size(331, 476);
            this.tabCtrlContractTree.TabIndex = 0;
            // 
            // tabAll
            // 
            this.tabAll.Controls.Add(this.treeListAll);
            this.tabAll.Location = new System.Drawing.Point(4, 22);
            this.tabAll.Name = "tabAll";
            this.tabAll.Padding = new System.Windows.Forms.Padding(3);
            this.tabAll.Size = new System.Drawing.Size(323, 450);
            this.tabAll.TabIndex = 0;
            this.tabAll.Text = "所有交易市场";
            this.tabAll.UseVisualStyleBackColor = true;
            // 
            // treeListAll
            // 
            this.treeListAll.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.treeListAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListAll.KeyFieldName = "UID";
            this.treeListAll.Location = new System.Drawing.Point(3, 3);
            this.treeListAll.Name = "treeListAll";
            this.treeListAll.OptionsBehavior.AllowIndeterminateCheckState = true;
            this.treeListAll.OptionsBehavior.Editable = false;
            this.treeListAll.OptionsView.ShowCheckBoxes = true;
            this.treeListAll.OptionsView.ShowColumns = false;
            this.treeListAll.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            this.treeListAll.OptionsView.ShowHorzLines = false;
            this.treeListAll.OptionsView.ShowIndicator = false;
            this.treeListAll.OptionsView.ShowVertLines = false;
            this.treeListAll.Size = new System.Drawing.Size(317, 444);
            this.treeListAll.TabIndex = 0;
            // 
            // tabPageQuotesType
            // 
            this.tabPageQuotesType.Controls.Add(this.treeListType);
            this.tabPageQuotesType.Location = new System.Drawing.Point(4, 22);
            this.tabPageQuotesType.Name = "tabPageQuotesType";
            this.tabPageQuotesType.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageQuotesType.Size = new System.Drawing.Size(323, 450);
            this.tabPageQuotesType.TabIndex = 1;
            this.tabPageQuotesType.Text = "板块";
            this.tabPageQuotesType.UseVisualStyleBackColor = true;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.tabCtrlContractTree);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(331, 476);
            this.panelLeft.TabIndex = 0;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.btnOk);
            this.panelRight.Controls.Add(this.btnCancel);
            this.panelRight.Controls.Add(this.chkIndexContract);
            this.panelRight.Controls.Add(this.chkMainContract);
            this.panelRight.Controls.Add(this.chkSecondContract);
            this.panelRight.Controls.Add(this.chkMainContractCode);
            this.panelRight.Controls.Add(this.chkSecondContractCode);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(331, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(100, 476);
            this.panelRight.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(13, 22);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(77, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "确定(&O)";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(13, 53);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkIndexContract
            // 
            this.chkIndexContract.AutoSize = true;
            this.chkIndexContract.Location = new System.Drawing.Point(13, 115);
            this.chkIndexContract.Name = "chkIndexContract";
            this.chkIndexContract.Size = new System.Drawing.Size(72, 16);
            this.chkIndexContract.TabIndex = 2;
            this.chkIndexContract.Text = "指数合约";
            this.chkIndexContract.ThreeState = true;
            this.chkIndexContract.UseVisualStyleBackColor = true;
            // 
            // chkMainContract
            // 
            this.chkMainContract.AutoSize = true;
            this.chkMainContract.Location = new System.Drawing.Point(13, 142);
            this.chkMainContract.Name = "chkMainContract";
            this.chkMainContract.Size = new System.Drawing.Size(72, 16);
            this.chkMainContract.TabIndex = 3;
            this.chkMainContract.Text = "主连合约";
            this.chkMainContract.ThreeState = true;
            this.chkMainContract.UseVisualStyleBackColor = true;
            // 
            // chkSecondContract
            // 
            this.chkSecondContract.AutoSize = true;
            this.chkSecondContract.Location = new System.Drawing.Point(13, 169);
            this.chkSecondContract.Name = "chkSecondContract";
            this.chkSecondContract.Size = new System.Drawing.Size(72, 16);
            this.chkSecondContract.TabIndex = 3;
            this.chkSecondContract.Text = "次连合约";
            this.chkSecondContract.ThreeState = true;
            this.chkSecondContract.UseVisualStyleBackColor = true;
            // 
            // chkMainContractCode
            // 
            this.chkMainContractCode.AutoSize = true;
            this.chkMainContractCode.Location = new System.Drawing.Point(13, 196);
            this.chkMainContractCode.Name = "chkMainContractCode";
            this.chkMainContractCode.Size = new System.Drawing.Size(72, 16);
            this.chkMainContractCode.TabIndex = 4;
            this.chkMainContractCode.Text = "主力合约";
            this.chkMainContractCode.ThreeState = true;
            this.chkMainContractCode.UseVisualStyleBackColor = true;
            // 
            // chkSecondContractCode
            // 
            this.chkSecondContractCode.AutoSize = true;
            this.chkSecondContractCode.Location = new System.Drawing.Point(13, 223);
            this.chkSecondContractCode.Name = "chkSecondContractCode";
            this.chkSecondContractCode.Size = new System.Drawing.Size(72, 16);
            this.chkSecondContractCode.TabIndex = 4;
            this.chkSecondContractCode.Text = "次主力合约";
            this.chkSecondContractCode.ThreeState = true;
            this.chkSecondContractCode.UseVisualStyleBackColor = true;
            // 
            // treeListType
            // 
            this.treeListType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.treeListType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListType.KeyFieldName = "UID";
            this.treeListType.Location = new System.Drawing.Point(3, 3);
            this.treeListType.Name = "treeListType";
            this.treeListType.OptionsBehavior.AllowIndeterminateCheckState = true;
            this.treeListType.OptionsBehavior.Editable = false;
            this.treeListType.OptionsView.ShowCheckBoxes = true;
            this.treeListType.OptionsView.ShowColumns = false;
            this.treeListType.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            this.treeListType.OptionsView.ShowHorzLines = false;
            this.treeListType.OptionsView.ShowIndicator = false;
            this.treeListType.OptionsView.ShowVertLines = false;
            this.treeListType.Size = new System.Drawing.Size(317, 444);
            this.treeListType.TabIndex = 1;
            // 
            // ContractTree
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelRight);
            this.Name = "ContractTree";
            this.Size = new System.Drawing.Size(431, 476);
            this.tabCtrlContractTree.ResumeLayout(false);
            this.tabAll.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListAll)).EndInit();
            this.tabPageQuotesType.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListType)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabCtrlContractTree;
        private System.Windows.Forms.TabPage tabAll;
        private System.Windows.Forms.TabPage tabPageQuotesType;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.CheckBox chkMainContractCode;
        private System.Windows.Forms.CheckBox chkSecondContractCode;
        private System.Windows.Forms.CheckBox chkMainContract;
        private System.Windows.Forms.CheckBox chkSecondContract;
        private System.Windows.Forms.CheckBox chkIndexContract;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private DevExpress.XtraTreeList.TreeList treeListAll;
        private DevExpress.XtraTreeList.TreeList treeListType;
    }
}
