namespace BriviVik.Modules.Common.View.Common
{
    partial class CustomQuotes
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelLeftBtns;
        private System.Windows.Forms.DataGridView dgvQuoteItem;
        private System.Windows.Forms.Panel panelRightBtns;
        private System.Windows.Forms.DataGridView dgvCustomQuote;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnRDel;
        private System.Windows.Forms.Button btnRClear;
        private System.Windows.Forms.Button btnRBatchAdd;
        private System.Windows.Forms.Button btnLDel;
        private System.Windows.Forms.Button btnLChg;
        private System.Windows.Forms.Button btnLAdd;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQuoteItemName;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox gbRight;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.Button btnRAdd;
        private System.Windows.Forms.Panel panelMiddle;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnRAddFromTxt;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dgvQuoteGroup;
        private System.Windows.Forms.Panel panelGroupBtns;
        private System.Windows.Forms.Button btnModifyGroup;
        private System.Windows.Forms.Button btnAddGroup;
        private System.Windows.Forms.Button btnDelGroup;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnGroupName;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Button btnMoveDownList;
        private System.Windows.Forms.Button btnMoveUpList;
        private System.Windows.Forms.Button btnMoveDownGroup;
        private System.Windows.Forms.Button btnMoveUpGroup;
        private System.Windows.Forms.Button buttonMerge;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();     
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomQuotes));
            this.panelLeftBtns = new System.Windows.Forms.Panel();
            this.btnMoveDownList = new System.Windows.Forms.Button();
            this.btnMoveUpList = new System.Windows.Forms.Button();
            this.btnLChg = new System.Windows.Forms.Button();
            this.btnLAdd = new System.Windows.Forms.Button();
            this.btnLDel = new System.Windows.Forms.Button();
            this.dgvQuoteItem = new System.Windows.Forms.DataGridView();
            this.colQuoteItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelRightBtns = new System.Windows.Forms.Panel();
            this.btnRAdd = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.btnRDel = new System.Windows.Forms.Button();
            this.btnRClear = new System.Windows.Forms.Button();
            this.btnRAddFromTxt = new System.Windows.Forms.Button();
            this.btnRBatchAdd = new System.Windows.Forms.Button();
            this.dgvCustomQuote = new System.Windows.Forms.DataGridView();
            this.colCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonMerge = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.gbRight = new System.Windows.Forms.GroupBox();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dgvQuoteGroup = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumnGroupName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelGroupBtns = new System.Windows.Forms.Panel();
            this.btnMoveDownGroup = new System.Windows.Forms.Button();
            this.btnMoveUpGroup = new System.Windows.Forms.Button();
            this.btnModifyGroup = new System.Windows.Forms.Button();
            this.btnAddGroup = new System.Windows.Forms.Button();
            this.btnDelGroup = new System.Windows.Forms.Button();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelLeftBtns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQuoteItem)).BeginInit();
            this.panelRightBtns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCustomQuote)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbRight.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQuoteGroup)).BeginInit();
            this.panelGroupBtns.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeftBtns
            // 
            this.panelLeftBtns.Controls.Add(this.btnMoveDownList);
            this.panelLeftBtns.Controls.Add(this.btnMoveUpList);
            this.panelLeftBtns.Controls.Add(this.btnLChg);
            this.panelLeftBtns.Controls.Add(this.btnLAdd);
            this.panelLeftBtns.Controls.Add(this.btnLDel);
            this.panelLeftBtns.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelLeftBtns.Location = new System.Drawing.Point(5, 307);
            this.panelLeftBtns.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.panelLeftBtns.Name = "panelLeftBtns";
            this.panelLeftBtns.Padding = new System.Windows.Forms.Padding(5);
            this.panelLeftBtns.Size = new System.Drawing.Size(280, 38);
            this.panelLeftBtns.TabIndex = 0;
            // 
            // btnMoveDownList
            // 
            this.btnMoveDownList.Location = new System.Drawing.Point(222, 7);
            this.btnMoveDownList.Name = "btnMoveDownList";
            this.btnMoveDownList.Size = new System.Drawing.Size(50, 25);
            this.btnMoveDownList.TabIndex = 5;
            this.btnMoveDownList.Text = "下移";
            this.btnMoveDownList.UseVisualStyleBackColor = true;
            // 
            // btnMoveUpList
            // 
            this.btnMoveUpList.Location = new System.Drawing.Point(168, 7);
            this.btnMoveUpList.Name = "btnMoveUpList";
            this.btnMoveUpList.Size = new System.Drawing.Size(50, 25);
            this.btnMoveUpList.TabIndex = 4;
            this.btnMoveUpList.Text = "上移";
            this.btnMoveUpList.UseVisualStyleBackColor = true;
            // 
            // btnLChg
            // 
            this.btnLChg.Location = new System.Drawing.Point(56, 7);
            this.btnLChg.Name = "btnLChg";
            this.btnLChg.Size = new System.Drawing.Size(50, 25);
            this.btnLChg.TabIndex = 2;
            this.btnLChg.Text = "修改";
            this.btnLChg.UseVisualStyleBackColor = true;
            // 
            // btnLAdd
            // 
            this.btnLAdd.Location = new System.Drawing.Point(0, 7);
            this.btnLAdd.Name = "btnLAdd";
            this.btnLAdd.Size = new System.Drawing.Size(50, 25);
            this.btnLAdd.TabIndex = 1;
            this.btnLAdd.Text = "添加";
            this.btnLAdd.UseVisualStyleBackColor = true;
            // 
            // btnLDel
            // 
            this.btnLDel.Location = new System.Drawing.Point(112, 7);
            this.btnLDel.Name = "btnLDel";
            this.btnLDel.Size = new System.Drawing.Size(50, 25);
            this.btnLDel.TabIndex = 3;
            this.btnLDel.Text = "删除";
            this.btnLDel.UseVisualStyleBackColor = true;
            // 
            // dgvQuoteItem
            // 
            this.dgvQuoteItem.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvQuoteItem.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQuoteItem.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colQuoteItemName});
            this.dgvQuoteItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvQuoteItem.Location = new System.Drawing.Point(5, 19);
            this.dgvQuoteItem.Name = "dgvQuoteItem";
            this.dgvQuoteItem.RowTemplate.Height = 23;
            this.dgvQuoteItem.Size = new System.Drawing.Size(280, 288);
            this.dgvQuoteItem.TabIndex = 0;
            // 
            // colQuoteItemName
            // 
            this.colQuoteItemName.DataPropertyName = "Title";
            this.colQuoteItemName.HeaderText = "行情";
            this.colQuoteItemName.Name = "colQuoteItemName";
            this.colQuoteItemName.ReadOnly = true;
            // 
            // panelRightBtns
            // 
            this.panelRightBtns.Controls.Add(this.btnRAdd);
            this.panelRightBtns.Controls.Add(this.btnRDel);
            this.panelRightBtns.Controls.Add(this.btnRClear);
            this.panelRightBtns.Controls.Add(this.btnRAddFromTxt);
            this.panelRightBtns.Controls.Add(this.btnRBatchAdd);
            this.panelRightBtns.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelRightBtns.Location = new System.Drawing.Point(5, 307);
            this.panelRightBtns.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.panelRightBtns.Name = "panelRightBtns";
            this.panelRightBtns.Padding = new System.Windows.Forms.Padding(5);
            this.panelRightBtns.Size = new System.Drawing.Size(380, 38);
            this.panelRightBtns.TabIndex = 0;
            // 
            // btnRAdd
            // 
            this.btnRAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRAdd.ImageKey = "KeyBoard.png";
            this.btnRAdd.ImageList = this.imageList1;
            this.btnRAdd.Location = new System.Drawing.Point(0, 7);
            this.btnRAdd.Name = "btnRAdd";
            this.btnRAdd.Size = new System.Drawing.Size(77, 25);
            this.btnRAdd.TabIndex = 6;
            this.btnRAdd.Text = "添加";
            this.toolTip1.SetToolTip(this.btnRAdd, "从键盘添加");
            this.btnRAdd.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "KeyBoard.png");
            this.imageList1.Images.SetKeyName(1, "ShowInvokeInfo.png");
            this.imageList1.Images.SetKeyName(2, "txtAdd.png");
            // 
            // btnRDel
            // 
            this.btnRDel.Location = new System.Drawing.Point(255, 7);
            this.btnRDel.Name = "btnRDel";
            this.btnRDel.Size = new System.Drawing.Size(50, 25);
            this.btnRDel.TabIndex = 8;
            this.btnRDel.Text = "删除";
            this.btnRDel.UseVisualStyleBackColor = true;
            // 
            // btnRClear
            // 
            this.btnRClear.Location = new System.Drawing.Point(311, 7);
            this.btnRClear.Name = "btnRClear";
            this.btnRClear.Size = new System.Drawing.Size(50, 25);
            this.btnRClear.TabIndex = 9;
            this.btnRClear.Text = "清空";
            this.btnRClear.UseVisualStyleBackColor = true;
            // 
            // btnRAddFromTxt
            // 
            this.btnRAddFromTxt.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRAddFromTxt.ImageKey = "txtAdd.png";
            this.btnRAddFromTxt.ImageList = this.imageList1;
            this.btnRAddFromTxt.Location = new System.Drawing.Point(170, 7);
            this.btnRAddFromTxt.Name = "btnRAddFromTxt";
            this.btnRAddFromTxt.Size = new System.Drawing.Size(77, 25);
            this.btnRAddFromTxt.TabIndex = 10;
            this.btnRAddFromTxt.Text = "添加";
            this.toolTip1.SetToolTip(this.btnRAddFromTxt, "从文本添加");
            this.btnRAddFromTxt.UseVisualStyleBackColor = true;
            // 
            // btnRBatchAdd
            // 
            this.btnRBatchAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRBatchAdd.ImageKey = "ShowInvokeInfo.png";
            this.btnRBatchAdd.ImageList = this.imageList1;
            this.btnRBatchAdd.Location = new System.Drawing.Point(85, 7);
            this.btnRBatchAdd.Name = "btnRBatchAdd";
            this.btnRBatchAdd.Size = new System.Drawing.Size(77, 25);
            this.btnRBatchAdd.TabIndex = 7;
            this.btnRBatchAdd.Text = "添加";
            this.toolTip1.SetToolTip(this.btnRBatchAdd, "从商品树添加");
            this.btnRBatchAdd.UseVisualStyleBackColor = true;
            // 
            // dgvCustomQuote
            // 
            this.dgvCustomQuote.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvCustomQuote.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCustomQuote.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCode,
            this.colName});
            this.dgvCustomQuote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCustomQuote.Location = new System.Drawing.Point(5, 19);
            this.dgvCustomQuote.Name = "dgvCustomQuote";
            this.dgvCustomQuote.Size = new System.Drawing.Size(380, 288);
            this.dgvCustomQuote.TabIndex = 5;
            // 
            // colCode
            // 
            this.colCode.DataPropertyName = "Code";
            this.colCode.HeaderText = "Code";
            this.colCode.Name = "colCode";
            this.colCode.ReadOnly = true;
            this.colCode.Width = 50;
            // 
            // colName
            // 
            this.colName.DataPropertyName = "StrSymbolName";
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonMerge);
            this.panelBottom.Controls.Add(this.btnCancel);
            this.panelBottom.Controls.Add(this.btnOk);
            this.panelBottom.Controls.Add(this.btnExport);
            this.panelBottom.Controls.Add(this.btnImport);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 360);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(1000, 40);
            this.panelBottom.TabIndex = 1;
            // 
            // buttonMerge
            // 
            this.buttonMerge.Location = new System.Drawing.Point(310, 4);
            this.buttonMerge.Name = "buttonMerge";
            this.buttonMerge.Size = new System.Drawing.Size(90, 25);
            this.buttonMerge.TabIndex = 12;
            this.buttonMerge.Text = "板块计算(&M)";
            this.buttonMerge.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(886, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(801, 4);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(77, 25);
            this.btnOk.TabIndex = 13;
            this.btnOk.Text = "确定(&O)";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(89, 4);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(77, 25);
            this.btnExport.TabIndex = 11;
            this.btnExport.Text = "导出(&E)";
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(4, 4);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(77, 25);
            this.btnImport.TabIndex = 10;
            this.btnImport.Text = "导入(&I)";
            this.btnImport.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dgvQuoteItem);
            this.groupBox2.Controls.Add(this.panelLeftBtns);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(5, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(5);
            this.groupBox2.Size = new System.Drawing.Size(290, 350);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "二级板块";
            // 
            // gbRight
            // 
            this.gbRight.Controls.Add(this.dgvCustomQuote);
            this.gbRight.Controls.Add(this.panelRightBtns);
            this.gbRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbRight.Location = new System.Drawing.Point(5, 5);
            this.gbRight.Name = "gbRight";
            this.gbRight.Padding = new System.Windows.Forms.Padding(5);
            this.gbRight.Size = new System.Drawing.Size(390, 350);
            this.gbRight.TabIndex = 2;
            this.gbRight.TabStop = false;
            this.gbRight.Text = "商品信息";
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.groupBox2);
            this.panelMiddle.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMiddle.Location = new System.Drawing.Point(300, 0);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Padding = new System.Windows.Forms.Padding(5);
            this.panelMiddle.Size = new System.Drawing.Size(300, 360);
            this.panelMiddle.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.gbRight);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(600, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Padding = new System.Windows.Forms.Padding(5);
            this.panelRight.Size = new System.Drawing.Size(400, 360);
            this.panelRight.TabIndex = 2;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.groupBox1);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Padding = new System.Windows.Forms.Padding(5);
            this.panelLeft.Size = new System.Drawing.Size(300, 360);
            this.panelLeft.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dgvQuoteGroup);
            this.groupBox1.Controls.Add(this.panelGroupBtns);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(5, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(5);
            this.groupBox1.Size = new System.Drawing.Size(290, 350);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "一级板块";
            // 
            // dgvQuoteGroup
            // 
            this.dgvQuoteGroup.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvQuoteGroup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQuoteGroup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumnGroupName});
            this.dgvQuoteGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvQuoteGroup.Location = new System.Drawing.Point(5, 19);
            this.dgvQuoteGroup.Name = "dgvQuoteGroup";
            this.dgvQuoteGroup.RowTemplate.Height = 23;
            this.dgvQuoteGroup.Size = new System.Drawing.Size(280, 288);
            this.dgvQuoteGroup.TabIndex = 0;
            // 
            // dataGridViewTextBoxColumnGroupName
            // 
            this.dataGridViewTextBoxColumnGroupName.DataPropertyName = "Name";
            this.dataGridViewTextBoxColumnGroupName.HeaderText = "";
            this.dataGridViewTextBoxColumnGroupName.Name = "dataGridViewTextBoxColumnGroupName";
            this.dataGridViewTextBoxColumnGroupName.ReadOnly = true;
            // 
            // panelGroupBtns
            // 
            this.panelGroupBtns.Controls.Add(this.btnMoveDownGroup);
            this.panelGroupBtns.Controls.Add(this.btnMoveUpGroup);
            this.panelGroupBtns.Controls.Add(this.btnModifyGroup);
            this.panelGroupBtns.Controls.Add(this.btnAddGroup);
            this.panelGroupBtns.Controls.Add(this.btnDelGroup);
            this.panelGroupBtns.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelGroupBtns.Location = new System.Drawing.Point(5, 307);
            this.panelGroupBtns.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.panelGroupBtns.Name = "panelGroupBtns";
            this.panelGroupBtns.Padding = new System.Windows.Forms.Padding(5);
            this.panelGroupBtns.Size = new System.Drawing.Size(280, 38);
            this.panelGroupBtns.TabIndex = 0;
            // 
            // btnMoveDownGroup
            // 
            this.btnMoveDownGroup.Location = new System.Drawing.Point(224, 7);
            this.btnMoveDownGroup.Name = "btnMoveDownGroup";
            this.btnMoveDownGroup.Size = new System.Drawing.Size(50, 25);
            this.btnMoveDownGroup.TabIndex = 5;
            this.btnMoveDownGroup.Text = "下移";
            this.btnMoveDownGroup.UseVisualStyleBackColor = true;
            // 
            // btnMoveUpGroup
            // 
            this.btnMoveUpGroup.Location = new System.Drawing.Point(168, 7);
            this.btnMoveUpGroup.Name = "btnMoveUpGroup";
            this.btnMoveUpGroup.Size = new System.Drawing.Size(50, 25);
            this.btnMoveUpGroup.TabIndex = 4;
            this.btnMoveUpGroup.Text = "上移";
            this.btnMoveUpGroup.UseVisualStyleBackColor = true;
            // 
            // btnModifyGroup
            // 
            this.btnModifyGroup.Location = new System.Drawing.Point(56, 7);
            this.btnModifyGroup.Name = "btnModifyGroup";
            this.btnModifyGroup.Size = new System.Drawing.Size(50, 25);
            this.btnModifyGroup.TabIndex = 2;
            this.btnModifyGroup.Text = "修改";
            this.btnModifyGroup.UseVisualStyleBackColor = true;
            // 
            // btnAddGroup
            // 
            this.btnAddGroup.Location = new System.Drawing.Point(0, 7);
            this.btnAddGroup.Name = "btnAddGroup";
            this.btnAddGroup.Size = new System.Drawing.Size(50, 25);
            this.btnAddGroup.TabIndex = 1;
            this.btnAddGroup.Text = "添加";
            this.btnAddGroup.UseVisualStyleBackColor = true;
            // 
            // btnDelGroup
            // 
            this.btnDelGroup.Location = new System.Drawing.Point(112, 7);
            this.btnDelGroup.Name = "btnDelGroup";
            this.btnDelGroup.Size = new System.Drawing.Size(50, 25);
            this.btnDelGroup.TabIndex = 3;
            this.btnDelGroup.Text = "删除";
            this.btnDelGroup.UseVisualStyleBackColor = true;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.panelMiddle);
            this.panelMain.Controls.Add(this.panelLeft);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1000, 360);
            this.panelMain.TabIndex = 1;
            // 
            // CustomQuotes
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBottom);
            this.Name = "CustomQuotes";
            this.Size = new System.Drawing.Size(1000, 400);
            this.panelLeftBtns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvQuoteItem)).EndInit();
            this.panelRightBtns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCustomQuote)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.gbRight.ResumeLayout(false);
            this.panelMiddle.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvQuoteGroup)).EndInit();
            this.panelGroupBtns.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
